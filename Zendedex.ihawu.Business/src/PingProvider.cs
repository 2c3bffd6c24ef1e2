using System;
using System.Net.NetworkInformation;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Tells whether a host (a domain's server) answers a ping.
	/// </summary>
	public class PingProvider
	{
		private const int TimeoutMilliseconds = 2000;

		public PingProvider()
		{
		}

		public bool Ping(string hostName)
		{
			try
			{
				return new Ping().Send(hostName, TimeoutMilliseconds).Status == IPStatus.Success;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
