/*
 * Shows the current user's organization folders as a tree. On the first request, OnInit loads all
 * folders in one table, adds each root row, and recursively adds its children beneath it. Each
 * node's Name holds the folder id as a string, which SelectedFolderId parses and SelectFolder
 * searches by. Node selection changes are re-raised as SelectedFolderChanged. On postbacks the
 * tree is not rebuilt here.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Web.TreeViewControl;
using Zendedex.ihawu.Business;
using static Zendedex.ihawu.Business.Data;

namespace Zendedex.ihawu.Web.usercontrols
{
    public class FolderTreeView : System.Web.UI.UserControl
    {
        protected Zendedex.ihawu.Web.TreeViewControl.TreeView FolderTreeViewControl;


        string _unselectedFolderImageUrl = "~/Images/folder_closed.gif";
        string _selectedFolderImageUrl = "~/Images/folder_opened.gif";

        public event EventHandler SelectedFolderChanged;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit (e);

            if (Page.IsPostBack == false)
            {
                BindRootFolders();
            }

            // The handler is attached on every request, postbacks included, so selection changes
            // raise SelectedFolderChanged.
            FolderTreeViewControl.SelectedNodeChanged += new EventHandler(FolderTreeViewControl_SelectedNodeChanged);
        }

        protected virtual void OnSelectedFolderChanged(EventArgs e)
        {
            if (SelectedFolderChanged != null)
            {
                SelectedFolderChanged(this, e);
            }

        }

        private void BindRootFolders()
        {
            DataTable folderTable =  Zendedex.ihawu.Business.Data.Provider.FolderGetAll(Zendedex.ihawu.Business.User.GetCurrentUser().OrganizationId);
            foreach (DataRow currentFolderRow in folderTable.Rows)
            {
                // Rows with a null ParentFolderId are roots, and each one binds its own subtree. A
                // row is reached only through a chain of parents that leads back to a root.
                if (currentFolderRow["ParentFolderId"] == DBNull.Value)
                {
                    BindFolder(folderTable, currentFolderRow);
                }
            }

        }

        public int SelectedFolderId
        {
            get
            {
                TreeViewNode selectedNode = FolderTreeViewControl.SelectedNode;
                if (selectedNode == null)
                {
                    // Returns Nulls.Numeric when no node is selected. Otherwise it parses the
                    // selected node's Name back into the folder id.
                    return Nulls.Numeric;
                }
                return Convert.ToInt32(selectedNode.Name);
            }
        }

        public int RootFolderCount
        {
            get
            {
                return FolderTreeViewControl.Nodes.Count;
            }
        }

        public void SelectFolder(int folderId)
        {
            // The true argument searches every level of the tree for a node whose Name is the
            // folder id text.
            TreeViewNode treeViewNode = FolderTreeViewControl.Nodes.Find(folderId.ToString(), true);
            FolderTreeViewControl.SelectNode(treeViewNode);
        }

        private DataRow[] GetChildFolders(DataTable folderTable, DataRow folderRow)
        {
            // For a FolderId of 7, the filter "ParentFolderId = 7" returns the direct children of
            // that folder. The (int) cast needs the FolderId column to hold Int32 values.
            return folderTable.Select (string.Format("ParentFolderId = {0}", (int)folderRow["FolderId"]));
        }
        
        private void BindFolder(DataTable folderTable,DataRow currentFolderRow)
        {
            //Add current node to tree
            TreeViewNode treeViewNode = new TreeViewNode((string)currentFolderRow["FolderName"]);
            treeViewNode.ImageUrl = _unselectedFolderImageUrl;
            treeViewNode.SelectedImageUrl = _selectedFolderImageUrl;
            treeViewNode.Name = currentFolderRow["FolderId"].ToString();


            // The parent lookup succeeds because a node is always added before the recursion binds
            // its children.
            if (currentFolderRow["ParentFolderId"] == DBNull.Value)
            {
                //root folder
                FolderTreeViewControl.Nodes.Add(treeViewNode);
            }
            else
            {
                //parent folder
                TreeViewNode parentNode = FolderTreeViewControl.Nodes.Find(currentFolderRow["ParentFolderId"].ToString(), true);
                parentNode.ChildNodes.Add(treeViewNode);
            }
            
            //Add any child folders
            DataRow[] childFolders = GetChildFolders(folderTable, currentFolderRow);
            // Each child binds its own subtree before the next sibling is bound. The recursion
            // goes as deep as the folders are nested.
            foreach (DataRow childFolderRow in childFolders)
            {
                BindFolder(folderTable, childFolderRow);
            }
        }


        private void FolderTreeViewControl_SelectedNodeChanged(object sender, EventArgs e)
        {
            OnSelectedFolderChanged(e);
        }

        #region Web Form Designer generated code
        #endregion
    }
}
