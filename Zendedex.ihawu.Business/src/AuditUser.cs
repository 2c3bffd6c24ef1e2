using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// An entry of the audit trail about users: who (UserId) did what (Action) to whom (UserIdAffected),
	/// when and from which address.
	/// </summary>
	public class AuditUser
	{
		private const string Select = "SELECT a.*, u.DisplayName FROM tbAuditUser a LEFT JOIN tbUser u ON u.UserId = a.UserId ";

		public int UserId { get; set; }

		public int UserIdAffected { get; set; }

		public string Action { get; set; }

		public DateTime DateRecorded { get; set; }

		public string IpAddress { get; set; }

		public string Notes { get; set; }

		public string DisplayName { get; private set; }

		public AuditUser()
		{
		}

		/// <summary>The entries with this action about users of the current organisation, newest first.</summary>
		public static AuditUser[] GetAllByAction(string action)
		{
			return Data.Load<AuditUser>(Data.Query(Select + "WHERE a.Action = ? AND u.OrganizationId = ? ORDER BY a.DateRecorded DESC, a.AuditUserId DESC",
				action, User.CurrentOrganizationId()));
		}

		public static AuditUser[] GetAllByUserIdAffected(int userId)
		{
			return Data.Load<AuditUser>(Data.Query(Select + "WHERE a.UserIdAffected = ? ORDER BY a.DateRecorded DESC, a.AuditUserId DESC", userId));
		}

		/// <summary>Records the entry.</summary>
		public void Save()
		{
			Data.InsertRow("tbAuditUser", this, "UserId", "UserIdAffected", "Action", "DateRecorded", "IpAddress", "Notes");
		}
	}
}
