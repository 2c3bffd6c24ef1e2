using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class SecretPermissionSet : PermissionSetBase
	{
		public static SecretPermissionSet[] GetAll(int secretId)
		{
			return GetAll<SecretPermissionSet>("tbSecretPermission", "SecretId", secretId);
		}

		public static SecretPermissionSet Load(int secretId, int groupId)
		{
			return Load<SecretPermissionSet>("tbSecretPermission", "SecretId", secretId, groupId);
		}

		/// <summary>Adds the row's Read, Write and ModifyShare to the permissions of the row's group (GroupID).</summary>
		internal static void Grant(int secretId, DataRow row)
		{
			SecretPermissionSet set = Load(secretId, (int)row["GroupID"]);
			set.SetPermission(SecretPermission.PermissionType.Read, (bool)row["Read"] || set.ContainsPermission(SecretPermission.PermissionType.Read));
			set.SetPermission(SecretPermission.PermissionType.Write, (bool)row["Write"] || set.ContainsPermission(SecretPermission.PermissionType.Write));
			set.SetPermission(SecretPermission.PermissionType.Share, (bool)row["ModifyShare"] || set.ContainsPermission(SecretPermission.PermissionType.Share));
			set.Save();
		}
	}
}
