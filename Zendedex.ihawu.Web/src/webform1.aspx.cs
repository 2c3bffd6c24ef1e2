/*
 * Progress page for a background task identified by the identifier query value. Each request sets
 * the caption from the query string and builds a show/hide details link back to progress.aspx with
 * the details flag flipped. It then looks up the task through ServiceLocator.TaskManager and shows
 * its percentage, as text and as the bar width, along with its errors. Once the task is complete
 * it hides RefreshPage and shows a close button whose script either closes the popup or sends the
 * top window to a local returnpage.
 */
namespace Zendedex.ihawu.Web
{
    using System;
    using Zendedex.Foundation.WebControls;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using Zendedex.ihawu.Business;

    public class Progress : PageBase
    {
        protected System.Web.UI.WebControls.Literal RefreshPage;
        protected System.Web.UI.WebControls.Literal PercentageLiteral;
        protected System.Web.UI.WebControls.TextBox DetailsTextBox;
        protected Zendedex.Foundation.WebControls.Label CaptionLabel;
        protected System.Web.UI.WebControls.Button CloseButton;
        protected System.Web.UI.HtmlControls.HtmlContainerControl ProgressDiv;
        protected Zendedex.Foundation.WebControls.HyperLink DetailsHyperLink;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Encoded so markup in the query value shows as text; BindTask replaces it with
            // "Finished" once the task is complete.
            CaptionLabel.Text = HttpUtility.HtmlEncode(Request.QueryString["caption"]);
            SetDetails();
            BindTask();
        }

        public override Zendedex.ihawu.Business.Resource.ResourceProvider GetCustomResourceProvider()
        {
            // This page uses a string passed in from the query string as a message. This message was resolved elsewhere using 
            // a context specific resource provider so we don't want to use a different provider to resolve this page's message.
            return null;
        }

        private void SetDetails()
        {
            string identifier = Request.QueryString["identifier"];
            string returnUrl = Request.QueryString["returnpage"];
            bool showDetails = GetShowDetails();
            // The flipped flag is written as "True" or "False", which Boolean.Parse reads back
            // case-insensitively. When details are hidden the link carries details=True, so
            // clicking it shows them.
            DetailsHyperLink.NavigateUrl = string.Format("~/progress.aspx?identifier={0}&returnpage={1}&details={2}", HttpUtility.UrlEncode(identifier), HttpUtility.UrlEncode(returnUrl), !showDetails);
            DetailsTextBox.Visible = showDetails;
            DetailsHyperLink.Text = showDetails ? "Hide Details" : "Show Details";
        }

        private bool GetShowDetails()
        {
            string details = Request.QueryString["details"];
            bool showDetails;
            // A missing, empty or unparseable value gives false; for example "yes" makes
            // Boolean.Parse throw, and the catch returns false.
            if (details != null && details != string.Empty)
            {
                try
                {
                    showDetails = Boolean.Parse(details);
                }
                catch
                {
                    showDetails = false;
                }
            }
            else
            {
                return false;
            }
            return showDetails;
        }

        private void BindTask()
        {
            string identifier = Request.QueryString["identifier"];
            string returnUrl = Request.QueryString["returnpage"];

            Zendedex.ihawu.Business.TaskManagement.Task task = ServiceLocator.TaskManager.Get(identifier);
            // With no task, only the caption and details link are set and RefreshPage stays
            // visible.
            if(task != null)
            {
				// The "0" format rounds to a whole number, so 42.6 becomes "43%". The same string
				// sets the CSS width, making the bar that share of its container.
				string percentage = task.PercentageComplete.ToString( "0" )+"%";
                PercentageLiteral.Text = "&nbsp;<br/>"+percentage+"<br/>&nbsp;";
				this.ProgressDiv.Attributes["style"]="background-image: url('images/progress.jpg'); text-align: center; width: "+percentage;
                // Each error goes on its own line of the details box.
                DetailsTextBox.Text = string.Join(Environment.NewLine, task.GetErrors());

                if (task.IsComplete())
                {
                    this.CaptionLabel.Text = "Finished";
                    // Hiding the literal keeps its content out of the rendered page once the task
                    // is done.
                    this.RefreshPage.Visible = false;
                    this.CloseButton.Visible = true;
                    // By default the close button calls hidePopWin on the top window.
                    string onclick = "window.top.hidePopWin();";
                    // Only a page of this site is returned to.
                    if (returnUrl != null && returnUrl.Length > 0 && usercontrols.Login.IsLocalUrl(returnUrl))
                    {
                        // JavaScriptStringEncode escapes the URL so it fits inside the
                        // single-quoted script string.
                        onclick = "window.top.location='" + HttpUtility.JavaScriptStringEncode(returnUrl) + "';";
                    }
                    this.CloseButton.Attributes["onclick"] = onclick;
                }
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

    }

}
