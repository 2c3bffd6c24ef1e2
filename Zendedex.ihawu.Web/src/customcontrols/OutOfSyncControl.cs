/*
 * Renders a notice about secrets whose passwords are out of sync. OnLoad builds three children: an
 * alert image, a localized message ending in a line break, and a localized link to the out-of-sync
 * passwords page. RenderChildren wraps them in a div with the control's width and a paragraph of
 * class Note.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business.Resource;

namespace Zendedex.ihawu.Web.customcontrols
{
	/// <summary>
	/// Summary description for OutOfSyncControl.
	/// </summary>
	public class OutOfSyncControl : HtmlContainerControl
	{
		private HtmlImage AlertImage;
		private Literal TextLiteral;
		private HtmlAnchor ViewSecretsLink;

		public OutOfSyncControl()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			AlertImage = new HtmlImage();
			AlertImage.Src = "images/alert.gif";
			AlertImage.Align = "middle";
			Controls.Add(AlertImage);

			TextLiteral = new Literal();
			ResourceProvider resource = new ResourceProvider();
			TextLiteral.Text = resource.GetMessage("OutOfSyncSecretsMessage") + "<br/>";

			ViewSecretsLink = new HtmlAnchor();
			ViewSecretsLink.HRef = "SecretOutOfSyncPasswords.aspx";
			ViewSecretsLink.InnerText = resource.GetMessage("ViewOutOfSyncSecretsMessage");
			// The literal and link are added after the image, so they render as image, text, line
			// break, then link.
			Controls.Add(TextLiteral);
			Controls.Add(ViewSecretsLink);
		
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// An unset width gives "width:" with no value, because the missing style entry adds
			// nothing to the string.
			string style = "style=\"width:" + Style["width"] + "\" ";
			writer.Write("<div " + style + ">");
			writer.Write("<p class=\"Note\">");
			base.RenderChildren (writer);
			writer.Write("</p> ");
			
			writer.Write("</div>");
		}


	}
}
