/*
 * Importer type for a source exported as XML, whose template covers both password records and
 * credit-card records. Its logo (converted with ToBitmap), template XML and export screenshot come
 * from embedded resources, its video path comes from the running App, and it offers a *.xml
 * filter. The folder prompt offers to map the source's categories to folders. NeedsFolderName
 * keeps its default of true, so FileSelect adds a folder-name box too. Each getNewFileParser call
 * returns a new PasswordsMaxFileParser for the file.
 */
using System.Drawing;
using Importer.Media;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zendedex.ihawu.Business.FolderRepository;
using System.IO;

namespace Importer.ImporterTypes
{
    public class PasswordsMaxImporter : ImporterType
    {
        public override string ImporterName
        {
            get { return "Passwords Max"; }
        }

        public override System.Drawing.Image ImporterLogo
        {
            // ToBitmap gives the Bitmap that the cast in getButton needs, and it makes a new one
            // on each read.
            get { return ResourceData.passwordsmaxlogo.ToBitmap(); }
        }

        public override string FileTypeFilter
        {
            get { return "XML File|*.xml"; }
        }

        public override string getTemplateDescription()
        {
            return "Below is the secret template for your Passwords Max password and credit card data. If secret templates that have the same name but contains different fields already exist, please disable them before uploading the secrets at the end of this wizard.";
        }

        public override string getTemplateXml()
        {
            return ResourceData.passwordsmaxtemplate;
        }

        public override string getVideoFile()
        {
            // Throws InvalidCastException if the running Application isn't App.
            return ((App)Application.Current).PasswordsMaxVideoFile;
        }

        public override ImageSource getExportImg()
        {
            return Imaging.CreateBitmapSourceFromHBitmap(
                Importer.Media.ResourceData.passwordsmaxexport.GetHbitmap(),
                        System.IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
        }

        public override string[] getInstructions()
        {
            return new string[] {
                                "Log into Passwords Max. Select \"File » Database » Export » XML(passwords included)\"",
                                "Select a file you would like to export the data to.",
                                "Click Save. Your data has now been exported."
                            };
        }

        public override string getFolderDescription()
        {
            return "Secret Server allows importing with a folder. Would you like to import the Categories in Passwords Max as folders?";
        }

        public override FileParserBase getNewFileParser(string fileName)
        {
            return new Importer.Parsers.PasswordsMaxFileParser(fileName, null);
        }

    }
}
