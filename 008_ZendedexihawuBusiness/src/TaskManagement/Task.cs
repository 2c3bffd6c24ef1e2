using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business.TaskManagement
{
	public class Task
	{
		public string Identifier { get; set; }

		public int TotalItems { get; set; }

		public double PercentageComplete { get; set; }

		public bool IsComplete()
		{
			throw new NotImplementedException();
		}

		public string[] GetErrors()
		{
			throw new NotImplementedException();
		}
	}
}
