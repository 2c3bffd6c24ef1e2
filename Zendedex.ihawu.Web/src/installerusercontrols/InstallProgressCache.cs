/*
 * Exposes ViewState entries as typed properties, each keyed by its property's name, and the
 * impersonation password as a session entry. Render writes nothing, so the Label only holds state
 * that travels with the page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.ihawu.Web.installerusercontrols
{
	/// <summary>
	/// Keeps the installer wizard's progress in the page's ViewState, and the impersonation password in
	/// the session, off the browser; renders nothing.
	/// </summary>
	public class InstallProgressCache : Label
	{
		/// <summary>
		/// A key that was never set gives false, rather than failing when a null is unboxed to
		/// bool.
		/// </summary>
		private bool GetFlag(string key)
		{
			return ViewState[key] != null && (bool)ViewState[key];
		}

		public bool Updating { get { return GetFlag("Updating"); } set { ViewState["Updating"] = value; } }
		public bool ImpersonationRequired { get { return GetFlag("ImpersonationRequired"); } set { ViewState["ImpersonationRequired"] = value; } }
		public bool DownloadedUpdates { get { return GetFlag("DownloadedUpdates"); } set { ViewState["DownloadedUpdates"] = value; } }
		public bool UpgradedApplication { get { return GetFlag("UpgradedApplication"); } set { ViewState["UpgradedApplication"] = value; } }
		public bool UpgradedDatabase { get { return GetFlag("UpgradedDatabase"); } set { ViewState["UpgradedDatabase"] = value; } }
		public string ImpersonationUserName { get { return (string)ViewState["ImpersonationUserName"]; } set { ViewState["ImpersonationUserName"] = value; } }
		/// <summary>
		/// This is read through Page.Session, so it needs session state and is shared by every page
		/// in the same session.
		/// </summary>
		public string ImpersonationPassword { get { return (string)Page.Session["ImpersonationPassword"]; } set { Page.Session["ImpersonationPassword"] = value; } }
		public string RuntimeUsername { get { return (string)ViewState["RuntimeUsername"]; } set { ViewState["RuntimeUsername"] = value; } }

		protected override void Render(HtmlTextWriter writer)
		{
		}
	}
}
