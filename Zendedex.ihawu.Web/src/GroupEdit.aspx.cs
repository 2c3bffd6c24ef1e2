/*
 * Edits a group's name, enabled flag and membership. On first load it builds two user DataTables,
 * members and non-members (all users for a new group), and drops disabled users from both. It
 * keeps both tables in view state, so the four move buttons can shift rows between them across
 * postbacks without touching the store. Save writes the group, then reconciles its stored members
 * against the edited Members table. CurrentGroup is 0 for a new group, and save and redirect
 * branch on it.
 */
using System;
using System.Collections;
using System.Data;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class GroupEdit : GroupPageBase
	{
		
		protected TextBox GroupNameTextBox;
		protected CheckBox EnabledCheckBox;
		protected Button SaveButton;
		protected Button CancelButton;
		protected FieldLabel GroupNameFieldLabel;
		protected RequiredFieldValidator GroupNameTextBoxValidator;
		protected FieldLabel EnabledFieldLabel;
		protected BusinessValidator NameRequiredBusinessValidator;
		protected ListBox MembersListBox;
		protected Button MoveAlltoMembers;
		protected Button MoveToMembers;
		protected Button RemoveFromMembers;
		protected Button RemoveAllFromMembers;
		protected ListBox AllUsersListBox;
		protected MasterPage masterPage;

		private void Page_Load(object sender, EventArgs e)
		{
			if (!this.IsPostBack)
			{
				// A missing groupid converts to 0 and is treated as a new group.
				int groupID = Convert.ToInt32(this.Request.QueryString["groupid"]);
				if (groupID > 0)
				{
					CurrentGroup = groupID;
					Group group = Group.Load(groupID);
					
					this.GroupNameTextBox.Text = group.Name;
					this.EnabledCheckBox.Checked = group.Enabled;
					Members = Zendedex.ihawu.Business.User.ConvertToDataTable(group.GetMembers());
					NonMembers = Zendedex.ihawu.Business.User.ConvertToDataTable(group.GetNonMembers());
				}
				else
				{ //new group
					// Clone copies only the columns, so a new group starts with an empty member
					// table of the same shape.
					Members = Schema.UserTable.Clone();
					NonMembers = Zendedex.ihawu.Business.User.ConvertToDataTable(Zendedex.ihawu.Business.User.GetAll());
				}


				// Disabled users are filtered out of both lists, so they can neither be moved nor
				// shown.
				this.RemoveDisabledUsers(this.Members);
				this.RemoveDisabledUsers(this.NonMembers);
				this.BindMembersAndNonMembers();
			}
		}

		/// <summary>
		/// Rows are collected first and removed afterwards, because removing rows from table.Rows
		/// while enumerating it throws. The table needs a boolean Enabled column.
		/// </summary>
		private void RemoveDisabledUsers(DataTable table)
		{
			ArrayList itemsToRemove = new ArrayList();

			foreach (DataRow row in table.Rows)
			{
				bool enabled = (bool)row["Enabled"];

				if (!enabled)
				{
					itemsToRemove.Add(row);
				}
			}

			foreach (DataRow dr in itemsToRemove)
			{
				table.Rows.Remove(dr);
			}
		}

		private void BindMembersAndNonMembers()
		{
			this.MembersListBox.DataSource = Members;
			this.MembersListBox.DataTextField = "DisplayName";
			this.MembersListBox.DataValueField = "UserId";
			this.MembersListBox.DataBind();

			this.AllUsersListBox.DataSource = NonMembers;
			this.AllUsersListBox.DataTextField = "DisplayName";
			this.AllUsersListBox.DataValueField = "UserId";
			this.AllUsersListBox.DataBind();
		}

		/// <summary>
		/// Kept in view state so the edited list survives postbacks until save. Its size grows with
		/// the number of users.
		/// </summary>
		private DataTable Members
		{
			get
			{
				return (DataTable)ViewState["MembersDataStore"];
			}
			set
			{
				ViewState["MembersDataStore"] = value;
			}
		}

		private DataTable NonMembers
		{
			get
			{
				return (DataTable)ViewState["NonMembersDataStore"];
			}
			set
			{
				ViewState["NonMembersDataStore"] = value;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit( EventArgs e )
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.MoveToMembers.Click += new System.EventHandler(this.MoveToMembers_Click);
			this.RemoveAllFromMembers.Click += new System.EventHandler(this.RemoveAllFromMembers_Click);
			this.RemoveFromMembers.Click += new System.EventHandler(this.RemoveFromMembers_Click);
			this.MoveAlltoMembers.Click += new System.EventHandler(this.MoveAlltoMembers_Click);

		}
		#endregion

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			if(IsValid)
			{
				Group group = null;
				if (CurrentGroup > 0)
				{
					group = Group.Load(CurrentGroup);
				}
				else
				{
					group = new Group();
				}
				group.OrganizationId = Global.GetCurrentUser().OrganizationId;
				group.Name = this.GroupNameTextBox.Text;
				group.Enabled = this.EnabledCheckBox.Checked;
				group.Save();

				if (Members != null)
				{
					this.AddMembersToGroup(group);
				}

				this.RedirectUser();
			}
		}

		/// <summary>
		/// Starts from the group's current enabled members. Each edited member either matches a row
		/// and strikes it from removeUsersTable, or is added. Whatever is left is removed. Example:
		/// stored {1,2}, edited {2,3}: 2 is struck, 3 is added and 1 is removed.
		/// </summary>
		private void AddMembersToGroup(Group group)
		{
			DataTable removeUsersTable = Zendedex.ihawu.Business.User.ConvertToDataTable(group.GetMembers());
			// Disabled members are dropped here too, so they are never removed by the final loop.
			this.RemoveDisabledUsers(removeUsersTable);
			
			foreach(DataRow userRow in Members.Rows)
			{
				// The filter text is built from the UserId value, so it relies on that column
				// being numeric.
				DataRow[] existingUser = removeUsersTable.Select("UserId = " + userRow["UserId"]);
				if(existingUser.Length > 0)
				{
					removeUsersTable.Rows.Remove(existingUser[0]);
				}
				else
				{
					group.AddMember((User)userRow);
				}
			}
			
			foreach(DataRow userRow in removeUsersTable.Rows)
			{
				group.RemoveMember((User)userRow);
			}

		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.RedirectUser();
		}
		
		private void RedirectUser()
		{
			// CurrentGroup stays 0 after a new group is saved, so new groups return to the list
			// page.
			if(CurrentGroup > 0)
			{
				Response.Redirect("Group.aspx?groupid=" + CurrentGroup);
			}
			else
			{
				Response.Redirect("Groups.aspx");
			}
		}

		private void MoveToMembers_Click(object sender, System.EventArgs e)
		{
			string[] selectedUsers = this.AllUsersListBox.GetSelectedValues();
			foreach(string userId in selectedUsers)
			{
				// The [0] index throws if the selected id is not in NonMembers. ImportRow adds a
				// copy, so the original row is removed afterwards.
				DataRow row = NonMembers.Select("UserId = " + userId)[0];
				Members.ImportRow(row);
				NonMembers.Rows.Remove(row);
			}
			this.BindMembersAndNonMembers();
		}

		private void RemoveAllFromMembers_Click(object sender, System.EventArgs e)
		{
			// Clear runs after the loop, because the loop enumerates the same rows.
			foreach(DataRow row in Members.Rows)
			{
				NonMembers.ImportRow(row);
			}
			Members.Rows.Clear();
			this.BindMembersAndNonMembers();
		}

		private void RemoveFromMembers_Click(object sender, System.EventArgs e)
		{
			string[] selectedUsers = this.MembersListBox.GetSelectedValues();
			foreach(string userId in selectedUsers)
			{
				DataRow row = Members.Select("UserId = " + userId)[0];
				NonMembers.ImportRow(row);
				Members.Rows.Remove(row);
			}
			this.BindMembersAndNonMembers();
		}

		private void MoveAlltoMembers_Click(object sender, System.EventArgs e)
		{
			foreach(DataRow  row in NonMembers.Rows)
			{
				Members.ImportRow(row);
			}
			NonMembers.Rows.Clear();
			this.BindMembersAndNonMembers();
		}
	}
}
