/*
 * Wraps a System.Numerics.BigInteger and converts it to and from digit strings in radix 2 to 36,
 * using lower-case letters for digits above nine.
 */
namespace Zendedex.Licensing.Common
{
	using System;

	/// <summary>
	/// Arbitrary precision integer read from and written to text in any radix from 2 to 36.
	/// </summary>
	public class BigInteger
	{
		private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyz";
		private readonly System.Numerics.BigInteger value;

		public BigInteger(System.Numerics.BigInteger value)
		{
			this.value = value;
		}

		public BigInteger(string text, int radix)
		{
			if (radix < 2 || radix > 36) throw new ArgumentOutOfRangeException("radix");
			System.Numerics.BigInteger result = System.Numerics.BigInteger.Zero;
			// Lower-casing lets 'F' and 'f' both mean 15, and each digit must be below radix: "ff"
			// in radix 16 gives 15 * 16 + 15 = 255.
			foreach (char ch in text.ToLowerInvariant())
			{
				int digit = Digits.IndexOf(ch);
				if (digit < 0 || digit >= radix) throw new FormatException("'" + ch + "' is not a digit in radix " + radix + ".");
				result = result * radix + digit;
			}
			value = result;
		}

		public System.Numerics.BigInteger Value
		{
			get { return value; }
		}

		public string ToString(int radix)
		{
			if (radix < 2 || radix > 36) throw new ArgumentOutOfRangeException("radix");
			if (value.IsZero) return "0";
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			System.Numerics.BigInteger rest = System.Numerics.BigInteger.Abs(value);
			while (!rest.IsZero)
			{
				// Digits come out least significant first and are inserted at the front: 255 in
				// radix 16 gives 'f', then 'f', so "ff".
				text.Insert(0, Digits[(int)(rest % radix)]);
				rest /= radix;
			}
			if (value.Sign < 0) text.Insert(0, '-');
			return text.ToString();
		}

		public override string ToString()
		{
			return ToString(10);
		}
	}
}
