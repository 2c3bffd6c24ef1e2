/*
 * Lets an administrator start a data export after re-entering their password, and lists earlier
 * exports from the audit log. The audit grid is bound on every load and again whenever the grid
 * raises BindData, each time from the audit entries with action EXPORT. A successful export click
 * writes an audit entry with the notes, creates a task and shows its progress. It also registers
 * onload script that opens the dump page for that task in a new window.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using eWorld.UI;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Export;
using Zendedex.Foundation.WebControls;
using DataGrid=Zendedex.Foundation.WebControls.DataGrid;
using TextBox=Zendedex.Foundation.WebControls.TextBox;
using Zendedex.ihawu.Business.TaskManagement;

namespace Zendedex.ihawu.Web
{
	public class AdminExport : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button ExportButton;

		protected Zendedex.ihawu.Web.customcontrols.NewDialog DescriptionDialog;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog AuditLogDialog;
		protected Zendedex.Foundation.WebControls.BusinessValidator CorrectPasswordValidator;
		protected Zendedex.Foundation.WebControls.TextBox PasswordTextBox;
		protected Zendedex.Foundation.WebControls.TextBox NotesTextBox;
		protected Zendedex.Foundation.WebControls.DataGrid ExportAuditDataGrid;
		

		#region Override

		protected override void OnInit(EventArgs e)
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
			this.Load +=	new EventHandler(Page_Load);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
			this.ExportAuditDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.ExportAuditDataGrid_ItemDataBound);
			this.ExportAuditDataGrid.BindData += new System.EventHandler(this.ExportAuditDataGrid_BindData);

		}
		#endregion

		private void BackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}
		private void Page_Load(object sender, EventArgs e)
		{

			// Binds on postbacks too, so the grid is filled before any click handler on the same
			// request runs.
			BindAuditLog();
		}

		private void BindAuditLog()
		{
			this.ExportAuditDataGrid.DataSource = AuditUser.GetAllByAction("EXPORT");
			this.ExportAuditDataGrid.DataBind();
		}
		
		private void ExportButton_Click(object sender, EventArgs e)
		{
			// Stops when any page validator failed, so the password check below runs only after
			// these pass.
			if(!Page.IsValid) return;
			
			// check password
			CheckPasswordHashProvider provider = new CheckPasswordHashProvider();
			if (!provider.CheckPassword(Zendedex.ihawu.Business.User.GetCurrentUser(), this.PasswordTextBox.Text))
			{
				this.CorrectPasswordValidator.Fail(GetResourceProvider().GetMessage("CurrentPasswordIncorrect"));
				return;
			}
			
			// The audit entry is written before the task exists, so it receives only the notes,
			// not the task identifier.
			Exporter.CreateAudit(this.NotesTextBox.Text);
			
			Task task = ServiceLocator.TaskManager.NewTask();
			
			ShowTaskProgress(task, "Exporting", "AdminExport.aspx");
			
			// Passes the task identifier to the dump page. The script is added to the page's
			// onload handling, so the window opens after this response loads in the browser.
			string script = String.Format("window.open('AdminExportDump.aspx?identifier={0}');", task.Identifier);
			
			ClientScriptBlocks["export"] = AddToOnloadJavascript(script);
			
		}

		private void ExportAuditDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have no data item, so only rows bound to an audit entry are
			// filled.
			if (e.Item.DataItem != null)
			{
				
				Zendedex.ihawu.Business.AuditUser auditUser = e.Item.DataItem as Zendedex.ihawu.Business.AuditUser;

				Zendedex.Foundation.WebControls.Label DateRecordedLabel = e.Item.FindControl("DateRecordedLabel") as Zendedex.Foundation.WebControls.Label;
				Zendedex.Foundation.WebControls.Label UserLabel = e.Item.FindControl("UserLabel") as Zendedex.Foundation.WebControls.Label;
				Zendedex.Foundation.WebControls.Label IpAddressLabel = e.Item.FindControl("IpAddressLabel") as Zendedex.Foundation.WebControls.Label;
				Zendedex.Foundation.WebControls.Label NotesLabel = e.Item.FindControl("NotesLabel") as Zendedex.Foundation.WebControls.Label;

				DateRecordedLabel.Text = auditUser.DateRecorded.ToString();
				UserLabel.Text = auditUser.DisplayName;
				IpAddressLabel.Text = auditUser.IpAddress;
				NotesLabel.Text = auditUser.Notes;
			}
		}

		private void ExportAuditDataGrid_BindData(object sender, System.EventArgs e)
		{
			BindAuditLog();
		}
		
	}



}
