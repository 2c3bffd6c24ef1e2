/*
 * Checks licence keys against the shared site database, both through the Licenses pages as the
 * administrator and through License.Save directly. StoreLicense inserts a row with UsedKey
 * straight into tbLicense, skipping every check, so that the "in use" path and the invalid-licence
 * listing can be reached. Each test removes that row again, through the delete button or in a
 * finally block.
 */
using System;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;

	/// <summary>
	/// Tests in one xUnit collection run one after another, so these do not overlap with the other
	/// site tests.
	/// </summary>
	[Collection("2 Site")]
	public class LicenseTests
	{
		// Well-formed keys that no vendor made: they decode, and fail the check behind.
		private const string UsedKey = "7QX2M-K9D4T-A1B8Z-P0L3C-W6N5R";
		private const string OtherKey = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY";

		/// <summary>
		/// The returned value serves as the new row's LicenseId in both tests.
		/// </summary>
		private static int StoreLicense()
		{
			return Data.Insert("INSERT INTO tbLicense (LicenseName, LicenseKey, OrganizationId) VALUES (?, ?, ?)",
				"Old", UsedKey, Organization.FirstOrganizationId);
		}

		[Fact]
		public void AdministratorAddsALicenceAndItsKeyIsRefused()
		{
			// Leaves the administrator as the only enabled user, so the count line reads 1 and 1.
			TestUsers.EnableOnly(TestSettings.AdministratorName);
			Browser browser = Browser.LoggedIn(TestSettings.AdministratorName, TestSettings.AdministratorPassword).Get("Licenses.aspx");
			Assert.Contains("Licensed users: 1 Enabled users: 1", browser.Text);
			browser.Post("CreateNewLicenseButton").Post("SaveButton", "LicenseNameTextBox", "Acme", "LicenseKeyTextBox", "ABCDE-12345");
			Assert.Contains("The license key is not valid: check its format.", browser.Text);
			browser.Post("SaveButton", "LicenseKeyTextBox", OtherKey);
			Assert.Contains("The license key is not valid for this license name and version.", browser.Text);
			// Neither refused save may leave a row behind.
			Assert.Equal(0, Data.Query("SELECT LicenseId FROM tbLicense WHERE LicenseName = ?", "Acme").Rows.Count);

			int id = StoreLicense();
			Assert.Contains("Old (Invalid license) " + UsedKey, browser.Get("Licenses.aspx").Text);
			browser.Get("License.aspx?licenseid=" + id).Post("DeleteButton");
			Assert.Contains("There are no items.", browser.Text);
		}

		private static string SaveError(License license)
		{
			// ThrowsAny accepts any exception type, so only the message is compared.
			return Assert.ThrowsAny<Exception>(() => license.Save()).Message;
		}

		[Fact]
		public void SaveRefusesMalformedUsedAndInvalidKeys()
		{
			TestSettings.UseSiteDatabase();
			int id = StoreLicense();
			try
			{
				License license = new License();
				license.LicenseName = "Acme";
				license.OrganizationId = Organization.FirstOrganizationId;
				license.LicenseKey = "ABCDE-FGHIJ";
				// The checks run in this order: format first, then whether the key is in use, then
				// validity.
				Assert.Equal("Bad license key.", SaveError(license));
				license.LicenseKey = UsedKey;
				Assert.Equal("The license key is already in use.", SaveError(license));
				license.LicenseKey = OtherKey;
				Assert.Equal("Invalid license.", SaveError(license));
				// A stored licence saved again does not count its own key as in use.
				Assert.Equal("Invalid license.", SaveError(License.Load(id)));
				Assert.Equal(0, Data.Query("SELECT LicenseId FROM tbLicense WHERE LicenseName = ?", "Acme").Rows.Count);
			}
			finally
			{
				// Runs even when an assertion fails, so the stored key cannot block later runs.
				Data.Execute("DELETE FROM tbLicense WHERE LicenseId = ?", id);
			}
		}
	}
}
