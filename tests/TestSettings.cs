using System;
using System.IO;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Zendedex.ihawu.Business;

[assembly: TestCollectionOrderer("Zendedex.Tests.CollectionsByName", "Zendedex.Tests")]

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>Where the tests find the database and the site; test.sh sets these.</summary>
	internal static class TestSettings
	{
		public const string AdministratorName = "admin";
		public const string AdministratorPassword = "Secret1!";

		public static string Get(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static string DatabaseName { get { return Get("TEST_DB_NAME", "zendedex_test"); } }
		public static string DatabaseUser { get { return Get("TEST_DB_USER", "zendedex_test"); } }
		public static string DatabasePassword { get { return Get("TEST_DB_PASSWORD", "zendedex_test_password"); } }
		public static string SiteDirectory { get { return Get("TEST_SITE_DIR", "../site-test"); } }
		public static string RunDirectory { get { return Get("TEST_RUN_DIR", "../site-test.run"); } }

		public static string ConnectionString
		{
			get { return "Server=127.0.0.1;Database=" + DatabaseName + ";User ID=" + DatabaseUser + ";Password=" + DatabasePassword; }
		}

		/// <summary>Lets the business classes run in the tests on the test site's database and keys.</summary>
		public static void UseSiteDatabase()
		{
			DatabaseConfiguration.SqlServerLocation = "127.0.0.1";
			DatabaseConfiguration.SqlServerDatabase = DatabaseName;
			DatabaseConfiguration.ConnectionString = ConnectionString;
			DatabaseConfiguration.Save();
			Data.RefreshConnectionDetails();
			string keys = Path.Combine(SiteDirectory, EncryptionConfiguration.FileName);
			if (File.Exists(keys))
			{
				File.Copy(keys, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EncryptionConfiguration.FileName), true);
				EncryptionConfiguration.Load();
			}
		}
	}

	/// <summary>Users made by the tests, through the business classes on the test site's database.</summary>
	internal static class TestUsers
	{
		public static User Create(string userName, string password, bool administrator)
		{
			TestSettings.UseSiteDatabase();
			User user = new User();
			user.UserName = userName;
			user.DisplayName = userName;
			user.EmailAddress = userName + "@example.test";
			user.Password = password;
			user.UserType = administrator ? "A" : "U";
			user.OrganizationId = Organization.FirstOrganizationId;
			user.SaveInitialUser();
			return user;
		}

		/// <summary>Leaves only this user enabled: without a licence key one user is licensed.</summary>
		public static void EnableOnly(string userName)
		{
			TestSettings.UseSiteDatabase();
			Data.Execute("UPDATE tbUser SET Enabled = (UserName = ?)", userName);
		}
	}

	/// <summary>Runs the test collections in name order: "1 Installer" installs the site the later page tests use.</summary>
	public class CollectionsByName : ITestCollectionOrderer
	{
		public System.Collections.Generic.IEnumerable<ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<ITestCollection> testCollections)
		{
			return testCollections.OrderBy(collection => collection.DisplayName, StringComparer.Ordinal);
		}
	}
}
