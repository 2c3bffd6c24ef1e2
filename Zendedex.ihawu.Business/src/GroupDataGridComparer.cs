/*
 * Sorts a mixed list of GroupInfoProvider and permission-set objects by group id, reading the id
 * from whichever type each item is.
 */
using System;
using System.Collections;

namespace Zendedex.ihawu.Business
{
	/// <summary>Orders permission sets and GroupInfoProviders by group id.</summary>
	public class GroupDataGridComparer : System.Collections.IComparer
	{
		public GroupDataGridComparer()
		{
		}

		public int Compare(object x, object y)
		{
			return GroupId(x).CompareTo(GroupId(y));
		}

		private static int GroupId(object item)
		{
			GroupInfoProvider provider = item as GroupInfoProvider;
			// Any other item type throws on the cast.
			return provider != null ? provider.GroupId : ((PermissionSetBase)item).GroupId;
		}
	}
}
