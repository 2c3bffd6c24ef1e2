/*
 * User control that edits which groups and users may read, write and change the sharing of one
 * secret. On the first request it reads SecretId from the query string and loads two DataTables
 * into ViewState: the current permission set and the groups that have no permission yet. Later
 * postbacks work on those copies. Checkbox edits are copied back into PermissionSet by
 * UpdatePermissionSet before a group is added or the set is saved. Choosing an entry in the
 * dropdown adds that group with all three rights and removes it from the dropdown. Save checks the
 * rules and only then replaces the stored set and redirects to the share view page.
 */
namespace Zendedex.ihawu.Web.secretusercontrols
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Zendedex.ihawu.Business;
    using Zendedex.Foundation.WebControls;
    using System.Web.UI.WebControls;

    public class SecretShareEdit : SecretControlBase
    {
        protected Zendedex.Foundation.WebControls.Button SaveButton;
        protected Zendedex.Foundation.WebControls.Button CancelButton;
        protected Zendedex.Foundation.WebControls.DropDownList NewGroupDropDownList;
        protected Zendedex.Foundation.WebControls.BusinessValidator NewGroupBusinessValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator NeedOnePersonWithPermission;
        protected Zendedex.Foundation.WebControls.BusinessValidator MustHaveReadToShareOrWrite;
        protected System.Web.UI.WebControls.Panel AddNewGroupPanel;
        protected Zendedex.Foundation.WebControls.DataGrid SecretPermissionEditDataGrid;


        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                CurrentSecret = Convert.ToInt32(Request.QueryString["SecretId"]);
                // Both tables live only in ViewState, so they travel with the page and every later
                // edit changes these copies, not the store, until Save.
                PermissionSet = new SecretPermission().GetPermissionSet(CurrentSecret);
                UnusedGroups = Group.ConvertToDataTable(SecretPermission.GetGroupsWithNoPermission(CurrentSecret));
                BindNewPermissionDropDown();
                BindGrid();
            }
        }

        private void BindNewPermissionDropDown()
        {
            // The panel is hidden when no group is left to add, which includes the moment the last
            // one is added through RemoveItemFromDropDown.
            if (UnusedGroups.Rows.Count == 0)
            {
                AddNewGroupPanel.Visible = false;
                return;
            }
            
            ListItemCollection items = new ListItemCollection();
            string userOptionText = GetResourceProvider().GetMessage("UsersMenuItem");
            string groupOptionText = GetResourceProvider().GetMessage("GroupsMenuItem");
            // Rows with IsPersonal false sort before true, so shared groups come first, then
            // personal ones, each in name order. The list then reads: "Groups" header, the groups,
            // "Users" header, the users.
            UnusedGroups.DefaultView.Sort = "IsPersonal ASC, GroupName ASC";
            foreach (DataRowView dataRowView in UnusedGroups.DefaultView)
            {
                DataRow dataRow = dataRowView.Row;
                // This cast uses a conversion from DataRow that Group defines.
                Group group = (Group)dataRow;

                if (!group.Personal)
                {
                    // Each header item is added once, just before the first entry of its kind.
                    // Their values -1 and 0 are refused by the <= 0 check in SelectedIndexChanged.
                    if (items.FindByText(groupOptionText) == null)
                    {
                        items.Add(new ListItem(groupOptionText, "-1"));
                    }
                    items.Add(new ListItem(group.KnownAs, group.Id.ToString()));
                }
                else
                {
                    if (items.FindByText(userOptionText) == null)
                    {
                        items.Add(new ListItem(userOptionText, "0"));
                    }
                    // A personal group is shown under its first member's display name. It is left
                    // out when it has no members or that member is disabled.
                    User[] users = group.GetMembers();
                    if (users.Length > 0)
                    {
                        User user = users[0];
                        if (user.Enabled)
                        {
                            items.Add(new ListItem(user.DisplayName, group.Id.ToString()));
                        }
                    }
                }
            }
            // The items are bound back through their Text and Value properties, so each entry
            // keeps its label and group id.
            NewGroupDropDownList.DataSource = items;
            NewGroupDropDownList.DataTextField = "Text";
            NewGroupDropDownList.DataValueField = "Value";
            NewGroupDropDownList.DataBind();
        }

        /// <summary>
        /// Null until the first request assigns it, so BindGrid and UpdatePermissionSet depend on
        /// Page_Load having run once.
        /// </summary>
        private DataTable PermissionSet
        {
            get
            {
                return (DataTable)ViewState["PermissionSet"];
            }
            set
            {
                ViewState["PermissionSet"] = value;
            }
        }

        private DataTable UnusedGroups
        {
            get
            {
                return (DataTable)ViewState["UnusedGroupsSet"];
            }
            set
            {
                ViewState["UnusedGroupsSet"] = value;
            }
        }

        private void BindGrid()
        {
            // Sorting the DefaultView orders the grid without changing the table's own row order.
            PermissionSet.DefaultView.Sort = "Personal Asc, Name Asc";
            SecretPermissionEditDataGrid.DataSource = PermissionSet.DefaultView;
            // UpdatePermissionSet maps each grid row back to its PermissionSet row through these
            // GroupID keys.
            SecretPermissionEditDataGrid.DataKeyField = "GroupID";
            SecretPermissionEditDataGrid.DataBind();
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            SecretPermissionEditDataGrid.BindData += new System.EventHandler(this.SecretPermissionEditDataGrid_BindData);
            this.SecretPermissionEditDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.SecretPermissionEditDataGrid_ItemDataBound);
            this.NewGroupDropDownList.SelectedIndexChanged += new System.EventHandler(this.NewGroupDropDownList_SelectedIndexChanged);
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            RedirectUser();
        }

        private void SecretPermissionEditDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                DataRowView dataRow = (DataRowView)e.Item.DataItem;
                System.Web.UI.WebControls.Label groupNameLabel = (System.Web.UI.WebControls.Label)e.Item.FindControl("GroupNameLabel");
                System.Web.UI.WebControls.CheckBox readPermissionCheckBox = (System.Web.UI.WebControls.CheckBox)e.Item.FindControl("ReadPermissionCheckBox");
                System.Web.UI.WebControls.CheckBox writePermissionCheckBox = (System.Web.UI.WebControls.CheckBox)e.Item.FindControl("WritePermissionCheckBox");
                System.Web.UI.WebControls.CheckBox sharePermissionCheckBox = (System.Web.UI.WebControls.CheckBox)e.Item.FindControl("SharePermissionCheckBox");

                // Each bound row loads its group to choose the label: KnownAs for a personal
                // group, Name for a shared one.
                Group group = Group.Load((int)dataRow["GroupID"]);
                
                if (group.Personal)
                {
                    groupNameLabel.Text = group.KnownAs;
                }
                else
                {
                    groupNameLabel.Text = group.Name;
                }

                // The direct casts need the three columns to hold booleans; a DBNull would throw
                // InvalidCastException.
                readPermissionCheckBox.Checked = (bool)dataRow["Read"];
                writePermissionCheckBox.Checked = (bool)dataRow["Write"];
                sharePermissionCheckBox.Checked = (bool)dataRow["ModifyShare"];
            }
        }

        private void SecretPermissionEditDataGrid_BindData(object sender, System.EventArgs e)
        {
            BindGrid();
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // Pulls the checkbox state in first so the checks below see the user's latest edits.
            UpdatePermissionSet();
            // The checks run in order and only the first failing one reports. For example, a set
            // whose only row has Read and Write but no share right fails here, before the read
            // check.
            if (PermissionSet.Select("ModifyShare = 1").Length == 0)
            {
                NeedOnePersonWithPermission.Fail(GetResourceProvider().GetMessage("RequireUserWithSharePermission"));
            }
            else if (PermissionSet.Select("Read = 1").Length == 0)
            {
                NeedOnePersonWithPermission.Fail(GetResourceProvider().GetMessage("RequireUserWithViewPermission"));
            }
            else if (PermissionSet.Select("(Read = 0 AND ModifyShare = 1) OR (Read = 0 AND Write = 1)").Length > 0)
            {
                MustHaveReadToShareOrWrite.Fail(GetResourceProvider().GetMessage("RequireReadIfWriteOrShare"));
            }
            else
            {
                // The whole stored set is replaced, so groups removed from PermissionSet lose
                // their access.
                new SecretPermission().ReplacePermissionSet(CurrentSecret, PermissionSet);
                RedirectUser();
            }
        }

        private void UpdatePermissionSet()
        {
            foreach (DataGridItem dataGridItem in SecretPermissionEditDataGrid.Items)
            {
                System.Web.UI.WebControls.CheckBox readPermissionCheckBox = (System.Web.UI.WebControls.CheckBox)dataGridItem.FindControl("ReadPermissionCheckBox");
                System.Web.UI.WebControls.CheckBox writePermissionCheckBox = (System.Web.UI.WebControls.CheckBox)dataGridItem.FindControl("WritePermissionCheckBox");
                System.Web.UI.WebControls.CheckBox sharePermissionCheckBox = (System.Web.UI.WebControls.CheckBox)dataGridItem.FindControl("SharePermissionCheckBox");
                // The key comes from the grid's DataKeys, not from the checkboxes, so the row is
                // matched even after re-sorting.
                int groupID = (int)SecretPermissionEditDataGrid.DataKeys[dataGridItem.ItemIndex];

                // Clearing all three boxes removes the group's row from PermissionSet. The grid
                // still shows it until the next BindGrid, and the group is not returned to
                // UnusedGroups.
                if (readPermissionCheckBox.Checked == false &&
                    writePermissionCheckBox.Checked == false &&
                    sharePermissionCheckBox.Checked == false)
                {
                    DataRow[] dataRows = PermissionSet.Select("GroupID = " + groupID);
                    if (dataRows.Length > 0)
                    {
                        PermissionSet.Rows.Remove(dataRows[0]);
                    }
                    continue;
                }

                DataRow[] rows = PermissionSet.Select("GroupID = " + groupID);
                DataRow dataRow;
                if (rows.Length > 0)
                {
                    dataRow = rows[0];
                }
                else
                {
                    // This branch runs when a grid row has no matching PermissionSet row, such as
                    // a group cleared earlier and then re-ticked before the grid was rebound. The
                    // new row gets only GroupID and the three rights.
                    dataRow = PermissionSet.NewRow();
                    dataRow["GroupID"] = groupID;
                    PermissionSet.Rows.Add(dataRow);
                }

                dataRow["Read"] = readPermissionCheckBox.Checked;
                dataRow["Write"] = writePermissionCheckBox.Checked;
                dataRow["ModifyShare"] = sharePermissionCheckBox.Checked;
            }
        }

        private void RedirectUser()
        {
            Response.Redirect("SecretShareView.aspx?secretid=" + CurrentSecret);
        }

        private void AddGroupToPermissionSet(int groupId)
        {
            // A new group starts with all three rights, so on its own it already meets every save
            // rule.
            DataRow newDataRow = PermissionSet.NewRow();
            newDataRow["GroupId"] = groupId;
            newDataRow["Read"] = true;
            newDataRow["Write"] = true;
            newDataRow["ModifyShare"] = true;
            Group group = Group.Load(groupId);
            // Personal is set here because BindGrid sorts on it.
            newDataRow["Personal"] = group.Personal;
            PermissionSet.Rows.Add(newDataRow);
            BindGrid();
        }

        private void RemoveItemFromDropDown(int groupId)
        {
            // The group id came from the dropdown built from UnusedGroups, so a match is expected;
            // with none, dataRows[0] would throw.
            DataRow[] dataRows = UnusedGroups.Select("GroupId=" + groupId);
            UnusedGroups.Rows.Remove(dataRows[0]);
            BindNewPermissionDropDown();
        }

        private void NewGroupDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string strNewGroupID = NewGroupDropDownList.SelectedValue;

            // An empty selection and the header entries (-1 and 0) end here with the validator
            // message.
            if (strNewGroupID == null || strNewGroupID == "" || Convert.ToInt32(strNewGroupID) <= 0)
            {
                NewGroupBusinessValidator.Fail("Please select a user or group.");
                return;
            }

            // Saves the checkbox state first, because AddGroupToPermissionSet rebinds the grid
            // from PermissionSet and unsaved ticks would otherwise be lost.
            UpdatePermissionSet();

            int newGroupID = Convert.ToInt32(strNewGroupID);
            AddGroupToPermissionSet(newGroupID);
            // Taking the group out of UnusedGroups and rebinding the list stops the same group
            // from being added twice.
            RemoveItemFromDropDown(newGroupID);
        }

    }
}
