using System.Web;
using Zendedex.Foundation.Input;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Checks the address the current request comes from against a user's IP address ranges.
	/// </summary>
	public class ClientIpProvider
	{
		public ClientIpProvider()
		{
		}

		/// <summary>True when the user has no ranges or the client address lies in one of them.</summary>
		public bool IsIpAddressAllowed(IpAddressRange[] allowedRanges)
		{
			if (allowedRanges.Length == 0)
				return true;
			long address = IpAddress.ToNumber(HttpContext.Current.Request.UserHostAddress);
			foreach (IpAddressRange range in allowedRanges)
				if (range.Contains(address))
					return true;
			return false;
		}
	}
}
