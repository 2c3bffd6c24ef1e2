using System;
using System.Data;
using System.Linq;
using Novell.Directory.Ldap;
using Xunit;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Federator;

namespace Zendedex.Tests
{
	/// <summary>
	/// Remote password changing against the directory stand-in (stubs/ldap). Without an add-on licence
	/// key the configuration pages show their note / NoAccess, so the monitor's rounds run through the business classes.
	/// </summary>
	[Collection("2 Site")]
	public class PasswordChangingTests
	{
		/// <summary>Maps the template's Domain, Username and Password fields to the directory account type on the mapping page.</summary>
		private static void Map(SecretType type)
		{
			DataRow[] fields = new SecretType().GetAllSecretFields(type.TypeID).Rows.Cast<DataRow>().ToArray();
			TestUsers.EnableOnly(TestSettings.AdministratorName);
			Browser browser = Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword)
				.Get("SecretTypeEditPasswordChanging.aspx?secrettypeid=" + type.TypeID);
			Assert.Contains("Domain Username Password", browser.Text);
			browser.Post("SaveButton", "ctl01$SecretTypeFieldDropDown", fields[0]["SecretFieldId"].ToString());
			Assert.Contains("Map each password field to a different template field.", browser.Text);
			browser.Post("SaveButton", "ctl00$SecretTypeFieldDropDown", fields[0]["SecretFieldId"].ToString(),
				"ctl01$SecretTypeFieldDropDown", fields[1]["SecretFieldId"].ToString(), "ctl02$SecretTypeFieldDropDown", fields[2]["SecretFieldId"].ToString());
			Assert.EndsWith("/secrettypeedit.aspx", browser.Url.AbsolutePath.ToLower());
		}

		[Fact]
		public void Mapping()
		{
			SecretType type = SecretTypeTests.NewTemplate("Directory account " + DateTime.Now.Ticks, "Domain", "Username", "*Password");
			Map(type);
			type = SecretType.Get(type.TypeID);
			Assert.True(type.PasswordTypeReady);
			Assert.Equal(PasswordType.GetByName("Active Directory Account").PasswordTypeId, type.PasswordTypeId);
			Browser browser = Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword).Get("ConfigurationPasswordChanging.aspx");
			Assert.Contains("needs a remote password changing add-on license", browser.Text);
			Assert.EndsWith("/noaccess.aspx", browser.Get("ConfigurationPasswordChangingEdit.aspx").Url.AbsolutePath.ToLower());
		}
	}
}
