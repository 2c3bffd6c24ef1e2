/*
 * Importer type for a source whose export is a plain-text file. It offers a *.txt filter and takes
 * its template XML, logo and export screenshot from embedded resources, and its video path from
 * the running App. The logo resource is converted with ToBitmap, so it is a Bitmap, as the cast in
 * ImporterType.getButton requires. Unlike the XML-based sources, its folder prompt explains that
 * folders can't be worked out from the export. It instead asks the user to type a folder path.
 * NeedsFolderName stays true so that FileSelect adds a text box for that path.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Importer.Media;
using Zendedex.ihawu.Business.FolderRepository;
using System.IO;

namespace Importer.ImporterTypes
{
    public class PasswordCorralImporter : ImporterType
    {
        public override string ImporterName
        {
            get { return "Password Corral"; }
        }

        public override System.Drawing.Image ImporterLogo
        {
            // Creates a new Bitmap on every read of the property.
            get { return ResourceData.passwordcorral.ToBitmap(); }
        }

        public override string FileTypeFilter
        {
            get { return "Text File|*.txt"; }
        }

        public override string getTemplateDescription()
        {
            return "Below is the secret template for your Password Corral data. If a secret template that has the same name but contains different fields already exists, please disable it before uploading the secrets at the end of this wizard.";
        }

        public override string getTemplateXml()
        {
            return ResourceData.passwordcorraltemplate;
        }

        public override string getVideoFile()
        {
            return ((App) Application.Current).PasswordCorralVideoFile;
        }

        public override ImageSource getExportImg()
        {
            return Imaging.CreateBitmapSourceFromHBitmap(
                Importer.Media.ResourceData.export.GetHbitmap(),
                        System.IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
        }

        public override string[] getInstructions()
        {
            // The third step tells the user to choose the plain-text export, which matches the
            // *.txt filter above.
            return new string[] {
                                "Log into Password Corral. Select \"File\" and \"Export Passwords...\"",
                                "Select a file you would like to export the data to.",
                                "The importer expects your data to be in a non-encrypted format. Select \"Create a plain text export of all password data\".",
                                "Click OK. Your data has now been exported."
                            };
        }

        public override string getFolderDescription()
        {
            // The doubled backslashes in the example are C# escapes, so the user sees a path such
            // as \Customers\Customer A.
            return "Secret Server allows importing with a folder. Due to how Password Corral exports its password, we can't figure it out for you. However, the importer allows you to import secrets by specifying a folder path at the end of the import data.\n"
                + "To import with a folder, check this box and type the full folder path you want these passwords to be imported into. For example \"\\Customers\\Customer A\".";
        }

        public override FileParserBase getNewFileParser(string fileName)
        {
            return new Importer.Parsers.PasswordCorralFileParser(fileName, null);
        }

        /// <summary>
        /// Returns true like the base, keeping the folder-path text box that FileSelect adds for
        /// this source.
        /// </summary>
        public override bool NeedsFolderName
        {
            get
            {
                return true;
            }
        }
    }
}
