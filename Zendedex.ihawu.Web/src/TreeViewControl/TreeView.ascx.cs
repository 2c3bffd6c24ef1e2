/*
 * Builds a clickable tree of nodes as a flat series of one-row tables, one table per node, and
 * keeps the node collection and the selected node's name in view state between postbacks. OnInit
 * starts with an empty collection, LoadViewState replaces it on postback, and CreateChildControls
 * walks it depth-first to create the tables and buttons. Click handlers find nodes again by the
 * Name carried in each button's CommandArgument, then change selection or expansion and restyle
 * the matching controls. The controls are reached through the table ID stored in each node's Tag.
 * OnPreRender then applies each node's Visible flag to its table.
 */
namespace Zendedex.ihawu.Web.TreeViewControl
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Drawing;

	public class TreeView : UserControl
	{
		/// <summary>
		/// An expanded node shows _collapsedFolderImageUrl and a collapsed one shows
		/// _expandFolderImageUrl. The same mapping is used when building in DisplayNodes and when
		/// toggling in expandImageButton_Click.
		/// </summary>
		private string _expandFolderImageUrl = "~/Images/expand.gif";
		private string _collapsedFolderImageUrl = "~/Images/close.gif";
		/// <summary>
		/// Pixel width of each indent cell and of the expand cell. A node at Level 2 gets two
		/// 16-pixel pad cells plus the 16-pixel expand cell, so its folder image starts 48 pixels
		/// in.
		/// </summary>
		private const int CELL_WIDTH = 16;

		public event EventHandler SelectedNodeChanged;

        private TreeViewNodeCollection _nodes;
		/// <summary>
		/// Counter behind the numeric suffix of every control ID. It is incremented once per node,
		/// so all controls of one node share a number and differ only by prefix, and the IDs depend
		/// on traversal order.
		/// </summary>
		private int _id = 0;

		/// <summary>
		/// Selection is kept as the node's Name rather than the node object, so it survives view
		/// state and is resolved with Find when needed.
		/// </summary>
		private string _selectedNodeId;

		public TreeViewNodeCollection Nodes
		{
			get { return _nodes ; }
		}

		/// <summary>
		/// Resolved on each access through Find on the whole collection, so it reflects the current
		/// _nodes after LoadViewState.
		/// </summary>
		public TreeViewNode SelectedNode
		{
			get { return _nodes.Find(_selectedNodeId, true); }
		}

		protected virtual void OnSelectedNodeChanged(EventArgs e)
		{
			if (SelectedNodeChanged != null)
			{
				SelectedNodeChanged(this, e);
			}
		}

		/// <summary>
		/// Builds every node table from _nodes. On postback _nodes has already been restored by
		/// LoadViewState, so the recreated buttons get the same IDs and their click events can be
		/// routed.
		/// </summary>
		protected override void CreateChildControls()
		{
			DisplayNodes(_nodes);

			base.CreateChildControls ();
		}

		/// <summary>
		/// Adds the last two cells of a node's row: the folder image button second-to-last, then
		/// the link button last. GetNodeImageButton, GetNodeLinkButtonCell and nodeLinkButton_Click
		/// rely on those positions.
		/// </summary>
		private void CreateNodeImageAndLinkButtons(TreeViewNode node, TableRow row)
		{
			TableCell imageTableCell = new TableCell();
			TableCell linkButtonTableCell = new TableCell();

			LinkButton linkButton = new LinkButton();
			// GetUniqueId does not advance the counter, so this suffix equals the one on the
			// node's table and expand button.
			linkButton.ID = "NodeLinkButton" + GetUniqueId();
			linkButton.Style.Add("text-decoration", "none");
			linkButton.Text = HttpUtility.HtmlEncode(node.Text);

			ImageButton imageButton = new ImageButton();
			imageButton.ID = "ViewImageButton" + GetUniqueId();
			imageButton.ImageUrl = node.ImageUrl;
			// The node's Name identifies the node in folderImageButton_Click. The link button
			// carries no argument; its handler reaches this button instead.
			imageButton.CommandArgument = node.Name;


			// Matches the styling in SetSelectedAttributesForNode, so a selection restored from
			// view state renders the same as one just clicked.
			if (node.IsSelected)
			{
				imageButton.ImageUrl = node.SelectedImageUrl;
				linkButtonTableCell.BackColor = Color.DarkBlue;
				linkButton.ForeColor = Color.White;

			}
			imageButton.Click += new ImageClickEventHandler(folderImageButton_Click);
			linkButton.Click += new EventHandler(nodeLinkButton_Click);

			imageTableCell.Controls.Add(imageButton);
			linkButtonTableCell.Controls.Add(linkButton);
			row.Cells.Add(imageTableCell);
			row.Cells.Add(linkButtonTableCell);


		}

		/// <summary>
		/// Adds one fixed-width empty cell per Level; a Level 0 node gets none.
		/// </summary>
		private void PadCell(TableRow row, TreeViewNode node)
		{
			for (int i = 0; i < node.Level; i++)
			{
				TableCell cell = new TableCell();
				cell.Width = CELL_WIDTH;
				row.Cells.Add(cell);
			}	

		}

		/// <summary>
		/// Depth-first walk. Each node's table is added directly to this control, with its
		/// children's tables following it as siblings, so indentation comes only from the padding
		/// cells and not from nesting.
		/// </summary>
		private void DisplayNodes(TreeViewNodeCollection nodes)
		{
			if (nodes == null)
			{
				return;
			}


			
			foreach (TreeViewNode node in nodes)
			{
				// Advance the counter before any ID for this node is built.
				CreateUniqueId();
				
				// Add a button and image to this table.
				ImageButton expandOrCollapseImageButton = new ImageButton();
				
				
				if (node.IsExpanded)
				{
					expandOrCollapseImageButton.ImageUrl = this._collapsedFolderImageUrl;
				}
				else
				{
					expandOrCollapseImageButton.ImageUrl = this._expandFolderImageUrl;
				}
               
				// Create a new table with a single row that will contain the expand+folder button on the left and a link button on the right.
				Table nodeTable = new Table();

				TableRow row = new TableRow();
				nodeTable.Rows.Add(row);

				nodeTable.ID = "NodeTable" + GetUniqueId();
				// The table ID in Tag is the only link from a node back to its controls.
				// FindControl on this control resolves it later in SetNodeVisibility,
				// GetNodeImageButton and GetNodeLinkButtonCell.
				node.Tag = nodeTable.ID;

				
				// Create a new table cell and add padding based on the nodes level.
				PadCell(row, node);
				
				// After pading I add another table cell which will be used to place folder/expand images.
				TableCell imageButtonTableCell = new TableCell();
				// Added even for leaf nodes, so folder images and links of nodes at the same Level
				// line up whether or not an expand button is present.
				imageButtonTableCell.Width = CELL_WIDTH;
				row.Cells.Add(imageButtonTableCell);
				
				// Then I add the rest of the cells which contain the image and link button.
				CreateNodeImageAndLinkButtons(node, row);

				// Only nodes with children get an expand button; for leaves the button is
				// discarded and the cell stays empty.
				if (node.ChildNodes.Count > 0)
				{
					expandOrCollapseImageButton.Click += new ImageClickEventHandler(this.expandImageButton_Click);
					expandOrCollapseImageButton.CommandArgument = node.Name;
					// Add our expand image button.
					expandOrCollapseImageButton.ID = "ExpandImageButton" + GetUniqueId();
					imageButtonTableCell.Controls.Add(expandOrCollapseImageButton);

				}
		
				this.Controls.Add(nodeTable);
				
				// Draw any children.
				this.DisplayNodes(node.ChildNodes);
			}
		}

		private void CreateUniqueId()
		{
			_id++;
		}

		private string GetUniqueId()
		{
			return (_id.ToString());
		}
		

		/// <summary>
		/// Sets each node's table to the node's Visible flag. Children are handled before their
		/// parent, and a node with no Tag or no matching table is skipped together with its
		/// descendants.
		/// </summary>
		private void SetNodeVisibility(TreeViewNodeCollection nodes)
		{
			foreach (TreeViewNode node in nodes)
			{
				if(node.Tag != null)
				{
					Table table = this.FindControl((string)node.Tag) as Table;
					if (table != null)
					{
						SetNodeVisibility(node.ChildNodes);
						table.Visible = node.Visible;
					}
				}
			}
		}


		/// <summary>
		/// Called while a node is being collapsed. If the current selection lies among its
		/// descendants, the selection moves to this node and SelectedNodeChanged is raised. Leaf
		/// nodes return early.
		/// </summary>
		private void SelectParentNodeIfCollapsed(TreeViewNode node)
		{
			if (node.ChildNodes.Count == 0)
			{
				return;
			}

			if (node.ChildNodes.Find(_selectedNodeId, true) != null)
			{
				SelectNodeAndUpdateAttributes(node);
				OnSelectedNodeChanged(EventArgs.Empty);
			}
	
		}

	
		/// <summary>
		/// The link cell is always the last cell in the node's single row.
		/// </summary>
		private TableCell GetNodeLinkButtonCell(TreeViewNode node)
		{

			TableRow row = ((Table)this.FindControl((string)node.Tag)).Rows[0];
			return row.Cells[row.Cells.Count-1];
		}

		/// <summary>
		/// The folder image button sits alone in the second-to-last cell. Null is returned only
		/// when the node's table cannot be found.
		/// </summary>
		private ImageButton GetNodeImageButton(TreeViewNode node)
		{
			Table table = (this.FindControl((string)node.Tag) as Table);
			if(table == null)
			{
				return null;
			}

			TableRow row = table.Rows[0];
			TableCell cell = row.Cells[row.Cells.Count-2];
			return (ImageButton)cell.Controls[0];
		}

		/// <summary>
		/// Restores the node's normal image and clears the highlight colors, then drops the
		/// selection state. _selectedNodeId is cleared even when this node was not the one it
		/// named.
		/// </summary>
		private void UnselectNode(TreeViewNode node)
		{
			ImageButton folderImageButton = GetNodeImageButton(node);
			folderImageButton.ImageUrl = node.ImageUrl;

			TableCell cell = GetNodeLinkButtonCell(node);

			cell.BackColor = Color.Empty;

			LinkButton link = cell.Controls[0] as LinkButton;
			link.ForeColor = Color.Empty;

			node.IsSelected = false;
			_selectedNodeId = null;
		}

		/// <summary>
		/// Combines the state change in SelectNode with the visual change, which needs the node's
		/// table to exist already.
		/// </summary>
		protected void SelectNodeAndUpdateAttributes(TreeViewNode node)
		{
			SelectNode(node);
			SetSelectedAttributesForNode(node);
		}

		/// <summary>
		/// Changes selection state only: the previous node is unselected and restyled, but the new
		/// node's controls are not highlighted until they are rebuilt or
		/// SetSelectedAttributesForNode runs. Passing null just clears the selection.
		/// </summary>
		public void SelectNode(TreeViewNode node)
		{
			UnselectSelectedNode();

			if (node == null)
			{
				_selectedNodeId = null;
				return;
			}

			_selectedNodeId = node.Name;
			node.IsSelected = true;

		}

		private void SetSelectedAttributesForNode(TreeViewNode node)
		{
			ImageButton folderImageButton = GetNodeImageButton(node);
			folderImageButton.ImageUrl = node.SelectedImageUrl;

			TableCell cell = GetNodeLinkButtonCell(node);

			LinkButton link = cell.Controls[0] as LinkButton;

			cell.BackColor = Color.DarkBlue;
			link.ForeColor = Color.White;
		}
		
		private void UnselectSelectedNode()
		{
			if (_selectedNodeId != null)
			{
				TreeViewNode node = _nodes.Find(_selectedNodeId, true);
				if (node != null)
				{
					UnselectNode(node);
				}
			}
		}



		/// <summary>
		/// Pairs the two values stored in view state; Serializable lets the view state formatter
		/// persist the object.
		/// </summary>
		[Serializable()]
		private class TreeViewState
		{
			public string SelectedNodeId;
			public TreeViewNodeCollection Nodes;
		}

		/// <summary>
		/// Replaces the empty collection created in OnInit with the saved one, before
		/// CreateChildControls builds from it.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			TreeViewState state = (TreeViewState)savedState;
            _nodes = state.Nodes;
			_selectedNodeId = state.SelectedNodeId;
		}

		protected override object SaveViewState()
		{
			TreeViewState state = new TreeViewState();
			state.SelectedNodeId = _selectedNodeId;
			state.Nodes = this._nodes;

			return(state);
		}

		/// <summary>
		/// Visibility is applied at PreRender, after postback event handlers have run, so their
		/// changes to the nodes are reflected in this response.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			SetNodeVisibility(_nodes);

			base.OnPreRender (e);
		}

		/// <summary>
		/// Start with an empty collection so Nodes and CreateChildControls work on a first request,
		/// when no view state exists.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
            _nodes = new TreeViewNodeCollection(new TreeViewNode[] { });
			
			base.OnInit (e);
		}

		/// <summary>
		/// Toggles expansion of the node named in the button's CommandArgument and swaps the button
		/// image to match the new state. A name that no longer resolves is ignored.
		/// </summary>
		private void expandImageButton_Click(object sender, ImageClickEventArgs e)
		{
			// Find the button.
			ImageButton expandImageButton = (ImageButton)sender;
			
			// Find the node based on the command argument and expand/collapse it.
			TreeViewNode node = _nodes.Find(expandImageButton.CommandArgument, true);
			if (node != null)
			{
				if (node.IsExpanded)
				{
					// Collapsing would hide a selected descendant, so the selection first moves up
					// to this node.
					SelectParentNodeIfCollapsed(node);
					expandImageButton.ImageUrl = this._expandFolderImageUrl;
				}
				else
				{
					expandImageButton.ImageUrl = this._collapsedFolderImageUrl;
				}

				node.IsExpanded = !node.IsExpanded;

			}


		}

		/// <summary>
		/// Clicking the selected node unselects it; clicking any other node moves the selection to
		/// it. SelectedNodeChanged is raised in both cases.
		/// </summary>
		private void folderImageButton_Click(object sender, ImageClickEventArgs e)
		{
			ImageButton clickedImageButton = (ImageButton) sender;
			TreeViewNode node = this._nodes.Find(clickedImageButton.CommandArgument, true);

			if(node.IsSelected)
			{
				UnselectNode(node);
			}
			else
			{
				// Unselect the current node first, so that its highlight is removed before the new
				// node is styled.
				TreeViewNode selectedNode = _nodes.Find(_selectedNodeId, true);
				
				if(selectedNode != null)
				{
					UnselectNode(selectedNode);
				}

				SelectNodeAndUpdateAttributes(node);
				
				
			}

			

			OnSelectedNodeChanged(EventArgs.Empty);


		}
		
		/// <summary>
		/// Treats a click on a node's text as a click on its folder image. It walks from the link
		/// up to its row, takes the image button in the second-to-last cell, and calls the same
		/// handler with null event arguments.
		/// </summary>
		private void nodeLinkButton_Click(object sender, EventArgs e)
		{
			LinkButton nodeLink = (LinkButton) sender;

		
			TableCell linkButtonTableCell = (TableCell) nodeLink.Parent;
			TableRow parentTableRow = (TableRow)linkButtonTableCell.Parent;
			

			TableCell imageButtonCell = parentTableRow.Cells[parentTableRow.Cells.Count-2];
			
			
			ImageButton folderImageButton =  (ImageButton)imageButtonCell.Controls[0];

			folderImageButton_Click(folderImageButton, null);
		}


	}
}
