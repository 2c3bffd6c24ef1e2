using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Schema
	{
		public static DataTable UserTable { get; set; }

		public static DataTable SecretPermissionTable { get; set; }

		public static DataRow SecretItemRowGet()
		{
			throw new NotImplementedException();
		}

		public static DataRow FolderRowGet()
		{
			throw new NotImplementedException();
		}
	}
}
