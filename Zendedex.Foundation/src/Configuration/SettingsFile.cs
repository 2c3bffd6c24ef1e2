using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Xml;

namespace Zendedex.Foundation.Configuration
{
	/// <summary>
	/// A settings file beside web.config: &lt;settings&gt;&lt;add key="..." value="..."/&gt;&lt;/settings&gt;.
	/// </summary>
	public class SettingsFile
	{
		private SettingsFile()
		{
		}

		/// <summary>Full path of a file in the application root (the test or tool directory outside a web site).</summary>
		public static string GetPath(string fileName)
		{
			string root = HttpRuntime.AppDomainAppPath;
			if (root == null)
				root = System.AppDomain.CurrentDomain.BaseDirectory;
			return Path.Combine(root, fileName);
		}

		/// <summary>The settings in the file, or null when there is no file.</summary>
		public static NameValueCollection Load(string path)
		{
			if (!File.Exists(path))
				return null;
			XmlDocument document = new XmlDocument();
			document.Load(path);
			NameValueCollection settings = new NameValueCollection();
			foreach (XmlElement add in document.DocumentElement.SelectNodes("add"))
				settings[add.GetAttribute("key")] = add.GetAttribute("value");
			return settings;
		}

		public static void Save(string path, NameValueCollection settings)
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("settings");
			document.AppendChild(root);
			foreach (string key in settings.AllKeys)
			{
				XmlElement add = document.CreateElement("add");
				add.SetAttribute("key", key);
				add.SetAttribute("value", settings[key]);
				root.AppendChild(add);
			}
			document.Save(path);
		}
	}
}
