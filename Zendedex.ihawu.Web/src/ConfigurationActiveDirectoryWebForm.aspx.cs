/*
 * Shows the Active Directory settings read from Configuration.Instance as read-only labels,
 * together with a grid of synchronization statuses, and links to the pages that edit them.
 * Everything is filled in on the first request only. A license check decides whether the status
 * grid is bound or whether the edit buttons are hidden and a license note is shown instead. Each
 * button simply redirects to another page. The grid is re-queried through its BindData event.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.ActiveDirectorySynchronization;

namespace Zendedex.ihawu.Web
{
	public class ConfigurationActiveDirectoryWebForm : AdministrationBase
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl LicenseNoteParagraph;
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button SendTestEmailButton;
		protected Zendedex.Foundation.WebControls.Label SendTestEmailResultsLabel;
		protected customcontrols.NewDialog ActiveDirectoryDialog;
		protected FieldLabel EnableActiveDirectoryLabel;
		protected Zendedex.Foundation.WebControls.Label ActiveDirectory;
		protected FieldLabel AuthenicateAgainstActiveDirectoryLabel;
		protected Zendedex.Foundation.WebControls.Label AuthenicateAgainstActiveDirectoryValueLabel;
		protected MasterPage masterPage;
		protected Zendedex.Foundation.WebControls.Label ActiveDirectoryEnableValueLabel;
		protected FieldLabel ActiveDirectoryDomainLabel;
		protected Zendedex.Foundation.WebControls.Label SynchronizationIntervalValueLabel;
		protected Zendedex.Foundation.WebControls.Label AllowSynchronizationValueLabel;
		protected Zendedex.Foundation.WebControls.Label SynchronizationIntervalLabel;
		protected Zendedex.Foundation.WebControls.Button EditButton;
		protected Zendedex.Foundation.WebControls.Button DomainButton;
		protected Zendedex.Foundation.WebControls.Button EditSynchronizationButton;
		protected Zendedex.Foundation.WebControls.DataGrid SynchronizationLogDataGrid;
		protected customcontrols.NewDialog SynchronizationMessagesDialog;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Labels and the grid are filled only on the first request, so postbacks re-read
			// nothing from configuration here.
			if (!IsPostBack)
			{
				// This runs before the labels are set; for a licensed installation it is also what
				// fills the status grid.
				DisableControlsIfNoLicense();

				ActiveDirectoryEnableValueLabel.Text = GetBoolYesNo(Configuration.Instance.EnableActiveDirectoryIntegration);
				AuthenicateAgainstActiveDirectoryValueLabel.Text = GetBoolYesNo(Configuration.Instance.AuthenticateAgainstActiveDirectory);

				if (Configuration.Instance.AllowActiveDirectorySynchronization)
				{
					DayHoursMinutes dayHoursMinutes = new DayHoursMinutes();
					// The interval is stored in minutes. The first three entries of the returned
					// array are passed in order to ForDisplay as days, hours and minutes.
					int[] days = dayHoursMinutes.ConvertFromMinutes(Configuration.Instance.ActiveDirectorySynchronizationInterval);
					SynchronizationIntervalValueLabel.Text = dayHoursMinutes.ForDisplay(days[0],days[1],days[2]);
				}
				else
				{
					// When synchronization is off, both the interval caption and its value are
					// hidden rather than showing an empty interval.
					SynchronizationIntervalValueLabel.Visible = false;
					SynchronizationIntervalLabel.Visible = false;
				}

				AllowSynchronizationValueLabel.Text = GetBoolYesNo(Configuration.Instance.AllowActiveDirectorySynchronization);

			
			}
	
		}

		/// <summary>
		/// The valid-license branch binds the log grid. Otherwise the grid is left unbound and the
		/// note is shown. The edit, domain and synchronization buttons and the messages dialog are
		/// hidden, but BackButton stays usable.
		/// </summary>
		private void DisableControlsIfNoLicense()
		{
			if ( License.IsValidForActiveDirectoryAddOn() ) 
			{
				BindLogGrid();
			}
			else
			{
				LicenseNoteParagraph.Visible = true;
                EditButton.Visible = false;
                DomainButton.Visible = false;
				EditSynchronizationButton.Visible = false;
				SynchronizationMessagesDialog.Visible = false;
			}
		}

		private void BindLogGrid()
		{
			// Each item in the returned statuses is read as a ThreadMonitorStatus by
			// SynchronizationLogDataGrid_ItemDataBound.
			SynchronizationLogDataGrid.DataSource = ActiveDirectoryMonitor.GetSynchronizationStatuses();
			SynchronizationLogDataGrid.DataBind();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Load and click handlers are
			// attached before the page raises those events.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
			this.EditSynchronizationButton.Click += new System.EventHandler(this.EditSynchronizationButton_Click);
			this.DomainButton.Click += new System.EventHandler(this.DomainButton_Click);
			this.SynchronizationLogDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.SynchronizationLogDataGrid_ItemDataBound);
			this.SynchronizationLogDataGrid.BindData += new System.EventHandler(this.SynchronizationLogDataGrid_BindData);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}

		private void EditButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ConfigurationActiveDirectoryEdit.aspx");
		}

		private void DomainButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ActiveDirectoryDomains.aspx");
		}

		private void EditSynchronizationButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ActiveDirectorySynchronization.aspx");
		}

		private void SynchronizationLogDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Items without a data item, such as header and footer rows, are skipped.
			if (e.Item.DataItem != null)
			{
				Zendedex.Foundation.WebControls.Label messageDateLabel = e.Item.FindControl("MessageDateLabel") as Zendedex.Foundation.WebControls.Label;
				Zendedex.Foundation.WebControls.Label statusMessageLabel = e.Item.FindControl("StatusMessageLabel") as Zendedex.Foundation.WebControls.Label;
				ThreadMonitorStatus threadMonitorStatus = e.Item.DataItem as ThreadMonitorStatus;

				// StatusDateTime is formatted with the default ToString of the current culture.
				messageDateLabel.Text = threadMonitorStatus.StatusDateTime.ToString();
				statusMessageLabel.Text = threadMonitorStatus.StatusMessage.ToString();
			}
		}

		private void SynchronizationLogDataGrid_BindData(object sender, System.EventArgs e)
		{
			// The grid's data source is not kept between requests, so the statuses are fetched
			// again whenever the grid asks for data.
			BindLogGrid();
		}

	}
}
