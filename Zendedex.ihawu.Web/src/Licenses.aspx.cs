/*
 * Administration page that lists every license with its key, name, description and a link to its
 * detail page, plus buttons to create a license or return to administration. On first load it
 * shows one of two message placeholders, depending on whether provisioning is enabled, and binds
 * License.GetAll to the grid. Later rebinds come through the grid's BindData event. Each row is
 * filled in LicenseListDataGrid_ItemDataBound, which flags licenses that fail IsLicenseValid.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.customcontrols;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	///		Summary description for Licenses.
	/// </summary>
	public class Licenses : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.DataGrid LicenseListDataGrid;
		protected Zendedex.Foundation.WebControls.Button CreateNewLicenseButton;
		protected MasterPage masterPage;
		protected NewDialog NewDialog1;
		protected Zendedex.Foundation.WebControls.Button AdminButton;
        protected Zendedex.Foundation.WebControls.PlaceHolder ProvisionedPlaceHolder;
        protected Zendedex.Foundation.WebControls.PlaceHolder SupportLicensesPlaceHolder;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // Equivalent to !IsPostBack, so the binding runs only on the first request.
            if (!IsPostBack == true)
            {
                BindMessages();
                BindLicensesGrid();
            }
		}

        private void BindMessages()
        {
            bool isProvisioned = ServiceLocator.ProvisioningProvider.IsProvisioningEnabled();

            // Exactly one of the two placeholders is visible: the provisioned message when
            // provisioning is enabled, the support-licenses message otherwise.
            ProvisionedPlaceHolder.Visible = isProvisioned;
            SupportLicensesPlaceHolder.Visible = !isProvisioned;
        }

		private void BindLicensesGrid()
		{
			LicenseListDataGrid.DataSource = License.GetAll();
			LicenseListDataGrid.DataBind();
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
			this.LicenseListDataGrid.BindData += new EventHandler(LicenseListDataGrid_BindData);
			this.LicenseListDataGrid.ItemDataBound += new DataGridItemEventHandler(LicenseListDataGrid_ItemDataBound);
			this.AdminButton.Click += new EventHandler(AdminButton_Click);
			this.CreateNewLicenseButton.Click += new System.EventHandler(this.CreateNewLicenseButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void LicenseListDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.DataItem != null)
			{
				Zendedex.Foundation.WebControls.Label licenseKeyLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("LicenseKeyLabel");
				Zendedex.Foundation.WebControls.Label nameLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("NameLabel");
				Zendedex.Foundation.WebControls.Label descriptionLabel = (Zendedex.Foundation.WebControls.Label)e.Item.FindControl("DescriptionLabel");
                Zendedex.Foundation.WebControls.HyperLink itemHyperLink = (Zendedex.Foundation.WebControls.HyperLink)e.Item.FindControl("ItemHyperLink");

				Zendedex.ihawu.Business.License theLicense = (Zendedex.ihawu.Business.License)e.Item.DataItem;

				licenseKeyLabel.Text = theLicense.LicenseKey;
                // An invalid license keeps its name but gains a red "(Invalid license)" note on a
                // new line, written as HTML into the label text.
                if (!theLicense.IsLicenseValid())
                {
                    nameLabel.Text = string.Format("{0} <br/><font color=\"Red\">(Invalid license)</font>", theLicense.LicenseName);                    
                }
                else
                {
                    nameLabel.Text = theLicense.LicenseName;
                }

				descriptionLabel.Text = theLicense.Description;
                // The row link carries the license Id so that License.aspx can load that license.
                itemHyperLink.NavigateUrl = string.Format("License.aspx?licenseid={0}", theLicense.Id);
			}
		}

		private void LicenseListDataGrid_BindData(object sender, EventArgs e)
		{
			// Page_Load binds only on the first request, so within this page this handler is the
			// only path that refills the grid on a postback.
			BindLicensesGrid();
		}

		private void CreateNewLicenseButton_Click(object sender, EventArgs e)
		{
            Response.Redirect("LicenseEdit.aspx");
		}

		private void AdminButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}
	}
}
