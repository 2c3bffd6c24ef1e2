/*
 * Read-only administration view of one user, chosen by the userid query value. Its buttons open
 * edit, audit and IP address restriction pages, passing the same id on. On the first request it
 * fills the labels, hides the Active Directory row when provisioning is enabled and lists the
 * user's IP address ranges.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
    public class UserView : AdministrationBase
    {
        protected Zendedex.Foundation.WebControls.Label UserNameLabel;
        protected Zendedex.Foundation.WebControls.Label UserTypeLabel;
        protected Zendedex.Foundation.WebControls.Label UserDisplayNameLabel;
        protected Zendedex.Foundation.WebControls.Label UserEmailAddressLabel;
        protected Zendedex.Foundation.WebControls.Label UserDomainLabel;
        protected Zendedex.Foundation.WebControls.Label UserTwoFactor;
        protected Zendedex.Foundation.WebControls.Label EnabledLabel;
        protected Zendedex.Foundation.WebControls.Button BackButton;
        protected Zendedex.Foundation.WebControls.Button EditButton;
        protected Zendedex.Foundation.WebControls.Button AuditUserButton;
        protected Zendedex.Foundation.WebControls.Button ChangeRestrictionsButton;
        protected System.Web.UI.HtmlControls.HtmlTableRow ActiveDirectoryTableRow;
        protected Zendedex.Foundation.WebControls.Repeater IPAddressRangeRepeater;

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private int GetUserId()
        {
            // A missing value converts to 0. Each button handler reads the id again from the query
            // string.
            return Convert.ToInt32(Request.QueryString["userid"]);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
            this.AuditUserButton.Click += new System.EventHandler(this.AuditUserButton_Click);
            ChangeRestrictionsButton.Click += new System.EventHandler(this.ChangeRestrictionsButton_Click);
            IPAddressRangeRepeater.ItemDataBound += new RepeaterItemEventHandler(IPAddressRangeRepeater_ItemDataBound);

        }
		#endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Binding happens only on the first request; the postbacks on this page only redirect.
            if (!Page.IsPostBack)
            {
                BindUser();
                HideControlsForProvisioning();
                BindIPAddressRangeRestrictions();
            }
        }

        private void BindIPAddressRangeRestrictions()
        {
            IpAddressRange[] ranges = IpAddressRange.GetAllForUser(GetUserId());
            // With no ranges a single null item is bound, so the repeater still renders one row,
            // which the item handler labels "None".
            if(ranges.Length > 0)
                IPAddressRangeRepeater.DataSource = ranges;
            else
                IPAddressRangeRepeater.DataSource = new IpAddressRange[] {null};
            IPAddressRangeRepeater.DataBind();
        }

        private void HideControlsForProvisioning()
        {
            if (ihawu.Business.ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
            {
                ActiveDirectoryTableRow.Visible = false;
            }
        }

        private void BindUser()
        {
            User user = Business.User.Load(GetUserId());
            UserNameLabel.Text = user.UserName;
            // Compared in lower case, so "A" and "a" both show the Administrator text; any other
            // code is shown as stored.
            switch (user.UserType.ToLower())
            {
                case "a":
                    UserTypeLabel.Text = GetResourceProvider().GetMessage("Administrator");
                    break;
                case "u":
                    UserTypeLabel.Text = GetResourceProvider().GetMessage("User");
                    break;
                default:
                    UserTypeLabel.Text = user.UserType;
                    break;
            }
            UserDisplayNameLabel.Text = user.DisplayName;
            UserEmailAddressLabel.Text = user.EmailAddress;
            int domainId = user.DomainId;
            // Nulls.Numeric means the user has no domain and is shown as a local account;
            // otherwise the domain is loaded for its name.
            UserDomainLabel.Text = (domainId == Nulls.Numeric) ? GetResourceProvider().GetMessage("LocalAccount") : Domain.Load(domainId).DomainName;
            EnabledLabel.Text = GetBoolYesNo(user.Enabled);
            UserTwoFactor.Text = GetBoolYesNo(user.TwoFactor);
        }

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("~/Users.aspx", true);
        }

        private void EditButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(string.Format("UserEdit.aspx?userid={0}", GetUserId()));
        }

        private void AuditUserButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(string.Format("~/ViewUserAudits.aspx?userid={0}", GetUserId()));
        }

        private void IPAddressRangeRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item != null)
            {
                var label = e.Item.FindControl("IPAddressRangeLabel") as Zendedex.Foundation.WebControls.Label;
                // A null data item is the placeholder bound when the user has no ranges.
                if(e.Item.DataItem == null)
                {
                    label.Text = "None";
                }
                else
                {
                    IpAddressRange range = (IpAddressRange) e.Item.DataItem;
                    // Renders the range name followed by its start and end address in brackets,
                    // joined by a hyphen.
                    label.Text = string.Format("{0} ({1}-{2})", range.Name, range.StartIP, range.EndIP);
                }
                label.Visible = true;
            }
        }

        private void ChangeRestrictionsButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(string.Format("~/UserIPAddress.aspx?userid={0}", GetUserId()));
        }
    }
}
