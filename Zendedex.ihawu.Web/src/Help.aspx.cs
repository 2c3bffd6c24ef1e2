/*
 * Lists the available help documents as links, on a page stripped of its usual scripts and styles.
 * Page_Load replaces the inherited script and stylesheet collections with a single help
 * stylesheet. On first load it binds documents gathered from the standard resource provider and,
 * if one exists, the custom provider. GetHelpDocuments keys these by title, so a custom document
 * replaces a standard one that has the same title, and it sorts the resulting DictionaryEntry
 * pairs with DocumentComparer. The repeater's ItemDataBound handler turns each pair into a link
 * whose text is the title and whose URL is the path.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Main page for Secret Server online help.
	/// </summary>
	public class Help : PageBase
	{
        protected Zendedex.Foundation.WebControls.Repeater HelpDocumentRepeater;
        protected Zendedex.Foundation.WebControls.Label NoHelpLabel;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
            this.HelpDocumentRepeater.ItemDataBound += new RepeaterItemEventHandler(HelpDocumentRepeater_ItemDataBound);
        }
		#endregion

        private void Page_Load(object sender, EventArgs e)
        {
            if (HttpContext.Current != null)
            {
                Title = "Secret Server - Help";

                // All three collections are cleared before help.css is added, which leaves that
                // stylesheet as the only one registered through them.
                ClientScriptBlocks.Clear();
                ClientScripts.Clear();
                StyleSheets.Clear();

                StyleSheets["help"] = ResolveUrl("style/help.css");
            }

            if (!Page.IsPostBack)
            {
                BindHelpRepeater();
            }
        }

        private void BindHelpRepeater()
        {
            ArrayList helpDocuments = GetHelpDocuments();
            HelpDocumentRepeater.DataSource = helpDocuments;
            HelpDocumentRepeater.DataBind();

            NoHelpLabel.Visible = helpDocuments.Count == 0;
        }

        private ArrayList GetHelpDocuments()
        {
            Hashtable documents = new Hashtable();

            foreach (string path in GetResourceProvider().GetHelpDocuments())
            {
                string title = GetResourceProvider().GetHelpDocumentTitle(path);
                // Indexer assignment, unlike Add, does not throw on a repeated title; the last
                // path stored for that title wins.
                documents[title] = path;
            }

            if (GetCustomResourceProvider() != null)
            {
                foreach (string path in GetCustomResourceProvider().GetHelpDocuments())
                {
                    string title = GetCustomResourceProvider().GetHelpDocumentTitle(path);
                    documents[title] = path;
                }
            }

            // Copying the Hashtable gives an ArrayList of DictionaryEntry items (key is the title,
            // value is the path) in no set order until sorted.
            ArrayList orderedDocuments = new ArrayList(documents);

            orderedDocuments.Sort(new DocumentComparer());

            return orderedDocuments;
        }

        internal class DocumentComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                DictionaryEntry first = (DictionaryEntry)x;
                DictionaryEntry second = (DictionaryEntry)y;

                // Ordering is by the file name of the path, not by the title. A path ending
                // "a.htm" titled "Zeta" comes before one ending "b.htm" titled "Alpha".
                return string.Compare(Path.GetFileName(first.Value as string), Path.GetFileName(second.Value as string));

            }
        }

        private void HelpDocumentRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.DataItem != null)
            {
                Zendedex.Foundation.WebControls.HyperLink documentHyperLink = (Zendedex.Foundation.WebControls.HyperLink)e.Item.FindControl("DocumentHyperLink");

                DictionaryEntry entry = (DictionaryEntry)e.Item.DataItem;
                documentHyperLink.NavigateUrl = entry.Value as string;
                documentHyperLink.Text = (string)entry.Key;
            }
        }
    }


}
