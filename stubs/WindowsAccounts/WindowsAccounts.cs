// Stand-in for the local accounts of Windows machines, whose passwords the vault would set over the
// network; this host reaches no Windows machine. The accounts are lines "machine\user=password" in
// App_Data/windowsaccounts.txt under the application folder; a change rewrites the account's line.
using System;
using System.IO;

namespace Zendedex.ihawu.Business.Federator
{
	internal class WindowsAccounts
	{
		private WindowsAccounts()
		{
		}

		public static void ChangePassword(string machine, string userName, string newPassword)
		{
			string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"), "windowsaccounts.txt");
			string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
			string account = machine + "\\" + userName + "=";
			for (int i = 0; i < lines.Length; i++)
				if (lines[i].StartsWith(account, StringComparison.OrdinalIgnoreCase))
				{
					lines[i] = lines[i].Substring(0, account.Length) + newPassword;
					File.WriteAllLines(path, lines);
					return;
				}
			throw new InvalidOperationException(string.Format("The user name {0} could not be found on {1}.", userName, machine));
		}
	}
}
