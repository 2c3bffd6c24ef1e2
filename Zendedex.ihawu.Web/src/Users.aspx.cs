/*
 * Shows the administration list of users, either all of them or only active ones depending on a
 * checkbox, with each user name linking to UserView.aspx. Each row shows type, enabled state,
 * creation date, last login and the two-factor flag. Unless provisioning is enabled, a row also
 * shows the user's domain name or a local-account label; under provisioning the grid column at
 * index 5 is hidden and domains are not looked up. Domains come from a static synchronized cache
 * shared by every request, so a domain id already cached is not loaded again.
 */
using System;
using System.Collections;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class Users : AdministrationBase
	{
        protected DataGrid UserListDataGrid;
	    protected Button CreateNewUserButton;
		protected MasterPage masterPage;
        protected Button AdminButton;
	    protected CheckBox ShowInactiveUsersCheckBox;


		/// <summary>
		/// Static, so it is shared across all requests and users. Nothing here removes entries, so
		/// a domain keeps being served as first loaded.
		/// </summary>
		private static Hashtable _domainCache = Hashtable.Synchronized(new Hashtable());
		public Domain GetDomain(int domainId)
		{
			// Nulls.Numeric means no domain; the null result makes the grid show the LocalAccount
			// message.
			if (domainId == Nulls.Numeric)
			{
				return null;
			}
			// The check and the store are separate steps, so two concurrent requests may both load
			// the same domain; the later store wins.
			if (!(_domainCache.ContainsKey(domainId)))
			{
				_domainCache[domainId] = Domain.Load(domainId);
			}
			return (Domain) _domainCache[domainId];
		}

        private bool showInactive = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Read on every load, including the postback that raises CheckedChanged, so
            // BindUsersGrid sees the posted state when that handler rebinds.
            showInactive = ShowInactiveUsersCheckBox.Checked;

			if (!this.IsPostBack)
			{
                BindUsersGrid();
			}

			//if provisioning, hide group info
			if (ProvisioningManager.IsProvisioningEnabled())
			{
				// Hidden on every request, postbacks included.
				UserListDataGrid.Columns[5].Visible = false;
			}
		}

        void BindUsersGrid()
        {
            if (showInactive)
            {
                UserListDataGrid.DataSource = Business.User.GetAll();
            }
            else
            {
                UserListDataGrid.DataSource = Business.User.GetAllActive();
            }
            UserListDataGrid.DataBind();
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
            this.UserListDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.UserListDataGrid_ItemDataBound);
			this.UserListDataGrid.BindData += new System.EventHandler(this.UserListDataGrid_BindData);
			this.CreateNewUserButton.Click += new EventHandler(this.CreateNewUserButton_Click);
			this.AdminButton.Click += new System.EventHandler(this.AdminButton_Click);
            this.ShowInactiveUsersCheckBox.CheckedChanged += new EventHandler(ShowInactiveUsersCheckBox_CheckedChanged);
        }

		#endregion

		private void UserListDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (!(e.Item.DataItem == null))
			{
				Label UserNameLabel = (Label) e.Item.FindControl("UserNameLabel");
				Label NameLabel = (Label) e.Item.FindControl("NameLabel");
				Label UserTypeLabel = (Label) e.Item.FindControl("UserTypeLabel");
				Label EnabledLabel = (Label) e.Item.FindControl("EnabledLabel");
				Label CreatedLabel = (Label) e.Item.FindControl("CreatedLabel");
				Label LastLoginLabel = (Label) e.Item.FindControl("LastLoginLabel");
				HyperLink UserNameLink = (HyperLink) e.Item.FindControl("UserNameLink");
				Label EmailAddressLabel = (Label) e.Item.FindControl("EmailAddressLabel");
				Label ActiveDirectoryLabel = (Label) e.Item.FindControl("ActiveDirectoryLabel");
                Label TwoFactorLabel = (Label)e.Item.FindControl("TwoFactorLabel");

				User CurrentUser = (User) e.Item.DataItem;

				UserNameLabel.Text = CurrentUser.UserName;
				NameLabel.Text = CurrentUser.DisplayName;
				// UserType.Load runs once for each bound row.
				UserTypeLabel.Text = UserType.Load(CurrentUser.UserType).Description;
                EnabledLabel.Text = CurrentUser.Enabled ? "Yes" : "No";
				// Nulls.Date stands for a user who has never logged in and is shown as "Never".
				LastLoginLabel.Text = CurrentUser.LastLogin == Nulls.Date ? "Never" : CurrentUser.LastLogin.ToString();
				CreatedLabel.Text = CurrentUser.Created.ToShortDateString();
				UserNameLink.NavigateUrl = String.Format("UserView.aspx?Userid={0}", CurrentUser.Id);
				EmailAddressLabel.Text = CurrentUser.EmailAddress;
			    TwoFactorLabel.Text = GetBoolYesNo(CurrentUser.TwoFactor);

			    // Domains are looked up only without provisioning, which matches the column hidden
			    // in Page_Load.
			    if (!ProvisioningManager.IsProvisioningEnabled())
				{
					Domain UserDomain = GetDomain(CurrentUser.DomainId);
					ActiveDirectoryLabel.Text = UserDomain == null ? GetResourceProvider().GetMessage("LocalAccount") : UserDomain.DomainName;
				}
			}
		}

		private void UserListDataGrid_BindData(object sender, System.EventArgs e)
		{
            BindUsersGrid();
		}

		private void CreateNewUserButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("UserEdit.aspx");
		}

		private void AdminButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}

        private void ShowInactiveUsersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            BindUsersGrid();
        }

	}
}
