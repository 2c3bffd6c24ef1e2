using System;
using System.Collections;
using System.Text;
using Novell.Directory.Ldap;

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

		/// <summary>The names of the directory's groups; throws an LdapException when the domain cannot be read.</summary>
		internal string[] GetGroupNames()
		{
			LdapConnection connection = Connect(UserName, Password);
			try
			{
				ArrayList names = new ArrayList();
				foreach (LdapEntry entry in Search(connection, null, "(objectClass=group)"))
					names.Add(entry.getAttribute("sAMAccountName").StringValue);
				names.Sort(StringComparer.OrdinalIgnoreCase);
				return (string[])names.ToArray(typeof(string));
			}
			finally
			{
				Close(connection);
			}
		}

		/// <summary>The user accounts in a directory group, as unsaved users of this domain (Enabled as in the directory).</summary>
		internal User[] GetGroupMembers(string groupName)
		{
			LdapConnection connection = Connect(UserName, Password);
			try
			{
				ArrayList users = new ArrayList();
				foreach (LdapEntry group in Search(connection, null, "(&(objectClass=group)(sAMAccountName=" + Escape(groupName) + "))"))
				{
					LdapAttribute members = group.getAttribute("member");
					foreach (string dn in members == null ? new string[0] : members.StringValueArray)
						foreach (LdapEntry entry in Search(connection, dn, "(objectClass=user)"))
							users.Add(ToUser(entry));
				}
				return (User[])users.ToArray(typeof(User));
			}
			finally
			{
				Close(connection);
			}
		}

		/// <summary>True when the directory account with this account name signs in with this password.</summary>
		internal bool Authenticate(string userName, string password)
		{
			// An empty password would make an anonymous bind, which succeeds.
			if (password == null || password.Length == 0)
				return false;
			LdapConnection connection = null;
			try
			{
				connection = Connect(UserName, Password);
				LdapEntry[] users = Search(connection, null, "(&(objectClass=user)(sAMAccountName=" + Escape(userName) + "))");
				if (users.Length != 1)
					return false;
				Close(Connect(users[0].DN, password));
				return true;
			}
			catch (LdapException)
			{
				return false;
			}
			finally
			{
				if (connection != null)
					Close(connection);
			}
		}

		/// <summary>Sets the password of the directory account with this account name, as the domain's account.</summary>
		internal void SetPassword(string userName, string password)
		{
			LdapConnection connection = Connect(UserName, Password);
			try
			{
				LdapEntry[] users = Search(connection, null, "(&(objectClass=user)(sAMAccountName=" + Escape(userName) + "))");
				if (users.Length != 1)
					throw new InvalidOperationException(string.Format("The account {0} was not found in the domain {1}.", userName, DomainName));
				connection.Modify(users[0].DN, new LdapModification(LdapModification.REPLACE, new LdapAttribute("userPassword", password)));
			}
			finally
			{
				Close(connection);
			}
		}

		private const int AccountDisabled = 2;

		private User ToUser(LdapEntry entry)
		{
			User user = new User();
			user.UserName = entry.getAttribute("sAMAccountName").StringValue;
			user.DisplayName = (entry.getAttribute("displayName") ?? entry.getAttribute("cn")).StringValue;
			LdapAttribute mail = entry.getAttribute("mail");
			user.EmailAddress = mail == null ? "" : mail.StringValue;
			LdapAttribute control = entry.getAttribute("userAccountControl");
			user.Enabled = control == null || (int.Parse(control.StringValue) & AccountDisabled) == 0;
			user.DomainId = DomainId;
			return user;
		}

		private LdapConnection Connect(string dn, string password)
		{
			LdapConnection connection = new LdapConnection();
			try
			{
				connection.Connect(DomainName, LdapConnection.DEFAULT_PORT);
				connection.Bind(LdapConnection.Ldap_V3, dn, password);
				return connection;
			}
			catch
			{
				Close(connection);
				throw;
			}
		}

		/// <summary>Disconnects; the library now and then fails inside Disconnect, which changes nothing for the caller.</summary>
		private static void Close(LdapConnection connection)
		{
			try
			{
				connection.Disconnect();
			}
			catch (NullReferenceException)
			{
			}
		}

		/// <summary>The entry at baseDn if it matches the filter, or the matching entries of the whole domain when baseDn is null.</summary>
		private static LdapEntry[] Search(LdapConnection connection, string baseDn, string filter)
		{
			int scope = LdapConnection.SCOPE_BASE;
			if (baseDn == null)
			{
				LdapEntry root = connection.Read("", new string[] { "defaultNamingContext", "namingContexts" });
				baseDn = (root.getAttribute("defaultNamingContext") ?? root.getAttribute("namingContexts")).StringValue;
				scope = LdapConnection.SCOPE_SUB;
			}
			ArrayList entries = new ArrayList();
			LdapSearchResults results = connection.Search(baseDn, scope, filter, null, false);
			while (results.hasMore())
				entries.Add(results.next());
			return (LdapEntry[])entries.ToArray(typeof(LdapEntry));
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
