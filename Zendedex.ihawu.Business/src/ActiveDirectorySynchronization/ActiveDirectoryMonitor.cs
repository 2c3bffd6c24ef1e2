using System;
using System.Collections;
using System.Data;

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

		/// <summary>One synchronisation round over the synchronised groups of the active domains.</summary>
		public static void Synchronize()
		{
			int groups = 0;
			foreach (Domain domain in Domain.GetAllActive(Configuration.Get(Organization.FirstOrganizationId).Id))
				foreach (DataRow row in Data.Query("SELECT GroupId FROM tbGroup WHERE DomainId = ? AND Synchronized = ?", domain.DomainId, true).Rows)
				{
					Synchronize(domain, Group.Load(Convert.ToInt32(row["GroupId"])));
					groups++;
				}
			_monitor.AddStatus(string.Format("Synchronized {0} group(s).", groups));
		}

		/// <summary>Creates the directory group's users, updates their names, e-mail and enabled state,
		/// and gives the group the directory group's members.</summary>
		private static void Synchronize(Domain domain, Group group)
		{
			User[] members = group.GetMembers();
			ArrayList kept = new ArrayList();
			foreach (User member in domain.GetGroupMembers(group.Name))
			{
				User user = User.Load(member.UserName, group.OrganizationId, domain.DomainId);
				if (user == null)
				{
					user = member;
					user.OrganizationId = group.OrganizationId;
					user.Save();
				}
				else if (user.DisplayName != member.DisplayName || user.EmailAddress != member.EmailAddress || user.Enabled != member.Enabled)
				{
					user.DisplayName = member.DisplayName;
					user.EmailAddress = member.EmailAddress;
					user.Enabled = member.Enabled;
					user.Save();
				}
				kept.Add(user.Id);
				if (!Array.Exists(members, delegate(User m) { return m.Id == user.Id; }))
					group.AddMember(user);
			}
			foreach (User user in members)
				if (!kept.Contains(user.Id))
					group.RemoveMember(user);
		}
	}
}
