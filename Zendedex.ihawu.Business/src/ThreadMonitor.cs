using System;
using System.Collections;
using System.Threading;
using Zendedex.Foundation.Exceptions;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A background thread that runs a piece of work every interval while it is enabled, and keeps
	/// a log of the latest statuses (newest first).
	/// </summary>
	internal class ThreadMonitor
	{
		private const int MaximumStatuses = 100;
		private readonly string _name;
		private readonly Func<int> _intervalMinutes;
		private readonly Func<bool> _enabled;
		private readonly Action _work;
		private readonly ArrayList _statuses = new ArrayList();
		private readonly AutoResetEvent _wake = new AutoResetEvent(false);
		private Thread _thread;

		public ThreadMonitor(string name, Func<int> intervalMinutes, Func<bool> enabled, Action work)
		{
			_name = name;
			_intervalMinutes = intervalMinutes;
			_enabled = enabled;
			_work = work;
		}

		public void Start()
		{
			lock (this)
			{
				if (_thread != null)
					return;
				_thread = new Thread(Run);
				_thread.IsBackground = true;
				_thread.Name = _name;
				_thread.Start();
			}
		}

		/// <summary>Runs the next round now, with the configuration as it is now.</summary>
		public void Wake()
		{
			_wake.Set();
		}

		private void Run()
		{
			while (true)
			{
				int minutes = 1;
				try
				{
					minutes = Math.Max(1, _intervalMinutes());
				}
				catch (Exception ex)
				{
					ErrorLog.Write(ex);
				}
				_wake.WaitOne(TimeSpan.FromMinutes(minutes));
				try
				{
					if (_enabled())
						_work();
				}
				catch (Exception ex)
				{
					AddStatus(ex.Message);
					ErrorLog.Write(ex);
				}
			}
		}

		public void AddStatus(string message)
		{
			lock (_statuses)
			{
				_statuses.Insert(0, new ThreadMonitorStatus(DateTime.Now, message));
				if (_statuses.Count > MaximumStatuses)
					_statuses.RemoveAt(MaximumStatuses);
			}
		}

		public ThreadMonitorStatus[] GetStatuses()
		{
			lock (_statuses)
			{
				return (ThreadMonitorStatus[])_statuses.ToArray(typeof(ThreadMonitorStatus));
			}
		}
	}
}
