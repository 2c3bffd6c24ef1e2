/*
 * Tests the Upgrader helpers and DatabaseUpgrader against the test database: how versions compare,
 * a connection check that needs valid SQL credentials, and script folders applied once each.
 */
using System;
using System.IO;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	public class UpgraderTests
	{
		[Fact]
		public void VersionsCompareByNumber()
		{
			Assert.True(Upgrader.CompareVersions("1.0.0", "1.0.1") < 0);
			// Parts compare as numbers, so 10 beats 9, whereas a string comparison would sort
			// "1.10" before "1.9".
			Assert.True(Upgrader.CompareVersions("1.10.0", "1.9.0") > 0);
			Assert.Equal(0, Upgrader.CompareVersions("2.1.0", "2.1.0"));
		}

		[Fact]
		public void ConnectionCheckRefusesWrongCredentialsAndWindowsAuthentication()
		{
			try
			{
				Assert.False(Upgrader.HasSqlServerCreateTablePermissions("127.0.0.1", TestSettings.DatabaseName, TestSettings.DatabaseUser, "wrong"));
				Assert.False(Upgrader.HasSqlServerCreateTablePermissions("127.0.0.1", TestSettings.DatabaseName));
				Assert.True(Upgrader.HasSqlServerCreateTablePermissions("127.0.0.1", TestSettings.DatabaseName, TestSettings.DatabaseUser, TestSettings.DatabasePassword));
			}
			finally
			{
				// Re-applies the site database settings so that later tests run against it.
				TestSettings.UseSiteDatabase();
			}
		}

		[Fact]
		public void UpgraderRunsEachScriptOnceInNameOrder()
		{
			TestSettings.UseSiteDatabase();
			string folder = Path.Combine(Path.GetTempPath(), "upgrader-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				// The files are written out of order. The first Upgrade succeeds only if 800_a
				// runs before 900_b, because 800_a creates the table that 900_b inserts into.
				File.WriteAllText(Path.Combine(folder, "900_b.sql"), "INSERT INTO tbUpgraderTest (Step) VALUES ('second');");
				File.WriteAllText(Path.Combine(folder, "800_a.sql"), "CREATE TABLE tbUpgraderTest (Id INT AUTO_INCREMENT PRIMARY KEY, Step VARCHAR(20));");
				new DatabaseUpgrader().Upgrade(folder);
				File.WriteAllText(Path.Combine(folder, "950_c.sql"), "INSERT INTO tbUpgraderTest (Step) VALUES ('third');");
				new DatabaseUpgrader().Upgrade(folder);

				// Two rows prove the second Upgrade ran only 950_c. Running 900_b again would add
				// a third row, and running 800_a again would fail on CREATE TABLE.
				Assert.Equal(2, Data.Query("SELECT Step FROM tbUpgraderTest").Rows.Count);
				Assert.Equal("third", Data.Query("SELECT Step FROM tbUpgraderTest ORDER BY Id DESC").Rows[0]["Step"]);
			}
			finally
			{
				Data.Execute("DROP TABLE IF EXISTS tbUpgraderTest");
				// Removing the script records lets the same names run again next time.
				Data.Execute("DELETE FROM tbDatabaseScript WHERE ScriptName IN (?, ?, ?)", "800_a.sql", "900_b.sql", "950_c.sql");
				Directory.Delete(folder, true);
			}
		}
	}
}
