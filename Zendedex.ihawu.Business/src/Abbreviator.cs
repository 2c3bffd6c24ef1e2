using System;

namespace Zendedex.ihawu.Business
{
	public class Abbreviator
	{
		/// <summary>The text cut to at most maxLength characters, ending in "..." when cut.</summary>
		public static string Abbreviate(string text, int maxLength)
		{
			return text.Length <= maxLength ? text : text.Substring(0, maxLength - 3) + "...";
		}
	}
}
