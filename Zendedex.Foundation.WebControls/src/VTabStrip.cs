/*
 * Renders a vertical tab strip as a table, one row per tab, where each enabled tab is a postback
 * link whose argument is its index. RaisePostBackEvent turns that index back into a tab, records
 * its Value as the selection and raises TabClicked. The tab list and selection survive postbacks
 * as XML and a string in view state: SaveViewState writes them and LoadViewState reads them back.
 * NextTab and PreviousTab step from the first tab whose Value matches the selection. It shares
 * Tab, TabStripEventArgs and TabEventHandler with TabStrip.
 */
using System;
using System.Collections; 
using System.ComponentModel; 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization; 
namespace Zendedex.Foundation.WebControls
{
	public enum CompareOrder { Ascending, Descending }
	
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:TabStrip runat=server></{0}:TabStrip>")
	]
	public class VTabStrip : Label, IPostBackEventHandler
	{
		public event TabEventHandler TabClicked;
		/// <summary>
		/// Holds Tab objects in display order; a tab's position here is the postback argument
		/// rendered for it.
		/// </summary>
		private ArrayList _tabs = new ArrayList();
		/// <summary>
		/// Null means nothing is selected; otherwise it is compared to tab values without regard to
		/// case.
		/// </summary>
		private String _selectedValue = null;
		
		public VTabStrip() : base()
		{
			CssClass = "TabStrip";
		}
		
		protected override void LoadViewState(Object savedState)
		{
			base.LoadViewState(savedState);
			
			// Restored tabs are appended after any added before view state loads.
			String tabsXml = ((String) this.ViewState["tabs"]);
			if (tabsXml != null)
			{
				System.IO.StringReader sr = new System.IO.StringReader(tabsXml);
				// Tabs is read only for its type, Tab[], so the serializer reads back an array of
				// Tab.
				System.Xml.Serialization.XmlSerializer xTab = new System.Xml.Serialization.XmlSerializer(Tabs.GetType());
				Tab[] tabs = (Tab[])xTab.Deserialize(sr);
				int nCount = tabs.Length;
				for (int i=0; i<nCount; i++)
				{
					_tabs.Add(tabs[i]);
				}
			}

			// Read even when no tab XML was stored, so the selection can come back on its own or
			// as null.
			_selectedValue = ((String) this.ViewState["selected"]);
			
			return;
		}
		
		protected override Object SaveViewState()
		{
			System.IO.StringWriter sw = new System.IO.StringWriter();
			System.Xml.Serialization.XmlSerializer xTab = new System.Xml.Serialization.XmlSerializer(Tabs.GetType());
			// Saved into view state before the base call so the returned state includes it.
			xTab.Serialize(sw, Tabs);
			
			ViewState["tabs"] = sw.ToString();
			ViewState["selected"] = _selectedValue;
			return base.SaveViewState();
		}
		
		public virtual Tab[] Tabs
		{
			get
			{
				// Copy of the list; the Tab objects themselves are shared.
				Tab[] xTabs = new Tab[_tabs.Count];
				_tabs.CopyTo(xTabs);
				return xTabs;
			}
		}
		public virtual Tab NextTab
		{
			get
			{
				// With tabs valued A, B, C and selection "b", index is 1 and C is returned; with
				// selection "c", the result is null.
				int index = GetSelectedIndex();
				// Null when no tab matches the selection or the last is selected.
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
				// Null when the first tab is selected or nothing matches.
				if (index != -1 && index != 0) {
					return ((Tab) _tabs[index - 1]);
				}
				return null;
			}
		}
		
		public void RaisePostBackEvent(String argument)
		{	
			// Argument is the rendered index; bad or out-of-range values throw.
			int index = Convert.ToInt32(argument);
			Tab cTab = (Tab) _tabs[index];
			
			// Selection is kept by Value, so every tab sharing that value renders as selected and
			// Next/Previous start from the first of them.
			_selectedValue = cTab.Value;
			
			// The handler runs after the selection changes, so SelectedValue already names the
			// clicked tab.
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
			// No tab has to match; with an unmatched value, no tab renders as selected and NextTab
			// and PreviousTab return null.
			set
			{
				_selectedValue = value;
			}
		}
		
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Context == null)
			{
				// design mode
				writer.Write("<table><tr><td> [<span class=\"Tab\"><a href=\"\">Tab One</a></span>] </td></tr><tr><td> [<span class=\"TabSelected\"><a href=\"\">Tab Two</a></span>] </td></tr><tr><td> [<span class=\"Tab\"><a href=\"\">Tab ...</a></span>] </td></tr></table>");
			}
			else
			{
				int n = _tabs.Count;
				writer.Write("<table>");
				for (int i = 0; i < n; i++) {
					Tab ts = (Tab) _tabs[i];
					writer.Write("<tr><td>");
					
					writer.Write("<span");
					// Case-insensitive match, as in GetSelectedIndex.
					if (_selectedValue != null && _selectedValue.ToLower().Equals(ts.Value.ToLower()))
					{
						// The selection test comes first, so a selected disabled tab gets
						// TabSelected, though its link still has no href.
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
					// UniqueID plus index keeps link IDs distinct across strips.
					writer.WriteAttribute("id", UniqueID + "_Tab" + i);
					if (!ts.Enabled)
					{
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
				
					writer.WriteEndTag("td");
					writer.WriteEndTag("tr");
				}
				writer.Write("</table>");
				
			}
			
		}

		private int	GetSelectedIndex()
		{
			int n = _tabs.Count;
			for (int i = 0; i < n; i++) {
				Tab ts = (Tab) _tabs[i];

				// Case-insensitive comparison; a tab with a null Value throws once it is reached.
				if(_selectedValue != null && ts.Value.ToLower().Equals(_selectedValue.ToLower()))
				{
					return i;
				}
			}
			return -1;
		}
		
	}
	
	
	public delegate void VTabEventHandler(object sender, TabStripEventArgs e);
}
