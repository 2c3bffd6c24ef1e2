using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols
{
    /// <summary>
    /// Summary description for Header.
    /// </summary>
    public class Header : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Label ErrorLabel;

        private void Page_Load(object sender, System.EventArgs e)
        {

            object val = HttpContext.Current.Items["ERROR"];
            bool isLogoutPage = PageBase.IsLogoutPage();
            if (isLogoutPage == false && val != null && Convert.ToString(val).Trim().Length > 0)
            {
                ErrorLabel.Text = Convert.ToString(val);
                ErrorLabel.Visible = true;
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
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
        #endregion
    }
}
