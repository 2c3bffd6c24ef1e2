using System;
using System.IO;
using System.Web;

namespace Zendedex.Foundation.Exceptions
{
	/// <summary>
	/// Appends errors to App_Data/errors.log under the application root.
	/// </summary>
	public class ErrorLog
	{
		private static readonly object _lock = new object();

		private ErrorLog()
		{
		}

		public static void Write(Exception exception)
		{
			try
			{
				string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
				Directory.CreateDirectory(folder);
				string url = HttpContext.Current != null ? HttpContext.Current.Request.RawUrl : "";
				lock (_lock)
				{
					File.AppendAllText(Path.Combine(folder, "errors.log"), DateTime.Now.ToString("s") + " " + url + Environment.NewLine + exception + Environment.NewLine);
				}
			}
			catch (Exception)
			{
				// logging must never hide the original error
			}
		}
	}
}
