using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class AuditUser
	{
		public int UserId { get; set; }

		public int UserIdAffected { get; set; }

		public string Action { get; set; }

		public DateTime DateRecorded { get; set; }

		public string IpAddress { get; set; }

		public string Notes { get; set; }

		public string DisplayName { get; set; }

		public AuditUser()
		{
		}

		public static AuditUser[] GetAllByAction(string action)
		{
			throw new NotImplementedException();
		}

		public static AuditUser[] GetAllByUserIdAffected(int userId)
		{
			throw new NotImplementedException();
		}

		/// <summary>Records the entry.</summary>
		public void Save()
		{
			Data.InsertRow("tbAuditUser", this, "UserId", "UserIdAffected", "Action", "DateRecorded", "IpAddress", "Notes");
		}
	}
}
