/*
 * Wizard page for one importer type that shows the source's export screenshot and a demo video.
 * From it the user can play or pause the video, open the text steps in a dialog, or move on to
 * FileSelect with the same importer type. _isPlaying tracks playback so that one button toggles
 * between Play and Pause, and MediaEnded resets it. A media failure is stored in videoError. After
 * that, the toggle button shows that message and points to the text instructions instead of trying
 * to play.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Importer.ImporterTypes;

namespace Importer.Pages
{
    /// <summary>
    /// Interaction logic for ExportInstruction.xaml
    /// </summary>
    public partial class ExportInstruction : Page
    {
        protected ImporterType Importer;

        private bool _isPlaying = false;
        private string videoError = null;

        /// <summary>
        /// Builds a Uri from the importer's video file string for the video element.
        /// </summary>
        public Uri ExportVideoPath
        {
            get
            {
                if (Importer != null)
                    return new Uri(Importer.getVideoFile());
                else
                    return new Uri(""); }
        }

        public ExportInstruction(ImporterType importerType)
        {
            Importer = importerType;
            InitializeComponent();
            Explain1.Text = String.Format("We need to export your data out of {0} next.", importerType.SimpleImporterName);
            ExportImage.Source = importerType.getExportImg();
        }

        private void ControlButton_Click(object sender, RoutedEventArgs e)
        {
            // Once a media failure has been recorded, every later click only repeats the message.
            if (videoError != null)
            {
                MessageBox.Show(videoError + "\nPlease read the text instructions by clicking the \"Read Instructions\" button.");
                return;
            }
            if (_isPlaying)
            {
                ExportVideo.Pause();
            }
            else
            {
                ExportVideo.Play();
            }

            // Flipped after the call so that the next click does the opposite.
            _isPlaying = !_isPlaying;
        }


        private void ExportVideo_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Stop rewinds to the start, so the next Play begins the video again.
            ExportVideo.Stop();
            _isPlaying = false;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new FileSelect(Importer));
        }

        private void ReadInstructionsButton_Click(object sender, RoutedEventArgs e)
        {
            new ExportInstructionText(Importer).ShowDialog();
        }

        private void HelpButton_OnClick(object sender, RoutedEventArgs args)
        {
            PageHelper.openHelpBrowser();
        }

        private void ExportVideo_OnMediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            videoError = e.ErrorException.Message;
        }
    }
}
