/*
 * Text box that, when ReadOnly, renders as a span with its client id, CSS class and text,
 * HTML-encoded unless HtmlEncodeWhenReadOnly is off; otherwise it renders as a normal input. Both
 * flags are written into view state just before saving and read back after loading.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	[ToolboxData("<{0}:TextBox runat=server></{0}:TextBox>")]
	[DefaultProperty("Text")]
	public class TextBox : System.Web.UI.WebControls.TextBox
	{
		private bool _readOnly = false;
		private bool _HtmlEncodeWhenReadOnly = true;
		public TextBox()
		{
			this.CssClass = "TextBox";
		}

		[Browsable(true)]
		public bool ReadOnly
		{
			set 
			{
				_readOnly = value;
			}
			get{return _readOnly;}
		}

		[Browsable(true),DefaultValue(true)]
		public bool HtmlEncodeWhenReadOnly
		{
			set 
			{
				_HtmlEncodeWhenReadOnly = value;
			}
			get{return _HtmlEncodeWhenReadOnly;}
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState (savedState);
			_readOnly = this.ViewState["ro"]!=null && (bool)this.ViewState["ro"];
			// A missing entry reads as false, even though the field defaults to true.
			_HtmlEncodeWhenReadOnly = this.ViewState["HtmlEncodeWhenReadOnly"]!=null && (bool)this.ViewState["HtmlEncodeWhenReadOnly"];
		}

		protected override object SaveViewState()
		{
			// Set before base.SaveViewState so the entries are included in what it returns.
			this.ViewState["ro"] = (object)_readOnly;
			this.ViewState["HtmlEncodeWhenReadOnly"] = (object)_HtmlEncodeWhenReadOnly;
			return base.SaveViewState ();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (_readOnly)
			{
				// Adds the class attribute only when it is non-blank.
				if( this.CssClass != null && this.CssClass.Trim() != "" )
				{
					writer.AddAttribute( "class", this.CssClass );
				}
				// Keeps the same id the input would have, so client script can still find the
				// element.
				writer.AddAttribute("id",this.ClientID);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				
				if (HtmlEncodeWhenReadOnly)
					writer.Write(System.Web.HttpContext.Current.Server.HtmlEncode(Text));
				else
					writer.Write(Text);

				writer.RenderEndTag();
			}
			else
				base.Render (writer);
		}

		private void ReplaceSelfWithControl(Control control)
		{
			this.Parent.Controls.AddAt(this.Parent.Controls.IndexOf(this),control);
			this.Parent.Controls.Remove(this);
		}

	}
}
