/*
 * Panel that renders only its child controls: the empty begin and end tag overrides drop the
 * wrapping div and its attributes.
 */
namespace Zendedex.ihawu.Web
{
    using System.Resources;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.UI;

    public class ContentRegion : Panel
    {
        public ContentRegion()
        {
        }

        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }
    }
}
