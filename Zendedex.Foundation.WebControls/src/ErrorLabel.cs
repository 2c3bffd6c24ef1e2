/*
 * An error message that is hidden until it gets text: setting Text toggles visibility, and when
 * shown it renders with a line break before and two after.
 */
using System;
using System.Web.UI;
using System.ComponentModel;

namespace Zendedex.Foundation.WebControls
{

	/// <summary>
	/// Summary description for ErrorLabel.
	/// </summary>
	[ToolboxData("<{0}:ErrorLabel runat=server></{0}:ErrorLabel>")]
	[DefaultProperty("Text")]
	public class ErrorLabel : Label
	{
		#region Constructors
		/// <summary>
		/// 
		/// </summary>
		public ErrorLabel()
		{
			this.CssClass = "ErrorLabel";
			this.Visible = false;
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
				base.Text = value;

				// Only null or "" hide it; whitespace such as " " still shows the label.
				if(value == null || value.Equals(""))
					this.Visible = false;
				else
					this.Visible = true;
			}
		}

		#endregion Properties


		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			if (this.Visible)
				writer.Write("<br/>");

			base.Render (writer);

			if (this.Visible)
				writer.Write("<br/><br/>");
		}
	}
}
