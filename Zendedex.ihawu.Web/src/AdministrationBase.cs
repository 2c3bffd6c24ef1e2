/*
 * Pages that derive from this class send any user who is not an administrator to the no-access
 * page before the base load logic runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Zendedex.ihawu.Web
{
	public class AdministrationBase : PageBase
	{
		protected override void OnLoad(EventArgs e)
		{
			if (!Global.GetCurrentUser().IsAdministrator()) 
			{
				Response.Redirect("~/noaccess.aspx", true);
			}
            base.OnLoad(e);
		}
	}
}
