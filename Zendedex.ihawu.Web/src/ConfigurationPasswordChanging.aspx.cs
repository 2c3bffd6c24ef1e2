/*
 * Read-only administration page that shows whether password changing is enabled and, when the
 * license allows the remote password changing add-on, a grid of password change log entries.
 * Without that license, the edit button and log dialog are hidden and a license note is shown
 * instead. Each grid row is filled in ItemDataBound from a ThreadMonitorStatus item, using its
 * date and message. The Edit and Back buttons only redirect to other pages.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Federator;
using Label = Zendedex.Foundation.WebControls.Label;
using Button = Zendedex.Foundation.WebControls.Button;
using DataGrid = Zendedex.Foundation.WebControls.DataGrid;

namespace Zendedex.ihawu.Web {
	public class ConfigurationPasswordChanging : AdministrationBase {
		protected Label EnablePasswordChangingValueLabel;
		protected Button BackButton, EditButton;
		protected DataGrid PasswordChangeLogDataGrid;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog PasswordChangingLogDialog;
		protected HtmlGenericControl LicenseNoteParagraph;

		#region Page_Load, OnInit & InitializeComponent
		private void Page_Load(object sender, EventArgs e) {
			// All display work happens on the first request; a postback comes only from the
			// buttons, which redirect.
			if (!Page.IsPostBack) {
				EnablePasswordChangingValueLabel.Text = GetBoolYesNo(Configuration.Instance.EnablePasswordChanging);
				// The license check decides between showing the log grid and showing the license
				// note, so the grid is never bound for an unlicensed install.
				if (License.IsValidForRemotePasswordChangingAddOn()) {
					BindLogGrid();
				} else {
					DisableControls();
				}
			}
		}

		private void DisableControls() {
			EditButton.Visible = false;
			PasswordChangingLogDialog.Visible = false;
			LicenseNoteParagraph.Visible = true;
		}

		private void BindLogGrid() {
			PasswordChangeLogDataGrid.DataSource = ExpiredSecretMonitor.GetPasswordChangeStatuses();
			PasswordChangeLogDataGrid.DataBind();
		}

		protected override void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent() {
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.PasswordChangeLogDataGrid.ItemDataBound += new DataGridItemEventHandler(PasswordChangeLogDataGrid_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void BackButton_Click(object sender, System.EventArgs e) {
			Response.Redirect("Administration.aspx");
		}

		private void EditButton_Click(object sender, System.EventArgs e) {
			Response.Redirect("ConfigurationPasswordChangingEdit.aspx");
		}

		private void PasswordChangeLogDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e) {
			// Header and footer items have no DataItem, so only data rows get their labels filled.
			if (e.Item.DataItem != null) {
				Label messageDateLabel = e.Item.FindControl("MessageDateLabel") as Label;
				Label statusMessageLabel = e.Item.FindControl("StatusMessageLabel") as Label;

				// Each data item is expected to be a ThreadMonitorStatus, since the grid is bound
				// to GetPasswordChangeStatuses.
				ThreadMonitorStatus threadMonitorStatus = e.Item.DataItem as ThreadMonitorStatus;

				// ToString on the date uses the current culture's default format.
				messageDateLabel.Text = threadMonitorStatus.StatusDateTime.ToString();
				statusMessageLabel.Text = threadMonitorStatus.StatusMessage.ToString();
			}
		}
	}
}
