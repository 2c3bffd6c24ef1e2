using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class DaysMinutesHoursValidator
	{
		public static bool DaysValidator(string days)
		{
			throw new NotImplementedException();
		}

		public static bool HoursValidator(string hours)
		{
			throw new NotImplementedException();
		}

		public static bool MinutesValidator(string minutes)
		{
			throw new NotImplementedException();
		}
	}
}
