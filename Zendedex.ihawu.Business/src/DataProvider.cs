using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Low-level data access returning rows and tables (Data.Provider).
	/// </summary>
	public class DataProvider
	{
		/// <summary>A template's field, or null.</summary>
		public DataRow SecretFieldGet(int secretFieldId)
		{
			return Data.QueryRow("SELECT * FROM tbSecretField WHERE SecretFieldId = ?", secretFieldId);
		}

		public DataRow SecretItemGet(int secretItemId)
		{
			return Data.QueryRow("SELECT SecretItemId, SecretId, SecretFieldId FROM tbSecretItem WHERE SecretItemId = ?", secretItemId);
		}

		/// <summary>The secrets the user may view whose password could not be changed remotely (ExpirationDate = since when).</summary>
		public DataTable SecretGetAllOutOfSyncPasswords(int userId)
		{
			return Data.Query("SELECT s.SecretId, s.SecretName, t.Name AS SecretTypeName, s.OutOfSyncDate AS ExpirationDate " +
				"FROM tbSecret s JOIN tbSecretType t ON t.SecretTypeId = s.SecretTypeId WHERE s.OutOfSyncDate IS NOT NULL AND s.SecretId IN (" +
				SecretPermission.ViewableSecrets + ")", userId, true);
		}

		/// <summary>The active secrets the user may view whose template's expiration days have passed since their expiration field changed.</summary>
		public DataTable SecretGetAllExpiredForUser(int userId)
		{
			return Data.Query("SELECT s.SecretId, s.SecretName, t.Name AS SecretTypeName, DATE_ADD(s.ExpiredFieldChangedDate, INTERVAL t.ExpirationDays DAY) AS ExpirationDate " +
				"FROM tbSecret s JOIN tbSecretType t ON t.SecretTypeId = s.SecretTypeId WHERE " + Secret.ExpiredCondition +
				" AND s.SecretId IN (" + SecretPermission.ViewableSecrets + ")",
				true, DateTime.Now, userId, true);
		}

		/// <summary>The organisation's folders (FolderId, FolderName, ParentFolderId: DBNull at the top) by name.</summary>
		public DataTable FolderGetAll(int organizationId)
		{
			return Data.Query("SELECT FolderId, FolderName, ParentFolderId FROM tbFolder WHERE OrganizationId = ? ORDER BY FolderName", organizationId);
		}

		/// <summary>Stores the name and parent of the row's folder (Schema.FolderRowGet).</summary>
		public void FolderUpdate(DataRow folderRow)
		{
			Data.Execute("UPDATE tbFolder SET FolderName = ?, ParentFolderId = ? WHERE FolderId = ?",
				folderRow["FolderName"], folderRow["ParentFolderId"], folderRow["FolderId"]);
		}

		public DataTable UserIPAddressGetAllByUserId(int userId)
		{
			return Data.Query("SELECT UserId, IpAddressRangeId AS IPAddressRangeId FROM tbUserIpAddressRange WHERE UserId = ?", userId);
		}

		public void UserIPAddressAddRange(int userId, int ipAddressRangeId)
		{
			Data.Execute("INSERT INTO tbUserIpAddressRange (UserId, IpAddressRangeId) VALUES (?, ?)", userId, ipAddressRangeId);
		}

		public void UserIPAddressRemoveRange(int userId, int ipAddressRangeId)
		{
			Data.Execute("DELETE FROM tbUserIpAddressRange WHERE UserId = ? AND IpAddressRangeId = ?", userId, ipAddressRangeId);
		}
	}
}
