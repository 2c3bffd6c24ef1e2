using System;
using System.Data;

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

		/// <summary>The secret's audit, newest first.</summary>
		public static AuditSecret[] GetAllBySecretId(int secretId)
		{
			return Data.Load<AuditSecret>(Data.Query("SELECT a.SecretId, s.SecretName, a.Action, u.DisplayName AS FullName, a.DateRecorded " +
				"FROM tbSecretAudit a JOIN tbSecret s ON s.SecretId = a.SecretId JOIN tbUser u ON u.UserId = a.UserId " +
				"WHERE a.SecretId = ? ORDER BY a.DateRecorded DESC, a.SecretAuditId DESC", secretId));
		}

		/// <summary>The last ten secrets the current user viewed and may still view, last viewed first.</summary>
		public static AuditSecret[] GetAllRecentlyViewedSecrets()
		{
			int userId = User.GetCurrentUser().Id;
			return Data.Load<AuditSecret>(Data.Query("SELECT a.SecretId, s.SecretName, MAX(a.DateRecorded) AS DateRecorded " +
				"FROM tbSecretAudit a JOIN tbSecret s ON s.SecretId = a.SecretId WHERE a.UserId = ? AND a.Action = ? AND a.SecretId IN (" +
				SecretPermission.ViewableSecrets + ") GROUP BY a.SecretId, s.SecretName ORDER BY DateRecorded DESC LIMIT 10", userId, "View", userId, true));
		}

		/// <summary>The user's audit entries from the start date to the end of the end date: SecretName, SecretType, SecretId, Action, DateRecorded.</summary>
		public static DataTable GetAuditSecret(DateTime startDate, DateTime endDate, int userId)
		{
			return Data.Query("SELECT s.SecretName, t.Name AS SecretType, a.SecretId, a.Action, a.DateRecorded FROM tbSecretAudit a " +
				"JOIN tbSecret s ON s.SecretId = a.SecretId JOIN tbSecretType t ON t.SecretTypeId = s.SecretTypeId " +
				"WHERE a.UserId = ? AND a.DateRecorded >= ? AND a.DateRecorded < ? ORDER BY a.DateRecorded DESC", userId, startDate, endDate.Date.AddDays(1));
		}
	}
}
