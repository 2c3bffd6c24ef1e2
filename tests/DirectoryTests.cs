/*
 * Tests the Active Directory integration against a local LDAP server. Domains are saved pointing
 * at localhost with the directory administrator's bind DN, and groups are chosen through
 * DomainsManager. ActiveDirectoryMonitor.Synchronize copies group membership, account details and
 * the enabled state into the site, and Authenticator checks logins against the directory.
 * TestDirectory changes directory entries between synchronisations by running ldapmodify, and the
 * tests restore those entries and retire their domains in finally blocks.
 */
using System;
using System.Linq;
using System.Diagnostics;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.ActiveDirectorySynchronization;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// Active Directory against the slapd stand-in (stubs/ldap). Without an add-on licence key the
	/// guarded pages send to NoAccess, so those jobs run through the business classes.
	/// </summary>
	public class DirectoryTests
	{
		private const string Server = "localhost";
		private const string Users = TestDirectory.Users;
		private const string AdminDn = TestDirectory.AdminDn;
		private const string AdminPassword = TestDirectory.AdminPassword;

		/// <summary>
		/// The password is the bind password for the directory administrator, so passing a wrong
		/// one yields a saved domain that cannot connect.
		/// </summary>
		private static Domain NewDomain(string password)
		{
			TestSettings.UseSiteDatabase();
			Domain domain = new Domain();
			domain.DomainName = Server;
			domain.UserName = AdminDn;
			domain.Password = password;
			domain.Active = true;
			// The domain hangs off the first organization's configuration, the same one the
			// synchronisation and login tests use.
			domain.ConfigurationId = Configuration.Get(Organization.FirstOrganizationId).Id;
			domain.Save();
			return domain;
		}

		/// <summary>A domain with these directory groups chosen for synchronisation, saved as the synchronisation page does.</summary>
		private static Domain SynchronizedDomain(params string[] groupNames)
		{
			Domain domain = NewDomain(AdminPassword);
			DomainsManager manager = new DomainsManager();
			manager.VisitDomain(domain.DomainId);
			foreach (string name in groupNames)
				manager.CurrentDomain.MoveFromAvailableToSynchronized(name);
			// The groups saved are the ones the manager recorded as moved, not the raw argument
			// list.
			foreach (string name in manager.CurrentDomain.GroupsMovedToSynchronized)
			{
				Group group = new Group();
				group.Name = name;
				group.OrganizationId = Organization.FirstOrganizationId;
				group.DomainId = domain.DomainId;
				group.Synchronized = true;
				group.Save();
			}
			return domain;
		}

		/// <summary>Leaves the domain out of later synchronisations and only the administrator enabled.</summary>
		private static void Retire(Domain domain)
		{
			domain.Active = false;
			domain.Save();
			TestUsers.EnableOnly(TestSettings.AdministratorName);
		}

		private static string Members(string groupName, Domain domain)
		{
			// Member names are sorted and joined with commas, so an assertion compares one fixed
			// string regardless of load order.
			return string.Join(",", Group.LoadForDomain(groupName, domain.DomainId).GetMembers().Select(user => user.UserName).OrderBy(name => name));
		}

		[Fact]
		public void DomainsAreListedAndAWrongBindPasswordIsNotConnected()
		{
			Domain domain = NewDomain(AdminPassword);
			Domain wrong = NewDomain("wrong");
			try
			{
				TestUsers.EnableOnly(TestSettings.AdministratorName);
				Browser browser = Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword);
				string html = browser.Get("ActiveDirectoryDomains.aspx").Html;
				// Newlines are replaced first because "." in the pattern does not match a newline;
				// the two Yes cells must follow the domain's own link.
				Assert.Matches("domainid=" + domain.DomainId + "\">localhost</a>.*?Yes.*?Yes", html.Replace("\n", " "));
				Assert.Contains("Authentication against Active Directory is off", browser.Text);
				// The path is lowercased before comparing, so the check does not depend on how the
				// redirect URL is cased.
				Assert.EndsWith("/noaccess.aspx", browser.Get("ActiveDirectoryDomain.aspx?domainid=" + domain.DomainId).Url.AbsolutePath.ToLower());

				DomainsManager manager = new DomainsManager();
				manager.VisitDomain(domain.DomainId);
				Assert.True(manager.CurrentDomain.ConnectedToDomain);
				// A domain that binds successfully lists the directory's groups in sorted order.
				Assert.Equal(new[] { "Engineering", "Finance", "Sales" }, manager.CurrentDomain.AvailableGroupNames);
				manager.VisitDomain(wrong.DomainId);
				Assert.False(manager.CurrentDomain.ConnectedToDomain);
				// A failed bind shows as not connected and offers no groups.
				Assert.Empty(manager.CurrentDomain.AvailableGroupNames);
			}
			finally
			{
				Retire(domain);
				Retire(wrong);
			}
		}

		[Fact]
		public void MovesAreKeptPerDomainAndAMoveBackCancelsIt()
		{
			Domain domain = NewDomain(AdminPassword);
			// Retired at once, so this domain stays out of synchronisations run by other tests;
			// the test only needs its move lists.
			Retire(domain);
			DomainsManager manager = new DomainsManager();
			manager.VisitDomain(domain.DomainId);
			manager.CurrentDomain.MoveFromAvailableToSynchronized("Finance");
			manager.CurrentDomain.MoveFromAvailableToSynchronized("Sales");
			// Moving a group back cancels its earlier move, so it appears in neither moved list.
			manager.CurrentDomain.MoveFromSynchronizedToAvailable("Sales");
			// Visiting a second domain and returning keeps the first domain's pending moves, and
			// VisitedDomains counts each domain once.
			manager.VisitDomain(NewDomain(AdminPassword).DomainId);
			manager.VisitDomain(domain.DomainId);
			Assert.Equal(2, manager.VisitedDomains.Length);
			Assert.Equal(new[] { "Finance" }, manager.CurrentDomain.GroupsMovedToSynchronized);
			Assert.Empty(manager.CurrentDomain.GroupsMovedToAvailable);
			Assert.Equal(new[] { "Engineering", "Sales" }, manager.CurrentDomain.AvailableGroupNames);
		}

		[Fact]
		public void SynchronizationFollowsTheDirectoryGroupsAndAccounts()
		{
			Domain domain = SynchronizedDomain("Finance", "Engineering");
			try
			{
				// Only the accounts in the chosen groups are created; an account outside them is
				// left out, so its load returns null.
				ActiveDirectoryMonitor.Synchronize();
				Assert.Equal("alice,bob", Members("Finance", domain));
				Assert.Equal("bob,carol", Members("Engineering", domain));
				Assert.Null(User.Load("dave", Organization.FirstOrganizationId, domain.DomainId));
				User alice = User.Load("alice", Organization.FirstOrganizationId, domain.DomainId);
				Assert.Equal("Alice Archer", alice.DisplayName);
				Assert.Equal("alice@zendedex.test", alice.EmailAddress);

				// Removing a member from the directory group removes him from the site group on
				// the next run. Setting userAccountControl to 514 disables the site account, and
				// 512 enables it again, as the assertions show.
				TestDirectory.Modify("Finance", "delete", "member", "cn=Bob Baker" + Users);
				TestDirectory.Modify("Carol Cook", "replace", "userAccountControl", "514");
				ActiveDirectoryMonitor.Synchronize();
				Assert.Equal("alice", Members("Finance", domain));
				Assert.Equal("bob,carol", Members("Engineering", domain));
				Assert.False(User.Load("carol", Organization.FirstOrganizationId, domain.DomainId).Enabled);

				TestDirectory.Modify("Carol Cook", "replace", "userAccountControl", "512");
				ActiveDirectoryMonitor.Synchronize();
				Assert.True(User.Load("carol", Organization.FirstOrganizationId, domain.DomainId).Enabled);
			}
			finally
			{
				// Restores the group's two original members and re-enables the account, so a
				// failure leaves the directory as the other tests expect it.
				TestDirectory.Modify("Finance", "replace", "member", "cn=Alice Archer" + Users, "cn=Bob Baker" + Users);
				TestDirectory.Modify("Carol Cook", "replace", "userAccountControl", "512");
				Retire(domain);
			}
		}

		[Fact]
		public void SynchronizedUserLogsInWithHisDirectoryPasswordOnly()
		{
			Domain domain = SynchronizedDomain("Sales");
			try
			{
				ActiveDirectoryMonitor.Synchronize();
				Authenticator authenticator = new Authenticator(new LoginProvider());
				// Login succeeds only with the directory password and the right domain; a wrong or
				// empty password, or an empty domain argument, fails.
				Assert.True(authenticator.Authenticate("dave", "Dave1!", domain.DomainId).Authenticated);
				Assert.False(authenticator.Authenticate("dave", "Wrong1!", domain.DomainId).Authenticated);
				Assert.False(authenticator.Authenticate("dave", "", domain.DomainId).Authenticated);
				Assert.False(authenticator.Authenticate("dave", "Dave1!", "").Authenticated);

				// On the login page, as a two-factor user with the PIN mailed to him.
				int dave = User.Load("dave", Organization.FirstOrganizationId, domain.DomainId).Id;
				// The comparisons evaluate to true only for this user's row, so one statement
				// enables him and turns on two-factor for him while disabling every other user.
				Data.Execute("UPDATE tbUser SET Enabled = (UserId = ?), TwoFactor = (UserId = ?)", dave, dave);
				// Directory authentication and the mail settings are switched on so the login page
				// checks the directory and can mail the PIN.
				Data.Execute("UPDATE tbConfiguration SET AuthenticateAgainstActiveDirectory = ?, SmtpServer = ?, FromEmailAddress = ?", true, "127.0.0.1", "vault@example.test");
				Browser browser = new Browser().Get("login.aspx").Post("LoginButton", "UserNameTextBox", "dave", "PasswordTextBox", "Dave1!",
					"DomainDropDownList", domain.DomainId.ToString());
				Assert.Contains("A PIN code has been sent", browser.Text);
				// The PIN is read from the mail sent to the address synchronised from the
				// directory.
				browser.Post("PinLoginButton", "PinCodeTextBox", SignInTests.LastPin("dave@zendedex.test"));
				Assert.EndsWith("/Home.aspx", browser.Url.AbsolutePath);
			}
			finally
			{
				Data.Execute("UPDATE tbConfiguration SET AuthenticateAgainstActiveDirectory = ?", false);
				TestUsers.EnableOnly(TestSettings.AdministratorName);
				Retire(domain);
			}
		}
	}

	/// <summary>The directory stand-in through Debian's LDAP tools (ldap-utils).</summary>
	internal static class TestDirectory
	{
		public const string Users = ",ou=Users,dc=zendedex,dc=test";
		public const string AdminDn = "cn=admin,dc=zendedex,dc=test";
		public const string AdminPassword = "Directory1!";

		/// <summary>Runs an LDAP tool (ldapmodify, ldapadd, ldapdelete, ldapwhoami) bound as dn with its input; true when it succeeds.</summary>
		public static bool Run(string tool, string dn, string password, string input = "")
		{
			// -x asks for a simple bind, -H gives the server URI, -D the bind DN and -w its
			// password.
			ProcessStartInfo start = new ProcessStartInfo(tool, "-x -H ldap://localhost -D \"" + dn + "\" -w \"" + password + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process process = Process.Start(start))
			{
				// Closing standard input ends the tool's input. Both outputs are read to the end
				// before WaitForExit, so a full pipe cannot leave the tool blocked.
				process.StandardInput.Write(input);
				process.StandardInput.Close();
				process.StandardOutput.ReadToEnd();
				process.StandardError.ReadToEnd();
				process.WaitForExit();
				return process.ExitCode == 0;
			}
		}

		/// <summary>Adds, deletes or replaces (change) the attribute's values of the entry cn, as the administrator.</summary>
		public static void Modify(string cn, string change, string attribute, params string[] values)
		{
			// For example, Modify("Finance", "replace", "member", a, b) builds the group's dn
			// line, "changetype: modify", "replace: member" and one "member: " line for each of
			// the two values.
			string ldif = "dn: cn=" + cn + Users + "\nchangetype: modify\n" + change + ": " + attribute + "\n";
			foreach (string value in values)
				ldif += attribute + ": " + value + "\n";
			// A failing ldapmodify fails the calling test at once instead of leaving the directory
			// half changed.
			Assert.True(Run("ldapmodify", AdminDn, AdminPassword, ldif));
		}
	}
}
