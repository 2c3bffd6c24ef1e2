using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zendedex.ihawu.Business.Import
{
	/// <summary>One secret of the import: its template by name, its folder by path and its values.</summary>
	public class ImportSecret
	{
		public ImportSecret()
		{
			SecretItems = new ItemHolder();
		}

		public string SecretName { get; set; }
		public string SecretTemplateName { get; set; }
		public string FolderPath { get; set; }
		public ItemHolder SecretItems { get; set; }
	}

	public class ItemHolder
	{
		[XmlElement("ImportSecretItem")]
		public List<ImportSecretItem> SecretItems { get; set; }
	}
}
