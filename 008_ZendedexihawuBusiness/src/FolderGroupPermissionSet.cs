using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class FolderGroupPermissionSet : PermissionSetBase
	{
		public static FolderGroupPermissionSet[] GetAll(int folderId)
		{
			throw new NotImplementedException();
		}

		public static FolderGroupPermissionSet Load(int folderId, int groupId)
		{
			throw new NotImplementedException();
		}
	}
}
