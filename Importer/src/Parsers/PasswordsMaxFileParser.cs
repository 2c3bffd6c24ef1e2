/*
 * Reads a Passwords Max XML export in which each "item" element becomes a password secret, plus a
 * second credit-card secret when any card field has text. _init loads the file and sets the cursor
 * (_index, _current) on the first item. Each processNextSecretAndFolder call reads fields straight
 * from _current, adds one or two ImportSecrets to Secrets and advances the cursor, while Next and
 * TotalCount drive the caller's loop. processSecretTypes registers two templates, and their field
 * names must match the FieldName values built in getPasswordSecretItems and
 * getCreditCardSecretItems. Dates stored as numeric day counts are turned into text by
 * getStringFromPasswordMaxDateString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Zendedex.ihawu.Business.Import;
using Zendedex.ihawu.Business.SecretTypeDesigner;
using Importer.Media;
using Importer.Parsers;

namespace Importer.Parsers
{
    public class PasswordsMaxFileParser : FileParserBase
    {
        /// <summary>
        /// These two constants link the secrets built here to the two templates registered in
        /// processSecretTypes.
        /// </summary>
        public static readonly string PasswordsMaxSecretTemplate = "Passwords Max";
        public static readonly string PasswordsMaxCreditCardSecretTemplate = "Passwords Max Credit Card";

        protected XDocument _document;
        protected List<XElement> _elements;
        protected XElement _current;
        protected int _index;

        public override bool Next { get { return _index < TotalCount; } }
        /// <summary>
        /// Counts items, not secrets. An item that has card data yields two secrets but still
        /// counts once.
        /// </summary>
        public override int TotalCount { get { return _elements.Count(); } }

        public PasswordsMaxFileParser(string filename, string folder = null) : base(filename, folder) { }

        public override IList<string> VerifyFileContents(bool ignore)
        {
            // Passing true skips schema validation and reports no errors.
            if (ignore)
                return new List<string>();

            return FileParserHelper.verifyXMLDocument(_filePath, ResourceData.passwordsmaxschema);
        }

        protected override void _init()
        {
            _document = XDocument.Load(_filePath);
            // Every "item" element at any depth is collected in document order, and this list sets
            // how many times the caller loops.
            _elements = new List<XElement>(_document.Descendants("item"));
            if (_elements.Count > 0)
                _current = _elements[0];
            _index = 0;
        }

        /// <summary>
        /// There is no null check on _current, so callers must check Next first. With an empty
        /// file, or after the last item, the first _current.Element call throws a
        /// NullReferenceException.
        /// </summary>
        public override void processNextSecretAndFolder()
        {
            var secret = new ImportSecret();
            secret.SecretTemplateName = PasswordsMaxSecretTemplate;
            secret.SecretItems.SecretItems = getPasswordSecretItems();
            // A missing PASSWORD.SERVICE element gives a null secret name, because the explicit
            // string conversion of a null XElement returns null.
            secret.SecretName = (string)_current.Element("PASSWORD.SERVICE");

            // The category text goes to processFolder as it stands, and it is null when the
            // element is missing. The credit-card secret below reuses the same folder.
            var newFolder = _useGroupAsFolders ? processFolder((string)_current.Element("PASSWORD.CATEGORY"), true) : RootFolder;

            secret.FolderPath = newFolder.FolderPath;

            Secrets.Add(secret);

            // The card secret gets the same name and folder as the password secret, so both land
            // side by side.
            if (hasCreditCardSecret())
            {
                var ccsecret = new ImportSecret();
                ccsecret.SecretTemplateName = PasswordsMaxCreditCardSecretTemplate;
                ccsecret.SecretItems.SecretItems = getCreditCardSecretItems();
                ccsecret.SecretName = secret.SecretName;
                ccsecret.FolderPath = newFolder.FolderPath;

                Secrets.Add(ccsecret);
            }

            // The index advances and _current is cleared. The next item is loaded only while one
            // remains, so after the last item _current stays null and Next is false.
            _index++;
            _current = null;

            if (_index < _elements.Count)
                _current = _elements[_index];

        }

        private bool hasCreditCardSecret()
        {
            // IsNullOrEmpty treats a missing element (null) and an empty element alike.
            // Whitespace-only text still counts as card data. With all eight fields empty, no card
            // secret is made.
            if (!String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_TYPE"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_NAMEONCARD"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_NUMBER"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_CVV"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_EXPIRYDATE"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_ADDRESS1"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_ADDRESS2"))
                    || !String.IsNullOrEmpty((string)_current.Element("PASSWORD.CC_POSTALCODE")))

                return true;

            return false;
        }

        /// <summary>
        /// Builds the eleven items of the "Passwords Max" template. Missing elements give null
        /// values, except the security questions (empty string when none) and the two date fields,
        /// which go through long.Parse.
        /// </summary>
        protected virtual List<ImportSecretItem> getPasswordSecretItems()
        {
            var secretItemList = new List<ImportSecretItem>();

            string qAndAStr = getCurrentSecurityQuestions();

            // PASSWORD.EXPIRYDATE must be present and numeric, because it goes to long.Parse. If
            // it is missing, the parse throws ArgumentNullException; if it is non-numeric, it
            // throws FormatException, and this aborts the whole item.
            var expireDate = (string)_current.Element("PASSWORD.EXPIRYDATE");

            // The Date Created field comes from the record's update date and time, not from a
            // creation field. The date must be numeric, and the time may be missing, in which case
            // it is skipped.
            var createdDate = (string)_current.Element("PASSWORD.RECORDUPDATEDATE");
            var createdTime = (string)_current.Element("PASSWORD.RECORDUPDATETIME");

            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Notes",
                Value = (string)_current.Element("PASSWORD.NOTES")
            });

            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Additional Notes",
                Value = (string)_current.Element("PASSWORD.MORENOTES")
            });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Username",
                Value = (string)_current.Element("PASSWORD.NAME")
            });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Password",
                Value = (string)_current.Element("PASSWORD.PASSWORD")
            });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "URL",
                Value = (string)_current.Element("PASSWORD.URL")
            });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "E-Mail",
                Value = (string)_current.Element("PASSWORD.EMAIL")
            });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Pin",
                Value = (string)_current.Element("PASSWORD.PIN")
            });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Password Questions",
                Value = qAndAStr
            });
            // Without a time argument, the expiration becomes a date at midnight.
            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Expiration Date",
                    Value = getStringFromPasswordMaxDateString(expireDate)
                });
            secretItemList.Add(new ImportSecretItem
            {
                FieldName = "Expiration Frequency",
                Value = (string)_current.Element("PASSWORD.EXPIRYINTERVAL")
            });
            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Date Created",
                    Value = getStringFromPasswordMaxDateString(createdDate, createdTime)
                });
            return secretItemList;
        }

        /// <summary>
        /// Builds the six items of the credit-card template. The billing address joins three source
        /// elements into one multi-line value.
        /// </summary>
        protected virtual List<ImportSecretItem> getCreditCardSecretItems()
        {
            var secretItemList = new List<ImportSecretItem>();
            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Card Type",
                    Value = (string)_current.Element("PASSWORD.CC_TYPE")
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Card Holder",
                    Value = (string)_current.Element("PASSWORD.CC_NAMEONCARD")
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Card Number",
                    Value = (string)_current.Element("PASSWORD.CC_NUMBER")
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Card CVV",
                    Value = (string)_current.Element("PASSWORD.CC_CVV")
                });

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Expiration Date",
                    Value = (string)_current.Element("PASSWORD.CC_EXPIRYDATE")
                });

            // Each part is written on its own line, so the value always has three line breaks. For
            // example, ADDRESS1 "1 Main St", no ADDRESS2 and POSTALCODE "12345" give "1 Main St",
            // an empty line and "12345", each followed by Environment.NewLine.
            var addressBuilder = new StringBuilder();
            addressBuilder.AppendLine((string)_current.Element("PASSWORD.CC_ADDRESS1") ?? "");
            addressBuilder.AppendLine((string)_current.Element("PASSWORD.CC_ADDRESS2") ?? "");
            addressBuilder.AppendLine((string)_current.Element("PASSWORD.CC_POSTALCODE") ?? "");

            secretItemList.Add(new ImportSecretItem
                {
                    FieldName = "Billing Address",
                    Value = addressBuilder.ToString()
                });

            return secretItemList;
        }

        /// <summary>
        /// Registers both templates. The password template's eleven field names and the card
        /// template's six must equal the FieldName strings the item builders emit.
        /// </summary>
        protected override void processSecretTypes()
        {
            var pwMaxSecretType = new SecretType();
            pwMaxSecretType.Name = PasswordsMaxSecretTemplate;
            pwMaxSecretType.Active = true;
            pwMaxSecretType.Fields = new SecretFieldHolder();
            pwMaxSecretType.Fields.Fields = new[]{
                new SecretField()
                {
                    DisplayName = "Notes",
                    Name = "Notes",
                    Description = "Any notes.",
                    IsNotes = true,
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Additional Notes",
                    Name = "Additional Notes",
                    Description = "Any additional notes.",
                    IsNotes = true,
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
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
                    DisplayName = "E-Mail",
                    Name = "E-Mail",
                    Description = "The E-Mail of the password.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Pin",
                    Name = "Pin",
                    Description = "The pin number of the password.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10
                },
                new SecretField()
                {
                    DisplayName = "Password Questions",
                    Name = "Password Questions",
                    Description = "The security questions and answers for the passwords.",
                    MustEncrypt = true,
                    IsNotes = true,
                    GeneratePasswordLength = 10
                },
                new SecretField()
                {
                    DisplayName = "Expiration Date",
                    Name = "Expiration Date",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Expiration Frequency",
                    Name = "Expiration Frequency",
                    Description = "How often, in days, the account expires.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Date Created",
                    Name = "Date Created",
                    Description = "The date the original Password Max password was created.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                }

            };
            SecretTypes.Add(pwMaxSecretType);

            // This "Expiration Date" field belongs to the card template only. The field with the
            // same name in the password template is a separate definition.
            var ccSecretType = new SecretType();
            ccSecretType.Name = PasswordsMaxCreditCardSecretTemplate;
            ccSecretType.Active = true;
            ccSecretType.Fields = new SecretFieldHolder();
            ccSecretType.Fields.Fields = new[]{
                new SecretField()
                {
                    DisplayName = "Card Type",
                    Name = "Card Type",
                    Description = "The type of credit card",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Card Holder",
                    Name = "Card Holder",
                    Description = "The name on the credit card",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                new SecretField()
                {
                    DisplayName = "Card Number",
                    Name = "Card Number",
                    Description = "The credit card number.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10
                },
                new SecretField()
                {
                    DisplayName = "Card CVV",
                    Name = "Card CVV",
                    Description = "The CVV number that is usually on the back of the card",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10
                },
                 new SecretField()
                {
                    DisplayName = "Expiration Date",
                    Name = "Expiration Date",
                    Description = "The date credit card expires.",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsIndexable = true
                },
                 new SecretField()
                {
                    DisplayName = "Billing Address",
                    Name = "Billing Address",
                    Description = "The billing address for the credit card",
                    MustEncrypt = true,
                    GeneratePasswordLength = 10,
                    IsNotes = true
                }
            };
            SecretTypes.Add(ccSecretType);
        }

        /// <summary>
        /// Only a question that has text is written, together with its answer, so numbering can
        /// skip, for example question 1 then question 3. A null answer becomes "Answer 1: " because
        /// string concatenation treats null as empty. Returns "" when no question has text.
        /// </summary>
        private string getCurrentSecurityQuestions()
        {
            var secArrayStr = new StringBuilder(0);

            var securityQuestion1 = (string)_current.Element("PASSWORD.QA_QUESTION1");
            var securityQuestionanswer1 = (string)_current.Element("PASSWORD.QA_ANSWER1");
            var securityQuestion2 = (string)_current.Element("PASSWORD.QA_QUESTION2");
            var securityQuestionanswer2 = (string)_current.Element("PASSWORD.QA_ANSWER2");
            var securityQuestion3 = (string)_current.Element("PASSWORD.QA_QUESTION3");
            var securityQuestionanswer3 = (string)_current.Element("PASSWORD.QA_ANSWER3");

            if (!String.IsNullOrEmpty(securityQuestion1))
            {
                secArrayStr.AppendLine("Question 1: " + securityQuestion1);
                secArrayStr.AppendLine("Answer 1: " + securityQuestionanswer1);
            }
            if (!String.IsNullOrEmpty(securityQuestion2))
            {
                secArrayStr.AppendLine("Question 2: " + securityQuestion2);
                secArrayStr.AppendLine("Answer 2: " + securityQuestionanswer2);
            }
            if (!String.IsNullOrEmpty(securityQuestion3))
            {
                secArrayStr.AppendLine("Question 3: " + securityQuestion3);
                secArrayStr.AppendLine("Answer 3: " + securityQuestionanswer3);
            }

            return secArrayStr.ToString();
        }

        /// <summary>
        /// The date text is a whole number of days: each day adds 864,000,000,000 ticks, and the
        /// fixed offset is then added. For example, "1" gives 864,000,000,000 +
        /// 568,021,248,000,000,000 = 568,022,112,000,000,000 ticks. The time text counts units of
        /// 10^5 ticks (hundredths of a second), so "360000" adds exactly one hour.
        /// </summary>
        private string getStringFromPasswordMaxDateString(string dateString, string timeString = null)
        {
            const long ticksFrom1900 = 568021248000000000L;
            long value = long.Parse(dateString);
            // 86400 × 10^7 is exactly representable as a double, so the cast gives exactly
            // 864,000,000,000 ticks per day.
            value *= (long)((double)86400 * Math.Pow(10, 7)); //apply seconds in a day and ticks in a second.
            value += ticksFrom1900; //apply difference in the dates

            if (timeString != null)
            {
                // A non-numeric time throws FormatException, because only a null time is skipped.
                long time = long.Parse(timeString);
                time *= (long)(Math.Pow(10, 5));
                // The DateTime constructor throws ArgumentOutOfRangeException when the total ticks
                // fall outside DateTime's range.
                // ToString() formats with the current culture, so the stored text depends on the
                // machine's regional settings.
                return new DateTime(value).AddTicks(time).ToString();
            }

            return new DateTime(value).ToString();
        }
    }

}
