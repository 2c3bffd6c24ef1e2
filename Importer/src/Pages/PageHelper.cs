/*
 * Opens a fixed support web address with Process.Start, which hands it to the default handler.
 */
using System.Diagnostics;

namespace Importer.Pages
{
    public static class PageHelper
    {
        private static readonly string HelpURL = @"http://vendor.example/support";

        public static void openHelpBrowser()
        {
            Process.Start(HelpURL);
        }
    }
}
