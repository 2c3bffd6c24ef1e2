using System;
using System.Collections;
using System.Text;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// An Active Directory domain of a configuration: its name (the server), the account that reads
	/// it (its password kept encrypted) and whether it is active. Reads its directory over LDAP.
	/// </summary>
	[Serializable]
	public class Domain
	{
		private static readonly string[] Columns = { "DomainName", "UserName", "EncryptedPassword", "Active", "ConfigurationId" };

		public Domain()
		{
			DomainId = Nulls.Numeric;
		}

		public int DomainId { get; private set; }
		public string DomainName { get; set; }
		public string UserName { get; set; }
		public bool Active { get; set; }
		public int ConfigurationId { get; set; }
		private string EncryptedPassword { get; set; }

		public string Password
		{
			get { return EncryptedPassword == null ? null : EncryptionConfiguration.Decrypt(EncryptedPassword, true); }
			set { EncryptedPassword = EncryptionConfiguration.Encrypt(value, true); }
		}

		public static Domain Load(int domainId)
		{
			return Data.LoadOne<Domain>("SELECT * FROM tbDomain WHERE DomainId = ?", domainId);
		}

		public static Domain[] GetAll(int configurationId)
		{
			return Data.Load<Domain>(Data.Query("SELECT * FROM tbDomain WHERE ConfigurationId = ? ORDER BY DomainName", configurationId));
		}

		public static Domain[] GetAllActive(int configurationId)
		{
			return Data.Load<Domain>(Data.Query("SELECT * FROM tbDomain WHERE ConfigurationId = ? AND Active = ? ORDER BY DomainName", configurationId, true));
		}

		public void Save()
		{
			if (DomainId == Nulls.Numeric)
				DomainId = Data.InsertRow("tbDomain", this, Columns);
			else
				Data.UpdateRow("tbDomain", "DomainId", DomainId, this, Columns);
		}

		/// <summary>The names of the directory's groups; throws a DirectoryException when the domain cannot be read.</summary>
		internal string[] GetGroupNames()
		{
			using (DirectoryConnection connection = Connect(UserName, Password))
			{
				ArrayList names = new ArrayList();
				foreach (DirectoryConnection.Entry entry in Search(connection, null, "(objectClass=group)"))
					names.Add(entry.Get("sAMAccountName"));
				names.Sort(StringComparer.OrdinalIgnoreCase);
				return (string[])names.ToArray(typeof(string));
			}
		}

		/// <summary>The user accounts in a directory group, as unsaved users of this domain (Enabled as in the directory).</summary>
		internal User[] GetGroupMembers(string groupName)
		{
			using (DirectoryConnection connection = Connect(UserName, Password))
			{
				ArrayList users = new ArrayList();
				foreach (DirectoryConnection.Entry group in Search(connection, null, "(&(objectClass=group)(sAMAccountName=" + Escape(groupName) + "))"))
				{
					foreach (string dn in group.GetAll("member"))
						foreach (DirectoryConnection.Entry entry in Search(connection, dn, "(objectClass=user)"))
							users.Add(ToUser(entry));
				}
				return (User[])users.ToArray(typeof(User));
			}
		}

		/// <summary>True when the directory account with this account name signs in with this password.</summary>
		internal bool Authenticate(string userName, string password)
		{
			// An empty password would make an anonymous bind, which succeeds.
			if (password == null || password.Length == 0)
				return false;
			try
			{
				using (DirectoryConnection connection = Connect(UserName, Password))
				{
					DirectoryConnection.Entry[] users = Search(connection, null, "(&(objectClass=user)(sAMAccountName=" + Escape(userName) + "))");
					if (users.Length != 1)
						return false;
					Connect(users[0].DN, password).Dispose();
					return true;
				}
			}
			catch (DirectoryException)
			{
				return false;
			}
		}

		/// <summary>Sets the password of the directory account with this account name, as the domain's account.</summary>
		internal void SetPassword(string userName, string password)
		{
			using (DirectoryConnection connection = Connect(UserName, Password))
			{
				DirectoryConnection.Entry[] users = Search(connection, null, "(&(objectClass=user)(sAMAccountName=" + Escape(userName) + "))");
				if (users.Length != 1)
					throw new InvalidOperationException(string.Format("The account {0} was not found in the domain {1}.", userName, DomainName));
				connection.Modify(users[0].DN, DirectoryConnection.ModifyReplace, "userPassword", password);
			}
		}

		private const int AccountDisabled = 2;

		private User ToUser(DirectoryConnection.Entry entry)
		{
			User user = new User();
			user.UserName = entry.Get("sAMAccountName");
			user.DisplayName = entry.Get("displayName") ?? entry.Get("cn");
			user.EmailAddress = entry.Get("mail") ?? "";
			string control = entry.Get("userAccountControl");
			user.Enabled = control == null || (int.Parse(control) & AccountDisabled) == 0;
			user.DomainId = DomainId;
			return user;
		}

		private DirectoryConnection Connect(string dn, string password)
		{
			return new DirectoryConnection(DomainName, dn, password);
		}

		/// <summary>The entry at baseDn if it matches the filter, or the matching entries of the whole domain when baseDn is null.</summary>
		private static DirectoryConnection.Entry[] Search(DirectoryConnection connection, string baseDn, string filter)
		{
			int scope = DirectoryConnection.ScopeBase;
			if (baseDn == null)
			{
				DirectoryConnection.Entry root = connection.Search("", DirectoryConnection.ScopeBase, "(objectClass=*)", "defaultNamingContext", "namingContexts")[0];
				baseDn = root.Get("defaultNamingContext") ?? root.Get("namingContexts");
				scope = DirectoryConnection.ScopeSubtree;
			}
			return connection.Search(baseDn, scope, filter);
		}

		/// <summary>A value for an LDAP search filter.</summary>
		private static string Escape(string value)
		{
			StringBuilder escaped = new StringBuilder();
			foreach (char c in value)
				escaped.Append("*()\\\0".IndexOf(c) >= 0 ? "\\" + ((int)c).ToString("x2") : c.ToString());
			return escaped.ToString();
		}
	}
}
