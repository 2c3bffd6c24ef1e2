using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class SessionKey
	{
		public static string GetCookie()
		{
			throw new NotImplementedException();
		}

		public static string GetDomainNameCookie()
		{
			throw new NotImplementedException();
		}

		public static void SetDomainNameCookie(string domainName)
		{
			throw new NotImplementedException();
		}
	}
}
