/*
 * Colors the page's validation summary dark red on each load, when the template contains one.
 */
using System;
using System.Drawing;

namespace Zendedex.ihawu.Web.PageTemplates
{
	public class TemplateExample : System.Web.UI.UserControl
	{
		protected Zendedex.Foundation.WebControls.ValidationSummary ValidationSummary;
		protected ContentRegion content;

		private void Page_Load(object sender, EventArgs e)
		{
			// Checked for null because a page built on this template may lack the summary control.
			if (ValidationSummary != null)
			{
				ValidationSummary.ForeColor = Color.FromArgb(170, 0, 0);
			}
		}

		#region Web Form Designer Generated Code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += Page_Load;
		}

		#endregion
	}
}
