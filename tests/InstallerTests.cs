using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// The installer wizard on the fresh test site; the first test installs it for all later page tests.
	/// The update server stand-in announces 9.9.9 with an upgrade.zip holding upgraded.txt.
	/// </summary>
	[Collection("1 Installer")]
	public class InstallerTests
	{
		private static readonly string Updates = Path.Combine(TestSettings.RunDirectory, "updates");

		private static void AnnounceVersion(string version)
		{
			File.WriteAllText(Path.Combine(Updates, "latestversion.txt"), version);
			string zip = Path.Combine(Updates, "upgrade.zip");
			if (!File.Exists(zip))
				using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("upgraded.txt").Open()))
					writer.Write("from the upgrade package");
		}

		private static Browser ToStep4(string databasePassword)
		{
			Browser browser = new Browser().Get("Home.aspx");
			Assert.EndsWith("/Installer.aspx", browser.Url.AbsolutePath);
			browser.Post("NextButton").Post("NextButton");
			return browser.Post("NextButton", "SqlServerLocationTextBox", "127.0.0.1", "SqlDatabaseTextBox", TestSettings.DatabaseName,
				"SqlUserNameTextBox", TestSettings.DatabaseUser, "SqlPasswordTextBox", databasePassword);
		}

		/// <summary>The page's view state as the browser holds it.</summary>
		private static string ViewState(Browser browser)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(browser.Fields()["__VIEWSTATE"]));
		}

		[Fact]
		public void A_FreshSiteInstallsThroughTheWizard()
		{
			// Update server unreachable: a fresh install may still go on.
			File.Delete(Path.Combine(Updates, "latestversion.txt"));
			Browser stale = ToStep4(TestSettings.DatabasePassword);
			Assert.Contains("You *can* still install this version", stale.Text);
			// Already on the latest version: the step passes.
			AnnounceVersion(Upgrader.GetLocalVersion());
			Browser upToDate = ToStep4(TestSettings.DatabasePassword);
			Assert.Contains("You are already using the latest version.", upToDate.Text);
			Assert.Contains("5. Installation", upToDate.Post("NextButton").Text);

			// First with a package that does not unpack.
			File.WriteAllText(Path.Combine(Updates, "upgrade.zip"), "not a zip");
			AnnounceVersion("9.9.9");
			Browser browser = new Browser().Get("Installer.aspx");
			Assert.Contains("1. Write Access", browser.Text);
			browser.Post(null, "Account", "CustomAccountRadioButton");
			browser.Post("NextButton", "NTUserNameTextBox", "someone", "NTPasswordTextBox", "wrong");
			Assert.Contains("Write access: Access Denied.", browser.Text);
			// The logon stand-in's account, whose password stays off the page.
			browser.Post("NextButton", "NTUserNameTextBox", "INSTALLER", "NTPasswordTextBox", "installer");
			Assert.Contains("2. Encryption Key", browser.Text);
			Assert.DoesNotContain("installer", ViewState(browser));
			browser.Post("NextButton");
			Assert.True(File.Exists(Path.Combine(TestSettings.SiteDirectory, "encryption.config")));

			browser.Post("NextButton", "SqlServerLocationTextBox", "127.0.0.1", "SqlDatabaseTextBox", TestSettings.DatabaseName,
				"SqlUserNameTextBox", TestSettings.DatabaseUser, "SqlPasswordTextBox", "wrong");
			Assert.Contains("Database access: Access Denied.", browser.Text);
			browser.Post("NextButton", "SqlPasswordTextBox", TestSettings.DatabasePassword);
			Assert.Contains("4. Download Updates", browser.Text);
			Assert.DoesNotContain(TestSettings.DatabasePassword, ViewState(browser));
			browser.Post("NextButton");
			Assert.Equal(HttpStatusCode.InternalServerError, browser.Status);

			// The failed download did not pass its step: on the next visit it offers the update again.
			File.Delete(Path.Combine(Updates, "upgrade.zip"));
			AnnounceVersion("9.9.9");
			browser.Get("Installer.aspx").Post("NextButton").Post("NextButton").Post("NextButton", "SqlServerLocationTextBox", "127.0.0.1",
				"SqlDatabaseTextBox", TestSettings.DatabaseName, "SqlUserNameTextBox", TestSettings.DatabaseUser, "SqlPasswordTextBox", TestSettings.DatabasePassword);
			Assert.Contains("Installed version: NOT YET INSTALLED Latest version: 9.9.9 Update is available for download!", browser.Text);

			browser.Post("NextButton");
			Assert.Contains("5. Installation", browser.Text);
			browser.Post("NextButton");
			Assert.Contains("You must check 'I Agree'.", browser.Text);
			browser.Post("NextButton", "IAgreeCheckBox", "on");
			Assert.Contains("The application files were upgraded.", browser.Text);
			Assert.True(File.Exists(Path.Combine(TestSettings.SiteDirectory, "upgraded.txt")));
			Assert.False(Directory.Exists(Path.Combine(TestSettings.SiteDirectory, "Database")));

			browser.Post("NextButton", "NewUsernameTextBox", TestSettings.AdministratorName, "NewDisplayNameTextBox", "Administrator",
				"NewPasswordTextBox", TestSettings.AdministratorPassword, "NewConfirmPasswordTextBox", "other");
			Assert.Contains("Password and Confirm Password do not match.", browser.Text);
			browser.Post("NextButton", "NewPasswordTextBox", TestSettings.AdministratorPassword, "NewConfirmPasswordTextBox", TestSettings.AdministratorPassword);
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
			Assert.Contains("Home.aspx", Uri.UnescapeDataString(browser.Url.Query));

			// A wizard page from before the installation, posted back now, asks for a login first.
			stale.Post("NextButton");
			Assert.EndsWith("/login.aspx", stale.Url.AbsolutePath);
		}

		[Fact]
		public void B_InstalledSiteAsksForLoginAndOnlyAdministratorsUpgrade()
		{
			Browser anonymous = new Browser().Get("Home.aspx");
			Assert.EndsWith("/login.aspx", anonymous.Url.AbsolutePath);
			anonymous.Get("Installer.aspx");
			Assert.Contains("ReturnUrl=installer.aspx", anonymous.Url.Query);

			TestSettings.UseSiteDatabase();
			User user = new User();
			user.UserName = "installer-user";
			user.DisplayName = "Plain User";
			user.Password = "Plain1!";
			user.OrganizationId = Organization.FirstOrganizationId;
			user.SaveInitialUser();
			Browser plainUser = new Browser().Get("Installer.aspx")
				.Post("LoginButton", "UserNameTextBox", "installer-user", "PasswordTextBox", "Plain1!");
			// Disabled again at once: a second enabled user would break the licence (one user without a key).
			Data.Execute("UPDATE tbUser SET Enabled = ? WHERE UserName = ?", false, "installer-user");
			Assert.Contains("only administrators can upgrade", plainUser.Text);
			// An administrator may upgrade, behind the licence check: without a valid key the wizard stops at its note.
			Browser administrator = Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword).Get("Installer.aspx");
			Assert.Contains("Upgrades need a valid licence with current support.", administrator.Text);
			Assert.Contains("disabled=\"disabled\"", administrator.Html);
		}

		[Fact]
		public void C_UpdateLinkShowsTheAnnouncedVersion()
		{
			Browser administrator = Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword);
			Assert.Contains("Update available (9.9.9)", administrator.Get("Home.aspx").Text);
			Assert.Contains("Installer.aspx\">Update available (9.9.9)</a>", administrator.Html);
		}
	}
}
