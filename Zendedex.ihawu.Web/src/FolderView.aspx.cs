/*
 * Shows one folder's name and a read-only grid of which groups hold read, write and share
 * permission on it, with the folder picked by the Folderid query-string value. On the first
 * request Page_Load loads the folder and calls BindGrid, which fetches every
 * FolderGroupPermissionSet for the folder and binds them. ItemDataBound then fills each row's
 * group name and tick images, and the grid's BindData event repeats BindGrid on later requests.
 * The Back and Edit buttons only redirect, and Edit carries the same folder id on to the edit
 * page.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
	
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{	
	/// <summary>
	/// Summary description for FolderView.
	/// </summary>
	public class FolderView : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.DataGrid FolderPermissionViewDataGrid;
		protected System.Web.UI.WebControls.Label FolderNameLabel;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button EditButton;

		protected Zendedex.ihawu.Web.customcontrols.NewDialog ViewFolderDialog;
		protected System.Web.UI.WebControls.Label SharedWithLabel;
        
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
            {
                // A missing Folderid yields 0, so nothing is loaded and both the folder label and
                // the grid stay empty.
                if (FolderId > 0)
                {
                    Folder folder = Folder.Load(FolderId);
                    FolderNameLabel.Text = folder.FolderName;

                    BindGrid();
                }
            }
		}

        /// <summary>
        /// Read from the query string on every access, so it stays the same across postbacks only
        /// because the URL does; a value that is not a number makes Convert.ToInt32 throw a
        /// FormatException.
        /// </summary>
        protected int FolderId
        {
            get
            {
                if(Request.QueryString["Folderid"]!=null)
                    return Convert.ToInt32(Request.QueryString["Folderid"]);
                else
                    return 0;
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.FolderPermissionViewDataGrid.BindData += new System.EventHandler(this.FolderPermissionViewDataGrid_BindData);
			this.FolderPermissionViewDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.FolderPermissionViewDataGrid_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);

		}
        #endregion

        private void FolderPermissionViewDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {

            // Header and footer rows carry no data item, so only data rows are filled.
            if (e.Item.DataItem != null)
            {
                FolderGroupPermissionSet p = (FolderGroupPermissionSet)e.Item.DataItem;

                System.Web.UI.WebControls.Label lblName = (System.Web.UI.WebControls.Label)e.Item.FindControl("GroupNameLabel");
                System.Web.UI.WebControls.Image imgRead = (System.Web.UI.WebControls.Image)e.Item.FindControl("ReadPermissionImage");
                System.Web.UI.WebControls.Image imgWrite = (System.Web.UI.WebControls.Image)e.Item.FindControl("WritePermissionImage");
                System.Web.UI.WebControls.Image imgShare = (System.Web.UI.WebControls.Image)e.Item.FindControl("SharePermissionImage");

                // There is one Group.Load per bound row; personal groups show their KnownAs value
                // and all others show their Name.
                Group g = Group.Load(p.GroupId);
                if (g.Personal == true)
                {
                    lblName.Text = g.KnownAs;
                }
                else
                {
                    lblName.Text = g.Name;
                }

                // Each permission column shows the tick image when the set holds that permission
                // and hides the image otherwise, e.g. a set with Read and Share only leaves the
                // Write cell blank.
                if (p.ContainsPermission(SecretPermission.PermissionType.Read) == true)
                {
                    imgRead.ImageUrl = "~/images/tick.gif";
                }
                else
                {
                    imgRead.Visible = false;
                }

                if (p.ContainsPermission(SecretPermission.PermissionType.Write) == true)
                {
                    imgWrite.ImageUrl = "~/images/tick.gif";
                }
                else
                {
                    imgWrite.Visible = false;
                }

                if (p.ContainsPermission(SecretPermission.PermissionType.Share) == true)
                {
                    imgShare.ImageUrl = "~/images/tick.gif";
                }
                else
                {
                    imgShare.Visible = false;
                }

            }
        }
        

		private void FolderPermissionViewDataGrid_BindData(object sender, EventArgs e)
		{
			BindGrid();
		}
        
		private void BindGrid()
		{
            FolderGroupPermissionSet[] folderPermissions = FolderGroupPermissionSet.GetAll(FolderId);

            FolderPermissionViewDataGrid.DataSource =   folderPermissions;
            FolderPermissionViewDataGrid.DataBind();

            // The shared-with heading is shown only when at least one permission set was bound, so
            // a folder with no entries shows neither the heading nor any rows.
            SharedWithLabel.Visible = FolderPermissionViewDataGrid.Items.Count > 0;
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
            Response.Redirect("folders.aspx", true);
		}

        private void EditButton_Click(object sender, EventArgs e)
        {
            // FolderId is 0 here when the query string lacks it, which gives folderid=0 in the
            // target URL.
            Response.Redirect(String.Format("folderedit.aspx?folderid={0}", FolderId), true);
        }

	}
}
