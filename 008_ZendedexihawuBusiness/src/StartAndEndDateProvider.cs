using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class StartAndEndDateProvider
	{
		public static DateTime GetStartOfYear(DateTime date)
		{
			return new DateTime(date.Year, 1, 1);
		}
	}
}
