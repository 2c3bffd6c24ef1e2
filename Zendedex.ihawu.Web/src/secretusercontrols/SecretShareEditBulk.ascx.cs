/*
 * Edits a set of group permissions for sharing secrets in bulk, held in a DataTable in view state.
 * PermissionSet starts as an empty copy of the permission schema, and UnusedGroups holds groups
 * that can still be added through the drop-down. Picking a group first copies the grid's
 * checkboxes into PermissionSet, then adds the group with all three rights and takes it out of the
 * drop-down. Save copies the checkboxes once more and raises Save so handlers can read
 * PermissionSet; Cancel empties the set and rebuilds the drop-down before raising Cancel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;
using static Zendedex.ihawu.Business.Schema;
using Zendedex.ihawu.Web.secretusercontrols;

namespace Zendedex.ihawu.Web.secretusercontrols
{
	/// <summary>
	///		Summary description for SecretShareEditBulk.
	/// </summary>
	public class SecretShareEditBulk : SecretControlBase
	{
		protected Zendedex.Foundation.WebControls.DropDownList NewGroupDropDownList;
		protected System.Web.UI.WebControls.Panel AddNewGroupPanel;
		protected Zendedex.Foundation.WebControls.DataGrid SecretPermissionEditDataGrid;
		protected System.Web.UI.WebControls.Button CancelButton;
		protected System.Web.UI.WebControls.Button SaveButton;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				CurrentSecret = 1;

				// Clone copies the table's columns without its rows, so the set starts empty.
				PermissionSet = SecretPermissionTable.Clone();
				UnusedGroups = Group.ConvertToDataTable(Group.GetAllIncludingPersonal());

				BindNewPermissionDropDown();
				BindGrid();
			}
		}

		private void BindNewPermissionDropDown()
		{
			//if there are any unused groups >
			if (this.UnusedGroups.Rows.Count == 0)
			{
				// With no unused groups the whole add panel is hidden and the drop-down is not
				// rebound.
				AddNewGroupPanel.Visible = false;
			}
			else
			{
				ListItemCollection items = new ListItemCollection();

				string  usersGroupName = GetResourceProvider().GetMessage("UsersMenuItem");
				string  groupsGroupName = GetResourceProvider().GetMessage("GroupsMenuItem");
				// sort the groups 
				this.UnusedGroups.DefaultView.Sort = "IsPersonal ASC, GroupName ASC";
				// Sorting on IsPersonal puts false first, so ordinary groups come before personal
				// ones, each by name.
				foreach (DataRowView rowview in this.UnusedGroups.DefaultView)
				{
					DataRow row = rowview.Row;
					
					var group = (Group)row;
					// A heading item is added once before the first entry of its kind; its value,
					// -1 for groups and 0 for users, is not above zero, so
					// NewGroupDropDownList_SelectedIndexChanged ignores a chosen heading.
					if (!group.Personal)
					{
						//add the groups group
						if (items.FindByText(groupsGroupName) == null)
						{
							items.Add(new ListItem(groupsGroupName, "-1"));
						}
						items.Add(new ListItem(group.KnownAs, group.Id.ToString()));
					}
					else
					{
						if (items.FindByText(usersGroupName) == null)
						{
							items.Add(new ListItem(usersGroupName, "0"));
						}
						// A personal group is listed under its first member's display name, and
						// only when that member is enabled; a group with no members is left out.
						User[] members = group.GetMembers();
						if (members.Length > 0)
						{
							var user = members[0];
							if (user.Enabled)
							{
								items.Add(new ListItem(user.DisplayName, group.Id.ToString()));
							}
						}
					}
				}
				this.NewGroupDropDownList.DataSource = items;
				this.NewGroupDropDownList.DataTextField = "Text";
				this.NewGroupDropDownList.DataValueField = "Value";
				this.NewGroupDropDownList.DataBind();
			}
		}

		public DataTable PermissionSet
		{
			get { return (DataTable)ViewState["PermissionSet"]; }
			set { ViewState["PermissionSet"] = value; }
		}

		private DataTable UnusedGroups
		{
			get { return (DataTable)ViewState["UnusedGroupsSet"]; }
			set { ViewState["UnusedGroupsSet"] = value; }
		}

		private void BindGrid()
		{
			// Sorting on Personal puts ordinary groups above personal ones, matching the drop-down
			// order.
			PermissionSet.DefaultView.Sort = "Personal Asc, Name Asc";

			this.SecretPermissionEditDataGrid.DataSource = PermissionSet.DefaultView;
			this.SecretPermissionEditDataGrid.DataKeyField = "GroupID";
			this.SecretPermissionEditDataGrid.DataBind();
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
			SecretPermissionEditDataGrid.BindData += new System.EventHandler(this.SecretPermissionEditDataGrid_BindData);
			this.SecretPermissionEditDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.SecretPermissionEditDataGrid_ItemDataBound);
			this.NewGroupDropDownList.SelectedIndexChanged += new System.EventHandler(this.NewGroupDropDownList_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			CancelButton.Click += new EventHandler(CancelButton_Click);
			SaveButton.Click += new EventHandler(SaveButton_Click);
		}
		#endregion

		private void SecretPermissionEditDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have no DataItem, so only data rows are filled.
			if (e.Item.DataItem != null)
			{
				DataRowView dataItem = (System.Data.DataRowView)e.Item.DataItem;

				Label groupNameLabel = (Label)e.Item.FindControl("GroupNameLabel");
				CheckBox read = (CheckBox)e.Item.FindControl("ReadPermissionCheckBox");
				CheckBox write = (CheckBox)e.Item.FindControl("WritePermissionCheckBox");
				CheckBox modify = (CheckBox)e.Item.FindControl("SharePermissionCheckBox");

				Group group = Group.Load((int)dataItem["GroupID"]);
				// If personal group, show username instead of prefix.
				// If regular group, show name;
				if (group.Personal)
				{
					groupNameLabel.Text = group.GetMembers()[0].DisplayName;
				}
				else
				{
					groupNameLabel.Text = group.Name;
				}
				read.Checked = (bool)dataItem["Read"];
				write.Checked = (bool)dataItem["Write"];
				modify.Checked = (bool)dataItem["ModifyShare"];
			}
		}

		private void SecretPermissionEditDataGrid_BindData(object sender, System.EventArgs e)
		{
			BindGrid();
		}

		private void UpdatePermissionSet()
		{
			foreach (System.Web.UI.WebControls.DataGridItem item in SecretPermissionEditDataGrid.Items)
			{
				CheckBox read = (System.Web.UI.WebControls.CheckBox)item.FindControl("ReadPermissionCheckBox");
				CheckBox write = (System.Web.UI.WebControls.CheckBox)item.FindControl("WritePermissionCheckBox");
				CheckBox modify = (System.Web.UI.WebControls.CheckBox)item.FindControl("SharePermissionCheckBox");

				// DataKeys holds each row's GroupID, as set by DataKeyField in BindGrid.
				int groupId = (int)this.SecretPermissionEditDataGrid.DataKeys[item.ItemIndex];

				//remove the unused ones
				if (!read.Checked && !write.Checked && !modify.Checked)
				{
					// When all three boxes are cleared the permission row is removed and the group
					// is imported back into UnusedGroups; the drop-down itself shows it again only
					// when BindNewPermissionDropDown next runs.
					DataRow[] EmptyPermissionsRows = PermissionSet.Select("GroupID = " + groupId);
					if(EmptyPermissionsRows.Length > 0)
					{
						this.PermissionSet.Rows.Remove(EmptyPermissionsRows[0]);
						// The group can be chosen again.
						this.UnusedGroups.ImportRow(Group.ConvertToDataTable(new Group[] { Group.Load(groupId) }).Rows[0]);
					}
					continue;
				}

				DataRow[] existingRow = this.PermissionSet.Select("GroupID = " + groupId);
				DataRow permission;

				//add this as a new row if the current index isn't there
				if (existingRow.Length > 0)
				{
					permission = existingRow[0];
				}
				else
				{
					permission = this.PermissionSet.NewRow();
					permission["GroupID"] = groupId;
					this.PermissionSet.Rows.Add(permission);
				}

				//assign permissions
				permission["Read"] = read.Checked;
				permission["Write"] = write.Checked;
				permission["ModifyShare"] = modify.Checked;
			}
		}

		private void AddGroupToPermissionSet(int groupId)
		{
			// A newly added group starts with read, write and share rights; Personal is copied so
			// BindGrid's sort can place the row.
			DataRow newGroupToSecretPermissionRow = this.PermissionSet.NewRow();
			newGroupToSecretPermissionRow["GroupId"] = groupId;
			newGroupToSecretPermissionRow["Read"] = true;
			newGroupToSecretPermissionRow["Write"] = true;
			newGroupToSecretPermissionRow["ModifyShare"] = true;
			Group group = Group.Load(groupId);
			newGroupToSecretPermissionRow["Personal"] = group.Personal;
			this.PermissionSet.Rows.Add(newGroupToSecretPermissionRow);
			BindGrid();
		}

		private void RemoveItemFromDropDown(int groupId)
		{
			// Expects the group to be in UnusedGroups; the drop-down is rebuilt afterwards so the
			// chosen group no longer appears.
			DataRow[] toRemove = this.UnusedGroups.Select("GroupId=" + groupId);
			this.UnusedGroups.Rows.Remove(toRemove[0]);
			BindNewPermissionDropDown();
		}

		private void NewGroupDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string value = NewGroupDropDownList.SelectedValue;
			// Only a positive id acts, so heading values -1 and 0 fall through.
			// UpdatePermissionSet runs first so checkbox edits are kept before
			// AddGroupToPermissionSet rebinds the grid.
			if ((value  != null) && (value != "") && (Convert.ToInt32(value) > 0))	
			{
				UpdatePermissionSet();
				int groupId = Convert.ToInt32(value);
				AddGroupToPermissionSet(groupId);
				RemoveItemFromDropDown(groupId);
			}
		}

		#region Events

		// Event declarations
		public event System.EventHandler Cancel;
		public event System.EventHandler Save;

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// Only with a handler attached, the set is emptied and UnusedGroups is reloaded from
			// all groups, so the control starts over before Cancel runs; without a handler nothing
			// resets.
			if (Cancel != null)
			{
				//We need to reset the datagrid.

				PermissionSet.Clear();
				SecretPermissionEditDataGrid.DataBind();
				UnusedGroups = Group.ConvertToDataTable(Group.GetAllIncludingPersonal());
				BindNewPermissionDropDown();
				Cancel(this, EventArgs.Empty);
			}
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			if (Save != null)
			{
				// Copies the checkbox states into PermissionSet before handlers read it.
				UpdatePermissionSet();
				Save(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
