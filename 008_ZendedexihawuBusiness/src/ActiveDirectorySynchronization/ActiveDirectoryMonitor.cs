using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business.ActiveDirectorySynchronization
{
	public class ActiveDirectoryMonitor
	{
		public static void StartMonitoring()
		{
			throw new NotImplementedException();
		}

		public static void ReloadConfiguration()
		{
			throw new NotImplementedException();
		}

		public static ThreadMonitorStatus[] GetSynchronizationStatuses()
		{
			throw new NotImplementedException();
		}
	}
}
