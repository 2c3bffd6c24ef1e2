/*
 * Plain name and value pair, held in public fields, for web services.
 */
namespace Zendedex.ihawu.Web.webservices
{

    public class Field
    {
        public string Name;
        public string Value;
    }
	
}
