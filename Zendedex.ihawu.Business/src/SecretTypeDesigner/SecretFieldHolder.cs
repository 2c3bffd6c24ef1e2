using System.Xml.Serialization;

namespace Zendedex.ihawu.Business.SecretTypeDesigner
{
	public class SecretFieldHolder
	{
		[XmlElement("SecretField")]
		public SecretField[] Fields { get; set; }
	}
}
