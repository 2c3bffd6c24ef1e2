/*
 * Drives the installer's final step: labels show which upgrades ran, according to InstallProgress.
 * When no enabled users exist, a form is offered to create the first user. TestSuccess either
 * redirects straight to Home.aspx or validates the form, saves that user and then redirects. If
 * the user lookup throws, the code treats users as existing, so the form is hidden and the step
 * only redirects.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Installer;
using Zendedex.Foundation.Configuration;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web.installerusercontrols
{
	public class Complete : InstallStepUserControl, IInstallStep
	{
		#region properties
		protected System.Web.UI.WebControls.Label UpgradedApplicationLabel;
		protected System.Web.UI.WebControls.Label UpgradedDatabaseLabel;
		protected System.Web.UI.WebControls.Label InstallCompleteLabel;
		protected System.Web.UI.WebControls.HyperLink InstallCompleteHyperLink;
		protected System.Web.UI.WebControls.PlaceHolder NewUserPlaceHolder;
		protected System.Web.UI.WebControls.TextBox NewUsernameTextBox;
		protected System.Web.UI.WebControls.TextBox NewDisplayNameTextBox;
		protected System.Web.UI.WebControls.TextBox NewPasswordTextBox;
		protected System.Web.UI.WebControls.TextBox NewConfirmPasswordTextBox;
		protected Zendedex.Foundation.WebControls.BusinessValidator BusinessValidator1;
		#endregion

		#region page events

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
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

		#endregion
		#region PreRender
		/// <summary>
		/// Visibility is decided at render time; the new-user panel queries the enabled users again
		/// on each request.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			UpgradedApplicationLabel.Visible = InstallProgress.UpgradedApplication;
			UpgradedDatabaseLabel.Visible = InstallProgress.UpgradedDatabase;
			NewUserPlaceHolder.Visible = ShouldAddNewUser();
			base.OnPreRender(e);
		}
		#endregion

		#region IInstallStep Members

		/// <summary>
		/// Reports success unconditionally, and the setter ignores assigned values.
		/// </summary>
		public override bool Success
		{
			get
			{
				return true;
			}
			set
			{
				// nothing.
			}
		}

		public override string Title
		{
			get
			{
				return "";
			}
		}

		#endregion

		#region TestSuccess

		/// <summary>
		/// Does nothing when validation fails, leaving the form and its messages on the page; a
		/// password mismatch is reported through BusinessValidator1, and nothing is saved.
		/// </summary>
		public override void TestSuccess()
		{
			if (!ShouldAddNewUser())
			{
				RedirectToApplication();
				return;
			}
			if (Page.IsValid)
			{
				if (NewPasswordTextBox.Text != NewConfirmPasswordTextBox.Text)
				{
					BusinessValidator1.Fail("Password and Confirm Password do not match.");
					return;
				}
				// create first user
				User firstUser = new User();
				firstUser.UserName = NewUsernameTextBox.Text.Trim();
				firstUser.DisplayName = NewDisplayNameTextBox.Text.Trim();
				firstUser.EmailAddress = "";
				// The password is compared untrimmed above but saved trimmed here.
				firstUser.Password = NewPasswordTextBox.Text.Trim();
				firstUser.UserType = "A";
				firstUser.Enabled = true;
				firstUser.OrganizationId = Business.Organization.FirstOrganizationId;
				firstUser.DomainId = -1;
				firstUser.UserLcid = -1;
				// SaveInitialUser is used for this first account instead of a general save.
				firstUser.SaveInitialUser();
				RedirectToApplication();
			}
		}

		private bool ShouldAddNewUser()
		{
			return AreThereNoUsers();
		}

		private static bool AreThereNoUsers()
		{
			try
			{
				// Any exception, including a failed query, counts as users existing.
				return User.GetAllEnabled().Length == 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Redirects the user to the home page.
		/// </summary>
		private void RedirectToApplication()
		{
			// Passing true ends the current response after the redirect.
			Response.Redirect("Home.aspx", true);
		}

		#endregion

		public override void PreTestSuccess()
		{
		}
	}
}
