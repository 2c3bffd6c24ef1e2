/*
 * A standard checkbox whose only change is a default CSS class of 'CheckBox'.
 */
using System.ComponentModel;
using System.Web.UI;

namespace Zendedex.Foundation.WebControls
{
	[ToolboxData("<{0}:CheckBox runat=server></{0}:CheckBox>")]
	[DefaultProperty("Text")]
	public class CheckBox : System.Web.UI.WebControls.CheckBox
	{
		public CheckBox()
		{
			CssClass = "CheckBox";
		}
	}
}
