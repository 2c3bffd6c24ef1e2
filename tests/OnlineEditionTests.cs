/*
 * Drives the multi-organisation mode over HTTPS and through the business classes. WithProvisioning
 * turns on the ProvisioningEnabled value in the site's web.config, waits until the site follows,
 * runs the test, and turns it off again in finally. Tests that work through business classes
 * create their organisations first and only wrap the browser part. ActAs binds a loaded user to
 * the current thread's authentication, so calls such as User.GetAll, Folder.GetAll and
 * License.IsValid run inside that user's organisation.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;
	using Group = Zendedex.ihawu.Business.Group;

	/// <summary>The online edition over HTTPS, with the setting ProvisioningEnabled turned on in the test site's
	/// web.config (the application restarts) and off again afterwards; and the organisations kept apart.</summary>
	[Collection("2 Site")]
	public class OnlineEditionTests
	{
		private const string Password = "Online1!";
		private static readonly string SiteUrl = new Uri("https://127.0.0.1:" + TestSettings.Get("HTTPS_PORT", "443") + "/").ToString();

		private static void SetProvisioning(bool enabled)
		{
			string config = Path.Combine(TestSettings.SiteDirectory, "web.config");
			// Keeps the captured `"ProvisioningEnabled" value=` and replaces the quoted word after
			// it. bool.ToString gives "True", so it is lower-cased.
			File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "(\"ProvisioningEnabled\" value=)\"\\w+\"", "$1\"" + enabled.ToString().ToLower() + "\""));
			// Sign-up stays on its page only with the setting on.
			for (int i = 0; i < 50 && new Browser().Get(SiteUrl + "SignUp.aspx").Url.AbsolutePath.EndsWith("SignUp.aspx") != enabled; i++)
				Thread.Sleep(200);
		}

		private static void WithProvisioning(Action test)
		{
			try
			{
				SetProvisioning(true);
				test();
			}
			finally
			{
				SetProvisioning(false);
			}
		}

		private static User ActAs(string userName, int organizationId)
		{
			TestSettings.UseSiteDatabase();
			// The cast throws InvalidCastException unless the configured provider is the
			// thread-context one.
			User user = User.Load(userName, organizationId);
			((ThreadContextAuthenticationProvider)ServiceLocator.Authentication).SetThreadAuthentication(Thread.CurrentThread, user);
			return user;
		}

		[Fact]
		public void OrganisationsSignUpAndGetTheirCodes()
		{
			WithProvisioning(() =>
			{
				// Each sign-up first lacks the agreement, then has mismatched passwords, and only
				// the third post succeeds.
				string[] codes = new[] { "north", "south" }.Select(name =>
				{
					Browser browser = new Browser().Get(SiteUrl + "SignUp.aspx").Post("SignUpButton", "UserNameTextBox", name,
						"EmailTextBox", name + "@example.test", "PasswordTextBox", Password, "ConfirmPasswordTextBox", Password);
					Assert.Contains("You must accept the agreement.", browser.Text);
					browser.Post("SignUpButton", "PasswordTextBox", Password, "ConfirmPasswordTextBox", "other", "AgreementCheckBox", "on");
					Assert.Contains("The passwords must match.", browser.Text);
					browser.Post("SignUpButton", "PasswordTextBox", Password, "ConfirmPasswordTextBox", Password, "AgreementCheckBox", "on");
					Assert.Equal(SiteUrl + "signupwelcome.aspx", browser.Url.ToString());
					// The organisation's code is read back from the database by name, column 0 of
					// the row.
					string code = (string)Data.QueryRow("SELECT OrganizationCode FROM tbOrganization WHERE OrganizationName = ?", name)[0];
					Assert.Contains(name + " (" + code + ")", browser.Text);
					Assert.Contains("Welcome, " + name + " . Your organization code is " + code, browser.Text);
					return code;
				}).ToArray();
				Assert.NotEqual(codes[0], codes[1]);
			});
		}

		[Fact]
		public void MembersLogInWithTheirCodeAndSeeOnlyTheirOrganisation()
		{
			TestSettings.UseSiteDatabase();
			// Each organisation's user has the organisation's own name, which is what ActAs and
			// the login form use below.
			Organization[] organizations = { Organization.New("east", "east@example.test", Password), Organization.New("west", "west@example.test", Password) };
			int[] secrets = organizations.Select(organization =>
			{
				SecretType type = new SecretType();
				type.Name = "Login";
				type.Active = true;
				type.OrganizationId = organization.Id;
				type.Save();
				// Switching first makes the secret belong to that organisation's user.
				ActAs(organization.OrganizationName, organization.Id);
				Secret secret = new Secret();
				secret.SecretTypeID = type.TypeID;
				secret.SecretName = organization.OrganizationName + " secret";
				secret.Save();
				return secret.Id;
			}).ToArray();
			WithProvisioning(() =>
			{
				for (int i = 0; i < 2; i++)
				{
					string name = organizations[i].OrganizationName, other = organizations[1 - i].OrganizationName;
					// With i = 0, east logs in with west's code and must fail, then succeeds with
					// its own. With i = 1 the roles swap.
					Browser browser = new Browser().Get(SiteUrl + "login.aspx").Post("LoginButton", "OrganizationCodeTextBox", organizations[1 - i].OrganizationCode,
						"UserNameTextBox", name, "PasswordTextBox", Password);
					Assert.Contains("Login failed.", browser.Text);
					browser.Post("LoginButton", "OrganizationCodeTextBox", organizations[i].OrganizationCode, "UserNameTextBox", name, "PasswordTextBox", Password);
					Assert.Equal(SiteUrl + "Home.aspx", browser.Url.ToString());
					Assert.Contains(name + " secret", browser.Text);
					Assert.DoesNotContain(other + " secret", browser.Text);
					browser.Get(SiteUrl + "Users.aspx");
					Assert.Contains(name + "@example.test", browser.Text);
					Assert.DoesNotContain(other + "@example.test", browser.Text);
					Assert.DoesNotContain(TestSettings.AdministratorName, browser.Text);
					// The other organisation's secret id leads to noaccess, while its own stays on
					// SecretView.
					Assert.EndsWith("/noaccess.aspx", browser.Get(SiteUrl + "SecretView.aspx?secretid=" + secrets[1 - i]).Url.AbsolutePath);
					Assert.EndsWith("/SecretView.aspx", browser.Get(SiteUrl + "SecretView.aspx?secretid=" + secrets[i]).Url.AbsolutePath);
				}
			});
		}

		[Fact]
		public void ListsAndTheLicenceKeepToTheSignedInUsersOrganisation()
		{
			TestSettings.UseSiteDatabase();
			Organization organization = Organization.New("solo", "solo@example.test", Password);
			// Acting as the first organisation's administrator puts the folder in that
			// organisation.
			ActAs(TestSettings.AdministratorName, Organization.FirstOrganizationId);
			Folder folder = new Folder();
			folder.FolderName = "First organisation's folder";
			folder.Save();
			try
			{
				User solo = ActAs("solo", organization.Id);
				Assert.True(solo.IsAdministrator());
				Assert.Equal(organization.Id, Configuration.Instance.OrganizationId);
				Assert.Equal(new[] { "solo" }, User.GetAll().Select(user => user.UserName));
				Assert.Equal(new[] { "solo" }, Group.GetAllIncludingPersonal().Select(group => group.Name));
				Assert.Empty(Folder.GetAll());
				Assert.False(Folder.MayLoad(folder.FolderId));
				Assert.Empty(SecretType.GetAll());
				Assert.Empty(License.GetAll());
				// One enabled user per organisation without a key: the first organisation's users do not count here.
				Assert.True(License.IsValid());
				User second = new User();
				second.UserName = second.DisplayName = "solo-two";
				second.Password = Password;
				second.OrganizationId = organization.Id;
				second.SaveInitialUser();
				// Adding a second enabled user in solo makes its licence check fail.
				Assert.False(License.IsValid());
				ActAs(TestSettings.AdministratorName, Organization.FirstOrganizationId);
				// Back in the first organisation, no user of another organisation is listed.
				Assert.DoesNotContain(User.GetAll(), user => user.OrganizationId != Organization.FirstOrganizationId);
			}
			finally
			{
				Folder.Delete(folder.FolderId);
			}
		}
	}
}
