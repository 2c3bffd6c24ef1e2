/*
 * Base for user controls: each control instance gets its own ResourceProvider through
 * GetResourceProvider for localized messages, and IsLogoutPage forwards to PageBase so controls
 * and pages answer alike.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using Zendedex.ihawu.Business;
using static Zendedex.ihawu.Business.Schema;
using Zendedex.ihawu.Business.Resource;

using Zendedex.ihawu.Web.usercontrols;

namespace Zendedex.ihawu.Web.usercontrols
{
	/// <summary>
	/// Summary description for UserControlBase.
	/// </summary>
	public class UserControlBase : System.Web.UI.UserControl
	{
		private ResourceProvider _resourceProvider = new ResourceProvider();

		public ResourceProvider GetResourceProvider()
		{
			return _resourceProvider;
		}

		public static bool IsLogoutPage()
		{
			return PageBase.IsLogoutPage();
		}
	}
}
