/*
 * Shows a list of permission sets, kept in view state, as a grid with View, Edit and Share check
 * boxes for each user or group. A drop-down lists the groups and personal user groups not yet in
 * that list. The host page fills PermissionList or calls AddPermissionSet, then calls BindDataGrid
 * and BindNewGroupDropDown. After edits it calls UpdatePermissions to copy the check boxes back
 * into the list by row position, the Validate methods to check the rules, and SavePermissions to
 * save each set. Picking a drop-down entry copies the grid into the list, raises
 * NewGroupDropDownIndexChanged so the host can add a set, rebinds the grid, and removes the entry
 * along with any empty section header.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.usercontrols {
    public class GroupPermissionGrid : System.Web.UI.UserControl {

        /// <summary>
        /// Raised from the drop-down's selection handler after the grid's check boxes are copied
        /// into PermissionList and before the grid is rebound, so a set the handler adds appears in
        /// the new grid.
        /// </summary>
        public event EventHandler NewGroupDropDownIndexChanged;
        protected Zendedex.Foundation.WebControls.DataGrid PermissionGrid;
        protected System.Web.UI.WebControls.DropDownList NewGroupDropDown;
        protected Zendedex.Foundation.WebControls.BusinessValidator NewGroupDropDownValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator MustHaveReadToShareOrWrite;
        protected Zendedex.Foundation.WebControls.BusinessValidator NeedOnePersonWithPermission;



        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Grid row i is matched to item i of PermissionList, which holds because BindDataGrid
        /// binds the grid from that same list in order. The updated list is then stored back under
        /// the same view state key.
        /// </summary>
        public void UpdatePermissions() {
            ArrayList permissionList = this.PermissionList;

            //go through each item and update the permission set at the same position in the ArrayList
            for (int i = 0; i < PermissionGrid.Items.Count; i++) {
                DataGridItem item = PermissionGrid.Items[i];
                PermissionSetBase permissionSetBase = (PermissionSetBase)permissionList[i];
                Zendedex.Foundation.WebControls.CheckBox view = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("ViewCheckBox");
                Zendedex.Foundation.WebControls.CheckBox edit = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("EditCheckBox");
                Zendedex.Foundation.WebControls.CheckBox share = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("ShareCheckBox");
                permissionSetBase.SetPermission(SecretPermission.PermissionType.View, view.Checked);
                permissionSetBase.SetPermission(SecretPermission.PermissionType.Edit, edit.Checked);
                permissionSetBase.SetPermission(SecretPermission.PermissionType.Share, share.Checked);
            }
            this.PermissionList = permissionList;
        }

        /// <summary>
        /// Returns false for an empty grid. Unlike the Validate methods it fails no validator, so
        /// the caller must report the problem.
        /// </summary>
        public bool IsAtLeastOneViewCheckBoxChecked() {
            foreach (DataGridItem item in PermissionGrid.Items) {
                Zendedex.Foundation.WebControls.CheckBox view = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("ViewCheckBox");
                if (view.Checked) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first row that has Edit or Share without View, for example View off and
        /// Share on, and fails MustHaveReadToShareOrWrite once. Rows with no boxes ticked pass.
        /// </summary>
        public bool ValidateMustHaveReadToShareOrWrite() {
            foreach (DataGridItem item in PermissionGrid.Items) {
                Zendedex.Foundation.WebControls.CheckBox view = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("ViewCheckBox");
                Zendedex.Foundation.WebControls.CheckBox edit = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("EditCheckBox");
                Zendedex.Foundation.WebControls.CheckBox share = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("ShareCheckBox");
                if (!view.Checked) {
                    if (edit.Checked || share.Checked) {
                        this.MustHaveReadToShareOrWrite.Fail("Please enable read permission for users with permissions with Share or Write permission.");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// An empty grid fails, since no row can have Share ticked.
        /// </summary>
        public bool ValidateOnePersonHasSharePermission() {
            foreach (DataGridItem item in PermissionGrid.Items) {
                Zendedex.Foundation.WebControls.CheckBox share = (Zendedex.Foundation.WebControls.CheckBox)item.FindControl("ShareCheckBox");
                if (share.Checked) {
                    return true;
                }
            }
            this.NeedOnePersonWithPermission.Fail("Please ensure at least one user or group has Share permission.");
            return false;
        }

        /// <summary>
        /// Separator entries carry the values -1 and -2, so selecting a separator reads as a
        /// negative id.
        /// </summary>
        public int SelectedGroupId {
            get {
                return Convert.ToInt32(NewGroupDropDown.SelectedValue);
            }
        }

        /// <summary>
        /// Saves the sets exactly as they sit in PermissionList, so UpdatePermissions must run
        /// first for the on-screen check boxes to be included.
        /// </summary>
        public void SavePermissions() {
            foreach (PermissionSetBase permissionSetBase in this.PermissionList) {
                permissionSetBase.Save();
            }
        }

        private void InitializeComponent() {
            this.PermissionGrid.ItemDataBound += new DataGridItemEventHandler(this.PermissionEditGrid_ItemDataBound);
            this.PermissionGrid.BindData += new EventHandler(this.PermissionEditGrid_BindData);
            this.NewGroupDropDown.SelectedIndexChanged += new EventHandler(this.NewGroupDropDown_SelectedIndexChanged);
        }

        /// <summary>
        /// Stored in ViewState, so the list and its permission sets travel with the page between
        /// postbacks; the getter returns null until something is assigned.
        /// </summary>
        public ArrayList PermissionList {
            get {
                return (ArrayList)this.ViewState["PermissionSets"];
            }
            set {
                this.ViewState["PermissionSets"] = value;
            }
        }

        public DataGridItemCollection PermissionItems {
            get { return PermissionGrid.Items; }
        }

        /// <summary>
        /// A missing list binds as empty, so the grid renders with no rows instead of failing.
        /// </summary>
        public void BindDataGrid() {
            ArrayList permissionList = this.PermissionList;
            if (permissionList == null) {
                permissionList = new ArrayList();
            }
            PermissionGrid.DataSource = permissionList;
            PermissionGrid.DataBind();
        }

        /// <summary>
        /// BinarySearch with GroupDataGridComparer tells whether a group already has a set: a
        /// negative result means absent, and the search relies on PermissionList being sorted in
        /// that comparer's order. Disabled non-personal groups are skipped. A personal group is
        /// listed through its first member, and only when that user is enabled and is not the
        /// current user.
        /// </summary>
        public void BindNewGroupDropDown() {
            ArrayList permissionList = this.PermissionList;
            Group[] allGroups = Zendedex.ihawu.Business.Group.GetAllIncludingPersonal();
            GroupDataGridComparer comparer = new GroupDataGridComparer();
            GroupDropDownBinder dropDownBinder = new GroupDropDownBinder(this);
            foreach (Group group in allGroups) {
                GroupInfoProvider provider = new GroupInfoProvider(group);

                if (group.Enabled || group.Personal) {
                    if (group.Personal) {
                        User[] users = group.GetMembers();
                        if (users.Length != 0) {
                            User user = users[0];
                            if (dropDownBinder.IsUserValid(user) && permissionList.BinarySearch(provider, comparer) < 0) {
                                dropDownBinder.AddPersonalGroup(group, user);
                            }
                        }
                    }
                    else if (permissionList.BinarySearch(provider, comparer) < 0) {
                        dropDownBinder.AddNonPersonalGroup(group);
                    }
                }
            }
            dropDownBinder.BindDropDown();
        }

        /// <summary>
        /// Appends to the end of the existing list, so PermissionList must already be set; the grid
        /// shows the new set only after BindDataGrid.
        /// </summary>
        public void AddPermissionSet(PermissionSetBase item) {
            ArrayList permissionList = this.PermissionList;
            permissionList.Add(item);
            this.PermissionList = permissionList;
        }

        #region Binding

        private void PermissionEditGrid_ItemDataBound(object sender, DataGridItemEventArgs e) {
            // Header and footer rows have no data item, so only data rows get their name and check
            // boxes filled.
            if (e.Item.DataItem != null) {
                Zendedex.Foundation.WebControls.Label nameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("NameLabel");
                Zendedex.Foundation.WebControls.CheckBox viewCheckBox = (Zendedex.Foundation.WebControls.CheckBox)e.Item.FindControl("ViewCheckBox");
                Zendedex.Foundation.WebControls.CheckBox editCheckBox = (Zendedex.Foundation.WebControls.CheckBox)e.Item.FindControl("EditCheckBox");
                Zendedex.Foundation.WebControls.CheckBox shareCheckBox = (Zendedex.Foundation.WebControls.CheckBox)e.Item.FindControl("ShareCheckBox");
                PermissionSetBase permissionSet = (PermissionSetBase)e.Item.DataItem;
                nameLabel.Text = permissionSet.GroupName;
                viewCheckBox.Checked = permissionSet.ContainsPermission(SecretPermission.PermissionType.View);
                editCheckBox.Checked = permissionSet.ContainsPermission(SecretPermission.PermissionType.Edit);
                shareCheckBox.Checked = permissionSet.ContainsPermission(SecretPermission.PermissionType.Share);
            }
        }

        #endregion

        /// <summary>
        /// Rebinds from PermissionList whenever the grid raises BindData.
        /// </summary>
        private void PermissionEditGrid_BindData(object sender, EventArgs e) {
            this.BindDataGrid();
        }

        #region Permission Binding Helper Classes

        /// <summary>
        /// The null check skips raising the event when no handler is attached.
        /// </summary>
        protected virtual void OnNewGroupDropDownIndexChanged(EventArgs e) {
            if (NewGroupDropDownIndexChanged != null) {
                NewGroupDropDownIndexChanged(this, e);
            }
        }


        /// <summary>
        /// Example: items [Groups, G1, Users, U1] with G1 chosen become [Groups, Users, U1]. The
        /// users header at 1 is neither last nor just before the groups header, so it stays; the
        /// groups header at 0 sits just before the users header and is removed, leaving [Users,
        /// U1]. Choosing U1 instead leaves [Groups, G1, Users], where the users header is last and
        /// is removed.
        /// </summary>
        private void NewGroupDropDown_SelectedIndexChanged(object sender, EventArgs e) {
            int selectedValue = this.SelectedGroupId;
            if (selectedValue > 0) {//ignore group separator
                this.UpdatePermissions();
                this.OnNewGroupDropDownIndexChanged(new EventArgs());
                this.BindDataGrid();
                this.NewGroupDropDown.Items.Remove(this.NewGroupDropDown.SelectedItem);

                PageBase page = (PageBase)this.Page;
                string separatorTextUsers = page.GetResourceProvider().GetMessage("UsersMenuItem");
                string separatorTextGroups = page.GetResourceProvider().GetMessage("GroupsMenuItem");
                int separatorUsersIndex = this.NewGroupDropDown.Items.IndexOf(this.NewGroupDropDown.Items.FindByText(separatorTextUsers));
                int separatorGroupsIndex = this.NewGroupDropDown.Items.IndexOf(this.NewGroupDropDown.Items.FindByText(separatorTextGroups));

                if (separatorUsersIndex != -1) {//if user separator text exists -- 1 should not
                    if (separatorUsersIndex == (separatorGroupsIndex - 1) || separatorUsersIndex == (this.NewGroupDropDown.Items.Count - 1)) { //if no users exist after groups or if only users exist
                        this.NewGroupDropDown.Items.Remove(this.NewGroupDropDown.Items[separatorUsersIndex]);
                    }
                }
                // The groups header index is looked up again because removing the users header can
                // shift it, while separatorUsersIndex keeps its value from before that removal.
                separatorGroupsIndex = this.NewGroupDropDown.Items.IndexOf(this.NewGroupDropDown.Items.FindByText(separatorTextGroups));

                if (separatorGroupsIndex != -1) {//if group separator text exists -- 1 should not
                    if (separatorGroupsIndex == (separatorUsersIndex - 1) || separatorGroupsIndex == (this.NewGroupDropDown.Items.Count - 1)) {//if no groups exist after users or if only groups exist
                        this.NewGroupDropDown.Items.Remove(this.NewGroupDropDown.Items[separatorGroupsIndex]);
                    }
                }
                // The drop-down is hidden once every entry has been taken.
                this.NewGroupDropDown.Visible = NewGroupDropDown.Items.Count > 0;
            }
            else {
                this.NewGroupDropDownValidator.Fail("Please select a user or group.");
            }
        }

        /// <summary>
        /// Builds the drop-down entries in a separate collection. Non-personal groups go under a
        /// groups header with value -1 at the top, personal groups under a users header with value
        /// -2 at the end, and each header is added only when its first entry arrives.
        /// </summary>
        private class GroupDropDownBinder {
            private ListItem userSeparatorItem;
            private ListItem groupSeparatorItem;
            private string usersSeparatorText;
            private string groupsSeparatorText;
            private string currentUserName;
            private ListItemCollection itemList;
            private System.Web.UI.WebControls.DropDownList dropDown;

            public GroupDropDownBinder(GroupPermissionGrid grid) {
                this.userSeparatorItem = null;
                this.groupSeparatorItem = null;
                this.currentUserName = Global.GetCurrentUser().DisplayName;
                this.itemList = new ListItemCollection();
                PageBase page = (PageBase)grid.Page;
                this.usersSeparatorText = page.GetResourceProvider().GetMessage("UsersMenuItem");
                this.groupsSeparatorText = page.GetResourceProvider().GetMessage("GroupsMenuItem");
                this.dropDown = grid.NewGroupDropDown;
            }

            
            /// <summary>
            /// Example: after one personal entry the list is [Users, U1]. Adding group G1 inserts
            /// the groups header at 0 and G1 just before the users header, giving [Groups, G1,
            /// Users, U1], so groups stay above users whatever the call order.
            /// </summary>
            public void AddNonPersonalGroup(Group group) {
                ListItem listItemObject = new ListItem(group.KnownAs, group.Id.ToString());
                if (this.groupSeparatorItem == null) {
                    this.groupSeparatorItem = new ListItem(this.groupsSeparatorText, "-1");
                    this.itemList.Insert(0, this.groupSeparatorItem);
                }
                if (this.userSeparatorItem == null) {
                    this.itemList.Add(listItemObject);
                }
                else {
                    this.itemList.Insert(this.itemList.IndexOf(this.userSeparatorItem), listItemObject);
                }
            }

            public void AddPersonalGroup(Group group, User user) {
                // The entry shows the user's display name but carries the personal group's id,
                // which SelectedGroupId returns.
                ListItem listItemUser = new ListItem(user.DisplayName, group.Id.ToString());
                if (this.userSeparatorItem == null) {
                    this.userSeparatorItem = new ListItem(this.usersSeparatorText, "-2");
                    this.itemList.Add(this.userSeparatorItem);
                }
                this.itemList.Add(listItemUser);
            }

            /// <summary>
            /// The current user is recognised by display name, so any other user with the same
            /// display name is left out too.
            /// </summary>
            public bool IsUserValid(User personalUser) {
                return personalUser.Enabled && personalUser.DisplayName != this.currentUserName;
            }

            /// <summary>
            /// DataTextField and DataValueField name the ListItem properties Text and Value, so
            /// each bound entry keeps its text and id.
            /// </summary>
            public void BindDropDown() {
                this.dropDown.DataSource = this.itemList;
                this.dropDown.DataTextField = "Text";
                this.dropDown.DataValueField = "Value";
                this.dropDown.DataBind();
            }
        }

        #endregion
    }
}
