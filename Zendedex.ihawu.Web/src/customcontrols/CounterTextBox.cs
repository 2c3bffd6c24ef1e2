using System.Web.UI;

namespace Zendedex.ihawu.Web.customcontrols
{
	/// <summary>
	/// Text box that shows how many characters are left when it has a MaxLength.
	/// </summary>
	public class CounterTextBox : Zendedex.Foundation.WebControls.TextBox
	{
		protected override void Render(HtmlTextWriter writer)
		{
			bool counted = MaxLength > 0 && !ReadOnly;
			if (counted)
				Attributes["onkeyup"] = "updateCounter(this, " + MaxLength + ");";
			base.Render(writer);
			if (counted)
				writer.Write("<span id=\"" + ClientID + "_counter\" class=\"Counter\">" + (MaxLength - Text.Length) + "</span>");
		}
	}
}
