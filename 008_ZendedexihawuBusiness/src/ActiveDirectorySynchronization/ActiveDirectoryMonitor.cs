using System;

namespace Zendedex.ihawu.Business.ActiveDirectorySynchronization
{
	/// <summary>
	/// Synchronises the users and groups of the chosen directory groups every configured interval,
	/// while synchronisation is on and the Active Directory add-on is licensed.
	/// </summary>
	public class ActiveDirectoryMonitor
	{
		private static ThreadMonitor _monitor = new ThreadMonitor("ActiveDirectoryMonitor",
			delegate { return Configuration.Get(Organization.FirstOrganizationId).ActiveDirectorySynchronizationInterval; },
			IsEnabled, Synchronize);

		private ActiveDirectoryMonitor()
		{
		}

		public static void StartMonitoring()
		{
			_monitor.Start();
		}

		public static void ReloadConfiguration()
		{
			_monitor.Wake();
		}

		public static ThreadMonitorStatus[] GetSynchronizationStatuses()
		{
			return _monitor.GetStatuses();
		}

		private static bool IsEnabled()
		{
			Configuration configuration = Configuration.Get(Organization.FirstOrganizationId);
			return configuration.EnableActiveDirectoryIntegration && configuration.AllowActiveDirectorySynchronization &&
				License.IsValidForActiveDirectoryAddOn();
		}

		/// <summary>One synchronisation round.</summary>
		public static void Synchronize()
		{
			throw new NotImplementedException();
		}
	}
}
