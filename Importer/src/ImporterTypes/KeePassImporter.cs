/*
 * Two importer types for the same source application, one for its version 1 XML export and one for
 * its version 2 XML export. KeePassImporter supplies everything: an XML file filter, template text
 * and template XML from embedded resources, the video path from the running App, the export
 * screenshot converted from a GDI bitmap to a WPF image source, three export steps and a folder
 * prompt about groups. KeePass2Importer inherits all of that and replaces only the display name,
 * the steps (adding one to choose the v2 XML format) and the parser it builds. Both versions
 * therefore share the short name, logo, filter, template and video.
 */
using System;
using System.Drawing;
using System.IO;
using Importer.Media;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zendedex.ihawu.Business.FolderRepository;

namespace Importer.ImporterTypes
{
    public class KeePassImporter : ImporterType
    {
        public override string ImporterName
        {
            get { return "Kee Pass V1.X"; }
        }

        /// <summary>
        /// Short name used in page text; KeePass2Importer doesn't override it, so both versions
        /// show the same short name.
        /// </summary>
        public override string SimpleImporterName
        {
            get { return "Kee Pass"; }
        }

        public override System.Drawing.Image ImporterLogo
        {
            get { return ResourceData.keepass; }
        }

        public override string FileTypeFilter
        {
            get { return "XML File|*.xml"; }
        }

        public override string getTemplateDescription()
        {
            return "Below is the secret template for your Kee Pass data. If a secret template that has the same name but contains different fields already exists, please disable it before uploading the secrets at the end of this wizard.";
        }

        public override string getTemplateXml()
        {
            return ResourceData.keepasstemplate;
        }

        public override string getVideoFile()
        {
            // Casts the current application to App, which throws if the running Application is of
            // a different type.
            return ((App) Application.Current).KeePassVideoFile;
        }

        public override ImageSource getExportImg()
        {
            // Builds a new WPF BitmapSource on each call from an HBITMAP of the screenshot
            // resource, with no cropping (Int32Rect.Empty) and default size options.
            return Imaging.CreateBitmapSourceFromHBitmap(
                Importer.Media.ResourceData.keepassexport.GetHbitmap(),
                        System.IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
        }

        public override string[] getInstructions()
        {
            return new string[] {
                                "Log into Kee Pass. Select \"File » Export To » XML Format...\"",
                                "Select a file you would like to export the data to.",
                                "Click OK. Your data has now been exported."
                            };
        }

        public override string getFolderDescription()
        {
            return "Secret Server allows importing with a folder. Would you like to import the Groups in Kee Pass as folders?";
        }

        public override FileParserBase getNewFileParser(string fileName)
        {
            // Returns a new parser bound to the chosen file on every call.
            return new Parsers.KeePassFileParser(fileName, null);
        }
    }

    public class KeePass2Importer : KeePassImporter
    {
        public override string ImporterName
        {
            get { return "Kee Pass V2.X"; }
        }

        public override string[] getInstructions()
        {
            return new string[] {
                                "Log into Kee Pass. Select \"File » Export To » XML Format...\"",
                                "Select KeePass XML (v2.x).",
                                "Select a file you would like to export the data to.",
                                "Click OK. Your data has now been exported."
                            };
        }

        /// <summary>
        /// Only the parser type differs from the base here, so v2 exports go to KeePass2FileParser
        /// while the base template and folder prompt are reused.
        /// </summary>
        public override FileParserBase getNewFileParser(string fileName)
        {
            return new Parsers.KeePass2FileParser(fileName, null);
        }
    }
}
