/*
 * Reads an XML export whose entries are pwentry elements, turning each into an ImportSecret under
 * the "Kee Pass" template, and defines that template with six fields. It holds the loaded
 * document, the entry list and the cursor (_current, _index) that the KeePass 2 subclass reuses.
 * _init must run before Next, TotalCount or processNextSecretAndFolder are used. Each processing
 * call reads _current, adds one secret to Secrets, and moves the cursor forward. The subclass
 * overrides the loading, processing and item-reading methods but keeps this class's secret type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Importer.Media;
using Importer.Parsers;
using System;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Import;
using Zendedex.ihawu.Business.SecretTypeDesigner;
using SecretField = Zendedex.ihawu.Business.SecretTypeDesigner.SecretField;
using SecretType = Zendedex.ihawu.Business.SecretTypeDesigner.SecretType;

namespace Importer.Parsers
{
	public class KeePassFileParser : FileParserBase
	{
		/// <summary>
		/// Links the secret type built in processSecretTypes to every imported secret through its
		/// SecretTemplateName; the subclass also finds the type by this name.
		/// </summary>
		public static readonly string KeePassSecretTemplate = "Kee Pass";

		protected XDocument _document;
		protected List<XElement> _elements;

		protected XElement _current;
		/// <summary>
		/// Position of _current within _elements; after the last entry is processed it equals the
		/// entry count.
		/// </summary>
		protected int _index;

		public override bool Next
		{
			// With 3 entries, Next stays true after two calls (_index 2) and turns false after the
			// third (_index 3).
			get { return _index < TotalCount; }
		}

		public override int TotalCount
		{
			get { return _elements.Count(); }
		}

		public KeePassFileParser(string filename, string folder = null)
			: base(filename, folder)
		{
		}

		public override IList<string> VerifyFileContents(bool ignore)
		{
			if (ignore) { return new List<string>(); }
			return FileParserHelper.verifyXMLDocument(_filePath, ResourceData.keepassschema);
		}

		protected override void _init()
		{
			_document = XDocument.Load(_filePath);
			// Collects pwentry elements at any depth, in document order.
			_elements = new List<XElement>(_document.Descendants("pwentry"));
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

			// Get common items
			string entryName = (string)_current.Element("title");
			string entryUserName = (string)_current.Element("account");
			// Username and URL are taken from the already built items, not re-read from the XML;
			// their values may be null when the elements are missing.
			ImportSecretItem siUsername = items.FirstOrDefault(si => si.FieldName == "Username");
			ImportSecretItem siUrl = items.FirstOrDefault(si => si.FieldName == "URL");

			// Create folder
			ImportFolder folder = (_useGroupAsFolders) ?
				processFolder((string)_current.Element("group"), true)
				: RootFolder;

			// Set secret name
			if (!string.IsNullOrEmpty(entryName)) { newSecret.SecretName = entryName; }
			else if (!string.IsNullOrEmpty(entryUserName)) { newSecret.SecretName = entryUserName; }
			else if (siUsername != null && !string.IsNullOrEmpty(siUsername.Value)) { newSecret.SecretName = siUsername.Value; }
			else if (siUrl != null && !string.IsNullOrEmpty(siUrl.Value)) { newSecret.SecretName = siUrl.Value; }
			else { newSecret.SecretName = string.Format(@"{0}\Secret({1})", folder.FolderName, Guid.NewGuid()); }
			
			// Assign folder path
			newSecret.FolderPath = folder.FolderPath;

			// Add secret
			Secrets.Add(newSecret);

			// Move to the next element
			_index++;
			// Cleared so that, once the entries run out, _current is null instead of pointing at
			// the last entry.
			_current = null;
			if (_index < _elements.Count) { _current = _elements[_index]; }
		}

		protected virtual List<ImportSecretItem> getSecretItems()
		{
			List<ImportSecretItem> secretItems = new List<ImportSecretItem>();

			// Handle the data
			string notes = ((string)_current.Element("notes") ?? "").Replace("&#xD;", "<13>").Replace("&#xA;", "<10>");
			// The expires attribute is read as a bool; a missing expiretime element yields null
			// through ?., and null or false leaves Expires empty, so only an attribute that reads
			// as true yields a formatted date.
			string expires = (((bool?)_current.Element("expiretime")?.Attribute("expires") == true) ? XmlDateTimeToString((string)_current.Element("expiretime")) : string.Empty);

			// Create secret items
			secretItems.Add(new ImportSecretItem { FieldName = "Username", Value = (string)_current.Element("username") });
			secretItems.Add(new ImportSecretItem { FieldName = "URL", Value = (string)_current.Element("url") });
			secretItems.Add(new ImportSecretItem { FieldName = "Password", Value = (string)_current.Element("password") });
			secretItems.Add(new ImportSecretItem { FieldName = "Notes", Value = notes });
			secretItems.Add(new ImportSecretItem { FieldName = "Date Created", Value = XmlDateTimeToString((string)_current.Element("creationtime")) });
			secretItems.Add(new ImportSecretItem { FieldName = "Expires", Value = expires });
			
			// Return
			return secretItems;
		}

		/// <summary>
		/// Registers the template with fields whose names match the FieldName strings used in
		/// getSecretItems; only URL is marked as a URL and only Password as a password, and
		/// Password is the one field not set as indexable.
		/// </summary>
		protected override void processSecretTypes()
		{
			// Secret Type
			var secretType = new SecretType();
			secretType.Name = KeePassSecretTemplate;
			secretType.Active = true;
			secretType.Fields = new SecretFieldHolder();
			secretType.Fields.Fields = new SecretField[]{
				new SecretField{DisplayName = "Username", Name = "Username", Description = "The username of the password.", MustEncrypt = true, GeneratePasswordLength = 10, IsIndexable = true},
				new SecretField{DisplayName = "URL", Name = "URL", Description = "The URL of the password.", MustEncrypt = true, IsUrl = true, GeneratePasswordLength = 10, IsIndexable = true},
				new SecretField{DisplayName = "Password", Name = "Password", Description = "The password used to access a secure resource.", IsPassword = true, MustEncrypt = true, GeneratePasswordLength = 10},
				new SecretField{DisplayName = "Notes", Name = "Notes", Description = "Any additional notes.", IsNotes = true, MustEncrypt = true, GeneratePasswordLength = 10, IsIndexable = true},
				new SecretField { DisplayName = "Date Created", Name = "Date Created", Description = "The date the original Kee Pass password was created.", MustEncrypt = true, GeneratePasswordLength = 10 },
				new SecretField { DisplayName = "Expires", Name = "Expires", Description = "The date the Kee Pass password is set to expire.", MustEncrypt = true, GeneratePasswordLength = 10 }
			};
			
			// Add to the list
			SecretTypes.Add(secretType);
		}
	}
}
