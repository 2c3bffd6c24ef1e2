/*
 * Runs a stepwise import of secrets from pasted text for the secret type given by the ImportType
 * query parameter. The text is HTML-decoded and parsed by Importer into a table, which is shown in
 * a grid whose last column holds per-row error messages. Next moves to the review panel only when
 * parsing gives at least one row and no errors; otherwise the first panel returns with the grid
 * showing the errors. Import parses the text again and starts a background thread running
 * BulkOperatorImportRunner. The current user's authentication, the web context and a progress task
 * are handed to that runner before the thread starts.
 */
using System;
using System.Data;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.BulkOperation;
using Zendedex.ihawu.Business.TaskManagement;
using Zendedex.ihawu.Web.customcontrols;
using Zendedex.ihawu.Business.Authentication;
using Zendedex.ihawu.Business.Import;
using Zendedex.ihawu.Business.WebEnvironment;

namespace Zendedex.ihawu.Web
{
	public class Import : PageBase
	{
	    private const string IMPORTTEXTAREA_BUSINESSVALIDATOR_MESSAGE = "Please enter secrets to import.";

	    #region Controls
	    protected System.Web.UI.WebControls.Panel FirstPanel;
        protected System.Web.UI.WebControls.Panel SecondPanel;
        protected System.Web.UI.WebControls.Panel ThirdPanel;
        protected HtmlTextArea ImportTextArea;
        protected Zendedex.Foundation.WebControls.Button FirstPanelNextButton;
        protected Zendedex.Foundation.WebControls.Button FirstPanelBackButton;
        protected Zendedex.Foundation.WebControls.Button SecondPanelImportButton;
        protected Zendedex.Foundation.WebControls.Button SecondPanelBackButton;
        protected Zendedex.Foundation.WebControls.Button ThirdPanelContinueButton;
        protected MasterPage masterPage;
        protected System.Web.UI.WebControls.Label InstructionLabel;
        protected BusinessValidator ImportTextAreaBusinessValidator;
        protected Zendedex.Foundation.WebControls.DataGrid ImportDataGrid;
        protected NewDialog ImportDialog;
	    #endregion

	    private void Page_Load(object sender, System.EventArgs e)
		{
		    if (!this.IsPostBack)
			{
				// The first request starts at the entry step.
				DisplayPanel(PanelToDisplay.First);			
			}
		}

        #region Paneling stuff

        enum PanelToDisplay
        {
            First, Second, Error, Third
        }

        /// <summary>
        /// Everything is hidden and the text area re-enabled first, so each step starts from the
        /// same state. Third has no case, so passing it leaves all panels, the grid and the text
        /// area hidden.
        /// </summary>
        private void DisplayPanel(PanelToDisplay panel)
        {
            FirstPanel.Visible = false;
            SecondPanel.Visible = false;
            ThirdPanel.Visible = false;
            ImportDataGrid.Visible = false;
            ImportTextArea.Visible = false;
            ImportTextArea.Disabled = false;

            switch (panel)
            {
                case PanelToDisplay.First:
                    FirstPanel.Visible = true;
                    ImportTextArea.Visible = true;
                    InstructionLabel.Text = string.Format(GetResourceProvider().GetMessage("ImportStep1Instructions"), HttpUtility.HtmlEncode(Importer.GetColumns(SecretImportType)));
                    break;

                case PanelToDisplay.Second:
                    SecondPanel.Visible = true;
                    // In review the pasted text is shown but disabled, so it cannot be edited.
                    ImportTextArea.Disabled = true;
                    InstructionLabel.Text = GetResourceProvider().GetMessage("ImportStep2Instructions");
                    ImportDataGrid.Visible = true;
                    ImportTextArea.Visible = true;
                break;

                // Error reuses the first panel, so the text stays editable while the grid shows
                // the per-row errors.
                case PanelToDisplay.Error:
                    FirstPanel.Visible = true;
                    InstructionLabel.Text = string.Format(GetResourceProvider().GetMessage("ImportStep1Instructions"), HttpUtility.HtmlEncode(Importer.GetColumns(SecretImportType)));
                    ImportDataGrid.Visible = true;
                    ImportTextArea.Visible = true;
                break;
            }
        }

        protected int SecretImportType
        {
            get
            {
                // A missing ImportType gives 0, because Convert.ToInt32 returns 0 for a null
                // string; a non-numeric value throws.
                return Convert.ToInt32(Request.QueryString["ImportType"]);
            }
        }
        #endregion

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
            this.FirstPanelBackButton.Click += new EventHandler(FirstPanelBackButton_Click);
            this.FirstPanelNextButton.Click += new EventHandler(FirstPanelNextButton_Click);
            this.SecondPanelBackButton.Click += new EventHandler(SecondPanelBackButton_Click);
            this.SecondPanelImportButton.Click += new EventHandler(ImportButton_Click);
            this.ThirdPanelContinueButton.Click += new EventHandler(ThirdPanelContinueButton_Click);
            this.ImportDataGrid.ItemDataBound += new DataGridItemEventHandler(ImportDataGrid_ItemDataBound);
            this.Load += new System.EventHandler(this.Page_Load);
        }
		
        private void FirstPanelBackButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("MyProfile.aspx");
        }

        private void FirstPanelNextButton_Click(object sender, System.EventArgs e)
        {
            // Whitespace-only input is rejected before any parsing.
            if (ImportTextArea.Value.Trim() == "")
            {
                ImportTextAreaBusinessValidator.Fail(GetResourceProvider().GetMessage("ImportRequireSecrets"));
                return;
            }


            // The grid is bound whether or not parsing succeeds, so the Error step can show the
            // failing rows.
            bool successfulImport = ParseAndBindImportData();

            if (successfulImport)
            {
                DisplayPanel(PanelToDisplay.Second);
            }
            else
            {
                 DisplayPanel(PanelToDisplay.Error);
                 ImportTextAreaBusinessValidator.Fail(GetResourceProvider().GetMessage("ImportErrorInstructions"));
            }
        }

        private bool ParseAndBindImportData()
        {
            Importer importer = new Importer();
            DataTable importTable = ParseTextArea(importer);

            ImportDataGrid.Visible = true;
            SetHtmlEncodedColumnHeaders(importTable);
            ImportDataGrid.DataSource = importTable;
            ImportDataGrid.AutoGenerateColumns = true;
            ImportDataGrid.DataBind();

            // Success needs at least one row and no errors. For example, text that parses to zero
            // rows without errors still counts as a failure.
            return !importer.HasErrors(importTable) && importTable.Rows.Count > 0;
        }

        private static void SetHtmlEncodedColumnHeaders(DataTable table)
        {
            // Since user entries are HTML encoded, set the headers to the same thing so the column names match.
            foreach (DataColumn dataColumn in table.Columns)
            {
                // For example, a column named a<b becomes a&lt;b.
                dataColumn.ColumnName = HttpUtility.HtmlEncode(dataColumn.ColumnName);
            }
        }

        private void ImportButton_Click(object sender, System.EventArgs e)
        {
            Task task = ServiceLocator.TaskManager.NewTask();

            BulkOperatorImportRunner runner = new BulkOperatorImportRunner();
            runner.Task = task;
  
            Importer importer = new Importer();
            // The text is parsed again on this postback rather than reusing the table built by
            // Next.
            DataTable importTable = ParseTextArea(importer);

            // If errors are found here, nothing is started and no message is shown.
            if (!importer.HasErrors(importTable))
            {
                // The row count becomes the task total that the progress display measures against.
                task.TotalItems = importTable.Rows.Count;

                Thread bulkImportThread = new Thread(runner.RunImport);

                // This must happen before Start, so the new thread runs with the current user's
                // authentication and web context.
                SaveWebContextAndAuthenticationForNewThreadToExecuteCorrectly(bulkImportThread);

                // The table and type are set before Start, so RunImport has them when the thread
                // begins.
                runner.BulkOperationTable = importTable;
                runner.SecretType = SecretImportType;

                ((PageBase)this.Page).ShowTaskProgress(task, "Importing Secrets", "Home.aspx");
                // The request does not wait for the thread; progress is followed through the task
                // shown above, with Home.aspx as the destination.
                bulkImportThread.Start();
            }
        }

        private static void SaveWebContextAndAuthenticationForNewThreadToExecuteCorrectly(Thread thread)
        {
            ((ThreadContextAuthenticationProvider)ServiceLocator.Authentication).SetThreadAuthentication(thread, Business.User.GetCurrentUser());
            ThreadContext.SetWebContext(thread, ThreadContext.GetWebContext());
        }

        private DataTable ParseTextArea(Importer importer)
        {
            // Decoding before parsing lets values reach Importer as typed. Grid cells are encoded
            // again during binding in HtmlEncodeCellText.
            string preParsingHtmlDecodedText = HttpUtility.HtmlDecode(ImportTextArea.Value);
            return importer.Parse(preParsingHtmlDecodedText, SecretImportType);
        }

        private void ThirdPanelContinueButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Home.aspx", true);
        }

        private void SecondPanelBackButton_Click(object sender, System.EventArgs e)
        {
            DisplayPanel(PanelToDisplay.Error);
        }

        private void ImportDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                // Styling runs before encoding, so an empty error cell is already "" and not the
                // "&nbsp;" placeholder when it is encoded.
                SetStyleOnErrorCell(e);
                HtmlEncodeCellText(e.Item.Cells);
            }
        }

        private static void SetStyleOnErrorCell(DataGridItemEventArgs e)
        {
            // get last / error cell
            int lastIndex = e.Item.Cells.Count - 1;
            // The last cell is the error column of the parsed table.
            TableCell tableCellErrorMessage = e.Item.Cells[lastIndex];

            // Color error cell
            tableCellErrorMessage.ForeColor = System.Drawing.Color.Red;
            tableCellErrorMessage.Font.Bold = true;

            // replace "&nbsp;" with empty.
            if (tableCellErrorMessage.Text == "&nbsp;")
            {
                // DataGrid renders empty cells as "&nbsp;". Clearing it keeps the error cell truly
                // empty.
                tableCellErrorMessage.Text = "";
            }
        }

        private void HtmlEncodeCellText(TableCellCollection cells)
        {
            foreach (TableCell cell in cells)
            {
                // The placeholder is skipped so it is not encoded into the visible text
                // "&amp;nbsp;".
                if (cell.Text != "&nbsp;")
                    cell.Text = HttpUtility.HtmlEncode(cell.Text);
            }
        }
	}
}
