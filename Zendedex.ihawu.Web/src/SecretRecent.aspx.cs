/*
 * Shows a grid of recently viewed secrets, filled once on first load from audit records. Each row
 * links to the secret's view page and loads the secret itself to show its type and creation time.
 * The back button returns home.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web
{
	public class SecretRecent : PageBase
	{
		protected ContentRegion custom_javascript;
		protected MasterPage masterPage;
		protected Button BackButton;
		protected DataGrid RecentSecretsDataGrid;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				BindRecentSecrets();
			}
		}

		private void BindRecentSecrets()
		{
			this.RecentSecretsDataGrid.DataSource = AuditSecret.GetAllRecentlyViewedSecrets();
			this.RecentSecretsDataGrid.DataBind();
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
			this.RecentSecretsDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.RecentSecretsDataGrid_ItemDataBound);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
		}
		#endregion

		private void BackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("Home.aspx", true);
		}

		/// <summary>
		/// One Secret.Load runs per row, so binding costs a lookup for every audit entry. The
		/// direct casts throw if the template lacks a control.
		/// </summary>
		private void RecentSecretsDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.DataItem != null)
			{
				AuditSecret auditSecret = (AuditSecret)e.Item.DataItem;
				HyperLink link = (HyperLink)e.Item.FindControl("SecretNameHyperlink");
				// The name is encoded because HyperLink.Text is rendered as HTML as it stands.
				link.Text = HttpUtility.HtmlEncode(auditSecret.SecretName);
				link.NavigateUrl = "SecretView.aspx?secretid=" + auditSecret.SecretId;

				Secret secret = Secret.Load(auditSecret.SecretId);
				Label typeLabel = (Label)e.Item.FindControl("SecretTypeLabel");
				typeLabel.Text = secret.SecretTypeName;

				Label createdLabel = (Label)e.Item.FindControl("CreatedLabel");
			    // ToString formats the date with the current thread culture.
			    createdLabel.Text = secret.Created.ToString();
			}
		}
	}
}
