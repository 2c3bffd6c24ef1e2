using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A group of users of an organisation. Every user also has a personal group (Personal) holding only
	/// him; groups synchronised from Active Directory carry their domain.
	/// </summary>
	public class Group
	{
		private static readonly string[] Columns = { "GroupName", "Enabled", "IsPersonal", "Synchronized", "OrganizationId", "DomainId", "Created" };
		/// <summary>KnownAs of the group g in SQL.</summary>
		internal const string KnownAsColumn = "COALESCE((SELECT MIN(ku.DisplayName) FROM tbUser ku JOIN tbUserGroup kg ON kg.UserId = ku.UserId " +
			"WHERE g.IsPersonal AND kg.GroupId = g.GroupId), g.GroupName)";

		public Group()
		{
			Id = Nulls.Numeric;
			DomainId = Nulls.Numeric;
			Enabled = true;
			Created = DateTime.Now;
		}

		public int Id { get; private set; }
		private int GroupId { set { Id = value; } }

		public string Name { get; set; }
		private string GroupName { get { return Name; } set { Name = value; } }

		/// <summary>The name shown for the group: a personal group's user's display name.</summary>
		public string KnownAs
		{
			get
			{
				User[] members = Personal ? GetMembers() : new User[0];
				return members.Length > 0 ? members[0].DisplayName : Name;
			}
		}

		public bool Enabled { get; set; }

		public bool Personal { get; set; }
		private bool IsPersonal { get { return Personal; } set { Personal = value; } }

		public bool Synchronized { get; set; }

		public int OrganizationId { get; set; }

		public int DomainId { get; set; }

		public DateTime Created { get; private set; }

		public static Group Load(int groupId)
		{
			return Data.LoadOne<Group>("SELECT * FROM tbGroup WHERE GroupId = ?", groupId);
		}

		/// <summary>The stored group of that name synchronised from the domain, or null.</summary>
		public static Group LoadForDomain(string groupName, int domainId)
		{
			return Data.LoadOne<Group>("SELECT * FROM tbGroup WHERE GroupName = ? AND DomainId = ? AND IsPersonal = ?", groupName, domainId, false);
		}

		/// <summary>The current organisation's groups, personal ones left out.</summary>
		public static Group[] GetAll()
		{
			return Data.Load<Group>(Data.Query("SELECT * FROM tbGroup WHERE OrganizationId = ? AND IsPersonal = ? ORDER BY GroupName",
				User.CurrentOrganizationId(), false));
		}

		public static Group[] GetAllIncludingPersonal()
		{
			return Data.Load<Group>(Data.Query("SELECT * FROM tbGroup WHERE OrganizationId = ? ORDER BY GroupName", User.CurrentOrganizationId()));
		}

		/// <summary>A table of GroupId, GroupName and IsPersonal; its rows convert back with (Group)row.</summary>
		public static DataTable ConvertToDataTable(Group[] groups)
		{
			DataTable table = new DataTable("Group");
			table.Columns.Add("GroupId", typeof(int));
			table.Columns.Add("GroupName", typeof(string));
			table.Columns.Add("IsPersonal", typeof(bool));
			foreach (Group group in groups)
				table.Rows.Add(group.Id, group.Name, group.Personal);
			return table;
		}

		public static explicit operator Group(DataRow row)
		{
			return Load(Convert.ToInt32(row["GroupId"]));
		}

		public User[] GetMembers()
		{
			return Data.Load<User>(Data.Query("SELECT u.* FROM tbUser u JOIN tbUserGroup ug ON ug.UserId = u.UserId " +
				"WHERE ug.GroupId = ? ORDER BY u.DisplayName", Id));
		}

		/// <summary>The users of the group's organisation who are not in it.</summary>
		public User[] GetNonMembers()
		{
			return Data.Load<User>(Data.Query("SELECT * FROM tbUser WHERE OrganizationId = ? AND UserId NOT IN " +
				"(SELECT UserId FROM tbUserGroup WHERE GroupId = ?) ORDER BY DisplayName", OrganizationId, Id));
		}

		public void AddMember(User user)
		{
			Data.Execute("INSERT INTO tbUserGroup (UserId, GroupId) VALUES (?, ?)", user.Id, Id);
		}

		public void RemoveMember(User user)
		{
			Data.Execute("DELETE FROM tbUserGroup WHERE UserId = ? AND GroupId = ?", user.Id, Id);
		}

		public void Save()
		{
			if (Id == Nulls.Numeric)
				Id = Data.InsertRow("tbGroup", this, Columns);
			else
				Data.UpdateRow("tbGroup", "GroupId", Id, this, Columns);
		}
	}
}
