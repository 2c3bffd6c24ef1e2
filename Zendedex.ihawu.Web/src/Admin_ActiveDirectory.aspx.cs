/*
 * Lists the Active Directory domains of the current configuration in a grid. Each row gets an edit
 * link, an enabled flag and, for enabled domains only, the result of a ping. The grid is filled on
 * first load and again whenever its BindData event fires, and the ItemDataBound handler fills each
 * row. A notice is shown when Active Directory authentication is off, and the two buttons redirect
 * away.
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
	public class ActiveDirectoryDomains : AdministrationBase
	{
		protected MasterPage masterPage;
		protected Button BackButton;
		protected Button CreateNewButton;
		protected DataGrid DomainsDataGrid;
		protected System.Web.UI.HtmlControls.HtmlGenericControl ActiveDirectoryIntegrationIsOff;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			this.CreateNewButton.Click += new System.EventHandler(this.CreateNewButton_Click);
			this.DomainsDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DomainsDataGrid_ItemDataBound);
			this.DomainsDataGrid.BindData += new EventHandler(DomainsDataGrid_BindData);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BindDomainDataGrid();

				if (!Configuration.Instance.AuthenticateAgainstActiveDirectory)
				{
					ActiveDirectoryIntegrationIsOff.Visible = true;
				}
			}
		}

		private void BindDomainDataGrid()
		{
			DomainsDataGrid.DataSource = Domain.GetAll(Configuration.Instance.Id);
			DomainsDataGrid.DataBind();
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ConfigurationActiveDirectory.aspx", true);
		}

		/// <summary>
		/// Runs once for each grid item, and a new PingProvider is made each time. Header and
		/// footer items have a null DataItem, so the check skips them.
		/// </summary>
		private void DomainsDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			PingProvider pp = new PingProvider();

			if (e.Item.DataItem != null)
			{
				System.Web.UI.WebControls.HyperLink lnk = e.Item.FindControl("DomainHyperLink") as System.Web.UI.WebControls.HyperLink;
				Label enabledLabel = e.Item.FindControl("EnabledLabel") as Label;
				Label onlineLabel = e.Item.FindControl("OnlineLabel") as Label;

				Domain domain = e.Item.DataItem as Domain;

				lnk.NavigateUrl = string.Format("~/ActiveDirectoryDomain.aspx?domainid={0}", domain.DomainId);
				lnk.Text = domain.DomainName;
				enabledLabel.Text = GetBoolYesNo(domain.Active);

				// Only active domains are pinged, so a disabled domain costs no network call and
				// shows the "Disabled" message instead of yes or no.
				if (domain.Active)
				{
					onlineLabel.Text = GetBoolYesNo(pp.Ping(domain.DomainName));
				}
				else
				{
					onlineLabel.Text = GetResourceProvider().GetMessage("Disabled");
				}
			}
		}

		private void DomainsDataGrid_BindData(object sender, EventArgs e)
		{
			BindDomainDataGrid();
		}

		private void CreateNewButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ActiveDirectoryDomain.aspx", true);
		}
	}
}
