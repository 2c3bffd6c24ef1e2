/*
 * Exercises secrets end to end: creating, validating, viewing masked and editing through
 * SecretView, then history, audit, recent and expired lists, search, the user audit report,
 * encryption at rest, access checks and the expiration rule. Helpers switch the business layer's
 * thread identity with ActAs and create secrets directly through the business classes. Tests can
 * therefore mix page requests from the administrator's browser with direct calls and SQL against
 * the site database. Several tests backdate ExpiredFieldChangedDate in SQL to move a secret across
 * its expiration boundary without waiting.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>Secrets: SecretView and the pages around it, and the secret rules of the business layer.
	/// Template 1 is the seeded "Web Password" (URL, Username, Password, Notes).</summary>
	[Collection("2 Site")]
	public class SecretTests
	{
		/// <summary>
		/// Builds the posted name of a field's value box in the secret form's repeater; the index
		/// follows a fixed zero, so Value(2) gives SecretItemsRepeater$ctl02$ItemValueTextBox and
		/// only indexes 0 to 9 fit.
		/// </summary>
		private static string Value(int field)
		{
			return "SecretItemsRepeater$ctl0" + field + "$ItemValueTextBox";
		}

		/// <summary>The business classes work for this user on this thread.</summary>
		internal static User ActAs(string userName)
		{
			// The site database is selected first so the user comes from the database the site
			// uses; the cast requires the registered authentication provider to be the
			// thread-context one.
			TestSettings.UseSiteDatabase();
			User user = User.Load(userName, Organization.FirstOrganizationId);
			((ThreadContextAuthenticationProvider)ServiceLocator.Authentication).SetThreadAuthentication(Thread.CurrentThread, user);
			return user;
		}

		internal static Secret NewSecret(int secretTypeId, string name, params string[] values)
		{
			// Secrets are saved as the administrator, so a call leaves the thread acting as the
			// administrator.
			ActAs(TestSettings.AdministratorName);
			Secret secret = new Secret();
			secret.SecretTypeID = secretTypeId;
			secret.SecretName = name;
			for (int i = 0; i < values.Length; i++)
				secret.SecretItems.Rows[i]["ItemValue"] = values[i];
			secret.Save();
			return secret;
		}

		private static int SecretId(string name)
		{
			// MAX picks the newest secret of that name, since several may share it; if none exists
			// the result is null and the cast throws.
			return (int)Data.QueryRow("SELECT MAX(SecretId) FROM tbSecret WHERE SecretName = ?", name)[0];
		}

		/// <summary>A template with a Host field and a Password field that expires after 30 days and keeps two values.</summary>
		private static SecretType ExpiringTemplate(string name)
		{
			SecretType type = SecretTypeTests.NewTemplate(name, "Host", "*Password");
			DataRow password = type.GetAllPasswordFields().Rows[0];
			// Keeping two values is what the history test relies on: after first, second and
			// third, only second and third remain.
			password["HistoryLength"] = 2;
			type.UpdateSecretField(password);
			// Expiration is tied to the password field, so only changing that field restarts the
			// 30-day count.
			type.ExpirationFieldId = (int)password["SecretFieldId"];
			type.ExpirationDays = 30;
			type.Save();
			return type;
		}

		[Fact]
		public void SecretsAreCreatedWithAGeneratedPasswordViewedMaskedAndEdited()
		{
			Browser browser = SecretTypeTests.Administrator().Get("SecretView.aspx?secrettypeid=1");
			// An empty name is posted first to see the name validation message.
			browser.Post("SaveEditButton", "SecretNameTextBox", "");
			Assert.Contains("Enter a secret name.", browser.Text);
			// 4000 characters in Notes, index 3, exceed the asserted 3968 limit, so the save
			// fails.
			browser.Post("SaveEditButton", "SecretNameTextBox", "Bank", Value(3), new string('x', 4000));
			Assert.Contains("Please only enter 3968 characters or less in \"Notes\".", browser.Text);
			// Generating a password posts the rest of the form too, so the filled fields survive
			// into the next save; the URL carries an ampersand to check its escaping later.
			browser.Post("GeneratePasswordButton", "SecretNameTextBox", "Bank", Value(0), "https://bank.example/?a=1&b=2", Value(1), "alice", Value(3), "");
			string password = browser.Fields()[browser.FieldName(Value(2))];
			Assert.Equal(12, password.Length);
			browser.Post("SaveEditButton");
			Assert.Contains("Secret Name Bank Folder None URL https://bank.example/?a=1&b=2 Copy History Username alice", browser.Text);
			// In the HTML the URL becomes a link with the ampersand encoded, opening in a new
			// window.
			Assert.Contains("href=\"https://bank.example/?a=1&amp;b=2\" target=\"_blank\"", browser.Html);
			// The strength script receives the password JavaScript-escaped, and the ids name
			// repeater row ctl02, the Password field.
			Assert.Contains("EvalPwd('" + HttpUtility.JavaScriptStringEncode(password) + "','SecretItemDisplay_SecretItemsRepeater_ctl02_PasswordStrength1_iWeak'", browser.Html);
			Assert.Contains("id=\"SecretItemDisplay_SecretItemsRepeater_ctl02_PasswordStrength1_iWeak\"", browser.Html);
			// A second secret from the same template, so the lookup below must tell Bank from Bank
			// Two by exact name.
			browser.Get("SecretView.aspx?secrettypeid=1").Post("SaveEditButton", "SecretNameTextBox", "Bank Two", Value(1), "bob");
			Assert.Contains("Username bob", browser.Text);

			int id = SecretId("Bank"), administratorId = ActAs(TestSettings.AdministratorName).Id;
			// INSERT IGNORE leaves an existing row in place; while this preference row exists the
			// view below is expected masked, and the finally deletes it so later requests see the
			// plain view.
			Data.Execute("INSERT IGNORE INTO tbUserPreference (UserId, PreferenceId) VALUES (?, ?)", administratorId, 1);
			try
			{
				browser.Get("SecretView.aspx?secretid=" + id);
				Assert.Contains("Password ********** Copy", browser.Text);
				Assert.DoesNotContain(password, browser.Text);
				// The unmask link works on mouse down and carries no href.
				string lockLink = Regex.Match(browser.Html, "<a[^>]*UnMaskPasswordLink[^>]*>").Value;
				Assert.Contains("onmousedown=\"UnmaskPassword(", lockLink);
				Assert.DoesNotContain("href", lockLink);
			}
			finally
			{
				Data.Execute("DELETE FROM tbUserPreference WHERE UserId = ? AND PreferenceId = ?", administratorId, 1);
			}
			browser.Post("EditSecretButton").Post("SaveEditButton", Value(1), "carol");
			Assert.Contains("Username carol", browser.Text);
			// The edit reaches the stored secret; row 1 is the Username field.
			Assert.Equal("carol", Secret.Load(id).SecretItems.Rows[1]["ItemValue"]);
		}

		[Fact]
		public void HistoryAuditRecentAndExpiredFollowTheSecret()
		{
			SecretType type = ExpiringTemplate("Rotating");
			Browser browser = SecretTypeTests.Administrator().Get("SecretView.aspx?secrettypeid=" + type.TypeID);
			browser.Post("SaveEditButton", "SecretNameTextBox", "Rotating Server", Value(0), "host1", Value(1), "first");
			int id = SecretId("Rotating Server");
			// Two edits of the password give it three values in all.
			browser.Get("SecretView.aspx?secretid=" + id).Post("EditSecretButton").Post("SaveEditButton", Value(1), "second");
			browser.Post("EditSecretButton").Post("SaveEditButton", Value(1), "third");

			// The second history link belongs to the Password field, the template's second field.
			string history = Regex.Matches(browser.Html, "SecretItemValueHistory.aspx\\?SecretItemId=\\d+")[1].Value;
			string values = browser.Get(history).Text;
			Assert.Contains("Field: Password", values);
			Assert.Contains("third", values);
			Assert.Contains("second", values);
			// With a history length of two, the first value is dropped.
			Assert.DoesNotContain("first", values);
			string audit = browser.Get("AuditSecretView.aspx?secretid=" + id).Text;
			// The audit lists entries newest first: two edits, the view from opening the page,
			// then the creation.
			Assert.Matches("Rotating Server .*Administrator Edit .*Administrator Edit .*Administrator View .*Administrator Create", audit);
			Assert.Contains("Rotating Server Rotating", browser.Get("SecretRecent.aspx").Text);

			Assert.DoesNotContain("Rotating Server", browser.Get("SecretExpired.aspx").Text);
			// Backdating the last change of the expiration field by 31 days puts the secret one
			// day past its 30-day limit, which the view reports.
			Data.Execute("UPDATE tbSecret SET ExpiredFieldChangedDate = ? WHERE SecretId = ?", DateTime.Now.AddDays(-31), id);
			Assert.Contains("Rotating Server Rotating", browser.Get("SecretExpired.aspx").Text);
			Assert.Contains("Expired 1 day(s) ago.", browser.Get("SecretView.aspx?secretid=" + id).Text);
		}

		[Fact]
		public void HomeSearchListsOnlyTheMatchingSecretsWithLinks()
		{
			Secret alpha = NewSecret(1, "Searchable Alpha");
			NewSecret(1, "Searchable Beta");
			NewSecret(1, "Other Gamma");
			// The search box posts without a button and the page redirects with a term parameter;
			// both words must match, so Beta is left out.
			Browser browser = SecretTypeTests.Administrator().Get("Home.aspx").Post(null, "Search", "able al");
			Assert.Contains("term=able", browser.Url.Query);
			Assert.Contains("Searchable Alpha", browser.Text);
			Assert.DoesNotContain("Searchable Beta", browser.Text);
			Assert.Contains("href=\"SecretView.aspx?secretid=" + alpha.Id + "\"", browser.Html);
			// The search parameter is accepted as well as term.
			browser.Get("Home.aspx?search=Searchable");
			Assert.Contains("Searchable Beta", browser.Text);
			Assert.DoesNotContain("Other Gamma", browser.Text);
			Assert.Contains("There are no secrets.", browser.Get("Home.aspx?term=nothing+like+this").Text);
		}

		[Fact]
		public void UserAuditReportListsTheSecretsAccessedBetweenTwoDates()
		{
			// AddAuditView records a view, so the report holds both a View and a Create for this
			// secret.
			Secret.AddAuditView(NewSecret(1, "Audited").Id);
			Secret marked = NewSecret(1, "<b>Marked</b>");
			// Dates are posted to the calendar fields in yyyy-MM-dd form.
			string today = DateTime.Today.ToString("yyyy-MM-dd"), yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
			Browser browser = SecretTypeTests.Administrator().Get("ReportsUserAudit.aspx");
			browser.Post("SearchHistoryButton", "StartingCalendar", yesterday, "EndingCalendar", today);
			Assert.Contains("Audited Web Password View", browser.Text);
			Assert.Contains("Audited Web Password Create", browser.Text);
			// A name with markup shows as text, here and on the secret's page.
			Assert.Contains("&lt;b&gt;Marked&lt;/b&gt;", browser.Html);
			Assert.DoesNotContain("<b>Marked", browser.Html);
			Assert.Contains("id=\"SecretNameTextBox\">&lt;b&gt;Marked&lt;/b&gt;<", browser.Get("SecretView.aspx?secretid=" + marked.Id).Html);
			browser.Get("ReportsUserAudit.aspx");
			// A range ending yesterday excludes today's entries.
			browser.Post("SearchHistoryButton", "StartingCalendar", yesterday, "EndingCalendar", yesterday);
			Assert.DoesNotContain("Audited", browser.Text);
			// A start date after the end date is rejected.
			browser.Post("SearchHistoryButton", "StartingCalendar", today, "EndingCalendar", yesterday);
			Assert.Contains("Please select a starting date that occurs before the ending date.", browser.Text);
		}

		[Fact]
		public void SecretValuesAndTheirHistoryAreStoredEncrypted()
		{
			Secret secret = NewSecret(1, "Encrypted", "https://encrypted.example/", "eve", "Plain-Pass-123");
			// Current values and every new value recorded in history are checked together.
			DataTable stored = Data.Query("SELECT ItemValue FROM tbSecretItem WHERE SecretId = ? UNION ALL SELECT NewValue FROM tbSecretItemHistory WHERE SecretId = ?", secret.Id, secret.Id);
			string[] values = stored.Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
			Assert.All(values, v => Assert.DoesNotContain("Plain-Pass", v));
			Assert.All(values, v => Assert.DoesNotContain("eve", v));
			// At least one stored value decrypts to the plain password, so the values are the same
			// data encrypted.
			Assert.Contains("Plain-Pass-123", values.Select(v => EncryptionConfiguration.Decrypt(v, true)));
			// Loading the secret gives back the decrypted value in row 2, the Password field.
			Assert.Equal("Plain-Pass-123", Secret.Load(secret.Id).SecretItems.Rows[2]["ItemValue"]);
		}

		[Fact]
		public void OnlyTheCreatorMayLoadEditAndShareTheSecret()
		{
			Secret secret = NewSecret(1, "Private");
			Assert.True(Secret.MayLoad(secret.Id));
			Assert.True(Secret.Load(secret.Id).MayShare());
			TestUsers.Create("outsider", "Outsider1!", false);
			try
			{
				// From here the business layer acts as the outsider, who holds no permission on
				// the administrator's secret.
				User outsider = ActAs("outsider");
				Assert.False(Secret.MayLoad(secret.Id));
				Assert.False(secret.MayShare());
				Assert.False(SecretPermission.UserHasPermission(secret.Id, outsider, SecretPermission.PermissionType.Edit));
				Assert.DoesNotContain("Private", Searcher.Search("Private", SearcherActive.NotUsed, -1, -1).Cast<Secret>().Select(s => s.SecretName));
				// Saving someone else's secret throws rather than writing.
				Assert.Throws<UnauthorizedAccessException>(() => secret.Save());
			}
			finally
			{
				TestUsers.EnableOnly(TestSettings.AdministratorName);
			}
		}

		[Fact]
		public void ASecretExpiresItsDaysAfterTheLastChangeOfTheExpirationField()
		{
			SecretType type = ExpiringTemplate("Expiry Rule");
			Secret secret = NewSecret(type.TypeID, "Expiry Rule Secret", "host", "pass");
			// Asks the data provider for the administrator's expired secrets on each call; ActAs
			// runs inside, so the check stays under the administrator.
			Func<bool> expired = () => Data.Provider.SecretGetAllExpiredForUser(ActAs(TestSettings.AdministratorName).Id).Rows.Cast<DataRow>().Any(r => (int)r["SecretId"] == secret.Id);
			// 29 days back is inside the 30-day limit; 31 days back is past it.
			Data.Execute("UPDATE tbSecret SET ExpiredFieldChangedDate = ? WHERE SecretId = ?", DateTime.Now.AddDays(-29), secret.Id);
			Assert.False(expired());
			Data.Execute("UPDATE tbSecret SET ExpiredFieldChangedDate = ? WHERE SecretId = ?", DateTime.Now.AddDays(-31), secret.Id);
			Assert.True(expired());
			secret = Secret.Load(secret.Id);
			secret.SecretItems.Rows[0]["ItemValue"] = "other host";
			secret.Save();
			// Changing Host, which isn't the expiration field, leaves the date alone, so the
			// secret stays expired.
			Assert.True(expired());
			secret.SecretItems.Rows[1]["ItemValue"] = "new pass";
			secret.Save();
			// Changing the password resets the date, so the secret is no longer expired.
			Assert.False(expired());
		}
	}
}
