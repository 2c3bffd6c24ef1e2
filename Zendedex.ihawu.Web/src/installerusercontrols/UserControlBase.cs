/*
 * Common base for the installer user controls, adding nothing to UserControl beyond a public
 * parameterless constructor.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Zendedex.ihawu.Web.installerusercontrols
{
    public class UserControlBase : System.Web.UI.UserControl
    {
        public UserControlBase()
        {

        }


    }
}
