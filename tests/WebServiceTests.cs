/*
 * Calls the site's SOAP services over HTTP and checks their XML answers. Call builds and posts the
 * envelope, Token pulls the token out of an Authenticate answer, and TokenMadeAt forges a token
 * for a chosen time and password the way WebServiceBase builds one. The tests cover the service
 * switch in tbConfiguration, access to secrets, URL matching in the toolbar, and how long a token
 * lasts. Settings and enabled users are restored in finally blocks.
 */
using System;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>The web services (webservices/SSWebService.asmx and Toolbar.asmx) called with SOAP over HTTP, and their token rules.</summary>
	[Collection("2 Site")]
	public class WebServiceTests
	{
		private const string Service = "SSWebService", Toolbar = "Toolbar", Admin = TestSettings.AdministratorName, AdminPassword = TestSettings.AdministratorPassword;
		private const string Disabled = "<string>Toolbar webservice disabled.";

		/// <summary>The SOAP response of the method called with the parameters (pairs of name and value).</summary>
		private static string Call(string service, string method, params string[] namesAndValues)
		{
			string ns = service == Toolbar ? "urn:vault-toolbar.example" : "urn:vaultservice.example";
			StringBuilder parameters = new StringBuilder();
			// Names and values come in pairs, so an odd count reads past the end and throws
			// IndexOutOfRangeException. Only the values are XML-escaped.
			for (int i = 0; i < namesAndValues.Length; i += 2)
				parameters.Append("<" + namesAndValues[i] + ">" + SecurityElement.Escape(namesAndValues[i + 1]) + "</" + namesAndValues[i] + ">");
			using (WebClient client = new WebClient())
			{
				client.Headers["Content-Type"] = "text/xml; charset=utf-8";
				client.Headers["SOAPAction"] = ns + "/" + method;
				// WebClient.UploadString throws WebException if the site answers with an error
				// status.
				return client.UploadString(Browser.SiteUrl + "webservices/" + service + ".asmx", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" +
					method + " xmlns=\"" + ns + "\">" + parameters + "</" + method + "></soap:Body></soap:Envelope>");
			}
		}

		private static string Token(string service, string userName, string password)
		{
			return Regex.Match(Call(service, "Authenticate", "username", userName, "password", password), "<Token>(.*)</Token>").Groups[1].Value;
		}

		/// <summary>A token as WebServiceBase makes it, made at the time given.</summary>
		private static string TokenMadeAt(DateTime time, string password)
		{
			TestSettings.UseSiteDatabase();
			// The token is the time in sortable format, the user name, the password and a new
			// Guid, joined by the same separator and then encrypted. The Guid makes each token
			// different.
			return EncryptionConfiguration.Encrypt(time.ToString("s") + "!@###" + Admin + "!@###" + password + "!@###" + Guid.NewGuid(), false);
		}

		[Fact]
		public void AuthenticateGivesATokenToAValidUserWhileTheServiceIsEnabled()
		{
			TestUsers.EnableOnly(Admin);
			Assert.Contains("<Errors><string>Login failed.</string></Errors><Token />", Call(Service, "Authenticate", "username", Admin, "password", "wrong"));
			string token = Token(Service, Admin, AdminPassword);
			// A valid login yields at least 32 lowercase hexadecimal characters.
			Assert.Matches("^[0-9a-f]{32,}$", token);
			Data.Execute("UPDATE tbConfiguration SET AllowToolbarWebService = ?", false);
			try
			{
				// Turning AllowToolbarWebService off blocks both services, and a token issued
				// earlier is refused as well.
				Assert.Contains(Disabled, Call(Service, "Authenticate", "username", Admin, "password", AdminPassword));
				Assert.Contains(Disabled, Call(Toolbar, "GetWebPassword", "token", token, "url", "https://bank.example/"));
			}
			finally
			{
				Data.Execute("UPDATE tbConfiguration SET AllowToolbarWebService = ?", true);
			}
		}

		[Fact]
		public void GetSecretReturnsTheFieldsOfASecretTheUserMayView()
		{
			string id = SecretTests.NewSecret(1, "Service Secret", "https://service.example/", "svc", "Svc-Pass-1").Id.ToString();
			Assert.Contains("<Errors /><Secret><Fields><Field><Name>URL</Name><Value>https://service.example/</Value></Field><Field><Name>Username</Name><Value>svc</Value></Field>" +
				"<Field><Name>Password</Name><Value>Svc-Pass-1</Value></Field><Field><Name>Notes</Name><Value /></Field></Fields></Secret>",
				Call(Service, "GetSecret", "token", Token(Service, Admin, AdminPassword), "secretId", id));
			// A string that does not decrypt as a token gets "Bad token.".
			Assert.Contains("<string>Bad token.</string>", Call(Service, "GetSecret", "token", "not a token", "secretId", id));
			TestUsers.Create("wsuser", "Wsuser-Pass1!", false);
			TestUsers.EnableOnly("wsuser");
			try
			{
				// A valid token for a user who may not view the administrator's secret gets
				// "Access denied.".
				Assert.Contains("<string>Access denied.</string>", Call(Service, "GetSecret", "token", Token(Service, "wsuser", "Wsuser-Pass1!"), "secretId", id));
			}
			finally
			{
				TestUsers.EnableOnly(Admin);
			}
		}

		[Fact]
		public void SearchAndTheToolbarFindTheSecretsByNameAndUrl()
		{
			SecretTests.NewSecret(1, "Toolbar Mail", "toolbar-mail.example/login", "tina", "Tina-Pass-1");
			SecretTests.NewSecret(1, "Toolbar Shop", "https://shop.toolbar.example/", "tom", "Tom-Pass-2");
			// Authenticate gives the URL without a scheme its "http://", so the toolbar finds it.
			string token = Token(Toolbar, Admin, AdminPassword);
			// The toolbar matches the host case-insensitively and ignores the path and query of
			// the page's URL.
			Assert.Contains("<WebPasswords><WebPassword><Username>tina</Username><Password>Tina-Pass-1</Password></WebPassword></WebPasswords>",
				Call(Toolbar, "GetWebPassword", "token", token, "url", "http://TOOLBAR-MAIL.example/inbox?x=1"));
			// A parent domain of a stored host does not match it.
			Assert.Contains("<WebPasswords />", Call(Toolbar, "GetWebPassword", "token", token, "url", "https://toolbar.example/"));
			// The search term matches both secret names.
			Assert.Contains("<SecretSummaries><SecretSummary><SecretName>Toolbar Mail</SecretName><SecretTypeName>Web Password</SecretTypeName></SecretSummary>" +
				"<SecretSummary><SecretName>Toolbar Shop</SecretName><SecretTypeName>Web Password</SecretTypeName></SecretSummary></SecretSummaries>",
				Call(Service, "SearchSecrets", "token", token, "searchTerm", "toolbar"));
		}

		[Fact]
		public void ATokenHoldsForTheRememberMeMinutesAndOnlyWithValidCredentials()
		{
			string old = TokenMadeAt(DateTime.Now.AddMinutes(-30), AdminPassword);
			// A fresh token still fails if its password is wrong.
			Assert.Contains("<string>Bad token.</string>", Call(Service, "SearchSecrets", "token", TokenMadeAt(DateTime.Now, "wrong"), "searchTerm", "x"));
			Data.Execute("UPDATE tbConfiguration SET AllowRememberMeMinutes = ?", 20);
			try
			{
				// A token made 30 minutes ago is older than the 20-minute limit, while one made 10
				// minutes ago is within it.
				Assert.Contains("<string>Expired token.</string>", Call(Service, "SearchSecrets", "token", old, "searchTerm", "x"));
				Assert.Contains("<Errors />", Call(Service, "SearchSecrets", "token", TokenMadeAt(DateTime.Now.AddMinutes(-10), AdminPassword), "searchTerm", "x"));
				// A limit of 0 lets the 30-minute-old token through again.
				Data.Execute("UPDATE tbConfiguration SET AllowRememberMeMinutes = ?", 0);
				Assert.Contains("<Errors />", Call(Service, "SearchSecrets", "token", old, "searchTerm", "x"));
			}
			finally
			{
				Data.Execute("UPDATE tbConfiguration SET AllowRememberMeMinutes = ?", 20160);
			}
		}
	}
}
