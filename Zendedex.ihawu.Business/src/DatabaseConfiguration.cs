/*
 * Holds the database settings in static fields shared by the whole process. Until Load succeeds
 * they keep their defaults: type SqlServer, integrated authentication on, and empty strings
 * elsewhere. Load copies each key of the settings file into the fields, and Save writes the same
 * seven keys back, so a Save then Load gives the same values. GetConnectionString returns the
 * stored string as given; the SqlServer fields are not combined into it here.
 */
using System;
using System.Collections.Specialized;
using Zendedex.Foundation.Configuration;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Database connection settings, kept in database.config beside web.config (written by the installer).
	/// </summary>
	public class DatabaseConfiguration
	{
		public const string FileName = "database.config";
		public static readonly string SqlServer = "SqlServer";

		private static string _databaseType = SqlServer;
		private static string _sqlServerLocation = "";
		private static string _sqlServerDatabase = "";
		private static string _sqlServerUsername = "";
		private static string _sqlServerPassword = "";
		private static bool _sqlServerAuthentication = true;
		private static string _connectionString = "";

		/// <summary>
		/// The private constructor means the class is only used through its static members.
		/// </summary>
		private DatabaseConfiguration()
		{
		}

		public static string DatabaseType { get { return _databaseType; } set { _databaseType = value; } }
		public static string SqlServerLocation { get { return _sqlServerLocation; } set { _sqlServerLocation = value; } }
		public static string SqlServerDatabase { get { return _sqlServerDatabase; } set { _sqlServerDatabase = value; } }
		public static string SqlServerUsername { get { return _sqlServerUsername; } set { _sqlServerUsername = value; } }
		public static string SqlServerPassword { get { return _sqlServerPassword; } set { _sqlServerPassword = value; } }
		public static bool SqlServerAuthentication { get { return _sqlServerAuthentication; } set { _sqlServerAuthentication = value; } }
		/// <summary>
		/// The property can only be set; the value is read back through GetConnectionString.
		/// </summary>
		public static string ConnectionString { set { _connectionString = value; } }

		public static string GetConnectionString()
		{
			return _connectionString;
		}

		public static bool IsMsAccess()
		{
			// The match is exact and case-sensitive. After a Load from a file with no DatabaseType
			// key, the type is null and this is false.
			return _databaseType == "MsAccess";
		}

		/// <summary>Reads database.config; false when there is none yet.</summary>
		public static bool Load()
		{
			NameValueCollection settings = SettingsFile.Load(SettingsFile.GetPath(FileName));
			// When the file is missing, the fields keep their current values.
			if (settings == null)
				return false;
			// A key missing from the file gives null for that field, since the NameValueCollection
			// indexer returns null for an unknown key.
			_databaseType = settings["DatabaseType"];
			_sqlServerLocation = settings["SqlServerLocation"];
			_sqlServerDatabase = settings["SqlServerDatabase"];
			_sqlServerUsername = settings["SqlServerUsername"];
			_sqlServerPassword = settings["SqlServerPassword"];
			// Save stores bool.ToString(), which is "True" or "False", so only a stored true is
			// read back as true. A missing key reads as false.
			_sqlServerAuthentication = settings["SqlServerAuthentication"] == "True";
			_connectionString = settings["ConnectionString"];
			return true;
		}

		public static void Save()
		{
			NameValueCollection settings = new NameValueCollection();
			settings["DatabaseType"] = _databaseType;
			settings["SqlServerLocation"] = _sqlServerLocation;
			settings["SqlServerDatabase"] = _sqlServerDatabase;
			settings["SqlServerUsername"] = _sqlServerUsername;
			settings["SqlServerPassword"] = _sqlServerPassword;
			settings["SqlServerAuthentication"] = _sqlServerAuthentication.ToString();
			settings["ConnectionString"] = _connectionString;
			SettingsFile.Save(SettingsFile.GetPath(FileName), settings);
		}
	}
}
