using System;

namespace Zendedex.Tests
{
	/// <summary>Where the tests find the database and the site; test.sh sets these.</summary>
	internal static class TestSettings
	{
		public static string Get(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static string DatabaseName { get { return Get("TEST_DB_NAME", "zendedex_test"); } }
		public static string DatabaseUser { get { return Get("TEST_DB_USER", "zendedex_test"); } }
		public static string DatabasePassword { get { return Get("TEST_DB_PASSWORD", "zendedex_test"); } }

		public static string ConnectionString
		{
			get { return "Server=127.0.0.1;Database=" + DatabaseName + ";User ID=" + DatabaseUser + ";Password=" + DatabasePassword; }
		}
	}
}
