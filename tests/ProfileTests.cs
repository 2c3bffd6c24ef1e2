/*
 * Drives the profile pages as a newly created user. It first checks the password change form: a
 * wrong current password and a mismatched confirmation each show an error, and a correct change
 * redirects home and leaves an audit row. It then checks that the request culture follows the
 * browser language until a saved language preference replaces it. A second test checks that the
 * site-wide forced masking setting makes a user report the masking preference. Both tests change
 * shared state: a probe page in the site directory, the enabled users and the configuration
 * singleton. They restore it in finally blocks.
 */
using System.IO;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.UserManagement;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	[Collection("2 Site")]
	public class ProfileTests
	{
		[Fact]
		public void UserChangesOwnPasswordAndSetsPreferences()
		{
			User user = TestUsers.Create("profile", "Profile1!", false);
			// A page that prints the culture the request runs in.
			string probe = Path.Combine(TestSettings.SiteDirectory, "culture.aspx");
			// The probe page prints the culture each request runs under, so the language rules can
			// be read off as text; the finally block deletes it.
			File.WriteAllText(probe, "<%@ Page Language=\"C#\" Inherits=\"Zendedex.ihawu.Web.PageBase\" %>" +
				"<form runat=\"server\">Culture <%= System.Globalization.CultureInfo.CurrentCulture.Name %>.</form>");
			try
			{
				// Only this user stays enabled while the test runs; the finally block re-enables
				// just the administrator.
				TestUsers.EnableOnly("profile");
				Browser browser = Browser.LoggedIn("profile", "Profile1!").Get("MyProfileChangePassword.aspx");
				browser.Post("ChangePasswordButton", "CurrentPasswordTextBox", "wrong", "NewPasswordTextBox", "Profile2!", "ConfirmTextBox", "Profile2!");
				Assert.Contains("The current password is not correct.", browser.Text);
				browser.Post("ChangePasswordButton", "CurrentPasswordTextBox", "Profile1!", "NewPasswordTextBox", "Profile2!", "ConfirmTextBox", "Profile3!");
				Assert.Contains("The password and the confirmation do not match.", browser.Text);
				browser.Post("ChangePasswordButton", "CurrentPasswordTextBox", "Profile1!", "NewPasswordTextBox", "Profile2!", "ConfirmTextBox", "Profile2!");
				Assert.EndsWith("/Home.aspx", browser.Url.AbsolutePath);
				// Success is checked both by the redirect to Home.aspx and by the audit row naming
				// the action for this user.
				Assert.Equal("CHANGEPASSWORD", Data.QueryRow("SELECT Action FROM tbAuditUser WHERE UserIdAffected = ?", user.Id)["Action"]);

				browser = Browser.LoggedIn("profile", "Profile2!");
				browser.Language = "de-DE";
				// Before any preference is saved, the culture follows the browser's language, here
				// de-DE.
				Assert.Contains("Culture de-DE.", browser.Get("culture.aspx").Text);
				browser.Get("MyProfilePreferences.aspx").Post("EditButton").Post("SaveButton", "Enabled", "on", "LanguageDropDownList", "1033");
				Assert.Matches("tick\\.gif[^>]*>\\s*<span[^>]*>Mask fields marked as passwords", browser.Html);
				Assert.Contains("Language: English (United States)", browser.Text);
				// The saved language now wins over the browser's de-DE.
				Assert.Contains("Culture en-US.", browser.Get("culture.aspx").Text);
			}
			finally
			{
				File.Delete(probe);
				TestUsers.EnableOnly(TestSettings.AdministratorName);
			}
		}

		[Fact]
		public void ForcedMaskingCountsAsTheMaskingPreference()
		{
			User user = TestUsers.Create("masked", "Masked1!", false);
			Configuration configuration = Configuration.Instance;
			bool forced = configuration.ForcePasswordMasking;
			try
			{
				// The stored preferences alone don't include masking for a new user.
				configuration.ForcePasswordMasking = false;
				Assert.False(user.HasPreference(UserPreferences.MaskFieldsMarkedAsPasswords));
				configuration.ForcePasswordMasking = true;
				// Forcing masking makes HasPreference report it although the user never stored it,
				// while another preference stays false.
				Assert.True(user.HasPreference(UserPreferences.MaskFieldsMarkedAsPasswords));
				Assert.False(user.HasPreference(2));
			}
			finally
			{
				configuration.ForcePasswordMasking = forced;
			}
		}
	}
}
