/*
 * Lets an administrator view and change the Active Directory settings held in
 * Configuration.Instance: enabling integration, authenticating against the directory, and allowing
 * synchronization at an interval entered as days, hours and minutes. On the first request the page
 * checks the add-on license, then copies the stored values into the controls. The interval boxes
 * are shown only when synchronization is allowed. Toggling the synchronization box refills the
 * interval boxes from the stored interval and shows or hides them. Saving runs page validation and
 * ValidateTextBoxes, writes the values back, calls Configuration.Update, asks the monitor to
 * reload and returns to the summary page.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web {
	public class ConfigurationActiveDirectoryEditWebForm : AdministrationBase {

        protected System.Web.UI.HtmlControls.HtmlGenericControl LicenseNoteParagraph;
        protected Zendedex.Foundation.WebControls.Button SaveButton;
        protected Zendedex.Foundation.WebControls.Button CancelButton;
        protected Zendedex.Foundation.WebControls.CheckBox ActiveDirectoryEnableCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox AuthenicateAgainstActiveDirectoryCheckBox;
        protected Zendedex.Foundation.WebControls.TextBox SynchronizationDaysTextBox;
        protected Zendedex.Foundation.WebControls.TextBox SynchronizationHoursTextBox;
        protected Zendedex.Foundation.WebControls.TextBox SynchronizationMinutesTextBox;
        protected Zendedex.Foundation.WebControls.CheckBox AllowSynchronizationCheckBox;
        protected Zendedex.Foundation.WebControls.BusinessValidator SynchronizationDaysValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator SynchronizationHoursValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator SynchronizationMinutesValidator;
        protected MasterPage masterPage;
        protected Zendedex.Foundation.WebControls.Label SynchronizationIntervalLabel;
        protected Zendedex.Foundation.WebControls.Label SynchronizationDaysLabel;
        protected Zendedex.Foundation.WebControls.Label SynchronizationHoursLabel;
        protected Zendedex.Foundation.WebControls.Label SynchronizationMinutesLabel;

		/// <summary>
		/// Both steps run only on the first request. On postbacks the controls keep their posted
		/// values, and rebinding here would overwrite the user's edits.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {

            if (!IsPostBack) {
                this.RedirectIfNoLicense();
                this.BindConfigurationValues();
            }

        }

        /// <summary>
        /// Redirect with endResponse true ends the request here, so an unlicensed request never
        /// reaches the binding step in Page_Load.
        /// </summary>
        private void RedirectIfNoLicense() {
            if (!Zendedex.ihawu.Business.License.IsValidForActiveDirectoryAddOn()) {
                Response.Redirect("noaccess.aspx", true);
            }
        }

        /// <summary>
        /// The sync check box is filled first because the branch below reads it back to decide
        /// whether the interval boxes get values and are shown.
        /// </summary>
        private void BindConfigurationValues() {
            this.ActiveDirectoryEnableCheckBox.Checked = Configuration.Instance.EnableActiveDirectoryIntegration;
            this.AuthenicateAgainstActiveDirectoryCheckBox.Checked = Configuration.Instance.AuthenticateAgainstActiveDirectory;
            this.AllowSynchronizationCheckBox.Checked = Configuration.Instance.AllowActiveDirectorySynchronization;
            if (AllowSynchronizationCheckBox.Checked) {
                this.BindSyncronizationIntervalValues();
                this.ShowSyncronizationIntervalControls(true);
            }
            else {
                this.ShowSyncronizationIntervalControls(false);
            }
        }

        /// <summary>
        /// ConvertFromMinutes takes the stored interval, a single count of minutes, and returns an
        /// array whose indices 0, 1 and 2 fill the days, hours and minutes boxes.
        /// </summary>
        private void BindSyncronizationIntervalValues() {
            DayHoursMinutes dayHoursMinutes = new DayHoursMinutes();
            int[] DHMValues;
            DHMValues = dayHoursMinutes.ConvertFromMinutes(Configuration.Instance.ActiveDirectorySynchronizationInterval);
            this.SynchronizationDaysTextBox.Text = DHMValues[0].ToString();
            this.SynchronizationHoursTextBox.Text = DHMValues[1].ToString();
            this.SynchronizationMinutesTextBox.Text = DHMValues[2].ToString();
        }

        /// <summary>
        /// One switch for the interval's labels and text boxes, so they are shown or hidden
        /// together; the validators are not touched here.
        /// </summary>
        private void ShowSyncronizationIntervalControls(bool show) {
            this.SynchronizationIntervalLabel.Visible = show;
            this.SynchronizationDaysTextBox.Visible = show;
            this.SynchronizationHoursTextBox.Visible = show;
            this.SynchronizationMinutesTextBox.Visible = show;
            this.SynchronizationDaysLabel.Visible = show;
            this.SynchronizationHoursLabel.Visible = show;
            this.SynchronizationMinutesLabel.Visible = show;
        }

		/// <summary>
		/// InitializeComponent wires the event handlers before base.OnInit runs, so they are
		/// attached before the page's Load and postback events fire.
		/// </summary>
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            this.AllowSynchronizationCheckBox.CheckedChanged += new System.EventHandler(this.AllowSynchronizationCheckBox_CheckedChanged);

        }

        /// <summary>
        /// Returns false after failing exactly one validator. The checks run in the order all-zero
        /// interval, days, hours, minutes, so only the first problem is reported. A true return
        /// from a DaysMinutesHoursValidator method counts as an invalid value.
        /// </summary>
        private bool ValidateTextBoxes() {
            // With syncing off the interval boxes are not checked, and SaveButton_Click keeps the
            // stored interval.
            if (!this.AllowSynchronizationCheckBox.Checked) {
                return true;
            }
            // Example: boxes "", "00" and "" give "0", "00" and "0", and all three trim to empty
            // in the check below.
            String Days = CheckForBlankSpace(this.SynchronizationDaysTextBox.Text);
            String Hours = CheckForBlankSpace(this.SynchronizationHoursTextBox.Text);
            String Minutes = CheckForBlankSpace(this.SynchronizationMinutesTextBox.Text);
            // Blanks become "0", and an entry of zeros such as "00" counts as zero too.
            if (Days.TrimStart('0').Length == 0 && Hours.TrimStart('0').Length == 0 && Minutes.TrimStart('0').Length == 0) {
                // An all-zero interval is reported on the days validator, whichever boxes were
                // left blank.
                this.SynchronizationDaysValidator.Fail(GetResourceProvider().GetMessage("EmptyInterval"));
                return false;
            }
            if (DaysMinutesHoursValidator.DaysValidator(Days)) {
                this.SynchronizationDaysValidator.Fail(GetResourceProvider().GetMessage("ValidDay"));
                return false;
            }
            else if (DaysMinutesHoursValidator.HoursValidator(Hours)) {
                this.SynchronizationHoursValidator.Fail(GetResourceProvider().GetMessage("ValidHour"));
                return false;
            }
            else if (DaysMinutesHoursValidator.MinutesValidator(Minutes)) {
                this.SynchronizationMinutesValidator.Fail(GetResourceProvider().GetMessage("ValidMinute"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Page.IsValid is tested first, so ValidateTextBoxes runs only when the page's other
        /// validators pass.
        /// </summary>
        private void SaveButton_Click(object sender, System.EventArgs e) {
            if (this.Page.IsValid && this.ValidateTextBoxes()) {
                Configuration.Instance.AuthenticateAgainstActiveDirectory = this.AuthenicateAgainstActiveDirectoryCheckBox.Checked;
                Configuration.Instance.EnableActiveDirectoryIntegration = this.ActiveDirectoryEnableCheckBox.Checked;
                Configuration.Instance.AllowActiveDirectorySynchronization = this.AllowSynchronizationCheckBox.Checked;

                // Blank boxes become "0" here, as in ValidateTextBoxes. Example: days "", hours
                // "2" and minutes "30" give 0, 2 and 30 before ConvertToMinutes combines them.
                String Days = CheckForBlankSpace(this.SynchronizationDaysTextBox.Text);
                String Hours = CheckForBlankSpace(this.SynchronizationHoursTextBox.Text);
                String Minutes = CheckForBlankSpace(this.SynchronizationMinutesTextBox.Text);

                Int32 IntDays = Convert.ToInt32(Days);
                Int32 IntHours = Convert.ToInt32(Hours);
                Int32 IntMinutes = Convert.ToInt32(Minutes);

                DayHoursMinutes DayHourMinutes = new DayHoursMinutes();
                int DHMInMinutes = DayHourMinutes.ConvertToMinutes(IntDays, IntHours, IntMinutes);

                // With syncing off, the stored interval stays unchanged, so re-enabling syncing
                // later shows the earlier interval.
                if (this.AllowSynchronizationCheckBox.Checked)
                    Configuration.Instance.ActiveDirectorySynchronizationInterval = DHMInMinutes;

                // Update runs after every property is set and before the monitor reload.
                Configuration.Update();
                Business.ActiveDirectorySynchronization.ActiveDirectoryMonitor.ReloadConfiguration();

                // The redirect happens only on success; if a check fails, the page re-renders with
                // the validator messages.
                Response.Redirect("ConfigurationActiveDirectory.aspx");
            }
        }

        private void CancelButton_Click(object sender, System.EventArgs e) {
            Response.Redirect("ConfigurationActiveDirectory.aspx");
        }

        /// <summary>
        /// Only the exact empty string becomes "0"; text made of spaces is returned unchanged.
        /// </summary>
        private string CheckForBlankSpace(String text) {
            if (text == "")
                return "0";
            return text;
        }


        /// <summary>
        /// Turning syncing on refills the boxes from the stored interval, replacing whatever they
        /// held; turning it off only hides them.
        /// </summary>
        private void AllowSynchronizationCheckBox_CheckedChanged(object sender, System.EventArgs e) {
            if (AllowSynchronizationCheckBox.Checked) {
                this.BindSyncronizationIntervalValues();
                this.ShowSyncronizationIntervalControls(true);
            }
            else {
                this.ShowSyncronizationIntervalControls(false);
            }
        }

    }
}
