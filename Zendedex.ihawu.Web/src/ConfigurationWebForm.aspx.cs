/*
 * Shows the application-wide configuration as read-only labels on an administration page. On the
 * first request it fills the labels from the Configuration singleton: yes/no flags go through
 * GetBoolYesNo, the remember-me duration becomes either an "Unlimited" message or a
 * day/hour/minute text, and the password rules are bound by a helper. When provisioning is
 * enabled, the rows for several settings are hidden on every request and the test email button is
 * never shown. The buttons go back to the administration page, open the edit page, or send a test
 * email to the current user and show the outcome.
 */
using System;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.customcontrols;
using Zendedex.ihawu.Web.usercontrols;

namespace Zendedex.ihawu.Web
{
	public class ConfigurationWebForm : AdministrationBase
	{
		protected Zendedex.Foundation.WebControls.Button BackButton;
		protected Zendedex.Foundation.WebControls.Button EditButton;
		/// <summary>
		/// These rows are hidden on every request while provisioning is enabled, whatever their
		/// settings hold.
		/// </summary>
		protected HtmlTableRow AllowAutoCompleteTableRow;
		protected HtmlTableRow AllowRememberMeTableRow;
		protected HtmlTableRow SmtpServerTableRow;
		protected HtmlTableRow FromEmailAddressTableRow;
		protected HtmlTableRow AllowSoftwareUpdateChecksTableRow;
		protected HtmlTableRow AllowToolbarWebServiceTableRow;
		protected HtmlTableRow ConfigurableInMinutesTableRow;
		protected HtmlTableRow ForceHttpsTableRow;
		protected Zendedex.Foundation.WebControls.FieldLabel AllowRememberMeFieldLabel;
		protected Zendedex.Foundation.WebControls.Label AllowRememberMeLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel AllowAutoCompleteFieldLabel;
		protected Zendedex.Foundation.WebControls.Label AllowAutoCompleteLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel MaximumLoginFailuresFieldLabel;
		protected Zendedex.Foundation.WebControls.Label MaximumLoginFailuresLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel SmtpServerFieldLabel;
		protected Zendedex.Foundation.WebControls.Label SmtpServerLabel;
		protected Zendedex.Foundation.WebControls.Label FromEmailAddressLabel;
		protected Zendedex.Foundation.WebControls.Label SendTestEmailResultsLabel;
		protected MasterPage masterPage;
		protected Zendedex.Foundation.WebControls.Label SmtpServerNotesLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel FromEmailAddressFieldLabel;
		protected Zendedex.Foundation.WebControls.Label FromEmailAddressNotesLabel;
		protected NewDialog Dialog1;
		protected Zendedex.Foundation.WebControls.Button SendTestEmailButton;
		protected Zendedex.Foundation.WebControls.Label AllowRemberMeTimeOutLabel;
		protected Zendedex.Foundation.WebControls.Label AllowRememberMeMinutesLabel;
		protected Zendedex.Foundation.WebControls.Label FromDaysLabel;
		protected Zendedex.Foundation.WebControls.Label FromHoursLabel;
		protected Zendedex.Foundation.WebControls.Label FromMinutesLabel;
		/// <summary>
		/// Holds the remember-me duration text, which is "Unlimited" for zero minutes and a
		/// day/hour/minute rendering otherwise.
		/// </summary>
		protected Zendedex.Foundation.WebControls.Label UnlimitedLabel;
		protected Zendedex.Foundation.WebControls.FieldLabel AllowSoftwareUpdateChecksFieldLabel;
		protected Zendedex.Foundation.WebControls.Label AllowSoftwareUpdateChecksLabel;
		protected Zendedex.Foundation.WebControls.Label AllowToolbarWebServiceLabel;
		protected Zendedex.Foundation.WebControls.Label AllowLogoutTimeoutLabel;
		protected Zendedex.Foundation.WebControls.Label ConfigurableInMinutesLabel;
		protected Zendedex.Foundation.WebControls.Label RequireSymbolsLabel;
		protected Zendedex.Foundation.WebControls.Label RequireUppercaseLabel;
		protected Zendedex.Foundation.WebControls.Label RequireLowercaseLabel;
		protected Zendedex.Foundation.WebControls.Label RequireNumbersLabel;
		protected Zendedex.Foundation.WebControls.Label MinLengthLabel;
		protected Zendedex.Foundation.WebControls.Label ForceHttpsLabel;
		protected Zendedex.Foundation.WebControls.Label ForcePasswordMaskingLabel;

		private void Page_Load(object sender, EventArgs e)
		{
			// Labels are filled only on the first request, so a postback such as the test email
			// click keeps the text set here rather than reading the configuration again.
			if (!IsPostBack)
			{
				AllowRememberMeLabel.Text = GetBoolYesNo(Configuration.Instance.AllowRememberMe);
				AllowSoftwareUpdateChecksLabel.Text = GetBoolYesNo(Configuration.Instance.AllowSoftwareUpdateChecks);
				AllowAutoCompleteLabel.Text = GetBoolYesNo(Configuration.Instance.AllowAutoComplete);
				MaximumLoginFailuresLabel.Text = Configuration.Instance.MaxLoginFailures.ToString();
				SmtpServerLabel.Text = Configuration.Instance.SmtpServer;
				FromEmailAddressLabel.Text = Configuration.Instance.FromEmailAddress;
				// The test button needs all four conditions: a from address and an SMTP server are
				// set, the signed-in user has an address to receive the message, and provisioning
				// is off. Evaluation stops at the first false check.
				SendTestEmailButton.Visible = Configuration.Instance.HasFromEmailAddress()
					&& Configuration.Instance.HasSmtpServerSet()
					&& Global.GetCurrentUser().HasEmailAddress()
					&& !ServiceLocator.ProvisioningProvider.IsProvisioningEnabled();
				// Zero means no limit; any other value is a count of minutes that is split into
				// days, hours and minutes for display.
				int mins = Configuration.Instance.AllowRememberMeMinutes;
                AllowToolbarWebServiceLabel.Text = GetBoolYesNo(Configuration.Instance.AllowToolbarWebService);

				if (mins == 0)
				{
					UnlimitedLabel.Text = GetResourceProvider().GetMessage("Unlimited");
				}
				else
				{
					var dhm = new DayHoursMinutes();
					// The returned values are read by position, with index 0 as days, 1 as hours
					// and 2 as minutes, and all three are passed to ForDisplay.
					var dayHoursMinutes = dhm.ConvertFromMinutes(mins);

					UnlimitedLabel.Text = dhm.ForDisplay(dayHoursMinutes[0], dayHoursMinutes[1], dayHoursMinutes[2]);
				}

				AllowLogoutTimeoutLabel.Text = GetBoolYesNo(Configuration.Instance.AllowLogoutTimeout);
				// The timeout row is shown only when logout timeout is allowed, and its label is
				// filled only in that case, so it stays empty when the row is hidden.
				ConfigurableInMinutesTableRow.Visible = Configuration.Instance.AllowLogoutTimeout;
				ForceHttpsLabel.Text = GetBoolYesNo(Configuration.Instance.ForceHttps);

				if (Configuration.Instance.AllowLogoutTimeout)
				{
					ConfigurableInMinutesLabel.Text = Configuration.Instance.TimeoutInMinutes.ToString();
				}

				BindPasswordControls();
			}

			// This check sits outside the first-load block and so runs on every request, including
			// postbacks.
			if (ServiceLocator.ProvisioningProvider.IsProvisioningEnabled())
			{
				AllowAutoCompleteTableRow.Visible = false;
				AllowRememberMeTableRow.Visible = false;
				SmtpServerTableRow.Visible = false;
				FromEmailAddressTableRow.Visible = false;
				AllowSoftwareUpdateChecksTableRow.Visible = false;
				AllowToolbarWebServiceTableRow.Visible = false;
				ForceHttpsTableRow.Visible = false;
			}
		}

		/// <summary>
		/// Binds the password policy: each character-class requirement is shown as yes or no, and
		/// the minimum length is shown as a number or as "None".
		/// </summary>
		private void BindPasswordControls()
		{
			RequireSymbolsLabel.Text = GetBoolYesNo(Configuration.Instance.RequireSymbols);
			RequireLowercaseLabel.Text = GetBoolYesNo(Configuration.Instance.RequireLowercase);
			RequireUppercaseLabel.Text = GetBoolYesNo(Configuration.Instance.RequireUppercase);
			RequireNumbersLabel.Text = GetBoolYesNo(Configuration.Instance.RequireNumbers);

			// A minimum length of 0 is shown as the word "None"; a value of 8 is shown as "8".
			if (Configuration.Instance.MinLength == 0)
			{
				MinLengthLabel.Text = "None";
			}
			else
			{
				MinLengthLabel.Text = Configuration.Instance.MinLength.ToString();
			}

			ForcePasswordMaskingLabel.Text = GetBoolYesNo(Configuration.Instance.ForcePasswordMasking);
		}

		#region Button events

		private void BackButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("Administration.aspx");
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			Response.Redirect("ConfigurationEdit.aspx");
		}

		/// <summary>
		/// Sends to the current user's own address. Any exception from the send is caught, and the
		/// message of its innermost cause is shown in the result label, so a mail failure does not
		/// propagate out of this handler.
		/// </summary>
		private void SendTestEmailButton_Click(object sender, EventArgs e)
		{
			try
			{
				var mailer = new Emailer();
				mailer.SendTestMessage(Global.GetCurrentUser().EmailAddress);
				SendTestEmailResultsLabel.Text = "Test email sent.";
			}
			catch (Exception ex)
			{
				SendTestEmailResultsLabel.Text = ex.GetBaseException().Message;
			}

			// The result label is made visible after both the success path and the failure path.
			SendTestEmailResultsLabel.Visible = true;
		}

		#endregion

		#region Web Form Designer Generated Code

		/// <summary>
		/// Attaches the click handlers and Page_Load during initialization, so they are in place
		/// before the Load and postback events are raised.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			BackButton.Click += BackButton_Click;
			EditButton.Click += EditButton_Click;
			SendTestEmailButton.Click += SendTestEmailButton_Click;
			Load += Page_Load;
		}

		#endregion
	}
}
