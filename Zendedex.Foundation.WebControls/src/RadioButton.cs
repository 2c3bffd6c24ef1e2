using System.ComponentModel;
using System.Web.UI;


namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Extended version of the System.Web.UI.WebControls.RadioButton class.
	/// </summary>
	[ToolboxData("<{0}:RadioButton runat=server></{0}:RadioButton>")]
	[DefaultProperty("Text")]
	public class RadioButton : System.Web.UI.WebControls.RadioButton
	{
		#region constructors
		/// <summary>
		/// 
		/// </summary>
		public RadioButton()
		{
			this.CssClass = "RadioButton";
		}
		#endregion constructors
	}
}
