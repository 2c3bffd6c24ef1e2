using System;
using System.Web.UI;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Page template of the 1.1 master-page kind: loads TemplateFile, and each ContentRegion of the
	/// page renders in place of the template's ContentRegion with the same ID. The page's regions stay
	/// children of this control, which is no naming container, so their client IDs stay plain.
	/// The page's form encloses it.
	/// </summary>
	public class MasterPage : Control
	{
		private string _templateFile = "~/PageTemplates/TemplateExample.ascx";
		private Control _template;

		public string TemplateFile
		{
			get { return _templateFile; }
			set { _templateFile = value; }
		}

		protected override void OnInit(EventArgs e)
		{
			_template = Page.LoadControl(TemplateFile);
			_template.ID = "Template";
			foreach (Control control in Controls)
			{
				ContentRegion region = control as ContentRegion;
				if (region == null)
					continue;
				Control target = FindRegion(_template, region.ID);
				if (target == null)
					throw new InvalidOperationException("The template " + TemplateFile + " has no region \"" + region.ID + "\".");
				target.SetRenderMethodDelegate(delegate(HtmlTextWriter writer, Control container) { region.RenderControl(writer); });
			}
			Controls.Add(_template);
			base.OnInit(e);
		}

		/// <summary>Only the template renders; it renders the page's regions in its own.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			_template.RenderControl(writer);
		}

		private static Control FindRegion(Control parent, string id)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is ContentRegion && control.ID == id)
					return control;
				Control found = FindRegion(control, id);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
