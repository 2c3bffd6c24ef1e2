using System;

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
