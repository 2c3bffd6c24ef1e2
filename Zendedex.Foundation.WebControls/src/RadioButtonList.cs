/*
 * A radio button list that, when disabled, renders as a table of plain text rows instead of
 * inputs, each row prefixed by a marker showing whether the item is selected.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Summary description for RadioButtonList.
	/// </summary>
	public class RadioButtonList : System.Web.UI.WebControls.RadioButtonList
	{
		private string _selectedText;
		private string _unselectedText;

		public string SelectedText 
		{
			get 
			{
				// Null falls back to "X "; an empty string is kept, giving no marker.
				if (_selectedText == null)
					return "X ";
				return _selectedText;
			}
			set 
			{
				_selectedText = value;
			}
		}

		public string UnSelectedText 
		{
			get 
			{
				// Null falls back to "O ".
				if (_unselectedText == null)
					return "O ";
				return _unselectedText;
			}
			set 
			{
				_unselectedText = value;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!Enabled) 
			{
				// render a table where each row has a label (correct text that disables radio button mimics look and feel) + text for each label
				Table theTable = new Table();
				// Reusing ClientID keeps the read-only table addressable by the same id the list
				// would have had.
				theTable.ID = ClientID;
				theTable.CssClass = CssClass;
				int index = 0;
				foreach(ListItem li in this.Items) 
				{
					theTable.Rows.Add(GetRow(li,index++));
				}

				theTable.RenderControl(writer);
			}
			else
			{
				base.Render(writer);
			}

		}

		protected virtual TableRow GetRow(ListItem listItem, int index) 
		{
			TableRow thisrow = new TableRow();

			TableCell cell = new TableCell();
			LiteralControl literal = new LiteralControl();
			if (listItem.Selected)
				literal.Text = SelectedText;
			else
				literal.Text = UnSelectedText;
			literal.Text += listItem.Text;
			// Ids follow the item position, e.g. "List1_ReadOnlyLabel0", "List1_ReadOnlyLabel1".
			literal.ID = String.Format("{0}_{1}{2}",ClientID,"ReadOnlyLabel",index);
			cell.Controls.Add(literal);
			thisrow.Controls.Add(cell);

			return thisrow;


		}

	}
}
