/*
 * A WPF navigation window that, once loaded, puts the assembly version in its title and opens the
 * welcome page stored as a resource in the application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;

namespace Importer
{
    public partial class MainNavigationWindow : NavigationWindow
    {
        public MainNavigationWindow()
        {
            this.InitializeComponent();
        }

        private void NavigationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = "Importer - v" + this.GetType().Assembly.GetName().Version;

            // The pack URI points to the compiled page inside this assembly, not to a file on
            // disk.
            Navigate(new Uri("pack://application:,,,/Pages/WelcomePage.xaml"));
        }
    }
}
