/*
 * Tests DataAccessor against a MySQL database reached through the MySqlConnector driver. The tests
 * cover how question-mark placeholders become named parameters, how "= ?" with a null value is
 * handled in a WHERE clause compared with a SET clause, and that a surplus parameter is refused.
 * One further check covers Crypt. Open registers the "Test" connection and returns an accessor
 * bound to it. Execute runs a single statement on its own accessor and disposes it.
 */
using System;
using System.Data;
using Xunit;
using Zendedex.Data;

namespace Zendedex.Tests
{
	public class DataAccessorTests
	{
		internal static DataAccessor Open()
		{
			// The connection is registered on every call to Open, before an accessor is given its
			// name.
			DataAccessor.AddConnection("Test", TestSettings.ConnectionString, 30, DatabaseType.MySql,
				"MySqlConnector", "MySqlConnector.MySqlConnection", true);
			DataAccessor accessor = new DataAccessor();
			accessor.ConnectionName = "Test";
			return accessor;
		}

		private static void Execute(string sql)
		{
			using (DataAccessor accessor = Open())
			{
				accessor.CommandText = sql;
				accessor.ExecuteNonQuery();
			}
		}

		[Fact]
		public void QuestionMarksBecomeNamedParametersAndEqualsNullBecomesIsNull()
		{
			Execute("DROP TABLE IF EXISTS AccessorTest");
			Execute("CREATE TABLE AccessorTest (Id INT, Name VARCHAR(50), Note VARCHAR(50))");
			using (DataAccessor accessor = Open())
			{
				accessor.CommandText = "INSERT INTO AccessorTest (Id, Name, Note) VALUES (?, ?, ?)";
				// Each ? takes the name of the parameter added in the same position; the ? inside
				// a parameter value is data, not command text, and is not rewritten.
				accessor.AddParameter("Id", DbType.Int32, 1);
				accessor.AddParameter("Name", DbType.String, "it's ?");
				accessor.AddParameter("Note", DbType.String, null);
				accessor.ExecuteNonQuery();
				Assert.Equal("INSERT INTO AccessorTest (Id, Name, Note) VALUES (@Id, @Name, @Note)", accessor.CommandTextPrepared);

				// ClearParameters lets the same prepared command run again with the second row's
				// values.
				accessor.ClearParameters();
				accessor.AddParameter("Id", DbType.Int32, 2);
				accessor.AddParameter("Name", DbType.String, "two");
				accessor.AddParameter("Note", DbType.String, "noted");
				accessor.ExecuteNonQuery();
			}

			using (DataAccessor accessor = Open())
			{
				// The quoted '?' is a literal and stays unrewritten; "Note = ?" with a null value
				// matches the first row, whose Note is null, and not the row noted "noted".
				accessor.CommandText = "SELECT Id, Name FROM AccessorTest WHERE Note = ? AND Name <> '?'";
				accessor.AddParameter("Note", DbType.String, null);
				DataTable table = accessor.ExecuteDataTable();
				Assert.Single(table.Rows);
				Assert.Equal(1, Convert.ToInt32(table.Rows[0]["Id"]));
				Assert.Equal("it's ?", table.Rows[0]["Name"]);
			}

			using (DataAccessor accessor = Open())
			{
				// "= ?" after SET keeps the parameter: the null is written, not compared.
				accessor.CommandText = "UPDATE AccessorTest SET Note = ? WHERE Id = ?";
				accessor.AddParameter("Note", DbType.String, null);
				accessor.AddParameter("Id", DbType.Int32, 2);
				// After this update both rows have a null Note, which is why the count below is 2.
				accessor.ExecuteNonQuery();
				Assert.Equal("UPDATE AccessorTest SET Note = @Note WHERE Id = @Id", accessor.CommandTextPrepared);
			}

			using (DataAccessor accessor = Open())
			{
				accessor.CommandText = "SELECT COUNT(*) AS C FROM AccessorTest WHERE Note = ?";
				accessor.AddParameter("Note", DbType.String, null);
				Assert.Equal(2, Convert.ToInt32(accessor.ExecuteDataTable().Rows[0]["C"]));
				// A parameter named with its prefix keeps one prefix in the command text.
				accessor.CommandText = "UPDATE AccessorTest SET Name = ? WHERE Id = ?";
				accessor.ClearParameters();
				accessor.AddParameter("@Name", DbType.String, "one");
				accessor.AddParameter("Id", DbType.Int32, 1);
				accessor.ExecuteNonQuery();
				Assert.Equal("UPDATE AccessorTest SET Name = @Name WHERE Id = @Id", accessor.CommandTextPrepared);
			}

			using (DataAccessor accessor = Open())
			{
				accessor.CommandText = "SELECT Id FROM AccessorTest WHERE Id = ?";
				// One placeholder with two parameters is refused with DataAccessorException.
				Assert.Throws<DataAccessorException>(() =>
				{
					accessor.AddParameter("Id", DbType.Int32, 1);
					accessor.AddParameter("Extra", DbType.Int32, 2);
					accessor.ExecuteDataTable();
				});
			}
			Execute("DROP TABLE AccessorTest");
		}

		[Fact]
		public void OneArgumentEncryptionHasNoBuiltInKey()
		{
			// Encrypt with only the text to encrypt throws rather than using a default key.
			Assert.ThrowsAny<Exception>(() => Crypt.Encrypt("secret"));
		}
	}
}
