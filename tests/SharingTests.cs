/*
 * Checks who may see and share a secret. It covers the share page and its validation rules and
 * bulk move and share run as background tasks behind a progress pop-up. It also covers refusal of
 * pages and posts for a user without permission, and folder permissions reaching the secrets
 * inside. Permission state is read straight from tbSecretPermission through Permissions. Users are
 * switched with SecretTests.ActAs for business calls and Browser.LoggedIn for pages. Tests that
 * enable other users restore the administrator-only state in finally blocks.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.BulkOperation;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;
	using Group = Zendedex.ihawu.Business.Group;

	/// <summary>Sharing secrets, bulk operations in the background and who sees which secret.</summary>
	[Collection("2 Site")]
	public class SharingTests
	{
		private static Group NewGroup(string name, params User[] members)
		{
			TestSettings.UseSiteDatabase();
			Group group = new Group();
			group.Name = name;
			group.OrganizationId = Organization.FirstOrganizationId;
			// The group is saved before members are added, so it has an id for their membership.
			group.Save();
			foreach (User member in members)
				group.AddMember(member);
			return group;
		}

		private static string Permissions(int secretId)
		{
			// Renders each permission row as GroupId:view, edit and share digits ordered by group,
			// such as "12:110" for view and edit without share; Convert.ToInt32 turns the stored
			// flags into 0 or 1.
			return string.Join(" ", Data.Query("SELECT GroupId, CanView, CanEdit, CanShare FROM tbSecretPermission WHERE SecretId = ? ORDER BY GroupId", secretId)
				.Rows.Cast<DataRow>().Select(r => r[0] + ":" + Convert.ToInt32(r[1]) + Convert.ToInt32(r[2]) + Convert.ToInt32(r[3])));
		}

		/// <summary>Opens the progress pop-up the page asked for and follows it until the task finishes.</summary>
		internal static string Progress(Browser browser)
		{
			// The page that starts a task names the progress pop-up inside a script string, so the
			// match ends at the quote.
			string url = Regex.Match(browser.Html, "progress\\.aspx\\?identifier=[^']*").Value;
			Assert.NotEqual("", url);
			// Polls at most 40 times, 250 ms apart, about ten seconds; the last page is returned
			// whether or not it says Finished, and the callers' asserts catch an unfinished task.
			for (int i = 0; i < 40 && !browser.Get(url + "&details=true").Text.Contains("Finished"); i++)
				Thread.Sleep(250);
			return browser.Text;
		}

		private static string CloseButton(Browser browser)
		{
			// Returns the close button's markup so tests can read its script.
			return Regex.Match(browser.Html, "<input[^>]*CloseButton[^>]*>").Value;
		}

		[Fact]
		public void ASecretIsSharedWithAGroupUnderTheShareRules()
		{
			Secret secret = SecretTests.NewSecret(1, "Shared Secret");
			Group group = NewGroup("Sharing Team");
			Browser browser = SecretTypeTests.Administrator().Get("SecretView.aspx?secretid=" + secret.Id).Post("ShareButton");
			// The administrator starts with all three permissions.
			Assert.Equal("xxx", FolderTests.Ticks(browser, "Administrator"));
			// Choosing a group in the drop-down posts back and adds it to the grid with all three
			// ticked.
			browser.Post("EditButton").PostBackEvent("NewGroupDropDown", "", "NewGroupDropDown", group.Id.ToString());
			Assert.Equal("xxx", FolderTests.Ticks(browser, "Sharing Team"));
			// ctl02 is the group's row; clearing its share box saves it with view and edit only.
			browser.Post("SaveButton", "ctl02$ShareCheckBox", null);
			Assert.Contains("/SecretShareView.aspx", browser.Url.AbsolutePath);
			Assert.Equal("xx-", FolderTests.Ticks(browser, "Sharing Team"));

			// Clearing share on ctl01, the administrator's row, would leave nobody able to share,
			// so the save is refused.
			browser.Post("EditButton").Post("SaveButton", "ctl01$ShareCheckBox", null);
			Assert.Contains("Please ensure at least one user or group has Share permission.", browser.Text);
			browser.Post("SaveButton", "ctl01$ShareCheckBox", "on", "ctl02$ViewCheckBox", null);
			Assert.Contains("Please enable read permission for users with permissions with Share or Write permission.", browser.Text);
			// The refused saves left the stored rows as they were: the group still has view and
			// edit.
			Assert.EndsWith(" " + group.Id + ":110", Permissions(secret.Id));
			browser.Post("SaveButton", "ctl02$EditCheckBox", null);
			Assert.Contains("/SecretShareView.aspx", browser.Url.AbsolutePath);
			// After this save the group has no stored row for the secret.
			Assert.DoesNotContain(" " + group.Id + ":", Permissions(secret.Id));
		}

		[Fact]
		public void CheckedSecretsAreMovedAndSharedInTheBackground()
		{
			int[] ids = { SecretTests.NewSecret(1, "Batch One").Id, SecretTests.NewSecret(1, "Batch Two").Id, SecretTests.NewSecret(1, "Batch Three").Id };
			Group group = NewGroup("Batch Readers");
			Browser browser = SecretTypeTests.Administrator();
			int folder = FolderTests.NewFolder(browser, "Batch Folder", "");
			// Collects the checkbox names of the three Batch secrets as name and value pairs, so
			// six strings.
			string[] checks = Regex.Matches(browser.Get("Home.aspx?term=Batch").Html, "name=\"([^\"]*SecretCheckBox)\"").Cast<Match>()
				.SelectMany(m => new[] { m.Groups[1].Value, "on" }).ToArray();
			Assert.Equal(6, checks.Length);
			// Choosing MoveToFolder in the bulk list posts back with the boxes checked; picking
			// the folder then starts the task.
			browser.PostBackEvent("BulkDropDownList", "", checks.Concat(new[] { "BulkDropDownList", "MoveToFolder" }).ToArray());
			browser.PostBackEvent("BulkMoveToFolderDropDownList", "", "BulkMoveToFolderDropDownList", folder.ToString());
			Assert.Contains("Finished 100% Hide Details", Progress(browser));
			Assert.All(ids, id => Assert.Equal(folder, Secret.Load(id).FolderId));
			// Closing returns to the page given, when it is one of this site.
			string finished = browser.Url.PathAndQuery;
			// The close button sends the top window back to the home page named in returnpage.
			Assert.Contains("window.top.location=", CloseButton(browser));
			Assert.Contains("home.aspx", CloseButton(browser));
			// With a returnpage off the site, closing only hides the pop-up.
			browser.Get(Regex.Replace(finished, "returnpage=[^&]*", "returnpage=http%3a%2f%2felsewhere.example%2f"));
			Assert.Contains("window.top.hidePopWin();", CloseButton(browser));
			Assert.DoesNotContain("elsewhere", CloseButton(browser));

			browser.Get("Home.aspx?term=Batch").PostBackEvent("BulkDropDownList", "", checks.Concat(new[] { "BulkDropDownList", "AddShare" }).ToArray());
			browser.PostBackEvent("NewGroupDropDownList", "", "NewGroupDropDownList", group.Id.ToString());
			// Write and share are cleared, so each secret gives the group view only, 100.
			browser.Post("SaveButton", "WritePermissionCheckBox", null, "SharePermissionCheckBox", null);
			Assert.Contains("Finished 100%", Progress(browser));
			Assert.All(ids, id => Assert.EndsWith(group.Id + ":100", Permissions(id)));
		}

		[Fact]
		public void AUserWithoutPermissionNeitherOpensNorFindsTheSecret()
		{
			Secret secret = SecretTests.NewSecret(1, "Guarded Secret", "https://guarded.example/");
			try
			{
				User stranger = TestUsers.Create("stranger", "Stranger1!", false);
				TestUsers.EnableOnly("stranger");
				SecretTests.ActAs("stranger");
				Secret own = new Secret();
				own.SecretTypeID = 1;
				own.SecretName = "Stranger's Own";
				own.Save();
				Browser browser = Browser.LoggedIn("stranger", "Stranger1!");
				Assert.Contains("You do not have access to this secret.", browser.Get("SecretView.aspx?secretid=" + secret.Id).Text);
				Assert.EndsWith("/NoAccess.aspx", browser.Get("SecretShareEdit.aspx?secretid=" + secret.Id).Url.AbsolutePath);
				Assert.Contains("You do not have access to this secret.", browser.Get("SecretShareView.aspx?secretid=" + secret.Id).Text);
				Assert.Contains("There are no secrets.", browser.Get("Home.aspx?term=Guarded").Text);
				// Nor through a page of his own secret that names the other one's field.
				object item = Data.QueryRow("SELECT MIN(SecretItemId) FROM tbSecretItem WHERE SecretId = ?", secret.Id)[0];
				Assert.EndsWith("/noaccess.aspx", browser.Get("SecretItemValueHistory.aspx?SecretId=" + own.Id + "&SecretItemId=" + item).Url.AbsolutePath.ToLower());
				// A secret he may only view is not shared by posting the share page of his own secret to it.
				PermissionSetBase view = SecretPermissionSet.Load(secret.Id, (int)Data.QueryRow("SELECT g.GroupId FROM tbGroup g JOIN tbUserGroup ug ON ug.GroupId = g.GroupId " +
					"WHERE ug.UserId = ? AND g.IsPersonal = ?", stranger.Id, true)[0]);
				view.SetPermission(SecretPermission.PermissionType.View, true);
				view.Save();
				string permissions = Permissions(secret.Id);
				// WithAction sends the stranger's own share form to the guarded secret's URL; the
				// post ends at NoAccess and the stored permissions stay as they were.
				browser.Get("SecretShareEdit.aspx?secretid=" + own.Id).WithAction("SecretShareEdit.aspx?secretid=" + secret.Id).Post("SaveButton");
				Assert.EndsWith("/NoAccess.aspx", browser.Url.AbsolutePath);
				Assert.Equal(permissions, Permissions(secret.Id));
			}
			finally
			{
				TestUsers.EnableOnly(TestSettings.AdministratorName);
			}
		}

		[Fact]
		public void AFoldersPermissionsReachTheSecretsInItForTheGroupsMembers()
		{
			Secret secret = SecretTests.NewSecret(1, "Folder Held");
			Folder folder = new Folder();
			folder.FolderName = "Held Folder";
			folder.ParentFolderId = Nulls.Numeric;
			folder.Save();
			try
			{
				User member = TestUsers.Create("member", "Member1!", false);
				Group group = NewGroup("Held Members", member);
				PermissionSetBase permissions = FolderGroupPermissionSet.Load(folder.FolderId, group.Id);
				permissions.SetPermission(SecretPermission.PermissionType.View, true);
				permissions.Save();
				SecretTests.ActAs("member");
				// Before the secret sits in the folder, the member can't load it.
				Assert.False(Secret.MayLoad(secret.Id));
				// Moving the secret into the folder by SQL is enough for the folder's view
				// permission to apply.
				Data.Execute("UPDATE tbSecret SET FolderId = ? WHERE SecretId = ?", folder.FolderId, secret.Id);
				Assert.True(Secret.MayLoad(secret.Id));
				Assert.Contains("Folder Held", Searcher.Search("Folder Held", SearcherActive.NotUsed, -1, -1).Cast<Secret>().Select(s => s.SecretName));
				// View through the folder grants neither share nor write.
				Assert.False(secret.MayShare());
				Assert.False(SecretPermission.UserHasPermission(secret.Id, member, SecretPermission.PermissionType.Write));

				BulkOperatorShareEditRunner runner = new BulkOperatorShareEditRunner();
				runner.Task = ServiceLocator.TaskManager.NewTask();
				runner.SecretIds = new[] { secret.Id };
				// The runner's table starts as the secret's current permissions, with a row for
				// the group added.
				runner.BulkOperationTable = new SecretPermission().GetPermissionSet(secret.Id);
				runner.BulkOperationTable.Rows.Add(group.Id, true, true, true, false, "Held Members");
				string before = Permissions(secret.Id);
				// With only view on the folder, the task records an error naming the secret, still
				// completes, and changes nothing.
				runner.RunShareEdit();
				Assert.Equal(new[] { "You may not share \"Folder Held\"." }, runner.Task.GetErrors());
				Assert.True(runner.Task.IsComplete());
				Assert.Equal(before, Permissions(secret.Id));

				// Adding share on the folder lets the same runner succeed and give the group all
				// three permissions.
				permissions.SetPermission(SecretPermission.PermissionType.Share, true);
				permissions.Save();
				Assert.True(secret.MayShare());
				runner.RunShareEdit();
				Assert.Equal(before + " " + group.Id + ":111", Permissions(secret.Id));
			}
			finally
			{
				TestUsers.EnableOnly(TestSettings.AdministratorName);
			}
		}
	}
}
