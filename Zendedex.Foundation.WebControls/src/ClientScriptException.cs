/*
 * An exception whose message adds the script URL and line, e.g. 'msg\nAt a.js : 12'.
 */
using System;

namespace Zendedex.Foundation.WebControls
{
	public class ClientScriptException : Exception
	{
    public ClientScriptException(string message, string url, string lineNumber) : 
			base(message + "\nAt " + url + " : " + lineNumber)
		{
		}
	
	}
}
