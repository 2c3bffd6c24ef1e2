/*
 * Fills the groups grid from Group.GetAll on the first load, and again whenever the grid raises
 * BindData. For each bound row it sets the name, a link to Group.aspx with the group's id, a
 * Yes/No enabled label and the short creation date. The two buttons only redirect, to the group
 * editor or to the administration page.
 */
using System;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Administration page listing the organization's groups (personal groups left out).
	/// </summary>
	public class Groups : AdministrationBase
	{
		protected DataGrid GroupListDataGrid;
		protected Button CreateNewGroupButton;
		protected Button AdminButton;
		protected MasterPage masterPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// On postbacks the grid is rebound only when it raises BindData.
			if (!this.IsPostBack)
			{
				BindGroupsGrid();
			}
		}

		void BindGroupsGrid()
		{
			GroupListDataGrid.DataSource = Group.GetAll();
			GroupListDataGrid.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.GroupListDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.GroupListDataGrid_ItemDataBound);
			this.GroupListDataGrid.BindData += new System.EventHandler(this.GroupListDataGrid_BindData);
			this.CreateNewGroupButton.Click += new EventHandler(this.CreateNewGroupButton_Click);
			this.AdminButton.Click += new System.EventHandler(this.AdminButton_Click);
		}
		#endregion

		private void GroupListDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header, footer and pager items carry no DataItem, so only data rows are filled.
			if (!(e.Item.DataItem == null))
			{
				Group group = (Group) e.Item.DataItem;
				((Label) e.Item.FindControl("GroupNameLabel")).Text = group.Name;
				((HyperLink) e.Item.FindControl("GroupNameLink")).NavigateUrl = String.Format("Group.aspx?groupid={0}", group.Id);
				((Label) e.Item.FindControl("EnabledLabel")).Text = GetBoolYesNo(group.Enabled);
				((Label) e.Item.FindControl("CreatedLabel")).Text = group.Created.ToShortDateString();
			}
		}

		private void GroupListDataGrid_BindData(object sender, System.EventArgs e)
		{
			BindGroupsGrid();
		}

		private void CreateNewGroupButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("GroupEdit.aspx");
		}

		private void AdminButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}
	}
}
