using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.ihawu.Web.customcontrols
{
	public class PasswordTextBox : Zendedex.Foundation.WebControls.TextBox
	{
	

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			TextMode = TextBoxMode.Password;
			base.AddAttributesToRender (writer);
	
			//if the textbox has value already (such as from the data for the secret type) and is a password textbox
			//we put the value in there for greater usability
			//It is null when called from the add secret page

			if (Text != null && Text != string.Empty)
				writer.AddAttribute (HtmlTextWriterAttribute.Value, Text);
		}

	}
}
