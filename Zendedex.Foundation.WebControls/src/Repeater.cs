/*
 * Pages a data source with a PagedDataSource wrapper before the base repeater renders it. The page
 * index and page size live in view state, so they survive postbacks. Changing either one raises
 * BindData so that subscribers can assign DataSource again, and that assignment is where the
 * paging values take effect. Outside an HTTP request, the control renders a placeholder instead of
 * its items.
 */
using System;
using System.Collections; 
using System.Web.UI; 
using System.Web.UI.WebControls; 

namespace Zendedex.Foundation.WebControls
{
	public class Repeater : System.Web.UI.WebControls.Repeater
	{

		public virtual int CurrentPageIndex {
			get
			{
				// Until a value is stored, the first page (0) is used.
				if (ViewState["cpi"] == null) return 0;
				return (int) ViewState["cpi"];
			}
			set 
			{
				ViewState["cpi"] = value;
				// Subscribers to BindData are expected to reassign DataSource, since that
				// assignment is what applies the new index.
				CallBindDataEvent();
			}
		} 

		public virtual int PageSize {
			get
			{
				if (ViewState["ps"] == null) return 15;
				return (int) ViewState["ps"];
			}
			set
			{
				ViewState["ps"] = value;
				CallBindDataEvent();
			}
		} 

		public virtual int TotalPageCount {
			get
			{ 
				// This only reflects the data given in the latest DataSource assignment.
				return paged.PageCount;
			}

		} 

		private EventHandler _bindData; 

		private void CallBindDataEvent()
		{ 
			if (_bindData != null)
			{
				_bindData(this, new EventArgs());
			}
		} 

		public event EventHandler BindData
		{
			
			add
			{ 
				_bindData += value;
			} 

			remove
			{ 
				_bindData -= value;
			}

		} 

		PagedDataSource paged = new PagedDataSource(); 

		public override Object DataSource
		{
			get
			{ 
				// This returns the PagedDataSource wrapper, not the collection that was assigned.
				return base.DataSource;
			} 

			set
			{ 
				paged.AllowPaging = true;
				// PageSize and CurrentPageIndex are read when DataSource is assigned, so set them
				// first. For example, 40 items with PageSize 15 give 3 pages, so CurrentPageIndex
				// must be 0 to 2.
				paged.PageSize = PageSize;
				paged.DataSource = (IEnumerable) value; 
				
				// Both range checks run only under a live HTTP context.
				if (IsWebEnvironment() && CurrentPageIndex >= paged.PageCount)
					throw new IndexOutOfRangeException("CurrentPageIndex (" + CurrentPageIndex + ") must be less than " + paged.PageCount + "."); 

				if (IsWebEnvironment() && CurrentPageIndex < 0)
					throw new IndexOutOfRangeException("CurrentPageIndex (" + CurrentPageIndex + ") must be greater than or equal to 0."); 

				paged.CurrentPageIndex =  CurrentPageIndex; 

				base.DataSource = paged;
			}

		} 

		protected override void Render(HtmlTextWriter writer)
		{ 
			if (IsWebEnvironment())
				base.Render(writer);
			else
			{
				// With no request, this writes a placeholder such as [Repeater:list1].
				writer.Write("[Repeater:");
				writer.Write(ID); 
				writer.Write("]");
			} 

		} 

		private static bool IsWebEnvironment()
		{ 
			return (System.Web.HttpContext.Current != null);
		}
	}
}
