using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>A group as GroupDataGridComparer finds it among permission sets.</summary>
	public class GroupInfoProvider
	{
		internal readonly int GroupId;

		public GroupInfoProvider(Group group)
		{
			GroupId = group.Id;
		}
	}
}
