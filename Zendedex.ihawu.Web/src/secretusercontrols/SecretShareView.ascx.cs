/*
 * User control showing which groups a secret is shared with and whether each has read, write and
 * share permission. On first load Page_Load reads the secret id from the query string into
 * CurrentSecret. If the current user lacks List permission, it shows the unauthorized dialog
 * instead of binding. BindGrid binds the sorted default view of the permission table, so each grid
 * item is a DataRowView that the ItemDataBound handler reads by column name. PreRender hides the
 * edit button unless the user also holds Share permission.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.customcontrols;

namespace Zendedex.ihawu.Web.secretusercontrols
{
	/// <summary>
	///		Summary description for SecretShareView.
	/// </summary>
	public class SecretShareView : SecretControlBase
	{
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button EditButton;
		protected Zendedex.Foundation.WebControls.DataGrid SecretPermissionViewDataGrid;
		protected NewDialog UnauthorizedDialog;
		protected NewDialog SharedWithDialog;
		protected Zendedex.Foundation.WebControls.Button UnauthorizedBackButton;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				CurrentSecret = System.Convert.ToInt32(Request.QueryString["SecretId"]);

				// Returning here skips BindGrid, so a user without List permission never receives
				// the permission rows, and only the unauthorized dialog is left visible.
				if (SecretPermission.UserHasPermission(CurrentSecret, Zendedex.ihawu.Business.User.GetCurrentUser(), SecretPermission.PermissionType.List) == false)
				{
					UnauthorizedDialog.Visible = true;
					SharedWithDialog.Visible = false;
					return;
				}
				BindGrid();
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
			this.SecretPermissionViewDataGrid.BindData += new EventHandler(SecretPermissionViewDataGrid_BindData);
			this.SecretPermissionViewDataGrid.ItemDataBound += new DataGridItemEventHandler(SecretPermissionViewDataGrid_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
			this.UnauthorizedBackButton.Click += new EventHandler(UnauthorizedBackButton_Click);
			this.PreRender += new EventHandler(SecretShareView_PreRender);

		}
		#endregion

		private void SecretPermissionViewDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (e.Item.DataItem != null)
			{
				DataRowView theRow = (DataRowView)e.Item.DataItem;

				Zendedex.Foundation.WebControls.Label groupNameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("GroupNameLabel");
				System.Web.UI.WebControls.Image readPermissionImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("ReadPermissionImage");
				System.Web.UI.WebControls.Image writePermissionImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("WritePermissionImage");
				System.Web.UI.WebControls.Image sharePermissionImage = (System.Web.UI.WebControls.Image)e.Item.FindControl("SharePermissionImage");

				// One Group.Load runs per grid row. GroupID must hold an int, since the unboxing
				// cast fails on any other type or on DBNull.
				Zendedex.ihawu.Business.Group parent = Zendedex.ihawu.Business.Group.Load((int)theRow["GroupID"]);

				groupNameLabel.Text = parent.KnownAs;

				// The same rule applies to all three flags: true shows the tick image and false
				// hides it, so an empty cell means no permission. Each column must hold a bool.
				if ((bool)theRow["Read"])
				{
					readPermissionImage.ImageUrl = "~/images/tick.gif";
				}
				else
				{
					readPermissionImage.Visible = false;
				}

				if ((bool)theRow["Write"])
				{
					writePermissionImage.ImageUrl = "~/images/tick.gif";
				}
				else
				{
					writePermissionImage.Visible = false;
				}

				if ((bool)theRow["ModifyShare"])
				{
					sharePermissionImage.ImageUrl = "~/images/tick.gif";
				}
				else
				{
					sharePermissionImage.Visible = false;
				}
			}

		}

		private void SecretPermissionViewDataGrid_BindData(object sender, EventArgs e)
		{
			BindGrid();
		}

		private void BindGrid()
		{
			SecretPermission permissionObject = new SecretPermission();

			DataTable permissionTable = permissionObject.GetPermissionSet(CurrentSecret);

			// Rows are ordered by Personal ascending, then by Name among rows with equal Personal
			// values.
			permissionTable.DefaultView.Sort = "Personal Asc, Name Asc";

			this.SecretPermissionViewDataGrid.DataSource = permissionTable.DefaultView;

			this.SecretPermissionViewDataGrid.DataBind();
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("SecretView.aspx?secretid=" + this.CurrentSecret);
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("SecretShareEdit.aspx?secretid=" + this.CurrentSecret);
		}

		private void SecretShareView_PreRender(object sender, EventArgs e)
		{
			// Unlike the List check in Page_Load, this runs on postbacks too, and it reads the
			// user through Global.GetCurrentUser rather than User.GetCurrentUser.
			if (SecretPermission.UserHasPermission(CurrentSecret, Global.GetCurrentUser(), SecretPermission.PermissionType.Share) == false)
			{
				this.EditButton.Visible = false;
			}
		}

		private void UnauthorizedBackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("~/home.aspx", true);
		}
	}
}
