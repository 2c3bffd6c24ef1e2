/*
 * Dialog listing the text export steps for one importer type. It shows an intro paragraph naming
 * the source by its short name, then one list item per string from getInstructions, in array
 * order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Importer.ImporterTypes;

namespace Importer.Pages
{
    /// <summary>
    /// Interaction logic for ExportInstructionText.xaml
    /// </summary>
    public partial class ExportInstructionText : Window
    {
        protected ImporterType Importer;

        public ExportInstructionText(ImporterType importerType)
        {
            Importer = importerType;
            InitializeComponent();
            Title = string.Format("{0} Export Instructions", importerType.SimpleImporterName);
            paragraph.Inlines.Add(new Run(string.Format("Exporting Data out of {0} is a simple process. For a demonstration video, see step two of the import wizard.", importerType.SimpleImporterName)));
            // An empty instructions array leaves the list empty but still shows the intro.
            foreach (string instruction in importerType.getInstructions())
            {
                instructionList.ListItems.Add(new ListItem(new Paragraph(new Run(instruction))));
            }
            // The window keeps this last title, which uses the full ImporterName.
            Title = string.Format("{0} Export Instructions", importerType.ImporterName);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void HelpButton_OnClick(object sender, RoutedEventArgs args)
        {
            PageHelper.openHelpBrowser();
        }
    }

}
