using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
    /// <summary>
    /// Landing page for users who were refused a page. Continue returns to Home.
    /// </summary>
    public class NoAccess : PageBase
    {
        protected MasterPage masterPage;
        protected Zendedex.Foundation.WebControls.Button ContinueButton;

        private void Page_Load(object sender, System.EventArgs e)
        {
         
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
            ContinueButton.Click += new EventHandler(ContinueButton_Click);
        }
        #endregion

        private void ContinueButton_Click(object sender, EventArgs e)
        {
            // Passing true ends the response at once, so nothing after this line runs.
            Response.Redirect("Home.aspx", true);
        }
    }
}
