/*
 * Reads an XML export whose entries are Entry elements and turns each one into an ImportSecret
 * under the "Kee Pass" template, reusing the cursor fields of the base parser. _init loads the
 * document and places _current on the first entry, and each processNextSecretAndFolder call builds
 * the item list, folder and name from _current before advancing. getGroup builds a backslash
 * folder path from the Group ancestors. String keys outside the standard set are added as fields
 * to the shared secret type in SecretTypes, so that type must already be registered under the
 * template name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Importer.Media;
using Importer.Parsers;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Import;
using System.Xml.XPath;
using System.Text;
using SecretField = Zendedex.ihawu.Business.SecretTypeDesigner.SecretField;

namespace Importer.Parsers
{
	public class KeePass2FileParser : KeePassFileParser
	{
		public KeePass2FileParser(string filename, string folder = null)
			: base(filename, folder)
		{
		}

		public override System.Collections.Generic.IList<string> VerifyFileContents(bool ignore)
		{
			if (ignore) { return new List<string>(); }
			return FileParserHelper.verifyXMLDocument(_filePath, ResourceData.keepass2schema);
		}

		protected override void _init()
		{
			_document = XDocument.Load(_filePath);
			// Entries whose parent element is named History are skipped, so only entries not
			// nested directly in a History element become secrets.
			_elements = new List<XElement>(_document.Descendants("Entry").Where(x=> x.Parent.IsEmpty || x.Parent.Name != "History"));
			// For a file with no entries _current stays null, and Next is false because TotalCount
			// is 0.
			if (_elements.Count > 0) { _current = _elements[0]; }
			_index = 0;
		}

		public override void processNextSecretAndFolder()
		{
			// Create new secret
			var newSecret = new ImportSecret();
			newSecret.SecretTemplateName = KeePassSecretTemplate;

			// Get secret column
			var items = getSecretItems();
			newSecret.SecretItems.SecretItems = items;

			// Create folder
			string groupPath = getGroup(_current, new StringBuilder());
			// With group folders on, a path such as "\General\Web" from getGroup goes to
			// processFolder; otherwise every secret lands in RootFolder.
			ImportFolder folder = (_useGroupAsFolders) ?
				processFolder(groupPath, true)
				: RootFolder;

			// Set secret name
			string entryName = (string)_current.XPathSelectElement("String[Key='Title']/Value");
			string entryUserName = (string)_current.XPathSelectElement("String[Key='Account']/Value");
			string siUserName = (string)_current.XPathSelectElement("String[Key='UserName']/Value");
			string siUrl = (string)_current.XPathSelectElement("String[Key='URL']/Value");
			// The name is the first non-empty value of Title, Account, UserName and URL; if all
			// are empty it becomes the folder name plus a new GUID, for example "Web\Secret(…)".
			if (!string.IsNullOrEmpty(entryName)) { newSecret.SecretName = entryName; }
			else if (!string.IsNullOrEmpty(entryUserName)) { newSecret.SecretName = entryUserName; }
			else if (!string.IsNullOrEmpty(siUserName)) { newSecret.SecretName = siUserName; }
			else if (!string.IsNullOrEmpty(siUrl)) { newSecret.SecretName = siUrl; }
			else { newSecret.SecretName = string.Format(@"{0}\Secret({1})", folder.FolderName, Guid.NewGuid()); }
			
			// Assign folder path
			newSecret.FolderPath = folder.FolderPath;

			// Add secret
			Secrets.Add(newSecret);

			// Move to the next element
			_index++;
			// Cleared first so that, past the last entry, _current is null instead of pointing at
			// the entry just processed.
			_current = null;
			if (_index < _elements.Count) { _current = _elements[_index]; }
		}

		protected string getGroup(XElement element, StringBuilder path)
		{
			// The walk stops at the root element, which has no parent, and returns the path built
			// so far.
			if (element.Parent == null) { return path.ToString(); }
			if (element.Parent.Name == "Group")
			{
				// Each Group ancestor's Name is prepended, so an entry inside Group "Root" inside
				// which sits Group "Web" yields "\Root\Web".
				path.Insert(0, @"\" + (string)element.Parent.Element("Name"));
			}
			return getGroup(element.Parent, path);
		}

		protected override List<ImportSecretItem> getSecretItems()
		{
			List<ImportSecretItem> secretItems = new List<ImportSecretItem>();

			// Handle the data
			string notes = (string)_current.XPathSelectElement("String[Key='Notes']/Value");
			string noteDetails = "";
			if (!string.IsNullOrEmpty(notes))
			{
				// Replaces the literal text "&#xD;" and "&#xA;" with the markers "<13>" and
				// "<10>".
				noteDetails = notes.Replace("&#xD;", "<13>").Replace("&#xA;", "<10>");
			}
			var times = _current.XPathSelectElement("Times");

			// Create secret items
			secretItems.Add(new ImportSecretItem { FieldName = "Username", Value = (string)_current.XPathSelectElement("String[Key='UserName']/Value") });
			secretItems.Add(new ImportSecretItem { FieldName = "URL", Value = (string)_current.XPathSelectElement("String[Key='URL']/Value") });
			secretItems.Add(new ImportSecretItem { FieldName = "Password", Value = (string)_current.XPathSelectElement("String[Key='Password']/Value") });
			secretItems.Add(new ImportSecretItem { FieldName = "Notes", Value = noteDetails });
			secretItems.Add(new ImportSecretItem { FieldName = "Date Created", Value = XmlDateTimeToString((string)times.Element("CreationTime")) });
			// Expires is filled only when Times/Expires reads as true; false or a missing element
			// gives an empty string.
			secretItems.Add(new ImportSecretItem { FieldName = "Expires", Value = (bool?)times.Element("Expires") == true ? XmlDateTimeToString((string)times.Element("ExpiryTime")) : string.Empty });

			// First throws if no type named "Kee Pass" is in SecretTypes.
			var secretType = SecretTypes.First(a => a.Name == KeePassSecretTemplate);
			var customfields = _current.XPathSelectElements("String");
			string[] excludeList = new string[]{"Title", "Account", "Username", "URL", "Notes", "Password"};
			foreach (var field in customfields)
			{
				string keyValue = field.XPathSelectElement("Key").Value;
				// The match is case-insensitive, so a key "UserName" is excluded through
				// "Username", while a key such as "PIN" is kept.
				if (excludeList.Count(a => a.ToLower() == keyValue.ToLower()) <= 0)
				{
					string tempValue = field.XPathSelectElement("Value").Value;
					// Check and update secret type
					var originalfields = secretType.Fields.Fields.ToList();
					// The field list is copied, extended and written back as an array, so the
					// shared type grows as entries are read; the name check is case-sensitive and
					// adds each new key only once.
					if (originalfields.Count(a => a.Name == keyValue) == 0)
					{
						originalfields.Add(new SecretField { DisplayName = keyValue, Name = keyValue, Description = "A custom KeyPass String field", MustEncrypt = true, GeneratePasswordLength = 10, IsIndexable = true});
						secretType.Fields.Fields = originalfields.ToArray();
					}
					// add to Secret
					secretItems.Add(new ImportSecretItem { FieldName = keyValue, Value = tempValue });
				}
			}
			// Return
			return secretItems;
		}
	}
}
