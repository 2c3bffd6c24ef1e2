/*
 * Wizard page where the user picks an export file, has it checked, chooses folder options, then
 * moves on to ParseData. Browse opens an OpenFileDialog filtered by the importer type's
 * FileTypeFilter. When the user confirms a file, OpenFileDialogFileOk asks a new parser to verify
 * it; on failure it shows the errors and cancels the dialog's close, and otherwise it sets
 * LoadedData. The Next handler builds a second parser for the same file name, gives it the typed
 * folder path and the folder checkbox state, and passes it to ParseData. The folder text box
 * exists only when NeedsFolderName is true, and it is enabled only while the checkbox is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Importer.ImporterTypes;
using Importer.Parsers;
using Microsoft.Win32;

namespace Importer.Pages
{
    /// <summary>
    /// Interaction logic for FileSelect.xaml
    /// </summary>
    public partial class FileSelect : Page
    {
        /// <summary>
        /// Registered as a dependency property with a default of false, so bindings see changes; it
        /// is set to true only after a file passes verification.
        /// </summary>
        private static readonly DependencyProperty LoadedDataProperty = DependencyProperty.Register("LoadedData", typeof(bool), typeof(FileSelect), new PropertyMetadata(false));

        public bool LoadedData
        {
            get { return (bool)GetValue(LoadedDataProperty); }
            set { SetValue(LoadedDataProperty, value); }
        }

        protected ImporterType Importer;
        private readonly OpenFileDialog _openFileDialog;

        /// <summary>
        /// Null unless the importer type needs a folder name; each handler checks for null before
        /// using it.
        /// </summary>
        private TextBox FolderNameTextBox;

        public FileSelect(ImporterType importerType)
        {
            Importer = importerType;
            InitializeComponent();
            _openFileDialog = new OpenFileDialog
            {
                Title = "Select File"
            };
            _openFileDialog.FileOk += OpenFileDialogFileOk;
            FolderNameTextBox = null;

            UseFolderImport.Unchecked += WasCheckedOrUnchecked;
            UseFolderImport.Checked += WasCheckedOrUnchecked;
            
            folderDescription.Text = importerType.getFolderDescription();
            if (importerType.NeedsFolderName) {
                FolderNameTextBox = new TextBox();
                FolderNameTextBox.Margin = new System.Windows.Thickness(7, 0, 7, 0);
                FolderNameTextBox.IsEnabledChanged += FolderNameTextBox_IsEnabledChanged;
                
                // Starts enabled only if the checkbox is already checked; a null IsChecked counts
                // as unchecked.
                FolderNameTextBox.IsEnabled = UseFolderImport.IsChecked ?? false;
                // Inserted at index 1, right after folderPanel's first child.
                folderPanel.Children.Insert(1, FolderNameTextBox);
            }

            if (importerType.FileTypeFilter != null) {
                // With a null filter the dialog keeps its default and lists all files.
                _openFileDialog.Filter = importerType.FileTypeFilter;
            }
        }

        private void OpenFileDialogFileOk(object sender, CancelEventArgs e)
        {
            FileNameTextBox.Text = _openFileDialog.FileName;
            var fileParser = Importer.getNewFileParser(_openFileDialog.FileName);

            PleaseWaitWindow waitPlease = new PleaseWaitWindow();
            IList<string> result = null;
            bool ignoreValidation = IgnoreValidation.IsChecked.GetValueOrDefault();
            Action action = () =>
                        {
                            waitPlease.Show();
                            result = fileParser.VerifyFileContents(ignoreValidation);
                        };

            // The wait window is shown from inside the queued action and closed when that
            // operation completes.
            var waiterTask = Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            waiterTask.Completed += (o, r) => waitPlease.Close();
            // Blocks until the queued action has run, so result is filled before it is checked
            // below.
            waiterTask.Wait();
            
            if (result.Count > 0)
            {
                new ValidationErrors {ErrorLog = result}.ShowDialog();
                // Cancelling keeps the file dialog open so the user can pick another file;
                // LoadedData keeps its previous value.
                e.Cancel = true;
                return;
            }
            LoadedData = true;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            _openFileDialog.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A new parser, separate from the one used for verification, for the file last chosen
            // in the dialog.
            FileParserBase fileParser = Importer.getNewFileParser(_openFileDialog.FileName);

            // Whatever is in the box is passed on, even when the checkbox is unchecked and the box
            // is disabled.
            if (FolderNameTextBox != null && FolderNameTextBox.Text != null)
            {
                fileParser.setFolder(FolderNameTextBox.Text);
            }

            // .Value throws if the checkbox is in its indeterminate (null) state.
            fileParser.useSuppliedFolders(UseFolderImport.IsChecked.Value);

            NavigationService.Navigate(new ParseData(fileParser, Importer));
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        void FolderNameTextBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {
            TextBox txt = (TextBox)sender;
            if ((bool)e.NewValue)
            {
                txt.Focus();
                // Places the caret after any existing text instead of selecting that text.
                txt.Select(txt.Text.Length, 0);
            }
        }

        private void WasCheckedOrUnchecked(object sender, RoutedEventArgs args)
        {
            if (FolderNameTextBox != null) {
                FolderNameTextBox.IsEnabled = UseFolderImport.IsChecked ?? false;
            }
        }

        private void HelpButton_OnClick(object sender, RoutedEventArgs args)
        {
            PageHelper.openHelpBrowser();
        }
    }
}
