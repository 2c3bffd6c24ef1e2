/*
 * Base for installer step controls. Each step keeps its pass or fail result in session state,
 * under a key built from the concrete type's name. It exposes a title, a flag for showing that
 * title, and two test hooks that subclasses fill in.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Zendedex.ihawu.Web.installerusercontrols
{
    public abstract class InstallStepUserControl : UserControlBase, IInstallStep
    {
        private string _sessionKey_Success;
        protected bool showTitle = true;

        public InstallStepUserControl()
        {
            // Every instance of the same step type shares one session entry, so the result
            // survives postbacks and new control instances.
            _sessionKey_Success = this.GetType().Name + "_Success";
        }

        public virtual bool Success
        {
            get
            {
                // A step that has never set Success reads as failed.
                if (HttpContext.Current.Session.Contents[_sessionKey_Success] == null)
                {
                    return false;
                }
                else
                {
                    return Convert.ToBoolean(HttpContext.Current.Session.Contents[_sessionKey_Success]);
                }
            }
            set
            {
                HttpContext.Current.Session.Contents[_sessionKey_Success] = value;
            }
        }

        public abstract string Title { get; }

        public virtual bool ShowTitle
        {
            get { return showTitle; }
        }

        public abstract void PreTestSuccess();
        public abstract void TestSuccess();
        #region Utilities
        protected InstallProgressCache InstallProgress
        {
            // The progress cache is looked up on the hosting page by its control ID.
            get { return (InstallProgressCache)Global.GetControlByID(Page, "InstallProgressCacheLabel"); }
        }
        #endregion
    }
}
