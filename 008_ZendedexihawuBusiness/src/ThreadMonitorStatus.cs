using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class ThreadMonitorStatus
	{
		public DateTime StatusDateTime { get; set; }

		public string StatusMessage { get; set; }
	}
}
