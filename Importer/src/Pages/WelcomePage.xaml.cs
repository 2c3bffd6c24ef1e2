/*
 * Builds one ImporterButton per supported source in a fixed order and stacks them with a 7-unit
 * bottom margin. Every click goes through one handler that navigates to the export instructions
 * for that button's importer type.
 */
using System.Windows;
using System.Windows.Controls;
using Importer.ImporterTypes;

namespace Importer.Pages
{
    /// <summary>
    /// Step one: one button per source, leading to that source's export instructions.
    /// </summary>
    public partial class WelcomePage : Page
    {
        public WelcomePage()
        {
            InitializeComponent();
            ImporterType[] importerTypes = { new KeePassImporter(), new KeePass2Importer(), new PasswordSafeImporter(), new PasswordsMaxImporter(), new PasswordCorralImporter() };
            foreach (ImporterType importerType in importerTypes)
            {
                ImporterButton button = importerType.getButton();
                button.Margin = new Thickness(0, 0, 0, 7);
                button.Click += ImporterButton_Click;
                ButtonPanel.Children.Add(button);
            }
        }

        private void ImporterButton_Click(object sender, RoutedEventArgs e)
        {
            // The cast holds because this handler is attached only to the ImporterButtons built
            // above.
            NavigationService.Navigate(new ExportInstruction(((ImporterButton)sender).ImporterType));
        }
    }
}
