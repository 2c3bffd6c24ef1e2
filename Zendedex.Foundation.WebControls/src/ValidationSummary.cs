/*
 * A validation summary preset as a yellow list that runs without client script. After rendering,
 * it validates the page on postback and adds a line break when the page is invalid.
 */
using System.ComponentModel; 
using System.Drawing; 
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
    [
    DefaultProperty("Text"),
    ToolboxData("<{0}:ValidationSummary runat=server></{0}:ValidationSummary>")
    ]
    public class ValidationSummary : System.Web.UI.WebControls.ValidationSummary
	{
		public ValidationSummary() : base()
		{
			CssClass = "ValidationSummary";
			ShowMessageBox = false;
			ShowSummary = true;
			DisplayMode = ValidationSummaryDisplayMode.List;
			EnableClientScript = false;
			ForeColor = Color.Yellow;
		} 

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);

			bool hasValidators = (Page.Validators.Count > 0);
			
			if (Page.IsPostBack)
			{
				// you have to call the validate method on PostBack!
				if (hasValidators) Page.Validate();
			}

			bool showSeparator = Page.IsPostBack && hasValidators && !(Page.IsValid);
			
			if (showSeparator)
				writer.Write("<br/>");			
		}
	}
}
