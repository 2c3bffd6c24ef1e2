using System;
using System.Net;
using System.Net.Sockets;

namespace Zendedex.Foundation.Input
{
	/// <summary>
	/// Dotted IPv4 addresses as numbers, so that they can be compared with ranges.
	/// </summary>
	public class IpAddress
	{
		private IpAddress()
		{
		}

		/// <summary>The address as a number, or -1 when it is no IPv4 address.</summary>
		public static long ToNumber(string address)
		{
			IPAddress parsed;
			if (address == null || !IPAddress.TryParse(address.Trim(), out parsed))
				return -1;
			if (parsed.IsIPv4MappedToIPv6)
				parsed = parsed.MapToIPv4();
			if (parsed.AddressFamily != AddressFamily.InterNetwork)
				return -1;
			byte[] bytes = parsed.GetAddressBytes();
			return ((long)bytes[0] << 24) | ((long)bytes[1] << 16) | ((long)bytes[2] << 8) | bytes[3];
		}
	}
}
