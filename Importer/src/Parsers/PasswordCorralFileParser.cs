/*
 * Reads a plain-text account export in which each record is seven fixed lines (title, username,
 * password, URL, e-mail, expiration date, expiration frequency), then any number of note lines,
 * then a line of 70 hyphens. VerifyFileContents optionally checks that layout. _init splits the
 * file into one line list per record. processSecretTypes registers the single template whose field
 * names match the items built by getSecretItems. Each processNextSecretAndFolder call turns the
 * current record into an ImportSecret in the shared Secrets list and advances _index and _current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Zendedex.ihawu.Business.Import;
using Zendedex.ihawu.Business.SecretDesigner;
using Zendedex.ihawu.Business.SecretTypeDesigner;

namespace Importer.Parsers
{
    /// <summary>
    /// This class exports all of your accounts from Password Corral
    ///  and into templates Secrets.
    /// </summary>
    public class PasswordCorralFileParser : FileParserBase
    {
        /// <summary>
        /// Positions of the fixed lines within a record; VerifyFileContents also uses this order to
        /// name the first missing field.
        /// </summary>
        private enum FieldsIndex
        {
            Title = 0,
            Username = 1,
            Password = 2,
            URL = 3,
            EMail = 4,
            ExpirationDate = 5,
            ExpirationFrequency = 6
        }

        public static readonly string PasswordCorralTemplate = "Password Corral";
        /// <summary>
        /// The record terminator is compared by exact string equality, so a hyphen line of a
        /// different length or with extra spaces counts as a note.
        /// </summary>
        private static readonly string _seperator = new string('-', 70);

        /// <summary>
        /// One list per record holding the seven fixed values followed by its note lines, without
        /// the terminator.
        /// </summary>
        private List<List<string>> _lines;

        /// <summary>
        /// The record at _index as an array; _index counts the records already turned into secrets.
        /// </summary>
        private string[] _current;
        private int _index;

        public override bool Next
        {
            get { return _index < TotalCount; }
        }

        public override int TotalCount
        {
            get { return _lines.Count; }
        }

        #region constructors

        public PasswordCorralFileParser(string filename, string folder = null)
            : base(filename)
        {
        }

        #endregion constructors

        #region methods

        public override IList<string> VerifyFileContents(bool ignore)
        {
            // Passing true skips reading the file and reports no problems.
            if (ignore)
            {
                return new List<string>();
            }

            string[] lines;
            try
            {
                lines = File.ReadAllLines(_filePath);
            }
            catch (Exception ex)
            {
                // A read failure is reported as a single message instead of being thrown.
                return new List<string> {ex.Message};
            }

            var result = new List<string>();
            for (int ii = 0; ii < lines.Length; ii++)
            {                            
                ii += 7;//skip title, username, password, URL, E-Mail, Expiration Date and Expiration Frequency
                if (lines.Length < ii)
                {
                    var fields = (FieldsIndex[])Enum.GetValues(typeof(FieldsIndex));
                    // Picks the field at the end of the file, e.g. with only 3 lines ii is 7, so 7
                    // - (7 - 3) = 3 selects URL after Title, Username and Password.
                    var currentField = fields[(7 - (ii - lines.Length))];
                    result.Add("Fields are missing starting with line " + ii + ". Missing the " + currentField + " field");
                    return result;
                }

                // All seven fixed lines exist but nothing follows them, so the terminator is
                // missing.
                if (ii >= lines.Length)
                {
                    result.Add("Did not find end of file marker.");
                    return result;                    
                }

                // Scans note lines up to the terminator; reaching the last line without one stops
                // the check, and the loop's own increment then steps past the terminator.
                while (lines[ii] != _seperator)//skip notes
                {
                    if (ii >= lines.Length - 1)
                    {
                        result.Add("Did not find end of file marker.");
                        return result;
                    }
                    ii++;
                }                
            }
            return result;
        }

        protected override void _init()
        {
            // Assumes the layout VerifyFileContents checks; a record cut short or with no
            // terminator makes an index run past the array and throw.
            string[] lines = File.ReadAllLines(_filePath);
            _lines = new List<List<string>>();
            _index = 0;

            var total = lines.Length;
            var index = 0;            
            // For example, seven field lines, "n1", "n2" and the terminator give a 9-entry record,
            // and index moves from 0 to 10.
            while (index < total)
            {
                var secret = new List<string>();
                for (int jj = 0; jj < 7; jj++)
                {
                    secret.Add(lines[index + jj]);
                }

                index += 7;//skip title, username, password, URL, E-Mail, Expiration Date and Expiration Frequency
                while (lines[index] != _seperator)//skip the notes
                {
                    secret.Add(lines[index]);
                    index++;
                }

                index++; //index of '------------'
                _lines.Add(secret);
            }

            //set index to the first record
            if (_lines.Count > 0)
            {
                // Loads record 0 so the first processNextSecretAndFolder call has data; on an
                // empty file _current stays unset and Next is false.
                _current = _lines[0].ToArray();
            }
        }

        /// <summary>
        /// Callers must check Next first, since this reads _current without checking it.
        /// </summary>
        public override void processNextSecretAndFolder()
        {
            //get information about the current secret
            var currentSecret = new ImportSecret();
            currentSecret.SecretTemplateName = PasswordCorralTemplate;
            currentSecret.SecretItems.SecretItems = getSecretItems();
            currentSecret.SecretName = _current[(int)FieldsIndex.Title];

            // An empty name makes processFolder return the supplied folder if one was set, else
            // the root, so the flag chooses only between those two and creates no per-record
            // folders.
            var folder = _useGroupAsFolders ? processFolder("", true) : RootFolder;
            currentSecret.FolderPath = folder.FolderPath;            
            Secrets.Add(currentSecret);
            
            _index++;
            // After the last record _current is left unchanged and Next turns false.
            if (Next)
            {
                _current = _lines[_index].ToArray();
            }
        }

        private List<ImportSecretItem> getSecretItems()
        {
            var fields = new List<ImportSecretItem>();

            // These field names are the same strings as the field Names registered in
            // processSecretTypes.
            fields.Add(new ImportSecretItem() { FieldName = "Username", Value = _current[(int)FieldsIndex.Username] });
            fields.Add(new ImportSecretItem() { FieldName = "Password", Value = _current[(int)FieldsIndex.Password] });
            fields.Add(new ImportSecretItem() { FieldName = "URL", Value = _current[(int)FieldsIndex.URL] });
            fields.Add(new ImportSecretItem() { FieldName = "E-Mail", Value = _current[(int)FieldsIndex.EMail] });
            fields.Add(new ImportSecretItem() { FieldName = "Expiration Date", Value = _current[(int)FieldsIndex.ExpirationDate] });
            fields.Add(new ImportSecretItem() { FieldName = "Expiration Frequency", Value = _current[(int)FieldsIndex.ExpirationFrequency] });

            var notes = new StringBuilder();
            var _start = false;
            // Lines from index 7 on are notes joined by "\n", e.g. "n1" and "n2" give "n1\nn2"; a
            // record without notes gives an empty string.
            for (int ii = 7; ii < _current.Length; ii++)
            {
                if (_start)
                {
                    notes.Append("\n");
                }
                _start = true;
                notes.Append(_current[ii]);
            }
            fields.Add(new ImportSecretItem() { FieldName = "Notes", Value = notes.ToString() });

            return fields;
        }

        protected override void processSecretTypes()
        {
            // A single template under the shared template name; every field is marked for
            // encryption, and the password, URL and notes fields carry their matching type flags.
            var secretType = new SecretType();
            secretType.Name = PasswordCorralTemplate;
            secretType.Active = true;
            secretType.Fields = new SecretFieldHolder();

            secretType.Fields.Fields = new[]
                                         {
                                             new SecretField { DisplayName = "Username", Name = "Username", Description = "The username of the account.", MustEncrypt = true, GeneratePasswordLength = 10, IsIndexable = true },
                                             new SecretField { DisplayName = "Password", Name = "Password", Description = "The password of the account.", IsPassword = true, MustEncrypt = true, GeneratePasswordLength = 10 },
                                             new SecretField { DisplayName = "URL", Name = "URL", Description = "The URL of the account.", MustEncrypt = true, IsUrl = true, GeneratePasswordLength = 10, IsIndexable = true },
                                             new SecretField { DisplayName = "E-Mail", Name = "E-Mail", Description = "The E-Mail of the account.", MustEncrypt = true, GeneratePasswordLength = 10, IsIndexable = true },
                                             new SecretField { DisplayName = "Expiration Date", Name = "Expiration Date", Description = "The date the Kee Pass password is set to expire.", MustEncrypt = true, GeneratePasswordLength = 10 },
                                             new SecretField { DisplayName = "Expiration Frequency", Name = "Expiration Frequency", Description = "How often, in days, the account expires.", MustEncrypt = true, GeneratePasswordLength = 10, IsIndexable = true},
                                             new SecretField { DisplayName = "Notes", Name = "Notes", Description = "Any additional notes.", IsNotes = true, MustEncrypt = true, GeneratePasswordLength = 10 },

                                         };
            SecretTypes.Add(secretType);
        }

        #endregion methods
    }
}
