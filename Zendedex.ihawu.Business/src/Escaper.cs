using System;

namespace Zendedex.ihawu.Business
{
	public class Escaper
	{
		/// <summary>The text for a quoted JavaScript string: backslashes and quotes escaped (line breaks are left).</summary>
		public static string EscapeForJavaScriptUse(string text)
		{
			return text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"");
		}
	}
}
