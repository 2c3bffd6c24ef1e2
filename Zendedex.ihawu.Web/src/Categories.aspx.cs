/*
 * Lets an administrator pick a folder in the tree and go to pages that create, view or move
 * folders, passing the selected folder id in the query string. A selected id equal to
 * Nulls.Numeric means nothing is selected. The View button is enabled only while a folder is
 * selected. That state is set on the first request and again after each postback event, so it
 * follows the tree's current selection.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
    public class Categories : AdministrationBase
    {
        protected Zendedex.Foundation.WebControls.Button BackButton;
        protected Zendedex.Foundation.WebControls.Button CreateNewButton;
        protected Zendedex.Foundation.WebControls.Button ViewFolderButton;
        protected Zendedex.Foundation.WebControls.Button MoveFolderButton;
        protected Zendedex.ihawu.Web.usercontrols.FolderTreeView FoldersTreeView;
        protected Zendedex.Foundation.WebControls.BusinessValidator SelectFolderValidator;        

        private void Page_Load(object sender, System.EventArgs e)
        {   
            if (!IsPostBack)
            {
                SetViewFolderButtonVisibility();                
            }
        }

        private void SetViewFolderButtonVisibility()
        {
            // Worked: with folder 7 selected the button is enabled; with no selection the id is
            // Nulls.Numeric and the button is disabled.
            ViewFolderButton.Enabled = (FoldersTreeView.SelectedFolderId != Nulls.Numeric);
        }
        
        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// The base call runs the posted event first, such as a click in the tree that changes the
        /// selection. The button state computed afterward therefore reflects the new selection
        /// rather than the old one.
        /// </summary>
        protected override void RaisePostBackEvent(IPostBackEventHandler sourceControl, string eventArgument)
        {
            base.RaisePostBackEvent(sourceControl, eventArgument);
            SetViewFolderButtonVisibility();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            BackButton.Click += new System.EventHandler(this.BackButton_Click);
            CreateNewButton.Click += new System.EventHandler(this.CreateNewButton_Click);
            ViewFolderButton.Click += new System.EventHandler(this.ViewFolderButton_Click);
            MoveFolderButton.Click += new System.EventHandler(this.MoveFolderButton_Click);
        }
		#endregion

        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Administration.aspx");
        }

        private void CreateNewButton_Click(object sender, System.EventArgs e)
        {
            int parentFolderId = FoldersTreeView.SelectedFolderId;

            // With no selection FolderEdit opens without a parent id; with folder 7 selected the
            // target is FolderEdit.aspx?ParentFolderId=7.
            if (parentFolderId == Nulls.Numeric)
            {
                Response.Redirect("FolderEdit.aspx");
            }
            else
            {
                Response.Redirect("FolderEdit.aspx?ParentFolderId=" + parentFolderId.ToString());
            }
            
        }

        private void ViewFolderButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("FolderView.aspx?FolderId=" + FoldersTreeView.SelectedFolderId);
        }

        private void MoveFolderButton_Click(object sender, System.EventArgs e)
        {
            if (FoldersTreeView.SelectedFolderId != Nulls.Numeric)
            {                
                Response.Redirect("FolderMove.aspx?FolderId=" + FoldersTreeView.SelectedFolderId);
            }
            else
            {
                // With no folder chosen the page stays where it is and the validator shows the
                // localized message instead of redirecting.
                SelectFolderValidator.Fail(GetResourceProvider().GetMessage("SelectFolderToMoveErrorMessage"));       
            }
        }
    }
}
