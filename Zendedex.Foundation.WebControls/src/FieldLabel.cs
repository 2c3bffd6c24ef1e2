using System;
using System.IO;
using System.Net;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.Foundation.WebControls;

namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// 
	/// </summary>
	[ToolboxData("<{0}:FieldLabel runat=server></{0}:FieldLabel>")]
	[DefaultProperty("Text")]
	public class FieldLabel : Label
	{
		private static string _helpUrl = "";
		private static string _helpUrlAdditionalQueryString = "";
		private static string _helpUrlQueryStringKeyWord = "";
		private static string _helpNotAvailableText = "";

		// make this static so that cache persists across all instances
		private static Hashtable _helpCache = Hashtable.Synchronized(new Hashtable());

		#region Constructors

		/// <summary>
		/// 
		/// </summary>
		public FieldLabel()
		{
			this.CssClass = "FieldLabel";
		}
		#endregion Constructors


		#region Properties

		public static string HelpUrl
		{
			get {return _helpUrl;}
			set {_helpUrl = value;}
		}
		public static string HelpNotAvailableText
		{
			get {return _helpNotAvailableText;}
			set {_helpNotAvailableText = value;}
		}
		public static string HelpUrlAdditionalQueryString
		{
			get {return _helpUrlAdditionalQueryString;}
			set {_helpUrlAdditionalQueryString = value;}
		}
		public static string HelpUrlQueryStringKeyWord
		{
			get {return _helpUrlQueryStringKeyWord;}
			set {_helpUrlQueryStringKeyWord = value;}
		}

		#endregion Properties

		protected override void Render(HtmlTextWriter writer)
		{
			// add an attribute to make it easier to get key names for help in a separate script
			this.Attributes.Add("key", this.GetHelpKey());

			bool isHelpAvailable = this.IsHelpAvailable();
			if (isHelpAvailable)
			{
				//beginning of tag with ref for underline we styled this specifically in the style
				writer.Write("<a target=\"_blank\" tabindex=\"-1\" href=\"");
				writer.Write(this.GetHelpLink());
				writer.Write("\">");
			}

			//render the control
			base.Render (writer);

			//end of the anchor tag
			if (isHelpAvailable)
				writer.Write("</a>");
		}

		public static void ClearHelpAvailabilityCache()
		{
			_helpCache.Clear();
		}

		private bool IsHelpAvailable()
		{
			// first see if the url for the link exists
			string key = this.GetHelpLink();
			if (FieldLabel._helpUrl != null &&
				FieldLabel._helpUrl.Length > 0 &&
				FieldLabel._helpNotAvailableText != null &&
				FieldLabel._helpNotAvailableText.Length > 0)
			{
				if (_helpCache.Contains(key))
				{
					return (bool)_helpCache[key];
				}

				string helpResults;

				try
				{
					// URL link is available so let's get the link
					helpResults = GetUrl(this.GetHelpLink());
				} 
				catch (Exception)
				{
					return false;
				}

				bool foundBookmarkLink = (helpResults.IndexOf(FieldLabel._helpNotAvailableText) == -1);
				_helpCache[key] = foundBookmarkLink;
				return foundBookmarkLink;
			}
			else
				//no way to determine the link so simply return it
				return false;
		}

		// build the help link based on the control attributes
		private string GetHelpLink()
		{
			return	FieldLabel._helpUrl +
				"?" +
				FieldLabel._helpUrlQueryStringKeyWord +
				"=" +
				this.GetHelpKey() +
				FieldLabel._helpUrlAdditionalQueryString;
		}

		private string GetHelpKey()
		{
			return	this.GetPageName() + "_" + this.GetLabelName();
		}

		private string GetPageName()
		{
			string key = this.Page.ToString();
			int i = key.LastIndexOf(".");
			key = key.Substring(i + 1);
			key = key.Replace("_aspx", "");
			return key;
		}

		private string GetLabelName()
		{
			string key = this.ID == null ? "" : this.ID;
			key = key.Replace("DisplayLabel", "");
			key = key.Replace("Label", "");
			return key;
		}

		private string GetUrl(string url)
		{
			// Used to build entire input
			WebResponse webResponse = null;
			StreamReader streamReader = null;
		
			try
			{
				// create the request to the passed in url... 
				// this could throw several errors if the url doesn't exist
				// but we catch those in the functions that call this one
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
				// get the response
				webResponse = webRequest.GetResponse();
				//create a stream for the response
				Stream	stream = webResponse.GetResponseStream();
				//create a reader fo the stream so we can read each line
				streamReader = new StreamReader(stream);
				//just read to the end
				return streamReader.ReadToEnd();
			
			} 
			finally 
			{
				//cleanup!
				if (streamReader != null)
					streamReader.Close();
				if (webResponse != null)
					webResponse.Close();
			}
		}
	}
}
