/*
 * Logout page: every load removes the forms-authentication ticket and shows a fixed logged-off
 * message.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Web.Security;

    public class Logout : PageBase
    {
        protected Zendedex.Foundation.WebControls.Label loggedOutMessage;

        private void Page_Load(object sender, EventArgs e)
        {
            // Clears the authentication cookie, so the user is anonymous from the next request on.
            FormsAuthentication.SignOut();
            this.loggedOutMessage.Text = "You have been logged off.";
        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
