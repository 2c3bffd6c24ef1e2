/*
 * Loads an organisation's settings row into a Configuration through Data.LoadOne and keeps one
 * object per organisation for the current request. Repeated reads of Instance therefore return the
 * same object, so changes made to it reach Update. Before installation, an unsaved default object
 * is handed out instead. Update writes only the Columns list, keyed by the row's Id.
 */
using System;
using Zendedex.Foundation;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The settings of an organisation (one row of tbConfiguration). Instance is the current user's
	/// organisation's, kept for the request so that pages can change it and then call Update().
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// These are the columns Update writes, so a new setting needs its name here as well as a
		/// property, or its changes are not saved.
		/// </summary>
		private static readonly string[] Columns = {
			"AllowRememberMe", "AllowRememberMeMinutes", "AllowAutoComplete", "AllowLogoutTimeout", "TimeoutInMinutes",
			"MaxLoginFailures", "SmtpServer", "FromEmailAddress", "AllowSoftwareUpdateChecks", "AllowToolbarWebService",
			"ForceHttps", "ForcePasswordMasking", "RequireSymbols", "RequireLowercase", "RequireUppercase", "RequireNumbers",
			"MinLength", "EnablePasswordChanging", "EnableActiveDirectoryIntegration", "AuthenticateAgainstActiveDirectory",
			"AllowActiveDirectorySynchronization", "ActiveDirectorySynchronizationInterval" };

		public int Id { get; private set; }
		/// <summary>
		/// Write-only so that Data.Fill, which matches column names to properties with any setter,
		/// stores the ConfigurationId column in Id.
		/// </summary>
		private int ConfigurationId { set { Id = value; } }
		public int OrganizationId { get; private set; }
		public bool AllowRememberMe { get; set; }
		public int AllowRememberMeMinutes { get; set; }
		public bool AllowAutoComplete { get; set; }
		public bool AllowLogoutTimeout { get; set; }
		public int TimeoutInMinutes { get; set; }
		public int MaxLoginFailures { get; set; }
		public string SmtpServer { get; set; }
		public string FromEmailAddress { get; set; }
		public bool AllowSoftwareUpdateChecks { get; set; }
		public bool AllowToolbarWebService { get; set; }
		public bool ForceHttps { get; set; }
		public bool ForcePasswordMasking { get; set; }
		public bool RequireSymbols { get; set; }
		public bool RequireLowercase { get; set; }
		public bool RequireUppercase { get; set; }
		public bool RequireNumbers { get; set; }
		public int MinLength { get; set; }
		public bool EnablePasswordChanging { get; set; }
		public bool EnableActiveDirectoryIntegration { get; set; }
		public bool AuthenticateAgainstActiveDirectory { get; set; }
		public bool AllowActiveDirectorySynchronization { get; set; }
		public int ActiveDirectorySynchronizationInterval { get; set; }

		/// <summary>The configuration of the current user's organisation (the first one before login).</summary>
		public static Configuration Instance
		{
			get
			{
				User user = User.IsAuthenticated() ? User.GetCurrentUser() : null;
				return GetCached(user != null ? user.OrganizationId : Organization.FirstOrganizationId);
			}
		}

		public static Configuration FirstInstance
		{
			get { return GetCached(Organization.FirstOrganizationId); }
		}

		/// <summary>
		/// Once true it stays true, so Upgrader.IsInstalled is asked on every call only until
		/// installation is seen.
		/// </summary>
		private static bool _installed = false;

		/// <summary>The stored configuration; before installation, the defaults.</summary>
		private static Configuration GetCached(int organizationId)
		{
			string key = "Configuration." + organizationId;
			if (!_installed)
				_installed = Upgrader.IsInstalled();
			if (!WebRequestCache.Contains(key))
				WebRequestCache.Set(key, _installed ? Get(organizationId) : new Configuration());
			return (Configuration)WebRequestCache.Get(key);
		}

		public static Configuration Get(int organizationId)
		{
			// Reads the database on each call without the request cache, and returns null when the
			// organisation has no row.
			return Data.LoadOne<Configuration>("SELECT * FROM tbConfiguration WHERE OrganizationId = ?", organizationId);
		}

		/// <summary>Saves the changes made to Instance.</summary>
		public static void Update()
		{
			Configuration configuration = Instance;
			Data.UpdateRow("tbConfiguration", "ConfigurationId", configuration.Id, configuration, Columns);
		}

		public bool HasFromEmailAddress()
		{
			// A value of only spaces counts as not set.
			return FromEmailAddress != null && FromEmailAddress.Trim().Length > 0;
		}

		public bool HasSmtpServerSet()
		{
			return SmtpServer != null && SmtpServer.Trim().Length > 0;
		}
	}
}
