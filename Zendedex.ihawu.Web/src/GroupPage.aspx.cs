/*
 * Shows one group's name, enabled flag, creation date and member list, with buttons back to the
 * group list or on to the edit page. On the first request Page_Load takes the group id from the
 * query string, stores it as CurrentGroup, loads the group and binds its members to the grid. The
 * grid's ItemDataBound handler fills in each row's user name. The edit redirect builds its URL
 * from CurrentGroup, so it depends on that first-load step having run.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace Zendedex.ihawu.Web
{
	public class GroupPage : GroupPageBase
	{
		protected Zendedex.Foundation.WebControls.Label GroupNameLabel;
		protected Zendedex.Foundation.WebControls.Label EnabledLabel;
		protected Zendedex.Foundation.WebControls.Label CreatedLabel;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button EditButton;
		protected Zendedex.Foundation.WebControls.FieldLabel GroupNameFieldLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel EnabledFieldLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel CreatedFieldLabel;
		protected Zendedex.Foundation.WebControls.DataGrid MembersViewDataGrid;
		protected MasterPage masterPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// A missing groupid converts to 0 and skips the block, which leaves the labels and
				// grid empty. A non-numeric value makes Convert.ToInt32 throw.
				int groupId = System.Convert.ToInt32(Request.QueryString["groupid"]);
				if (groupId > 0)
				{
					CurrentGroup = groupId;

					Zendedex.ihawu.Business.Group theGroup = Zendedex.ihawu.Business.Group.Load(groupId);
					this.GroupNameLabel.Text = theGroup.Name;
					this.EnabledLabel.Text = GetBoolYesNo(theGroup.Enabled);
					this.CreatedLabel.Text = theGroup.Created.ToShortDateString();
					// GetMembers must yield User objects, because the ItemDataBound handler casts
					// each data item to User.
					this.MembersViewDataGrid.DataSource = theGroup.GetMembers();
					this.MembersViewDataGrid.DataBind();

				}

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
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.EditButton.Click += new EventHandler(EditButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.MembersViewDataGrid.ItemDataBound += new DataGridItemEventHandler(MembersViewDataGrid_ItemDataBound);

		}
		#endregion

		private void BackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("Groups.aspx");
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("GroupEdit.aspx?groupid=" + this.CurrentGroup);

		}


		private void MembersViewDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header, footer and separator rows have no data item, so only data rows reach the
			// cast.
			if (e.Item.DataItem != null)
			{
				Zendedex.ihawu.Business.User theUser = (Zendedex.ihawu.Business.User)e.Item.DataItem;

				// The item template must contain a control with ID UserNameLabel, or the next line
				// fails on null.
				Zendedex.Foundation.WebControls.Label userNameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("UserNameLabel");

				userNameLabel.Text = theUser.UserName;
			}
		}
	}
}
