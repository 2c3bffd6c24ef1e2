using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business.Federator
{
	public class ExpiredSecretMonitor
	{
		public static bool Enabled { get; set; }

		public static void StartMonitoring()
		{
			throw new NotImplementedException();
		}

		public static ThreadMonitorStatus[] GetPasswordChangeStatuses()
		{
			throw new NotImplementedException();
		}
	}
}
