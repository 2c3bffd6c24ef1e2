/*
 * Shows the chosen source's template description and XML, then reads every record of the file on a
 * BackgroundWorker while the progress bar tracks the percentage done. The parser must be
 * initialised and walked with Next before GetAsXml is used. For that reason the save button is
 * enabled only after the worker completes without error, and saving then writes the parser's XML
 * to the chosen file.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Importer.ImporterTypes;
using Microsoft.Win32;

namespace Importer.Pages
{
    /// <summary>
    /// Step four: shows the source's secret template, reads every record of the chosen file and
    /// saves the import XML to a file the user picks.
    /// </summary>
    public partial class ParseData : Page
    {
        private readonly FileParserBase _fileParser;

        public ParseData(FileParserBase fileParser, ImporterType importerType)
        {
            _fileParser = fileParser;
            InitializeComponent();
            TemplateDescription.Text = importerType.getTemplateDescription();
            TemplateXml.Text = importerType.getTemplateXml();

            // The records are read off the UI thread so the progress bar can move.
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += (s, e) =>
            {
                _fileParser.Init();
                for (int done = 1; _fileParser.Next; done++)
                {
                    _fileParser.processNextSecretAndFolder();
                    // Integer percent of TotalCount: with 12 records, the third report gives 3 *
                    // 100 / 12 = 25.
                    worker.ReportProgress(done * 100 / _fileParser.TotalCount);
                }
            };
            worker.ProgressChanged += (s, e) => Progress.Value = e.ProgressPercentage;
            worker.RunWorkerCompleted += (s, e) =>
            {
                // An exception thrown inside DoWork arrives here as e.Error, and the save button
                // then stays disabled.
                if (e.Error != null)
                {
                    MessageBox.Show("The file could not be converted: " + e.Error.Message);
                    return;
                }
                // Set explicitly because a file with no records never enters the loop and so never
                // reports progress.
                Progress.Value = 100;
                SaveButton.IsEnabled = true;
            };
            worker.RunWorkerAsync();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new SaveFileDialog
            {
                Title = "Save Import File",
                Filter = "XML Document (*.xml)|*.xml"
            };
            if (saveFileDialog.ShowDialog() != true) return;

            File.WriteAllText(saveFileDialog.FileName, _fileParser.GetAsXml());
            MessageBox.Show("Import file saved.");
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void HelpButton_OnClick(object sender, RoutedEventArgs args)
        {
            PageHelper.openHelpBrowser();
        }
    }
}
