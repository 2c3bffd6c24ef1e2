using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class DayHoursMinutes
	{
		public DayHoursMinutes()
		{
		}

		public int[] ConvertFromMinutes(int minutes)
		{
			throw new NotImplementedException();
		}

		public int ConvertToMinutes(int days, int hours, int minutes)
		{
			throw new NotImplementedException();
		}

		public string ForDisplay(int days, int hours, int minutes)
		{
			throw new NotImplementedException();
		}
	}
}
