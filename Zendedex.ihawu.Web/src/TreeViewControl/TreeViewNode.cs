/*
 * Node of a serializable tree that holds display text, a name, normal and selected image URLs, an
 * arbitrary Tag, and expand and select flags, plus a parent link and a child collection. Selecting
 * a node expands it and every ancestor, and Visible is derived by walking up the parents. Level
 * and Parent are read-only to callers; the internal SetLevel and SetParent let other code in the
 * assembly keep them in step with the tree's structure.
 */
using System;

namespace Zendedex.ihawu.Web.TreeViewControl
{
    [Serializable]
    public class TreeViewNode
    {
        #region Fields

        string _text;
        string _name;
        string _imageUrl, _selectedImageUrl;
        TreeViewNode _parent;
        TreeViewNodeCollection _childNodes;
        /// <summary>
        /// Level is stored rather than computed from Parent; Visible treats level 0 as the root,
        /// which is always visible.
        /// </summary>
        int _level;
        bool _isExpanded, _isSelected;
        object _tag;
        #endregion

        #region Constructors

        public TreeViewNode(string text)
        {
            _text = text;
            // A node built from text alone starts with an empty child collection that is owned by
            // this node.
            _childNodes = new TreeViewNodeCollection(new TreeViewNode[0], this);
        }

        public TreeViewNode(string text, string imageUrl, string selectedImageUrl) : this(text)
        {
            _imageUrl = imageUrl;
            _selectedImageUrl = selectedImageUrl;
        }

        #endregion
        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }

        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Ancestors are expanded only when the flag changes from false to true; clearing
                // the selection leaves every expand state untouched.
                if (value && !_isSelected)
                {
                    // Walks up to the root so the selected node ends up inside an expanded path.
                    for (TreeViewNode parent = Parent; parent != null; parent = parent.Parent)
                        parent.IsExpanded = true;
                    // The selected node itself is expanded as well, so its children show.
                    _isExpanded = true;
                }
                _isSelected = value;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
            }
        }

        public int Level
        {
            get { return _level; }
        }

        /// <summary>
        /// Nothing checks that the level matches the node's depth; the caller keeps the two
        /// consistent.
        /// </summary>
        internal void SetLevel(int level)
        {
            _level = level;
        }

        #endregion

        #region Constructors

        public TreeViewNode(string text, TreeViewNode[] children)
        {
            _text = text;
            _childNodes = new TreeViewNodeCollection(children, this);
            // Each supplied child's parent link is pointed at this node, so Parent walks and
            // Visible work for trees built through this constructor.
            foreach (TreeViewNode child in children)
                child._parent = this;
        }

        #endregion

        #region Properties

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public TreeViewNode Parent
        {
            get { return _parent; }
        }

        internal void SetParent(TreeViewNode parent)
        {
            _parent = parent;
        }

        public TreeViewNodeCollection ChildNodes
        {
            get { return _childNodes; }
        }

        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; }
        }

        public string SelectedImageUrl
        {
            get { return _selectedImageUrl; }
            set { _selectedImageUrl = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool Visible
        {
            get
            {
                // Any node above level 0 needs a parent. Example: a level 2 node is visible only
                // if its parent is expanded and visible, and that parent, at level 1, needs the
                // level 0 grandparent expanded; so both ancestors must be expanded.
                if (Level == 0 || Parent._isExpanded && Parent.Visible)
                    return true;
                else
                    return false;
            }
        }
        #endregion
    }

}
