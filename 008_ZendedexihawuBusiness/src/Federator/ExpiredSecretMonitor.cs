using System;

namespace Zendedex.ihawu.Business.Federator
{
	/// <summary>
	/// Changes the passwords of expired secrets that have auto-change on, every minute while password
	/// changing is enabled and the remote password changing add-on is licensed.
	/// </summary>
	public class ExpiredSecretMonitor
	{
		private static bool _enabled;
		private static ThreadMonitor _monitor = new ThreadMonitor("ExpiredSecretMonitor", delegate { return 1; },
			delegate { return _enabled && License.IsValidForRemotePasswordChangingAddOn(); }, ChangeExpiredPasswords);

		private ExpiredSecretMonitor()
		{
		}

		public static bool Enabled
		{
			set { _enabled = value; }
		}

		public static void StartMonitoring()
		{
			_enabled = Configuration.Get(Organization.FirstOrganizationId).EnablePasswordChanging;
			_monitor.Start();
		}

		public static ThreadMonitorStatus[] GetPasswordChangeStatuses()
		{
			return _monitor.GetStatuses();
		}

		/// <summary>One round over the expired secrets.</summary>
		public static void ChangeExpiredPasswords()
		{
			throw new NotImplementedException();
		}
	}
}
