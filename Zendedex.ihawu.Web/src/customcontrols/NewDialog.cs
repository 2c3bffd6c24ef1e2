/*
 * Builds a Panel that draws itself inside a bordered dialog table with a caption bar and can
 * optionally collapse into a small tab. Render wraps the panel's own output: RenderTop writes the
 * collapsed tab (only when AllowCollapse is set) and opens the dialog table with its caption row.
 * RenderMiddle then opens the body cell, base.Render writes the panel and its children inside it,
 * and RenderBottom closes the cell, row and table. The collapsed state travels in a hidden input
 * created in OnLoad whose value is "1" or "0". Browser script flips that value,
 * hidden_ServerChange copies it back into _collapsed, and the two display helpers use it to choose
 * which table is visible.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Text;

namespace Zendedex.ihawu.Web.customcontrols
{
    [DefaultProperty("Caption")]
    public class NewDialog : Panel
    {
        private bool _allowCollapse = false;
        private bool _collapsed = false;
        string _caption;
        string _watermark;
        string _contentvertalign;
        string _iconpath;
        string _link;
        string _linkcolor;
        string _linktooltip;

        // HTML Control Ids
        private string _collapseTableId;
        /// <summary>
        /// These element ids are built from the control's ID in OnLoad, so two dialogs on one page
        /// need distinct IDs for the script calls to reach the right tables.
        /// </summary>
        private string _dialogTableId;
        private string _hiddenIsCollapsedId;

        private HtmlInputHidden _dialogCollapsedHiddenControl;
            
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);

            _hiddenIsCollapsedId = this.ID + "_IsCollapsed";

            _collapseTableId = this.ID + "_CollapsedTable";
            _dialogTableId = this.ID + "_DialogTable";

            _dialogCollapsedHiddenControl = new System.Web.UI.HtmlControls.HtmlInputHidden();
            _dialogCollapsedHiddenControl.ID = _hiddenIsCollapsedId;
            // The hidden input starts from the Collapsed property, so Collapsed must be set before
            // OnLoad to affect the first render.
            _dialogCollapsedHiddenControl.Value = _collapsed ? "1" : "0";

            
            // Without AllowCollapse the input is still added, but its changes are not handled.
            if( AllowCollapse )
            {
                _dialogCollapsedHiddenControl.ServerChange += new EventHandler(hidden_ServerChange);
            }
            
            // Render and the display helpers read _dialogCollapsedHiddenControl, so OnLoad must
            // have run before rendering.
            this.Controls.Add(_dialogCollapsedHiddenControl);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The order matters: each helper emits an unbalanced HTML fragment, and the fragments
            // only close into one table when written in exactly this sequence around base.Render.
            RenderTop(writer);
            RenderMiddle(writer);
            base.Render (writer);
            RenderBottom(writer);
        }

        protected override object SaveViewState()
        {
            if( AllowCollapse )
            {
                // Looks the input up again by its id and only writes its value to the page trace;
                // the view state returned is just the panel's own.
                _dialogCollapsedHiddenControl = this.FindControl(_hiddenIsCollapsedId) as HtmlInputHidden;
                
                if( _dialogCollapsedHiddenControl != null )
                {
                    this.Page.Trace.Write(_dialogCollapsedHiddenControl.Value);
                }
            }
            return base.SaveViewState ();
        }

        [
        Description("Caption for the panel."),
        Browsable(true)
        ]
        public String Caption
        {
            // Like the other string properties, this returns null as an empty string so the render
            // code can compare against string.Empty.
            get{return _caption == null ? string.Empty : _caption;}
            set{_caption = value;}
        }

        [
        Browsable(true),
        Description("Path to image watermark."),
        Editor("System.Web.UI.Design.ImageUrlEditor", "System.Drawing.Design.UITypeEditor")
        ] 
        public string Watermark
        {
            get{return _watermark == null ? string.Empty : _watermark;}
            set{_watermark = value;}
        }

        [
        Description("Verticle align of content inside panel."),
        Browsable(true)
        ]
        public string ContentVerticalAlign
        {
            get{return _contentvertalign == null ? string.Empty : _contentvertalign;}
            set{_contentvertalign = value;}
        }

        [
        Browsable(true),
        Description("Path to image icon.")
        ]
        public string IconPath
        {
            get{return _iconpath == null ? string.Empty : _iconpath;}
            set{_iconpath = value;}
        }

        [
        Browsable(true),
        Description("Url for the header to be a link.")
        ]
        public string Link
        {
            get{return _link == null ? string.Empty : _link;}
            set{_link = value;}
        }

        [
        Browsable(true),
        Description("Color for the link.")
        ]
        public string LinkColor
        {
            get{return _linkcolor == null ? string.Empty : _linkcolor;}
            set{_linkcolor = value;}
        }

        [
        Browsable(true),
        Description("The tooltip for the link.")
        ]
        public string LinkToolTip
        {
            get{return _linktooltip == null ? string.Empty : _linktooltip;}
            set{_linktooltip = value;}
        }

        public bool AllowCollapse
        {
            get
            {
                return _allowCollapse;
            }
            set
            {
                _allowCollapse = value;
            }
        }
        
        public bool Collapsed
        {
            get
            {
                return _collapsed;
            }
            set
            {
                _collapsed = value;
            }
        }

        private string GetDialogTableDisplayString()
        {
            if( !AllowCollapse )
            {
                return "";
            }

            // Any value other than "0" counts as collapsed: for example, "1" hides the dialog
            // table with display:none, while GetCollapsedTabDisplayString returns an empty display
            // value that shows the tab.
            if( _dialogCollapsedHiddenControl.Value == "0" )
            {
                return "";
            }
            else
            {
                return "none";
            }
        }

        private string GetCollapsedTabDisplayString()
        {
            // The two helpers mirror each other, so when collapsing is allowed exactly one of the
            // tab and the dialog table is visible; without it the tab is always hidden and the
            // dialog is always shown.
            if( !AllowCollapse )
            {
                return "none";
            }

            if( _dialogCollapsedHiddenControl.Value == "0" )
            {
                return "none";
            }
            else
            {
                return "";
            }
        }

        private void RenderTop(HtmlTextWriter writer)
        {
            RenderCollapsedTab(writer);
            RenderFirstRow(writer);
        }

        private void RenderMiddle(HtmlTextWriter writer)
        {
            writer.Write(@"							
	<tr>
		<td colspan=""3"" class=""d_tshadow"">&nbsp;</td>
	</tr>
	<tr>
			<td class=""d_left"" >&nbsp;</td>
			<td class=""d_body"" ");
            // Watermark and ContentVerticalAlign are written into the body cell's attributes as
            // given, and only when they are non-empty.
            if( Watermark != string.Empty)
            {
                writer.Write(" style=\"background-image:url(" + Watermark + ");\"");
            }
            if( ContentVerticalAlign != string.Empty)
            {
                writer.Write(" valign=\"" + ContentVerticalAlign + "\"");
            }
            writer.Write(">");
        }

        private void RenderFirstRow(HtmlTextWriter writer)
        {
            // HtmlTextWriter.Write with arguments formats like String.Format, filling the id, the
            // display value and the width and height attributes into the table tag.
            writer.Write(@"
					<table id=""{0}"" style=""display:{1};"" {2} cellpadding=""0"" cellspacing=""0"" border=""0"">
						<tr >
							<td><img src=""images/d_tl.gif"" /></td>
							<td class=""d_top"">", _dialogTableId, GetDialogTableDisplayString(), GetDimensionsString());

            if( IconPath!=string.Empty)
            {
                writer.Write("<img src=\"{0}\" />", IconPath);
            }
            // With a Link the caption becomes an anchor with an optional title and a color style;
            // without one the caption is written as plain text.
            if( Link!=string.Empty )
            {
                writer.WriteBeginTag("a");
                writer.WriteAttribute("href", Link);
                if( LinkToolTip != String.Empty)
                {
                    writer.WriteAttribute("title", LinkToolTip);
                }
                writer.Write("style=\"");
                writer.WriteStyleAttribute("color", LinkColor);
                writer.Write("\"");
                writer.Write(">");
                writer.Write(Caption);
                writer.WriteEndTag("a");
            }
            else
            {
                writer.Write(Caption);
            }

            writer.Write("</td>");

            if( AllowCollapse )
            {
                // The close cell wires up collapsing: clicking it calls the page's
                // CollapseNewDialog and AjaxFunction script functions and sets the hidden input to
                // 1, so the state posts back.
                writer.Write(@"
							<td  onclick=""CollapseNewDialog('{0}', '{1}');var hiddenControl = document.getElementById('{2}'); hiddenControl.value=1; AjaxFunction('1'); void(0);"" style=""z-index:-100; padding-right:2px; background-image:url(images/d_trbg.gif); cursor:pointer;"">
								<img  src=""images/icon-delete.gif"" border='0' />
							", _collapseTableId, _dialogTableId,_hiddenIsCollapsedId );
            }
            else
            {
                writer.Write(@"<td><img src=""images/d_tr.gif""></td>");
            }
            writer.WriteEndTag("tr");
        }

        private void RenderCollapsedTab(HtmlTextWriter writer)
        {
            if( AllowCollapse )
            {
                // The tab's link does the reverse, calling ExpandNewDialog and setting the hidden
                // input back to 0.
                writer.Write(@"
					<table id=""{0}"" style=""display:{1};"" >
						<tr>
							<td>
							<a href=""javascript:ExpandNewDialog('{2}', '{3}');var hiddenControl = document.getElementById('{4}'); hiddenControl.value=0;void(0);""><img src=""images/collapsed.gif"" border='0'></a>
							</td>
						</tr>
					</table>" , _collapseTableId, GetCollapsedTabDisplayString(), _collapseTableId, _dialogTableId, _hiddenIsCollapsedId);
            }
        }

        private string GetDimensionsString()
        {
            // An empty Width or Height falls back to 100%; e.g. no Width and a Height of 200px
            // give width = "100%" height = "200px".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(@" width = """);
            if( Width.IsEmpty )
                sb.Append("100%");
            else
                sb.Append(Width);
            sb.Append(@""" height = """);
            if( Height.IsEmpty )
                sb.Append("100%");
            else
                sb.Append(Height);
            sb.Append(@"""");
            return sb.ToString();
        }

        private void RenderBottom(HtmlTextWriter writer)
        {

            // Closes the body cell opened by RenderMiddle, then adds the right edge, the bottom
            // border row and the end of the table.
            writer.Write(@"</td>
		<td class=""d_right"">&nbsp;</td>
	</tr>
	<tr>
		<td class=""d_bleft""></td>
		<td class=""d_bottom""><img src=""images/spacer.gif"" width=""10"" height=""7""/></td>
		<td class=""d_bright""></td>
	</tr>	
</table>");

        }

        private void hidden_ServerChange(object sender, EventArgs e)
        {
            HtmlInputHidden hidden = (HtmlInputHidden)sender;
            // Copies the posted value and derives _collapsed from it, with "1" meaning collapsed
            // and any other value meaning expanded.
            _dialogCollapsedHiddenControl.Value = hidden.Value;
            _collapsed = _dialogCollapsedHiddenControl.Value == "1" ? true : false;
        }

    }
}
