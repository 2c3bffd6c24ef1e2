/*
 * Greets a user after sign-up by showing their user name and organization code, then sends them
 * home on Continue. The page is reachable only while provisioning is enabled; otherwise every
 * request is redirected home.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
    public class SignUpWelcome : PageBase
    {
        protected MasterPage masterPage;
        protected ihawu.Web.customcontrols.NewDialog SignUpWelcomeDialog;
        protected Zendedex.Foundation.WebControls.Label userNameLabel;
        protected Zendedex.Foundation.WebControls.Label organizationLabel;
        protected Zendedex.Foundation.WebControls.Button continueButton;

        private void Page_Load(object sender, System.EventArgs e)
        {

            if (!Business.ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
            {
                // The true argument ends the response, so the labels below are not filled.
                Response.Redirect("~/home.aspx", true);
            }

            ihawu.Business.User user = Global.GetCurrentUser();
            userNameLabel.Text = user.UserName;
            // The organization is loaded from the user's organization id to show its code.
            organizationLabel.Text = Organization.Load(user.OrganizationId).OrganizationCode;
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
            continueButton.Click += new EventHandler(continueButton_Click);
        }
        #endregion

        private void continueButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/home.aspx", true);
        }
    }
}
