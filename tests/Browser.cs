using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Zendedex.Tests
{
	/// <summary>
	/// A browser session on the running site: cookies, GET, and postbacks that send the page's form
	/// fields (__VIEWSTATE and the rest) with changed values and the clicked button.
	/// Fields and buttons are named by their control ID; the naming-container prefix is found.
	/// </summary>
	internal class Browser
	{
		public static readonly string SiteUrl = TestSettings.Get("TEST_SITE_URL", "http://127.0.0.1/");
		private readonly CookieContainer cookies = new CookieContainer();
		public string Html { get; private set; }
		public Uri Url { get; private set; }
		public HttpStatusCode Status { get; private set; }
		public string UserAgent { get; set; }
		public string Language { get; set; }

		static Browser()
		{
			ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
		}

		/// <summary>A browser signed in with the user name and password.</summary>
		public static Browser LoggedIn(string userName, string password)
		{
			Browser browser = new Browser().Get("login.aspx");
			browser.Post("LoginButton", "UserNameTextBox", userName, "PasswordTextBox", password);
			if (browser.Url.AbsolutePath.ToLower().Contains("login.aspx"))
				throw new InvalidOperationException("Login of " + userName + " failed: " + browser.Text);
			return browser;
		}

		public Cookie GetCookie(string name)
		{
			return cookies.GetCookies(new Uri(SiteUrl))[name];
		}

		/// <summary>Drops the browser-session cookies, as closing the browser does.</summary>
		public Browser Restart()
		{
			foreach (Cookie cookie in cookies.GetCookies(new Uri(SiteUrl)))
				if (cookie.Expires == DateTime.MinValue)
					cookie.Expired = true;
			return this;
		}

		public Browser Get(string path)
		{
			return Send(new Uri(new Uri(SiteUrl), path), null);
		}

		private Browser Send(Uri url, string form)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.CookieContainer = cookies;
			request.UserAgent = UserAgent ?? "Mozilla/5.0 (X11; Linux x86_64) Zendedex.Tests";
			if (Language != null)
				request.Headers[HttpRequestHeader.AcceptLanguage] = Language;
			if (form != null)
			{
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				byte[] body = Encoding.UTF8.GetBytes(form);
				using (Stream stream = request.GetRequestStream())
					stream.Write(body, 0, body.Length);
			}
			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException ex) when (ex.Response != null)
			{
				response = (HttpWebResponse)ex.Response;
			}
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Html = reader.ReadToEnd();
				Url = response.ResponseUri;
				Status = response.StatusCode;
			}
			return this;
		}

		/// <summary>The form's fields as the browser would send them (checked boxes only, no buttons).</summary>
		public Dictionary<string, string> Fields()
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (Match input in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
			{
				string tag = input.Value;
				string type = Attribute(tag, "type") ?? "text";
				string name = Attribute(tag, "name");
				if (name == null || type == "submit" || type == "button" || type == "image")
					continue;
				if ((type == "checkbox" || type == "radio") && !tag.Contains("checked"))
					continue;
				fields[name] = Attribute(tag, "value") ?? (type == "checkbox" ? "on" : "");
			}
			foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
			{
				Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected=\"selected\"[^>]*value=\"([^\"]*)\"");
				if (!option.Success)
					option = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
				if (option.Success)
					fields[HttpUtility.HtmlDecode(select.Groups[1].Value)] = HttpUtility.HtmlDecode(option.Groups[1].Value);
			}
			foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
				fields[HttpUtility.HtmlDecode(area.Groups[1].Value)] = HttpUtility.HtmlDecode(area.Groups[2].Value);
			return fields;
		}

		private static string Attribute(string tag, string name)
		{
			Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
			return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
		}

		/// <summary>The full name of the field (or __doPostBack target) whose control ID is id.</summary>
		public string FieldName(string id)
		{
			foreach (Match name in Regex.Matches(Html, "(?:name=\"|__doPostBack\\(&#39;)([^\"&]+)"))
			{
				string value = HttpUtility.HtmlDecode(name.Groups[1].Value);
				if (value == id || value.EndsWith("$" + id))
					return value;
			}
			throw new InvalidOperationException("No field " + id + " on " + Url + ": " + Text);
		}

		/// <summary>Posts the form back: button is the clicked button's ID (or null), then pairs of field ID and value;
		/// a null value leaves a check box unticked.</summary>
		public Browser Post(string button, params string[] idsAndValues)
		{
			Dictionary<string, string> fields = Fields();
			for (int i = 0; i < idsAndValues.Length; i += 2)
			{
				string name = FieldName(idsAndValues[i]);
				if (idsAndValues[i + 1] == null)
					fields.Remove(name);
				else
					fields[name] = idsAndValues[i + 1];
			}
			if (button != null)
			{
				string name = FieldName(button);
				fields[name] = "x";
				if (Html.Contains("type=\"image\" name=\"" + name + "\""))
					fields[name + ".x"] = fields[name + ".y"] = "1";
			}
			return PostFields(fields);
		}

		/// <summary>Points the page's form at another address, as an edited form would.</summary>
		public Browser WithAction(string path)
		{
			Html = Regex.Replace(Html, "(<form[^>]*action=\")[^\"]*", "${1}" + path);
			return this;
		}

		/// <summary>A postback raised by a control's script (__doPostBack), e.g. a link button or an auto-postback box.</summary>
		public Browser PostBackEvent(string targetId, string argument, params string[] idsAndValues)
		{
			Dictionary<string, string> fields = Fields();
			for (int i = 0; i < idsAndValues.Length; i += 2)
				fields[FieldName(idsAndValues[i])] = idsAndValues[i + 1];
			fields["__EVENTTARGET"] = FieldName(targetId);
			fields["__EVENTARGUMENT"] = argument;
			return PostFields(fields);
		}

		private Browser PostFields(Dictionary<string, string> fields)
		{
			StringBuilder form = new StringBuilder();
			foreach (KeyValuePair<string, string> field in fields)
				form.Append(form.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value));
			Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
			return Send(new Uri(Url, HttpUtility.HtmlDecode(action.Groups[1].Value)), form.ToString());
		}

		/// <summary>The page's text without tags, scripts and extra white space.</summary>
		public string Text
		{
			get
			{
				string text = Regex.Replace(Html, "<script.*?</script>", "", RegexOptions.Singleline);
				text = Regex.Replace(text, "<[^>]+>", " ");
				return Regex.Replace(HttpUtility.HtmlDecode(text), "\\s+", " ");
			}
		}
	}
}
