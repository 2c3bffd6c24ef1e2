/*
 * Renders a row of tabs as spans with postback links and tracks which tab is selected by its
 * value, compared case-insensitively. The tab list is stored in view state as an XML-serialized
 * Tab array, with the selected value beside it, and both are restored in LoadViewState. Clicking
 * an enabled tab posts back that tab's index. RaisePostBackEvent then looks up the tab, makes its
 * value the selection and raises TabClicked. NextTab and PreviousTab step away from the selected
 * tab.
 */
using System;
using System.Collections; 
using System.ComponentModel; 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization; 
namespace Zendedex.Foundation.WebControls
{
	[
	Serializable(),
	]
	public class Tab
	{
		public Tab(string text, string val, bool enabled)
		{
			this._text = text;
			this._value = val;
			this._enabled = enabled;
		}

		/// <summary>
		/// XmlSerializer uses this parameterless constructor, which makes an empty enabled tab,
		/// when it restores tabs from view state.
		/// </summary>
		public Tab() : this("", "", true) {}

		private string _text;
		public virtual string Text{
			get { return _text; }
			set { _text = value; }
		}
		
		private string _value;
		public virtual string Value{
			get { return _value; }
			set { _value = value;}
			
		}
		
		private bool _enabled;
		public virtual bool Enabled{
			get { return _enabled; }
			
			set { _enabled = value;}
		}
		
	}
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:TabStrip runat=server></{0}:TabStrip>")
	]
	public class TabStrip : Label, IPostBackEventHandler
	{
		public event TabEventHandler TabClicked;
			


		/// <summary>
		/// Tabs are kept in display order, and a tab's position here is the postback argument.
		/// </summary>
		private ArrayList _tabs = new ArrayList();
		private String _selectedValue = null;
		
		public TabStrip() : base()
		{
			CssClass = "TabStrip";
		}
		
		protected override void LoadViewState(Object savedState)
		{
			base.LoadViewState(savedState);
			
			String tabsXml = ((String) this.ViewState["tabs"]);
			if (tabsXml != null)
			{
				System.IO.StringReader sr = new System.IO.StringReader(tabsXml);
				// Tabs.GetType() is Tab[], so the XML round-trips as an array.
				System.Xml.Serialization.XmlSerializer xTab = new System.Xml.Serialization.XmlSerializer(Tabs.GetType());
				Tab[] tabs = (Tab[])xTab.Deserialize(sr);
				int nCount = tabs.Length;
				for (int i=0; i<nCount; i++)
				{
					// Restored tabs are appended after any tabs already in the list.
					_tabs.Add(tabs[i]);
				}
			}
			
			_selectedValue = ((String) this.ViewState["selected"]);
			
			return;
		}
		
		protected override Object SaveViewState()
		{
			System.IO.StringWriter sw = new System.IO.StringWriter();
			System.Xml.Serialization.XmlSerializer xTab = new System.Xml.Serialization.XmlSerializer(Tabs.GetType());
			xTab.Serialize(sw, Tabs);
			
			// These entries are set before base.SaveViewState builds the saved state, so they are
			// included in it.
			ViewState["tabs"] = sw.ToString();
			ViewState["selected"] = _selectedValue;
			return base.SaveViewState();
		}
		
		public virtual Tab[] Tabs
		{
			get
			{
				// The array is a copy, so changing it leaves the strip alone, but the Tab objects
				// themselves are shared.
				Tab[] xTabs = new Tab[_tabs.Count];
				_tabs.CopyTo(xTabs);
				return xTabs;
			}
		}
		public virtual Tab NextTab
		{
			get
			{
				int index = GetSelectedIndex();
				// With 3 tabs and selected index 2, this returns null; with selected index 1, it
				// returns the tab at index 2.
				if (index != -1 && index != _tabs.Count - 1) {
					return ((Tab) _tabs[index + 1]);
				}
				return null;
			}
		}
		public virtual Tab PreviousTab
		{
			get
			{
				int index = GetSelectedIndex();
				if (index != -1 && index != 0) {
					return ((Tab) _tabs[index - 1]);
				}
				return null;
			}
		}
		
		public void RaisePostBackEvent(String argument)
		{	
			// The argument is the index written by RenderContents, and a non-numeric or
			// out-of-range value throws.
			int index = Convert.ToInt32(argument);
			Tab cTab = (Tab) _tabs[index];
			
			// The selection is set before TabClicked fires, so handlers already see the new
			// SelectedValue.
			_selectedValue = cTab.Value;
			
			if (TabClicked != null)
			{
				TabClicked(this, new TabStripEventArgs(cTab));
			}
		}
		
		public virtual void AddTab(String text, String value)
		{
			_tabs.Add(new Tab(text, value, true));
		}
		
		public virtual String SelectedValue
		{
			get
			{
				return _selectedValue;
			}
			set
			{
				_selectedValue = value;
			}
		}
		
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// Without an HTTP context, a fixed sample strip is shown.
			if (Context == null)
			{
				// design mode
				writer.Write("<span> [<span class=\"Tab\"><a href=\"\">Tab One</a></span><span class=\"TabSelected\"><a href=\"\">Tab Two</a></span><span class=\"Tab\"><a href=\"\">Tab ...</a></span>] </span>");
			}
			else
			{
				int n = _tabs.Count;
				for (int i = 0; i < n; i++) {
					Tab ts = (Tab) _tabs[i];
					
					writer.Write("<span");
					// A selected tab gets TabSelected even when it is disabled. Because ToLower is
					// called on the tab's Value, that Value must not be null.
					if (_selectedValue != null && _selectedValue.ToLower().Equals(ts.Value.ToLower()))
					{
						writer.WriteAttribute("class", "TabSelected");
					}
					else if (!ts.Enabled)
					{
						writer.WriteAttribute("class", "TabDisabled");
					}
					else
					{
						writer.WriteAttribute("class", "Tab");
					}
					writer.Write(">");

					
					writer.Write("<a ");
					writer.WriteAttribute("class", "TabLink");
					// Each link id joins the control's UniqueID with the tab index, for example
					// Strip1_Tab2.
					writer.WriteAttribute("id", UniqueID + "_Tab" + i);
					if (!ts.Enabled)
					{
						// A disabled tab gets no href, so it cannot post back.
						writer.WriteAttribute("disabled", "disabled");
					}
					else
					{
						writer.WriteAttribute("href", "javascript:" + Page.GetPostBackEventReference(this, i.ToString()));
					}
					writer.Write(">");                     
					writer.Write(ts.Text); 
					writer.WriteEndTag("a");
					writer.WriteEndTag("span");
				}
				
			}
			
		}

		private int	GetSelectedIndex()
		{
			int n = _tabs.Count;
			for (int i = 0; i < n; i++) {
				Tab ts = (Tab) _tabs[i];

				if(_selectedValue != null && ts.Value.ToLower().Equals(_selectedValue.ToLower()))
				{
					return i;
				}
			}
			// -1 means either nothing is selected or no tab has the selected value.
			return -1;
		}
		
	}
	
	
	public delegate void TabEventHandler(object sender, TabStripEventArgs e);

	public class TabStripEventArgs : System.EventArgs
	{
		private Tab _tab = null;
		public TabStripEventArgs(Tab tab)
		{
			_tab = tab;
		}
		
		public virtual Tab Tab
		{
			get
			{
				return _tab;
			}
		}
	}
	
}
