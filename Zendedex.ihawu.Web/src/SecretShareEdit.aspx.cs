/*
 * Lets a user edit which groups may read, write and share one secret, through a
 * GroupPermissionGrid user control. Page_Load runs the access check on every request, postbacks
 * included: the secret must be loadable and shareable, or the user is redirected to NoAccess.aspx.
 * Only the first request loads the secret's permission sets into the grid. Adding a group through
 * the grid's drop-down creates a set with all three permissions, and Save validates the grid
 * before updating it, saving it and returning to the share view.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Summary description for SecretShareEdit.
	/// </summary>
	public class SecretShareEdit : SecretPageBase
	{
		protected Zendedex.ihawu.Web.usercontrols.GroupPermissionGrid SecretShareEditGrid;
        protected Zendedex.ihawu.Web.MasterPage masterPage;
		protected Zendedex.Foundation.WebControls.BusinessValidator NeedOnePersonWithPermission;
		protected Zendedex.Foundation.WebControls.Button SaveButton;
		protected Zendedex.Foundation.WebControls.Button CancelButton;

		private void Page_Load(object sender, System.EventArgs e)
        {
            // CurrentSecret is set on every request before anything else, because the buttons and
            // the drop-down handler read it on postbacks.
            CurrentSecret = GetSecretIDFromQueryString();
            if (Secret.MayLoad(CurrentSecret))
            {
                Secret tempSecret = Secret.Load(CurrentSecret);

                if( !tempSecret.MayShare() )
                {
                    Response.Redirect("~/NoAccess.aspx", true);                        
                }
            }
            else
            {
                Response.Redirect("~/NoAccess.aspx", true);
            }

            if( !Page.IsPostBack )
            {
                BindSecretPermissions(CurrentSecret);

            }
		}

        private void BindSecretPermissions(int secretId)
        {

            SecretPermissionSet[] permissionSets = SecretPermissionSet.GetAll(secretId);

			ArrayList permissionList = new ArrayList(permissionSets);

            SecretShareEditGrid.PermissionList = permissionList;

            SecretShareEditGrid.BindDataGrid();
            SecretShareEditGrid.BindNewGroupDropDown();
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			this.SecretShareEditGrid.NewGroupDropDownIndexChanged += new System.EventHandler(this.SecretShareEditGrid_NewGroupDropDownIndexChanged);
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
		}
		#endregion

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("~/SecretShareView.aspx?secretid=" + CurrentSecret.ToString());
		}

		private void SecretShareEditGrid_NewGroupDropDownIndexChanged(object sender, EventArgs e)
		{
			int selectedGroupId = SecretShareEditGrid.SelectedGroupId;
			
			PermissionSetBase newPermSet = SecretPermissionSet.Load(CurrentSecret, selectedGroupId);
			// A newly added group starts with Read, Write and Share all granted before it is
			// handed to the grid.
			newPermSet.SetPermission(SecretPermission.PermissionType.Read, true);
			newPermSet.SetPermission(SecretPermission.PermissionType.Write, true);
			newPermSet.SetPermission(SecretPermission.PermissionType.Share, true);

			SecretShareEditGrid.AddPermissionSet(newPermSet);
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// The checks run in order and stop at the first failure: first at least one View box
			// must be checked, then the read-requirement check runs, and if it fails the
			// share-holder check never runs because && short-circuits.
			if(!SecretShareEditGrid.IsAtLeastOneViewCheckBoxChecked())
			{
				NeedOnePersonWithPermission.Fail("Please ensure at least one user or group has View permission.");
				return;
			}

			if(!(SecretShareEditGrid.ValidateMustHaveReadToShareOrWrite() && SecretShareEditGrid.ValidateOnePersonHasSharePermission()))
				return;

            // Nothing is saved unless all three checks pass; on success UpdatePermissions runs
            // before SavePermissions and the user returns to the read-only share view.
            SecretShareEditGrid.UpdatePermissions();
            SecretShareEditGrid.SavePermissions();

            Response.Redirect("~/SecretShareView.aspx?secretid=" + CurrentSecret.ToString());
		}
	}
}
