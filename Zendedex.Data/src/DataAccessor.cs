namespace Zendedex.Data
{
	using System;
	using System.Collections;
	using System.Configuration;
	using System.Data;
	using System.Data.Common;
	using System.Text;

	/// <summary>
	/// DataAccessor provides an API for managed data providers (written in native C#).
	/// </summary>
	public class DataAccessor : IDisposable
	{   
		private const int _DEFAULT_COMMANDTIMEOUT = 30;
		private static readonly double _VERSION   = 0.2;

		private	string _commandText						                        = "";
		private string _commandTextPrepared                                     = "";

		private CommandType _commandType						                = CommandType.Text;
		private DataParameterCollection _parameters  			                = new DataParameterCollection();

		private IDbConnection _connection  		                                = null;
		private string _connectionName                                          = null;
		private string _connectionString  		                                = null;
		
		private string _providerAssembly		                                = null;
		private string _providerType			                                = null;

		private bool _useNamedParameters				                        = false;
		
		private DatabaseType _database			                                = DatabaseType.Other;

		private bool _disposed 	                                                = false;

		private int _commandTimeOut 			                                = _DEFAULT_COMMANDTIMEOUT;

		private static Hashtable _connectionInformations                        = Hashtable.Synchronized(new Hashtable());	// to increase performance of db_connections and commands

		/// <summary>
		/// CTOR
		/// </summary>
		public DataAccessor()							                        
		{
		}
		/// <summary>
		/// This function allows the programmer to seed the cache by setting up a connection
		/// at the begining of the program (should improve performance).
		/// </summary>
		/// <param name="connectionName">string that represents the name to call this connection (such as what you would use to name the DataAccessor instances ConnectionName)</param>
		/// <param name="connectionString">string that represents the connection parameters.</param>
		/// <param name="commandTimeOut">int that represents the timeout of the command in seconds</param>
		/// <param name="database">DataBaseType that represents the enum corresponding to the database type</param>
		/// <param name="providerAssembly">string that represents the assembly name</param>
		/// <param name="providerType">string that represents the data provider type namespace.type</param>
		/// <param name="useNamedParameters">bool that represents if the provider uses named parameters or not. If 
		/// set true, it will use "@" inplace of "?". Else it will use "?" replacing them in the order that they appear
		/// next to the DataParameters that were added from AddParameter()</param>
		public static void AddConnection(string connectionName, string connectionString, int commandTimeOut ,DatabaseType database, string providerAssembly, string providerType, bool useNamedParameters)
		{
			ConnectionInformation conInfo	= new ConnectionInformation();
			conInfo.CommandTimeOut			= commandTimeOut;
			conInfo.ConnectionName			= connectionName;
			conInfo.ConnectionString		= connectionString;
			conInfo.Database				= database;
			conInfo.ProviderAssembly		= providerAssembly;
			conInfo.ProviderType			= providerType;
			conInfo.UseNamedParameters		= useNamedParameters;

			_connectionInformations[connectionName] = conInfo;
		}

		/// <summary>
		/// Adds an input parameter to the DataAccessors parameter collection with basic defaults.
		/// </summary>
		/// <param name="name">Name to label the parameter</param>
		/// <param name="dbType">the db datatype of the parameter</param>
		/// <param name="value">the value for the parameter to hold.</param>
		public virtual DataParameter AddParameter(string name, DbType dbType, object value)
		{
			return AddParameter(name, dbType, value,  ParameterDirection.Input, 0);
		}

		/// <summary>
		/// Same as the AddParameter(string, DbType, object), but allows you to specify more specific
		/// attributes of the parameter.
		/// </summary>
		/// <param name="name">Name to label the parameter</param>
		/// <param name="dbType">the db datatype of the parameter</param>
		/// <param name="value">the value for the parameter to hold.</param>
		/// <param name="direction">the way the parameter functions</param>
		/// <param name="size">the size of the parameter</param>
		public virtual DataParameter AddParameter(string name, DbType dbType, object value, ParameterDirection direction, int size)	// maps to native type...
		{
			return _parameters.Add(name, dbType, value, direction, size);
		}

		/// <summary>
		/// Clears out all the parameters
		/// </summary>
		public virtual void ClearParameters()
		{
			_parameters.Clear();
		}

		/// <summary>
		/// Executes queries that should return small number of rows (E.G. SELECT)
		/// </summary>
		/// <returns>System.Data.DataTable containing the resulting rows</returns>
		public virtual DataTable ExecuteDataTable() //Resultset
		{
			try
			{
				using(IDataReader reader = ExecuteReader())
					return ConvertDataReaderToDataTable(reader);
			}
			catch(Exception ex)
			{
				if(_connection != null)
				{
					try { _connection.Close(); } catch {}
				}

				throw new DataAccessorException("Failed to execute and return datatable.", ex, this);
			}
		}
		
		/// <returns>IDataReader containing the resulting rows</returns>
		public virtual IDataReader ExecuteReader()
		{
			try	
			{
				GetConnection();
				IDbCommand command			  = _connection.CreateCommand();
				command.CommandTimeout        = _commandTimeOut;
				command.CommandType			  = _commandType;

				int paramCount				  = _parameters.Count;

				if(paramCount > 0)
					command.CommandText		  = ConvertCommandText();
				else
					command.CommandText		  = _commandText;

				paramCount					  = _parameters.Count;	// recalc if parameters were removed...

				if(paramCount > 0)
					LoadParameters(command);

				IDataReader reader = command.ExecuteReader();

				if(paramCount > 0)
					ReadParameters(command);
				
				return reader;
			}
			catch(Exception ex)
			{
				if(_connection != null)
				{
					try { _connection.Close(); } catch {}
				}

				throw new DataAccessorException("Failed to execute and return reader.", ex, this);
			}
		}

		/// <summary>
		/// Executes command for usage on methods that are not querys.
		/// </summary>
		public virtual void ExecuteNonQuery()	// executes methods with no resultsets (INSERT, UPDATE)
		{
			try	
			{
				GetConnection();
				IDbCommand command			  = _connection.CreateCommand();
				command.CommandTimeout        = _commandTimeOut;
				command.CommandType			  = _commandType;

				int paramCount				  = _parameters.Count;

				if(paramCount > 0)
					command.CommandText		  = ConvertCommandText();
				else
					command.CommandText		  = _commandText;

				_commandTextPrepared		  = command.CommandText;

				if(paramCount > 0)
					LoadParameters(command);

				command.ExecuteNonQuery();

                if(paramCount > 0)
					ReadParameters(command);
				
			}
			catch(Exception ex)
			{
				if(_connection != null)
				{
					try { _connection.Close(); } catch {}
				}

				throw new DataAccessorException("Failed to execute.", ex, this);
			}
		}

		/// <summary>
		/// Retrieves a string back to be appended to a sql command. DataAccessor.CommandText should be 
		/// something like: INSERT INTO table VALUES (@param1, @param2) where @param1 and @param2 are
		/// DataParameter instances added to the collection. in that case you could call GetSqlString
		/// with a specific value and create a DataParameter. GetSqlString will return "'whatever'" so
		/// that the sql string is encapsulated in quotes. NOTE: C# bases it on the SqlServer "'" character.
		/// If you need to work with Oracle, you will need to do  your encapsulation yourself.
		/// </summary>
		/// <param name="value">the value to append the quotes and place a ' at any ' found in the string.</param>
		public virtual string GetSqlString(string value)
		{
			if(value == null)
				return "NULL";
			else
				return "'" + value.Replace("'", "''") + "'";
		}

		public virtual string CommandText
		{
			get {return _commandText;}
			set {_commandText = value;}
		}

		public virtual CommandType CommandType
		{
			get {return _commandType;}
			set {_commandType = value;}
		}

		public virtual int CommandTimeOut 
		{
			get {return _commandTimeOut;}
			set {_commandTimeOut = value;}
		}

		public virtual string ConnectionName
		{
			get {return _connectionName;}
			set 
			{
				_connectionName = value;
				
				try
				{
					LoadConfigurationValues();
				}
				catch(Exception ex)
				{
					throw new DataAccessorException("Failed to load connection named \"" + value + "\".", ex, this);
				}
			
			}
		}

		public virtual DatabaseType DatabaseType
		{
			get {return _database;}
		}

		public virtual DataParameterCollection Parameters
		{
			get {return _parameters;}
		}

		public virtual double Version
		{
			get {	return _VERSION;}
		}

		// queue up the parameters
		private void LoadParameters(IDbCommand command)
		{
			int length    = _parameters.Count;

			for(int i = 0; i < length; i++)
			{
				IDbDataParameter param = command.CreateParameter();
				DataParameter dataParam = _parameters[i];

				param.DbType = dataParam.DbType;
				param.Direction = dataParam.Direction;
				
				if(dataParam.Size != 0)
					param.Size = dataParam.Size;

				if(dataParam.Value == null)
					param.Value = System.DBNull.Value;
				else
					param.Value = dataParam.Value;

				if(_useNamedParameters && !dataParam.Name.StartsWith("@") && !_database.Equals(DatabaseType.Oracle))
					param.ParameterName = "@" + dataParam.Name;
				else
					param.ParameterName = dataParam.Name;
				
				command.Parameters.Add(param);
			}
		}

		private void ReadParameters(IDbCommand command)
		{
			int length    = _parameters.Count;

			for(int i = 0; i < length; i++)
			{
				DataParameter dataParam = _parameters[i];
				dataParam.NativeParameter=command.Parameters[i];
				dataParam.Value = ((IDataParameter)command.Parameters[i]).Value;
			}
		}

		private string ConvertCommandText()
		{
			int length    = _parameters.Count;
			string temp   = _commandText;

			if(length > 0)
			{
				if(temp.IndexOf("?") != -1)
				{
					ArrayList indexes	  = indexOfAll(temp, "?");
					int indexCount		  = indexes.Count;

					if(indexCount > 0)
					{
						int compensateForRemove = 0;

						if(length != indexCount)
							throw new DataAccessorException("Number of \"?\"'s in CommandText does not correspond to number of parameters.", this);

						for(int i = 0; i < length; i++)
						{
							DataParameter dataParam = _parameters[i];

							if(dataParam.Value == null)
							{
								int index = (int)indexes[i];

								if(index > 0 && dataParam.Value == null)
								{
									index = index + compensateForRemove;
									bool passedEquals = false;

									for(int j = (index - 1) ; j > 0 && passedEquals == false; j --)
									{
										string cur = temp.Substring(j, 1);
										
										if(cur.Equals("="))
										{
											// parse back, get rid of any single quotes and spaces followed by "tes" reversed or the word "where" reversed...
											int parsePos            = j - 1;
											StringBuilder word      = new StringBuilder();
											bool passedSingleQuote  = false;
											bool foundWhere         = false;

											for(int k = parsePos; k > 0; k--)
											{
												string curChar = temp.Substring(k,1);

												if(curChar.Equals("'"))
													passedSingleQuote = (passedSingleQuote ? false : true);
												else
												{
													if(passedSingleQuote == false && curChar.Equals(";"))		// hit the end of a statement before getting to a where clause... dont replace
														break;
													else if(passedSingleQuote == false && curChar.Equals(" "))
													{
														string wordToCheck = word.ToString().ToLower();

														if(wordToCheck.Equals("tes"))		// = sets
															break;
														else if(wordToCheck.Equals("erehw"))	// = where
														{
															foundWhere = true;
															break;
														}
														else
															word.Length = 0;
													}
													else
														word.Append(curChar);
												}
											}

											if(foundWhere)
											{
												int toRemove		= index - j + 1;
												temp		= temp.Remove(j, toRemove);
												
												string isNull       = " IS NULL ";
												temp				= temp.Insert(j, isNull);
												compensateForRemove = compensateForRemove + (isNull.Length - toRemove);
												_parameters.Remove(dataParam);
												indexes.RemoveAt(i);
												i--;
												length--;
												passedEquals = true;
											}
										}
										
										if(!cur.Equals(" "))
											passedEquals = true;
									}
								}
							}
						}
					}
				}
			}

			length = _parameters.Count;

			if(_useNamedParameters && length > 0)
			{
				// replace question marks
				for(int i = 0; i < length; i++)
				{
					DataParameter dataParam = _parameters[i];
					int tempLen = temp.Length;
					bool insideQuotes = false;
								
					for(int j = 0; j < tempLen; j ++)
					{
						string cur = temp.Substring(j, 1);

						if(cur == "'")
							insideQuotes = (insideQuotes ? false : true);
							
						if(!insideQuotes && cur == "?")
						{
							temp = temp.Remove(j, 1);

							string charWanted = "@";

							switch(_database)
							{
								case DatabaseType.SqlServer:
							{
								charWanted = "@";
								break;
							}	
								case DatabaseType.Oracle:
							{
								charWanted = ":";
								break;
							}
							}

							temp = temp.Insert(j, (dataParam.Name.StartsWith(charWanted) ? "" : charWanted) + dataParam.Name);

							break;
						}
					}
				}
			}
			
			return temp;
		}

		private void GetConnection()
		{
			// got to reset connection...
			if(_connection == null || _connection.State == ConnectionState.Closed || !_connection.ConnectionString.Equals(_connectionString))
			{
				if(_connection != null)
				{
					try { _connection.Close(); } catch {}
				}

				_connection = (IDbConnection)LateBinder.CreateInstance(_providerAssembly, _providerType);
				_connection.ConnectionString = _connectionString;
				_connection.Open();
			}
		}

		private void LoadConfigurationValues()
		{
			try
			{
				ConnectionInformation conInfo = null;

				if(_connectionInformations.Contains(_connectionName))
					conInfo = (ConnectionInformation)_connectionInformations[_connectionName];
				else
				{
					conInfo					= new ConnectionInformation();
					conInfo.ConnectionString= GetConfigurationValue("ConnectionString");
					conInfo.ProviderAssembly= GetConfigurationValue("ProviderAssembly");
					conInfo.ProviderType	= GetConfigurationValue("ProviderType");
					conInfo.Database		= parseDatabaseString(GetConfigurationValue("DatabaseType"));
					conInfo.UseNamedParameters = GetConfigurationValue("UseNamedParameters").ToLower().Equals("true");
					string timeOut			= GetConfigurationValue("CommandTimeOut", false);
					conInfo.CommandTimeOut	= (timeOut != null ? int.Parse(timeOut) : _DEFAULT_COMMANDTIMEOUT);

					// add to our hashtable for retrieving later...
					_connectionInformations[_connectionName] = conInfo;
				}

				_connectionString = conInfo.ConnectionString;
				_providerAssembly = conInfo.ProviderAssembly;
				_providerType     = conInfo.ProviderType;
				_database 		  = conInfo.Database;
				_useNamedParameters = conInfo.UseNamedParameters;
				_commandTimeOut   = conInfo.CommandTimeOut;
			}
			catch(System.InvalidOperationException ioe)
			{
				throw new DataAccessorException("Failed to read connection information from configuration for \"" + _connectionName + "\".", ioe);
			}
		}

		private string GetConfigurationValue(string key)
		{
			return GetConfigurationValue(key, true);
		}

		private string GetConfigurationValue(string key, bool required)
		{
			string newKey = _connectionName + "." + key;

			string rval = ConfigurationSettings.AppSettings[newKey];

			if(required && rval == null)
				throw new DataAccessorException("Required Key \"" + newKey + "\" not found in configuration.");
			
			return rval;
		}

		private static DatabaseType parseDatabaseString(string s)
		{
			switch(s.ToLower().Trim())
			{
				case "oracle":    return DatabaseType.Oracle;
				case "sqlserver": return DatabaseType.SqlServer;
				case "mysql": return DatabaseType.MySql;
				default: return DatabaseType.Other;
			}
		}

		/// <summary>
		/// truly a hack due to fact that the oracle provider in the dotnet framework
		/// doesn't support a schema based reader.
		/// </summary>
		private static DataTable ConvertDataReaderToDataTable(IDataReader reader)
		{
			DataTable schemaTable		  = reader.GetSchemaTable();
			DataTable resultTable         = new DataTable();

			if(schemaTable != null)
			{
				for(int i = 0; i < schemaTable.Rows.Count; i++)
				{
					DataRow dataRow		  = schemaTable.Rows[i];
					string columnName	  = (string)dataRow["ColumnName"];
					DataColumn column	  = new DataColumn(columnName, (Type)dataRow["DataType"]);
					resultTable.Columns.Add(column);
				}

				while(reader.Read())
				{
					DataRow dataRow       = resultTable.NewRow();

					for(int i = 0; i < reader.FieldCount; i++)
						dataRow[i]        = reader.GetValue(i);
					
					resultTable.Rows.Add(dataRow);
				}
			}

			return resultTable;
		}

		private static ArrayList indexOfAll(string text, string value)
		{
			ArrayList results = new ArrayList();
			int length    = text.Length;
			bool insideQuotes = false;
			
			for(int i = 0; i < length; i ++)
			{
				string curString = text.Substring(i, 1);

				if(curString == "'")
					insideQuotes = (insideQuotes ? false : true);

				if(!insideQuotes && curString == "?")
					results.Add(i);
			}
			
			return results;        
		}


		public virtual void Dispose()
		{
			if(!_disposed)
			{
				if(_connection != null)
				{
					try { _connection.Close(); } catch {}
				}

				System.GC.SuppressFinalize(this);
			}

			_disposed = true;
		}

		/// <summary>
		/// Returns the command text as it was last prepared and executed by ExecuteNonQuery,
		/// after the "?" placeholders were converted.
		/// </summary>
		public virtual string CommandTextPrepared
		{
			get 
			{
				return _commandTextPrepared;
			}
		}
	}
}
