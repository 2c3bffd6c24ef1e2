using System;
using System.Collections;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The domains visited on the synchronisation page, each read once, and the one shown now.
	/// </summary>
	[Serializable]
	public class DomainsManager
	{
		private ArrayList _visited = new ArrayList();

		public DomainsManager()
		{
		}

		public DomainViewState CurrentDomain { get; private set; }

		public DomainViewState[] VisitedDomains
		{
			get { return (DomainViewState[])_visited.ToArray(typeof(DomainViewState)); }
		}

		public void VisitDomain(int domainId)
		{
			foreach (DomainViewState domain in _visited)
				if (domain.Domain.DomainId == domainId)
				{
					CurrentDomain = domain;
					return;
				}
			CurrentDomain = new DomainViewState(Domain.Load(domainId));
			_visited.Add(CurrentDomain);
		}
	}
}
