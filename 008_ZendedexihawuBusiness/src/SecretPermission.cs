using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class SecretPermission
	{
		/// <summary>The ids of the secrets a user (the next parameter, then true) may view.</summary>
		internal const string ViewableSecrets = "SELECT p.SecretId FROM tbSecretPermission p JOIN tbUserGroup ug ON ug.GroupId = p.GroupId WHERE ug.UserId = ? AND p.CanView = ?";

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

		/// <summary>A group of the user holds the permission on the secret: View (List, Read), Edit (Write, WriteSecret, Remove) or Share.</summary>
		public static bool UserHasPermission(int secretId, User user, SecretPermission.PermissionType permission)
		{
			string column = permission == PermissionType.Share ? "CanShare" :
				permission == PermissionType.List || permission == PermissionType.View || permission == PermissionType.Read ? "CanView" : "CanEdit";
			return user != null && Data.QueryRow("SELECT p.SecretId FROM tbSecretPermission p JOIN tbUserGroup ug ON ug.GroupId = p.GroupId " +
				"WHERE p.SecretId = ? AND ug.UserId = ? AND p." + column + " = ?", secretId, user.Id, true) != null;
		}

		public static Group[] GetGroupsWithNoPermission(int secretId)
		{
			throw new NotImplementedException();
		}

		public DataTable GetPermissionSet(int secretId)
		{
			throw new NotImplementedException();
		}

		public void ReplacePermissionSet(int secretId, DataTable permissionSet)
		{
			throw new NotImplementedException();
		}
	}
}
