/*
 * Turns the request's last server error into a log entry and a short HTML page carrying the
 * innermost exception's message. An HttpException keeps its own status code, and any other error
 * gets 500.
 */
using System;
using System.Web;
using Zendedex.Foundation.Exceptions;

namespace Zendedex.Foundation
{
	/// <summary>
	/// Application-wide error handling: logs the last server error and shows a plain error page.
	/// </summary>
	public class ExceptionManager
	{
		private ExceptionManager()
		{
		}

		public static void HandleApplicationErrorEvent()
		{
			HttpContext context = HttpContext.Current;
			Exception exception = context.Server.GetLastError();
			if (exception == null)
				return;
			Exception baseException = exception.GetBaseException();
			ErrorLog.Write(exception);

			HttpException httpException = exception as HttpException;
			int statusCode = httpException != null ? httpException.GetHttpCode() : 500;
			// The error is cleared and the response emptied so ASP.NET sends this page instead of
			// its own, and CompleteRequest then skips the rest of the pipeline.
			context.Server.ClearError();
			context.Response.Clear();
			context.Response.StatusCode = statusCode;
			context.Response.Write("<html><body><font face=\"tahoma, verdana\" size=\"2\"><b>An error has occurred.</b><br/><br/>" +
				HttpUtility.HtmlEncode(baseException.Message) + "</font></body></html>");
			context.ApplicationInstance.CompleteRequest();
		}
	}
}
