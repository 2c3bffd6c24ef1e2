/*
 * Extends the standard data grid with sorting, paging, a Show All/Show Paged toggle, an item-range
 * summary in the pager and a CSV export. Postback handlers first store sort field, direction, page
 * index and page size in view state, then raise BindData. DataBind sorts arrays or DataTables from
 * that saved state before the base binding. ItemCreated adds the pager links and text, and it
 * names any unnamed link buttons. The export renders the grid, turns controls into text, pulls
 * rows and cells from the HTML with regular expressions and writes CSV to the response.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Collections;

namespace Zendedex.Foundation.WebControls
{
	[ToolboxData("<{0}:DataGrid runat=server></{0}:DataGrid>")]
	[DefaultProperty("Text")]
	public class DataGrid : System.Web.UI.WebControls.DataGrid
	{
		/// <summary>
		/// View-state keys for the page size saved before Show All, the sort field, the sort
		/// direction ('a' or 'd') and the backtick-joined original header texts.
		/// </summary>
		private const string ORIGINALPAGESIZE = "ops";
		private	const string SORTEXPRESSION = "se";
		private const string SORTORDER = "so";
		private const string ORIGINALHEADERS = "oh";
		private	string _itemsName = "items";

		/// <summary>
		/// Static, so these markers apply to every grid in the process; SetColumns appends them to
		/// the sorted column's header.
		/// </summary>
		private static string _sortAscendingHtml = "";

		[Browsable(true)]
		public virtual string ItemsName
		{
			get { return _itemsName; }
			set { _itemsName = value; }
		}

		private static string _sortDescendingHtml = "";


		private const string SaveToFile = "Save To File";
		
		private bool _enableCellViewState = true;
		private string[] _originalHeaders = null;
		private bool _showNoItemsMessage = true;
		public DataGrid()
		{
			CssClass = "DataGrid";
			AlternatingItemStyle.CssClass = "DataGridAlternatingItem";
			HeaderStyle.CssClass = "DataGridHeader";
			FooterStyle.CssClass = "DataGridFooter";
			PagerStyle.CssClass = "DataGridPager";
			PagerStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
			PagerStyle.Mode = System.Web.UI.WebControls.PagerMode.NextPrev;
			PagerStyle.NextPageText = "&gt;";
			PagerStyle.PrevPageText = "&lt;";

			PagerStyle.Position = System.Web.UI.WebControls.PagerPosition.Top;

			//Allow paging by default.
			AllowPaging = true;
			AllowSorting = true;
			AutoGenerateColumns = false;
			PageSize = 15;
		}
		[Browsable(true)]
		public virtual bool ShowNoItemsMessage
		{
			get { return _showNoItemsMessage; }
			set { _showNoItemsMessage = value; }
		}

		[Browsable(true)]
		public static string SortAscendingHtml
		{
			get { return _sortAscendingHtml; }
			set { _sortAscendingHtml = value; }
		}

		[Browsable(true)]
		public static string SortDescendingHtml
		{
			get { return _sortDescendingHtml; }
			set { _sortDescendingHtml = value; }
		}
		[Browsable(true), Description("Grids must be rebound on every request otherwise cell contents will not be preserved if this is false.")]
		public virtual bool EnableCellViewState
		{
			get { return _enableCellViewState; }
			set { _enableCellViewState = value; }
		}
		protected override object SaveViewState()
		{
			return base.SaveViewState();
		}
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);

		}
		public override void DataBind()
		{
			// Both values are written by DataGrid_SortCommand; before any sort they are null, and
			// the direction then maps to DESC.
			string sortField = (string)ViewState[SORTEXPRESSION];
			string sortDirection = (string)ViewState[SORTORDER];

			if (sortDirection == "a")
				sortDirection = "ASC";
			else
				sortDirection = "DESC";

			if (DataSource is Array)
			{
				Array array = (Array)DataSource;
				PropertyComparer pc = new PropertyComparer();
				if (sortField != null && sortDirection != null)
				{
					if (sortDirection == "ASC")
					{
						pc.AddPropertyName(sortField, CompareOrder.Ascending);
					}
					else
					{
						pc.AddPropertyName(sortField, CompareOrder.Descending);
					}

					Array.Sort(array, pc);
				}
			}

			// For a DataTable only the default view's sort is set, e.g. 'Name DESC'. The base
			// binding reads the table through DefaultView, which applies that sort.
			if (DataSource is System.Data.DataTable)
			{
				System.Data.DataTable table = (System.Data.DataTable) this.DataSource;
				
				if (sortField != null && sortField.Length > 0)
				{
					table.DefaultView.Sort = sortField + " " + sortDirection;
				}
			}
			// Runs before the base binding so a page index left over from a larger data set is
			// reset instead of pointing past the last page.
			CheckCurrentPageIndexIsAcceptable();

			base.DataBind();
		}

		private void CheckCurrentPageIndexIsAcceptable()
		{
			if (CurrentPageIndex != 0)
			{
				int pageSize = PageSize;
				if (pageSize > 0)
				{
					int itemCount = GetTotalItemCount();
					
					// Example: 31 items at page size 15 give ceil(31/15)=3 pages and a last index
					// of 2, so index 3 resets to 0 while index 2 stays. With no items the last
					// index is 0.
					int numberOfPages = (int) System.Math.Ceiling((double) itemCount/(double) pageSize);
					numberOfPages = (numberOfPages > 0 ? numberOfPages - 1 : numberOfPages);
				
					if (CurrentPageIndex > numberOfPages)
					{
						CurrentPageIndex = 0;
					}
				}
			}
		}

		/// <summary>
		/// Raised after each paging, sort, show-all, show-paged or export action, once the new
		/// state is set, so handlers see the updated index, size and sort.
		/// </summary>
		public event System.EventHandler BindData;
		private void CallBindDataEvent()
		{
			if (BindData != null)
				BindData(this, new System.EventArgs());
		}

		private void InitializeComponent()
		{
			this.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.DataGrid_SortCommand);
			this.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.DataGrid_PageIndexChanged);
			this.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ItemDataBound);
			this.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ItemCreated);
		}


		private void CustomizeThePagingDisplay(System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Pager)
			{
				System.Web.UI.WebControls.TableCell pagerCell = (System.Web.UI.WebControls.TableCell) e.Item.Controls[0];
				// Each insert goes at index 1 and pushes the earlier ones right, so the reverse
				// order reads ' 16 to 30 of 31' on the second page of 31 items at size 15.
				pagerCell.Controls.AddAt(1, new System.Web.UI.LiteralControl(GetTotalItemCount().ToString()));
				pagerCell.Controls.AddAt(1, new LiteralControl(" of "));
				pagerCell.Controls.AddAt(1, new LiteralControl(GetEndItemCount().ToString()));
				pagerCell.Controls.AddAt(1, new LiteralControl(" to "));
				pagerCell.Controls.AddAt(1, new System.Web.UI.LiteralControl(" " + GetStartItemCount().ToString()));

				AddShowAllOrPagesLink(pagerCell);
			}
		}
		private void CustomizeTheHeader(System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Runs after CustomizeThePagingDisplay, so the export link, added only when there are
			// items, ends up ahead of the Show All or Show Paged link.
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Pager && GetTotalItemCount() > 0)
			{
				System.Web.UI.WebControls.TableCell pagerCell = (System.Web.UI.WebControls.TableCell) e.Item.Controls[0];
				pagerCell.Controls.AddAt(0, new LiteralControl(" "));

				System.Web.UI.WebControls.LinkButton csvLink = new System.Web.UI.WebControls.LinkButton();
				csvLink.ID = "SaveToFile";
				csvLink.Text = SaveToFile;
				csvLink.Click += new EventHandler(saveToFileLink_Click);
				AddConfirmation(csvLink);
				pagerCell.Controls.AddAt(0, csvLink);
			}
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Header)	// Headers can have sort links on them.
			{
				// The counter restarts at each header, so the first unnamed sort link is always
				// 'LinkButton0'.
				_identifier = 0;
				EnsureAnchorsHaveIds(e.Item.Controls);
			}

		}

		/// <summary>
		/// Walks the tree depth first and gives each LinkButton without an ID the next
		/// 'LinkButtonN' name from the shared _identifier counter, so generated links get the same
		/// names on every request.
		/// </summary>
		private void EnsureAnchorsHaveIds(ControlCollection controls)
		{
			int count = controls.Count;
			for (int index = 0; index < count; index++)
			{
				System.Web.UI.Control control = controls[index];
				if (control is System.Web.UI.WebControls.LinkButton)
				{
					if (control.ID == null || control.ID.Length == 0)
					{
						control.ID = "LinkButton" + _identifier;
						_identifier++;
					}
				}
				if (control.Controls.Count > 0)
				{
					EnsureAnchorsHaveIds(control.Controls);
				}
			}
		}

		/// <summary>
		/// With a DataSource, counts IList or IListSource items and caches the count in view state.
		/// With no DataSource, as on a postback without rebinding, it returns the cached count or
		/// 0. Any other source type counts as 0.
		/// </summary>
		private int GetTotalItemCount()
		{
			if (DataSource == null)
			{
				if (ViewState["totalitemcount"] == null)
					return 0;
				return Convert.ToInt32(ViewState["totalitemcount"]);
			}

			if (DataSource is System.Collections.IList || DataSource is IListSource)
			{
				System.Collections.IList itemList;

				if (DataSource is System.Collections.IList)
					itemList = (System.Collections.IList) DataSource;
				else
					itemList = ((IListSource)DataSource).GetList();
				
				int count = itemList.Count;
				ViewState["totalitemcount"] = count;
				return count;
			}
			return 0;
		}

		private int GetStartItemCount()
		{
			// Page index 0 gives 1 when there are items and 0 when there are none, so an empty
			// grid shows '0 to 0'.
			int startNumber = this.CurrentPageIndex*PageSize;
			if (GetTotalItemCount() > 0)
			{
				startNumber++;
			}
			return startNumber;
		}

		private int GetEndItemCount()
		{
			// Capped at the total, e.g. the second page of 20 items at size 15 ends at 20, not 30.
			int endNumber = (this.CurrentPageIndex + 1)*PageSize;

			int totalCountOfRows = GetTotalItemCount();
			if (endNumber > totalCountOfRows)
			{
				return totalCountOfRows;
			}
			else
			{
				return endNumber;
			}
		}

		private void AddConfirmation(System.Web.UI.WebControls.LinkButton button)
		{
			int totalCountOfItems = GetTotalItemCount();
			// Above 5000 rows a browser confirm is attached; returning false from onclick cancels
			// the postback.
			if (totalCountOfItems > 5000)
			{
				button.Attributes.Add("onclick", String.Format("return confirm('This will return {0} rows and may be slow to complete.  Are you sure you want to continue?');", totalCountOfItems));
			}
		}

		private void AddShowAllOrPagesLink(System.Web.UI.WebControls.TableCell cell)
		{
			bool needToAddPipe = false;
			// More than one page means the grid is paged, so Show All is offered. Otherwise Show
			// Paged appears only when the item count exceeds the page size saved before Show All.
			if (PageCount > 1)
			{
				cell.Controls.AddAt(0, new LiteralControl(" "));

				System.Web.UI.WebControls.LinkButton showAllButton = new System.Web.UI.WebControls.LinkButton();
				showAllButton.ID = "ShowAll";
				showAllButton.Text = "Show All";
				showAllButton.Click += new System.EventHandler(showAllLink_Click);
				AddConfirmation(showAllButton);
				cell.Controls.AddAt(0, showAllButton);
				needToAddPipe = true;
			}
			else
			{
				int originalPageSize = GetOriginalPageSize();
				if (GetTotalItemCount() > originalPageSize)
				{
					cell.Controls.AddAt(0, new LiteralControl(" "));

					System.Web.UI.WebControls.LinkButton showPagesLink = new System.Web.UI.WebControls.LinkButton();
					showPagesLink.ID = "ShowPaged";
					showPagesLink.Text = "Show Paged";
					showPagesLink.Click += new System.EventHandler(showPagesLink_Click);

					cell.Controls.AddAt(0, showPagesLink);
					needToAddPipe = true;
				}
			}

			if (needToAddPipe)
			{
				// Inserted last at index 0, so it precedes the link; the export link added
				// afterwards lands in front, giving 'Save To File | Show All'.
				cell.Controls.AddAt(0, new LiteralControl(" | "));
			}
		}

		private void showPagesLink_Click(object sender, System.EventArgs e)
		{
			this.CurrentPageIndex = 0;
			// Restores the size saved by showAllLink_Click; if none was saved, the current size
			// stays.
			PageSize = GetOriginalPageSize();
			CallBindDataEvent();
		}

		private int GetOriginalPageSize()
		{
			object value = ViewState[ORIGINALPAGESIZE];
			if (value != null)
			{
				return ((int)value);
			}
			return PageSize;
		}

		private void SaveOriginalPageSize()
		{
			ViewState[ORIGINALPAGESIZE] = PageSize;
		}

		private void showAllLink_Click(object sender, System.EventArgs e)
		{
			this.CurrentPageIndex = 0;
			// The size is saved before it is replaced, so Show Paged can restore it.
			SaveOriginalPageSize();
			// A page size of ten million puts up to that many rows on one page, which makes
			// PageCount 1 and switches the pager to Show Paged.
			PageSize = 10000000;
			CallBindDataEvent();
		}

		private void DataGrid_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			this.CurrentPageIndex = e.NewPageIndex;
			CallBindDataEvent();
		}

		private void DataGrid_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
		{
			string sortField = (string)ViewState[SORTEXPRESSION];
			string sortDirection = (string)ViewState[SORTORDER];
			string originalHeaders = (string)ViewState[ORIGINALHEADERS];

			// Save off original header text
			if (originalHeaders == null)
			{
			    int countOfColumns = Columns.Count;
                    _originalHeaders = new string[countOfColumns];
				for (int i = 0; i < Columns.Count; ++i)
				{
					_originalHeaders[i] = Columns[i].HeaderText;
				}
				ViewState[ORIGINALHEADERS] = String.Join("`", _originalHeaders);
			}
			else
			{
				_originalHeaders = originalHeaders.Split('`');
				for (int i = 0; i < Columns.Count; ++i)
				{
					Columns[i].HeaderText = _originalHeaders[i];
				}
			}

			// Clicking the current sort column toggles between 'a' and 'd', and any other column
			// starts ascending. Example: sorted by Name 'a', clicking Name gives 'd' and clicking
			// Date gives 'a'.
			bool isSameColumn = (sortField == e.SortExpression && sortDirection != null);

			if (isSameColumn)
			{
				sortDirection = (sortDirection == "a") ? "d" : "a";
			}
			else
			{
				sortDirection = "a";
			}

			ViewState[SORTEXPRESSION] = e.SortExpression;
			ViewState[SORTORDER] = sortDirection;

			System.Web.UI.WebControls.DataGridItem header = e.CommandSource as System.Web.UI.WebControls.DataGridItem ?? (System.Web.UI.WebControls.DataGridItem) ((Control) e.CommandSource).NamingContainer;

			System.Web.UI.WebControls.LinkButton linkButton =
				(System.Web.UI.WebControls.LinkButton) header.Cells[0].FindControl("LinkButton0");

			bool isAscendingSort = (sortDirection == "a");
			SetColumns(e.SortExpression, isAscendingSort);

			CallBindDataEvent();
		}

		/// <summary>
		/// Appends the ascending or descending marker HTML to the header of each column whose
		/// SortExpression matches; the sort handler has already restored the original texts.
		/// </summary>
		private void SetColumns(string sortExpression, bool isAscending)
		{
			ArrayList columnList = new ArrayList();
			int count = Columns.Count;
			for (int i = 0; i < count; i++)
			{
				if (Columns[i].SortExpression == sortExpression)
				{
					Columns[i].HeaderText += (isAscending ? _sortAscendingHtml : _sortDescendingHtml);
				}
			}
		}

		private void DataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (System.Web.HttpContext.Current == null)
				return;
		}

		/// <summary>
		/// Runs for every item as it is created, including when the grid rebuilds from view state
		/// on postback, so pager links and ids exist before postback events are raised.
		/// </summary>
		private void DataGrid_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			CustomizeThePagingDisplay(e);
			CustomizeTheHeader(e);
			CustomizeTheEditCell(e);
		}

		private void CustomizeTheEditCell(System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem ||
				e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item ||
				e.Item.ItemType == System.Web.UI.WebControls.ListItemType.EditItem)
			{
				EnsureAnchorsHaveIds(e.Item.Controls);
			}
		}

		/// <summary>
		/// Replaces controls with their text before rendering, so the HTML holds plain-text cells
		/// that the row and cell patterns can match.
		/// </summary>
		private string GetBasicContentAsText()
		{
			ClearControls(this);
			System.IO.StringWriter sw = new StringWriter();
			System.Web.UI.HtmlTextWriter writer = new System.Web.UI.HtmlTextWriter(sw);
			RenderControl(writer);
			return sw.ToString();
		}

		private string RemoveNewLines(string text)
		{
			string newText = text.Replace("\n", "");
			newText = newText.Replace("\r", "");
			return newText;
		}

		private string[] GetRows(string html)
		{
			// Captures the inner cells of each row made only of tag-free td elements. A row whose
			// cells still contain any tag is skipped entirely.
			Regex regex =
				new Regex(
					@"
				<tr[^>]*>((\s*<td[^>]*>[^<]*</td\s*>\s*)+)</tr\s*>
					", RegexOptions.Multiline |
				          RegexOptions.IgnoreCase |
				          RegexOptions.IgnorePatternWhitespace);
			System.Text.RegularExpressions.MatchCollection mc = regex.Matches(html);
			int count = mc.Count;
			string[] rows = new string [count];
			for (int index = 0; index < count; index++)
			{
				rows[index] = mc[index].Groups[1].Value;
			}
			return rows;
		}

		private string[] GetCells(string html)
		{
			Regex regex =
				new Regex(
					@"
				<td[^>]*>([^<]*)</td\s*>
					", RegexOptions.Multiline |
					   RegexOptions.IgnoreCase |
					   RegexOptions.IgnorePatternWhitespace);
			System.Text.RegularExpressions.MatchCollection mc = regex.Matches(html);
			int count = mc.Count;
			string[] cells = new string [count];
			for (int index = 0; index < count; index++)
			{
				cells[index] = mc[index].Groups[1].Value;
			}
			return cells;
		}

		private string ConvertHtmlToCSV(string html)
		{
			StringBuilder sb = new StringBuilder();
			bool useQuotes = true;
			string seperator = ",";
			string lineTerminator = "\n";

			string[] rows = GetRows(html);
			int rowCount = rows.Length;
			for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
			{
				string[] cells = GetCells(rows[rowIndex]);
				int cellCount = cells.Length;
				// Once its links become text, the pager row is one cell containing 'Save To File',
				// and it is left out of the CSV.
				bool includeCells = ! (cellCount == 1 && cells[0].IndexOf(SaveToFile) != -1);
				if (includeCells)
				{
					for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
					{
						if (cellIndex != 0)
							sb.Append(seperator);

						if (useQuotes)
							sb.Append("\"");
						// Values are wrapped in quotes, with the cell's html decoded and quotes
						// inside them doubled.
						sb.Append(RemoveNewLines(System.Web.HttpUtility.HtmlDecode(cells[cellIndex]).Trim()).Replace("\"", "\"\""));
						if (useQuotes)
							sb.Append("\"");
					}
					sb.Append(lineTerminator);
				}
			}
			return sb.ToString();
		}
		private int _identifier = 0;

		private void saveToFileLink_Click(object sender, System.EventArgs e)
		{
			// The grid is rebound through BindData before it is rendered into the file.
			CallBindDataEvent();
			
			System.Web.HttpResponse response =
				System.Web.HttpContext.Current.Response;
			// Expires is in minutes, so -1441 puts the expiry more than a day in the past and
			// keeps the response from being served from cache.
			response.Expires = -1441;
			response.CacheControl = "Private";
			string html = GetBasicContentAsText();
			string csv = ConvertHtmlToCSV(html);

			response.ContentType = "text/csv";
			// The CSV gets a fixed file name, and End stops the page so none of the normal page
			// HTML follows it.
			response.AddHeader("Content-Disposition", "filename=savetofile.csv;");
			response.Write(csv);
			response.End();
		}

		/// <summary>
		/// Handles children first, last to first so removals don't shift unvisited indexes. Any
		/// non-cell control with a SelectedItem, Text or AlternateText property is then replaced by
		/// a literal holding that value plus its non-blank literal children. Cells are kept, so the
		/// td structure survives.
		/// </summary>
		private void ClearControls(System.Web.UI.Control control)
		{
			for (int i = control.Controls.Count - 1; i >= 0; i--)
			{
				ClearControls(control.Controls[i]);
			}

			if (! (control is System.Web.UI.WebControls.TableCell))
			{
				if (ShouldControlBeRepresented(control))
				{
					string controlText = GetControlAsText(control);
					System.Web.UI.LiteralControl literalControl = new LiteralControl(controlText);
					// The literal takes the original control's place, then the original control is
					// removed.
					control.Parent.Controls.AddAt(control.Parent.Controls.IndexOf(control), literalControl);
					AppendChildLiteralControls(control, literalControl);
					control.Parent.Controls.Remove(control);
				}
			}
		}

		private void AppendChildLiteralControls(System.Web.UI.Control source,
		                                        System.Web.UI.LiteralControl target)
		{
			foreach (System.Web.UI.Control control in source.Controls)
			{
				if (control is System.Web.UI.LiteralControl)
				{
					System.Web.UI.LiteralControl literalControl =
						(System.Web.UI.LiteralControl) control;
					string controlText = literalControl.Text;
					if (controlText != null && (controlText.Replace("\t", "").Replace(
					                            	"\n", "").Replace("\r", "").Trim() != ""))
					{
						target.Text += controlText;
					}
				}
			}
		}

		private bool ShouldControlBeRepresented(System.Web.UI.Control control)
		{
			return control.GetType().GetProperty("SelectedItem") != null ||
			       control.GetType().GetProperty("Text") != null ||
			       control.GetType().GetProperty("AlternateText") != null;
		}

		/// <summary>
		/// SelectedItem is checked first, so a list control yields its selected item's text rather
		/// than its Text property. A control that matches none of the three gives null.
		/// </summary>
		private string GetControlAsText(System.Web.UI.Control control)
		{
			if (control.GetType().GetProperty("SelectedItem") != null)
			{
				return System.Convert.ToString(
					control.GetType().GetProperty("SelectedItem").GetValue(control, null));
			}
			if (control.GetType().GetProperty("Text") != null)
			{
				return (string) control.GetType().GetProperty("Text").GetValue(
				                	control, null);
			}
			if (control.GetType().GetProperty("AlternateText") != null)
			{
				return (string)
				       control.GetType().GetProperty("AlternateText").GetValue(control,
				                                                               null);
			}
			return null;
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			if (!_enableCellViewState)
			{
				ReduceCellViewState();
			}
		}

		private void ReduceCellViewState()
		{
			foreach (System.Web.UI.WebControls.DataGridItem child in this.Items)
			{
				child.EnableViewState = false;
			}
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// Don't attempt to calculate item count if writing to an email or something other than a direct request.
			if (System.Web.HttpContext.Current == null)
			{
				base.Render(writer);
				return;
			}

			// Outside a request the count is skipped. The message replaces the grid only when a
			// DataSource set in this request yields no countable items, e.g. 'There are no items.'
			// with the default ItemsName.
			if (GetTotalItemCount() == 0 && DataSource != null && _showNoItemsMessage)
			{
				if (this.Visible)
				{
					this.RenderBeginTag(writer);
					writer.Write(string.Format("There are no {0}.", _itemsName));
					this.RenderEndTag(writer);
				}
			}
			else
			{
				base.Render(writer);
			}
		}
	}
}
