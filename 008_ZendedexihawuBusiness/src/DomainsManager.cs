using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class DomainsManager
	{
		public DomainViewState CurrentDomain { get; set; }

		public DomainViewState[] VisitedDomains { get; set; }

		public DomainsManager()
		{
		}

		public void VisitDomain(int domainId)
		{
			throw new NotImplementedException();
		}
	}
}
