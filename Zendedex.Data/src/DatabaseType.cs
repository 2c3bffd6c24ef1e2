/*
 * Database kinds parsed from settings; unrecognised names map to Other.
 */
namespace Zendedex.Data 
{
	public enum DatabaseType
	{
		Oracle = 0,
		SqlServer,
		MySql,
		Other
	}
}
