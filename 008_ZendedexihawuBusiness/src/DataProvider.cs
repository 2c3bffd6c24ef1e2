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
			throw new NotImplementedException();
		}

		public DataTable SecretGetAllOutOfSyncPasswords(int userId)
		{
			throw new NotImplementedException();
		}

		public DataTable SecretGetAllExpiredForUser(int userId)
		{
			throw new NotImplementedException();
		}

		public DataTable FolderGetAll(int organizationId)
		{
			throw new NotImplementedException();
		}

		public void FolderUpdate(DataRow folderRow)
		{
			throw new NotImplementedException();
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
