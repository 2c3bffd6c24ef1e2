/*
 * Creates or edits a user, chosen by the Userid query value: a positive id loads that user, and
 * anything else gives an empty form. First load fills the domain and user-type lists, hides
 * password rows for existing domain users, and hides the domain row when provisioning is on. Every
 * request links the strength meter, sets password rules and enables two-factor only when a sender
 * email address is configured. Save runs its checks in order and stops at the first failure. It
 * then updates or creates the user, writes audit records and redirects to the view page.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.Secretusercontrols;
using Zendedex.ihawu.Web.secretusercontrols;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web
{
	public class UserEdit : AdministrationBase
	{
		protected TextBox UserNameTextBox;
		protected Label UserNameLabel;
		protected TextBox DisplayNameTextBox;
		protected Label ActiveDirectoryLabel;
		protected TextBox PasswordTextBox;
		protected TextBox ConfirmTextBox;
		protected DropDownList UserTypeDropDownList;
		protected CheckBox EnabledCheckBox;
		protected CheckBox TwoFactorCheckBox;
		protected Button CancelButton;
		protected Button SaveButton;

		protected FieldLabel UserNameFieldLabel;
		protected FieldLabel UserTypeFieldLabel;
		protected FieldLabel DisplayNameFieldLabel;
		protected FieldLabel PasswordLabel;
		protected FieldLabel ConfirmLabel;
		protected BusinessValidator BusinessValidator1;
		protected PasswordStrength PasswordStrength1;
		protected FieldLabel EnabledLabel;
		protected FieldLabel EmailAddressFieldLabel;
		protected TextBox EmailAddressTextBox;
		protected MasterPage masterPage;
		protected System.Web.UI.HtmlControls.HtmlTableRow ActiveDirectoryTableRow;
		protected System.Web.UI.HtmlControls.HtmlTableRow PasswordTableRow;
		protected System.Web.UI.HtmlControls.HtmlTableRow ConfirmPasswordTableRow;
		protected DropDownList DomainDropDownList;
		protected Label NoDomainsExistLabel;
		protected RegularExpressionValidator EmailAddressExpressionValidator;
		protected PasswordValidator ChangePasswordValidator;

		/// <summary>
		/// A missing Userid converts to 0, which means a new user.
		/// </summary>
		private int GetUserId()
		{
			return Convert.ToInt32(Request.QueryString["Userid"]);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set before the IsPostBack check, so the link is made on every request.
			PasswordStrength1.Control = PasswordTextBox;

			if (!IsPostBack)
			{
				if (this.GetUserId() > 0)
				{
					// Editing lists all domains, inactive ones included, so an existing user's
					// domain can still be selected. Creation offers only active domains.
					Domain[] domains = Domain.GetAll(Configuration.Get(Organization.FirstOrganizationId).Id);
					this.BindDomains(domains);

					User user = Zendedex.ihawu.Business.User.Load(this.GetUserId());
					this.HideControlsForDomain(domains, user);
					this.UserNameLabel.Text = user.UserName;
					this.UserNameLabel.Visible = true;
					this.DisplayNameTextBox.Text = user.DisplayName;
					this.EmailAddressTextBox.Text = user.EmailAddress;
					this.EnabledCheckBox.Checked = user.Enabled;
					this.TwoFactorCheckBox.Checked = user.TwoFactor;
					this.BindUserType(user.UserType);
					// An existing user's domain cannot be changed.
					this.DomainDropDownList.ReadOnly = true;
				}
				else
				{
					Domain[] domains = Domain.GetAllActive(Configuration.Get(Organization.FirstOrganizationId).Id);
					this.BindDomains(domains);
					this.HideControlsForDomain(domains, null);
					this.UserNameLabel.Visible = false;
					this.EnabledCheckBox.Checked = true;
					this.BindUserType("U");
				}

				this.HideControlsForProvisioning();
				// Exactly one shows: the fixed name label for an existing user, or the text box
				// for a new one.
				this.UserNameTextBox.Visible = !UserNameLabel.Visible;
				this.PasswordTextBox.Text = "";
				this.ConfirmTextBox.Text = "";
			}

			// Runs on every request, so the rules are set before any click handler validates.
			PasswordFilterProvider.SetDefaultFilters(ChangePasswordValidator, GetResourceProvider());

			if (!Configuration.Instance.HasFromEmailAddress())
				this.TwoFactorCheckBox.Enabled = false;
			else
				this.TwoFactorCheckBox.Enabled = true;
		}

		/// <summary>
		/// A DomainId of -1 means a local account, the item added by BindDomains. A higher id hides
		/// the password rows, since a domain user is not given a password here. For a new user with
		/// no domains, only the local item exists, so the list is locked and a notice shown.
		/// </summary>
		private void HideControlsForDomain(Domain[] domains, IUser user)
		{
			if (user != null)
			{
				this.DomainDropDownList.SelectedValue = user.DomainId.ToString();
			}

			//is this an existing edit of a domain user so you hide the password fields?
			if ((user != null && user.DomainId > -1))
			{
				this.PasswordTableRow.Visible = false;
				this.ConfirmPasswordTableRow.Visible = false;
			}
			else
			{
				if ((user == null && domains.GetLength(0) == 0))
				{
					NoDomainsExistLabel.Visible = true;
					DomainDropDownList.ReadOnly = true;
				}
			}
		}

		private void BindDomains(Domain[] domains)
		{
			DomainDropDownList.DataSource = domains;
			DomainDropDownList.DataTextField = "DomainName";
			DomainDropDownList.DataValueField = "DomainId";
			DomainDropDownList.DataBind();
			// Inserted after DataBind, because binding replaces the items. The value "-1" marks a
			// local account and is the default selection.
			DomainDropDownList.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GetResourceProvider().GetMessage("LocalAccount"), "-1"));

			DomainDropDownList.SelectedValue = "-1";
		}

		private void HideControlsForProvisioning()
		{
			//Hide the ActiveDirectoryTableRow to block edits as we're also a provisioning account
			if (ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
			{
				ActiveDirectoryTableRow.Visible = false;
			}
		}

		private void BindUserType(string userType)
		{
			this.UserTypeDropDownList.DataSource = UserType.GetAll();
			this.UserTypeDropDownList.DataValueField = "Code";
			this.UserTypeDropDownList.DataTextField = "Description";
			this.UserTypeDropDownList.DataBind();
			// The value must be one of the bound codes; new users get "U".
			this.UserTypeDropDownList.SelectedValue = userType;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			this.DomainDropDownList.SelectedIndexChanged += new System.EventHandler(this.DomainDropDownList_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			int userId = this.GetUserId();
			if (userId > 0)
			{
				Response.Redirect(String.Format("~/UserView.aspx?userid={0}", userId), true);
			}
			else
			{
				Response.Redirect("~/Users.aspx", true);
			}
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// A whitespace-only password counts as empty. The match check compares the raw text,
			// but the saved password is trimmed.
			if (this.PasswordTextBox.Text.Trim() != "")
			{
				//ensure passwords match
				if (this.PasswordTextBox.Text != this.ConfirmTextBox.Text)
				{
					BusinessValidator1.Fail(GetResourceProvider().GetMessage("PasswordConfirmNotMatching"));
					return;
				}

				ChangePasswordValidator.ValidatePassword();

				if (!ChangePasswordValidator.IsValid)
					return;
			}


			// Checks run in order: password, display name, email, then the create-only checks.
			// Each failure returns before anything is saved.
			if (this.DisplayNameTextBox.Text.Trim() == "")
			{
				BusinessValidator1.Fail(GetResourceProvider().GetMessage("DisplayNameRequired"));
				return;
			}

			EmailAddressExpressionValidator.Validate();

			if (!EmailAddressExpressionValidator.IsValid)
				return;

			User user;
			if (this.GetUserId() > 0)
			{
				//updating existing user
				user = Zendedex.ihawu.Business.User.Load(this.GetUserId());

				// A blank password leaves the stored password unchanged.
				if (PasswordTextBox.Text.Trim() != "")
				{
					user.Password = PasswordTextBox.Text.Trim();
				}

				user.OrganizationId = Global.GetCurrentUser().OrganizationId;
				user.DisplayName = DisplayNameTextBox.Text;
				user.EmailAddress = EmailAddressTextBox.Text;
				user.Enabled = EnabledCheckBox.Checked;
				user.UserType = UserTypeDropDownList.SelectedValue;
				user.TwoFactor = this.TwoFactorCheckBox.Checked;

				// Checked after the fields are set but before Save, so a refused change is never
				// stored.
				if (UserIsDestroyingTheirAdminCapabilities(user))
				{
					return;
				}

				user.Save();
				// A password change writes a CHANGEPASSWORD record before the EDIT record.
				if (PasswordTextBox.Text.Trim() != "")
				{
					this.CreateAuditUser(this.GetUserId(), "CHANGEPASSWORD");
				}
				this.CreateAuditUser(this.GetUserId(), "EDIT");
			}
			else
			{
				//validate for creation
				if (this.UserNameTextBox.Text.Trim() == "")
				{
					BusinessValidator1.Fail(GetResourceProvider().GetMessage("UserNameRequired"));
					return;
				}
				if (PasswordTextBox.Text.Trim() == "")
				{
					BusinessValidator1.Fail(GetResourceProvider().GetMessage("PasswordRequired"));
					return;
				}
				// A name must be unique per organization and domain, so the same name may exist as
				// a local account and in a domain. A local account parses as -1.
				if (Zendedex.ihawu.Business.User.Exists(UserNameTextBox.Text.Trim(), Global.GetCurrentUser().OrganizationId, int.Parse(DomainDropDownList.SelectedValue)))
				{
					BusinessValidator1.Fail(GetResourceProvider().GetMessage("UserNameInUse"));
					return;
				}

				//create user object
				user = new User();

				user.OrganizationId = Global.GetCurrentUser().OrganizationId;
				user.UserName = UserNameTextBox.Text.Trim();
				user.DisplayName = DisplayNameTextBox.Text.Trim();

				user.EmailAddress = EmailAddressTextBox.Text.Trim();
				user.Password = PasswordTextBox.Text.Trim();
				user.UserType = UserTypeDropDownList.SelectedValue;
				user.Enabled = EnabledCheckBox.Checked;
				user.TwoFactor = this.TwoFactorCheckBox.Checked;

				// The domain id is taken from the list only while it is visible. Otherwise it is
				// left as Nulls.Numeric.
				if (DomainDropDownList.Visible == true)
				{
					user.DomainId = System.Convert.ToInt32(DomainDropDownList.SelectedValue);
				}
				else
				{
					user.DomainId = Nulls.Numeric;
				}

				user.UserLcid = Nulls.Numeric;

				user.Save();
				// user.Id is read only after Save, for the audit record and the redirect.
				this.CreateAuditUser(user.Id, "CREATEUSER");
			}

			Response.Redirect(String.Format("UserView.aspx?userid={0}", user.Id));
		}

		/// <summary>
		/// Records the acting user, the affected user, the action code, local server time and the
		/// client address from REMOTE_ADDR.
		/// </summary>
		private void CreateAuditUser(int id, string action)
		{
			AuditUser au = new AuditUser();
			au.UserId = Global.GetCurrentUser().Id;
			au.UserIdAffected = id;
			au.Action = action;
			au.DateRecorded = DateTime.Now;
			au.IpAddress = Request.ServerVariables["REMOTE_ADDR"];
			au.Save();

		}

		/// <summary>
		/// Only matters when an administrator ("A") edits their own account, matched by user name.
		/// Disabling themselves or leaving type "A" is refused: the form is reset to enabled and
		/// admin, and true tells the caller to skip saving.
		/// </summary>
		private bool UserIsDestroyingTheirAdminCapabilities(User user)
		{
			if (Global.GetCurrentUser().UserName != user.UserName)
				return false;

			if (Global.GetCurrentUser().UserType != "A")
				return false;

			if (!user.Enabled)
			{
				BusinessValidator1.Fail(GetResourceProvider().GetMessage("UserCannotDisable"));
				EnabledCheckBox.Checked = true;
				UserTypeDropDownList.SelectedValue = "A";
				return true;
			}

			if (user.UserType != "A")
			{
				BusinessValidator1.Fail(GetResourceProvider().GetMessage("UserCannotDemote"));
				EnabledCheckBox.Checked = true;
				UserTypeDropDownList.SelectedValue = "A";
				return true;
			}

			return false;
		}

		private void DomainDropDownList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Password rows hide only when the selected item is the one whose text is
			// "ldapserver". FindByText returns null when no item has that text, so otherwise the
			// rows show.
			PasswordTableRow.Visible = DomainDropDownList.Items.FindByText("ldapserver") != DomainDropDownList.SelectedItem;
			ConfirmPasswordTableRow.Visible = DomainDropDownList.Items.FindByText("ldapserver") != DomainDropDownList.SelectedItem;
		}
	}
}
