namespace Zendedex.ihawu.Business.Import
{
	/// <summary>One folder of the import; FolderPath is the full path with "\" between the names.</summary>
	public class ImportFolder
	{
		public string FolderName { get; set; }
		public string FolderPath { get; set; }
	}
}
