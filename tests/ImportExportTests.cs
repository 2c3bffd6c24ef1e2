/*
 * Tests secret import and export. Pasted text on My Profile is imported one secret per line, with
 * values in the template's field order, after a preview that blocks lines with errors. An
 * administrator's CSV export works only after he re-enters his password, and it is logged and
 * audited. Importer.Parse is also called directly to check the error it records for each line.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Zendedex.ihawu.Business;

namespace Zendedex.Tests
{
	using Data = Zendedex.ihawu.Business.Data;
	using Importer = Zendedex.ihawu.Business.Import.Importer;

	/// <summary>Secrets imported from pasted text (from My Profile) and exported by an administrator.</summary>
	[Collection("2 Site")]
	public class ImportExportTests
	{
		[Fact]
		public void PastedSecretsArePreviewedAndImportedInTheChosenTemplate()
		{
			Browser browser = SecretTypeTests.Administrator().Get("MyProfile.aspx").PostBackEvent("ImportSecretsLinkButton", "");
			browser.Post("Continue");
			// Continuing without a template is refused; choosing template 1 then shows the column
			// order the lines must follow.
			Assert.Contains("Choose a template.", browser.Text);
			browser.Post("Continue", "drpSecretType", "1");
			Assert.Contains("in this order: Secret Name, URL, Username, Password, Notes", browser.Text);
			// The values carry a quote, a comma inside the notes and an ampersand to show they
			// survive; the second line ends with an empty Notes value.
			string lines = "Imported Mail\thttps://mail.example\talice\tPw\"1\tfirst, note\nImported Bank\thttps://bank.example\tbob\tPw&2\t\n" +
				"Imported Shop\thttps://shop.example\tcarol\tPw3\tn\n";
			// One line with 2 of the 5 values is enough to withhold the import button, so nothing
			// is imported.
			browser.Post("FirstPanelNextButton", "ImportTextArea", lines + "Imported Broken\thttps://x.example\n");
			Assert.Contains("Some lines have errors", browser.Text);
			Assert.Contains("Imported Broken https://x.example 5 values expected, 2 found.", browser.Text);
			Assert.DoesNotContain("SecondPanelImportButton", browser.Html);
			browser.Post("FirstPanelNextButton", "ImportTextArea", lines);
			Assert.Contains("Imported Bank https://bank.example bob Pw&2 Imported Shop", browser.Text);
			Assert.Contains("Finished 100%", SharingTests.Progress(browser.Post("SecondPanelImportButton")));
			Assert.Matches("Imported Bank Web Password .*Imported Mail Web Password .*Imported Shop Web Password", browser.Get("Home.aspx?search=Imported").Text);
			Assert.DoesNotContain("Imported Broken", browser.Text);
			// The imported secret's second item row holds the username from its line.
			Assert.Equal("alice", Secret.Load((int)Data.QueryRow("SELECT MAX(SecretId) FROM tbSecret WHERE SecretName = ?", "Imported Mail")[0]).SecretItems.Rows[1]["ItemValue"]);
		}

		[Fact]
		public void AnAdministratorExportsAllSecretsAfterReenteringHisPassword()
		{
			// A quote in the name and a comma in the password test the CSV escaping: every field
			// is quoted, quotes are doubled and rows end with CRLF.
			SecretTests.NewSecret(1, "Exported \"Quoted\"", "https://export.example", "dave", "Pw,4");
			Browser browser = SecretTypeTests.Administrator().Get("Administration.aspx").PostBackEvent("ExportLinkButton", "");
			// The wrong password refuses the export, and its note is never logged.
			browser.Post("ExportButton", "PasswordTextBox", "wrong", "NotesTextBox", "Refused export");
			Assert.Contains("The current password is not correct.", browser.Text);
			browser.Post("ExportButton", "PasswordTextBox", TestSettings.AdministratorPassword, "NotesTextBox", "Yearly backup");
			string dump = Regex.Match(browser.Html, "AdminExportDump\\.aspx\\?identifier=\\w+").Value;
			string progress = Regex.Match(browser.Html, "progress\\.aspx\\?identifier=[^']*").Value;
			string csv = browser.Get(dump).Html;
			Assert.Contains("\"Template\",\"Secret Name\",\"Folder\",\"URL\",\"Username\",\"Password\",\"Notes\"", csv);
			Assert.Contains("\"Web Password\",\"Exported \"\"Quoted\"\"\",\"\",\"https://export.example\",\"dave\",\"Pw,4\",\"\"\r\n", csv);
			Assert.Contains("Finished 100%", browser.Get(progress).Text);
			// The export log lists the user, the client address and the note given with the
			// export.
			Assert.Contains("Administrator 127.0.0.1 Yearly backup", browser.Get("AdminExport.aspx").Text);
			Assert.DoesNotContain("Refused export", browser.Text);
			int administratorId = SecretTests.ActAs(TestSettings.AdministratorName).Id;
			Assert.Contains("Exported secrets", browser.Get("ViewUserAudits.aspx?userid=" + administratorId).Text);
		}

		[Fact]
		public void ParsedLinesCarryTheirErrors()
		{
			SecretTests.ActAs(TestSettings.AdministratorName);
			SecretType type = SecretTypeTests.NewTemplate("Import Rules", "Host", "*Password");
			type.NamePattern = "^srv-";
			type.NamePatternErrorMessage = "Names start with srv-.";
			type.Save();
			Importer importer = new Importer();
			// The blank line between the CRLF line breaks is skipped, so five rows come out. They
			// are one good row, rows with 2 and 4 of the 3 values, a blank name, and a name that
			// fails the ^srv- pattern.
			DataTable table = importer.Parse("srv-1,h1,p1\r\n\r\nsrv-2,h2\nsrv-3,h3,p3,extra\n ,h4,p4\nweb-5,h5,p5\n", type.TypeID);
			// Parse adds an Error column after the template's fields, with an empty string for a
			// line without errors.
			Assert.Equal(new[] { "Secret Name", "Host", "Password", "Error" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new[] { "", "3 values expected, 2 found.", "3 values expected, 4 found.", "Enter a secret name.", "Names start with srv-." },
				table.Rows.Cast<DataRow>().Select(r => (string)r["Error"]));
			Assert.Equal("p1", table.Rows[0]["Password"]);
			Assert.True(importer.HasErrors(table));
			// This line parses without errors, which shows that tabs split it into three values
			// while the comma stays inside the Host value.
			Assert.False(importer.HasErrors(importer.Parse("srv-1\th1,x\tp1", type.TypeID)));
			type.Active = false;
			type.Save();
			// Once the template is inactive, every line is given the template error.
			Assert.Equal("The template is not available.", importer.Parse("srv-1,h1,p1", type.TypeID).Rows[0]["Error"]);
		}
	}
}
