/*
 * Header control that shows the application version once it is installed. For a signed-in user on
 * any page other than logout, it also shows their display name and organization code. The code
 * label is visible only while provisioning is enabled.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols
{
	public class CurrentUser : UserControlBase
	{
        protected Zendedex.Foundation.WebControls.Label WelcomeTextLabel;
        protected Zendedex.Foundation.WebControls.Label OrganizationCodeLabel;
        protected Zendedex.Foundation.WebControls.Label VersionLabel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Before installation nothing is filled, so the labels keep their markup defaults.
			if (Global.IsInstalled())
            {
                
                VersionLabel.Text = string.Format("{0}: {1}", GetResourceProvider().GetMessage("Version"), Global.GetLocalVersion());
                VersionLabel.Visible = true;
                
                // On the logout page the user labels are left unfilled even while the session is
                // still authenticated.
                if (ihawu.Business.User.IsAuthenticated() && !IsLogoutPage())
                {
                    User currentUser = Global.GetCurrentUser();
                    if (currentUser != null)
                    {
                        WelcomeTextLabel.Text = currentUser.DisplayName;
                        // Worked: an organization code of ABC is shown as "(ABC)".
                        OrganizationCodeLabel.Text = "(" + currentUser.OrganizationCode + ")";
                        OrganizationCodeLabel.Visible = Business.ServiceLocator.ProvisioningProvider.IsProvisioningEnabled();
                    }
                }
            }
        }

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
