using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class SecretPermissionSet : PermissionSetBase
	{
		public static SecretPermissionSet[] GetAll(int secretId)
		{
			throw new NotImplementedException();
		}

		public static SecretPermissionSet Load(int secretId, int groupId)
		{
			throw new NotImplementedException();
		}
	}
}
