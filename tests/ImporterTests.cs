/*
 * Runs each export-format parser over sample files in an ImporterSamples folder beside the test
 * binaries, then checks the import XML it writes. NewParser builds a parser by reflection from its
 * type and a sample name. Convert sets the folder options, calls Init, drains Next with
 * processNextSecretAndFolder, and loads the GetAsXml text back through a temporary file. As a
 * result, every assertion reads saved XML through Secrets and Value, not parser objects. The
 * checks cover format verification, folder paths, per-source field values, template XML against
 * resources, and the line-based format's missing-field messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Importer;
using Importer.Media;
using Importer.Parsers;
using Xunit;
using Zendedex.ihawu.Business.SecretTypeDesigner;

namespace Zendedex.Tests
{
	/// <summary>
	/// The Importer's conversions as its wizard runs them (FileSelect checks the file and sets the folder
	/// options, ParseData runs Init/Next/processNextSecretAndFolder and saves GetAsXml()); WPF cannot run
	/// here, so the tests start at the parsers.
	/// </summary>
	public class ImporterTests
	{
		/// <summary>
		/// A record separator line for the line-based format, placed between the two records of the
		/// second CorralCheckNamesTheFirstMissingField row.
		/// </summary>
		private const string Separator = "----------------------------------------------------------------------";

		private static FileParserBase NewParser(Type parserType, string sample)
		{
			// The object array passed to the constructor is the full sample path plus null.
			// Samples resolve against the app domain's base directory, so they must be copied to
			// the build output.
			return (FileParserBase)Activator.CreateInstance(parserType, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImporterSamples", sample), null);
		}

		private static XElement Convert(Type parserType, string sample, string folder, bool useFolders)
		{
			FileParserBase parser = NewParser(parserType, sample);
			// The folder options go in before Init, in the order the wizard uses.
			parser.setFolder(folder);
			parser.useSuppliedFolders(useFolders);
			parser.Init();
			// Each true Next is followed by exactly one processNextSecretAndFolder call, until
			// Next turns false.
			while (parser.Next)
			{
				parser.processNextSecretAndFolder();
			}
			// Saved as ParseData saves it.
			string saved = Path.GetTempFileName();
			File.WriteAllText(saved, parser.GetAsXml());
			XElement file = XElement.Load(saved);
			File.Delete(saved);
			return file;
		}

		private static IEnumerable<XElement> Secrets(XElement file)
		{
			// Throws NullReferenceException if the saved XML has no Secrets element.
			return file.Element("Secrets").Elements("ImportSecret");
		}

		private static string Value(XElement file, string secretName, string field)
		{
			// Flattens the items of every secret with that name and takes the first item with the
			// field name. First throws when no item matches, so a missing field fails the test
			// instead of giving null.
			return (string)Secrets(file).Where(s => (string)s.Element("SecretName") == secretName)
				.Elements("SecretItems").Elements("ImportSecretItem").First(i => (string)i.Element("FieldName") == field).Element("Value");
		}

		/// <summary>
		/// Columns: the parser, a sample it accepts, a sample of another format it must refuse, the
		/// secret count, the expected group folders joined by '|', and one secret, field and value
		/// to spot-check.
		/// </summary>
		[Theory]
		[InlineData(typeof(KeePassFileParser), "keepass1.xml", "keepass2.xml", 2, @"Imports\Internet|Imports\General", "Example Mail", "Password", "m41l")]
		[InlineData(typeof(KeePass2FileParser), "keepass2.xml", "keepass1.xml", 2, @"Imports\Root|Imports\Root\Mail", "dave", "Notes", "a\nb")]
		[InlineData(typeof(PasswordSafeFileParser), "pwsafe.xml", "passwordsmax.xml", 2, @"Imports\Work|Imports\Work\Email", "Mail", "Username", "erin")]
		[InlineData(typeof(PasswordsMaxFileParser), "passwordsmax.xml", "pwsafe.xml", 3, @"Imports\Finance|Imports\Finance\Banks", "Bank", "Card Number", "4111111111111111")]
		[InlineData(typeof(PasswordCorralFileParser), "corral.txt", "keepass1.xml", 2, "", "Forum", "E-Mail", "ivy@forum.example")]
		public void ExportIsCheckedAndConvertedToImportXml(Type parserType, string sample, string otherFormat, int secrets, string groupFolders, string secretName, string field, string value)
		{
			// An empty message list means the file is accepted. The other format must produce at
			// least one non-empty message.
			Assert.Empty(NewParser(parserType, sample).VerifyFileContents(false));
			Assert.Contains(NewParser(parserType, otherFormat).VerifyFileContents(false), message => message.Length > 0);

			// The folder is given as "/Imports//", yet the expected paths read Imports and
			// Imports\Group, so the conversion must trim the slashes and join with backslashes.
			XElement withFolders = Convert(parserType, sample, "/Imports//", true);
			// For the first row this gives Imports, Imports\Internet and Imports\General. For the
			// last row, "Imports|" with RemoveEmptyEntries gives Imports alone.
			string[] folders = ("Imports|" + groupFolders).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			// Both sides are sorted, so element order does not matter, but the counts and any
			// duplicates do.
			Assert.Equal(folders.OrderBy(f => f), withFolders.Element("Folders").Elements("ImportFolder").Select(f => (string)f.Element("FolderPath")).OrderBy(f => f));
			Assert.All(Secrets(withFolders), s => Assert.Contains((string)s.Element("FolderPath"), folders));

			XElement withoutFolders = Convert(parserType, sample, null, false);
			Assert.Empty(withoutFolders.Element("Folders").Elements());
			// Casting a missing element gives null, which fails against "", so each secret must
			// still carry an empty FolderPath element.
			Assert.All(Secrets(withoutFolders), s => Assert.Equal("", (string)s.Element("FolderPath")));

			foreach (XElement file in new[] { withFolders, withoutFolders })
			{
				Assert.Equal(secrets, Secrets(file).Count());
				Assert.Equal(value, Value(file, secretName, field));
				// Every value names a field of the template its secret names.
				foreach (XElement secret in Secrets(file))
				{
					// Single fails if the named template is absent or appears twice.
					XElement template = file.Element("SecretTemplates").Elements("SecretType").Single(t => (string)t.Element("Name") == (string)secret.Element("SecretTemplateName"));
					IEnumerable<string> fieldNames = template.Element("Fields").Elements("SecretField").Select(f => (string)f.Element("Name"));
					Assert.All(secret.Descendants("FieldName"), f => Assert.Contains(f.Value, fieldNames));
				}
			}
		}

		/// <summary>
		/// Columns: a resource name, and the parser and sample whose templates it must match.
		/// </summary>
		[Theory]
		[InlineData("keepasstemplate", typeof(KeePassFileParser), "keepass1.xml")]
		[InlineData("passwordsafetemplate", typeof(PasswordSafeFileParser), "pwsafe.xml")]
		[InlineData("passwordsmaxtemplate", typeof(PasswordsMaxFileParser), "passwordsmax.xml")]
		[InlineData("passwordcorraltemplate", typeof(PasswordCorralFileParser), "corral.txt")]
		public void TemplateXmlShownForEachSourceLoadsAsTheTemplatesItsParserWrites(string resource, Type parserType, string sample)
		{
			FileParserBase parser = NewParser(parserType, sample);
			// Init alone, with no entry processed, is expected to fill the templates that
			// GetImportFile returns.
			parser.Init();
			IEnumerable<string> written = parser.GetImportFile().SecretTemplates.SecretTemplates.Select(SecretType.ToXml);
			// The lazy pattern with Singleline takes each SecretType block separately across line
			// breaks. Each block is loaded and written again with ToXml, so formatting differences
			// in the resource drop out.
			IEnumerable<string> shown = Regex.Matches(ResourceData.ResourceManager.GetString(resource), "<SecretType>.*?</SecretType>", RegexOptions.Singleline)
				.Cast<Match>().Select(m => SecretType.ToXml(SecretType.LoadFromXml(m.Value)));
			// Equal compares the two sequences in order, so template order and count must match
			// too.
			Assert.Equal(written, shown);
		}

		/// <summary>
		/// A non-empty expected value is a prefix, so a value such as "2011-06-30" also passes when
		/// a time follows it.
		/// </summary>
		[Theory]
		[InlineData(typeof(KeePassFileParser), "keepass1.xml", "Example Mail", "Expires", "2011-06-30 11:59:59")]
		[InlineData(typeof(KeePassFileParser), "keepass1.xml", "bob", "Expires", "")]
		[InlineData(typeof(KeePass2FileParser), "keepass2.xml", "Bank", "PIN", "1234")]
		[InlineData(typeof(KeePass2FileParser), "keepass2.xml", "Bank", "Expires", "2011-06-30")]
		[InlineData(typeof(KeePass2FileParser), "keepass2.xml", "dave", "Expires", "")]
		[InlineData(typeof(PasswordSafeFileParser), "pwsafe.xml", "Mail", "Date Created", "2010-01-02 10:11:12")]
		[InlineData(typeof(PasswordSafeFileParser), "pwsafe.xml", "Mail", "Expires", "2011-06-30 11:59:59")]
		[InlineData(typeof(PasswordSafeFileParser), "pwsafe.xml", "Loose", "Expires", "2012-01-01")]
		[InlineData(typeof(PasswordsMaxFileParser), "passwordsmax.xml", "Bank", "Billing Address", "1 Main St")]
		[InlineData(typeof(PasswordCorralFileParser), "corral.txt", "Mail", "Notes", "note one\nnote two")]
		public void ValuesFollowTheRulesOfEachSource(Type parserType, string sample, string secretName, string field, string expected)
		{
			string value = Value(Convert(parserType, sample, null, false), secretName, field);
			// StartsWith("") is always true, so an empty expectation needs an exact comparison.
			if (expected == "")
			{
				Assert.Equal("", value);
			}
			else
			{
				Assert.StartsWith(expected, value);
			}
		}

		/// <summary>
		/// Each row is a file whose lines are joined by '|'. Exactly one message is expected,
		/// naming where the fields first run short and which field is missing.
		/// </summary>
		[Theory]
		[InlineData("Title|user|pw|url|mail", "Fields are missing starting with line 7. Missing the ExpirationDate field")]
		[InlineData("Title|user|pw|url|mail|date|90|" + Separator + "|Title|user|pw", "Fields are missing starting with line 15. Missing the URL field")]
		public void CorralCheckNamesTheFirstMissingField(string lines, string message)
		{
			string file = Path.GetTempFileName();
			File.WriteAllLines(file, lines.Split('|'));
			// This constructor takes the path alone, unlike the two-argument one NewParser uses.
			Assert.Equal(new[] { message }, new PasswordCorralFileParser(file).VerifyFileContents(false));
			File.Delete(file);
		}
	}
}
