using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class AuditSecret
	{
		public int SecretId { get; set; }

		public string SecretName { get; set; }

		public string Action { get; set; }

		public string FullName { get; set; }

		public DateTime DateRecorded { get; set; }

		public string Notes { get; set; }

		public static AuditSecret[] GetAllBySecretId(int secretId)
		{
			throw new NotImplementedException();
		}

		public static AuditSecret[] GetAllRecentlyViewedSecrets()
		{
			throw new NotImplementedException();
		}

		public static DataTable GetAuditSecret(DateTime startDate, DateTime endDate, int userId)
		{
			throw new NotImplementedException();
		}
	}
}
