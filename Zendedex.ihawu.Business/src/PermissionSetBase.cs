using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The View, Edit and Share permissions of one group on one object: a row of the table keyed by
	/// the object's id column. Kept in view state while a page edits it; Save stores it, or removes
	/// the row when no permission is left.
	/// </summary>
	[Serializable]
	public class PermissionSetBase
	{
		private string _table;
		private string _keyColumn;
		private int _key;

		public string GroupName { get; set; }

		public int GroupId { get; set; }

		protected bool CanView { get; set; }

		protected bool CanEdit { get; set; }

		protected bool CanShare { get; set; }

		public bool ContainsPermission(SecretPermission.PermissionType permission)
		{
			string column = SecretPermission.Column(permission);
			return column == "CanView" ? CanView : column == "CanEdit" ? CanEdit : CanShare;
		}

		public void SetPermission(SecretPermission.PermissionType permission, bool value)
		{
			string column = SecretPermission.Column(permission);
			if (column == "CanView")
				CanView = value;
			else if (column == "CanEdit")
				CanEdit = value;
			else
				CanShare = value;
		}

		public void Save()
		{
			Data.Execute("DELETE FROM " + _table + " WHERE " + _keyColumn + " = ? AND GroupId = ?", _key, GroupId);
			if (CanView || CanEdit || CanShare)
				Data.Execute("INSERT INTO " + _table + " (" + _keyColumn + ", GroupId, CanView, CanEdit, CanShare) VALUES (?, ?, ?, ?, ?)",
					_key, GroupId, CanView, CanEdit, CanShare);
		}

		/// <summary>The sets of the groups holding a permission on the object, by group id (the order of GroupDataGridComparer).</summary>
		protected static T[] GetAll<T>(string table, string keyColumn, int key) where T : PermissionSetBase, new()
		{
			return Keyed(Data.Load<T>(Data.Query("SELECT g.GroupId, " + Group.KnownAsColumn + " AS GroupName, p.CanView, p.CanEdit, p.CanShare FROM " +
				table + " p JOIN tbGroup g ON g.GroupId = p.GroupId WHERE p." + keyColumn + " = ? ORDER BY g.GroupId", key)), table, keyColumn, key);
		}

		/// <summary>The group's set on the object; without a stored row, one with no permission.</summary>
		protected static T Load<T>(string table, string keyColumn, int key, int groupId) where T : PermissionSetBase, new()
		{
			return Keyed(Data.Load<T>(Data.Query("SELECT g.GroupId, " + Group.KnownAsColumn + " AS GroupName, p.CanView, p.CanEdit, p.CanShare FROM tbGroup g LEFT JOIN " +
				table + " p ON p.GroupId = g.GroupId AND p." + keyColumn + " = ? WHERE g.GroupId = ?", key, groupId)), table, keyColumn, key)[0];
		}

		private static T[] Keyed<T>(T[] sets, string table, string keyColumn, int key) where T : PermissionSetBase
		{
			foreach (T set in sets)
			{
				set._table = table;
				set._keyColumn = keyColumn;
				set._key = key;
			}
			return sets;
		}
	}
}
