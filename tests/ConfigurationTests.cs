/*
 * Tests the site configuration in three ways: through the configuration edit page in a logged-in
 * Browser, through Configuration.Update by reflection, and through the interval and validator
 * helpers directly. The page test follows one path. It checks each validation message in turn,
 * saves good values and reads them back as displayed text and page script. It then sends a test
 * e-mail, checks that the new minimum password length is enforced, and switches forced HTTPS on
 * and off over https. The first two tests change shared configuration rows and put them back in
 * finally blocks.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// xUnit runs test classes that share this collection name one after another rather than in
	/// parallel, which matters because they change the same site and database.
	/// </summary>
	[Collection("2 Site")]
	public class ConfigurationTests
	{
		private const string Administrator = TestSettings.AdministratorName;

		[Fact]
		public void AdministratorEditsTheConfigurationAndTheSettingsTakeEffect()
		{
			TestUsers.EnableOnly(Administrator);
			// Gives the administrator a known address so the test mail can be found in the mail
			// log by its To line.
			Data.Execute("UPDATE tbUser SET EmailAddress = ? WHERE UserName = ?", "admin@example.test", Administrator);
			Browser browser = Browser.LoggedIn(Administrator, TestSettings.AdministratorPassword).Get("ConfigurationEdit.aspx");
			try
			{
				// Over plain HTTP the Force HTTPS box is rendered disabled; it is saved below only
				// after loading the page through the https URL.
				Assert.Contains("disabled", Regex.Match(browser.Html, "<input[^>]*ForceHttpsCheckBox[^>]*>").Value);
				// The two postbacks tick the options before the save, so the save runs with the
				// minimum length box still empty and must fail with the next message.
				browser.PostBackEvent("AllowLogoutTimeoutCheckBox", "", "AllowLogoutTimeoutCheckBox", "on")
					.PostBackEvent("RequireMinLengthCheckBox", "", "RequireMinLengthCheckBox", "on")
					.Post("SaveButton");
				Assert.Contains("Enter the minimum length as a number.", browser.Text);
				// 24 is outside the accepted 0 to 23 hours, so this save is refused while the
				// length 12 is now accepted.
				browser.Post("SaveButton", "MinLengthTextBox", "12", "FromHoursTextBox", "24");
				Assert.Contains("Enter a valid number of hours (0-23).", browser.Text);
				// 99999999999 is larger than a 32-bit int can hold (2147483647), so the timeout is
				// rejected as not a number of minutes.
				browser.Post("SaveButton", "FromHoursTextBox", "2", "TimeoutMinutesTextBox", "99999999999");
				Assert.Contains("Enter the timeout in minutes.", browser.Text);
				// Passing null for the checkbox leaves it unticked in the post, so the setting is
				// saved as No.
				browser.Post("SaveButton", "FromHoursTextBox", "2", "MaxLoginFailuresTextBox", "7", "TimeoutMinutesTextBox", "9",
					"AllowSoftwareUpdateCheckbox", null, "SmtpServerTextBox", "127.0.0.1",
					"FromEmailAddressTextBox", "vault@example.test");
				// The days part keeps 14 days (20160 minutes, the value the finally block
				// restores), and the hours box was set to 2, giving the displayed "14 days 2
				// hours".
				Assert.Contains("Remember Me Timeout 14 days 2 hours Allow AutoComplete No Maximum Login Failures 7 SMTP Server 127.0.0.1 " +
					"From E-mail Address vault@example.test Allow Software Update Checks No", browser.Text);
				Assert.Contains("Timeout in Minutes 9", browser.Text);
				Assert.Contains("Minimum Password Length 12", browser.Text);
				// The saved timeout is also written into the page's script as the argument of
				// setLogoutTimeout.
				Assert.Contains("setLogoutTimeout(9)", browser.Html);
				// Reloading the edit page shows that the unticked checkbox was stored and not only
				// displayed.
				Assert.DoesNotContain("checked", Regex.Match(browser.Get("ConfigurationEdit.aspx").Html, "<input[^>]*AllowSoftwareUpdateCheckbox[^>]*>").Value);

				browser.Get("Configuration.aspx").Post("SendTestEmailButton");
				Assert.Contains("Test email sent.", browser.Text);
				// LastIndexOf takes the latest message to the administrator's address, so older
				// messages in the same log cannot satisfy the subject check.
				string mail = File.ReadAllText(TestSettings.Get("TEST_MAIL_LOG", "/tmp/zendedex-mail.log"));
				Assert.Contains("Subject: Test message", mail.Substring(mail.LastIndexOf("To: admin@example.test")));

				// A new password of 7 characters is below the minimum of 12 saved above, so the
				// change is refused.
				browser.Get("MyProfileChangePassword.aspx").Post("ChangePasswordButton", "CurrentPasswordTextBox", TestSettings.AdministratorPassword,
					"NewPasswordTextBox", "Short1!", "ConfirmTextBox", "Short1!");
				Assert.Contains("The password must be at least 12 characters long.", browser.Text);

				// Offered over HTTPS only; then plain HTTP is sent to https (keeping the port, which is why the site has standard ports).
				string https = "https://127.0.0.1:" + TestSettings.Get("HTTPS_PORT", "443") + "/";
				browser.Get(https + "ConfigurationEdit.aspx").Post("SaveButton", "ForceHttpsCheckBox", "on");
				Assert.Contains("Force HTTPS Yes", browser.Text);
				// A raw request with AllowAutoRedirect off returns the redirect itself, so its
				// Location header can be checked instead of being followed.
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Browser.SiteUrl + "login.aspx");
				request.AllowAutoRedirect = false;
				using (WebResponse response = request.GetResponse())
					Assert.StartsWith("https://", response.Headers["Location"]);
				// Forced HTTPS is switched off again over https, so the plain HTTP site URL keeps
				// working for the tests that follow.
				browser.Get(https + "ConfigurationEdit.aspx").Post("SaveButton", "ForceHttpsCheckBox", null);
				Assert.Contains("Force HTTPS No", browser.Text);
			}
			finally
			{
				// Without a WHERE clause this resets every configuration row, so a failed
				// assertion does not leave forced HTTPS, the minimum length or the changed limits
				// in place.
				Data.Execute("UPDATE tbConfiguration SET AllowSoftwareUpdateChecks = ?, AllowLogoutTimeout = ?, MinLength = ?, ForceHttps = ?, " +
					"AllowRememberMeMinutes = ?, MaxLoginFailures = ?", true, false, 0, false, 20160, 5);
			}
		}

		[Fact]
		public void EverySettingIsStoredByUpdate()
		{
			TestSettings.UseSiteDatabase();
			Configuration before = Configuration.Get(Organization.FirstOrganizationId);
			Configuration instance = Configuration.Instance;
			// Only properties with a public setter are tested, since these are the settings a
			// caller can change before Update.
			PropertyInfo[] settings = Array.FindAll(typeof(Configuration).GetProperties(), property => property.GetSetMethod() != null);
			try
			{
				foreach (PropertyInfo setting in settings)
				{
					object value = setting.GetValue(before);
					// Each value is changed to something different: a bool is negated, an int is
					// increased by one (5 becomes 6), and anything else becomes a string with "x"
					// appended ("abc" becomes "abcx"; a null becomes "x").
					setting.SetValue(instance, value is bool ? !(bool)value : value is int ? (int)value + 1 : (object)(value + "x"));
				}
				// Update takes no argument and writes what was set on Configuration.Instance;
				// reloading then shows which properties it actually stored.
				Configuration.Update();
				Configuration after = Configuration.Get(Organization.FirstOrganizationId);
				foreach (PropertyInfo setting in settings)
				{
					// A property that Update does not write keeps its old value after reloading
					// and fails here.
					Assert.NotEqual(setting.GetValue(before), setting.GetValue(after));
					Assert.Equal(setting.GetValue(instance), setting.GetValue(after));
				}
			}
			finally
			{
				// The original values are set back and written, even when an assertion failed.
				foreach (PropertyInfo setting in settings)
					setting.SetValue(instance, setting.GetValue(before));
				Configuration.Update();
			}
		}

		[Fact]
		public void IntervalsConvertAndTheirBoxesAreChecked()
		{
			DayHoursMinutes interval = new DayHoursMinutes();
			// 1500 minutes is 1 day (1440) plus 1 hour (60) plus 0 minutes; ConvertToMinutes
			// reverses this.
			Assert.Equal(new[] { 1, 1, 0 }, interval.ConvertFromMinutes(1500));
			Assert.Equal(1500, interval.ConvertToMinutes(1, 1, 0));
			// Zero parts are left out of the display, and a count of 1 takes the singular unit.
			Assert.Equal("1 day 1 hour", interval.ForDisplay(1, 1, 0));
			Assert.Equal("14 days 2 hours 3 minutes", interval.ForDisplay(14, 2, 3));

			// True means invalid; a blank box counts as 0.
			Assert.False(DaysMinutesHoursValidator.HoursValidator(""));
			Assert.False(DaysMinutesHoursValidator.HoursValidator("23"));
			Assert.True(DaysMinutesHoursValidator.HoursValidator("24"));
			Assert.False(DaysMinutesHoursValidator.MinutesValidator("59"));
			Assert.True(DaysMinutesHoursValidator.MinutesValidator("60"));
			// The days check rejects a negative number, a decimal, a leading space and a number as
			// large as 99999999, but accepts 365.
			Assert.True(DaysMinutesHoursValidator.DaysValidator("-1"));
			Assert.True(DaysMinutesHoursValidator.DaysValidator("1.5"));
			Assert.True(DaysMinutesHoursValidator.DaysValidator(" 1"));
			Assert.False(DaysMinutesHoursValidator.DaysValidator("365"));
			Assert.True(DaysMinutesHoursValidator.DaysValidator("99999999"));
		}
	}
}
