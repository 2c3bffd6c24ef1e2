using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Zendedex.ihawu.Business.SecretTypeDesigner
{
	/// <summary>
	/// A secret template as portable XML: exported and imported on the SecretTypes pages and carried
	/// in the Importer's import file.
	/// </summary>
	public class SecretType
	{
		public string Name { get; set; }
		public bool Active { get; set; }
		public SecretFieldHolder Fields { get; set; }

		public static SecretType LoadFromXml(string xml)
		{
			return (SecretType)new XmlSerializer(typeof(SecretType)).Deserialize(new StringReader(xml));
		}

		public static string ToXml(SecretType secretType)
		{
			return Serialize(secretType);
		}

		/// <summary>
		/// Indented XML without declaration or namespace attributes, so the text can be saved in any
		/// encoding and pasted back.
		/// </summary>
		internal static string Serialize(object value)
		{
			XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
			namespaces.Add("", "");
			StringWriter text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
			{
				new XmlSerializer(value.GetType()).Serialize(writer, value, namespaces);
			}
			return text.ToString();
		}
	}
}
