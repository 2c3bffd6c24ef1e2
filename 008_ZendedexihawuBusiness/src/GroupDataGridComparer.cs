using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class GroupDataGridComparer : System.Collections.IComparer
	{
		public GroupDataGridComparer()
		{
		}

		public int Compare(object x, object y)
		{
			throw new NotImplementedException();
		}
	}
}
