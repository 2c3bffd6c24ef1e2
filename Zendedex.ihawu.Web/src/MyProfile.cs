/*
 * Profile hub page. On the first request it points both toolbar download links at the URL from
 * Upgrader. Each of its three link buttons redirects to its own page. OnInit attaches the handlers
 * before the base initialisation, so they are in place when postback events are raised.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Zendedex.ihawu.Business;
    using Zendedex.Foundation.WebControls;

    public class MyProfile : PageBase
    {
        protected System.Web.UI.WebControls.LinkButton PreferencesLinkButton;
        protected System.Web.UI.WebControls.LinkButton ChangePasswordLinkButton;
        protected System.Web.UI.WebControls.LinkButton ImportSecretsLinkButton;
        protected MasterPage masterPage;
        protected Zendedex.Foundation.WebControls.HyperLink ToolbarDownloadHyperLink1;
        protected Zendedex.Foundation.WebControls.HyperLink ToolbarDownloadHyperLink2;
		protected System.Web.UI.HtmlControls.HtmlTableRow ChangePasswordTableRow;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Only the first request sets the links; postbacks rely on the hyperlink controls
            // keeping their NavigateUrl between requests.
            if (!IsPostBack)
            {
                // Both links get the same URL from separate calls.
                ToolbarDownloadHyperLink1.NavigateUrl = Upgrader.GetToolbarDownloadUrl();
                ToolbarDownloadHyperLink2.NavigateUrl = Upgrader.GetToolbarDownloadUrl();
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            PreferencesLinkButton.Click += new System.EventHandler(this.PreferencesLinkButton_Click);
            ChangePasswordLinkButton.Click += new System.EventHandler(this.ChangePasswordLinkButton_Click);
            ImportSecretsLinkButton.Click += new System.EventHandler(this.ImportSecretsLinkButton_Click);
        }

        private void PreferencesLinkButton_Click(object sender, System.EventArgs e)
        {
            // These are relative URLs, resolved against the folder of the current page. The
            // one-argument Redirect also ends the response.
            Response.Redirect("MyProfilePreferences.aspx");
        }

        private void ChangePasswordLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("MyProfileChangePassword.aspx");
        }

        private void ImportSecretsLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ChooseImportType.aspx");
        }

    }
}
