using System;
using System.Collections;
using System.Data;
using System.Web;
using Zendedex.Data;
using Zendedex.ihawu.Business.Authentication;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A user of the vault: a local account (DomainId -1) or a directory account. The password is
	/// kept only as a salted hash.
	/// </summary>
	public class User : IUser
	{
		private static readonly string[] Columns = {
			"UserName", "DisplayName", "EmailAddress", "PasswordHash", "PasswordSalt", "Enabled", "TwoFactor",
			"UserType", "OrganizationId", "DomainId", "UserLcid", "LoginFailures" };

		private string _password = null;
		private ArrayList _preferences = null;

		public User()
		{
			Id = Nulls.Numeric;
			EmailAddress = "";
			Enabled = true;
			UserType = "U";
			DomainId = Nulls.Numeric;
			UserLcid = Nulls.Numeric;
			Created = DateTime.Now;
			LastLogin = Nulls.Date;
		}

		public int Id { get; private set; }
		private int UserId { set { Id = value; } }
		public string UserName { get; set; }
		public string DisplayName { get; set; }
		public string EmailAddress { get; set; }
		public string Password { set { _password = value; } }
		public bool Enabled { get; set; }
		public bool TwoFactor { get; set; }
		public string UserType { get; set; }
		public int OrganizationId { get; set; }
		public int DomainId { get; set; }
		public int UserLcid { get; set; }
		public DateTime Created { get; private set; }
		public DateTime LastLogin { get; private set; }
		public string SessionKey { get; private set; }
		internal int LoginFailures { get; private set; }
		private string PinCode { get; set; }
		private string PasswordHash { get; set; }
		private string PasswordSalt { get; set; }

		public string OrganizationCode
		{
			get { return Organization.Load(OrganizationId).OrganizationCode; }
		}

		public static User Load(int userId)
		{
			return Data.LoadOne<User>("SELECT * FROM tbUser WHERE UserId = ?", userId);
		}

		public static User Load(string userName, int organizationId)
		{
			return Data.LoadOne<User>("SELECT * FROM tbUser WHERE UserName = ? AND OrganizationId = ?", userName, organizationId);
		}

		public static User Load(string userName, int organizationId, int domainId)
		{
			return Data.LoadOne<User>("SELECT * FROM tbUser WHERE UserName = ? AND OrganizationId = ? AND DomainId = ?",
				userName, organizationId, Nulls.ToDb(domainId));
		}

		public static bool IsAuthenticated()
		{
			return ServiceLocator.Authentication.IsAuthenticated();
		}

		/// <summary>The user named by the current authentication, or null.</summary>
		public static User GetCurrentUser()
		{
			string token = ServiceLocator.Authentication.GetAuthenticatedUserName();
			if (token == null)
				return null;
			string userName;
			int organizationId, domainId;
			new AuthenticationTokenParser().Parse(token, out userName, out organizationId, out domainId);
			return Load(userName, organizationId, domainId);
		}

		public static User[] GetAllEnabled()
		{
			return Data.Load<User>(Data.Query("SELECT * FROM tbUser WHERE Enabled = ? AND OrganizationId = ?",
				true, CurrentOrganizationId()));
		}

		/// <summary>The current user's organisation, the first one when nobody is signed in.</summary>
		internal static int CurrentOrganizationId()
		{
			User user = IsAuthenticated() ? GetCurrentUser() : null;
			return user != null ? user.OrganizationId : Organization.FirstOrganizationId;
		}

		public bool IsAdministrator()
		{
			return UserType == "A";
		}

		public bool IsAllowedToUpgrade()
		{
			return IsAdministrator();
		}

		/// <summary>A local user of the organisation with this code; an empty code means the first organisation.</summary>
		public static User Load(string userName, string organizationCode)
		{
			Organization organization = organizationCode == null || organizationCode.Trim().Length == 0 ?
				Organization.Load(Organization.FirstOrganizationId) : Organization.LoadByCode(organizationCode.Trim());
			return organization == null ? null : Load(userName, organization.Id, Nulls.Numeric);
		}

		/// <summary>Sends anyone but an administrator to the no-access page.</summary>
		public static void ValidateAdministrator()
		{
			User user = GetCurrentUser();
			if (user == null || !user.IsAdministrator())
				HttpContext.Current.Response.Redirect("~/noaccess.aspx", true);
		}

		public static bool Exists(string userName, int organizationId, int domainId)
		{
			return Load(userName, organizationId, domainId) != null;
		}

		/// <summary>The users of the current organisation, disabled ones included.</summary>
		public static User[] GetAll()
		{
			return Data.Load<User>(Data.Query("SELECT * FROM tbUser WHERE OrganizationId = ? ORDER BY DisplayName", CurrentOrganizationId()));
		}

		public static User[] GetAllActive()
		{
			return GetAllEnabled();
		}

		public static DataTable ConvertToDataTable(User[] users)
		{
			DataTable table = Schema.UserTable;
			foreach (User user in users)
				table.Rows.Add(user.Id, user.DisplayName, user.Enabled);
			return table;
		}

		public static explicit operator User(DataRow row)
		{
			return Load(Convert.ToInt32(row["UserId"]));
		}

		public bool HasEmailAddress()
		{
			return EmailAddress != null && EmailAddress.Trim().Length > 0;
		}

		private ArrayList Preferences
		{
			get
			{
				if (_preferences == null)
				{
					_preferences = new ArrayList();
					foreach (DataRow row in Data.Query("SELECT PreferenceId FROM tbUserPreference WHERE UserId = ?", Id).Rows)
						_preferences.Add(Convert.ToInt32(row["PreferenceId"]));
				}
				return _preferences;
			}
		}

		/// <summary>True when the user set it; password masking also while the administrator forces it.</summary>
		public bool HasPreference(int preferenceId)
		{
			return Preferences.Contains(preferenceId) ||
				preferenceId == UserManagement.UserPreferences.MaskFieldsMarkedAsPasswords && Configuration.Instance.ForcePasswordMasking;
		}

		/// <summary>Switches a yes/no preference on; Save() keeps it.</summary>
		public void AddPreference(int preferenceId)
		{
			if (!HasPreference(preferenceId))
				Preferences.Add(preferenceId);
		}

		public void RemovePreference(int preferenceId)
		{
			Preferences.Remove(preferenceId);
		}

		/// <summary>Creates a new user (with its personal group) or saves the changes; a new password is hashed,
		/// the preferences are stored, and failed logins are forgotten.</summary>
		public void Save()
		{
			if (Id == Nulls.Numeric)
				Insert();
			else
			{
				SetPasswordHash();
				LoginFailures = 0;
				Data.UpdateRow("tbUser", "UserId", Id, this, Columns);
				Data.Execute("UPDATE tbGroup g JOIN tbUserGroup ug ON ug.GroupId = g.GroupId SET g.GroupName = ?, g.Enabled = ? " +
					"WHERE ug.UserId = ? AND g.IsPersonal = ?", UserName, Enabled, Id, true);
			}
			if (_preferences != null)
			{
				Data.Execute("DELETE FROM tbUserPreference WHERE UserId = ?", Id);
				foreach (int preferenceId in _preferences)
					Data.Execute("INSERT INTO tbUserPreference (UserId, PreferenceId) VALUES (?, ?)", Id, preferenceId);
			}
		}

		/// <summary>Starts a new login: a new session key, kept by the user and by this browser's cookie.</summary>
		public void SetNewSessionId()
		{
			SessionKey = Crypt.ToHexaDecimal(Upgrader.GetRandomBytes(16));
			LastLogin = DateTime.Now;
			Data.Execute("UPDATE tbUser SET SessionKey = ?, LastLogin = ? WHERE UserId = ?", SessionKey, LastLogin, Id);
			Business.SessionKey.SetCookie(SessionKey);
		}

		/// <summary>Keeps the hash of the PIN sent for a two-factor login.</summary>
		public void SetPinCode(string pinCode)
		{
			PinCode = HashPassword(pinCode, PasswordSalt);
			Data.Execute("UPDATE tbUser SET PinCode = ? WHERE UserId = ?", PinCode, Id);
		}

		/// <summary>True when pinCode is the PIN last sent; a PIN serves once.</summary>
		public bool VerifyPinCode(string pinCode)
		{
			bool valid = PinCode != null && pinCode != null && HashPassword(pinCode.Trim(), PasswordSalt) == PinCode;
			if (valid)
				Data.Execute("UPDATE tbUser SET PinCode = NULL WHERE UserId = ?", Id);
			return valid;
		}

		internal void SetLoginFailures(int loginFailures)
		{
			LoginFailures = loginFailures;
			Data.Execute("UPDATE tbUser SET LoginFailures = ? WHERE UserId = ?", loginFailures, Id);
		}

		/// <summary>Creates the first administrator during installation.</summary>
		public void SaveInitialUser()
		{
			Insert();
		}

		private void Insert()
		{
			SetPasswordHash();
			Id = Data.InsertRow("tbUser", this, Columns);
			int groupId = Data.Insert("INSERT INTO tbGroup (GroupName, Enabled, IsPersonal, OrganizationId, Created) VALUES (?, ?, ?, ?, ?)",
				UserName, Enabled, true, OrganizationId, DateTime.Now);
			Data.Execute("INSERT INTO tbUserGroup (UserId, GroupId) VALUES (?, ?)", Id, groupId);
		}

		private void SetPasswordHash()
		{
			if (_password == null)
				return;
			PasswordSalt = Crypt.ToHexaDecimal(Upgrader.GetRandomBytes(16));
			PasswordHash = HashPassword(_password, PasswordSalt);
			_password = null;
		}

		private static string HashPassword(string password, string salt)
		{
			return Crypt.Hash(salt + password);
		}

		/// <summary>True when password is this user's password.</summary>
		internal bool CheckPassword(string password)
		{
			return PasswordHash != null && password != null && HashPassword(password, PasswordSalt) == PasswordHash;
		}
	}
}
