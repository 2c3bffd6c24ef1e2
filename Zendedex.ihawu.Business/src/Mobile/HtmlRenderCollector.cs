using System.IO;
using System.Web.UI;

namespace Zendedex.ihawu.Business.Mobile
{
	/// <summary>
	/// Collects what a page renders, so that it can be rewritten before it is sent.
	/// </summary>
	public class HtmlRenderCollector
	{
		private StringWriter _output = new StringWriter();
		private HtmlTextWriter _writer;

		public HtmlRenderCollector()
		{
			_writer = new HtmlTextWriter(_output);
		}

		public HtmlTextWriter GetHtmlTextWriter()
		{
			return _writer;
		}

		public string GetOutput()
		{
			_writer.Flush();
			return _output.ToString();
		}
	}
}
