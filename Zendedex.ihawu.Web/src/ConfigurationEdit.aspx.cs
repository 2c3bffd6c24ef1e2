/*
 * Loads the shared Business.Configuration.Instance settings into the form on the first request,
 * lets an administrator edit them, and writes them back on save. Page_Load fills the controls only
 * when the request is not a postback, so values typed by the user survive postbacks. The checkbox
 * handlers show or hide the related panels and rows between postbacks. SaveButton_Click validates
 * in stages and returns at the first failure, leaving the failing validator's message on the page.
 * When every stage passes, it assigns the settings, calls Business.Configuration.Update and
 * redirects to Configuration.aspx. Rows for settings that provisioning manages are hidden on every
 * request while provisioning is enabled.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Zendedex.ihawu.Web
{
    public class ConfigurationEdit : AdministrationBase
    {
        protected Zendedex.Foundation.WebControls.FieldLabel AllowRememberMeFieldLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel AllowAutoCompleteFieldLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel MaximumLoginFailuresFieldLabel;
        protected Zendedex.Foundation.WebControls.CheckBox AllowRememberMeCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox AllowAutoCompleteCheckBox;
        protected Zendedex.Foundation.WebControls.TextBox MaxLoginFailuresTextBox;
        protected Zendedex.Foundation.WebControls.FieldLabel SmtpServerFieldLabel;
        protected Zendedex.Foundation.WebControls.TextBox SmtpServerTextBox;
        protected Zendedex.Foundation.WebControls.TextBox FromEmailAddressTextBox;
        protected Zendedex.Foundation.WebControls.Button SaveButton;
        protected Zendedex.Foundation.WebControls.Button CancelButton;
        protected Zendedex.Foundation.WebControls.BusinessValidator MaxLoginFailureTextBoxValidator;
        protected Zendedex.Foundation.WebControls.NumberValidator MaxLoginFailureNumberValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator TimeoutMinutesValidator;
        protected MasterPage masterPage;
        protected Zendedex.Foundation.WebControls.FieldLabel AllowRemberMeTimeOutLabel;
        protected Zendedex.Foundation.WebControls.CheckBox AllowRememberMeMinutesCheckBox;
        protected Zendedex.Foundation.WebControls.TextBox FromDaysTextBox;
        protected Zendedex.Foundation.WebControls.TextBox FromHoursTextBox;
        protected Zendedex.Foundation.WebControls.TextBox FromMinutesTextBox;
        protected Zendedex.Foundation.WebControls.Label FromDaysLabel;
        protected Zendedex.Foundation.WebControls.Label FromHoursLabel;
        protected Zendedex.Foundation.WebControls.Label FromMinutesLabel;
        protected Zendedex.Foundation.WebControls.BusinessValidator FromDaysValidator;
        protected Zendedex.Foundation.WebControls.BusinessValidator FromHoursValidator;
        protected Zendedex.Foundation.WebControls.Label SmtpServerNotesLabel;
        protected Zendedex.Foundation.WebControls.FieldLabel FromEmailAddressFieldLabel;
        protected Zendedex.Foundation.WebControls.Label FromEmailAddressNotesLabel;
        protected Zendedex.Foundation.WebControls.BusinessValidator FromMinuteValidator;
        protected customcontrols.NewDialog Dialog1;
        protected Zendedex.Foundation.WebControls.BusinessValidator FromMinutesValidator;
        protected System.Web.UI.WebControls.Panel RememberMeTimeOutDaysHoursMinutesPanel;
        protected System.Web.UI.WebControls.Panel AllowRememberMeDayHoursMinutesPanel;
        protected Zendedex.Foundation.WebControls.CheckBox AllowSoftwareUpdateCheckbox;
        protected Zendedex.Foundation.WebControls.CheckBox AllowToolbarWebServiceCheckbox;
        protected Zendedex.Foundation.WebControls.Label AllowSoftwareUpdateChecksLabel;
        protected Zendedex.Foundation.WebControls.CheckBox RequireSymbolsCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox RequireLowercaseCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox RequireUppercaseCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox RequireNumbersCheckBox;
        protected Zendedex.Foundation.WebControls.CheckBox RequireMinLengthCheckBox;
        protected Zendedex.Foundation.WebControls.TextBox MinLengthTextBox;
        protected Zendedex.Foundation.WebControls.Label MinLengthLabel;
        protected Zendedex.Foundation.WebControls.RegularExpressionValidator MinLengthValidator;
        protected System.Web.UI.HtmlControls.HtmlTableRow AllowAutoCompleteTableRow;
        protected System.Web.UI.HtmlControls.HtmlTableRow AllowRememberMeTableRow;
        protected System.Web.UI.HtmlControls.HtmlTableRow SmtpServerTableRow;
        protected System.Web.UI.HtmlControls.HtmlTableRow FromEmailAddressTableRow;
        protected System.Web.UI.HtmlControls.HtmlTableRow AllowSoftwareUpdateChecksTableRow;
        protected System.Web.UI.HtmlControls.HtmlTableRow AllowToolbarWebServiceTableRow;
        protected System.Web.UI.HtmlControls.HtmlTableRow ConfigurableInMinutesTableRow;
        protected Zendedex.Foundation.WebControls.CheckBox AllowLogoutTimeoutCheckBox;
        protected Zendedex.Foundation.WebControls.TextBox TimeoutMinutesTextBox;
        protected Zendedex.Foundation.WebControls.CheckBox ForceHttpsCheckBox;
        protected System.Web.UI.WebControls.Literal ForceHttpsMessageLiteral;
        protected System.Web.UI.HtmlControls.HtmlTableRow ForceHttpsTableRow;
        protected Zendedex.Foundation.WebControls.CheckBox ForcePasswordMaskingCheckBox;

        public int getTotalMinutesValues = 12;
        /// <summary>
        /// Subscribed to Load in InitializeComponent. Controls are filled from stored values only
        /// on the first GET, because refilling them on a postback would overwrite what the user
        /// typed before SaveButton_Click reads it.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                AllowRememberMeCheckBox.Checked = Business.Configuration.Instance.AllowRememberMe;
                AllowAutoCompleteCheckBox.Checked = Business.Configuration.Instance.AllowAutoComplete;
                AllowSoftwareUpdateCheckbox.Checked = Business.Configuration.Instance.AllowSoftwareUpdateChecks;

                MaxLoginFailuresTextBox.Text = Business.Configuration.Instance.MaxLoginFailures.ToString();
                SmtpServerTextBox.Text = Business.Configuration.Instance.SmtpServer;
                FromEmailAddressTextBox.Text = Business.Configuration.Instance.FromEmailAddress;

                var daysHoursMinutes = new Business.DayHoursMinutes();
                var reMinutes = Convert.ToInt32(Business.Configuration.Instance.AllowRememberMeMinutes);
                // The result is read as days, hours and minutes at indices 0, 1 and 2, which is
                // the same order that SaveButton_Click passes back to ConvertToMinutes.
                int[] daysHoursMinutesArray = daysHoursMinutes.ConvertFromMinutes(reMinutes);
                
               
                FromDaysTextBox.Text = daysHoursMinutesArray[0].ToString();
                FromHoursTextBox.Text = daysHoursMinutesArray[1].ToString();
                FromMinutesTextBox.Text = daysHoursMinutesArray[2].ToString();

                // A stored total of 0 means the remember-me duration is off. The checkbox records
                // that state, and SaveButton_Click saves 0 whenever the checkbox is checked, so
                // the round trip stays consistent.
                var totalMinutesIsZero = reMinutes == 0;
              
                AllowRememberMeMinutesCheckBox.Checked = totalMinutesIsZero;
                AllowToolbarWebServiceCheckbox.Checked = Business.Configuration.Instance.AllowToolbarWebService;
               
                BindPasswordControls();

                AllowLogoutTimeoutCheckBox.Checked = Business.Configuration.Instance.AllowLogoutTimeout;
                // The minutes row follows the stored flag. The text box is filled only when the
                // flag is on; otherwise AllowLogoutTimeoutCheckBox_CheckedChanged fills it later,
                // when the user checks the box.
                ConfigurableInMinutesTableRow.Visible = Business.Configuration.Instance.AllowLogoutTimeout;
                if (Business.Configuration.Instance.AllowLogoutTimeout)
                {
                    TimeoutMinutesTextBox.Text = Business.Configuration.Instance.TimeoutInMinutes.ToString();
                }

                // This must come after the checkbox is set, because the panel's visibility is
                // derived from that checkbox. AllowRememberMeMinutesCheckBox_CheckedChanged also
                // depends on the two starting out in step.
                ShowHideDaysMinutesHoursFields();

                ForcePasswordMaskingCheckBox.Checked = Business.Configuration.Instance.ForcePasswordMasking;

                // Runs only on first load, so whether the checkbox is enabled depends on the
                // scheme of that first request.
                BindForceHttpsCheckBox();
            }

            // hide remoteconfiguration item
            if (Business.ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
            {
                // These assignments run on postbacks too, so the rows stay hidden after the
                // checkbox handlers fire. The Force HTTPS row is hidden separately, in
                // BindForceHttpsCheckBox.
                AllowAutoCompleteTableRow.Visible = false;
                AllowRememberMeTableRow.Visible = false;
                SmtpServerTableRow.Visible = false;
                FromEmailAddressTableRow.Visible = false;
                AllowSoftwareUpdateChecksTableRow.Visible = false;
                AllowToolbarWebServiceTableRow.Visible = false;
            }
        }

        /// <summary>
        /// When the stored value is on, the checkbox stays enabled so that it can be turned off.
        /// When it is off, the checkbox is enabled only if this page was requested over HTTPS. For
        /// example, a stored false on a plain http request leaves the box disabled and shows the
        /// explanatory message.
        /// </summary>
        void BindForceHttpsCheckBox()
        {
            ForceHttpsCheckBox.Checked = Business.Configuration.Instance.ForceHttps;
            if (ForceHttpsCheckBox.Checked)
            {
                ForceHttpsCheckBox.Enabled = true;
            }
            else
            {
                var requestUrl = Request.Url;
                ForceHttpsCheckBox.Enabled = requestUrl.Scheme == Uri.UriSchemeHttps;
            }
            
            ForceHttpsTableRow.Visible = !Business.ServiceLocator.ProvisioningProvider.IsProvisioningEnabled();
            // The message appears only when the row is shown and the checkbox is disabled. A
            // hidden row never shows the message.
            ForceHttpsMessageLiteral.Visible = ForceHttpsTableRow.Visible && !ForceHttpsCheckBox.Enabled;
            if (ForceHttpsMessageLiteral.Visible)
            {
                // Wraps the resource text in a line break, parentheses and italics, written
                // straight into the literal's markup.
                ForceHttpsMessageLiteral.Text = "<br />(<i>" + GetResourceProvider().GetMessage("HttpsCheckBoxDisabled") +"</i>)";
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit, so the Load subscription exists before the
            // Load event is raised.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Each handler here is what keeps panel and row visibility in step with its checkbox on
        /// postbacks. AutoPostBack is turned on in code for the min-length checkbox, so each click
        /// posts back straight away.
        /// </summary>
        private void InitializeComponent()
        {
            AllowRememberMeMinutesCheckBox.CheckedChanged += new EventHandler(this.AllowRememberMeMinutesCheckBox_CheckedChanged);
            SaveButton.Click += new EventHandler(this.SaveButton_Click);
            CancelButton.Click += new EventHandler(this.CancelButton_Click);
            Load += new EventHandler(this.Page_Load);
            AllowLogoutTimeoutCheckBox.CheckedChanged += new EventHandler(this.AllowLogoutTimeoutCheckBox_CheckedChanged);
            RequireMinLengthCheckBox.AutoPostBack = true;
            RequireMinLengthCheckBox.CheckedChanged += RequireMinLengthCheckBox_CheckedChanged;
        }

        /// <summary>
        /// The panel is hidden while the "zero minutes" checkbox is checked, and shown otherwise.
        /// </summary>
        private void ShowHideDaysMinutesHoursFields()
        {
            var totalMinutesIsZero = AllowRememberMeMinutesCheckBox.Checked;
            AllowRememberMeDayHoursMinutesPanel.Visible = !totalMinutesIsZero;
        }

        void SetMinLenthControlsVisibility()
        {
            MinLengthTextBox.Visible = RequireMinLengthCheckBox.Checked;
            MinLengthLabel.Visible = RequireMinLengthCheckBox.Checked;
        }

        /// <summary>
        /// A MinLength above 0 means a minimum is required. The text box is filled only when it is
        /// visible. For example, a MinLength of 8 checks the box and shows "8", while 0 leaves the
        /// box unchecked and the text box hidden and empty.
        /// </summary>
        void BindPasswordControls()
        {
            RequireSymbolsCheckBox.Checked = Business.Configuration.Instance.RequireSymbols;
            RequireLowercaseCheckBox.Checked = Business.Configuration.Instance.RequireLowercase;
            RequireUppercaseCheckBox.Checked = Business.Configuration.Instance.RequireUppercase;
            RequireNumbersCheckBox.Checked = Business.Configuration.Instance.RequireNumbers;
            RequireMinLengthCheckBox.Checked = Business.Configuration.Instance.MinLength > 0;

            SetMinLenthControlsVisibility();

            if (MinLengthTextBox.Visible)
            {
                MinLengthTextBox.Text = Business.Configuration.Instance.MinLength.ToString();
            }
        }

        /// <summary>
        /// Runs only when the page validators have passed. The stages run in order: minimum length,
        /// remember-me duration, the empty check on max login failures, then the logout timeout.
        /// Any failure calls Fail on a validator and returns, so Update and the redirect are
        /// skipped.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                if (RequireMinLengthCheckBox.Checked)
                {
                    // The expression validator is run explicitly because the min-length text is
                    // checked only while the requirement box is ticked.
                    MinLengthValidator.Validate();
                    // The expression passes an empty box, which gives no length either.
                    MinLengthValidator.IsValid &= MinLengthTextBox.Text != "";
                    if (!MinLengthValidator.IsValid) return;

                    // This is reached only when the text is non-empty and matches the validator's
                    // expression.
                    Business.Configuration.Instance.MinLength = Convert.ToInt32(MinLengthTextBox.Text);
                }
                else
                {
                    // 0 is the stored form of "no minimum", which BindPasswordControls reads back
                    // as an unchecked box.
                    Business.Configuration.Instance.MinLength = 0;
                }

                // This stays 0 when the "zero minutes" box is checked, and that 0 is what gets
                // saved to AllowRememberMeMinutes.
                var daysHoursMinutesValues = 0;
                var isNotZero = !AllowRememberMeMinutesCheckBox.Checked;
                if (isNotZero)
                {
                    // Each of these validators returns true when its text is invalid. Days are
                    // checked before hours and hours before minutes, and only the first failure is
                    // reported.
                    if (Business.DaysMinutesHoursValidator.DaysValidator(FromDaysTextBox.Text) == true)
                    {
                        FromDaysValidator.Fail(GetResourceProvider().GetMessage("ValidDay"));
                        return;
                    }
                    if (Business.DaysMinutesHoursValidator.HoursValidator(FromHoursTextBox.Text) == true)
                    {
                        FromHoursValidator.Fail(GetResourceProvider().GetMessage("ValidHour"));
                        return;
                    }
                    if (Business.DaysMinutesHoursValidator.MinutesValidator(FromMinutesTextBox.Text) == true)
                    {
                        FromMinutesValidator.Fail(GetResourceProvider().GetMessage("ValidMinute"));
                        return;
                    }

                    // An empty box counts as 0. For example, days "", hours "2" and minutes ""
                    // become ConvertToMinutes(0, 2, 0).
                    var fromdays = CheckForBlankSpace(FromDaysTextBox.Text);
                    var fromhours = CheckForBlankSpace(FromHoursTextBox.Text);
                    var minutes = CheckForBlankSpace(FromMinutesTextBox.Text);

                    var daysValue = Convert.ToInt32(fromdays);
                    var hoursValue = Convert.ToInt32(fromhours);
                    var minutesValue = Convert.ToInt32(minutes);

                    var daysHoursMinutes = new Business.DayHoursMinutes();
                    daysHoursMinutesValues = daysHoursMinutes.ConvertToMinutes(daysValue, hoursValue, minutesValue);
                }

                Business.Configuration.Instance.AllowRememberMe = AllowRememberMeCheckBox.Checked;
                Business.Configuration.Instance.AllowAutoComplete = AllowAutoCompleteCheckBox.Checked;
                // An empty box must be rejected here, because int.Parse further down would throw
                // on an empty string.
                if (MaxLoginFailuresTextBox.Text == "")
                {
                    MaxLoginFailureTextBoxValidator.Fail(
                        GetResourceProvider().GetMessage("MaximumLoginFailuresNotEmpty"));
                    return;
                }

                Business.Configuration.Instance.AllowLogoutTimeout = AllowLogoutTimeoutCheckBox.Checked;
                if (AllowLogoutTimeoutCheckBox.Checked)
                {
                    int timeoutMinutes = ValidateTimeoutMinutes();
                    // -1 means ValidateTimeoutMinutes has already shown its message, so the method
                    // only has to stop here.
                    if (timeoutMinutes < 0)
                    {
                        return;
                    }

                    // When logout timeout is unchecked, TimeoutInMinutes is not assigned and keeps
                    // its previous value.
                    Business.Configuration.Instance.TimeoutInMinutes = timeoutMinutes;
                }

                Business.Configuration.Instance.MaxLoginFailures = int.Parse(MaxLoginFailuresTextBox.Text);
                Business.Configuration.Instance.SmtpServer = SmtpServerTextBox.Text;
                Business.Configuration.Instance.FromEmailAddress = FromEmailAddressTextBox.Text;

                Business.Configuration.Instance.AllowRememberMeMinutes = daysHoursMinutesValues;                

                Business.Configuration.Instance.AllowSoftwareUpdateChecks = AllowSoftwareUpdateCheckbox.Checked;
                Business.Configuration.Instance.AllowToolbarWebService = AllowToolbarWebServiceCheckbox.Checked;

                Business.Configuration.Instance.RequireSymbols = RequireSymbolsCheckBox.Checked;
                Business.Configuration.Instance.RequireLowercase = RequireLowercaseCheckBox.Checked;
                Business.Configuration.Instance.RequireNumbers = RequireNumbersCheckBox.Checked;
                Business.Configuration.Instance.RequireUppercase = RequireUppercaseCheckBox.Checked;

                // This stores false unless the checkbox reports itself as visible as well as
                // checked.
                Business.Configuration.Instance.ForceHttps = ForceHttpsCheckBox.Visible && ForceHttpsCheckBox.Checked;
                Business.Configuration.Instance.ForcePasswordMasking = ForcePasswordMaskingCheckBox.Checked;
                
                // Update is called only after every assignment. Response.Redirect then ends the
                // request, so nothing after it runs.
                Business.Configuration.Update();
                Response.Redirect("Configuration.aspx");
            }
        }

        /// <summary>
        /// Returns the timeout in minutes, or -1 after showing a message when the box is empty or
        /// the value is not a number above 0.
        /// </summary>
        private int ValidateTimeoutMinutes()
        {
            if (TimeoutMinutesTextBox.Text == "")
            {
                TimeoutMinutesValidator.Visible = true;
                TimeoutMinutesValidator.Fail(GetResourceProvider().GetMessage("LogoutTimeoutNotEmpty"));
                return -1;
            }

            int timeoutMinutes;
            // TryParse rejects text that is not a number or is out of range for int, and the
            // second test rejects zero and negative numbers. For example, "0" returns -1 after
            // showing the message, while "15" returns 15.
            if (!int.TryParse(TimeoutMinutesTextBox.Text, out timeoutMinutes) || timeoutMinutes <= 0)
            {
                TimeoutMinutesValidator.Visible = true;
                TimeoutMinutesValidator.Fail(GetResourceProvider().GetMessage("TimeoutMinutesErrorMessage"));
                return -1;
            }

            return timeoutMinutes;
    }

        //This is to check for error when textBox values are empty
        private string CheckForBlankSpace(string text)
        {
            // Only an exactly empty string is mapped to "0". Any other text, including spaces, is
            // returned unchanged.
            return text == "" ? "0" : text;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Redirects without calling Update, so the edits are discarded.
            Response.Redirect("Configuration.aspx");
        }

        private void AllowRememberMeMinutesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // This toggles the panel instead of reading Checked. That works only while the panel's
            // visibility matches the checkbox, which ShowHideDaysMinutesHoursFields sets up on
            // first load.
            AllowRememberMeDayHoursMinutesPanel.Visible = !AllowRememberMeDayHoursMinutesPanel.Visible;
        }

        void RequireMinLengthCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only visibility changes here; any text already in the min-length box is kept.
            SetMinLenthControlsVisibility();
        }

        private void AllowLogoutTimeoutCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ConfigurableInMinutesTableRow.Visible = AllowLogoutTimeoutCheckBox.Checked;
            if (AllowLogoutTimeoutCheckBox.Checked)
            {
                // Checking the box reloads the stored timeout, replacing whatever was typed in the
                // box before it was hidden.
                TimeoutMinutesTextBox.Text = Business.Configuration.Instance.TimeoutInMinutes.ToString();
            }
        }
    }
}
