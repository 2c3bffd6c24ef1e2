/*
 * Creates a folder or edits one, depending on whether the request carries a positive FolderId. In
 * edit mode it loads the folder name, shows the delete button and the group permissions grid, and
 * binds the grid; in create mode both stay hidden. On the first request it redirects to NoAccess
 * when a parent folder is given but cannot be loaded. Save rejects a name that already belongs to
 * another folder, stores the folder under its parent, saves the grid's permissions when the grid
 * is shown, and then redirects. A group added through the grid's drop-down gets view, edit and
 * remove permission.
 */
using System;
using System.Collections;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.customcontrols;
using Zendedex.ihawu.Web.usercontrols;

namespace Zendedex.ihawu.Web
{
	public class FolderEdit : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.TextBox FolderNameTextBox;
		protected Zendedex.Foundation.WebControls.Button FolderSaveButton;
		protected Zendedex.Foundation.WebControls.Button FolderCancelButton;
		protected Zendedex.Foundation.WebControls.Button FolderDeleteButton;
		protected Zendedex.Foundation.WebControls.FieldLabel FolderNameCaptionLabel;
		protected MasterPage masterPage;
		protected Zendedex.Foundation.WebControls.BusinessValidator FolderNameExistsValidator;
		protected NewDialog EditFolderDialog;
		protected GroupPermissionGrid FolderPermissionDataGrid;

		private void Page_Load(object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				// Runs before any folder data is loaded, so a request with an unreachable parent
				// is sent away first.
				RedirectIfParentIsInvalid();

				// Set default edit values.
				FolderDeleteButton.Visible = false;
				FolderPermissionDataGrid.Visible = false;

				if (FolderId > 0)
				{
					var folder = Folder.Load(FolderId);
					FolderNameTextBox.Text = folder.FolderName;

					FolderDeleteButton.Visible = true;
					FolderPermissionDataGrid.Visible = true;

					EditFolderDialog.Caption = GetResourceProvider().GetMessage("EditFolderDialogCaption");

					BindFolderPermissions(FolderId);
				}
				else
				{
					EditFolderDialog.Caption = GetResourceProvider().GetMessage("CreateNewFolderDialogCaption");
				}
			}

			// Adds a browser confirm to the delete button; when the user cancels, the handler
			// returns false, so no postback is made and FolderDeleteButton_Click does not run.
			FolderDeleteButton.Attributes["onclick"] = String.Format(@"return confirm('{0}');", GetResourceProvider().GetMessage("ConfirmFolderDeletion"));
		}

		/// <summary>
		/// If the Parent folder doesn't exist then redirect to no access page.
		/// </summary>
		private void RedirectIfParentIsInvalid()
		{
			// Only a positive parent id is checked, so a request with no parent goes through to
			// the page.
			if (ParentFolderId > 0)
			{
				if (!Folder.MayLoad(ParentFolderId))
				{
					Response.Redirect("~/NoAccess.aspx", true);
				}
			}
		}

		#region Properties

		private int ParentFolderId
		{
			get
			{
				// A ParentFolderId in the query string takes precedence. Without one, an existing
				// folder's stored parent is used, and otherwise Nulls.Numeric is returned; text
				// that is not an integer yields -1.
				string parentFolderId = Request.QueryString["ParentFolderId"];
				if (string.IsNullOrEmpty(parentFolderId))
				{
					if (FolderId != Nulls.Numeric)
					{
						// This loads the folder again on each read of the property.
						return Folder.Load(FolderId).ParentFolderId;
					}

					return Nulls.Numeric;
				}

				try
				{
					return int.Parse(parentFolderId);
				}
				catch (FormatException)
				{
					return -1;
				}
			}
		}

		private int FolderId
		{
			get
			{
                // The request indexer searches the query string, the form, cookies and server
                // variables; a missing or empty value gives Nulls.Numeric.
                string sFolderId = Request["FolderId"];
                if (string.IsNullOrEmpty(sFolderId))
                {
					return Nulls.Numeric;
				}

				return int.Parse(sFolderId);
			}
		}

		#endregion


		#region Control Events

		private void FolderCancelButton_Click(object sender, EventArgs e)
		{
			Response.Redirect(@"~/Folders.aspx", true);
		}

		private void FolderSaveButton_Click(object sender, EventArgs e)
		{
			Page.Validate();
			if (!Page.IsValid)
			{
				return;
			}

			// Convert.ToInt32 turns a missing value into 0, which selects creating a new Folder
			// below.
			var folderId = Convert.ToInt32(Request.QueryString["folderid"]);

			// A conflict exists only when the name belongs to a different folder. Renaming folder
			// 5 to its own name finds folder 5 and continues, while creating (id 0) with a name
			// that folder 5 already has fails.
			var testFolder = Folder.Load(FolderNameTextBox.Text);

			if (testFolder != null && folderId != testFolder.FolderId)
			{
				FolderNameExistsValidator.Fail(GetResourceProvider().GetMessage("FolderAlreadyExists"));
				return;
			}

			var folder = folderId > 0 ? Folder.Load(folderId) : new Folder();
			folder.FolderName = FolderNameTextBox.Text;
			folder.ParentFolderId = ParentFolderId;
			folder.Save();

			// The grid is visible only in edit mode, so permissions are saved only for an existing
			// folder.
			if (FolderPermissionDataGrid.Visible)
			{
				FolderPermissionDataGrid.UpdatePermissions();
				FolderPermissionDataGrid.SavePermissions();
			}

			// A saved folder with a positive id opens its view page; otherwise the user goes back
			// to the folder list.
			if (folder.FolderId > 0)
			{
				Response.Redirect(String.Format(@"~/FolderView.aspx?FolderId={0}", folder.FolderId), true);
			}
			else
			{
				Response.Redirect(@"~/Folders.aspx", true);
			}
		}

		private void FolderDeleteButton_Click(object sender, EventArgs e)
		{
			Folder.Delete(FolderId);

			Response.Redirect(@"~/Folders.aspx", true);
		}

		#endregion

		#region Folder group permissions

		/// <summary>
		/// Loads the permission set for the current folder and the selected group, and grants it
		/// view, edit and remove before handing it to the grid.
		/// </summary>
		private void FolderPermissionDataGrid_NewGroupDropDownIndexChanged(object sender, EventArgs e)
		{
			var groupId = FolderPermissionDataGrid.SelectedGroupId;

			PermissionSetBase permissionSet = FolderGroupPermissionSet.Load(Convert.ToInt32(Request.QueryString["Folderid"]), groupId);
			permissionSet.SetPermission(SecretPermission.PermissionType.View, true);
            permissionSet.SetPermission(SecretPermission.PermissionType.Edit, true);
            permissionSet.SetPermission(SecretPermission.PermissionType.Remove, true);

			FolderPermissionDataGrid.AddPermissionSet(permissionSet);
		}

		private void BindFolderPermissions(int folderId)
		{
			var permissionList = FolderGroupPermissionSet.GetAll(folderId);
			// The permissions are copied into an ArrayList for the grid's PermissionList, and then
			// both the grid and its drop-down of groups are bound.
			var arrayList = new ArrayList(permissionList);

			FolderPermissionDataGrid.PermissionList = arrayList;
			FolderPermissionDataGrid.BindDataGrid();
			FolderPermissionDataGrid.BindNewGroupDropDown();
		}

		#endregion

		#region Web Form Designer Generated Code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			Load += Page_Load;
			FolderCancelButton.Click += FolderCancelButton_Click;
			FolderSaveButton.Click += FolderSaveButton_Click;
			FolderDeleteButton.Click += FolderDeleteButton_Click;
			FolderPermissionDataGrid.NewGroupDropDownIndexChanged += FolderPermissionDataGrid_NewGroupDropDownIndexChanged;
		}

		#endregion
	}
}
