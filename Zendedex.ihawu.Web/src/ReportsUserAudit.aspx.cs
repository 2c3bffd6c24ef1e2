/*
 * Reports the secret audit records for one chosen user within a date range. On first load the user
 * list is filled, with active users only unless the inactive checkbox is ticked, and the range
 * runs from the year's start date to today. Searching and sorting both call BindSearchDataGrid.
 * That method checks the date order, queries AuditSecret.GetAuditSecret, binds the grid and stores
 * the row count in view state. Each row shows the HTML-encoded secret name, its type, and a link
 * to that secret's audit page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using eWorld.UI;

using Zendedex.ihawu.Business;

using Zendedex.Foundation.WebControls;

using DataGrid=Zendedex.Foundation.WebControls.DataGrid;


namespace Zendedex.ihawu.Web
{
	public class ReportsUserAudit : PageBase
	{
		protected MasterPage masterPage;
		protected System.Web.UI.WebControls.DropDownList UserDropDownList;
		protected System.Web.UI.WebControls.Calendar StartingDate;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog Dialog1;
		protected System.Web.UI.WebControls.Calendar EndingDate;
		protected System.Web.UI.WebControls.Label StartingDateLabel;
		protected System.Web.UI.WebControls.Label EndingDateLabel;
		protected DataGrid SecretHistoryGrid;
		protected Zendedex.Foundation.WebControls.Calendar StartingCalendar;
		protected Zendedex.Foundation.WebControls.Calendar EndingCalendar;
		protected Zendedex.Foundation.WebControls.Button SearchHistoryButton;
		protected BusinessValidator FromDateOccuresBeforeToDateValidator;
		protected Zendedex.Foundation.WebControls.CheckBox ShowInactiveUsersCheckBox;

		private void Page_Load(object sender, System.EventArgs e)
		{	
			if(!IsPostBack)
			{
				this.BindUsers();
				this.BindStartingAndEndingDate();
			}
			else
			{
				// DataSourceCount is -1 until a search has run, so this empty rebind happens only
				// after a search that returned zero rows.
				if(this.DataSourceCount == 0)
				{
					this.SecretHistoryGrid.DataSource = new object[0];
					this.SecretHistoryGrid.DataBind();
				}
			}

		}

		private void BindStartingAndEndingDate()
		{
			DateTime today = ServiceLocator.DateTime.Today;
			this.StartingCalendar.SelectedDate = StartAndEndDateProvider.GetStartOfYear(today);
			this.EndingCalendar.SelectedDate = today;
		}

		private int DataSourceCount
		{
			get
			{
				// A missing entry returns -1, meaning no search has been run yet; any search
				// stores zero or more.
				object count = ViewState["Count"];
				if(count == null)
					return -1;
				return (int) count;
			}
			set
			{
				ViewState["Count"] = value;
			}
		}

		private void BindUsers()
		{
			// The checkbox decides between every user and active users only.
			if(this.ShowInactiveUsersCheckBox.Checked)
				this.UserDropDownList.DataSource = Business.User.GetAll();
			else
				this.UserDropDownList.DataSource = Business.User.GetAllActive();

			// Each user's display name is shown in the list, and its ID is stored as the value
			// that BindSearchDataGrid later converts to an int.
			this.UserDropDownList.DataTextField = "DisplayName";
			this.UserDropDownList.DataValueField = "ID";
			this.UserDropDownList.DataBind();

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.SearchHistoryButton.Click += new EventHandler(SearchHistoryButton_Click);
			this.SecretHistoryGrid.ItemDataBound += new DataGridItemEventHandler(SecretHistoryGrid_ItemDataBound);
			this.SecretHistoryGrid.SortCommand += new DataGridSortCommandEventHandler(SecretHistoryGrid_SortCommand);
			this.ShowInactiveUsersCheckBox.CheckedChanged += new EventHandler(ShowInactiveUsersCheckBox_CheckedChanged);
		}
		#endregion


		private void SearchHistoryButton_Click(object sender, System.EventArgs e)
		{
			this.BindSearchDataGrid();
		}

		private void BindSearchDataGrid()
		{
			// Equal dates are allowed. A start date after the end date fails the validator and
			// returns, leaving the grid and the stored count unchanged.
			if (this.StartingCalendar.SelectedDate > this.EndingCalendar.SelectedDate)
			{
				FromDateOccuresBeforeToDateValidator.Fail("Please select a starting date that occurs before the ending date.");
				return;
			}

			// Formatting as a short date and parsing back drops the time of day, so each date is
			// at midnight. The same current culture is used for both steps.
			DateTime startDate = DateTime.Parse(this.StartingCalendar.SelectedDate.ToShortDateString()); 
			DateTime endDate = DateTime.Parse(this.EndingCalendar.SelectedDate.ToShortDateString());
		    // This expects a selected user whose value is an integer ID, as set up in BindUsers.
		    int userId = Convert.ToInt32(this.UserDropDownList.SelectedValue);

		    DataTable dataTable = AuditSecret.GetAuditSecret(startDate, endDate, userId);

			this.SecretHistoryGrid.DataSource = dataTable;
			this.SecretHistoryGrid.DataBind();

			// The count is stored so later postbacks can tell in Page_Load whether the last search
			// was empty.
			this.DataSourceCount = dataTable.Rows.Count;
		}

		private void SecretHistoryGrid_ItemDataBound(object sender, DataGridItemEventArgs e) 
		{
			if (e.Item.DataItem!=null) 
			{
				OnItemDataBoundBinder(e);
			}
		}

		private void OnItemDataBoundBinder(DataGridItemEventArgs e) 
		{
		    System.Web.UI.WebControls.Label secretName=(System.Web.UI.WebControls.Label)e.Item.FindControl("SecretNameLabel");
		    System.Web.UI.WebControls.Label secretType=(System.Web.UI.WebControls.Label)e.Item.FindControl("SecretTypeLabel");
		    HtmlAnchor tempSecretNameHyperLink=(HtmlAnchor)e.Item.FindControl("SecretNameHyperLink");
            DataRowView o = (DataRowView)e.Item.DataItem;

            // The secret name is HTML-encoded before it is put into the label text.
            secretName.Text = HttpUtility.HtmlEncode((string) o["SecretName"]);
            secretType.Text = (string)o["SecretType"];
            GoToAuditPage(o, tempSecretNameHyperLink);
        }

        private static void GoToAuditPage(DataRowView view, HtmlAnchor secretNameHyperLink) {
            // The link opens the audit page for this row's secret. Convert.ToInt32 turns the
            // SecretId column value into a plain number for the query string.
            secretNameHyperLink.HRef = "~/AuditSecretView.aspx?SecretId=" + Convert.ToInt32(view["SecretId"]);
        }

		/// <summary>
		/// Sorting reruns the search with the current dates and user.
		/// </summary>
		private void SecretHistoryGrid_SortCommand(object source, DataGridSortCommandEventArgs e)
		{
			this.BindSearchDataGrid();
		}

        private void ShowInactiveUsersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // A SelectedIndex below zero means nothing is selected. Otherwise the value is saved
            // so the selection can be restored after the list is rebuilt.
            string selectedUserValue = 
                this.UserDropDownList.SelectedIndex < 0 ? null : this.UserDropDownList.SelectedValue;
            this.BindUsers();
            if (selectedUserValue != null)
            {
                // If the user is no longer in the list, for example an inactive user once inactive
                // users are hidden, the list keeps its default selection.
                ListItem current = this.UserDropDownList.Items.FindByValue(selectedUserValue);
                if (current != null)
                    current.Selected = true;
            }
        }
	}
}
