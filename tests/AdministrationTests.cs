/*
 * Drives the running site through Browser as the administrator: it creates, edits and disables
 * users, reads an audit trail, builds a group, and keeps IP ranges, one of which bars a login. One
 * test checks User.Exists directly. Results are checked on the pages' flattened text and, where a
 * page cannot show them, through the business classes.
 */
using System.Text.RegularExpressions;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// The administration pages on the running site: users, their audit trail, groups and IP ranges.
	/// A second enabled user breaks the licence (one user without a key), so users are disabled again at once.
	/// </summary>
	[Collection("2 Site")]
	public class AdministrationTests
	{
		private const string Administrator = TestSettings.AdministratorName;

		/// <summary>
		/// EnableOnly runs before the login, so a user left enabled by an earlier test cannot break
		/// the licence here.
		/// </summary>
		private static Browser AdministratorBrowser()
		{
			TestUsers.EnableOnly(Administrator);
			return Browser.LoggedIn(Administrator, TestSettings.AdministratorPassword);
		}

		/// <summary>
		/// Posts a new user with the Enabled box unticked, so the user is saved disabled. The
		/// returned browser holds the site's answer: the user view on success, or the form with its
		/// error.
		/// </summary>
		private static Browser NewUser(Browser browser, string userName, string password, string confirm)
		{
			return browser.Get("UserEdit.aspx").Post("SaveButton", "UserNameTextBox", userName, "DisplayNameTextBox", userName + " Display",
				"PasswordTextBox", password, "ConfirmTextBox", confirm, "EnabledCheckBox", null);
		}

		[Fact]
		public void UsersAreCreatedListedEditedAndDisabled()
		{
			Browser browser = AdministratorBrowser();
			try
			{
				browser.Get("UserEdit.aspx").Post("SaveButton", "UserNameTextBox", "carol", "DisplayNameTextBox", "Carol",
					"EmailAddressTextBox", "carol@example.test", "PasswordTextBox", "Carol1!x", "ConfirmTextBox", "Carol1!x");
				Assert.Contains("/UserView.aspx", browser.Url.AbsolutePath);
				Assert.Contains("User Name carol Display Name Carol E-mail carol@example.test User Type User Domain Local Enabled Yes", browser.Text);
				Assert.Contains("carol Carol carol@example.test User Yes Local", browser.Get("Users.aspx").Text);

				// The lookahead picks the UserView link whose text reads carol, whatever that
				// user's id is.
				browser.Get(Regex.Match(browser.Html, "UserView.aspx\\?Userid=\\d+(?=\"><span[^>]*>carol<)").Value).Post("EditButton");
				// The quotes and ampersand in the display name check the encoding on each page.
				// Unticking Enabled hides carol from the default list.
				browser.Post("SaveButton", "DisplayNameTextBox", "Carol \"Edited\" & Co", "EnabledCheckBox", null);
				Assert.Contains("Display Name Carol \"Edited\" & Co", browser.Text);
				Assert.Contains("Enabled No", browser.Text);
				Assert.DoesNotContain("Carol \"Edited\"", browser.Get("Users.aspx").Text);
				Assert.Contains("carol Carol \"Edited\" & Co carol@example.test User No", browser.PostBackEvent("ShowInactiveUsersCheckBox", "", "ShowInactiveUsersCheckBox", "on").Text);
				// Saved to a file, the list is CSV with the names as they read.
				Assert.Contains("\"carol\",\"Carol \"\"Edited\"\" & Co\",\"carol@example.test\"", browser.PostBackEvent("SaveToFile", "").Html);

				// Each refused save stays on the form, whose text carries the error, and carl is
				// never stored.
				Assert.Contains("The user name is already in use.", NewUser(browser, "carol", "Carol2!x", "Carol2!x").Text);
				Assert.Contains("The password and the confirmation do not match.", NewUser(browser, "carl", "Carl1!xx", "Carl1!yy").Text);
				// The rules are tightened straight in tbConfiguration. "Carl!xxxx" has 9
				// characters but no digit, and "Carl1!" has a digit but only 6 characters, so each
				// trips one rule.
				Data.Execute("UPDATE tbConfiguration SET RequireNumbers = ?, MinLength = ?", true, 8);
				Assert.Contains("The password must contain a number.", NewUser(browser, "carl", "Carl!xxxx", "Carl!xxxx").Text);
				Assert.Contains("The password must be at least 8 characters long.", NewUser(browser, "carl", "Carl1!", "Carl1!").Text);
				Assert.Null(User.Load("carl", Organization.FirstOrganizationId));
			}
			finally
			{
				// This runs even when an assertion fails, so later tests get the default rules
				// back.
				Data.Execute("UPDATE tbConfiguration SET RequireNumbers = ?, MinLength = ?", false, 0);
				TestUsers.EnableOnly(Administrator);
			}
		}

		[Fact]
		public void AuditTrailShowsWhoChangedAUserWhenAndFromWhere()
		{
			Browser browser = NewUser(AdministratorBrowser(), "dave", "Dave1!xx", "Dave1!xx");
			browser.Post("EditButton").Post("SaveButton", "DisplayNameTextBox", "Dave Edited", "PasswordTextBox", "Dave2!xx", "ConfirmTextBox", "Dave2!xx");
			browser.Post("AuditUserButton");
			Assert.Contains("/ViewUserAudits.aspx", browser.Url.AbsolutePath);
			// Entries are listed newest first: the edit, then the password change from the same
			// save, then the creation. The runs of non-letters match the time stamps.
			Assert.Matches("Edited user [^A-Za-z]+ 127\\.0\\.0\\.1 Administrator Changed password [^A-Za-z]+ 127\\.0\\.0\\.1 Administrator " +
				"Created user [^A-Za-z]+ 127\\.0\\.0\\.1 Administrator", browser.Text);
			Assert.Equal("EDIT", AuditUser.GetAllByUserIdAffected(User.Load("dave", Organization.FirstOrganizationId).Id)[0].Action);

			// The administrator may neither disable nor demote himself, and a refused edit records nothing.
			int administratorId = User.Load(Administrator, Organization.FirstOrganizationId).Id;
			// Counting the audits before the refused saves shows afterwards that neither refusal
			// wrote an audit entry.
			int audits = AuditUser.GetAllByUserIdAffected(administratorId).Length;
			browser.Get("UserEdit.aspx?userid=" + administratorId).Post("SaveButton", "EnabledCheckBox", null, "PasswordTextBox", "Other1!x", "ConfirmTextBox", "Other1!x");
			Assert.Contains("You cannot disable your own account.", browser.Text);
			browser.Post("SaveButton", "UserTypeDropDownList", "U");
			Assert.Contains("You cannot remove your own administrator rights.", browser.Text);
			Assert.Equal(audits, AuditUser.GetAllByUserIdAffected(administratorId).Length);
			Assert.True(User.Load(administratorId).IsAdministrator());
		}

		[Fact]
		public void GroupsAreCreatedWithMembersAndListed()
		{
			User second = TestUsers.Create("member2", "Member2!", false);
			Browser browser = AdministratorBrowser();
			string administratorId = User.Load(Administrator, Organization.FirstOrganizationId).Id.ToString();
			browser.Get("Groups.aspx").Post("CreateNewGroupButton").Post("MoveToMembers", "AllUsersListBox", administratorId);
			browser.Post("SaveButton", "GroupNameTextBox", "Auditors");
			Assert.Contains("Auditors Yes", browser.Text);

			// A second enabled user would break the licence: the disabled second member joins through the business class.
			string groupPage = Regex.Match(browser.Html, "Group.aspx\\?groupid=\\d+(?=\"><span[^>]*>Auditors<)").Value;
			// The group id is the text after '=' in the matched link, so "Group.aspx?groupid=12"
			// gives 12.
			Zendedex.ihawu.Business.Group.Load(int.Parse(groupPage.Substring(groupPage.IndexOf('=') + 1))).AddMember(second);
			Assert.Contains("Name Auditors Enabled Yes", browser.Get(groupPage).Text);
			Assert.Contains("Members admin member2", browser.Text);

			// The edit page lists enabled users only; saving keeps the disabled member.
			browser.Post("EditButton").Post("RemoveFromMembers", "MembersListBox", administratorId).Post("SaveButton");
			Assert.Contains("Members member2 ", browser.Text);
			Assert.DoesNotContain("Members admin", browser.Text);
		}

		[Fact]
		public void IpRangesAreKeptAndRestrictUsersAtLogin()
		{
			TestUsers.Create("ranged", "Ranged1!", false);
			Browser browser = AdministratorBrowser();
			browser.Get("IPAddresses.aspx").Post("CreateNewIPAddressButton");
			browser.Post("SaveButton", "IPAddressNameTextBox", "Far net", "StartIPTextBox", "10.9.9.20", "EndIPTextBox", "10.9.9.10");
			Assert.Contains("The start address must not be after the end address", browser.Text);
			browser.Post("SaveButton", "EndIPTextBox", "10.9.8.30");
			Assert.Contains("The start address must not be after the end address", browser.Text);
			browser.Post("SaveButton", "EndIPTextBox", "10.9.9.30");
			Assert.Contains("Far net 10.9.9.20 10.9.9.30", browser.Text);

			browser.Get(Regex.Match(browser.Html, "IPAddress.aspx\\?IPAddressRangeId=\\d+(?=\"><span[^>]*>Far net<)").Value).Post("EditButton");
			browser.Post("SaveButton", "IPAddressNameTextBox", "Farther net", "StartIPTextBox", "10.9.9.1");
			Assert.Contains("Farther net 10.9.9.1 10.9.9.30", browser.Text);
			// Near net is then renamed to the existing name Farther net, which must be refused as
			// a duplicate.
			browser.Get("IPAddressEdit.aspx").Post("SaveButton", "IPAddressNameTextBox", "Near net", "StartIPTextBox", "127.0.0.1", "EndIPTextBox", "127.0.0.9");
			browser.Get(Regex.Match(browser.Html, "IPAddress.aspx\\?IPAddressRangeId=\\d+(?=\"><span[^>]*>Near net<)").Value).Post("EditButton");
			Assert.Contains("already exists", browser.Post("SaveButton", "IPAddressNameTextBox", "Farther net").Text);

			int userId = User.Load("ranged", Organization.FirstOrganizationId).Id;
			browser.Get("UserIPAddress.aspx?userid=" + userId);
			// Matches the check box on the same table row as Farther net, so only that range is
			// given to the user.
			string farther = Regex.Match(browser.Html, "name=\"([^\"]+IPAddressRangeCheckBox)\"(?:(?!</tr>).)*>Farther net<", RegexOptions.Singleline).Groups[1].Value;
			browser.Post("SaveButton", farther, "on");
			Assert.Contains("IP Address Ranges Farther net (10.9.9.1-10.9.9.30)", browser.Text);
			try
			{
				TestUsers.EnableOnly("ranged");
				Browser user = new Browser().Get("login.aspx").Post("LoginButton", "UserNameTextBox", "ranged", "PasswordTextBox", "Ranged1!");
				Assert.EndsWith("/IpAddressNotAllowed.aspx", user.Url.AbsolutePath);
			}
			finally
			{
				TestUsers.EnableOnly(Administrator);
			}
		}

		[Fact]
		public void UserNamesAreUniquePerOrganizationAndDomain()
		{
			TestUsers.Create("unique", "Unique1!", false);
			// The user is found with Nulls.Numeric as its domain, but not under domain 7 or under
			// the next organization id.
			Assert.True(User.Exists("unique", Organization.FirstOrganizationId, Nulls.Numeric));
			Assert.False(User.Exists("unique", Organization.FirstOrganizationId, 7));
			Assert.False(User.Exists("unique", Organization.FirstOrganizationId + 1, Nulls.Numeric));
		}
	}
}
