/*
 * Stores a license string and name, then passes that string and n to the base SetKey.
 */
namespace Zendedex.Licensing.Public
{
	using global::Zendedex.Licensing.Common;
	
	public sealed class LicenseKey : KeyBase
	{
		private string a;

		public LicenseKey(string license, string name, BigInteger n)
		{
			this.a = "";
			this.a = license;
			this.Name = name;
			base.SetKey(this.a, n);
		}
	}

}
