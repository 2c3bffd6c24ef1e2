/*
 * Holds the child nodes of a tree node, or the top-level nodes when it has no owner, and finds
 * nodes by name.
 */
using System;
using System.Collections;

namespace Zendedex.ihawu.Web.TreeViewControl
{
	[Serializable]
	public class TreeViewNodeCollection : CollectionBase
	{
		/// <summary>
		/// Owner node. When it is set, each node added through Add gets it as parent and a level
		/// one deeper, so children of a level-2 node become level 3.
		/// </summary>
		private TreeViewNode _container = null;

		/// <summary>
		/// Nodes passed here are stored as given; their parent and level are not set.
		/// </summary>
		public TreeViewNodeCollection(TreeViewNode[] nodes, TreeViewNode container)
		{
			base.InnerList.AddRange(nodes);
            _container = container;
		}

        public TreeViewNodeCollection(TreeViewNode[] nodes)
		{
			base.InnerList.AddRange(nodes);
		}

		public TreeViewNode this[int index] 
		{ 
			get { return (TreeViewNode) base.InnerList[index]; } 
		}

        public void Add(string key, string text)
        {
            TreeViewNode node = new TreeViewNode(text);
            node.Name = key;
            if (_container != null)
            {
                node.SetParent(_container);
                node.SetLevel(_container.Level + 1);
            }
            base.InnerList.Add(node);
        }

		public void Add(TreeViewNode node)
		{
			if(_container != null)
			{
				node.SetParent(_container);
				node.SetLevel(_container.Level + 1);
			}
			base.InnerList.Add(node);
        }

        /// <summary>
        /// Compares names exactly, case included. With searchSubChildren the search is depth-first:
        /// each node is checked, then its whole subtree, before the next sibling, and the first
        /// match in that order is returned. Returns null when nothing matches.
        /// </summary>
        public TreeViewNode Find(string name, bool searchSubChildren)
        {
            if (searchSubChildren)
            {
                foreach (TreeViewNode node in InnerList)
                {
                    if (name == node.Name)
                    {
                        return node;
                    }
                    else
                    {
                        TreeViewNode possibleNode = node.ChildNodes.Find(name, true);
                        if (possibleNode != null)
                            return possibleNode;
                    }
                }
                return null;
            }
            else
            {
                foreach (TreeViewNode node in InnerList)
                {
                    if (name == node.Name)
                    {
                        return node;
                    }
                }
            }
            return null;
        }
	}
}
