/*
 * User control whose code adds nothing beyond wiring an empty Page_Load handler in OnInit.
 */
namespace Zendedex.ihawu.Web.usercontrols
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class eula : System.Web.UI.UserControl
    {       

        #region Control Event Handlers
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Initialization Code
        /// <summary>
        /// InitializeComponent runs before base.OnInit so the handler is attached before Load is
        /// raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);   
        }
        #endregion
    }
}
