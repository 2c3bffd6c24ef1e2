/*
 * Lists the IP address ranges of the current user's organization in a grid, with each name linking
 * to its detail page, plus buttons to create a range or return to administration. The data source
 * is set on every request but bound only on the first one, and the grid's BindData event rebinds
 * it from that source.
 */
using System;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class IPAddresses : AdministrationBase 
	{
        protected DataGrid IPAddressesDataGrid;
        protected Button CreateNewIPAddressButton;
        protected Button BackButton;
		
		private void Page_Load(object sender, EventArgs e)
		{
            // Assigned on postbacks as well, so the BindData handler always has data to bind.
            // Automatic binding happens only on the first request.
            IPAddressesDataGrid.DataSource = IpAddressRange.GetAll(Global.GetCurrentUser().OrganizationId);
            if (!IsPostBack)
            {
                IPAddressesDataGrid.DataBind();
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
            this.IPAddressesDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.IPAddressesDataGrid_ItemDataBound);
			this.IPAddressesDataGrid.BindData += new EventHandler(this.IPAddressesDataGrid_BindData);
			this.CreateNewIPAddressButton.Click += new EventHandler(this.CreateNewIPAddressButton_Click);
			this.BackButton.Click += new EventHandler(this.BackButton_Click);
		}
		#endregion

		private void IPAddressesDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have no DataItem and are skipped.
			if (! (e.Item.DataItem == null))
			{
				Label NameLabel = (Label)e.Item.FindControl("NameLabel");
				Label StartIPLabel = (Label)e.Item.FindControl("StartIPLabel");
				Label EndIPLabel	= (Label)e.Item.FindControl("EndIPLabel");

				IpAddressRange CurrentIpAddressRange = (IpAddressRange)e.Item.DataItem;
				StartIPLabel.Text = CurrentIpAddressRange.StartIP;
				EndIPLabel.Text = CurrentIpAddressRange.EndIP;
				
				HyperLink NameHyperlink	= (HyperLink)e.Item.FindControl("NameHyperlink");
				NameLabel.Text = CurrentIpAddressRange.Name;
				// The link passes the range's Id as IPAddressRangeId, e.g. Id 12 gives
				// ~/IPAddress.aspx?IPAddressRangeId=12.
				NameHyperlink.NavigateUrl = String.Format("~/IPAddress.aspx?IPAddressRangeId={0}", CurrentIpAddressRange.Id);
			}
		}

		private void IPAddressesDataGrid_BindData(object sender, System.EventArgs e)
		{
			IPAddressesDataGrid.DataBind();
		}

		private void CreateNewIPAddressButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("IPAddressEdit.aspx");
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}
	}
}
