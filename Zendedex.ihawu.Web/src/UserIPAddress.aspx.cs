/*
 * Lets an administrator choose which of an organization's IP address ranges apply to one user,
 * given by the userid query parameter. Every load reads that user's current range rows. The first
 * request binds all ranges of the user's organization, ticking the box for each range that has a
 * row and storing each range id in a hidden label. On save, the checkbox states are collected by
 * range id and compared with the stored rows. Only newly ticked ranges are added and only unticked
 * existing ones are removed, then the page returns to the user view.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class UserIPAddress : AdministrationBase		
	{
		protected DataGrid IPAddressRestrictionDataGrid;
		protected Button SaveButton;
		protected Button CancelButton;
        /// <summary>
        /// Refilled on every load, postbacks included, so Save compares against the rows as they
        /// are at save time.
        /// </summary>
        private DataTable restrictedRangesForUser;
        private System.Collections.Hashtable rangeIdsToCheckBoxes;

        private void Page_Load(object sender, EventArgs e)
		{
            // Recreated on each request; its values are the checkbox states as bools, keyed by
            // range id.
            rangeIdsToCheckBoxes = new System.Collections.Hashtable();
            restrictedRangesForUser = Data.Provider.UserIPAddressGetAllByUserId(GetUserId());

			if (!IsPostBack)
			{
                BindRestrictions();
			}
		}

	    private int GetUserId()
		{
			// A missing userid gives 0, because Convert.ToInt32 returns 0 for a null string.
			return Convert.ToInt32(Request.QueryString["userid"]);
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
			this.Load += new EventHandler(Page_Load);
			this.IPAddressRestrictionDataGrid.ItemDataBound += new DataGridItemEventHandler(this.IPAddressRestrictionDataGrid_ItemDataBound);
			this.SaveButton.Click += new EventHandler(SaveButton_Click);
			this.CancelButton.Click += new EventHandler(CancelButton_Click);
		}
		#endregion

        private void BindRestrictions()
        {
                    // The ranges listed belong to the edited user's organization, not to the
                    // administrator's.
                    IPAddressRestrictionDataGrid.DataSource = IpAddressRange.GetAll(Business.User.Load(GetUserId()).OrganizationId);
                    IPAddressRestrictionDataGrid.DataBind();
        }

		private void IPAddressRestrictionDataGrid_ItemDataBound
			(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(!(e.Item.DataItem == null))
			{
                #region Databind
                Label IPAddressRangeNameLabel = (Label)e.Item.FindControl("IPAddressRangeNameLabel");
				IpAddressRange ipAddressRange = (IpAddressRange)e.Item.DataItem;
				IPAddressRangeNameLabel.Text = ipAddressRange.Name;

				Label HiddenRangeId = (Label) e.Item.FindControl("HiddenRangeId");
				// The hidden label carries the range id through the postback, where
				// GetSelectedIPAddressRangeIds reads it back.
				HiddenRangeId.Text = ipAddressRange.Id.ToString();

				Label IPAddressRangeStartLabel = (Label)e.Item.FindControl("IPAddressRangeStartLabel");
				IPAddressRangeStartLabel.Text = ipAddressRange.StartIP;

				Label IPAddressRangeEndLabel = (Label)e.Item.FindControl("IPAddressRangeEndLabel");
				IPAddressRangeEndLabel.Text = ipAddressRange.EndIP;

				CheckBox IPAddressRangeCheckBox = (CheckBox)e.Item.FindControl("IPAddressRangeCheckBox");
			
                // For user 7 and range 3 the filter is "UserId = 7 and IPAddressRangeId = 3". Any
                // matching row ticks the box; otherwise it stays as the template left it.
                string selectFilter = string.Format("UserId = {0} and IPAddressRangeId = {1}", GetUserId(), ipAddressRange.Id);
                DataRow[] rowIpRangeToUser = restrictedRangesForUser.Select(selectFilter);
				
				if (rowIpRangeToUser.Length > 0)
				{
					IPAddressRangeCheckBox.Checked = true;
				}
                #endregion
			}
		}

        private void GetSelectedIPAddressRangeIds()
        {
            foreach (DataGridItem item in IPAddressRestrictionDataGrid.Items)
            {
                #region Get Values per Row
                CheckBox checkBox = (CheckBox)item.FindControl("IPAddressRangeCheckBox");
                int rangeId = int.Parse(((Label)item.FindControl("HiddenRangeId")).Text);
                // Hashtable.Add throws ArgumentException if two grid rows carry the same range id.
                rangeIdsToCheckBoxes.Add(rangeId, checkBox.Checked);
                #endregion
            }
        }

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
		    int userId = GetUserId();
            GetSelectedIPAddressRangeIds();

            foreach (int rangeId in rangeIdsToCheckBoxes.Keys)
            {
                string selectFilter = string.Format("UserId = {0} and IPAddressRangeId = {1}", userId, rangeId);
                DataRow[] userExistingRanges = restrictedRangesForUser.Select(selectFilter);

                bool rangeChecked = (bool) rangeIdsToCheckBoxes[rangeId];

                // Only changes are written. For example, range 3 ticked with a stored row makes no
                // call, ticked without a row is added, and unticked with a row is removed.
                if (rangeChecked && userExistingRanges.Length == 0)
                {
                    Data.Provider.UserIPAddressAddRange(userId, rangeId);
                }
                else if (!rangeChecked && userExistingRanges.Length > 0)
                {
                    Data.Provider.UserIPAddressRemoveRange(userId, rangeId);
                }
            }
            Response.Redirect(string.Format("~/UserView.aspx?Userid={0}", GetUserId()), true);
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(string.Format("~/UserView.aspx?Userid={0}", GetUserId()), true);
		}
	}
}
