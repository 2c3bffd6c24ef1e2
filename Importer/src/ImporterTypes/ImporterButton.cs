/*
 * Button subclass that keeps a read-only reference to the importer type it represents.
 */
using System.Windows.Controls;

namespace Importer.ImporterTypes
{
    public class ImporterButton : Button
    {
        public readonly ImporterType ImporterType;

        public ImporterButton(ImporterType importerType)
        {
            ImporterType = importerType;
        }
    }
}
