namespace Zendedex.ihawu.Web.usercontrols
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zendedex.ihawu.Business;

	/// <summary>
	///		Summary description for UpdateAvailable.
	/// </summary>
	public class UpdateAvailable : System.Web.UI.UserControl
	{
		protected global::Zendedex.Foundation.WebControls.HyperLink UpdateAvailableHyperLink;
	
		/// <summary>
		/// Static fields are shared by every request in the application domain, so one fetch serves
		/// all users.
		/// </summary>
		private static string _getLatestVersionCached = null;
		private static DateTime _getLatestVersionCachedDate = DateTime.MinValue;
		private Zendedex.ihawu.Business.Resource.ResourceProvider resourceProvider = new Zendedex.ihawu.Business.Resource.ResourceProvider();

		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			CheckForAvailableUpdates();
		}

		/// <summary>
		/// Gets the latest version, cached for one day
		/// </summary>
		/// <returns>the latest version text</returns>
		private static string GetLatestVersion()
		{
			if (_getLatestVersionCached != null)
			{
				// The cached text is reused only while it is less than a day old, e.g. fetched at
				// 09:00 it is reused until 09:00 the next day.
				if (_getLatestVersionCachedDate.CompareTo(DateTime.Now.AddDays(-1)) > 0)
				{
					return _getLatestVersionCached;
				}
			}

			try
			{
				// On failure the method returns null without updating the date, so the next call
				// tries again.
				_getLatestVersionCached = Upgrader.GetLatestVersion();
			}
			catch
			{
				//do no report exceptions for checking for software updates
				return null;
			}
			_getLatestVersionCachedDate = DateTime.Now;

			return _getLatestVersionCached;
		}

		/// <summary>
		/// This cache is kept apart from the version text cache, so the two can expire at different
		/// times.
		/// </summary>
		private static bool _isUpdateAvailableCache = false;
		private static DateTime _isUpdateAvailableCacheDate = DateTime.MinValue;

		/// <summary>
		/// IsUpdateAvailable
		/// </summary>
		/// <returns>boolen if new version available</returns>
		private static bool IsUpdateAvailable()
		{
			//do not update login, i.e. public pages
			if (PageBase.IsPage("/login.aspx","/signup.aspx") || PageBase.IsLogoutPage())
			{
				// Public pages never trigger the remote check.
				return false;
			}

			if (!Configuration.Instance.AllowSoftwareUpdateChecks || ProvisioningManager.IsProvisioningEnabled())
			{
				return false;
			}

			// MinValue marks "never checked", so the first call always asks the upgrader.
			if (_isUpdateAvailableCacheDate.CompareTo(DateTime.MinValue) != 0)
			{
				if (_isUpdateAvailableCacheDate.CompareTo(DateTime.Now.AddDays(-1)) > 0)
				{
					return _isUpdateAvailableCache;
				}
			}
			bool isNewerInstallerAvailable = false;
			try
			{
				// A failed check is cached as false for a full day, the same as a real negative
				// result.
				isNewerInstallerAvailable = Upgrader.IsUpgradeAvailable();
			}
			catch
			{
				//do no report exceptions for checking for software updates
			}
			_isUpdateAvailableCache = isNewerInstallerAvailable;
			_isUpdateAvailableCacheDate = DateTime.Now;
			return _isUpdateAvailableCache;
		}

		/// <summary>
		/// Checks if new version of software available
		/// </summary>
		private void CheckForAvailableUpdates()
		{
			if (Global.IsInstalled())
			{
				bool isNewerInstallerAvailable = IsUpdateAvailable();
				// The link is hidden on the installer page itself, which is where it points.
				if (isNewerInstallerAvailable && Request.Url.AbsoluteUri.ToLower().IndexOf("installer.aspx") == -1)
				{
					string latestVersion = GetLatestVersion();
					// A null version means the lookup failed, so no link is shown.
					if (latestVersion != null)
					{
						// This repeats a check IsUpdateAvailable already makes, but that result
						// may come from a cache older than the current provisioning setting.
						if (!ProvisioningManager.IsProvisioningEnabled())
						{
							string updateAvailableText = this.resourceProvider.GetMessage("UpdateAvailable");
							UpdateAvailableHyperLink.Text = string.Format("{0} ({1})", updateAvailableText, latestVersion);
							UpdateAvailableHyperLink.Visible = true;
							UpdateAvailableHyperLink.NavigateUrl = ResolveUrl("~/Installer.aspx");
						}
					}
				}
			}
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
