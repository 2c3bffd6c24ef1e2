/*
 * Lets an administrator download one task's export as a CSV file. The page wires Page_Load in
 * OnInit, checks the caller is an administrator, and sets CSV download headers. It then finds the
 * task named by the "identifier" query string and has Exporter write straight into the response.
 */
using System;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Export;
using Zendedex.ihawu.Business.TaskManagement;
using static Zendedex.ihawu.Business.Data;

namespace Zendedex.ihawu.Web
{
    public class AdminExportDump : PageBase
    {
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            Zendedex.ihawu.Business.User.ValidateAdministrator();

            // Clearing first discards any buffered output, so the CSV is the only body sent.
            // Response.End then stops the rest of the page pipeline from adding markup.
            Response.Clear();
            Response.AddHeader("Content-Disposition", "attachment; filename=export.csv");
            Response.ContentType = "text/csv";
            Exporter exporter = new Exporter();

            string identifier = Request.QueryString["identifier"];
            Task task = ServiceLocator.TaskManager.Get(identifier);
            exporter.Export(task, Response.Output);
            Response.End();
        }
    }
}
