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

		public static bool UserHasPermission(int secretId, User user, SecretPermission.PermissionType permission)
		{
			throw new NotImplementedException();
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
