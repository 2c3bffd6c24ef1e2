/*
 * Holds the settings for one named connection: connection string, provider assembly and type,
 * database kind, placeholder style and command timeout. DataAccessor builds one from AddConnection
 * arguments or from application settings, caches it by name in a static table, and copies its
 * values into each accessor that selects that name.
 */
namespace Zendedex.Data 
{
	internal class ConnectionInformation
	{
		private string _connectionName    = null;
		private string _connectionString  = null;
		private string _providerAssembly  = null;
		private string _providerType      = null;
		private bool _useNamedParameters  = false;
		private DatabaseType _database    = DatabaseType.Other;
		/// <summary>
		/// Seconds; both paths in DataAccessor that create this object overwrite this default.
		/// </summary>
		private int _commandTimeOut       = 30;

		public string ConnectionName
		{
			get {return _connectionName;}
			set {_connectionName = value;}
		}

		public string ConnectionString
		{
			get {return _connectionString;}
			set {_connectionString = value;}
		}

		public string ProviderAssembly
		{
			get {return _providerAssembly;}
			set {_providerAssembly = value;}
		}

		public string ProviderType
		{
			get {return _providerType;}
			set {_providerType = value;}
		}

		public bool UseNamedParameters
		{
			get {return _useNamedParameters;}
			set {_useNamedParameters = value;}
		}

		public DatabaseType Database
		{
			get {return _database;}
			set {_database = value;}
		}

		public int CommandTimeOut 
		{
			get {return _commandTimeOut;}
			set {_commandTimeOut = value;}
		}
	}
}
