using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class ExpiredSecretItem : System.IComparable
	{
		public int SecretId { get; set; }

		public string SecretName { get; set; }

		public string SecretTypeName { get; set; }

		public DateTime ExpirationDate { get; set; }

		public ExpiredSecretItem(DataRow row)
		{
			throw new NotImplementedException();
		}

		public int CompareTo(object other)
		{
			throw new NotImplementedException();
		}
	}
}
