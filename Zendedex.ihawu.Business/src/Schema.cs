using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	public class Schema
	{
		/// <summary>An empty users table: UserId, DisplayName, Enabled.</summary>
		public static DataTable UserTable
		{
			get
			{
				DataTable table = new DataTable("User");
				table.Columns.Add("UserId", typeof(int));
				table.Columns.Add("DisplayName", typeof(string));
				table.Columns.Add("Enabled", typeof(bool));
				return table;
			}
		}

		/// <summary>An empty permission set: GroupID, Read, Write, ModifyShare, Personal, Name.</summary>
		public static DataTable SecretPermissionTable
		{
			get
			{
				DataTable table = new DataTable("SecretPermission");
				table.Columns.Add("GroupID", typeof(int));
				foreach (string column in new string[] { "Read", "Write", "ModifyShare", "Personal" })
					table.Columns.Add(column, typeof(bool));
				table.Columns.Add("Name", typeof(string));
				return table;
			}
		}

		/// <summary>A new, empty row of tbSecretField (a template's field).</summary>
		public static DataRow SecretItemRowGet()
		{
			return Data.Query("SELECT * FROM tbSecretField WHERE 1 = 0").NewRow();
		}

		/// <summary>A new, empty row of tbFolder: FolderId, FolderName, ParentFolderId (DBNull: top level).</summary>
		public static DataRow FolderRowGet()
		{
			return Data.Query("SELECT FolderId, FolderName, ParentFolderId FROM tbFolder WHERE 1 = 0").NewRow();
		}
	}
}
