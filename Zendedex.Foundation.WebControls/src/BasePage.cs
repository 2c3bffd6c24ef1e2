/*
 * Wraps every page in a hand-written HTML shell: a doctype, a head with title, shortcut icon,
 * style sheets, script files and named script blocks, then the page's own control output inside a
 * body tag. In printer-friendly mode it hides this library's buttons, renders into a buffer and
 * strips simple links before writing. During init it registers a script that reports browser
 * script errors back to the same page, where a request carrying them becomes a
 * ClientScriptException. View state can be kept on disk in GUID-keyed files that a hidden form
 * field links back to, with static, application-wide settings for the folder, expiry and a
 * background sweep.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.Web.Security;
using System.Threading;

namespace Zendedex.Foundation.WebControls
{
	public class BasePage : Page
	{
		
		private string _title = "";
		private string _shortCutIcon = "";
		private StringHash _styleSheets = new StringHash();
		private StringHash _clientScripts = new StringHash();
		private StringHash _clientScriptBlocks = new StringHash();
		private bool _printerFriendly = false;

		/// <summary>
		/// Form field that carries the GUID between SavePageStateToPersistenceMedium and
		/// LoadPageStateFromPersistenceMedium.
		/// </summary>
		private static string _viewStateHiddenFieldName = "__VIEWSTATE_ID";
		private static TimeSpan _viewStateExpiry;
		private static int _viewStateExpiryInterval;
		private static string _viewStateFilePath;
		private static bool _viewStateUseFileSystem;

		public virtual string Title
		{
			set {_title = value;}
			get {return _title;}
		}

		public virtual string ShortCutIcon
		{
			set {_shortCutIcon = value;}
			get {return _shortCutIcon;}
		}

		public virtual StringHash StyleSheets
		{
			get {return _styleSheets;}
		}

		public virtual StringHash ClientScripts
		{
			get {return _clientScripts;}
		}

		public virtual StringHash ClientScriptBlocks
		{
			get {return _clientScriptBlocks;}
		}

		public virtual bool PrinterFriendly
		{
			get {return _printerFriendly;}
			set {_printerFriendly = value;}
		}

		// Descendents can do any override their own 
		// initialization 
		protected virtual void Customize()
		{
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);

				// The image source is only a query string, so the browser requests the current
				// page again with the error details, which CheckForClientSideExceptions picks up;
				// returning true suppresses the browser's own error handling.
				ClientScriptBlocks["onerror"] = 
					@"window.onerror = window_onerror;
function window_onerror(message,url,lineNumber) {
	var queryString = '?onerror_message=' + escape(message) + '&onerror_url=' + escape(url) + '&onerror_lineNumber=' + lineNumber;
	var onerrorImage = new Image();
	onerrorImage.src = queryString;
	return true;
}";

				// Runs before Customize, so a reporting request fails before any subclass setup.
				CheckForClientSideExceptions();

			Customize ();
		}

		private void CheckForClientSideExceptions()
		{
			// Only onerror_message decides; url and lineNumber are passed on even when null.
			if( Request.QueryString["onerror_message"]!=null)
			{
				string message = Request.QueryString["onerror_message"];
				string url = Request.QueryString["onerror_url"];
				string lineNumber = Request.QueryString["onerror_lineNumber"];

				throw new ClientScriptException(message,url,lineNumber);
			}
		}

		private string GetViewStateFileName(string identifier)
		{
			// The SHA-1 hex of the GUID names the file, e.g. ViewStateFilePath\BasePage_<40 hex
			// chars>.vs; the .vs extension is what the monitor sweeps.
			string identifierHash = FormsAuthentication.HashPasswordForStoringInConfigFile(identifier,"sha1");
			return Path.Combine(BasePage.ViewStateFilePath,"BasePage_" + identifierHash)+".vs";
		}

		public static TimeSpan ViewStateExpiry
		{
			set {_viewStateExpiry = value;}
			get {return _viewStateExpiry;}
		}

		/// <summary>
		/// Passed straight to Thread.Sleep, so it is the pause in milliseconds between sweeps.
		/// </summary>
		public static int ViewStateExpiryInterval
		{
			set {_viewStateExpiryInterval = value;}
			get {return _viewStateExpiryInterval;}
		}

		public static string ViewStateFilePath
		{
			set {_viewStateFilePath = value;}
			get {return _viewStateFilePath;}
		}

		public static bool ViewStateUseFileSystem
		{
			set {_viewStateUseFileSystem = value;}
			get {return _viewStateUseFileSystem;}
		}

		class ViewStateMonitor
		{
			/// <summary>
			/// Created once, when the nested type is first used, so only one cleanup thread is
			/// started.
			/// </summary>
			static ViewStateMonitor _monitor = new ViewStateMonitor();
			private ViewStateMonitor()
			{
				Thread thread = new Thread(new ThreadStart(ClearFiles));
				thread.Name = "ViewStateMonitor";
				// A background thread does not keep the process alive.
				thread.IsBackground = true;
				thread.Start();
			}

				
			void ClearFiles()
			{
				while(true)
				{
					string[] files = Directory.GetFiles(_viewStateFilePath,"*.vs");
					foreach(string file in files)
					{
						DateTime lastAccess = File.GetLastAccessTime(file);
						lastAccess = lastAccess.Add(BasePage._viewStateExpiry);
						// A file is deleted once its last access time plus the expiry is in the
						// past; with a 20-minute expiry, a file last read at 10:00 goes on the
						// first sweep after 10:20.
						if(lastAccess.CompareTo(DateTime.Now)<0)
							File.Delete(file);
					}
					Thread.Sleep(_viewStateExpiryInterval);
				}
			}

			public static void StartMonitoring()
			{
				// Reading the monitor runs its constructor once, which starts the cleanup thread.
				GC.KeepAlive(_monitor);
			}
			
		}

		protected override void SavePageStateToPersistenceMedium(object viewState)
		{
			if(_viewStateUseFileSystem)
			{
				// Get a unique identifier
				string identifier = Guid.NewGuid().ToString();

				// Render the viewstate to it
				string fileName = GetViewStateFileName(identifier);
				LosFormatter los = new LosFormatter();
				StringWriter sw = new StringWriter();
				los.Serialize(sw,viewState);
				
				using (StreamWriter sr = File.CreateText(fileName)) 
				{
					sr.Write(sw.ToString());
				}

				// Save the associated identifier
				this.Page.RegisterHiddenField(_viewStateHiddenFieldName,identifier);
			}
			else
				base.SavePageStateToPersistenceMedium (viewState);
		}


		protected override object LoadPageStateFromPersistenceMedium()
		{
			if(_viewStateUseFileSystem)
			{
				// Get the identifier from the form
				string identifier = Request.Form[_viewStateHiddenFieldName];

				// Load the viewstate from it
				string fileName = GetViewStateFileName(identifier);

				// Read the file we made with the string
				if(!File.Exists(fileName))
					throw new Exception("ViewState for identifier \"" + identifier + "\" is missing.");
				LosFormatter los = new LosFormatter();
				string viewState;
				using (StreamReader sr = File.OpenText(fileName))
				{
					viewState = sr.ReadToEnd();
					sr.Close();
				}
				return los.Deserialize(viewState);
			}
			else
				return base.LoadPageStateFromPersistenceMedium ();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Both paths go through RenderAll; the printer path only changes what reaches the
			// writer.
			if(_printerFriendly)
				RenderPrinterFriendly(writer);
			else
				RenderAll(writer);
		}

		private void RenderPrinterFriendly(HtmlTextWriter writer)
		{

			// Fix things on controls
			MakeThePagePrinterFriendly();

			// Intercept the control HTML
			StringWriter sw = new StringWriter();
			HtmlTextWriter htmlWriter = new HtmlTextWriter(sw);
			RenderAll(htmlWriter);
			string html = sw.ToString();
			string changedHtml = RemoveHyperLinks(html);

			// Write under our control
			writer.Write(changedHtml);
		}

		private void RenderAll(HtmlTextWriter writer)
		{
			RenderTop(writer);
			RenderMiddle(writer);
			RenderBottom(writer);
		}

		private void MakeThePagePrinterFriendly()
		{
			MakeControlsPrinterFriendly(Controls);
		}

		private string RemoveHyperLinks(string html)
		{
			// First the anchor tags
			string regexPattern = 
				@"
					<a[^>]*>\s*([^<]*)\s*</a>
				";
			Regex regex = new Regex(regexPattern,RegexOptions.IgnorePatternWhitespace|RegexOptions.IgnoreCase|RegexOptions.Multiline);
			return regex.Replace(html,"$1");
		}

		private void MakeControlsPrinterFriendly(ControlCollection controls)
		{
			// Loop through the controls and hide any buttons
			int count = controls.Count;
			for(int i=0;i<count;i++)
			{
				Control control = controls[i];
				// Button here resolves to this namespace's Button, so plain ASP.NET buttons stay
				// visible.
				if(control is Button)
				{
					control.Visible = false;
				}

				// Recurse
				if(control.Controls.Count>0)
					MakeControlsPrinterFriendly(control.Controls);
			}
		}


		public static void RenderNoCachingHeaders()
		{
			RenderNoCachingHeaders(true);
		}

		public static void RenderNoCachingHeaders(bool includePragmaSetting)
		{
			if(HttpContext.Current!=null)
			{
				HttpResponse response = HttpContext.Current.Response;
				// Minutes: 1440 is a day, so this dates the response a day and a minute in the
				// past.
				response.Expires = -1441;
				if(includePragmaSetting)
					response.AddHeader("pragma","no-cache");
				// With no current HttpContext nothing is set.
				response.CacheControl = "Private";
			}
		}

		protected virtual void RenderTop(HtmlTextWriter writer)
		{
			// Runs on every render, including the buffered printer-friendly one, since headers go
			// to the current response.
			RenderNoCachingHeaders();

			// Doctype brings things into a standards mode
			writer.Write("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">\n");
			writer.Write("<html>\n<head>\n<title>");
			writer.Write(Title);
			writer.Write("</title>\n");

			// Shortcut icon
			if(ShortCutIcon!=null && ShortCutIcon.Length>0)
			{
				writer.Write("<link rel=\"SHORTCUT ICON\" href=\"");
				writer.Write(ShortCutIcon);
				writer.Write("\"/>\n");
			}

			// The static style sheets
			foreach (System.Collections.DictionaryEntry style in _styleSheets) 
			{
				writer.Write("<link href=\"");
				writer.Write(style.Value.ToString());
				writer.Write("\" type=\"text/css\" rel=\"stylesheet\"/>\n");
			}

			// The static client scripts 
			foreach (System.Collections.DictionaryEntry script in _clientScripts) 
			{
				writer.Write("<script language=\"javascript\" src=\"");
				writer.Write(script.Value.ToString());
				writer.Write("\"></script>\n");
			}

			// Client scriptblocks registered within the page's codebehind
			foreach (System.Collections.DictionaryEntry scriptBlock in _clientScriptBlocks) 
			{
				writer.Write("<script language=\"javascript\">\n");
				writer.Write("// <!--\n");
				// The entry's key is written as a script comment line to label the block.
				writer.Write("// " + scriptBlock.Key.ToString() + "\n");
				writer.Write(scriptBlock.Value.ToString());
				writer.Write("\n// -->\n");
				writer.Write("\n</script>\n");
			}

			writer.Write("</head>\n");
			writer.Write("<body>");
		}

		protected virtual void RenderMiddle(HtmlTextWriter writer)
		{
			// Renders the page's own controls between the shell's opening and closing parts.
			base.Render(writer);
		}

		protected virtual void RenderBottom(HtmlTextWriter writer)
		{

			// Clean Up (the body tag)
			writer.Write("</body>\n");
			writer.Write("</html>");
		}
	}
}
