/*
 * A user control that lists secrets in a grid where each row has a selection checkbox, and offers
 * bulk actions on the checked rows: move to folder, add share or edit share. The host page assigns
 * DataSource and calls DataBind, and re-supplies data when the grid raises BindSecrets. Only the
 * row count is kept in ViewState. Choosing an action either shows the folder list or swaps the
 * grid for the bulk share editor. Confirming the action creates a Task, prepares a worker thread
 * with the runner for that action, and copies the current user and web context onto that thread.
 * It then shows progress through the hosting PageBase and starts the thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zendedex.Foundation.Exceptions;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Resource;
using Zendedex.ihawu.Business.Authentication;
using Zendedex.ihawu.Business.TaskManagement;
using Zendedex.ihawu.Business.BulkOperation;
using System.Collections.Generic;

namespace Zendedex.ihawu.Web.usercontrols
{
	public class SecretGrid : UserControlBase
	{
		/// <summary>
		/// This is held only for the current request; the host must assign it again before every
		/// DataBind.
		/// </summary>
		private object _dataSource;

		protected Zendedex.Foundation.WebControls.DataGrid SearchResultsDataGrid;
		protected Zendedex.Foundation.WebControls.DropDownList BulkDropDownList;
		protected Zendedex.Foundation.WebControls.DropDownList BulkMoveToFolderDropDownList;
		protected Zendedex.Foundation.WebControls.BusinessValidator DataGridValidator;
		protected secretusercontrols.SecretShareEditBulk SecretShareEditBulk1;
		protected Zendedex.Foundation.WebControls.PlaceHolder SearchResultsPlaceHolder;
		protected Zendedex.Foundation.WebControls.PlaceHolder SecretShareEditBulkPlaceHolder;
		protected System.Web.UI.HtmlControls.HtmlTable BulkOperationTable;
	
		

		/// <summary>
		/// Raised when the grid needs its data again; the subscriber is expected to set DataSource
		/// and call DataBind.
		/// </summary>
		public event System.EventHandler BindSecrets;
		

		/// <summary>
		/// Row count from the last DataBind, kept in ViewState so postbacks know whether any rows
		/// were shown. It reads as 0 when never set.
		/// </summary>
		private int DataSourceCount
		{
			get
			{
				object o = ViewState["Count"];
				
				if (o == null)
				{return 0;}
				
				return (int)o;
			}
		
			set
			{
				ViewState["Count"] = value;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (IsPostBack)
			{
				// If the last bind had no rows, or none ever happened, an empty array is bound so
				// the bulk controls stay hidden.
				if (DataSourceCount == 0)
				{
						DataSource = new Secret[] {};
						this.DataBind();						
				}
			}
			else
			{
				// First request only: fill the action and folder lists and drop the bulk UI if the
				// database lacks bulk support.
				BindBulkDropDownList();
				BindBulkFolders();
				HideBulkOperationsForMsAccess();
			}
			
		}

		private void HideBulkOperationsForMsAccess()
		{

			DatabaseCapability databaseCapability = new DatabaseCapability();
			if (!databaseCapability.SupportsBulkOperations)
			{
				// Hides the grid's first column along with the bulk table.
				SearchResultsDataGrid.Columns[0].Visible = false;
				BulkOperationTable.Visible = false;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.SearchResultsDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.SearchResultsDataGrid_ItemDataBound);
			this.BulkDropDownList.SelectedIndexChanged += new System.EventHandler(this.BulkDropDownList_SelectedIndexChanged);
			this.BulkMoveToFolderDropDownList.SelectedIndexChanged += new System.EventHandler(this.BulkMoveToFolderDropDownList_SelectedIndexChanged);
			this.SearchResultsDataGrid.BindData += new System.EventHandler(this.SearchResultsDataGrid_BindData);
			this.SecretShareEditBulk1.Cancel += new System.EventHandler(this.SecretShareEditBulk1_Cancel);
			this.SecretShareEditBulk1.Save += new System.EventHandler(this.SecretShareEditBulk1_Save);

		}
		#endregion
		public object DataSource
		{
			get
			{return _dataSource;}
			set
			{ _dataSource = value;}
		}
		
		/// <summary>
		/// Folder.GetAll is called at most once per control instance, which means once per request.
		/// </summary>
		Folder[] _GetFoldersCached = null;
		private Folder[] GetFolders()
		{
			if (_GetFoldersCached == null)
			{
				_GetFoldersCached = Folder.GetAll();
			}
			return _GetFoldersCached;

		}

		private void BindBulkDropDownList()
		{
			this.BulkDropDownList.DataSource = GetListItemsForBulkDropDownList();
			this.BulkDropDownList.Items.AddRange(GetListItemsForBulkDropDownList());
			this.BulkDropDownList.DataTextField = "Text";
			this.BulkDropDownList.DataValueField = "Value";
			this.BulkDropDownList.DataBind();
		}

		private ListItem[] GetListItemsForBulkDropDownList()
		{
			ArrayList o = new ArrayList();
			// The blank first entry means "no action"; failed validation and ShowDefault reset the
			// list to index 0.
			o.Add(new ListItem("",""));
			o.Add(new ListItem(GetResourceProvider().GetMessage("BulkOperationsDropDownListItems_MoveToFolder"),"MoveToFolder"));
			o.Add(new ListItem(GetResourceProvider().GetMessage("BulkOperationsDropDownListItems_AddShare"),"AddShare"));
			o.Add(new ListItem(GetResourceProvider().GetMessage("BulkOperationsDropDownListItems_EditShare"),"EditShare"));
			return (ListItem[])o.ToArray(typeof(ListItem));
		}

		/// <summary>
		/// Data bind, be sure to also assign DataSource
		/// </summary>
		public override void DataBind()
		{
			// The grid's source is assigned before base.DataBind, which binds child controls
			// including the grid.
			SearchResultsDataGrid.DataSource = DataSource;
			
			base.DataBind();
			// DataSource must be an Array; its Length drives the visibility and the stored count.
			Array data = (Array)DataSource;

			// Bulk controls show only when there is at least one row and the database supports
			// them. With 0 rows they are hidden and DataSourceCount becomes 0.
			bool databaseSupportsBulkOperations = (data.Length > 0) && (new DatabaseCapability()).SupportsBulkOperations;
			
			BulkOperationTable.Visible = databaseSupportsBulkOperations;
			BulkDropDownList.Visible = databaseSupportsBulkOperations;
			DataSourceCount = data.Length;
		}

		private void SearchResultsDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{

			if (e.Item.DataItem != null)
			{

				Secret secret = (Secret) e.Item.DataItem;
				Zendedex.Foundation.WebControls.Label nameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("NameLabel");
				Zendedex.Foundation.WebControls.Label secretTypeNameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("SecretTypeNameLabel");
				Zendedex.Foundation.WebControls.Label folderNameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("FolderNameLabel");
				Zendedex.Foundation.WebControls.Label createdLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("CreatedLabel");
				
				
				nameLabel.Text = secret.SecretName;
				secretTypeNameLabel.Text = secret.SecretTypeName;
				folderNameLabel.Text = secret.FolderName;
				createdLabel.Text = secret.Created.ToShortDateString();
				
				Zendedex.Foundation.WebControls.HyperLink link = (Zendedex.Foundation.WebControls.HyperLink)e.Item.Cells[0].FindControl("SecretHyperLink");
				// Links each row to its secret, e.g. secret 42 gives
				// ~/SecretView.aspx?secretid=42.
				link.NavigateUrl =  @"~/SecretView.aspx?secretid=" + secret.Id;
			}
		}

		private void BulkDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every action needs at least one checked row. Otherwise the validator fails with an
			// action-specific message and the list returns to the blank entry.
			int[] secretIds = GetSelectedSecretIds();
			if (BulkDropDownList.SelectedValue == "MoveToFolder")
			{
				// ShowBulkMoveToFolder hides the folder list, so it is re-shown below only when
				// rows are selected.
				ShowBulkMoveToFolder();
				if (secretIds.Length == 0)
				{
					DataGridValidator.Fail(GetResourceProvider().GetMessage("SelectSecretToMoveToFolder"));
					BulkDropDownList.SelectedIndex = 0;
				}
				else
				{
					this.BulkMoveToFolderDropDownList.Visible = true;		
				}
				
			}
			else if (BulkDropDownList.SelectedValue == "AddShare")
			{
				this.BulkMoveToFolderDropDownList.Visible = false;
				if (secretIds.Length == 0)
				{
					DataGridValidator.Fail(GetResourceProvider().GetMessage("SelectSecretToAddPermissions"));
					BulkDropDownList.SelectedIndex = 0;
				}
				else
				{
					// Add and edit both open the same share editor; SecretShareEditBulk1_Save
					// later reads BulkDropDownList to choose the runner.
					ShowBulkShareAdd();
				}
			}
			else if (BulkDropDownList.SelectedValue == "EditShare")
			{
				this.BulkMoveToFolderDropDownList.Visible = false;
				if (secretIds.Length == 0)
				{
					DataGridValidator.Fail(GetResourceProvider().GetMessage("SelectSecretToEditPermissions"));
					BulkDropDownList.SelectedIndex = 0;
				}
				else
				{
					ShowBulkShareAdd();
				}
				
			}
		}

		private void ShowBulkMoveToFolder()
		{
			HideEverything();
			this.SearchResultsPlaceHolder.Visible = true;
		}

		private void ShowDefault()
		{
			HideEverything();
			this.SearchResultsPlaceHolder.Visible = true;
			this.BulkDropDownList.SelectedIndex = 0;
		}

		private void ShowBulkShareAdd()
		{
			HideEverything();
			this.SecretShareEditBulkPlaceHolder.Visible = true;
		}

		/// <summary>
		/// Each Show method calls this first so that exactly one view is visible afterwards.
		/// </summary>
		private void HideEverything()
		{
			this.SearchResultsPlaceHolder.Visible = false;
			this.SecretShareEditBulkPlaceHolder.Visible = false;
			this.BulkMoveToFolderDropDownList.Visible = false;
		}

		private void BindBulkFolders()
		{
			this.BulkMoveToFolderDropDownList.DataSource = GetFolders();
			this.BulkMoveToFolderDropDownList.DataTextField = "FolderName";
			this.BulkMoveToFolderDropDownList.DataValueField = "FolderId";
			this.BulkMoveToFolderDropDownList.DataBind();
			// The "-1" prompt is inserted at index 0 after DataBind, so index 0 always means no
			// folder chosen.
			this.BulkMoveToFolderDropDownList.Items.Insert(0, new ListItem(GetResourceProvider().GetMessage("ChooseFolder"), "-1"));
		}
		

		private void BulkMoveToFolderDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Picking the prompt entry does nothing.
			if (BulkMoveToFolderDropDownList.SelectedIndex != 0)
			{
				int[] secretIds = GetSelectedSecretIds();
				if (secretIds.Length == 0)
				{
					DataGridValidator.Fail(GetResourceProvider().GetMessage("SelectSecretToMoveToFolder"));
					BulkMoveToFolderDropDownList.SelectedIndex = 0;
				}
				else
				{
					// The folder id comes from the FolderId value bound in BindBulkFolders.
					int folderId = Convert.ToInt32(BulkMoveToFolderDropDownList.SelectedItem.Value);
					string folderName = BulkMoveToFolderDropDownList.SelectedItem.Text;

					Task task = ServiceLocator.TaskManager.NewTask();

					BulkOperatorMoveToFolderRunner BulkMoveToFolderRunner = new BulkOperatorMoveToFolderRunner();
					BulkMoveToFolderRunner.Task = task;
					BulkMoveToFolderRunner.FolderId = folderId;
					BulkMoveToFolderRunner.SecretIds = secretIds;
					// The thread is created but not started. Its context must be copied and
					// progress shown before Start, which is the last step.
					Thread BulkMoveToFolderOperationThread = new Thread(new ThreadStart(BulkMoveToFolderRunner.Run));
					
					SaveWebContextAndAuthenticationForNewThreadToExecuteCorrectly(BulkMoveToFolderOperationThread);
			
					((this.Page as PageBase)).ShowTaskProgress(task, string.Format(GetResourceProvider().GetMessage("MovingToFolder"),folderName), @"home.aspx");
					BulkMoveToFolderOperationThread.Start();
				}
			}
		}

		private void SecretShareEditBulk1_Save(object sender, System.EventArgs e)
		{
			// Selection is read again at save time from the grid's checkboxes. The action comes
			// from BulkDropDownList, and the permissions come from the share editor's
			// PermissionSet.
			int[] secretIds = GetSelectedSecretIds();
			
			Task task = ServiceLocator.TaskManager.NewTask();
			
			Thread BulkShareOperationThread = null;
			
			string progressDisplayText = null;

			if (BulkDropDownList.SelectedValue.ToString() == "AddShare")
			{
			
				BulkOperatorShareAddRunner BulkOperatorShareAddRunner = new BulkOperatorShareAddRunner();
				BulkOperatorShareAddRunner.Task = task;
				BulkOperatorShareAddRunner.BulkOperationTable = SecretShareEditBulk1.PermissionSet;
				BulkOperatorShareAddRunner.SecretIds = secretIds;
				BulkShareOperationThread = new Thread(new ThreadStart(BulkOperatorShareAddRunner.RunShareAdd));
				progressDisplayText = GetResourceProvider().GetMessage("AddingToShare");
		
			}
			else if (BulkDropDownList.SelectedValue.ToString() == "EditShare")
			{
				BulkOperatorShareEditRunner BulkOperatorShareEditRunner = new BulkOperatorShareEditRunner();
				BulkOperatorShareEditRunner.Task = task;
				BulkOperatorShareEditRunner.BulkOperationTable = SecretShareEditBulk1.PermissionSet;
				BulkOperatorShareEditRunner.SecretIds = secretIds;
				BulkShareOperationThread = new Thread(new ThreadStart(BulkOperatorShareEditRunner.RunShareEdit));
				progressDisplayText = GetResourceProvider().GetMessage("EditingShare");
			}
			else
			{
				// Reached when BulkDropDownList holds neither share action, for example the blank
				// entry.
				throw new Exception("Unknown bulk operation.");
			}

			SaveWebContextAndAuthenticationForNewThreadToExecuteCorrectly(BulkShareOperationThread);
				
			((this.Page as PageBase)).ShowTaskProgress(task, progressDisplayText, "home.aspx");
			BulkShareOperationThread.Start();
		}

		private static System.Data.DataTable CreatePermissionSet(int groupId,bool view, bool edit, bool share)
		{
			System.Data.DataTable bulkPermissionTable;
			// Clone copies the table's columns without its rows, so the result holds exactly the
			// one row added below.
			bulkPermissionTable = Schema.SecretPermissionTable.Clone();

			System.Data.DataRow dataRow = bulkPermissionTable.NewRow();
			bulkPermissionTable.Rows.Add(dataRow);
			dataRow["GroupId"] = groupId;
			dataRow["Read"] = view;
			dataRow["Write"] = edit;
			dataRow["ModifyShare"] = share;
			return bulkPermissionTable;

		}
		/// <summary>
		/// Both calls register values against the given Thread, so they must run before that thread
		/// starts. The cast requires ServiceLocator.Authentication to be a
		/// ThreadContextAuthenticationProvider and throws InvalidCastException otherwise.
		/// </summary>
		private static void SaveWebContextAndAuthenticationForNewThreadToExecuteCorrectly(Thread thread)
		{
			//have to do this so it will get the right user information when processing the secrets
			((ThreadContextAuthenticationProvider)ServiceLocator.Authentication).SetThreadAuthentication(thread, Zendedex.ihawu.Business.User.GetCurrentUser());

			Business.WebEnvironment.ThreadContext.SetWebContext(thread, Business.WebEnvironment.ThreadContext.GetWebContext());
		}

		private int[] GetSelectedSecretIds()
		{
			ArrayList secretsArrayList = new ArrayList();

			foreach (DataGridItem item in SearchResultsDataGrid.Items)
			{
				Zendedex.Foundation.WebControls.CheckBox secretCheckBox = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("SecretCheckBox");
				if (secretCheckBox.Checked )
				{
					// Ids come from the grid's DataKeys by row index, so they reflect the rows
					// bound in the last DataBind.
					secretsArrayList.Add(SearchResultsDataGrid.DataKeys[item.ItemIndex]);
				}
			}

			// Every collected key must be a boxed int, or ToArray throws InvalidCastException.
			// With no checked rows the result is an empty array.
			return (int[])secretsArrayList.ToArray(typeof(int));
			

		}

		private void SearchResultsDataGrid_BindData(object sender, System.EventArgs e)
		{
			// Without a subscriber the grid is not rebound.
			if (BindSecrets != null)
			{
				BindSecrets(this, EventArgs.Empty);
			}
		}

		private void SecretShareEditBulk1_Cancel(object sender, System.EventArgs e)
		{
			// Returns to the results view and resets the action list to the blank entry.
			ShowDefault();
		}
	}
}
