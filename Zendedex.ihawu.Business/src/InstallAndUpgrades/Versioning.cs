namespace Zendedex.ihawu.Business.InstallAndUpgrades
{
	/// <summary>
	/// The version of the running application (the business assembly's version).
	/// </summary>
	public class Versioning
	{
		private Versioning()
		{
		}

		public static System.Version GetAssemblyVersion()
		{
			return typeof(Versioning).Assembly.GetName().Version;
		}

		public static string GetVersion()
		{
			return GetAssemblyVersion().ToString(3);
		}
	}
}
