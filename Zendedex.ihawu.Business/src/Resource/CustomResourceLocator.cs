using System.IO;
using System.Web;

namespace Zendedex.ihawu.Business.Resource
{
	/// <summary>
	/// Finds the customer's own texts: App_Data/CustomResources.txt under the application root.
	/// </summary>
	public class CustomResourceLocator
	{
		public string GetResourcePath()
		{
			if (HttpRuntime.AppDomainAppPath == null)
				return null;
			string path = Path.Combine(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data"), "CustomResources.txt");
			return File.Exists(path) ? path : null;
		}
	}
}
