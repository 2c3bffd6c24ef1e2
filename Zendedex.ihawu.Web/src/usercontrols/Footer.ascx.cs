/*
 * Fills the footer with the current year and a support mail link. Page_Load is wired in OnInit.
 */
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
	///		Summary description for Footer.
	/// </summary>
    public class Footer : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Literal YearLiteral;
        protected System.Web.UI.HtmlControls.HtmlAnchor HelpLink;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Uses the year from the server's local clock.
            YearLiteral.Text = DateTime.Now.Year.ToString();
            // The version is placed right after the bracketed tag in the subject. Global computes
            // it once per application and reuses it after that.
            HelpLink.HRef = string.Format("mailto:support@vendor.example?subject=[SecretServerSupport]{0}", Global.GetLocalVersion());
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

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
