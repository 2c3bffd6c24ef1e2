/*
 * A hyperlink with CSS class "HyperLink" whose Text is HTML-encoded when set.
 */
using System.Web;
using System.ComponentModel;
using System.Web.UI;


namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Summary description for HyperLink.
	/// </summary>
	[ToolboxData("<{0}:HyperLink runat=server></{0}:HyperLink>")]
	[DefaultProperty("Text")]
	public	class	HyperLink : System.Web.UI.WebControls.HyperLink
	{
		#region Constructors
		/// <summary>
		/// 
		/// </summary>
		public HyperLink()
		{
			this.CssClass="HyperLink";
		}

		#endregion Constructors
		#region Properties
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Encoding runs on every set, so assigning back a value read from Text encodes it
				// twice: "&" becomes "&amp;amp;".
				base.Text = HttpUtility.HtmlEncode(value);
			}
		}

		#endregion Properties
	}
}
