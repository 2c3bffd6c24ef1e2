/*
 * Lists the current user's secrets whose passwords are out of sync, each linking to its view page.
 * BindOutOfSyncPasswordDataGrid queries rows for the current user's id, wraps each row in an
 * ExpiredSecretItem, sorts the array and binds it. It runs on first load and again whenever the
 * grid raises BindData. OutOfSyncPasswordDataGrid_ItemDataBound then writes each item's name, type
 * and expiration date into its row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Web.secretusercontrols;
using Zendedex.ihawu.Business;
using System.Data.SqlClient;
using static Zendedex.ihawu.Business.Data;
using System.Data.SqlTypes;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	///		Summary description for SecretOutOfSyncPasswords.
	/// </summary>
	public class SecretOutOfSyncPasswords : PageBase
	{
		protected Zendedex.Foundation.WebControls.DataGrid OutOfSyncPasswordDataGrid;
		protected Zendedex.Foundation.WebControls.Button BackButton;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BindOutOfSyncPasswordDataGrid();
			}
		}

        private void BindOutOfSyncPasswordDataGrid()
        {
            DataRowCollection passwordOutOfSyncCollection = 
                        Zendedex.ihawu.Business.Data.Provider.SecretGetAllOutOfSyncPasswords(Global.GetCurrentUser().Id).Rows;

            // The array is sized from the row count, so an empty result binds an empty grid.
            ExpiredSecretItem[] itemsArray = new ExpiredSecretItem[passwordOutOfSyncCollection.Count];
            for ( int i=0; i < passwordOutOfSyncCollection.Count; i++ )
            {
                itemsArray[i] = new ExpiredSecretItem(passwordOutOfSyncCollection[i]);
            }

            // Array.Sort uses ExpiredSecretItem's own comparison, so that type must implement
            // IComparable, or the sort throws InvalidOperationException once there are two or more
            // items.
            Array.Sort(itemsArray);

            OutOfSyncPasswordDataGrid.DataSource = itemsArray;
            OutOfSyncPasswordDataGrid.DataBind();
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.OutOfSyncPasswordDataGrid.ItemDataBound+=new DataGridItemEventHandler(OutOfSyncPasswordDataGrid_ItemDataBound);
			this.OutOfSyncPasswordDataGrid.BindData += new EventHandler(OutOfSyncPasswordDataGrid_BindData);
		}
		#endregion

		private void OutOfSyncPasswordDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if ((e.Item.DataItem != null))
			{
                ExpiredSecretItem theSecretItem = (ExpiredSecretItem) e.Item.DataItem;

				Zendedex.Foundation.WebControls.HyperLink secretNameHyperlink = (Zendedex.Foundation.WebControls.HyperLink)e.Item.FindControl("SecretNameHyperlink");
				Zendedex.Foundation.WebControls.Label secretTypeLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("SecretTypeLabel");
				Zendedex.Foundation.WebControls.Label ExpiredLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("ExpiredLabel");

				// The secret name is HTML-encoded before display, while the type name and date
				// below are assigned as they are.
				secretNameHyperlink.Text = HttpUtility.HtmlEncode(theSecretItem.SecretName);
                secretNameHyperlink.NavigateUrl = "SecretView.aspx?secretid=" + theSecretItem.SecretId.ToString();
                secretTypeLabel.Text = theSecretItem.SecretTypeName;
                // ToString without a format renders the date and time in the current culture.
                ExpiredLabel.Text = theSecretItem.ExpirationDate.ToString();                    
			}
		}
		private void OutOfSyncPasswordDataGrid_BindData(object sender, EventArgs e)
		{
            BindOutOfSyncPasswordDataGrid();
		}

		private void BackButton_Click(object sender, EventArgs e)
		{
			// Passing true ends the current response right after the redirect is issued.
			Response.Redirect("Home.aspx", true);
		}
	}
}
