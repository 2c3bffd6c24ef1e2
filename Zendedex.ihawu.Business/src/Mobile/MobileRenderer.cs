using System.Text.RegularExpressions;
using System.Web.UI;

namespace Zendedex.ihawu.Business.Mobile
{
	/// <summary>
	/// Renders a page for a small screen: the page scales to the device's width, the desktop style
	/// sheets give way to the mobile one, and fixed widths are dropped so that content wraps.
	/// </summary>
	public class MobileRenderer
	{
		public void Render(string html, HtmlTextWriter writer)
		{
			html = Regex.Replace(html, "<link [^>]*stylesheet[^>]*>", "", RegexOptions.IgnoreCase);
			html = Regex.Replace(html, @"\swidth\s*=\s*""[^""]*""", "", RegexOptions.IgnoreCase);
			html = Regex.Replace(html, "<head>", "<head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />" +
				"<link rel=\"stylesheet\" type=\"text/css\" href=\"style/mobile.css\" />", RegexOptions.IgnoreCase);
			writer.Write(html);
		}
	}
}
