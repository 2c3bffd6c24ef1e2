// Named by a using line in KeePassFileParser; nothing is taken from it.
namespace Importer.Interfaces.Parsers
{
}
