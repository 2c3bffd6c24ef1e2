/*
 * Holds one group's permission set on a folder, read from tbFolderPermission by FolderId through
 * the generic helpers of PermissionSetBase.
 */
using System;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class FolderGroupPermissionSet : PermissionSetBase
	{
		public static FolderGroupPermissionSet[] GetAll(int folderId)
		{
			return GetAll<FolderGroupPermissionSet>("tbFolderPermission", "FolderId", folderId);
		}

		public static FolderGroupPermissionSet Load(int folderId, int groupId)
		{
			return Load<FolderGroupPermissionSet>("tbFolderPermission", "FolderId", folderId, groupId);
		}
	}
}
