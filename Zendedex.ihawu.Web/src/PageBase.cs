using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Business.Resource;
using System.ComponentModel;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business.Mobile;
using Zendedex.ihawu.Business.TaskManagement;


namespace Zendedex.ihawu.Web
{
    public class PageBase : Zendedex.Foundation.WebControls.BasePage
    {

        private CustomResourceLocator _customResourceLocator = new CustomResourceLocator();
        
        private ResourceProvider _resourceProvider = new ResourceProvider();
        private ResourceProvider _customResourceProvider;
        private bool _GetCustomResourceProviderHasRun = false;

        public ResourceProvider GetResourceProvider()
        {
            return this._resourceProvider;
        }

        /// <summary>
        /// GetCustomResourceProvider will always return null if there are no custom resources at all for the current configuration
        /// Warning to callers: always check if null before calling methods on returned object!
        /// Warning if you modify: please do not delete the "_GetCustomResourceProviderHasRun" functionality as it will severly affect performance by requiring a DB query for each call
        /// </summary>
        public virtual ResourceProvider GetCustomResourceProvider()
        {
            if (_GetCustomResourceProviderHasRun)
            {
                return _customResourceProvider;
            }

            if (_customResourceLocator.GetResourcePath() != null)
            {
                _customResourceProvider = new ResourceProvider(_customResourceLocator);
            }
            else
            {
                _customResourceProvider = null;
            }

            //set the flag so we don't run this again, this function is called many times
            _GetCustomResourceProviderHasRun = true;
            return _customResourceProvider;
        }


        public PageBase()
        {
            if (HttpContext.Current != null)
            {
                // Mono's ResolveUrl needs the page path, which is otherwise set only after this constructor.
                AppRelativeVirtualPath = HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath;
                base.Title = "Secret Server";
                base.StyleSheets["default"] = base.ResolveUrl("style/default.css");
                base.StyleSheets["webcontrols"] = base.ResolveUrl("style/webcontrols.css");
                base.StyleSheets["datagrid"] = base.ResolveUrl("style/datagrid.css");
                base.StyleSheets["calendar"] = base.ResolveUrl("style/calendar.css");
				base.StyleSheets["dialog"] = base.ResolveUrl("style/dialog.css");
                base.StyleSheets["submodal_style"] = base.ResolveUrl("submodal/style.css");
                base.StyleSheets["submodal_submodal"] = base.ResolveUrl("submodal/submodal.css");


                base.ClientScripts["common"] = base.ResolveUrl("scripts/common.js");
                ClientScripts["copytoclipboard"] = ResolveUrl("scripts/ClipBoardCopy.js");               
                base.ClientScripts["passwordstrength"] = base.ResolveUrl("scripts/passwordstrength.js");
                base.ClientScripts["calendar"] = base.ResolveUrl("scripts/calendar.js");
                base.ClientScripts["submodal_common"] = base.ResolveUrl("submodal/common.js");
                base.ClientScripts["submodal_submodal"] = base.ResolveUrl("submodal/submodal.js");

                this.AddTimeoutIfAppropriate();
                PageBase.CheckLicensing();
            }
        }

        private void AddTimeoutIfAppropriate()
        {
			if (ihawu.Business.User.IsAuthenticated() && ihawu.Business.Configuration.Instance.AllowLogoutTimeout && !PageBase.IsLogoutPage() && !PageBase.IsProgressPage() && !PageBase.IsInstallerPage())
			{
				ClientScripts["logout_timeout"] = ResolveUrl("scripts/logouttimeout.js");
				ClientScriptBlocks["LogoutFunction"] = "addOnLoad(function() { setLogoutTimeout(" + ihawu.Business.Configuration.Instance.TimeoutInMinutes.ToString() + "); } );";
			}
        }

		protected override void Render(HtmlTextWriter writer)
		{
			this.ApplyResources();

			if (BrowserCapability.IsMobileBrowser(GetUserAgent()))
			{
				MobileRenderer renderer = new MobileRenderer();
				HtmlRenderCollector htmlRenderCollector = new HtmlRenderCollector();
				base.Render(htmlRenderCollector.GetHtmlTextWriter());
				renderer.Render(htmlRenderCollector.GetOutput(), writer);
			}
			else
			{
				base.Render(writer);
			}
		}

        private void ApplyResources()
        {
            ResourceApplier resourceApplier = new ResourceApplier();

            ResourceInfo[] controlResources = this.GetResourceProvider().GetResourcesForPage(this.ResolvePathNotIncludingApplicationPath());
            ApplyResourcesToControls(controlResources, resourceApplier);

            if (this.GetCustomResourceProvider() != null)
            {
                ResourceInfo[] customResources = this.GetCustomResourceProvider().GetResourcesForPage(this.ResolvePathNotIncludingApplicationPath());
                ApplyResourcesToControls(customResources, resourceApplier);        
            }
        }

        /// <summary>
        /// Find the control in the page and apply resource settings
        /// </summary>
        private void ApplyResourcesToControls(ResourceInfo[] customResources, ResourceApplier resourceApplier)
        {
            foreach(ResourceInfo customAsset in customResources)
            {
                System.Web.UI.Control[] controls = FindControlsRecursive(Page.Controls, customAsset.ControlName);
                foreach(System.Web.UI.Control foundControl in controls)
                {
                    if (foundControl != null)
                    {
                        resourceApplier.ApplyResource(foundControl, customAsset);             
                    }
                }
            }
        }

        private string ResolvePathNotIncludingApplicationPath()
        {
            //get the real and relative path
            string fullPath = HttpContext.Current.Request.ApplicationPath;
            string relativePath = HttpContext.Current.Request.CurrentExecutionFilePath;

            //after getting the root path, and assuming you are at a paged based on the root,
            //you should think of the current fullpath in terms of how you would resolve a link with a path having no virtual representations
            //for instance "/SecretServer/index.aspx" statically from the site root in the .aspx source should be the same as "index.aspx" dynamically for the same file
            //our content and resource items are stored in the same reference format they would appear as being resolved if nested branches to that root were used
            string pagePath = relativePath.Substring(relativePath.IndexOf(fullPath, StringComparison.OrdinalIgnoreCase) + fullPath.Length);
            
            return pagePath.Trim(new char[] { '/' });
        }

        /// <summary>
        /// Find all controls matching the specific id, including those nested within other controls
        /// </summary>
        private System.Web.UI.Control[] FindControlsRecursive(ControlCollection controls, string id)
        {
            ArrayList matchingControls = new ArrayList();

            foreach (System.Web.UI.Control control in controls)
            {
                if (control.ID == id)
                {
                    matchingControls.Add(control);
                }                
                else if (control.HasControls())
                {
                    matchingControls.AddRange(FindControlsRecursive(control.Controls, id));
                }
            }

            return (System.Web.UI.Control[])matchingControls.ToArray(typeof(System.Web.UI.Control));
        }

        private string GetUserAgent()
        {
            return HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"];
        }

        /// <summary>The user's chosen language; -1 keeps the browser's (web.config globalization "auto").</summary>
        protected override void InitializeCulture()
        {
            User user = ihawu.Business.User.IsAuthenticated() ? Global.GetCurrentUser() : null;
            if (user != null && user.UserLcid != Nulls.Numeric)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(user.UserLcid);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //Manage security
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
        }

        protected static bool IsLicensePage() 
        {
            return IsPage("/license.aspx", "/licenses.aspx", "/licenseedit.aspx");
        }

        protected static bool IsUserPage() 
        {
            return IsPage("/user.aspx", "users.aspx", "/useredit.aspx", "/userview.aspx");
        }
		
		protected static bool IsAdministrationPage()
		{
            return IsPage("/administration.aspx");
        }

        public static bool IsLogoutPage() 
        {
            return IsPage("/logout.aspx", "/logoutanotherlocation.aspx", "/logoutsessionexpired.aspx", "/ipaddressnotallowed.aspx", "/logouttimeoutexpired.aspx");
        }

        private static bool IsInstallerPage()
        {
            return IsPage("/installer.aspx");
        }

        private static bool IsProgressPage() 
        {
            return IsPage("/progress.aspx");
        }

        public static bool IsPage(params string[] pages) 
        {
            string url = HttpContext.Current.Request.FilePath.ToLower();

            foreach (string page in pages) 
            {
                if (url.IndexOf(page) != -1)
                {
                    return true;
                }
            }

            return false;
        }

        private static void CheckLicensing()
        {
            if (ihawu.Business.User.IsAuthenticated() && 
                !PageBase.IsProgressPage() && !PageBase.IsInstallerPage() && 
                !PageBase.IsLogoutPage() && !Zendedex.ihawu.Business.License.IsValid())
            {
                //determine if you're an admin to allow the license fixing
                if (Global.GetCurrentUser().IsAdministrator())
                {
                    HttpContext.Current.Items["ERROR"] = "Your licensing is not up to date.  Please check your licensing for enabled users.<br /><br />";

                    //Must send them to the license page - if they aren't already there
                    //Also prevent trapping the user in the license page - which only occurs if the display page has not been opened yet
                    if (!PageBase.IsLicensePage() && !PageBase.IsUserPage() && !PageBase.IsAdministrationPage() && !PageBase.IsLogoutPage())
                    {
                        HttpContext.Current.Response.Redirect("~/licenses.aspx", true);
                        HttpContext.Current.Response.End();
                    }
                }
                else 
                {
                    RenderNoCachingHeaders();
                    FormsAuthentication.SignOut();
                    HttpContext.Current.Response.Write(@"
	<html>
	<body bgcolor=""#ffffff"">
	<font face=""tahoma, verdana"" size=""2""><b>
	Your licensing is not up to date.<br/><br/>
	<font color=""red"">Please ask an administrator to check your Secret Server users and licenses.</font>
	</b></font>
	</body>
	</html>
	");
                    HttpContext.Current.Response.End();
                }
            }
        }

        public void ShowTaskProgress(Task task, string caption, string page) 
        {
            if (task.TotalItems == 0)
            {
                task.TotalItems = 10; // Something happened off the main thread, so just show a nearly done progress bar
            }
            string javascript = string.Format("showPopWin('progress.aspx?identifier={0}&caption={1}&returnpage={2}', 575, 480, null, false);", HttpUtility.UrlEncode(task.Identifier), HttpUtility.UrlEncode(caption), HttpUtility.UrlEncode(page));
            string javascriptWithDelay = "window.setTimeout(\"" + javascript + "\", 600);";
            this.ClientScriptBlocks["task" + task.Identifier] = AddToOnloadJavascript(javascriptWithDelay);
        }
        protected string AddToOnloadJavascript(string script)
        {
            return string.Format("addOnLoad(function() {{ {0} }});", script);
        }
        
        public void AddClientSideScriptForEnterKeyOnSearch()
        {
            ClientScriptBlocks["EnterOnSearch"] = @"
addEnterKey = function(obj, buttonID) {
	var buttonObj = document.getElementById(buttonID);
	obj.onkeypress = function(e) {
			var keyCode = 0;
			if (window.event) {
				keyCode = window.event.keyCode;
			} else if (e.which) {
				keyCode = e.which;
			}
			$D(""Keycode "" + keyCode);
			if (keyCode == 13) 
			{
				buttonObj.click();
				return false;
			}
			return true;
		}
}
";
        }

        protected string GetBoolYesNo(Boolean dataValue)
        {
            return dataValue ? GetResourceProvider().GetMessage("Yes") : GetResourceProvider().GetMessage("No");
        }
    }
}
