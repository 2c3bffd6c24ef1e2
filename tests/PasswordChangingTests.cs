/*
 * Runs automatic password changing of expired secrets against a directory reached through
 * TestDirectory.Run. NewAccount and NewDomain return their own undo actions, which each test calls
 * in finally. MappedTemplate builds a template with password generation and 30-day expiry and maps
 * it on its mapping page. NewSecret stores a secret as the administrator with a back-dated change
 * date. Each ExpiredSecretMonitor.ChangeExpiredPasswords call is one monitor round, and results
 * are read back by reloading secrets, binding to the directory, and reading history and statuses.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Federator;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// Remote password changing against the directory stand-in (stubs/ldap). Without an add-on licence key
	/// the configuration pages show their note / NoAccess, so the monitor's rounds run through the business classes.
	/// </summary>
	[Collection("2 Site")]
	public class PasswordChangingTests
	{
		private const string Users = TestDirectory.Users;
		private const string OldPassword = "Old1!pass";
		private const string AdminDn = TestDirectory.AdminDn;
		private const string AdminPassword = TestDirectory.AdminPassword;

		/// <summary>A directory account with the old password, removed by the returned action.</summary>
		private static Action NewAccount(string account)
		{
			// The entry's dn is cn=account followed by the Users suffix. Run returns success as a
			// bool, asserted for the add but not for the later delete.
			Assert.True(TestDirectory.Run("ldapadd", AdminDn, AdminPassword, "dn: cn=" + account + Users + "\nobjectClass: user\ncn: " + account +
				"\nsn: " + account + "\nsAMAccountName: " + account + "\nuserPassword: " + OldPassword + "\n"));
			return () => TestDirectory.Run("ldapdelete", AdminDn, AdminPassword, "cn=" + account + Users + "\n");
		}

		/// <summary>An active domain on the stand-in, retired by the returned action.</summary>
		private static Action NewDomain()
		{
			TestSettings.UseSiteDatabase();
			Domain domain = new Domain();
			domain.DomainName = "localhost";
			domain.UserName = AdminDn;
			domain.Password = AdminPassword;
			domain.Active = true;
			// Ties the domain to the first organisation's configuration.
			domain.ConfigurationId = Configuration.Get(Organization.FirstOrganizationId).Id;
			domain.Save();
			// Undoing deactivates and saves the domain instead of deleting it.
			return () => { domain.Active = false; domain.Save(); };
		}

		/// <summary>A template (Domain, Username, Password of 20 of "abc123" expiring after 30 days, Notes) mapped to the
		/// directory account type on its mapping page.</summary>
		private static SecretType MappedTemplate()
		{
			// Ticks keep template names distinct between runs. Field indexes 0 to 3 are Domain,
			// Username, Password and Notes.
			SecretType type = SecretTypeTests.NewTemplate("Directory account " + DateTime.Now.Ticks, "Domain", "Username", "*Password", "Notes");
			DataRow[] fields = type.GetAllSecretFields(type.TypeID).Rows.Cast<DataRow>().ToArray();
			// These settings produce the 20-character password the first test matches with
			// ^[abc123]{20}$.
			fields[2]["GeneratePasswordLength"] = 20;
			fields[2]["GeneratePasswordCharacterSet"] = "abc123";
			type.UpdateSecretField(fields[2]);
			// With expiry on the password field after 30 days, a secret changed 31 days ago is
			// expired and one changed 29 days ago is not.
			type.ExpirationFieldId = (int)fields[2]["SecretFieldId"];
			type.ExpirationDays = 30;
			type.Save();
			Browser browser = SecretTypeTests.Administrator().Get("SecretTypeEditPasswordChanging.aspx?secrettypeid=" + type.TypeID);
			// The first post is refused because two dropdowns end up on the same template field.
			browser.Post("SaveButton", "ctl01$SecretTypeFieldDropDown", fields[0]["SecretFieldId"].ToString());
			Assert.Contains("Map each password field to a different template field.", browser.Text);
			// Mapped first to Notes, then to Domain: Notes is mapped no more.
			browser.Post("SaveButton", "ctl00$SecretTypeFieldDropDown", fields[3]["SecretFieldId"].ToString(),
				"ctl01$SecretTypeFieldDropDown", fields[1]["SecretFieldId"].ToString(), "ctl02$SecretTypeFieldDropDown", fields[2]["SecretFieldId"].ToString());
			// A successful save redirects to the template edit page. The path is lower-cased
			// before the comparison.
			browser.Get("SecretTypeEditPasswordChanging.aspx?secrettypeid=" + type.TypeID).Post("SaveButton", "ctl00$SecretTypeFieldDropDown", fields[0]["SecretFieldId"].ToString());
			Assert.EndsWith("/secrettypeedit.aspx", browser.Url.AbsolutePath.ToLower());
			// Row 3 is Notes, which lost its mapping when Domain took the first password field.
			Assert.Equal(DBNull.Value, type.GetAllSecretFields(type.TypeID).Rows[3]["PasswordTypeFieldId"]);
			// Reloaded so the returned object carries the mapping the page saved.
			return SecretType.Get(type.TypeID);
		}

		/// <summary>A secret of the administrator for the directory account, auto-change on, its password changed the days ago.</summary>
		private static Secret NewSecret(SecretType type, string account, int daysAgo)
		{
			// Secrets are created as the first organisation's administrator, bound to the current
			// thread.
			User administrator = User.Load(TestSettings.AdministratorName, Organization.FirstOrganizationId);
			((ThreadContextAuthenticationProvider)ServiceLocator.Authentication).SetThreadAuthentication(Thread.CurrentThread, administrator);
			Secret secret = new Secret();
			secret.SecretTypeID = type.TypeID;
			secret.SecretName = account + " " + daysAgo;
			secret.AutoChangeOnExpiration = true;
			secret.ExpiredFieldChangedDate = DateTime.Now.AddDays(-daysAgo);
			// Fills items 0 to 2 (Domain, Username, Password) and leaves Notes empty.
			string[] values = { "LOCALHOST", account, OldPassword };
			for (int i = 0; i < values.Length; i++)
				secret.SecretItems.Rows[i]["ItemValue"] = values[i];
			secret.Save();
			return secret;
		}

		private static string Password(Secret secret)
		{
			// Reloads the secret so the value comes from storage, not from the object in memory.
			return (string)Secret.Load(secret.Id).SecretItems.Rows[2]["ItemValue"];
		}

		[Fact]
		public void AnExpiredDirectoryPasswordIsChangedInTheDirectoryAndInTheSecret()
		{
			string account = "changed" + DateTime.Now.Ticks;
			Action removeAccount = NewAccount(account), retireDomain = NewDomain();
			try
			{
				SecretType type = MappedTemplate();
				Assert.True(type.PasswordTypeReady);
				Assert.Equal(PasswordType.GetByName("Active Directory Account").PasswordTypeId, type.PasswordTypeId);
				string name = "Directory secret " + account;
				Browser browser = SecretTypeTests.Administrator().Get("SecretView.aspx?secrettypeid=" + type.TypeID).Post("SaveEditButton", "SecretNameTextBox", name,
					"ctl00$ItemValueTextBox", "LOCALHOST", "ctl01$ItemValueTextBox", account, "ctl02$ItemValueTextBox", OldPassword, "AutoChangeCheckBox", "on");
				// MAX(SecretId) picks the newest secret with that name.
				Secret secret = Secret.Load((int)Data.QueryRow("SELECT MAX(SecretId) FROM tbSecret WHERE SecretName = ?", name)[0]);
				Assert.True(secret.AutoChangeOnExpiration);
				Assert.Equal(OldPassword, Password(secret));
				// Back-dated to 31 days, one day past the 30-day expiry, so the next round picks
				// it up.
				Data.Execute("UPDATE tbSecret SET ExpiredFieldChangedDate = ? WHERE SecretId = ?", DateTime.Now.AddDays(-31), secret.Id);

				ExpiredSecretMonitor.ChangeExpiredPasswords();
				string password = Password(secret);
				Assert.Matches("^[abc123]{20}$", password);
				// The new password must bind in the directory, and the old one must no longer
				// bind.
				Assert.True(TestDirectory.Run("ldapwhoami", "cn=" + account + Users, password));
				Assert.False(TestDirectory.Run("ldapwhoami", "cn=" + account + Users, OldPassword));
				int itemId = (int)Secret.Load(secret.Id).SecretItems.Rows[2]["SecretItemId"];
				// History lists the new value first, then the old one.
				Assert.Equal(new[] { password, OldPassword }, SecretItemHistory.GetAllBySecretItemId(itemId).Select(h => h.NewValue));
				Assert.Contains(ExpiredSecretMonitor.GetPasswordChangeStatuses(), s => s.StatusMessage == "Changed the password of the secret " + secret.SecretName + ".");

				browser.Get("ConfigurationPasswordChanging.aspx");
				// Without an add-on licence the configuration page shows its note and no log, and
				// the edit page redirects to noaccess.
				Assert.Contains("needs a remote password changing add-on license", browser.Text);
				Assert.DoesNotContain("Password Changing Log", browser.Text);
				Assert.EndsWith("/noaccess.aspx", browser.Get("ConfigurationPasswordChangingEdit.aspx").Url.AbsolutePath.ToLower());
			}
			finally
			{
				removeAccount();
				retireDomain();
			}
		}

		[Fact]
		public void ASecretWhoseAccountIsNotInTheDirectoryIsLeftOutOfSync()
		{
			Action retireDomain = NewDomain();
			Secret secret = null;
			try
			{
				// The account is never added, so the change fails, the secret keeps the old
				// password, and it is listed as out of sync.
				secret = NewSecret(MappedTemplate(), "missing" + DateTime.Now.Ticks, 31);
				ExpiredSecretMonitor.ChangeExpiredPasswords();
				Assert.Equal(OldPassword, Password(secret));
				Assert.Contains(ExpiredSecretMonitor.GetPasswordChangeStatuses(), s => s.StatusMessage.StartsWith("The password of the secret " + secret.SecretName + " could not be changed: The account"));
				Browser browser = SecretTypeTests.Administrator().Get("SecretOutOfSyncPasswords.aspx");
				Assert.Matches("secretid=" + secret.Id + "\">" + secret.SecretName + "<", browser.Html);
				Assert.Contains("Some of your secrets' passwords could not be changed and are out of sync.", browser.Get("Home.aspx").Text);
			}
			finally
			{
				retireDomain();
				// secret stays null when NewSecret throws, so there is nothing to delete.
				if (secret != null)
					Data.Execute("DELETE FROM tbSecret WHERE SecretId = ?", secret.Id);
			}
		}

		[Fact]
		public void OnlyActiveSecretsWithAutoChangeOnPastTheirExpirationOfAMappedTemplateAreChanged()
		{
			string account = "kept" + DateTime.Now.Ticks;
			Action removeAccount = NewAccount(account), retireDomain = NewDomain();
			try
			{
				SecretType type = MappedTemplate();
				// 29 days is not yet expired, 31 days has auto-change turned off below, and 32
				// days is made inactive below.
				Secret notExpired = NewSecret(type, account, 29), off = NewSecret(type, account, 31), inactive = NewSecret(type, account, 32);
				Data.Execute("UPDATE tbSecret SET AutoChangeOnExpiration = ? WHERE SecretId = ?", false, off.Id);
				Data.Execute("UPDATE tbSecret SET Active = ? WHERE SecretId = ?", false, inactive.Id);
				// This template expires its password but is never mapped.
				SecretType unmapped = SecretTypeTests.NewTemplate("Unmapped " + account, "Domain", "Username", "*Password");
				unmapped.ExpirationFieldId = (int)unmapped.GetAllPasswordFields().Rows[0]["SecretFieldId"];
				unmapped.ExpirationDays = 30;
				unmapped.Save();
				Secret notMapped = NewSecret(unmapped, account, 31);
				ExpiredSecretMonitor.ChangeExpiredPasswords();
				Assert.All(new[] { notExpired, off, inactive, notMapped }, secret => Assert.Equal(OldPassword, Password(secret)));
				Assert.True(TestDirectory.Run("ldapwhoami", "cn=" + account + Users, OldPassword));

				// Back-dating makes this secret eligible. The next round changes it, and a further
				// round leaves it as it is, so a successful change must restart its expiry.
				Data.Execute("UPDATE tbSecret SET ExpiredFieldChangedDate = ? WHERE SecretId = ?", DateTime.Now.AddDays(-31), notExpired.Id);
				ExpiredSecretMonitor.ChangeExpiredPasswords();
				string password = Password(notExpired);
				Assert.NotEqual(OldPassword, password);
				ExpiredSecretMonitor.ChangeExpiredPasswords();
				Assert.Equal(password, Password(notExpired));
			}
			finally
			{
				removeAccount();
				retireDomain();
			}
		}
	}
}
