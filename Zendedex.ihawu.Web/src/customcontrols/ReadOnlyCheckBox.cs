/*
 * A check box that, when ReadOnly is set, renders only a tick or empty-box image with localized
 * "Yes" or "No" alt text instead of the input.
 */
using System;
using System.Web;
using System.Web.UI;
using Zendedex.ihawu.Business.Resource;
using Zendedex.Foundation.WebControls;


namespace Zendedex.ihawu.Web.customcontrols {
	public class ReadOnlyCheckBox :CheckBox {
		public bool ReadOnly {
			get {
				object val = ViewState["ReadOnly"];

				// A missing or non-boolean view state entry counts as not read-only.
				if (val == null || !(val is Boolean)) { return false; }


				return (bool) val;
			}

			set { ViewState["ReadOnly"] = value; }
		}

		protected override void Render(HtmlTextWriter writer) {
			if (!ReadOnly) {
				base.Render(writer);
				return;
			}

			// The image replaces the check box markup entirely, so no input element is rendered in
			// read-only mode.
			writer.WriteBeginTag("img");
			writer.WriteAttribute("src", (Checked) ? base.ResolveUrl("~/images/tick.gif") : base.ResolveUrl("~/images/empty_box.gif"), false);

			var resource = new ResourceProvider();
			writer.WriteAttribute("alt", (Checked) ? resource.GetMessage("Yes") : resource.GetMessage("No"), true);
			writer.Write(" />");


		}
	}
}
