/*
 * Button that never submits its form: just before rendering it sets type="button" and an onclick
 * returning false, replacing any onclick set earlier.
 */
namespace Zendedex.ihawu.Web.customcontrols
{
    using System;
    using System.Web.UI;
    using Zendedex.Foundation.WebControls;

    public class NoSubmitButton : Button
    {
        protected override void OnPreRender(EventArgs e)
        {
            base.Attributes["onclick"] = "return false;";
            base.Attributes["type"] = "button";
            base.OnPreRender(e);
        }
    }
}
