namespace Zendedex.Licensing.Common
{
	/// <summary>
	/// The public half of an RSA key: the modulus n set by the caller and the public exponent.
	/// </summary>
	public class RsaPublicKey
	{
		private const int PublicExponent = 65537;
		private BigInteger n;

		public void setN(BigInteger modulus)
		{
			n = modulus;
		}

		/// <summary>The public-key operation: input ^ e mod n.</summary>
		public BigInteger RSAEncrypt(BigInteger input)
		{
			return new BigInteger(System.Numerics.BigInteger.ModPow(input.Value, PublicExponent, n.Value));
		}
	}
}
