/*
 * Lets an administrator move one folder, given by the Folderid query parameter, either to the top
 * level or under another folder picked in a tree. The folder name is loaded once and cached, so
 * InitializeComponent can put it in the dialog caption before the page loads. On save, three
 * checks run in order: the target is missing, the target is the folder itself, or the target's
 * IsChild(FolderId) returns true. Only when all pass is a folder row filled with id, name and new
 * parent and sent to FolderUpdate, followed by a redirect to Folders.aspx.
 */
using System;
using System.Data;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.customcontrols;
using Zendedex.ihawu.Web.usercontrols;

namespace Zendedex.ihawu.Web
{
	public class FolderMove : AdministrationBase
	{
        protected Button CancelButton;
        protected Button SaveButton;
        protected FolderTreeView FoldersTreeView;
        protected BusinessValidator SelectFolderValidator;
        protected RadioButton MoveToTopLevelRadioButton;
        protected RadioButton MoveToSpecifiedFolderRadioButton;
        protected NewDialog MoveFolderDialog;

	    protected string _folderName = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Returns Nulls.Numeric when Folderid is absent, which FolderName treats as no folder; a
		/// non-numeric value makes Convert.ToInt32 throw.
		/// </summary>
		protected int FolderId
		{
			get
			{
				if (Request.QueryString["Folderid"] != null)
				{
					return Convert.ToInt32(Request.QueryString["Folderid"]);
				}
				else
				{
					return Nulls.Numeric;
				}
			}
		}

		protected string FolderName
		{
			get
			{
				//cache in _folderName so that we can display the caption in InitializeComponent
				if ((_folderName == "") && (FolderId != Nulls.Numeric))
				{
					// Loaded only on the first read. If the stored name is itself empty, every
					// read loads the folder again.
					_folderName = Folder.Load(FolderId).FolderName;
				}
				return _folderName;
			}
		}

		#region OnInit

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
            MoveFolderDialog.Caption = GetResourceProvider().GetMessage("MoveToFolderDialogCaption") + " \"" + FolderName + "\"";

            this.Load += new EventHandler(this.Page_Load);
            this.CancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.SaveButton.Click += new EventHandler(this.SaveButton_Click);
		}
		#endregion

        #region Events

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Response.Redirect("Folders.aspx", true);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // The missing-selection check comes first, so Folder.Load below never receives
            // Nulls.Numeric. A top-level move skips all three checks.
            if (FoldersTreeView.SelectedFolderId == Nulls.Numeric && (MoveToSpecifiedFolderRadioButton.Checked))
            {
                SelectFolderValidator.Fail(GetResourceProvider().GetMessage("SelectParentFolderErrorMessage"));
                return;
            }

            if (FoldersTreeView.SelectedFolderId == FolderId && (MoveToSpecifiedFolderRadioButton.Checked))
            {
                SelectFolderValidator.Fail(GetResourceProvider().GetMessage("SelectOtherFolderErrorMessage"));
                return;
            }

            if (MoveToSpecifiedFolderRadioButton.Checked)
            {
                // Rejects a target whose IsChild check against the folder being moved returns
                // true.
                if (Folder.Load(FoldersTreeView.SelectedFolderId).IsChild(FolderId))
                {
                    SelectFolderValidator.Fail(GetResourceProvider().GetMessage("SelectNonChildFolderErrorMessage"));
                    return;
                }
            }

            DataRow row = Schema.FolderRowGet();
            row["FolderId"] = FolderId;
            // The current name is written back so the update keeps the folder's name while
            // changing its parent.
            row["FolderName"] = FolderName;
            if (MoveToSpecifiedFolderRadioButton.Checked)
            {
                row["ParentFolderId"] = FoldersTreeView.SelectedFolderId;
            }
            else if (MoveToTopLevelRadioButton.Checked)
            {
                // A null parent places the folder at the top level. If neither radio button is
                // checked, ParentFolderId keeps whatever value FolderRowGet supplied.
                row["ParentFolderId"] = DBNull.Value;
            }

            Data.Provider.FolderUpdate(row);
            Response.Redirect("Folders.aspx", true);
        }
        #endregion
	}
}
