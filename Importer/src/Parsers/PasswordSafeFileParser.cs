/*
 * Reads a Password Safe XML export in which each "entry" element, found at any depth, becomes one
 * import secret. _init loads the file and sets the cursor (_index, _current) on the first entry.
 * Each processNextSecretAndFolder call turns the current entry into an ImportSecret, adds it to
 * Secrets and moves the cursor on, while Next and TotalCount let a caller loop until the entries
 * run out. processSecretTypes registers one template, and its field names match the FieldName
 * values that getSecretItems produces, so imported values map onto template fields by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zendedex.ihawu.Business.Import;
using Zendedex.ihawu.Business.SecretTypeDesigner;
using Importer.Media;
using Importer.Parsers;

namespace Importer.Parsers
{
    public class PasswordSafeFileParser : FileParserBase
    {
        /// <summary>
        /// The same constant names both the registered template and each secret's
        /// SecretTemplateName, which ties them together.
        /// </summary>
        public static readonly string PasswordSafeSecretTemplate = "Password Safe";

        /// <summary>
        /// _document, _elements, _current and _index stay unset until _init runs, so members that
        /// read them need _init first.
        /// </summary>
        protected XDocument _document;
        protected List<XElement> _elements;
        protected XElement _current;
        protected int _index;

        /// <summary>
        /// With 3 entries, Next is true while _index is 0, 1 or 2 and turns false once the third
        /// entry has been processed.
        /// </summary>
        public override bool Next { get { return _index < TotalCount; } }
        /// <summary>
        /// _elements is null before _init, so reading TotalCount earlier throws a
        /// NullReferenceException.
        /// </summary>
        public override int TotalCount { get { return _elements.Count(); } }

        public PasswordSafeFileParser(string filename, string folder = null) : base(filename, folder) { }

        public override IList<string> VerifyFileContents(bool ignore)
        {
            // Passing true skips schema validation and reports no errors.
            if (ignore)
                return new List<string>();

            return FileParserHelper.verifyXMLDocument(_filePath, ResourceData.passwordsafeschema);
        }

        protected override void _init()
        {
            _document = XDocument.Load(_filePath);
            _elements = new List<XElement>(_document.Descendants("entry"));
            // When there are no entries, _current stays null and processNextSecretAndFolder adds
            // nothing.
            if (_elements.Count > 0)
                _current = _elements[0];
            _index = 0;
        }

        public override void processNextSecretAndFolder()
        {
            // A null _current means the cursor is past the last entry, so the call only re-checks
            // the index.
            if (_current != null)
            {
                var secret = new ImportSecret();
                secret.SecretTemplateName = PasswordSafeSecretTemplate;
                secret.SecretItems.SecretItems = getSecretItems();
                secret.SecretName = GetStringValue(_current, "title");
                ImportFolder newFolder;
                // When group folders are off, every secret goes into RootFolder.
                if (_useGroupAsFolders)
                {
                    var groupName = GetStringValue(_current, "group");
                    // A dotted group such as "Work.Email" becomes "Work\Email", so each
                    // dot-separated part becomes a nested folder. A blank group is passed to
                    // processFolder unchanged.
                    if (!String.IsNullOrWhiteSpace(groupName))
                        groupName = groupName.Replace(".", "\\");
                    newFolder = processFolder(groupName, true);
                }
                else
                    newFolder = RootFolder;

                secret.FolderPath = newFolder.FolderPath;

                Secrets.Add(secret);

                // The index advances and _current is cleared here, and the check below loads the
                // next entry. After the last entry _current stays null.
                _index++;
                _current = null;
            }

            if (_index < _elements.Count)
                _current = _elements[_index];
        }

        protected virtual List<ImportSecretItem> getSecretItems()
        {
            var secretItemList = new List<ImportSecretItem>();

            // GetStringValue returns "" for a missing element, so the Replace calls below never
            // see null.
            var notes = GetStringValue(_current, "notes");
            // After XML parsing, character references are already decoded, so this matches only
            // the literal text "&#xD;" and "&#xA;" left in the value.
            notes = notes.Replace("&#xD;", "<13>").Replace("&#xA;", "<10>");

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Username",
                    Value = GetStringValue(_current, "username")
                });
            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "URL",
                    Value = GetStringValue(_current, "url")
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Password",
                    Value = GetStringValue(_current, "password")
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Notes",
                    Value = notes
                });

            var creationTimeElem = _current.Element("ctime");
            // createdDateString starts as "" so that it is still empty when the entry has neither
            // ctime nor ctimex. expiresDateString is assigned in both branches below.
            string expiresDateString, createdDateString = "";

            // ctime takes priority: its date and time children are joined with a space, for
            // example "2010-03-01" + " " + "12:00:00", before conversion. ctimex is used only when
            // ctime is absent.
            if (creationTimeElem != null)
                createdDateString = XmlDateTimeToString(GetStringValue(creationTimeElem, "date") + " " + GetStringValue(creationTimeElem, "time"));
            else if (_current.Element("ctimex") != null)
                createdDateString = XmlDateTimeToString(GetStringValue(_current, "ctimex"));

            // When xtime is absent the xtimex text is converted. That text is "" if xtimex is
            // missing as well.
            if (_current.Element("xtime") != null)
                expiresDateString = XmlDateTimeToString(GetStringValue(_current.Element("xtime"), "date") + " " + GetStringValue(_current.Element("xtime"), "time"));
            else
                expiresDateString = XmlDateTimeToString(GetStringValue(_current, "xtimex"));

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Date Created",
                    Value = createdDateString
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Expires",
                    Value = expiresDateString
                });

            return secretItemList;
        }

        /// <summary>
        /// Returns "" for a missing child element. Otherwise the explicit string conversion yields
        /// the element's full text content.
        /// </summary>
        protected virtual string GetStringValue(XElement element, string name)
        {
            var elem = element.Element(name);

            if (elem == null)
                return "";

            return (string)elem;
        }



        /// <summary>
        /// Registers the "Password Safe" template. Its six field names (Username, Password, URL,
        /// Notes, Date Created, Expires) are the FieldName values that getSecretItems emits, so the
        /// two lists must change together.
        /// </summary>
        protected override void processSecretTypes()
        {
            var pwSecretType = new SecretType();
            pwSecretType.Name = PasswordSafeSecretTemplate;
            pwSecretType.Active = true;
            pwSecretType.Fields = new SecretFieldHolder();
            pwSecretType.Fields.Fields = new[]{
                new SecretField()
                {
                    DisplayName = "Username",
                    Name = "Username",
                    Description = "The username of the password.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Password",
                    Name = "Password",
                    Description = "The password used to access a secure resource.",
                    IsPassword = true,
                    MustEncrypt = true,
                    GeneratePasswordLength = 10
                },
                new SecretField()
                {
                    DisplayName = "URL",
                    Name = "URL",
                    Description = "The URL of the password.",
                    MustEncrypt = true,
                    IsUrl = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Notes",
                    Name = "Notes",
                    Description = "Any additional notes.",
                    IsNotes = true,
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Date Created",
                    Name = "Date Created",
                    Description = "The date the original Password Safe password was created.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10
                },
                new SecretField()
                {
                    DisplayName = "Expires",
                    Name = "Expires",
                    Description = "The date the Password Safe password is set to expire.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                }



            };
            SecretTypes.Add(pwSecretType);
        }
    }
}
