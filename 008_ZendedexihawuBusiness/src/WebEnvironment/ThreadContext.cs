using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business.WebEnvironment
{
	public class ThreadContext
	{
		public static object GetWebContext()
		{
			throw new NotImplementedException();
		}

		public static void SetWebContext(Thread thread, object webContext)
		{
			throw new NotImplementedException();
		}
	}
}
