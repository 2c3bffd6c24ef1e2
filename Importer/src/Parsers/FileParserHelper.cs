/*
 * Loads XML export files and checks them against a schema. Both public methods read files through
 * loadWithoutExternalEntities. Its reader parses an inline DTD but, having no XmlResolver, fetches
 * nothing external, and it drops whitespace-only text. verifyXMLDocument turns every schema or
 * validation message, and any thrown exception, into a list of strings, so an empty list means the
 * file passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Importer.Parsers
{
    public static class FileParserHelper
    {
        public static XDocument getXMLDocumentFromFile(string file)
        {
            return loadWithoutExternalEntities(file);
        }

        public static IList<string> verifyXMLDocument(string file, string schema)
        {
            try 
            {
                using (TextReader reader = new StringReader(schema))
                {
                    List<string> errors = new List<string>();
                    // Collects each warning or error instead of throwing, so all problems are
                    // reported together.
                    ValidationEventHandler handler = delegate(object o, ValidationEventArgs e)
                    { errors.Add(e.Message); };

                    XmlSchema xmlSchema = XmlSchema.Read(reader, handler);
                    var schemaSet = new XmlSchemaSet();

                    schemaSet.Add(xmlSchema);
                    loadWithoutExternalEntities(file).Validate(schemaSet, handler);
                    return errors;
                }
            }
            catch (Exception e)
            {
                // A missing file, malformed XML or an unreadable schema each end up as a single
                // message.
                return new List<string>() {e.Message};
            }
        }

        private static XDocument loadWithoutExternalEntities(string file)
        {
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null,
                IgnoreWhitespace = true
            };
            using (XmlReader xmlReader = XmlReader.Create(file, settings))
            {
                return XDocument.Load(xmlReader);
            }
        }
    }
}
