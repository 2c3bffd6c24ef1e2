/*
 * Installer step that tests whether the application can write to its directory, using either the
 * process's own Windows account or one the user types in. On the first request it records upgrade
 * mode in the shared progress cache, adjusts the page for the license, then runs the test. The
 * test stores Success in session state. On success it keeps the credentials and, for a custom
 * account, copies them into the progress cache for impersonation. PreRender shows the running
 * account and ties the credentials panel to its radio button.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Principal;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.installerusercontrols
{
    public class PrerequisiteWriteAccess : InstallStepUserControl
    {
        protected Zendedex.Foundation.WebControls.TextBox NTUserNameTextBox;
        protected Zendedex.Foundation.WebControls.TextBox NTPasswordTextBox;
        protected Zendedex.Foundation.WebControls.BusinessValidator PrerequisitesBusinessValidator;
        protected System.Web.UI.WebControls.Literal DiskAccessLiteral;
        protected System.Web.UI.WebControls.Panel GetWritableDiskPermissionsPanel;
        protected System.Web.UI.WebControls.Panel CustomCredentialsPanel;
        protected System.Web.UI.WebControls.Literal DiskAccessUser;
        protected System.Web.UI.WebControls.RadioButton CustomAccountRadioButton;
        protected System.Web.UI.WebControls.RadioButton ASPNETAccountRadioButton;
        protected System.Web.UI.HtmlControls.HtmlGenericControl LicenseNoteParagraph;
        protected System.Web.UI.HtmlControls.HtmlGenericControl BackupParagraph;
        protected System.Web.UI.WebControls.PlaceHolder StartUpgradePlaceHolder;

        public string NTUsername
        {
            // Convert.ToString turns a missing view-state entry into an empty string, and the
            // other string properties here work the same way.
            get { return Convert.ToString(ViewState["NTUserName"]); }
            set { ViewState["NTUserName"] = value; }
        }

        /// <summary>Kept on the server: view state travels to the browser.</summary>
        public string NTPassword
        {
            get { return Convert.ToString(Session["NTPassword"]); }
            set { Session["NTPassword"] = value; }
        }

        public string SqlLocation
        {
            get { return Convert.ToString(ViewState["SqlLocation"]); }
            set { ViewState["SqlLocation"] = value; }
        }

        public string SqlDatabase
        {
            get { return Convert.ToString(ViewState["SqlDatabase"]); }
            set { ViewState["SqlDatabase"] = value; }
        }

        public string SqlUsername
        {
            get { return Convert.ToString(ViewState["SqlUsername"]); }
            set { ViewState["SqlUsername"] = value; }
        }

        public string SqlPassword
        {
            get { return Convert.ToString(ViewState["SqlPassword"]); }
            set { ViewState["SqlPassword"] = value; }
        }
        
        #region Events

        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // An existing installation makes this run an upgrade, and that flag is recorded in
                // the shared progress cache.
                bool isUpgrade = Global.IsInstalled();
                InstallProgress.Updating = isUpgrade;
                BackupParagraph.Visible = false;
				if (isUpgrade)
				{
					BackupParagraph.Visible = true;
					//Check for license dependent features
					try
					{
						// If the license check throws, the exception is ignored and the page stays
						// as for a valid upgrade, with the backup note shown and the buttons
						// enabled.
						if (!License.IsValidForSupport())
						{
							BackupParagraph.Visible = false;
							LicenseNoteParagraph.Visible = true;
							// Starting from the Page disables every Button on the whole page, not
							// only those in this control.
							this.SetButtonsToReadOnly(this.Page);
							StartUpgradePlaceHolder.Visible = false;
							// Makes ShowTitle return false, which hides this step's title.
							showTitle = false;
						}

					}
					catch (Exception) { }
				}
                // The test runs only on the first request, not on postbacks handled here.
                this.TestSuccess();   
            }
        }

		/// <summary>
		/// Walks the control tree depth first. Only Button and its subclasses are disabled, so
		/// LinkButton or ImageButton controls stay enabled.
		/// </summary>
		private void SetButtonsToReadOnly(System.Web.UI.Control control)
		{
			if (control is System.Web.UI.WebControls.Button)
			{
				((System.Web.UI.WebControls.Button)control).Enabled = false;
			}
			foreach (System.Web.UI.Control child in control.Controls)
			{
				SetButtonsToReadOnly(child);
			}
		}

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load and PreRender handlers are
            // attached before those events fire.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Load += new System.EventHandler(Page_Load);
            this.PreRender += new System.EventHandler(this.Prerequisites_PreRender);
        }
        #endregion

        #endregion
        #region Private methods

        /// <summary>
        /// Test and set success/failure on installation control
        /// </summary>
        public override void TestSuccess()
        {
            // Reset first, so that any exception, which is swallowed below, leaves the step
            // failed.
            Success = false;
            string username = NTUserNameTextBox.Text;
            string password = NTPasswordTextBox.Text;
            try
            {
                InstallProgress.RuntimeUsername = GetCurrentRuntimeUsername();

                // During Page_Load this request's PreRender has not yet updated the panel's
                // visibility, so it still reflects the markup or the previous render.
                if (UseCustomCredentials())
                {
                    Upgrader.LogonAsUser(username, password);
                }
                CheckUserDiskAccess();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Logout runs whenever the same condition holds, even when LogonAsUser threw.
                if (UseCustomCredentials())
                {
                    Upgrader.Logout();
                }
            }
            if (Success)
            {
                DiskAccessLiteral.Text = "<font color=\"#009900\"><b>Successful.</b></font>";
            }
            else
            {
                DiskAccessLiteral.Text = "<font color=\"#990000\"><b>Access Denied.</b></font>";
            }
        }

        private bool UseCustomCredentials()
        {
            return (CustomCredentialsPanel.Visible
                && NTUserNameTextBox.Text.Length > 0);
        }

        private void CheckUserDiskAccess()
        {
            Success = false;
            // Success is set to true only here. The stored credentials are whatever was typed,
            // even when the process's own account is used.
            if (Upgrader.HasDirectoryWriteAccess())
            {
                Success = true;

                NTUsername = NTUserNameTextBox.Text;
                NTPassword = NTPasswordTextBox.Text;

                //Save custom account credentials for reference during upgrade
                if (CustomCredentialsPanel.Visible
                    && NTUserNameTextBox.Text.Length > 0)
                {
                    // Only a custom account is copied into the progress cache and flagged as
                    // needing impersonation.
                    InstallProgress.ImpersonationRequired = true;
                    InstallProgress.ImpersonationUserName = NTUserNameTextBox.Text;
                    InstallProgress.ImpersonationPassword = NTPasswordTextBox.Text;
                }
            }
        }

        private void Prerequisites_PreRender(object sender, System.EventArgs e)
        {
            // Shows the identity this code currently runs as, which is the account tested when no
            // custom one is given.
            DiskAccessUser.Text = GetCurrentRuntimeUsername();

            // Ties the panel's visibility to the radio button on every render, after Load has
            // already run.
            CustomCredentialsPanel.Visible = CustomAccountRadioButton.Checked;
        }

        private static string GetCurrentRuntimeUsername()
        {
            return WindowsIdentity.GetCurrent().Name.ToString();
        }

        #endregion

        public override void PreTestSuccess()
        {

        }

        /// <summary>
        /// Delegates to the base, so the value still lives in session under this type's key.
        /// </summary>
        public override bool Success
        {
            get
            {
                return base.Success;
            }
            set
            {
                base.Success = value;
            }
        }

        public override string Title
        {
            get { return "1. Write Access"; }
        }
    }
}
