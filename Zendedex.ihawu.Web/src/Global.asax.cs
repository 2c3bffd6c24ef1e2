/*
 * Hooks the ASP.NET application events to gate every request. BeginRequest shows a runtime message
 * or sends uninstalled sites to the installer, forces HTTPS based on provisioning or
 * configuration, and rejects paths that are not already in full, normalized form.
 * AuthenticateRequest repeats the install check, then tests the signed-in user's allowed IP
 * ranges, session key cookie and remember-me timeout. AuthorizeRequest, only with provisioning
 * enabled, compares the organization of each entity id in the query string with the current
 * user's. Install state and version are cached in static fields shared by all requests, and the
 * current user is cached per request.
 */
using System;
using Zendedex.Foundation.WebControls;
using System.Web;
using System.Web.SessionState;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Provisioning;
using Zendedex.ihawu.Business.InstallAndUpgrades;
using Zendedex.Foundation;
using static Zendedex.ihawu.Business.Data;
using System.IO;

namespace Zendedex.ihawu.Web
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Global()
        {
            InitializeComponent();
        }	

        /// <summary>
        /// The Active Directory and expired-secret monitors start only when the CLR major version
        /// is 4, provisioning is off and the install check passes. IsInstalled also fills its
        /// static cache here.
        /// </summary>
        protected void Application_Start(Object sender, EventArgs e)
        {
            bool isNotInstallationMode = IsFrameworkVersionValid() && 
                !ServiceLocator.ProvisioningProvider.IsProvisioningEnabled() && 
                IsInstalled();

            if (isNotInstallationMode)
            {
                Zendedex.ihawu.Business.ActiveDirectorySynchronization.ActiveDirectoryMonitor.StartMonitoring();
                Zendedex.ihawu.Business.Federator.ExpiredSecretMonitor.StartMonitoring();
            }

        }

        protected void Session_Start(Object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
            // The runtime check comes first because it ends the response. The installation
            // redirect follows, so an uninstalled site reaches the installer before any HTTPS
            // redirect or path check.
            CheckFrameworkVersion();
            CheckIfInstallationIsRequired();

            Uri urlRequested = Request.Url;
            bool provisioningEnabled = ServiceLocator.ProvisioningProvider.IsProvisioningEnabled();

            ForceSslForNonProvisioned(urlRequested, provisioningEnabled);
            ForceSslForOnlineEdition(urlRequested, provisioningEnabled);
            
            // A backslash in the path, or a physical path that changes when normalized, gets a
            // 404. For example, "C:\site\a\..\web.config" normalizes to "C:\site\web.config",
            // which differs from the original.
            bool requestIsNotRooted = Request.Path.IndexOf('\\') >= 0 ||
                System.IO.Path.GetFullPath(Request.PhysicalPath) != Request.PhysicalPath;

            if (requestIsNotRooted)
            {
                throw new HttpException(404, "URL Request \"" + Request.Url.ToString() + " is not valid.");
            }
        }

        private void CheckFrameworkVersion()
        {
            // Writes a plain HTML message and ends the response, so nothing else in BeginRequest
            // runs for this request.
            if (IsFrameworkVersionValid() == false)
            {
                Response.Write(@"Secret Server is not compatible with this version of the .NET Framework. Please change your framework version to 4.0.<br /><br />
								Please visit our knowledge base for help on how to do so: <a href=""http://support.vendor.example/Customer/KBArticle.aspx?articleid=14"">http://support.vendor.example/Customer/KBArticle.aspx?articleid=14</a>.");
                Response.End();
            }
        }

        private bool IsFrameworkVersionValid()
        {
            // Environment.Version gives the CLR version. Any runtime whose CLR major version is 4
            // passes.
            return Environment.Version.Major == 4;
        }

        private void ForceSslForOnlineEdition(Uri currentUri, bool provisioningEnabled)
        {
            if (provisioningEnabled && currentUri.Scheme != Uri.UriSchemeHttps)
            {
                string page = currentUri.Authority + currentUri.PathAndQuery;
                Response.Redirect(Uri.UriSchemeHttps + "://" + page);
            }
        }

        private void ForceSslForNonProvisioned(Uri currentUri, bool provisioningEnabled)
        {
            // This is the counterpart of the provisioned rule, and it redirects only when the
            // configuration sets ForceHttps. The provisioningEnabled flag splits the two cases, so
            // at most one of the two methods redirects. Response.Redirect(string) ends the
            // response.
            if (provisioningEnabled == false)
            {
                if (Configuration.FirstInstance.ForceHttps)
                {
                    if(currentUri.Scheme != Uri.UriSchemeHttps)
                    {
                        string page= currentUri.Authority + currentUri.PathAndQuery;
                        Response.Redirect(Uri.UriSchemeHttps + "://" + page);
                    }
                }
            }
        }

        protected void Application_AuthorizeRequest(Object sender, EventArgs e)
        {
            CheckUrlForOrganizationSecurity();
        }

        private void CheckUrlForOrganizationSecurity()
        {
            // Organization checks run only for an authenticated user with provisioning enabled.
            // Every other request passes through untouched.
            if (Zendedex.ihawu.Business.User.IsAuthenticated() == false || ServiceLocator.ProvisioningProvider.IsProvisioningEnabled() == false)
            {
                return;
            }

            // Each check reads its own query-string key and does nothing when that key is absent.
            // A failed check redirects and ends the request, so the checks after it never run.
            CheckUrlForOrganizationSecurity_Licenses();
            CheckUrlForOrganizationSecurity_Groups();
            CheckUrlForOrganizationSecurity_Users();
            CheckUrlForOrganizationSecurity_SecretType();
            CheckUrlForOrganizationSecurity_Secret();
            CheckUrlForOrganizationSecurity_Folder();
            CheckUrlForOrganizationSecurity_IPAddress();
        }

        private void CheckUrlForOrganizationSecurity_IPAddress()
        {
            // Request.QueryString lookups ignore case. A value that is not an integer makes
            // Convert.ToInt32 throw FormatException, which reaches Application_Error.
            string ipAddressRangeId = Request.QueryString["IpAddressRangeId"];
            if (ipAddressRangeId != null)
            {
                User user = GetCurrentUser();
                int ipAddressRangeId_AsInt = Convert.ToInt32(ipAddressRangeId);
                IpAddressRange ipAddressRange = IpAddressRange.Load(ipAddressRangeId_AsInt);
                if (ipAddressRange.OrganizationId != user.OrganizationId)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void CheckUrlForOrganizationSecurity_Folder()
        {
            string folderId = Request.QueryString["folderid"];
            if (folderId != null)
            {
                User user = GetCurrentUser();
                int folderId_AsInt = Convert.ToInt32(folderId);
                Folder folder = Folder.Load(folderId_AsInt);
                // A folder id that loads nothing is handled like a folder from another
                // organization.
                if (folder==null || folder.OrganizationId != user.OrganizationId)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void CheckUrlForOrganizationSecurity_Users()
        {
            string userId = Request.QueryString["userid"];
            if (userId != null)
            {
                User user = GetCurrentUser();
                int userId_AsInt = Convert.ToInt32(userId);
                User userToLoad = Zendedex.ihawu.Business.User.Load(userId_AsInt);
                if (userToLoad.OrganizationId != user.OrganizationId)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void CheckUrlForOrganizationSecurity_SecretType()
        {
            string secrettypeId = Request.QueryString["secrettypeid"];
            if (secrettypeId != null)
            {
                User user = GetCurrentUser();
                int secrettypeId_AsInt = Convert.ToInt32(secrettypeId);
                SecretType secretType = SecretType.Get(secrettypeId_AsInt);
                if (secretType == null || secretType.OrganizationId != user.OrganizationId)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void CheckUrlForOrganizationSecurity_Secret()
        {
            string secretid = Request.QueryString["secretid"];
            if (secretid != null)
            {
                int secretid_AsInt = Convert.ToInt32(secretid);
                // Secrets use Secret.MayLoad to decide access rather than comparing organizations,
                // so this check does not load the current user.
                if (Zendedex.ihawu.Business.Secret.MayLoad(secretid_AsInt) == false)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void CheckUrlForOrganizationSecurity_Groups()
        {
            string groupId = Request.QueryString["groupid"];
            if (groupId != null)
            {
                User user = GetCurrentUser();
                int groupId_AsInt = Convert.ToInt32(groupId);
                Group group = Group.Load(groupId_AsInt);
                if (group==null || group.OrganizationId != user.OrganizationId)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void CheckUrlForOrganizationSecurity_Licenses()
        {
            string licenseId = Request.QueryString["licenseid"];
            if (licenseId != null)
            {
                User user = GetCurrentUser();
                int licenseId_AsInt = Convert.ToInt32(licenseId);
                if (License.Load(licenseId_AsInt).OrganizationId != user.OrganizationId)
                {
                    RedirectToNoAccessPage();
                }
            }
        }

        private void RedirectToNoAccessPage()
        {
            // Redirect with true ends the response, so no later organization check runs.
            Response.Redirect("~/noaccess.aspx", true);
            Response.End();
        }

        /// <summary>
        /// These static fields are shared by every request and thread in the application domain.
        /// The cached value survives until the domain restarts.
        /// </summary>
        static bool _isInstalled = false;
        static bool _isInstalledIsCached = false;
        public static bool IsInstalled()
        {
            // On the installer page the cache is bypassed and Upgrader is asked again, so a
            // finished install is seen at once. The fresh result also refreshes the cache used by
            // every other page.
            if (_isInstalledIsCached && IsInstallerPage() == false)
            {
                return _isInstalled;
            }

            _isInstalled = Upgrader.IsInstalled();
            _isInstalledIsCached = true;

            return _isInstalled;
        }

        static string _getLocalVersion = string.Empty;
        static bool _getLocalVersionIsCached = false;
        public static string GetLocalVersion()
        {
            // The version is computed once per application domain. The first call also publishes
            // it in Application["Version"].
            if (_getLocalVersionIsCached == false)
            {
                _getLocalVersion = Versioning.GetVersion();
                _getLocalVersionIsCached = true;
                HttpContext.Current.Application["Version"] = _getLocalVersion;
            }
            return _getLocalVersion;
        }

        public static void CheckIfInstallationIsRequired()
        {
            // Leaving the installer page out of the redirect stops it from redirecting to itself.
            // No-cache headers go out first, so browsers do not keep the redirect.
            bool installationIsRequired = (IsInstalled() == false && IsInstallerPage() == false);
            if (installationIsRequired)
            {
                BasePage.RenderNoCachingHeaders();
                HttpContext.Current.Response.Redirect("~/Installer.aspx", true);
            }
        }

        private static bool IsInstallerPage()
        {
            // This is a substring test on the lowercased full URI, query string included. So
            // "/Home.aspx?next=Installer.aspx" also counts as the installer page.
            return (HttpContext.Current.Request.Url.AbsoluteUri.ToLower().IndexOf("installer.aspx") != -1);
        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
            CheckIfInstallationIsRequired();


            

            // The logout page skips every check below, so logging out works even when those checks
            // would redirect.
            bool isLogoutPage = PageBase.IsLogoutPage();
            if (isLogoutPage)
            {
                return;
            }

            if (Request.IsAuthenticated)
            {
                User user = Global.GetCurrentUser();
                // If the authentication cookie is valid but no user object is found, the request
                // continues without the IP, session or timeout checks.
                if (user == null)
                {
                    return;
                }

                IpAddressRange[] ipAddressRangesAllowed = IpAddressRange.GetAllForUser(user.Id);

                if (new ClientIpProvider().IsIpAddressAllowed(ipAddressRangesAllowed) == false)
                {
                    if (PageBase.IsLogoutPage() == false)
                    {
                        Response.Redirect("IpAddressNotAllowed.aspx");
                    }
                }

                // If the session key stored on the user differs from this browser's cookie, the
                // session counts as logged in elsewhere. The redirect with true ends the request.
                bool loggedInFromAnotherLocation = user.SessionKey != SessionKey.GetCookie();

                if (loggedInFromAnotherLocation)
                {
                    Response.Redirect("LogoutAnotherLocation.aspx", true);
                }

                int allowRememberMeMinutes = Configuration.Instance.AllowRememberMeMinutes;
                // A value of zero means there is no remember-me limit. Otherwise, for example,
                // LastLogin at 09:00 with 60 minutes expires any request after 10:00 by local
                // server time.
                bool timeoutIsSet = allowRememberMeMinutes != 0;

                if (timeoutIsSet == false)
                {
                    return;
                }

                bool sessionHasExpired = user.LastLogin.AddMinutes(allowRememberMeMinutes).CompareTo(DateTime.Now) < 0;
                if (sessionHasExpired)
                {
                    Response.Redirect("LogoutSessionExpired.aspx");
                }
            }
        } 
        
        private Exception GetLastError()
        {
            // Note: HttpUnhandledException wraps some very important security
            // exceptions, such as WAF exceptions (thrown by GetBaseException()) if
            // the user does not have permissions to the .NET Framework directories. Nesting 
            // the call to unwrap twice.
            return Server.GetLastError().GetBaseException().GetBaseException();
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
            // Only two cases are handled here: a fixed message for OutOfMemoryException, and a
            // redirect home for a viewstate failure on the installer page. All other errors go to
            // ExceptionManager.
            Exception exception = GetLastError();
            if (IsOutOfMemoryExceptionDueToWeirdMicrosoftConfiguration(exception))
            {
                Response.Write("An error has occured because of a bug in the .NET Framework 2.0. Please setup Secret Server to run under ASP.NET 1.1 in IIS.<br />For further assistance, please visit our <a href=\"http://www.vendor.example/ForumsSecretServer.aspx\">Support Forums</a>.");
                Response.End();
                return;
            }
            else if (IsViewStateErrorOnInstallerPageDueToCodeChangingOnInstall(exception))
            {
                Response.Redirect("~/Home.aspx");
                Response.End();
                return;
            }

            Zendedex.Foundation.ExceptionManager.HandleApplicationErrorEvent();
        }


        private static bool IsOutOfMemoryExceptionDueToWeirdMicrosoftConfiguration(Exception exception)
        {
            // The test is on the exact type, so subclasses such as InsufficientMemoryException do
            // not match.
            return exception.GetType() == typeof(OutOfMemoryException);
        }

        private static bool IsViewStateErrorOnInstallerPageDueToCodeChangingOnInstall(Exception exception)
        {
            // Matches only when the type is exactly HttpException, the text contains "Failed to
            // load viewstate", and the current request is for the installer page.
            return (exception.GetType() == typeof (HttpException) && 
                    exception.ToString().IndexOf("Failed to load viewstate")!=-1 && 
                    IsInstallerPage());
        }

        protected void Session_End(Object sender, EventArgs e)
        {

        }

        protected void Application_End(Object sender, EventArgs e)
        {

        }
			
        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.components = new System.ComponentModel.Container();
        }
        #endregion


        public static System.Web.UI.Control GetControlByID(System.Web.UI.Control control, string controlName)
        {
            // Searches depth-first, starting with the control itself, and returns the first match.
            // IDs are compared case-sensitively, and the result is null when nothing matches.
            if (control.ID == controlName)
            {
                return control;
            }

            if (control.Controls.Count > 0)
            {
                //Test each child control recursively
                foreach (System.Web.UI.Control childControl in control.Controls)
                {
                    System.Web.UI.Control foundControl = GetControlByID(childControl, controlName);
                    if (foundControl != null)
                        return foundControl;
                }
            }

            return null;
        }





        public static void SetDefaultButton(System.Web.UI.Control defaultButton, System.Web.UI.WebControls.TextBox textbox)
        {
            if (defaultButton == null)
            {
                return;
            }
            // Sets the textbox's onkeydown to call the client-side defaultButton function with the
            // button's ClientID. A null button leaves the textbox unchanged.
            textbox.Attributes.Add("onkeydown", "defaultButton(" + defaultButton.ClientID + ",event)");
        }

        public static User GetCurrentUser()
        {
            string key = "Global.GetCurrentUser";
            // Stores the business-layer lookup in WebRequestCache under a fixed key. Repeated
            // calls within one request, such as the organization checks, then reuse it.
            if (WebRequestCache.Contains(key) == false)
            {
                WebRequestCache.Set(key, Zendedex.ihawu.Business.User.GetCurrentUser());
            }
            return (User)WebRequestCache.Get(key);
        }

    }
}
