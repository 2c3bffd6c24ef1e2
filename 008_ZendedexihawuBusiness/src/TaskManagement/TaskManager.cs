using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business.TaskManagement
{
	public class TaskManager
	{
		public Task NewTask()
		{
			throw new NotImplementedException();
		}

		public Task Get(string identifier)
		{
			throw new NotImplementedException();
		}
	}
}
