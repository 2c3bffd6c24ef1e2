using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// What the groups of a user may do with a secret: a group holds a permission through the
	/// secret's own permissions (tbSecretPermission) or those of its folder (tbFolderPermission).
	/// </summary>
	public class SecretPermission
	{
		/// <summary>The secrets (s) on which one of the user's groups (the next parameter) holds the column's permission (then true).</summary>
		private const string Granted = " FROM tbSecret s JOIN tbUserGroup ug ON ug.UserId = ? " +
			"LEFT JOIN tbSecretPermission p ON p.SecretId = s.SecretId AND p.GroupId = ug.GroupId " +
			"LEFT JOIN tbFolderPermission f ON f.FolderId = s.FolderId AND f.GroupId = ug.GroupId WHERE ? IN (p.{0}, f.{0})";

		/// <summary>The ids of the secrets a user (the next parameter, then true) may view.</summary>
		internal static readonly string ViewableSecrets = "SELECT s.SecretId" + string.Format(Granted, "CanView");

		public enum PermissionType
		{
			List,
			View,
			Read,
			Edit,
			Write,
			WriteSecret,
			Share,
			Remove
		}

		public SecretPermission()
		{
		}

		/// <summary>The column holding the permission: View (List, Read), Edit (Write, WriteSecret, Remove) or Share.</summary>
		internal static string Column(PermissionType permission)
		{
			return permission == PermissionType.Share ? "CanShare" :
				permission == PermissionType.List || permission == PermissionType.View || permission == PermissionType.Read ? "CanView" : "CanEdit";
		}

		/// <summary>A group of the user holds the permission on the secret or on its folder.</summary>
		public static bool UserHasPermission(int secretId, User user, SecretPermission.PermissionType permission)
		{
			return user != null && Data.QueryRow("SELECT s.SecretId" + string.Format(Granted, Column(permission)) + " AND s.SecretId = ?",
				user.Id, true, secretId) != null;
		}

		/// <summary>The secret, when the current user holds the permission on it; else UnauthorizedAccessException.</summary>
		internal static Secret Demand(int secretId, PermissionType permission)
		{
			Secret secret = Secret.Load(secretId);
			if (!UserHasPermission(secretId, User.GetCurrentUser(), permission))
				throw new UnauthorizedAccessException(string.Format("You may not {0} \"{1}\".", permission.ToString().ToLower(), secret.SecretName));
			return secret;
		}

		/// <summary>The groups of the organisation that hold no permission of their own on the secret.</summary>
		public static Group[] GetGroupsWithNoPermission(int secretId)
		{
			return Data.Load<Group>(Data.Query("SELECT * FROM tbGroup WHERE OrganizationId = ? AND GroupId NOT IN " +
				"(SELECT GroupId FROM tbSecretPermission WHERE SecretId = ?) ORDER BY GroupName", User.CurrentOrganizationId(), secretId));
		}

		/// <summary>The secret's own permissions: GroupID, Read, Write, ModifyShare, Personal and Name (a personal group's user).</summary>
		public DataTable GetPermissionSet(int secretId)
		{
			return Data.Query("SELECT p.GroupId AS GroupID, p.CanView AS `Read`, p.CanEdit AS `Write`, p.CanShare AS ModifyShare, " +
				"g.IsPersonal AS Personal, " + Group.KnownAsColumn + " AS Name FROM tbSecretPermission p JOIN tbGroup g ON g.GroupId = p.GroupId WHERE p.SecretId = ?", secretId);
		}

		/// <summary>Gives the secret exactly the permissions of the table's rows (GroupID, Read, Write, ModifyShare).</summary>
		public void ReplacePermissionSet(int secretId, DataTable permissionSet)
		{
			Data.Execute("DELETE FROM tbSecretPermission WHERE SecretId = ?", secretId);
			foreach (DataRow row in permissionSet.Rows)
				SecretPermissionSet.Grant(secretId, row);
		}
	}
}
