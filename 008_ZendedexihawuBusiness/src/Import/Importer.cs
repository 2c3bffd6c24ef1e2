using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business.Import
{
	public class Importer
	{
		public Importer()
		{
		}

		public static string GetColumns(int secretTypeId)
		{
			throw new NotImplementedException();
		}

		public DataTable Parse(string text, int secretTypeId)
		{
			throw new NotImplementedException();
		}

		public bool HasErrors(DataTable importTable)
		{
			throw new NotImplementedException();
		}
	}
}
