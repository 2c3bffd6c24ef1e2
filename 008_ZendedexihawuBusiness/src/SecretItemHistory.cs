using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class SecretItemHistory
	{
		public DateTime Date { get; set; }

		public string NewValue { get; set; }

		public static SecretItemHistory[] GetAllBySecretItemId(int secretItemId)
		{
			throw new NotImplementedException();
		}

		public static SecretItemHistory[] GetAllBySecretId(int secretId)
		{
			throw new NotImplementedException();
		}
	}
}
