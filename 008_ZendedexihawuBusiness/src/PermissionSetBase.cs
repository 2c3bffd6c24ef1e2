using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class PermissionSetBase
	{
		public string GroupName { get; set; }

		public int GroupId { get; set; }

		public bool ContainsPermission(SecretPermission.PermissionType permission)
		{
			throw new NotImplementedException();
		}

		public void SetPermission(SecretPermission.PermissionType permission, bool value)
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}
	}
}
