/*
 * Administration page that lists secret types in a drop-down and routes the chosen one to the edit
 * or export page. On the first request it shows active types only. The show-inactive check box
 * rebinds the list with all types or with active ones. Import takes XML pasted into a text box,
 * turns it into a new business secret type, saves it, and opens that type for editing. Import
 * errors appear through the text box's validator instead of as an error page.
 */
namespace Zendedex.ihawu.Web
{
	using System;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using Zendedex.Foundation.WebControls;
	using Zendedex.ihawu.Business;
	using SecretTypeDesigner = Zendedex.ihawu.Business.SecretTypeDesigner;
	
	/// <summary>
	///		Summary description for SecretType.
	/// </summary>
	public class SecretTypes : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.DropDownList SecretDropDownList;
		protected Zendedex.Foundation.WebControls.Button EditSecretTypeButton;
		protected Zendedex.Foundation.WebControls.Button CreateSecretTypeButton;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button ImportButton;
		protected Zendedex.Foundation.WebControls.TextBox ImportSecretTypeTextBox;
		protected Zendedex.Foundation.WebControls.BusinessValidator ImportSecretTypeTextBoxValidator;
		protected Zendedex.Foundation.WebControls.Button ExportButton;
		protected Zendedex.Foundation.WebControls.CheckBox ShowInactiveCheckBox;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			Zendedex.ihawu.Business.User.ValidateAdministrator();
			if (!IsPostBack)
			{
				// Binding happens only on the first request; on postbacks the items and the user's
				// selection come back from view state, so the edit and export buttons read the
				// selection the user made.
				BindSecretTypes(SecretType.GetAllActive());
			}
		}

		private void BindSecretTypes(SecretType[] secretTypes)
		{
			// Clearing first means a rebind from the check box replaces the list rather than
			// adding to it.
			SecretDropDownList.Items.Clear();
			SecretDropDownList.DataSource = secretTypes;
			SecretDropDownList.DataTextField = "Name";
			// The value of each item is the type id, which the edit and export redirects pass on
			// as secrettypeid.
			SecretDropDownList.DataValueField = "TypeId";
			SecretDropDownList.DataBind();
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.EditSecretTypeButton.Click += new System.EventHandler(this.EditSecretTypeButton_Click);
			this.CreateSecretTypeButton.Click += new System.EventHandler(this.CreateSecretTypeButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
			this.ExportButton.Click += new EventHandler(ExportButton_Click);
			this.ShowInactiveCheckBox.CheckedChanged += new EventHandler(ShowInactiveCheckBox_CheckedChanged);
		}

		private void EditSecretTypeButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("SecretTypeEdit.aspx?secrettypeid=" + SecretDropDownList.SelectedValue);
		}

		private void CreateSecretTypeButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("SecretTypeNew.aspx");
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}

		private void ImportButton_Click(object sender, EventArgs e)
		{
			// Whitespace-only text counts as empty, so the user sees a prompt for XML instead of a
			// parse error.
			if (IsTextBoxEmpty())
			{
				ImportSecretTypeTextBoxValidator.Fail(GetResourceProvider().GetMessage("ProvideXml"));
				return;
			}
			try
			{
				ImportSecretType();
			}
			catch (Exception ex)
			{
				// Any failure while parsing, converting or saving is shown as the validator's
				// message next to the text box.
				ImportSecretTypeTextBoxValidator.Fail(ex.Message);
			}
		}

		private void ImportSecretType()
		{
			// The XML is first loaded into the designer form of a secret type, which is a separate
			// class from the business SecretType used for the list.
			SecretTypeDesigner.SecretType secretType = SecretTypeDesigner.SecretType.LoadFromXml(this.ImportSecretTypeTextBox.Text);
			// The converter builds the business secret type that is then saved; its TypeID is read
			// after Save for the redirect.
			SecretType singleSecretType = SecretTypeDesigner.SecretTypeConverter.ImportNewSecretType(secretType);
			singleSecretType.Save();
			Response.Redirect("~/SecretTypeEdit.aspx?secrettypeid=" + singleSecretType.TypeID);
		}

		private bool IsTextBoxEmpty()
		{
			return (this.ImportSecretTypeTextBox.Text.Trim() == string.Empty);
		}

		private void ExportButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("~/SecretTypeExport.aspx?secrettypeid="+SecretDropDownList.SelectedValue);
		}

		private void ShowInactiveCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Checked shows active and inactive types; unchecked returns to active ones only.
			BindSecretTypes( ShowInactiveCheckBox.Checked ? SecretType.GetAll() : SecretType.GetAllActive());
		}



	}
}
