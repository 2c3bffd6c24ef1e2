/*
 * A label that, just before rendering, HTML-encodes its Text and turns line breaks into <br/>
 * tags, each step switchable and both on by default.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{

	/// <summary>
	/// Extended version of the System.Web.UI.WebControls.Label class.
	/// </summary>
	[ToolboxData("<{0}:Label runat=server></{0}:Label>")]
	[DefaultProperty("Text")]
	public class Label : System.Web.UI.WebControls.Label
	{
		#region Member Variables
		private bool _encodeHtml						= true;
		private bool _showLineFormattedForHtml	= true;
		#endregion

		/// <summary>
		/// 
		/// </summary>
		public Label()
		{
			this.CssClass = "Label";
		}

		#region Properties
		public virtual bool EncodeHtml
		{
			get {return _encodeHtml;}
			set {_encodeHtml = value;}
		}

		public virtual bool ShowLineFormattedForHtml
		{
			get {return _showLineFormattedForHtml;}
			set {_showLineFormattedForHtml = value;}
		}
		#endregion Properties
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// Encoding comes first so the <br/> tags added next are not escaped: "a<b" + NewLine +
			// "c" renders as "a&lt;b<br/>c".
			if (_encodeHtml)
			{
				//encode the html
				this.Text = System.Web.HttpUtility.HtmlEncode(this.Text);
			}
			// Only Environment.NewLine is matched, so a lone "\n" on a platform using "\r\n" stays
			// as is.
			if (_showLineFormattedForHtml)
			{
				//go throug our replaces and format
				this.Text = this.Text.Replace(Environment.NewLine, "<br/>");
			}

			base.Render (writer);
		}
	}
}
