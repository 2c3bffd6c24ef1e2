using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class DomainViewState
	{
		public Domain Domain { get; set; }

		public bool ConnectedToDomain { get; set; }

		public string[] SynchronizedGroupNames { get; set; }

		public string[] AvailableGroupNames { get; set; }

		public string[] GroupsMovedToAvailable { get; set; }

		public string[] GroupsMovedToSynchronized { get; set; }

		public void MoveFromAvailableToSynchronized(string groupName)
		{
			throw new NotImplementedException();
		}

		public void MoveFromSynchronizedToAvailable(string groupName)
		{
			throw new NotImplementedException();
		}
	}
}
