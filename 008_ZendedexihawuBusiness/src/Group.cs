using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Group
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string KnownAs { get; set; }

		public bool Enabled { get; set; }

		public bool Personal { get; set; }

		public bool Synchronized { get; set; }

		public int OrganizationId { get; set; }

		public int DomainId { get; set; }

		public DateTime Created { get; set; }

		public Group()
		{
		}

		public static Group Load(int groupId)
		{
			throw new NotImplementedException();
		}

		public static Group LoadForDomain(string groupName, int domainId)
		{
			throw new NotImplementedException();
		}

		public static Group[] GetAllIncludingPersonal()
		{
			throw new NotImplementedException();
		}

		public static DataTable ConvertToDataTable(Group[] groups)
		{
			throw new NotImplementedException();
		}

		public static explicit operator Group(DataRow row)
		{
			throw new NotImplementedException();
		}

		public User[] GetMembers()
		{
			throw new NotImplementedException();
		}

		public User[] GetNonMembers()
		{
			throw new NotImplementedException();
		}

		public void AddMember(User user)
		{
			throw new NotImplementedException();
		}

		public void RemoveMember(User user)
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}
	}
}
