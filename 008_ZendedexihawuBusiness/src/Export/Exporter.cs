using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using System.IO;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.Export
{
	public class Exporter
	{
		public Exporter()
		{
		}

		public static void CreateAudit(string notes)
		{
			throw new NotImplementedException();
		}

		public void Export(Task task, TextWriter output)
		{
			throw new NotImplementedException();
		}
	}
}
