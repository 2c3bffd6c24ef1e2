/*
 * Exercises sign-in end to end. Most tests drive the running site through Browser form posts and
 * then check where the redirects land, while a few call AuthenticationTokenParser, IpAddressRange,
 * Authenticator and License directly. Every test shares one database, so tests that enable other
 * users or change tbConfiguration set them back afterwards, mostly in finally blocks. Logins go
 * through LoginPage or AdministratorBrowser, and the two-factor test reads its PIN from the mail
 * log through LastPin.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Authentication;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// CollectionsByName orders collections by ordinal DisplayName, so this collection runs after
	/// any whose name sorts earlier. xUnit runs the tests of one collection one at a time, which
	/// keeps these tests from changing the shared database under each other.
	/// </summary>
	[Collection("2 Site")]
	public class SignInTests
	{
		private const string Administrator = TestSettings.AdministratorName;

		/// <summary>
		/// Each call starts from a new Browser, loads the login form and then posts the user name
		/// and password with the LoginButton.
		/// </summary>
		private static Browser LoginPage(string userName, string password)
		{
			return new Browser().Get("login.aspx").Post("LoginButton", "UserNameTextBox", userName, "PasswordTextBox", password);
		}

		private static Browser AdministratorBrowser()
		{
			// Only one user is licensed without a key, so every other user is disabled before the
			// administrator logs in.
			TestUsers.EnableOnly(Administrator);
			return Browser.LoggedIn(Administrator, TestSettings.AdministratorPassword);
		}

		[Fact]
		public void AdministratorLogsInAndBadLoginsAreRefused()
		{
			TestUsers.EnableOnly(Administrator);
			// Both failures stay on the form and show a message: a wrong password gives "Login
			// failed.", and an empty user name fails the required-field check.
			Assert.Contains("Login failed.", LoginPage(Administrator, "wrong").Text);
			Assert.Contains("User name is required.", LoginPage("", "x").Text);

			Browser remembered = new Browser().Get("login.aspx").Post("LoginButton", "UserNameTextBox", Administrator,
				"PasswordTextBox", TestSettings.AdministratorPassword, "RememberMeCheckBox", "on");
			Assert.EndsWith("/Home.aspx", remembered.Url.AbsolutePath);
			Assert.Contains("Administration", remembered.Text);
			// Remember-me must issue a persistent authentication cookie that outlives a day.
			Assert.True(remembered.GetCookie(".ZENDEDEX").Expires > DateTime.Now.AddDays(1));
			Assert.EndsWith("/Home.aspx", remembered.Restart().Get("Home.aspx").Url.AbsolutePath);
			Assert.EndsWith("/Help.aspx", remembered.Get("login.aspx?ReturnUrl=Help.aspx").Url.AbsolutePath);
			// A ReturnUrl that points to another host is not followed, and the login lands on
			// Home.aspx instead.
			Assert.EndsWith("/Home.aspx", remembered.Get("login.aspx?ReturnUrl=http://elsewhere.example/").Url.AbsolutePath);
			// Without remember-me the cookie has no expiry, which reads as DateTime.MinValue.
			Assert.Equal(DateTime.MinValue, AdministratorBrowser().GetCookie(".ZENDEDEX").Expires);
		}

		internal static string LastPin(string emailAddress)
		{
			// TEST_MAIL_LOG can point at another log. If no mail to the address is in the log,
			// LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
			string mail = File.ReadAllText(TestSettings.Get("TEST_MAIL_LOG", "/tmp/zendedex-mail.log"));
			string lastMail = mail.Substring(mail.LastIndexOf("To: " + emailAddress));
			// Starting from the last mail to the address makes a second login read its new PIN,
			// not the first one.
			return Regex.Match(lastMail, "Your PIN to log in is (\\d{6})").Groups[1].Value;
		}

		[Fact]
		public void TwoFactorLoginNeedsThePinSentByMail()
		{
			TestUsers.Create("twofactor", "Two2!", false);
			try
			{
				TestUsers.EnableOnly("twofactor");
				Data.Execute("UPDATE tbUser SET TwoFactor = ? WHERE UserName = ?", true, "twofactor");
				// Sends the PIN mail to the local machine, where LastPin reads the mail log. The
				// address checked below is the one TestUsers.Create gives the user.
				Data.Execute("UPDATE tbConfiguration SET SmtpServer = ?, FromEmailAddress = ?", "127.0.0.1", "vault@example.test");

				Browser browser = LoginPage("twofactor", "Two2!");
				Assert.Contains("A PIN code has been sent", browser.Text);
				string firstPin = LastPin("twofactor@example.test");
				Assert.Equal(6, firstPin.Length);
				// Posts a PIN that cannot be the one sent: if the mail held "000000" it posts
				// "111111", and otherwise "000000".
				browser.Post("PinLoginButton", "PinCodeTextBox", firstPin == "000000" ? "111111" : "000000");
				Assert.Contains("The PIN code is not correct.", browser.Text);
				// A wrong PIN leaves the browser logged out, so Home.aspx redirects to the login
				// page.
				Assert.EndsWith("/login.aspx", browser.Get("Home.aspx").Url.AbsolutePath);

				browser = LoginPage("twofactor", "Two2!");
				// A new password login sends a new PIN, and the latest mail in the log holds it.
				browser.Post("PinLoginButton", "PinCodeTextBox", LastPin("twofactor@example.test"));
				Assert.EndsWith("/Home.aspx", browser.Url.AbsolutePath);
			}
			finally
			{
				TestUsers.EnableOnly(Administrator);
			}
		}

		[Fact]
		public void LogoutOtherLocationExpiryAndIpRangesEndTheSession()
		{
			Browser browser = AdministratorBrowser();
			Assert.Contains("You have been logged off.", browser.Get("Logout.aspx").Text);
			Assert.EndsWith("/login.aspx", browser.Get("Home.aspx").Url.AbsolutePath);

			browser = AdministratorBrowser();
			// A second login as the same user, whose browser is discarded, is enough to end the
			// first browser's session.
			AdministratorBrowser();
			Assert.EndsWith("/LogoutAnotherLocation.aspx", browser.Get("Home.aspx").Url.AbsolutePath);
			Assert.Contains("You have logged in at another location", browser.Text);

			browser = AdministratorBrowser();
			try
			{
				Data.Execute("UPDATE tbConfiguration SET AllowRememberMeMinutes = ?", 1);
				// With a one-minute limit, a last login two minutes ago has run out, so the next
				// request lands on LogoutSessionExpired.aspx.
				Data.Execute("UPDATE tbUser SET LastLogin = ? WHERE UserName = ?", DateTime.Now.AddMinutes(-2), Administrator);
				Assert.EndsWith("/LogoutSessionExpired.aspx", browser.Get("Home.aspx").Url.AbsolutePath);
			}
			finally
			{
				// 20160 is the value the other tests also restore.
				Data.Execute("UPDATE tbConfiguration SET AllowRememberMeMinutes = ?", 20160);
			}

			browser = AdministratorBrowser();
			IpAddressRange range = new IpAddressRange();
			range.Name = "Branch office";
			range.StartIP = "10.1.0.1";
			range.EndIP = "10.1.0.50";
			range.OrganizationId = Organization.FirstOrganizationId;
			range.Save();
			int adminId = User.Load(Administrator, Organization.FirstOrganizationId).Id;
			// Once the administrator is tied to this range, a request from outside it lands on
			// IpAddressNotAllowed.aspx. The test expects its own address to lie outside.
			Data.Provider.UserIPAddressAddRange(adminId, range.Id);
			try
			{
				Assert.EndsWith("/IpAddressNotAllowed.aspx", browser.Get("Home.aspx").Url.AbsolutePath);
				Assert.Contains("You may not log in from this IP address.", browser.Text);
			}
			finally
			{
				Data.Provider.UserIPAddressRemoveRange(adminId, range.Id);
			}
		}

		[Fact]
		public void AnonymousGoToLoginAndUsersMayNotAdminister()
		{
			Assert.EndsWith("/login.aspx", new Browser().Get("Administration.aspx").Url.AbsolutePath);
			TestUsers.Create("plainuser", "Plain2!", false);
			try
			{
				TestUsers.EnableOnly("plainuser");
				Browser browser = Browser.LoggedIn("plainuser", "Plain2!").Get("Administration.aspx");
				Assert.EndsWith("/noaccess.aspx", browser.Url.AbsolutePath);
				Assert.Contains("You do not have access to this page.", browser.Text);
			}
			finally
			{
				TestUsers.EnableOnly(Administrator);
			}
		}

		[Fact]
		public void MoreEnabledUsersThanLicensedHoldTheAdministratorAndSignOthersOut()
		{
			TestUsers.Create("unlicensed", "Unlicensed3!", false);
			Browser administrator = AdministratorBrowser();
			// This browser loads the login form before the second user is enabled and posts it
			// afterwards.
			Browser user = new Browser().Get("login.aspx");
			try
			{
				// Enables the second user directly, leaving the administrator enabled, so two
				// users exceed the one licensed. The administrator is then held on licenses.aspx,
				// and the other user is refused.
				Data.Execute("UPDATE tbUser SET Enabled = ? WHERE UserName = ?", true, "unlicensed");
				Assert.EndsWith("/licenses.aspx", administrator.Get("Home.aspx").Url.AbsolutePath);
				user.Post("LoginButton", "UserNameTextBox", "unlicensed", "PasswordTextBox", "Unlicensed3!");
				Assert.Contains("Your licensing is not up to date.", user.Text);
				Assert.EndsWith("/login.aspx", user.Get("Home.aspx").Url.AbsolutePath);
			}
			finally
			{
				TestUsers.EnableOnly(Administrator);
			}
		}

		[Fact]
		public void MobileBrowsersGetTheMobileRendering()
		{
			Browser phone = new Browser();
			phone.UserAgent = "Mozilla/5.0 (iPhone; CPU iPhone OS 17_0 like Mac OS X) Mobile/15E148";
			Assert.Contains("name=\"viewport\"", phone.Get("login.aspx").Html);
			Assert.Contains("style/mobile.css", phone.Html);
			Assert.DoesNotContain("name=\"viewport\"", new Browser().Get("login.aspx").Html);
		}

		[Fact]
		public void TokensRoundTripAndPlainNamesAreLocalUsersOfTheFirstOrganization()
		{
			AuthenticationTokenParser parser = new AuthenticationTokenParser();
			string userName;
			int organizationId, domainId;
			// A name that contains a pipe must survive Create and Parse unchanged, along with
			// organization 7 and domain 3.
			parser.Parse(parser.Create("a|b", 7, 3), out userName, out organizationId, out domainId);
			Assert.Equal(new object[] { "a|b", 7, 3 }, new object[] { userName, organizationId, domainId });
			// A bare name with no token structure parses as a local user of the first
			// organization, with Nulls.Numeric as the domain.
			parser.Parse("bob", out userName, out organizationId, out domainId);
			Assert.Equal(new object[] { "bob", Organization.FirstOrganizationId, Nulls.Numeric }, new object[] { userName, organizationId, domainId });
		}

		[Fact]
		public void RangesHoldTheAddressesFromStartToEnd()
		{
			IpAddressRange range = new IpAddressRange();
			range.StartIP = "192.168.1.10";
			range.EndIP = "192.168.1.20";
			// Both ends of the range count as inside, the first address past EndIP does not, and a
			// string that is not an address is never contained.
			Assert.True(range.Contains(Zendedex.Foundation.Input.IpAddress.ToNumber("192.168.1.10")));
			Assert.True(range.Contains(Zendedex.Foundation.Input.IpAddress.ToNumber("192.168.1.20")));
			Assert.False(range.Contains(Zendedex.Foundation.Input.IpAddress.ToNumber("192.168.1.21")));
			Assert.False(range.Contains(Zendedex.Foundation.Input.IpAddress.ToNumber("not an address")));
		}

		[Fact]
		public void LoginIsRefusedToDisabledAndLockedOutUsers()
		{
			TestUsers.Create("lockout", "Lockout4!", false);
			Authenticator authenticator = new Authenticator(new LoginProvider());
			try
			{
				// With the limit at 2, two bad passwords lock the account, so even the correct
				// password then gets AccountLocked.
				Data.Execute("UPDATE tbConfiguration SET MaxLoginFailures = ?", 2);
				Assert.False(authenticator.Authenticate("lockout", "bad", "").Authenticated);
				Assert.False(authenticator.Authenticate("lockout", "bad", "").Authenticated);
				AuthenticationStatus locked = authenticator.Authenticate("lockout", "Lockout4!", "");
				Assert.Equal(AuthenticationStatus.AccountLocked, locked.ResourceIdForMessage);
				Assert.False(locked.Authenticated);
				// Resets the failure count so that only the disabled flag decides the next result,
				// which is AccountDisabled.
				Data.Execute("UPDATE tbUser SET Enabled = ?, LoginFailures = ? WHERE UserName = ?", false, 0, "lockout");
				Assert.Equal(AuthenticationStatus.AccountDisabled, authenticator.Authenticate("lockout", "Lockout4!", "").ResourceIdForMessage);
			}
			finally
			{
				Data.Execute("UPDATE tbConfiguration SET MaxLoginFailures = ?", 5);
				TestUsers.EnableOnly(Administrator);
			}
		}

		[Fact]
		public void OneUserIsLicensedWithoutAValidKey()
		{
			TestUsers.EnableOnly(Administrator);
			// With the administrator as the only enabled user and no valid key, one user is
			// licensed and the licence is valid. Enabling a second user makes it invalid.
			Assert.Equal(1, License.GetLicensedUsers());
			Assert.True(License.IsValid());
			TestUsers.Create("second", "Second5!", false);
			Data.Execute("UPDATE tbUser SET Enabled = ? WHERE UserName = ?", true, "second");
			Assert.False(License.IsValid());
			TestUsers.EnableOnly(Administrator);
		}
	}
}
