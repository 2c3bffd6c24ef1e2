/*
 * Read-only audit history for the user named by the userid query string. On the first request, and
 * again whenever the grid raises BindData, all audit entries affecting that user are loaded and
 * bound. ItemDataBound fills each row's labels, turning known action codes into localized text.
 * The back button returns to that user's view page.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Zendedex.ihawu.Business;
    using Zendedex.ihawu.Web.secretusercontrols;
    using Zendedex.ihawu.Web.usercontrols;
    using Zendedex.Foundation.WebControls;
    
    
    public class ViewUserAudits : AdministrationBase
    {
        
        protected Zendedex.Foundation.WebControls.DataGrid UserAuditGrid;
        
        protected Zendedex.Foundation.WebControls.Button BackButton;
        
        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.UserAuditGrid.ItemDataBound += new DataGridItemEventHandler(this.UserAuditGrid_ItemDataBound);
            this.UserAuditGrid.BindData += new System.EventHandler(this.UserAuditGrid_BindData);
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
        }
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                BindAuditGrid();
            }
        }
        
        /// <summary>
        /// Convert.ToInt32 turns a missing parameter into 0 and throws a FormatException for
        /// non-numeric text; the value is reread on every call.
        /// </summary>
        private int GetUserId()
        {
            return Convert.ToInt32(Request.QueryString["userid"]);
        }
        
        private void BindAuditGrid()
        {
            UserAuditGrid.DataSource = AuditUser.GetAllByUserIdAffected(GetUserId());
            UserAuditGrid.DataBind();
        }
        
        private void UserAuditGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header, footer and pager items carry no DataItem and are left alone.
            if (e.Item.DataItem != null)
            {
                AuditUser auditUser = (AuditUser)e.Item.DataItem;
                Zendedex.Foundation.WebControls.Label actionLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("ActionLabel");
		    
                // Only these four codes have localized messages; any other code is shown exactly
                // as stored.
                switch (auditUser.Action)
                {
                    case "CHANGEPASSWORD": 
                        actionLabel.Text = GetResourceProvider().GetMessage("AuditChangePassword");
                        break;
                    case "EDIT":  
                        actionLabel.Text = GetResourceProvider().GetMessage("AuditEdit");
                        break;
                    case "CREATEUSER": 
                        actionLabel.Text = GetResourceProvider().GetMessage("AuditCreateUser");
                        break;
                    case "EXPORT": 
                        actionLabel.Text = GetResourceProvider().GetMessage("AuditExport");
                        break;
                    default:
                        actionLabel.Text = auditUser.Action;
                        break;
                }
	    
                Zendedex.Foundation.WebControls.Label dateRecordedLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("DateRecordedLabel");
                // Formatted with the server's current culture.
                dateRecordedLabel.Text = auditUser.DateRecorded.ToString();
	    
                Zendedex.Foundation.WebControls.Label ipLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("IpAddressLabel");
                ipLabel.Text = auditUser.IpAddress;
	    
                Zendedex.Foundation.WebControls.Label userLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("UserLabel");
                userLabel.Text = auditUser.DisplayName;
            }
        }
        
        /// <summary>
        /// Reloads from the database instead of reusing earlier results.
        /// </summary>
        private void UserAuditGrid_BindData(object sender, System.EventArgs e)
        {
            BindAuditGrid();
        }
        
        private void BackButton_Click(object sender, System.EventArgs e)
        {
            // The true argument ends the response right after the redirect.
            Response.Redirect(string.Format("~/UserView.aspx?userid={0}", GetUserId()), true);
        }
    }
}
