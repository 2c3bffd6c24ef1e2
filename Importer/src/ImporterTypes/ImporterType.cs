/*
 * Abstract description of one import source, where each subclass supplies a display name, logo,
 * template XML and text, export instructions, demo video path, export screenshot, folder prompt
 * and a factory for the parser that reads its export file. Two virtual members have defaults:
 * NeedsFolderName is true and FileTypeFilter is null, meaning no file filter. getButton turns the
 * name and logo into a two-column button. Its columns join named shared size groups, so several
 * such buttons can line up their logos and labels when an ancestor enables shared sizing.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace Importer.ImporterTypes
{
    public abstract class ImporterType
    {
        public abstract System.Drawing.Image ImporterLogo { get; }
        public abstract string ImporterName { get; }
        /// <summary>
        /// Shorter name for use in prose and titles; falls back to ImporterName when a subclass
        /// doesn't override it.
        /// </summary>
        public virtual string SimpleImporterName
        {
            get
            {
                return ImporterName;
            }
        }

        public abstract string getTemplateDescription();
        public abstract string getTemplateXml();
        public abstract string getVideoFile();
        public abstract ImageSource getExportImg();
        public abstract string[] getInstructions();
        public abstract string getFolderDescription();
        /// <summary>
        /// Expected to return a new parser for the given file on every call; FileSelect calls it
        /// once to verify a file and again to import it.
        /// </summary>
        public abstract FileParserBase getNewFileParser(string fileName);
        public virtual bool NeedsFolderName
        {
            get { return true; }
        }

        public virtual string FileTypeFilter
        {
            get { return null; }
        }

        public ImporterButton getButton()
        {
            var button = new ImporterButton(this);
            var grid = new Grid();

            grid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                SharedSizeGroup = "ShareSizeProductButtonLogo"
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                SharedSizeGroup = "ShareSizeProductButtonText"
            });

            ImageSource imageSource =
            Imaging.CreateBitmapSourceFromHBitmap(
                (ImporterLogo as Bitmap).GetHbitmap(),
                        System.IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());

            grid.Children.Add(new System.Windows.Controls.Image()
                {
                    Source = imageSource,
                    Height = 40,
                    Width = 40,
                    Margin = new System.Windows.Thickness(0, 0, 7, 0)
                });
            var textBlock = new TextBlock
            {
                Text = ImporterName,
            };
            Grid.SetColumn(textBlock, 1);
            // Inserting at index 1 puts the label after the logo; Grid.SetColumn, not child order,
            // is what places it in the second column.
            grid.Children.Insert(1, textBlock);
            button.Content = grid;

            return button;
        }
    }
}
