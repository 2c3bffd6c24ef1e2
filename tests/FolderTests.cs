/*
 * Tests folders through the site's pages. It creates and nests folders, files a secret in one, and
 * filters the home page through the tree. It then moves folders and checks that a folder cannot go
 * into its own subfolder, and gives a group View permission on a folder. Node, Ticks and NewFolder
 * read state out of the returned HTML or URL with regular expressions, while Parent reads the
 * folder's parent straight from the database.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;
	using Group = Zendedex.ihawu.Business.Group;

	/// <summary>Folders: their tree, pages and permissions on the running site.</summary>
	[Collection("2 Site")]
	public class FolderTests
	{
		/// <summary>The tree's link of the folder, to click with PostBackEvent.</summary>
		internal static string Node(Browser browser, string folderName)
		{
			// Group 1 is the NodeLinkButton id of the node; the result is empty when the folder is
			// not shown in the tree, as for a child whose parent is still collapsed.
			return Regex.Match(browser.Html, "id=\"[^\"]*(NodeLinkButton\\d+)\"[^>]*>" + folderName + "<").Groups[1].Value;
		}

		/// <summary>The View, Edit and Share columns of the grid row of the user or group: x ticked or checked, - not.</summary>
		internal static string Ticks(Browser browser, string name)
		{
			// The tempered pattern (?:(?!</tr>).)* keeps the match inside the one row holding the
			// name label.
			string row = Regex.Match(browser.Html, "<tr[^>]*>(?:(?!</tr>).)*NameLabel\" class=\"Label\">" + name + "<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
			// Skip(1) drops the name cell, so "xx-" means View and Edit on and Share off.
			return string.Concat(Regex.Matches(row, "<td.*?</td>", RegexOptions.Singleline).Cast<Match>().Skip(1)
				.Select(cell => cell.Value.Contains("tick.gif") || cell.Value.Contains("checked=\"checked\"") ? "x" : "-"));
		}

		internal static int NewFolder(Browser browser, string name, string query)
		{
			browser.Get("FolderEdit.aspx" + query).Post("FolderSaveButton", "FolderNameTextBox", name);
			// After a save the page moves to a URL carrying FolderId, which gives the new folder's
			// id.
			return int.Parse(Regex.Match(browser.Url.Query, "FolderId=(\\d+)").Groups[1].Value);
		}

		private static object Parent(int folderId)
		{
			// A top-level folder has a database null here, which is what the last move in the tree
			// test expects.
			return Data.QueryRow("SELECT ParentFolderId FROM tbFolder WHERE FolderId = ?", folderId)[0];
		}

		[Fact]
		public void FoldersAreNestedFilledAndMovedInTheTree()
		{
			Browser browser = SecretTypeTests.Administrator().Get("FolderEdit.aspx");
			Assert.Contains("Enter a folder name.", browser.Post("FolderSaveButton", "FolderNameTextBox", "").Text);
			int top = NewFolder(browser, "Tree Top", ""), child = NewFolder(browser, "Tree Child", "?ParentFolderId=" + top), other = NewFolder(browser, "Tree Other", "");
			Assert.Contains("Folder Name Tree Other", browser.Text);
			Assert.Equal(top, Parent(child));
			Assert.Contains("A folder with this name already exists.", browser.Get("FolderEdit.aspx").Post("FolderSaveButton", "FolderNameTextBox", "Tree Other").Text);
			// Files a new secret of template 1 in the child folder, while the next call adds one
			// outside any folder.
			browser.Get("SecretView.aspx?secrettypeid=1").Post("SaveEditButton", "SecretNameTextBox", "Tree Secret", "SecretFolderDropDown", child.ToString());
			SecretTests.NewSecret(1, "Tree Loose");

			browser.Get("Home.aspx?term=Tree");
			Assert.Contains("Tree Loose", browser.Text);
			// The child is hidden until its parent is expanded, so no node is found yet.
			Assert.Equal("", Node(browser, "Tree Child"));
			// Expanding the top folder reveals the child; clicking the child limits the list to
			// its secrets, so the loose secret disappears.
			browser.PostBackEvent(Node(browser, "Tree Top"), "").PostBackEvent(Node(browser, "Tree Child"), "");
			Assert.Contains("Tree Secret Web Password Tree Child", browser.Text);
			Assert.DoesNotContain("Tree Loose", browser.Text);
			// CollapseExpand stores the folder dialog's state: 1 hides the dialog on later home
			// page loads and 0 shows it again.
			browser.Get("CollapseExpand.aspx?HomeFolderDialog=1");
			Assert.Contains("id=\"HomeFolderDialog_DialogTable\" style=\"display:none;\"", browser.Get("Home.aspx").Html);
			browser.Get("CollapseExpand.aspx?HomeFolderDialog=0");
			Assert.Contains("id=\"HomeFolderDialog_DialogTable\" style=\"display:;\"", browser.Get("Home.aspx").Html);

			browser.Get("Folders.aspx").PostBackEvent(Node(browser, "Tree Top"), "").PostBackEvent(Node(browser, "Tree Child"), "").Post("MoveFolderButton");
			Assert.Contains("Move Folder \"Tree Child\"", browser.Text);
			// With Tree Other selected as the target, the child is moved under it and the page
			// returns to the folder list.
			browser.PostBackEvent(Node(browser, "Tree Other"), "").Post("SaveButton", "MoveTo", "MoveToSpecifiedFolderRadioButton");
			Assert.EndsWith("/Folders.aspx", browser.Url.AbsolutePath);
			Assert.Equal(other, Parent(child));
			// Tries to move Tree Other into Tree Child, which now sits beneath it, so the save
			// must be refused.
			browser.Get("FolderMove.aspx?FolderId=" + other).PostBackEvent(Node(browser, "Tree Other"), "").PostBackEvent(Node(browser, "Tree Child"), "");
			Assert.Contains("A folder cannot be moved into one of its own subfolders.", browser.Post("SaveButton", "MoveTo", "MoveToSpecifiedFolderRadioButton").Text);
			// Saving the move page without choosing a folder leaves the child at the top level, as
			// its null parent shows.
			browser.Get("FolderMove.aspx?FolderId=" + child).Post("SaveButton");
			Assert.Equal(DBNull.Value, Parent(child));
		}

		[Fact]
		public void AGroupGivenViewOnAFolderIsListedWithThatPermission()
		{
			Browser browser = SecretTypeTests.Administrator();
			int folder = NewFolder(browser, "Readers' Folder", "");
			Group group = new Group();
			group.Name = "Folder Readers";
			group.OrganizationId = Organization.FirstOrganizationId;
			group.Save();
			// Choosing the group in the drop-down adds it to the grid with View and Edit ticked
			// and Share not.
			browser.Get("FolderEdit.aspx?FolderId=" + folder).PostBackEvent("NewGroupDropDown", "", "NewGroupDropDown", group.Id.ToString());
			Assert.Equal("xx-", Ticks(browser, "Folder Readers"));
			// Unticking Edit before saving leaves the group with View only on the folder's view
			// page.
			browser.Post("FolderSaveButton", "EditCheckBox", null);
			Assert.Contains("/FolderView.aspx", browser.Url.AbsolutePath);
			Assert.Equal("x--", Ticks(browser, "Folder Readers"));
			// Only the HTML after the drop-down's id is searched, so a group already granted is no
			// longer offered there.
			Assert.DoesNotContain(">Folder Readers<", browser.Get("FolderEdit.aspx?FolderId=" + folder).Html.Split(new[] { "NewGroupDropDown\"" }, StringSplitOptions.None)[1]);
		}
	}
}
