using System.Text.RegularExpressions;

namespace Zendedex.ihawu.Business.Mobile
{
	/// <summary>
	/// Recognises the browsers of phones and other small devices by their user agent.
	/// </summary>
	public class BrowserCapability
	{
		private static readonly Regex MobileAgent = new Regex(@"Mobile|Android|iPhone|iPod|BlackBerry|Windows CE|Windows Phone|Opera Mini|Palm|Symbian", RegexOptions.IgnoreCase);

		private BrowserCapability()
		{
		}

		public static bool IsMobileBrowser(string userAgent)
		{
			return userAgent != null && MobileAgent.IsMatch(userAgent);
		}
	}
}
