/*
 * Button with CSS class Button whose rendered HTML is captured and, when its onclick calls
 * Page_ClientValidate, has that call removed so a click posts back without browser-side
 * validation.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web.UI;

namespace Zendedex.Foundation.WebControls
{
	[DefaultProperty("Text")]
	[ToolboxData("<{0}:Button runat=server></{0}:Button>")]
	public class Button : System.Web.UI.WebControls.Button
	{
		public Button()
		{
			this.CssClass = "Button";
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Capture the output

			System.IO.StringWriter sw = new System.IO.StringWriter();
			HtmlTextWriter htw = new HtmlTextWriter(sw);
			base.Render(htw);
			string html = sw.ToString();

			// Remove Page_ClientValidate from any onclick
			string regexPattern = 
				@"
				onclick=""[^""]+Page_ClientValidate[^""]+""
				";

			Regex regex = new Regex(regexPattern,RegexOptions.IgnorePatternWhitespace|RegexOptions.IgnoreCase|RegexOptions.Multiline);
	
			string newHtml = html;
			// The regex only detects the call; removal is an exact string replace, so script
			// worded any other way passes through unchanged.
			if(regex.IsMatch(html))
				newHtml = html.Replace(@"if (typeof(Page_ClientValidate) == 'function') Page_ClientValidate(); ","");
			writer.Write(newHtml);
		}
	}
}
