/*
 * Creates a new organization with its first user, then signs that user in. Visitors who are
 * already signed in, or who arrive while provisioning is disabled, are sent home. On submit the
 * agreement checkbox and the password match are checked through business validators, and then
 * every validator on the page is checked. If any validator fails, the method returns and the form
 * is shown again. Otherwise it creates the organization, loads the new user, sets a forms
 * authentication cookie holding a created token, and redirects to the welcome page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.Foundation;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Authentication;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Page that allows creation of new Secret Server Instances
	/// </summary>
	public class SignUp : PageBase
	{

		protected MasterPage masterPage;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog SignUpDialog;
		protected Zendedex.Foundation.WebControls.TextBox UserNameTextBox;
		protected Zendedex.Foundation.WebControls.TextBox EmailTextBox;
		protected Zendedex.Foundation.WebControls.TextBox PasswordTextBox;
		protected Zendedex.Foundation.WebControls.TextBox ConfirmPasswordTextBox;
		protected FieldLabel UserNameFieldLabel;
		protected FieldLabel EmailFieldLabel;
		protected FieldLabel PasswordFieldLabel;
		protected FieldLabel ConfirmPasswordFieldLabel;
		protected Zendedex.Foundation.WebControls.Button SignUpButton;
		protected BusinessValidator EulaBusinessValidator;
		protected BusinessValidator MatchingPasswordValidator;
		protected Zendedex.Foundation.WebControls.RequiredFieldValidator UsernameValidator;
		protected Zendedex.Foundation.WebControls.RequiredFieldValidator ConfirmPsswordValidator;
		protected Zendedex.Foundation.WebControls.RequiredFieldValidator PasswordValidator;
		protected Zendedex.Foundation.WebControls.RegularExpressionValidator EmailExpressionValidator;
		protected Zendedex.Foundation.WebControls.CheckBox AgreementCheckBox;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//Redirect if already logged in or not provisioning
			if(Business.User.IsAuthenticated() || !ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
			{
				// Passing true ends the response, so the sign-up form is never processed for these
				// visitors.
				Response.Redirect(
					"~/home.aspx",
					true);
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
			SignUpButton.Click += new EventHandler(SignUpButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void SignUpButton_Click(object sender, System.EventArgs e)
		{
			if(!AgreementCheckBox.Checked)
			{
				EulaBusinessValidator.Fail(GetResourceProvider().GetMessage("MustAcceptEula"));
			}

			// A mismatch is reported only when the password is not empty, so an empty password is
			// not flagged here.
			if(PasswordTextBox.Text != ConfirmPasswordTextBox.Text && PasswordTextBox.Text != string.Empty)
			{
				MatchingPasswordValidator.Fail(GetResourceProvider().GetMessage("PasswordsMustMatch"));
			}

			// This loop covers the validators failed just above as well as the page's own
			// validators, and a single invalid one stops the sign-up.
			foreach(System.Web.UI.IValidator validator in Page.Validators)
			{
				if(validator.IsValid == false)
					return;
			}

			//Create the user

			String organizationName = UserNameTextBox.Text;
		
			// The entered user name also becomes the organization name, and the same value is used
			// below to load the user within the new organization.
			Organization organization = Organization.New(organizationName, EmailTextBox.Text, 
				PasswordTextBox.Text);

			User user = Business.User.Load(organizationName, organization.Id);
			user.SetNewSessionId();

			AuthenticationTokenParser parser = new AuthenticationTokenParser();
			string authenticationToken = parser.Create(user.UserName, user.OrganizationId, user.DomainId);		
			// The cookie value is the token from AuthenticationTokenParser rather than the bare
			// user name. Passing false makes the cookie non-persistent, so it lasts only for the
			// browser session.
			FormsAuthentication.SetAuthCookie(authenticationToken, false);

			// Passing true ends the response right after the redirect.
			Response.Redirect(
				"~/signupwelcome.aspx", 
				true);
		}
	}
}
