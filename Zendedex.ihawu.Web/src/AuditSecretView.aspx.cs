/*
 * Shows the audit history of one secret in a grid. On first load the page reads the secret id from
 * the query string, keeps it in view state through CurrentSecret, and binds the grid. Later
 * rebinds come from the grid's BindData event and reuse that stored id. Each row's labels are
 * filled from an AuditSecret item, and the back button returns to the secret's view page with the
 * same id.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Zendedex.Foundation.WebControls;

using Label = Zendedex.Foundation.WebControls.Label;

namespace Zendedex.ihawu.Web
{
	public class AuditSecretView : SecretPageBase
	{
		protected Zendedex.Foundation.WebControls.DataGrid AuditHistoryGrid;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected MasterPage masterPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
		    if(!IsPostBack) 
			{
				CurrentSecret = GetSecretIDFromQueryString();
                BindAuditSecretViewGrid();
			}
		}

        private void BindAuditSecretViewGrid() 
		{
            // When the current user may not load the secret, the grid is bound to an empty array,
            // so it shows no rows rather than the secret's history.
            if (Secret.MayLoad(CurrentSecret))
                AuditHistoryGrid.DataSource = AuditSecret.GetAllBySecretId(CurrentSecret);
            else
                AuditHistoryGrid.DataSource = new object[0];
            AuditHistoryGrid.DataBind();
        }

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		    AuditHistoryGrid.ItemDataBound += new DataGridItemEventHandler(AuditSecretViewGrid_ItemDataBound);
		    AuditHistoryGrid.BindData += new EventHandler(AuditHistoryGrid_BindData);
		    BackButton.Click += new EventHandler(BackButton_Click);
		}

	    private void AuditSecretViewGrid_ItemDataBound(object sender, DataGridItemEventArgs e) 
		{
		    // Rows with no data item, such as header and footer rows, are left alone.
		    if (e.Item.DataItem!=null) 
			{
		        Label fullName=(Label)e.Item.FindControl("FullNameLabel");
		        Label action=(Label)e.Item.FindControl("ActionLabel");
			    Label details = (Label) e.Item.FindControl("DetailsLabel");
				Label dateRecorded=(Label)e.Item.FindControl("DateRecordedLabel");
			    // The cast expects every bound item to be an AuditSecret, which is what
			    // GetAllBySecretId supplies.
			    AuditSecret item=(AuditSecret)e.Item.DataItem;

                fullName.Text = item.FullName;
				action.Text = item.Action;
				dateRecorded.Text=item.DateRecorded.ToString();
				details.Text=item.Notes;

			}
		}

        private void BackButton_Click(object sender, EventArgs e) 
		{
			// CurrentSecret comes from view state, so on this postback it still holds the id read
			// on first load.
			Response.Redirect("SecretView.aspx?SecretId=" + CurrentSecret);
		}

        private void AuditHistoryGrid_BindData(object sender, EventArgs e) 
		{
            BindAuditSecretViewGrid();
        }	
	}
}
