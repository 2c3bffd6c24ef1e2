// Stand-in for the Windows logon (LogonUser impersonation) that the installer uses, which this
// host does not have. It checks the typed account against the one account configured in
// web.config (WindowsLogon.UserName / WindowsLogon.Password) and changes no identity.
using System;
using System.Configuration;

namespace Zendedex.ihawu.Business.Installer
{
	internal class WindowsLogon
	{
		private WindowsLogon()
		{
		}

		public static void LogonUser(string userName, string password)
		{
			string configuredUser = ConfigurationManager.AppSettings["WindowsLogon.UserName"];
			string configuredPassword = ConfigurationManager.AppSettings["WindowsLogon.Password"];
			if (configuredUser == null || userName == null ||
				string.Compare(userName, configuredUser, true) != 0 || password != configuredPassword)
				throw new UnauthorizedAccessException("Logon failure: unknown user name or bad password.");
		}
	}
}
