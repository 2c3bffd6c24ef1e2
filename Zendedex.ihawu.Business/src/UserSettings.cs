/*
 * Reads and writes the collapsed state of the home folder dialog in the current user's tbUser row,
 * found by that user's Id on every call.
 */
using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>Settings of the current user's pages, kept with the user.</summary>
	public class UserSettings
	{
		public static bool GetHomeFolderDialogCollapsedValue()
		{
			// [0] takes the row's single selected column, which Convert.ToBoolean turns into a
			// bool.
			return Convert.ToBoolean(Data.QueryRow("SELECT HomeFolderDialogCollapsed FROM tbUser WHERE UserId = ?", User.GetCurrentUser().Id)[0]);
		}

		public static void SetHomeFolderDialogCollapsedValue(bool collapsed)
		{
			Data.Execute("UPDATE tbUser SET HomeFolderDialogCollapsed = ? WHERE UserId = ?", collapsed, User.GetCurrentUser().Id);
		}
	}
}
