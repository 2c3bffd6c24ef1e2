using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols
{
	/// <summary>
	///		Summary description for LicenseLink
	/// </summary>
	public class LicenseLink : System.Web.UI.UserControl
	{
		protected Zendedex.Foundation.WebControls.HyperLink GetMoreLicensesHyperLink;

	    /// <summary>
	    /// The URL is set once; view state keeps it on postbacks.
	    /// </summary>
	    private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{			
				GetMoreLicensesHyperLink.NavigateUrl = Upgrader.GetMoreLicensesUrl();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);	
		}
	}
}
