// Namespaces that the Importer names in using lines and takes nothing from.
namespace Zendedex.ihawu.Business.FolderRepository
{
	internal class NamespacePlaceholder { }
}

namespace Zendedex.ihawu.Business.SecretDesigner
{
	internal class NamespacePlaceholder { }
}
