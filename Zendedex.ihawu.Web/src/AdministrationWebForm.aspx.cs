/*
 * Administration menu page: each link button redirects to one administration page, and Page_Load
 * hides options that do not apply. The Active Directory configuration row is hidden on every
 * request while provisioning is enabled, and the export link is hidden on the first request when
 * the database lacks bulk operation support. Handlers are wired in InitializeComponent, which
 * OnInit calls before base.OnInit so they are attached before Load is raised.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Zendedex.ihawu.Business;
    using Zendedex.ihawu.Web.customcontrols;

    public class AdministrationWebForm : AdministrationBase
    {       
        #region Web form designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {    
        PasswordChangingLinkButton.Click += new System.EventHandler(this.PasswordChangeLinkButton_Click);
        this.ConfigurationLinkButton.Click += new System.EventHandler(this.ConfigurationLinkButton_Click);
        this.SecretTypeDesignLinkButton.Click += new System.EventHandler(this.SecretTypeDesignLinkButton_Click);
        this.UsersLinkButton.Click += new System.EventHandler(this.UsersLinkButton_Click);
        this.GroupsLinkButton.Click += new System.EventHandler(this.GroupsLinkButton_Click);
        this.LicencesLinkButton.Click += new System.EventHandler(this.LicencesLinkButton_Click);
        this.ActiveDirectoryConfigurationLinkButton.Click += new System.EventHandler(this.ActiveDirectoryConfigurationLinkButton_Click);
        this.FoldersLinkButton.Click += new System.EventHandler(this.FoldersLinkButton_Click);
        this.Load += new System.EventHandler(this.Page_Load);
        this.ExportLinkButton.Click += new System.EventHandler(this.ExportLinkButton_Click);
        this.IPAddressesLinkButton.Click += new System.EventHandler(this.IPAddressesLinkButton_Click);
        }
        #endregion

        protected System.Web.UI.HtmlControls.HtmlTableRow ActiveDirectoryConfigurationTableRow;
        protected LinkButton SecretTypeDesignLinkButton;
        protected LinkButton ActiveDirectoryConfigurationLinkButton;
        protected LinkButton ConfigurationLinkButton;
        protected LinkButton UsersLinkButton;
        protected LinkButton GroupsLinkButton;
        protected LinkButton FoldersLinkButton;
        protected System.Web.UI.WebControls.LinkButton ExportLinkButton;
        protected System.Web.UI.WebControls.LinkButton IPAddressesLinkButton;
        protected Zendedex.ihawu.Web.customcontrols.NewDialog Dialog1;
        protected MasterPage masterPage;
        protected System.Web.UI.WebControls.LinkButton LicencesLinkButton;
        protected System.Web.UI.WebControls.LinkButton PasswordChangingLinkButton;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // If provisioning is enabled then do not show the active directory configuration button.
            if (ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
            {
                this.ActiveDirectoryConfigurationTableRow.Visible = false;
            }

            if (!this.Page.IsPostBack)
            {
                // Runs only on the first request; postbacks skip the capability check.
                this.HideBulkOperationsForMsAccess();
            }
        }

        /// <summary>
        /// Hides only the export link, deciding solely by
        /// DatabaseCapability.SupportsBulkOperations.
        /// </summary>
        private void HideBulkOperationsForMsAccess()
        {
            DatabaseCapability dbCapability = new DatabaseCapability();

            if (!dbCapability.SupportsBulkOperations)
            {
                this.ExportLinkButton.Visible = false;
            }
        }

        /// <summary>
        /// These targets are relative URLs resolved against this page's folder; Response.Redirect
        /// with one argument ends the current response, so nothing after it runs.
        /// </summary>
        private void SecretTypeDesignLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("SecretTypes.aspx");
        }

        private void ConfigurationLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Configuration.aspx");
        }

        private void UsersLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Users.aspx");
        }

        private void GroupsLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Groups.aspx");
        }
        
        private void LicencesLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Licenses.aspx");
        }
        
        private void ActiveDirectoryConfigurationLinkButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ConfigurationActiveDirectory.aspx");
        }

        private void FoldersLinkButton_Click(object sender, System.EventArgs e)
        {
            this.Response.Redirect("Folders.aspx");   
        }

        private void ExportLinkButton_Click(object sender, System.EventArgs e)
        {
            this.Response.Redirect("AdminExport.aspx");   
        }

        private void IPAddressesLinkButton_Click(object sender, System.EventArgs e)
        {
            this.Response.Redirect("IPAddresses.aspx");   
        }

        private void PasswordChangeLinkButton_Click(object sender, System.EventArgs e)
        {
            this.Response.Redirect("ConfigurationPasswordChanging.aspx");
        }
    }
}
