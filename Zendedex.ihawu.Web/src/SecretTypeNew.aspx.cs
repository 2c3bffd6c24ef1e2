/*
 * Lets an administrator create a new secret type from a single name. Every load first checks that
 * the current user is an administrator. Cancel returns to the secret type list. Create saves an
 * active type for the current user's organization and then opens it for editing by its new id.
 */
namespace Zendedex.ihawu.Web
{
	using System;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Zendedex.Foundation.WebControls;
	using Zendedex.ihawu.Business;
	
	/// <summary>
	///		Summary description for SecretType.
	/// </summary>
	public class SecretTypeNew : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.TextBox SecretTypeTextBox;
		protected Zendedex.Foundation.WebControls.Button CreateButton;
		protected Zendedex.Foundation.WebControls.Button CancelButton;
		protected Zendedex.Foundation.WebControls.RequiredFieldValidator SecretTypeRequiredFieldValidator;
		protected MasterPage masterPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, postbacks included, so the button handlers below only run
			// after this check.
			Zendedex.ihawu.Business.User.ValidateAdministrator();
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			this.CreateButton.Click += new System.EventHandler(this.CreateButton_Click);
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("SecretTypes.aspx");
		}

		private void CreateButton_Click(object sender, EventArgs e)
		{
			// IsValid includes the required field validator, so an empty name never reaches Save.
			if (IsValid)
			{
				SecretType secretType = new SecretType();
				secretType.Name = SecretTypeTextBox.Text;
				secretType.Active = true;
				// The new type belongs to the organization of the signed-in user, not to one
				// chosen on the page.
				secretType.OrganizationId = Global.GetCurrentUser().OrganizationId;
				secretType.Save();
				// TypeID is read after Save, so the redirect carries the id the save assigned.
				Response.Redirect("SecretTypeEdit.aspx?secrettypeid=" + secretType.TypeID);
			}
		}
	}
}
