using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using System.IO;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.BulkOperation
{
	public class BulkOperatorShareAddRunner
	{
		public Task Task { get; set; }

		public DataTable BulkOperationTable { get; set; }

		public int[] SecretIds { get; set; }

		public BulkOperatorShareAddRunner()
		{
		}

		public void RunShareAdd()
		{
			throw new NotImplementedException();
		}
	}
}
