using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// One entry of a background monitor's log.
	/// </summary>
	public class ThreadMonitorStatus
	{
		public ThreadMonitorStatus(DateTime statusDateTime, string statusMessage)
		{
			StatusDateTime = statusDateTime;
			StatusMessage = statusMessage;
		}

		public DateTime StatusDateTime { get; private set; }
		public string StatusMessage { get; private set; }
	}
}
