/*
 * Login control with user name and password fields, an organization code when provisioning is
 * enabled, a domain choice when Active Directory login is on and domains exist, optional
 * remember-me, and a second PIN step for two-factor users. Page_Load sets up Enter-key handling
 * and focus, and on the first request it binds domains, redirects users who are already signed in
 * and prefills the organization code. It then applies the provisioning-dependent settings on every
 * request. LoginButton_Click authenticates locally with the organization code or against the
 * chosen domain; PinLoginButton_Click reloads the same user and checks the emailed PIN before
 * issuing the forms authentication cookie.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using Zendedex.ihawu.Web.customcontrols;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Authentication;
using TextBox = Zendedex.Foundation.WebControls.TextBox;
using CheckBox = Zendedex.Foundation.WebControls.CheckBox;
using Button = Zendedex.Foundation.WebControls.Button;
using RequiredFieldValidator = Zendedex.Foundation.WebControls.RequiredFieldValidator;
using DropDownList = Zendedex.Foundation.WebControls.DropDownList;

namespace Zendedex.ihawu.Web.usercontrols {
	public class Login : UserControlBase {

		protected TextBox UserNameTextBox;
		protected TextBox PasswordTextBox;
		protected TextBox OrganizationCodeTextBox;
		protected TextBox PinCodeTextBox;
		protected CheckBox RememberMeCheckBox;

		protected Button LoginButton;
		protected Button PinLoginButton;
		protected FieldLabel UserNameFieldLabel;
		protected FieldLabel PasswordFieldLabel;
		protected FieldLabel OrganizationCodeFieldLabel;
		protected RequiredFieldValidator RequireOrganizationValidator;
		protected RequiredFieldValidator RequireUsernameValidator;
		protected RequiredFieldValidator RequirePasswordValidator;
		protected BusinessValidator LoginBusinessValidator;
		protected BusinessValidator PinCodeBusinessValidator;
		protected Literal NameContainerPrefix;

		protected Panel SignUpPanel;
		protected Table LoginTable;
		protected NewDialog LoginDialog;
		protected NewDialog PinCodeDialog;
		protected TableRow OrganizationRow;

		protected TableRow DomainRow;
		protected DropDownList DomainDropDownList;

		private void Page_Load(object sender, System.EventArgs e) {
			// This sets up the enter Button
			(Page as PageBase).AddClientSideScriptForEnterKeyOnSearch();
			// When the PIN box gains focus, the PIN button's client id is passed to the
			// client-side addEnterKey helper.
			PinCodeTextBox.Attributes.Add("onfocus", string.Format("addEnterKey(this, '{0}');", PinLoginButton.ClientID));

			// Focus goes to the user name by default; ShowTwoFactor and ShowLogin later write the
			// same script key to move it.
			GiveFocusToControl(UserNameTextBox);

			if (!IsPostBack) {
				// Fill Domains
				BindDomains();

				// If the user is already logged in, redirect to home page
				RedirectToHomeIfAlreadyLoggedIn();

				// If provisioning is enabled, 
				// check the if the user has attempted to the Organization Code via the QueryString
				if (ServiceLocator.ProvisioningProvider.IsProvisioningEnabled()) {
					FillInOrganizationCodeTextBox();
				}
			}

			// Runs on every request, including postbacks, so visibility, validator and
			// autocomplete settings are always applied.
			BindControlSettings();
		}

		private void FillInOrganizationCodeTextBox() {
			string organizationName = Request.QueryString["org"];
			// The organization code is read from a query key equal to the text box's client id.
			string organizationCode = Request.QueryString[OrganizationCodeTextBox.ClientID];
			if (organizationCode != null && organizationCode != string.Empty) {
				OrganizationCodeTextBox.Text = organizationCode;
			}
			// When both keys are present, "org" wins because it is assigned last.
			if (organizationName != null && organizationName != string.Empty) {
				OrganizationCodeTextBox.Text = organizationName;
			}
		}

		private void BindControlSettings() {
			// Only AllowRememberMe if Provisioning isn't enabled
			RememberMeCheckBox.Visible = !ServiceLocator.ProvisioningProvider.IsProvisioningEnabled() && Configuration.Instance.AllowRememberMe;

			// Autocomplete is "on" only when provisioning is off and the configuration allows it;
			// otherwise both fields get "off".
			string autoCompleteAttributeValue = !ServiceLocator.ProvisioningProvider.IsProvisioningEnabled() && Configuration.Instance.AllowAutoComplete ? "on" : "off";

			UserNameTextBox.Attributes.Add("autocomplete", autoCompleteAttributeValue);
			PasswordTextBox.Attributes.Add("autocomplete", autoCompleteAttributeValue);

			if (ProvisioningManager.IsProvisioningEnabled()) {
				OrganizationCodeTextBox.Attributes.Add("autocomplete", autoCompleteAttributeValue);

				SignUpPanel.Visible = true;
				DomainRow.Visible = false;

			} else {
				OrganizationRow.Visible = false; // hide org code field
				RequireOrganizationValidator.Enabled = false;

				// Can't allow signup if provisioning is disabled
				SignUpPanel.Visible = false;
			}
		}

		private void RedirectToHomeIfAlreadyLoggedIn() {
			if (User.IsAuthenticated()) {
				string redirectUrl = Request.QueryString["ReturnUrl"];
				// The return address falls back to Home.aspx when it is missing, blank, or not
				// local by IsLocalUrl.
				if (redirectUrl == null || redirectUrl.Trim() == "" || !IsLocalUrl(redirectUrl.Trim())) {
					redirectUrl = "Home.aspx";
				}
				// Passing true ends the response, so nothing after the redirect runs.
				Response.Redirect(redirectUrl, true);
			}
		}

		/// <summary>
		/// Accepts only relative URLs so a return address cannot send the user off-site. Control
		/// characters fail at once; "//host" and "/\host" fail because browsers treat them as
		/// protocol-relative.
		/// </summary>
		internal static bool IsLocalUrl(string url) {
			// Any control character, including a newline or tab, rejects the URL outright.
			foreach (char c in url) {
				if (char.IsControl(c)) {
					return false;
				}
			}
			// "~/page" is reduced to "/page" and then checked like any root-relative path.
			if (url.StartsWith("~/")) {
				url = url.Substring(1);
			}
			if (url.StartsWith("/")) {
				// "/" and "/Home.aspx" pass; "//host" and "/\host" fail on their second character.
				return url.Length == 1 || (url[1] != '/' && url[1] != '\\');
			}
			int colon = url.IndexOf(':');
			int pathEnd = url.IndexOfAny(new[] { '/', '?', '#' });
			return !url.StartsWith("\\") && (colon < 0 || (pathEnd >= 0 && pathEnd < colon));
		}

		private void BindDomains() {
			// Domains are looked up for the first organization's configuration only.
			Domain[] domains = Domain.GetAllActive(Configuration.Get(Organization.FirstOrganizationId).Id);

			// No Domains so don't bother showing the selection control
			if (domains.Length == 0 || !Configuration.FirstInstance.AuthenticateAgainstActiveDirectory) {
				DomainRow.Visible = false;
				return;
			}

			DomainDropDownList.DataSource = domains;
			DomainDropDownList.DataTextField = "DomainName";
			DomainDropDownList.DataValueField = "DomainId";
			DomainDropDownList.DataBind();

			// "Local" item is a DomainId of -1
			DomainDropDownList.Items.Insert(0, new ListItem("Local", "-1"));

			string previousDomain = SessionKey.GetDomainNameCookie();
			if (previousDomain == null) {
				DomainDropDownList.SelectedValue = "-1";
			} else {
				// The remembered domain is matched by display text; with no match, the list keeps
				// its default first item, "Local".
				ListItem listItem = DomainDropDownList.Items.FindByText(previousDomain);
				if (listItem != null) {
					listItem.Selected = true;
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.LoginButton.Click += new System.EventHandler(this.LoginButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PinLoginButton.Click += new System.EventHandler(this.PinLoginButton_Click);
		}
		#endregion region
		
		private void LoginButton_Click(object sender, System.EventArgs e) {
			var authenticator = new Authenticator(new LoginProvider());
			var provisioningIsEnabled = ProvisioningManager.IsProvisioningEnabled();
			// The organization validator is only checked when provisioning is on; otherwise
			// BindControlSettings disables it.
			if (provisioningIsEnabled) {
				RequireOrganizationValidator.Validate();
			}

			if (!RequireOrganizationValidator.IsValid) {
				if (provisioningIsEnabled) {
					return;
				}
			}

			if (!RequirePasswordValidator.IsValid || !RequireUsernameValidator.IsValid) {
				return;
			}

			string userName = UserNameTextBox.Text;
			string password = PasswordTextBox.Text;
			bool rememberMe = RememberMeCheckBox.Checked;
			string organizationCode = OrganizationCodeTextBox.Text;
			// Hiding DomainRow also makes the list report Visible as false, so a hidden domain
			// choice always gives -1, a local login.
			int domainId = DomainDropDownList.Visible ? Convert.ToInt32(DomainDropDownList.SelectedValue) : -1;
			var local = domainId == -1;
			var domainName = "Local";
			// The chosen domain's name is saved in a cookie after success so BindDomains can
			// preselect it next time.
			if (DomainDropDownList.Visible && DomainDropDownList.SelectedItem != null) {
				domainName = DomainDropDownList.SelectedItem.Text;
			}

			// Local logins are checked with the organization code, and domain logins with the
			// domain id.
			var authenticationStatus = local ?
				authenticator.Authenticate(userName, password, organizationCode) :
				authenticator.Authenticate(userName, password, domainId);

			if (authenticationStatus.Authenticated) {
				SessionKey.SetDomainNameCookie(domainName);
				var user = GetUser(userName, organizationCode, domainId);
				PerformLogin(user, rememberMe);
			} else {
				// The failure message is looked up by the resource id returned by the
				// authenticator.
				var message = GetResourceProvider().GetMessage(authenticationStatus.ResourceIdForMessage);
				LoginBusinessValidator.Fail(message);
			}
		}

		private IUser GetUser(string userName, string organizationCode, int domainId) {
			// A local login loads the user by name and organization code; a domain login uses the
			// first organization and that domain.
			if (domainId == -1) {
				return User.Load(userName, organizationCode);
			}
			return User.Load(userName, Organization.FirstOrganizationId, domainId);
		}

		private void PerformLogin(IUser user, bool rememberMe) {
			// Two-factor users get no cookie yet; authentication finishes only after
			// PinLoginButton_Click verifies the PIN.
			if (user.TwoFactor) {
				TwoFactorLogin(user);
			} else {
				AuthenticateUser(user, rememberMe);
			}
		}

		private void TwoFactorLogin(IUser user) {
			ShowTwoFactor();

			// The PIN is stored on the user and emailed; VerifyPinCode checks the later entry
			// against it.
			string pinCode = ServiceLocator.PinCode.GeneratePin();
			user.SetPinCode(pinCode);
			ServiceLocator.PinCode.SendEmail(user, pinCode);
		}

		private void AuthenticateUser(IUser user, bool rememberMe) {
			// A new session id is assigned before the authentication cookie is issued.
			user.SetNewSessionId();

			// The forms authentication name is a token made from the user name, organization id
			// and domain id rather than the bare user name.
			var authenticationToken = new AuthenticationTokenParser().Create(user.UserName, user.OrganizationId, user.DomainId);
			FormsAuthentication.SetAuthCookie(authenticationToken, rememberMe);
			// When GetRedirectUrl yields nothing usable, the user goes to the home page.
			string redirectUrl = FormsAuthentication.GetRedirectUrl(authenticationToken, rememberMe);
			if (redirectUrl == null || redirectUrl.Trim().Length == 0) {
				redirectUrl = "~/Home.aspx";
			}
			Response.Redirect(redirectUrl, true);
		}

		private void PinLoginButton_Click(object sender, System.EventArgs e) {
			// The user is reloaded from the username, organisation code and domain boxes, which must
			// still hold their values from the first step; without domains the login is local, -1.
			int domainId = DomainDropDownList.Items.Count > 0 ? Convert.ToInt32(DomainDropDownList.SelectedValue) : -1;
			// The cast requires GetUser to return the concrete User type, which is what exposes
			// VerifyPinCode.
			User user = (User)GetUser(UserNameTextBox.Text, OrganizationCodeTextBox.Text, domainId);
			if (user.VerifyPinCode(PinCodeTextBox.Text)) {
				AuthenticateUser(user, RememberMeCheckBox.Checked);
			} else {
				// A wrong PIN returns the user to the login dialog, so they must enter their
				// credentials again.
				ShowLogin();
				PinCodeBusinessValidator.Fail(GetResourceProvider().GetMessage("InvalidPinCode"));
			}
		}

		private void ShowTwoFactor() {
			PinCodeDialog.Visible = true;
			LoginDialog.Visible = false;
			GiveFocusToControl(PinCodeTextBox);
		}

		private void ShowLogin() {
			PinCodeDialog.Visible = false;
			LoginDialog.Visible = true;
			GiveFocusToControl(UserNameTextBox);
		}

		/// <summary>
		/// Each call writes the same "ShowLoginFocusTextBox" script key, so ShowTwoFactor and
		/// ShowLogin reuse the entry Page_Load set.
		/// </summary>
		private void GiveFocusToControl(Control controlToFocus) {
			(Page as PageBase).ClientScriptBlocks["ShowLoginFocusTextBox"] = string.Format(
"\r\n\t\taddOnLoad(function() {{ focusTextBox('{0}'); }});", controlToFocus.ClientID);
		}

	}
}
