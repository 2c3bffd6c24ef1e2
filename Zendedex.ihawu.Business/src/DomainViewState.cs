using System;
using System.Collections;
using System.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A domain on the synchronisation page: its directory groups split into synchronised and available
	/// ones, and the moves made between the two since the page was opened (kept in ViewState).
	/// </summary>
	[Serializable]
	public class DomainViewState
	{
		private ArrayList _synchronized = new ArrayList();
		private ArrayList _available = new ArrayList();
		private ArrayList _movedToAvailable = new ArrayList();
		private ArrayList _movedToSynchronized = new ArrayList();

		/// <summary>Reads the domain's synchronised groups and the other groups of its directory.</summary>
		public DomainViewState(Domain domain)
		{
			Domain = domain;
			foreach (DataRow row in Data.Query("SELECT GroupName FROM tbGroup WHERE DomainId = ? AND Synchronized = ? AND IsPersonal = ? ORDER BY GroupName",
				domain.DomainId, true, false).Rows)
				_synchronized.Add((string)row["GroupName"]);
			try
			{
				foreach (string name in domain.GetGroupNames())
					if (!_synchronized.Contains(name))
						_available.Add(name);
				ConnectedToDomain = true;
			}
			catch (DirectoryException)
			{
				ConnectedToDomain = false;
			}
		}

		public Domain Domain { get; private set; }

		public bool ConnectedToDomain { get; private set; }

		public string[] SynchronizedGroupNames
		{
			get { return (string[])_synchronized.ToArray(typeof(string)); }
		}

		public string[] AvailableGroupNames
		{
			get { return (string[])_available.ToArray(typeof(string)); }
		}

		public string[] GroupsMovedToAvailable
		{
			get { return (string[])_movedToAvailable.ToArray(typeof(string)); }
		}

		public string[] GroupsMovedToSynchronized
		{
			get { return (string[])_movedToSynchronized.ToArray(typeof(string)); }
		}

		public void MoveFromAvailableToSynchronized(string groupName)
		{
			Move(groupName, _available, _synchronized, _movedToAvailable, _movedToSynchronized);
		}

		public void MoveFromSynchronizedToAvailable(string groupName)
		{
			Move(groupName, _synchronized, _available, _movedToSynchronized, _movedToAvailable);
		}

		/// <summary>A move back cancels the earlier move, so only real changes are saved.</summary>
		private static void Move(string groupName, ArrayList from, ArrayList to, ArrayList movedFrom, ArrayList movedTo)
		{
			from.Remove(groupName);
			to.Add(groupName);
			if (movedFrom.Contains(groupName))
				movedFrom.Remove(groupName);
			else
				movedTo.Add(groupName);
		}
	}
}
