/*
 * Shows one IP address range read-only and lets the user go back to the list or on to its edit
 * page. OnInit attaches the button and load handlers before the base initialisation runs.
 * Page_Load reads the range id from the query string on every request, loads the range and fills
 * the three labels. It also stores the id in currentIPAddressRangeId, which EditButton_Click later
 * uses to build the edit URL.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Zendedex.ihawu.Business;
    using Zendedex.Foundation.WebControls;

    public class IPAddress : AdministrationBase
    {
        protected System.Web.UI.WebControls.Label IPAddressNameLabel;
        protected System.Web.UI.WebControls.Label StartIPLabel;
        protected System.Web.UI.WebControls.Label EndIPLabel;

        protected System.Web.UI.WebControls.Button BackButton;
        protected System.Web.UI.WebControls.Button EditButton;
        protected Zendedex.Foundation.WebControls.FieldLabel IPAddressNameFieldLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel StartIPFieldLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel EndIPFieldLabel;

        protected int currentIPAddressRangeId;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Convert.ToInt32 turns a missing (null) value into 0, so no range is loaded; a
            // non-numeric value throws FormatException.
            int ipAddressRangeId = Convert.ToInt32(Request.QueryString["IPAddressRangeId"]);
            if (ipAddressRangeId > 0)
            {
                // The field is not persisted, so it must be set again on each request, postbacks
                // included. The click handlers run after Load and read it; without a positive id
                // it stays 0 and the edit URL carries 0.
                currentIPAddressRangeId = ipAddressRangeId;
                IpAddressRange ipAddressRange = IpAddressRange.Load(ipAddressRangeId);

                IPAddressNameLabel.Text = ipAddressRange.Name;
                StartIPLabel.Text = ipAddressRange.StartIP;
                EndIPLabel.Text = ipAddressRange.EndIP;
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            BackButton.Click += new System.EventHandler(this.BackButton_Click);
            EditButton.Click += new System.EventHandler(this.EditButton_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            // Passing true ends the response at once, so nothing after the redirect runs.
            Response.Redirect("~/IPAddresses.aspx", true);
        }

        private void EditButton_Click(object sender, System.EventArgs e)
        {
            string url = string.Format("~/IPAddressEdit.aspx?IPAddressRangeId={0}",currentIPAddressRangeId);
            Response.Redirect(url, true);
        }

    }

}
