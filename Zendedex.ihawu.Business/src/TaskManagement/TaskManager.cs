using System;
using System.Collections;

namespace Zendedex.ihawu.Business.TaskManagement
{
	/// <summary>The tasks of the application, found again by their identifiers.</summary>
	public class TaskManager
	{
		private Hashtable _tasks = Hashtable.Synchronized(new Hashtable());

		public Task NewTask()
		{
			Task task = new Task();
			task.Identifier = Guid.NewGuid().ToString("N");
			_tasks[task.Identifier] = task;
			return task;
		}

		/// <summary>The task, or null.</summary>
		public Task Get(string identifier)
		{
			return identifier == null ? null : (Task)_tasks[identifier];
		}
	}
}
