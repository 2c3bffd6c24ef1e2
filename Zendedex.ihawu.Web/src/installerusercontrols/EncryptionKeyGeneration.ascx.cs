/*
 * Installer step that makes sure the encryption configuration exists, holds a 256-bit key and is
 * written to encryption.config, then reports the outcome on the step. CheckComplete does the work
 * in a fixed order: load or create the key and IV, add the 256 key if needed, then save. It runs
 * from TestSuccess, PreTestSuccess and every read of Success. Each of these repeats the whole
 * sequence, including the save.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using Zendedex.ihawu.Business;
using Zendedex.Foundation;

namespace Zendedex.ihawu.Web.installerusercontrols
{
	public class EncryptionKeyGeneration : InstallStepUserControl
	{
		protected System.Web.UI.WebControls.Literal EncryptionKeyLiteral;
        protected System.Web.UI.WebControls.Literal EncryptionKeyFileLocationLiteral;
        		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}


		#region Web Form Designer generated code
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	    public override void TestSuccess()
        {
            CheckComplete();
        }

        public override void PreTestSuccess()
        {
            CheckComplete();
        }

        /// <summary>
        /// Any exception in the steps sets Success to false and shows "NO" with the message.
        /// Otherwise the literal reads "YES" and the file path is shown.
        /// </summary>
        private void CheckComplete()
        {
            try
            {
                SetInitialEncryptionKeyIfNecessary();
                Set256KeyIfNecessary();
                SaveEncryptionConfiguration();
                EncryptionKeyLiteral.Text = "YES";
                // Server.MapPath turns the application-relative name into the full disk path shown
                // to the installer.
                EncryptionKeyFileLocationLiteral.Text = Server.MapPath("~/encryption.config");
                Success = true;
            }
            catch (Exception ex)
            {
                Success = false;                               
                EncryptionKeyLiteral.Text = "NO (" + ex.Message + ")";                
            }
        }

        private void Set256KeyIfNecessary()
        {
            if (!EncryptionConfiguration.Has256Key)
            {
                EncryptionConfiguration.Add256Key();
            }
        }

        private void SetInitialEncryptionKeyIfNecessary()
        {         
            // When Load returns false, a new random IV and key are generated and a 256 key is
            // added before anything is saved.
            if (!EncryptionConfiguration.Load())
            {
                string iv, key;
                Upgrader.GenerateRandomIVAndKey(out iv, out key);
                EncryptionConfiguration.Key = key;
                EncryptionConfiguration.IV = iv;
                EncryptionConfiguration.Add256Key();
            }
        }

        private void SaveEncryptionConfiguration()
        {
            // Saving may need a different account's file rights. The finally block always logs
            // out, even when Save throws.
            try
            {
                if (InstallProgress.ImpersonationRequired)
                {
                    Upgrader.LogonAsUser(InstallProgress.ImpersonationUserName, InstallProgress.ImpersonationPassword);
                }
               
                EncryptionConfiguration.Save();
            }
            finally
            {
                if (InstallProgress.ImpersonationRequired)
                {
                    Upgrader.Logout();
                }
            }
        }

        public override bool Success
        {
            get
            {
                // Reading Success re-runs the check first, so the value returned comes from a
                // fresh run.
                CheckComplete();
                return base.Success;
            }
            set
            {
                base.Success = value;
            }
        }
	    public override string Title
		{
			get
			{
                return "2. Encryption Key";
			}
		}

	}
}
