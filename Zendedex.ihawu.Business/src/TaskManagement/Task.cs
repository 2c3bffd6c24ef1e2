using System;
using System.Collections;
using Zendedex.Foundation.Exceptions;

namespace Zendedex.ihawu.Business.TaskManagement
{
	/// <summary>Background work the progress page follows: how far it got and the errors of its items.</summary>
	public class Task
	{
		private ArrayList _errors = ArrayList.Synchronized(new ArrayList());
		private volatile bool _complete;

		public string Identifier { get; set; }

		public int TotalItems { get; set; }

		public double PercentageComplete { get; set; }

		public bool IsComplete()
		{
			return _complete;
		}

		public string[] GetErrors()
		{
			return (string[])_errors.ToArray(typeof(string));
		}

		/// <summary>Runs the step for each item in turn, counting the percentage; an item that fails
		/// leaves its message among the errors (unexpected ones in the error log too) and the rest go on.</summary>
		internal void Run(int[] items, Action<int> step)
		{
			TotalItems = items.Length;
			try
			{
				for (int i = 0; i < items.Length; i++)
				{
					try
					{
						step(items[i]);
					}
					catch (Exception ex)
					{
						_errors.Add(ex.Message);
						if (!(ex is UnauthorizedAccessException))
							ErrorLog.Write(ex);
					}
					PercentageComplete = 100.0 * (i + 1) / items.Length;
				}
			}
			finally
			{
				PercentageComplete = 100;
				_complete = true;
			}
		}
	}
}
