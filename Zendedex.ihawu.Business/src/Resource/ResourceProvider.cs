using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace Zendedex.ihawu.Business.Resource
{
	/// <summary>
	/// Texts of the application: the built-in English texts (Resources.txt), or a customer's own file.
	/// A line "Key=Text" is a message; "page.aspx|ControlId.Property=Text" sets a control's text on a page.
	/// Help documents are the .htm files of the help folder beside the texts.
	/// </summary>
	public class ResourceProvider
	{
		private static Hashtable _builtIn;
		private Hashtable _messages;
		private ArrayList _pageResources;
		private string _helpFolder;

		public ResourceProvider()
		{
			if (_builtIn == null)
			{
				using (Stream stream = typeof(ResourceProvider).Assembly.GetManifestResourceStream("Zendedex.ihawu.Business.Resource.Resources.txt"))
					_builtIn = Parse(new StreamReader(stream).ReadToEnd());
			}
			_messages = (Hashtable)_builtIn["messages"];
			_pageResources = (ArrayList)_builtIn["pages"];
			if (HttpRuntime.AppDomainAppPath != null)
				_helpFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "help");
		}

		public ResourceProvider(CustomResourceLocator locator)
		{
			string path = locator.GetResourcePath();
			Hashtable parsed = Parse(File.ReadAllText(path));
			_messages = (Hashtable)parsed["messages"];
			_pageResources = (ArrayList)parsed["pages"];
			_helpFolder = Path.Combine(Path.GetDirectoryName(path), "help");
		}

		private static Hashtable Parse(string text)
		{
			Hashtable messages = new Hashtable(StringComparer.OrdinalIgnoreCase);
			ArrayList pages = new ArrayList();
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.Trim();
				int equals = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("#") || equals < 0)
					continue;
				string key = line.Substring(0, equals);
				string value = line.Substring(equals + 1).Replace("\\n", "\n");
				int bar = key.IndexOf('|');
				int dot = key.LastIndexOf('.');
				if (bar > 0 && dot > bar)
					pages.Add(new object[] { key.Substring(0, bar), new ResourceInfo(key.Substring(bar + 1, dot - bar - 1), key.Substring(dot + 1), value) });
				else
					messages[key] = value;
			}
			Hashtable parsed = new Hashtable();
			parsed["messages"] = messages;
			parsed["pages"] = pages;
			return parsed;
		}

		/// <summary>The text of a message key; the key itself when there is no text.</summary>
		public string GetMessage(string resourceId)
		{
			string message = (string)_messages[resourceId];
			return message != null ? message : resourceId;
		}

		public ResourceInfo[] GetResourcesForPage(string pagePath)
		{
			ArrayList resources = new ArrayList();
			foreach (object[] entry in _pageResources)
				if (string.Compare((string)entry[0], pagePath, true) == 0)
					resources.Add(entry[1]);
			return (ResourceInfo[])resources.ToArray(typeof(ResourceInfo));
		}

		/// <summary>Paths of the help documents, relative to the application root.</summary>
		public string[] GetHelpDocuments()
		{
			if (_helpFolder == null || !Directory.Exists(_helpFolder))
				return new string[0];
			string[] files = Directory.GetFiles(_helpFolder, "*.htm");
			Array.Sort(files);
			for (int i = 0; i < files.Length; i++)
				files[i] = "help/" + Path.GetFileName(files[i]);
			return files;
		}

		/// <summary>The title element of a help document.</summary>
		public string GetHelpDocumentTitle(string path)
		{
			string text = File.ReadAllText(Path.Combine(Path.GetDirectoryName(_helpFolder), path));
			Match title = Regex.Match(text, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return title.Success ? title.Groups[1].Value.Trim() : Path.GetFileNameWithoutExtension(path);
		}

		/// <summary>The languages the texts are written in.</summary>
		public CultureInfo[] GetInstalledCultures()
		{
			return new CultureInfo[] { new CultureInfo("en-US") };
		}
	}
}
