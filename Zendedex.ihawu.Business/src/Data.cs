using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Reflection;
using Zendedex.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Data access entry point: the DataAccessor connection named "ihawu" (provider settings from
	/// web.config, connection string from database.config) and small helpers over it.
	/// Values are always passed as parameters: each "?" in the SQL takes the next value.
	/// </summary>
	public class Data
	{
		public const string ConnectionName = "ihawu";
		/// <summary>Length of the columns that hold encrypted values.</summary>
		public const int EncryptedColumnLength = 8000;

		private static DataProvider _provider = new DataProvider();
		private static bool _connectionLoaded = false;

		private Data()
		{
		}

		public static DataProvider Provider
		{
			get { return _provider; }
		}

		/// <summary>Longest plain text that still fits encrypted (hex of the AES blocks and IV) into a value column.</summary>
		public static int GetEncryptedMaxLength()
		{
			return EncryptedColumnLength / 2 - 32;
		}

		/// <summary>Re-reads database.config and registers its connection string.</summary>
		public static void RefreshConnectionDetails()
		{
			if (!DatabaseConfiguration.Load())
				throw new InvalidOperationException("The database is not configured.");
			AddConnection(DatabaseConfiguration.GetConnectionString());
		}

		internal static void AddConnection(string connectionString)
		{
			DataAccessor.AddConnection(ConnectionName, connectionString, Convert.ToInt32(Setting("CommandTimeOut", "30")),
				(DatabaseType)Enum.Parse(typeof(DatabaseType), Setting("DatabaseType", "MySql"), true),
				Setting("ProviderAssembly", "MySqlConnector"), Setting("ProviderType", "MySqlConnector.MySqlConnection"),
				Setting("UseNamedParameters", "true").ToLower() == "true");
			_connectionLoaded = true;
		}

		private static string Setting(string key, string defaultValue)
		{
			string value = ConfigurationManager.AppSettings[ConnectionName + "." + key];
			return value != null ? value : defaultValue;
		}

		internal static DataAccessor CreateAccessor(string sql, object[] values)
		{
			if (!_connectionLoaded)
				RefreshConnectionDetails();
			DataAccessor accessor = new DataAccessor();
			accessor.ConnectionName = ConnectionName;
			accessor.CommandText = sql;
			for (int i = 0; i < values.Length; i++)
				accessor.AddParameter("p" + i, GetDbType(values[i]), values[i]);
			return accessor;
		}

		private static DbType GetDbType(object value)
		{
			if (value is int) return DbType.Int32;
			if (value is bool) return DbType.Boolean;
			if (value is DateTime) return DbType.DateTime;
			return DbType.String;
		}

		public static DataTable Query(string sql, params object[] values)
		{
			using (DataAccessor accessor = CreateAccessor(sql, values))
			{
				return accessor.ExecuteDataTable();
			}
		}

		/// <summary>The first row of the query, or null.</summary>
		public static DataRow QueryRow(string sql, params object[] values)
		{
			DataTable table = Query(sql, values);
			return table.Rows.Count > 0 ? table.Rows[0] : null;
		}

		public static void Execute(string sql, params object[] values)
		{
			using (DataAccessor accessor = CreateAccessor(sql, values))
			{
				accessor.ExecuteNonQuery();
			}
		}

		/// <summary>Runs an INSERT and returns the id it generated.</summary>
		public static int Insert(string sql, params object[] values)
		{
			// One command, so that LAST_INSERT_ID() is read on the connection that inserted.
			using (DataAccessor accessor = CreateAccessor(sql + "; SELECT LAST_INSERT_ID()", values))
			{
				return Convert.ToInt32(accessor.ExecuteDataTable().Rows[0][0]);
			}
		}

		/// <summary>Inserts the named properties of source as the table's columns and returns the new id.
		/// Nulls.Numeric and Nulls.Date are stored as NULL.</summary>
		public static int InsertRow(string table, object source, params string[] columns)
		{
			return Insert("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" +
				string.Join(", ", Repeat("?", columns.Length)) + ")", GetValues(source, columns, null));
		}

		/// <summary>Updates the row whose keyColumn is key with the named properties of source.</summary>
		public static void UpdateRow(string table, string keyColumn, int key, object source, params string[] columns)
		{
			Execute("UPDATE " + table + " SET " + string.Join(" = ?, ", columns) + " = ? WHERE " + keyColumn + " = ?",
				GetValues(source, columns, key));
		}

		private static string[] Repeat(string text, int count)
		{
			string[] items = new string[count];
			for (int i = 0; i < count; i++)
				items[i] = text;
			return items;
		}

		private static object[] GetValues(object source, string[] columns, object key)
		{
			ArrayList values = new ArrayList();
			foreach (string column in columns)
			{
				object value = source.GetType().GetProperty(column, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(source, null);
				values.Add(value is int ? Nulls.ToDb((int)value) : value is DateTime && (DateTime)value == Nulls.Date ? null : value);
			}
			if (key != null)
				values.Add(key);
			return values.ToArray();
		}

		/// <summary>Sets the properties of target named like the row's columns (case-insensitive, any setter).</summary>
		public static void Fill(object target, DataRow row)
		{
			foreach (DataColumn column in row.Table.Columns)
			{
				PropertyInfo property = target.GetType().GetProperty(column.ColumnName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
				if (property == null || property.GetSetMethod(true) == null)
					continue;
				object value = row[column];
				if (value == DBNull.Value)
					value = property.PropertyType == typeof(int) ? Nulls.Numeric : property.PropertyType == typeof(DateTime) ? Nulls.Date : null;
				else if (property.PropertyType != value.GetType())
					value = Convert.ChangeType(value, property.PropertyType);
				if (value != null || !property.PropertyType.IsValueType)
					property.GetSetMethod(true).Invoke(target, new object[] { value });
			}
		}

		/// <summary>One object of type T per row, filled by Fill.</summary>
		public static T[] Load<T>(DataTable table) where T : new()
		{
			T[] items = new T[table.Rows.Count];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = new T();
				Fill(items[i], table.Rows[i]);
			}
			return items;
		}

		/// <summary>The object of the query's first row, or null (default) when there is none.</summary>
		public static T LoadOne<T>(string sql, params object[] values) where T : class, new()
		{
			T[] items = Load<T>(Query(sql, values));
			return items.Length > 0 ? items[0] : null;
		}
	}
}
