/*
 * A label for headings that differs from Label only by its CSS class, "HeadingLabel", set in the
 * constructor so markup can still override it.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Summary description for HeadingLabel.
	/// </summary>
	[ToolboxData("<{0}:HeadingLabel runat=server></{0}:HeadingLabel>")]
	[DefaultProperty("Text")]
	public class HeadingLabel : Label
	{
		#region Constructors
		/// <summary>
		/// 
		/// </summary>
		public HeadingLabel():base()
		{
			this.CssClass = "HeadingLabel";
		}
		#endregion constructors
	}
}
