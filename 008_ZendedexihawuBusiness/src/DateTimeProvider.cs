using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class DateTimeProvider
	{
		public DateTime Today
		{
			get { return DateTime.Today; }
		}
	}
}
