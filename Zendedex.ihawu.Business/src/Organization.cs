using System;
using Zendedex.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A tenant: the installed organisation (the first one), or an organisation signed up in the
	/// online edition. Users log in with its code when provisioning is on.
	/// </summary>
	public class Organization
	{
		public static readonly int FirstOrganizationId = 1;

		private int _id;
		private string _organizationName;
		private string _organizationCode;

		public int Id { get { return _id; } }
		private int OrganizationId { set { _id = value; } }
		public string OrganizationName { get { return _organizationName; } private set { _organizationName = value; } }
		public string OrganizationCode { get { return _organizationCode; } private set { _organizationCode = value; } }

		public static Organization Load(int organizationId)
		{
			return Data.LoadOne<Organization>("SELECT * FROM tbOrganization WHERE OrganizationId = ?", organizationId);
		}

		/// <summary>Signs up an organisation: a new code, its configuration (the defaults) and its first
		/// administrator, who has the organisation's name.</summary>
		public static Organization New(string organizationName, string emailAddress, string password)
		{
			int organizationId = Data.Insert("INSERT INTO tbOrganization (OrganizationName, OrganizationCode, Created) VALUES (?, ?, ?)",
				organizationName, Crypt.ToHexaDecimal(Upgrader.GetRandomBytes(4)).ToUpper(), DateTime.Now);
			Data.Execute("INSERT INTO tbConfiguration (OrganizationId) VALUES (?)", organizationId);
			User administrator = new User();
			administrator.UserName = organizationName;
			administrator.DisplayName = organizationName;
			administrator.EmailAddress = emailAddress;
			administrator.Password = password;
			administrator.UserType = "A";
			administrator.OrganizationId = organizationId;
			administrator.SaveInitialUser();
			return Load(organizationId);
		}

		public static Organization LoadByCode(string organizationCode)
		{
			return Data.LoadOne<Organization>("SELECT * FROM tbOrganization WHERE OrganizationCode = ?", organizationCode);
		}
	}
}
