using System.ComponentModel; 
using System.Drawing; 
using System.Web.UI; 
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
    [
    DefaultProperty("Text"),
    ToolboxData("<{0}:RequiredFieldValidator runat=server></{0}:RequiredFieldValidator>")
    ]
    public class RequiredFieldValidator : System.Web.UI.WebControls.RequiredFieldValidator
	{
        /// <summary>
        /// Defaults give a styled "!" marker, reserved space, colour left to CSS and server-side
        /// checks only.
        /// </summary>
        public RequiredFieldValidator() : base()
		{
			CssClass = "RequiredFieldValidator";
			Text = "!";
			Display = ValidatorDisplay.Static;
			ForeColor = Color.Empty;
			EnableClientScript = false;
		} 

		protected override void Render(HtmlTextWriter writer)
		{
			// A valid field still shows a "*" marker with the validator's client ID, so the required hint
			// stays visible before and after validation.
			if (IsValid)
			{
				writer.Write("<span"); 
				writer.WriteAttribute("id", ClientID); 
				writer.WriteAttribute("class", "RequiredFieldValidatorMarker"); 
				writer.Write(">*</span>");
				return;
			}

			base.Render(writer);
		}




	}
}
