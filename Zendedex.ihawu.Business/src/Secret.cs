using System;
using System.Collections;
using System.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A secret: its name and one item per field of its template, the values stored encrypted.
	/// Id 0 is a secret not saved yet; FolderId 0 is no folder. Each save keeps the values and
	/// names it sets in the history and is audited.
	/// </summary>
	public class Secret
	{
		internal const string Select = "SELECT s.SecretId AS Id, s.SecretName, s.SecretTypeId AS SecretTypeID, t.Name AS SecretTypeName, " +
			"s.FolderId, f.FolderName, s.Active, s.AutoChangeOnExpiration, s.Created, s.ExpiredFieldChangedDate " +
			"FROM tbSecret s JOIN tbSecretType t ON t.SecretTypeId = s.SecretTypeId LEFT JOIN tbFolder f ON f.FolderId = s.FolderId ";

		/// <summary>The condition on tbSecret s and its tbSecretType t that the secret is active and its template's
		/// expiration days have passed since its expiration field changed; its values are true and now.</summary>
		internal const string ExpiredCondition = "t.ExpirationFieldId IS NOT NULL AND s.Active = ? " +
			"AND DATE_ADD(s.ExpiredFieldChangedDate, INTERVAL t.ExpirationDays DAY) < ?";

		private DataTable _secretItems;

		public int Id { get; set; }

		public string SecretName { get; set; }

		public int SecretTypeID { get; set; }

		public string SecretTypeName { get; set; }

		public int FolderId { get; set; }

		public string FolderName { get; set; }

		public bool Active { get; set; }

		public bool AutoChangeOnExpiration { get; set; }

		public DateTime Created { get; set; }

		public DateTime ExpiredFieldChangedDate { get; set; }

		/// <summary>One row per field of the template (SecretItemId DBNull where no value is stored), values decrypted.</summary>
		public DataTable SecretItems
		{
			get
			{
				if (_secretItems == null)
				{
					_secretItems = Data.Query("SELECT i.SecretItemId, f.SecretFieldId, f.SecretFieldName, f.SecretFieldDisplayName, f.SecretFieldDescription, " +
						"f.IsPassword, f.IsUrl, f.IsNotes, f.HistoryLength, f.GeneratePasswordLength, f.GeneratePasswordCharacterSet, i.ItemValue " +
						"FROM tbSecretField f LEFT JOIN tbSecretItem i ON i.SecretFieldId = f.SecretFieldId AND i.SecretId = ? " +
						"WHERE f.SecretTypeId = ? ORDER BY f.SortOrder, f.SecretFieldId", Id, SecretTypeID);
					foreach (DataRow row in _secretItems.Rows)
						row["ItemValue"] = row.IsNull("ItemValue") ? "" : EncryptionConfiguration.Decrypt((string)row["ItemValue"], true);
				}
				return _secretItems;
			}
			set { _secretItems = value; }
		}

		public Secret()
		{
			Active = true;
			Created = DateTime.Now;
			ExpiredFieldChangedDate = Created;
		}

		public static Secret Load(int secretId)
		{
			return Data.LoadOne<Secret>(Select + "WHERE s.SecretId = ?", secretId);
		}

		/// <summary>The current user may view the secret.</summary>
		public static bool MayLoad(int secretId)
		{
			return SecretPermission.UserHasPermission(secretId, User.GetCurrentUser(), SecretPermission.PermissionType.View);
		}

		public static void AddAuditView(int secretId)
		{
			AddAudit(secretId, "View");
		}

		private static void AddAudit(int secretId, string action)
		{
			Data.Execute("INSERT INTO tbSecretAudit (SecretId, UserId, Action, DateRecorded) VALUES (?, ?, ?, ?)",
				secretId, User.GetCurrentUser().Id, action, DateTime.Now);
		}

		public bool MayShare()
		{
			return SecretPermission.UserHasPermission(Id, User.GetCurrentUser(), SecretPermission.PermissionType.Share);
		}

		/// <summary>
		/// Stores the secret and its items; a new secret may be viewed, edited and shared by its
		/// creator's personal group.
		/// </summary>
		public void Save()
		{
			DateTime now = DateTime.Now;
			bool isNew = Id <= 0;
			Secret stored = isNew ? null : Load(Id);
			Hashtable storedValues = new Hashtable();
			if (isNew)
			{
				Id = Data.Insert("INSERT INTO tbSecret (SecretName, SecretTypeId, FolderId, Active, AutoChangeOnExpiration, Created, ExpiredFieldChangedDate) " +
					"VALUES (?, ?, ?, ?, ?, ?, ?)", SecretName, SecretTypeID, FolderId, Active, AutoChangeOnExpiration, Created, ExpiredFieldChangedDate);
				Data.Execute("INSERT INTO tbSecretPermission (SecretId, GroupId, CanView, CanEdit, CanShare) " +
					"SELECT ?, g.GroupId, ?, ?, ? FROM tbGroup g JOIN tbUserGroup ug ON ug.GroupId = g.GroupId WHERE ug.UserId = ? AND g.IsPersonal = ?",
					Id, true, true, true, User.GetCurrentUser().Id, true);
			}
			else
			{
				if (!SecretPermission.UserHasPermission(Id, User.GetCurrentUser(), SecretPermission.PermissionType.Edit))
					throw new UnauthorizedAccessException("You may not edit this secret.");
				foreach (DataRow row in stored.SecretItems.Rows)
					storedValues[row["SecretFieldId"]] = row["ItemValue"];
			}
			int expirationFieldId = SecretType.Get(SecretTypeID).ExpirationFieldId;
			foreach (DataRow row in SecretItems.Rows)
			{
				string value = Convert.ToString(row["ItemValue"]);
				if (!row.IsNull("SecretItemId") && value == (string)storedValues[row["SecretFieldId"]])
					continue;
				string encrypted = EncryptionConfiguration.Encrypt(value, true);
				if (row.IsNull("SecretItemId"))
					row["SecretItemId"] = Data.Insert("INSERT INTO tbSecretItem (SecretId, SecretFieldId, ItemValue) VALUES (?, ?, ?)", Id, row["SecretFieldId"], encrypted);
				else
					Data.Execute("UPDATE tbSecretItem SET ItemValue = ? WHERE SecretItemId = ?", encrypted, row["SecretItemId"]);
				AddHistory(row["SecretItemId"], encrypted, now);
				if (!isNew && (int)row["SecretFieldId"] == expirationFieldId)
					ExpiredFieldChangedDate = now;
			}
			if (isNew || stored.SecretName != SecretName)
				AddHistory(null, EncryptionConfiguration.Encrypt(SecretName, true), now);
			Data.Execute("UPDATE tbSecret SET SecretName = ?, FolderId = ?, Active = ?, AutoChangeOnExpiration = ?, ExpiredFieldChangedDate = ? WHERE SecretId = ?",
				SecretName, FolderId, Active, AutoChangeOnExpiration, ExpiredFieldChangedDate, Id);
			AddAudit(Id, isNew ? "Create" : "Edit");
		}

		private void AddHistory(object secretItemId, string encryptedValue, DateTime date)
		{
			Data.Execute("INSERT INTO tbSecretItemHistory (SecretId, SecretItemId, Date, NewValue) VALUES (?, ?, ?, ?)", Id, secretItemId, date, encryptedValue);
		}

		public bool GetIsFavorite(int userId)
		{
			return Data.QueryRow("SELECT SecretId FROM tbSecretFavorite WHERE UserId = ? AND SecretId = ?", userId, Id) != null;
		}

		public void SetAsFavorite(bool isFavorite, int userId)
		{
			Data.Execute("DELETE FROM tbSecretFavorite WHERE UserId = ? AND SecretId = ?", userId, Id);
			if (isFavorite)
				Data.Execute("INSERT INTO tbSecretFavorite (UserId, SecretId) VALUES (?, ?)", userId, Id);
		}

		/// <summary>The user who last created or edited the secret, while he may still edit it; else null.</summary>
		internal User GetLastEditor()
		{
			DataRow row = Data.QueryRow("SELECT UserId FROM tbSecretAudit WHERE SecretId = ? AND Action IN (?, ?) ORDER BY SecretAuditId DESC", Id, "Create", "Edit");
			User user = row == null ? null : User.Load((int)row["UserId"]);
			return user != null && SecretPermission.UserHasPermission(Id, user, SecretPermission.PermissionType.Edit) ? user : null;
		}

		/// <summary>Marks the secret out of sync (keeping the date it first went out of sync) or in sync again.</summary>
		internal void SetOutOfSync(bool outOfSync)
		{
			if (outOfSync)
				Data.Execute("UPDATE tbSecret SET OutOfSyncDate = COALESCE(OutOfSyncDate, ?) WHERE SecretId = ?", DateTime.Now, Id);
			else
				Data.Execute("UPDATE tbSecret SET OutOfSyncDate = NULL WHERE SecretId = ?", Id);
		}
	}
}
