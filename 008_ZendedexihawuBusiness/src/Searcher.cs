using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Searcher
	{
		public static ArrayList Search(string searchTerm, SearcherActive active, int folderId, int secretTypeId)
		{
			throw new NotImplementedException();
		}

		public static ArrayList SearchWebPasswordForUrl(string url)
		{
			throw new NotImplementedException();
		}
	}
}
