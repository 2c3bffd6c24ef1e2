using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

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
