using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zendedex.ihawu.Business.Import
{
	/// <summary>
	/// What the Importer hands to the vault: the folders, the secret templates and the secrets with
	/// their values, written as XML by ToXml.
	/// </summary>
	public class ImportFile
	{
		public ImportFile()
		{
			Folders = new FolderHolder();
			SecretTemplates = new TemplateHolder();
			Secrets = new SecretHolder();
		}

		public FolderHolder Folders { get; set; }
		public TemplateHolder SecretTemplates { get; set; }
		public SecretHolder Secrets { get; set; }

		public static string ToXml(ImportFile file)
		{
			return SecretTypeDesigner.SecretType.Serialize(file);
		}
	}

	public class FolderHolder
	{
		[XmlElement("ImportFolder")]
		public List<ImportFolder> Folders { get; set; }
	}

	public class TemplateHolder
	{
		[XmlElement("SecretType")]
		public List<SecretTypeDesigner.SecretType> SecretTemplates { get; set; }
	}

	public class SecretHolder
	{
		[XmlElement("ImportSecret")]
		public List<ImportSecret> Secrets { get; set; }
	}
}
