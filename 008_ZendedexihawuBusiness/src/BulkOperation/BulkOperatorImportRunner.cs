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
	public class BulkOperatorImportRunner
	{
		public Task Task { get; set; }

		public DataTable BulkOperationTable { get; set; }

		public int SecretType { get; set; }

		public BulkOperatorImportRunner()
		{
		}

		public void RunImport()
		{
			throw new NotImplementedException();
		}
	}
}
