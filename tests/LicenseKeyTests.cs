using System;
using Xunit;
using Zendedex.Licensing.Common;
using Zendedex.Licensing.Public;

namespace Zendedex.Tests
{
	public class LicenseKeyTests
	{
		// Any modulus serves: these tests never hold a key that the vendor made.
		private static readonly BigInteger N = new BigInteger("c5a3f1e2d4b6978812345678abcdef01", 16);

		private class ParsedKey : KeyBase
		{
			public ParsedKey(string key, string name) { Name = name; SetKey(key, N); }
			public ushort ExpectedCrc() { return CalculateCRC(); }
		}

		[Theory]
		[InlineData("ABCDE-FGHIJ-KLMNO-PQRST")]
		[InlineData("abcde-fghij-klmno-pqrst-uvwxy")]
		public void MalformedKeysAreRefused(string key)
		{
			LicenseKey license = new LicenseKey(key, "Acme", N);
			Assert.False(license.IsValid(license.Major, license.Minor));
		}

		[Fact]
		public void WellFormedKeyFailingTheCrcIsRefused()
		{
			ParsedKey key = new ParsedKey("7QX2M-K9D4T-A1B8Z-P0L3C-W6N5R", "Acme");
			Assert.NotNull(key._bytes);
			key.CRC = (ushort)(key.ExpectedCrc() ^ 0x5A5A);
			Assert.False(key.IsValid(key.Major, key.Minor));
			Assert.False(new LicenseKey("7QX2M-K9D4T-A1B8Z-P0L3C-W6N5R", "Acme", N).IsValid(2, 0));
		}

		[Fact]
		public void VersionDateAndUserCountRulesApplyBehindTheKey()
		{
			ParsedKey key = new ParsedKey("7QX2M-K9D4T-A1B8Z-P0L3C-W6N5R", "Acme Corp");
			// The parsed fields, set by the test itself; the CRC covers the name and the first ten bytes.
			byte[] fields = { 2, 1, 7, 15, 3, 10, 30, 0, 0, 25 };
			Array.Copy(fields, key._bytes, fields.Length);
			key.Major = 2; key.Minor = 1; key.Created = new DateTime(2007, 3, 15); key.NumberOfUsers = 25;
			key.CRC = key.ExpectedCrc();
			Assert.True(key.IsValid(2, 1));

			Assert.False(key.IsValid(2, 0));
			Assert.False(key.IsValid(3, 1));

			key.Name = "Other Corp";
			Assert.False(key.IsValid(2, 1));
			key.Name = "acme corp";  // the name is compared upper case without spaces
			Assert.True(key.IsValid(2, 1));

			key.Created = new DateTime(2004, 12, 31);
			Assert.False(key.IsValid(2, 1));
			key.Created = new DateTime(2007, 3, 15);

			key.NumberOfUsers = 0;
			Assert.False(key.IsValid(2, 1));
		}
	}
}
