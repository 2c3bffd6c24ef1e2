using System;
using System.Globalization;
using System.Threading;

namespace Zendedex.ihawu.Business.WebEnvironment
{
	/// <summary>
	/// The part of a web request's context that work started from it keeps on its own thread: the
	/// culture the request runs in (the user's language).
	/// </summary>
	public class ThreadContext
	{
		public static object GetWebContext()
		{
			return Thread.CurrentThread.CurrentCulture;
		}

		/// <summary>Gives a thread not started yet the context of GetWebContext.</summary>
		public static void SetWebContext(Thread thread, object webContext)
		{
			thread.CurrentCulture = thread.CurrentUICulture = (CultureInfo)webContext;
		}
	}
}
