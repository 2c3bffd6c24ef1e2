/*
 * Importer type for a source exported as XML, with a *.xml filter. Its logo, template XML and
 * export screenshot come from embedded resources, and its video path comes from the running App.
 * Its four instructions include entering the database password before export, and its folder
 * prompt offers to turn the source's groups into folders. It inherits NeedsFolderName as true, so
 * FileSelect also shows a folder-name text box. getNewFileParser builds a PasswordSafeFileParser
 * for the chosen file.
 */
using System.Drawing;
using Importer.Media;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Importer.ImporterTypes
{
    public class PasswordSafeImporter : ImporterType
    {
        public override string ImporterName
        {
            get { return "Password Safe"; }
        }

        public override System.Drawing.Image ImporterLogo
        {
            // The resource is returned as is; getButton needs it to be a Bitmap.
            get { return ResourceData.pwsafe_logo; }
        }

        public override string FileTypeFilter
        {
            get { return "XML File|*.xml"; }
        }

        public override string getTemplateDescription()
        {
            return "Below is the secret template for your Password Safe data. If a secret template that has the same name but contains different fields already exists, please disable it before uploading the secrets at the end of this wizard.";
        }

        public override string getTemplateXml()
        {
            return ResourceData.passwordsafetemplate;
        }

        public override string getVideoFile()
        {
            return ((App)Application.Current).PasswordSafeVideoFile;
        }

        public override ImageSource getExportImg()
        {
            // Makes a new image source per call from the screenshot resource, with no crop.
            return Imaging.CreateBitmapSourceFromHBitmap(
                Importer.Media.ResourceData.passwordsafeexport.GetHbitmap(),
                        System.IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
        }

        public override string[] getInstructions()
        {
            return new string[] {
                                "Log into Password Safe. Select \"File » Export To » XML Format...\"",
                                "Type your database's password and click \"Next\".",
                                "Select a file you would like to export the data to.",
                                "Click OK. Your data has now been exported."
                            };
        }

        public override string getFolderDescription()
        {
            return "Secret Server allows importing with a folder. Would you like to import the Groups in Password Safe as folders?";
        }

        public override FileParserBase getNewFileParser(string fileName)
        {
            return new Importer.Parsers.PasswordSafeFileParser(fileName, null);
        }
    }
}
