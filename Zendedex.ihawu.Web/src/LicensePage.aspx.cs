/*
 * Shows one license to an administrator, read from the Licenseid query value, and offers edit,
 * delete and back. The id is stored in CurrentLicense on the first request. The edit and delete
 * handlers use it on later postbacks, when the query value is not read again.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
    public class LicensePage : LicensePageBase
    {
        protected Zendedex.Foundation.WebControls.Label LicenseNameLabel;
        protected Zendedex.Foundation.WebControls.Label LicenseKeyLabel;
        protected Zendedex.Foundation.WebControls.Label CreatedLabel;
        protected Zendedex.Foundation.WebControls.Button BackButton;
        protected Zendedex.Foundation.WebControls.Button EditButton;
        protected Zendedex.Foundation.WebControls.Button DeleteButton;
        protected MasterPage masterPage;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on every request, postbacks included, so the button handlers are covered as
            // well.
            Business.User.ValidateAdministrator();

            if (!IsPostBack)
            {
                // Convert.ToInt32 gives 0 for a missing value and throws for non-numeric text.
                int licenseID = Convert.ToInt32(Request.QueryString["Licenseid"]);
                // For 0 or a negative id the labels stay empty and CurrentLicense is not set.
                if (licenseID > 0)
                {
                    CurrentLicense = licenseID;
                    License lic = License.Load(licenseID);
                    LicenseNameLabel.Text = lic.LicenseName;
                    LicenseKeyLabel.Text = lic.LicenseKey;
                }
            }

            // Added on every request. A browser confirm that returns false cancels the delete
            // postback, and the message is placed inside a single-quoted script string.
            DeleteButton.Attributes.Add("onclick", string.Format("return confirm('{0}');", GetResourceProvider().GetMessage("ConfirmDeleteLicense")));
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
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
        }
        #endregion


        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Licenses.aspx");
        }

        private void EditButton_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("LicenseEdit.aspx?licenseid=" + CurrentLicense);
        }

        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            License l = License.Load(CurrentLicense);
            l.Delete();
            Response.Redirect("Licenses.aspx");
        }

    }
}
