namespace Zendedex.ihawu.Web
{
	using System;
	using Zendedex.ihawu.Business;
	using Zendedex.ihawu.Web.customcontrols;
	using Zendedex.ihawu.Web.usercontrols;

	/// <summary>
	/// The start page: the secrets the user may see whose name holds the search term (?term= from
	/// the navigation's search box, ?search= back from a secret) in the folder chosen in the tree
	/// (any without one), and a new secret from a template.
	/// </summary>
	public class Home : PageBase
	{
		protected MasterPage masterPage;
		protected SecretGrid SecretGrid1;
		protected OutOfSyncControl OutOfSyncControl1;
		protected Zendedex.Foundation.WebControls.DropDownList SecretTypeDropDownList;
		protected Zendedex.Foundation.WebControls.Button CreateSecretButton;
		protected NewDialog HomeFolderDialog;
		protected FolderTreeView FoldersTreeView;

		private void Page_Load(object sender, EventArgs e)
		{
			OutOfSyncControl1.Visible = Data.Provider.SecretGetAllOutOfSyncPasswords(Global.GetCurrentUser().Id).Rows.Count > 0;
			HomeFolderDialog.Collapsed = UserSettings.GetHomeFolderDialogCollapsedValue();
			if (!IsPostBack)
			{
				SecretTypeDropDownList.DataSource = SecretType.GetAllActive();
				SecretTypeDropDownList.DataTextField = "Name";
				SecretTypeDropDownList.DataValueField = "TypeID";
				SecretTypeDropDownList.DataBind();
				BindSecrets();
			}
		}

		private void BindSecrets()
		{
			string term = Request.QueryString["term"] ?? Request.QueryString["search"] ?? "";
			SecretGrid1.DataSource = Searcher.Search(term, SearcherActive.NotUsed, FoldersTreeView.SelectedFolderId, Nulls.Numeric).ToArray(typeof(Secret));
			SecretGrid1.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.SecretGrid1.BindSecrets += new System.EventHandler(this.SecretGrid1_BindSecrets);
			this.FoldersTreeView.SelectedFolderChanged += new System.EventHandler(this.SecretGrid1_BindSecrets);
			this.CreateSecretButton.Click += new System.EventHandler(this.CreateSecretButton_Click);
		}
		#endregion

		private void SecretGrid1_BindSecrets(object sender, EventArgs e)
		{
			BindSecrets();
		}

		private void CreateSecretButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("SecretView.aspx?secrettypeid=" + SecretTypeDropDownList.SelectedValue);
		}
	}
}
