/*
 * Password strength indicator that shows localized weak, medium and strong labels and drives them
 * from the client-side EvalPwd function. The target control is given either through the Control
 * property or through a ControlToEvaluate attribute naming a control in the parent. The text comes
 * from TextToEvaluate when set; otherwise from a Label's "t" attribute or its text, or from a
 * TextBox's text. AddClientScripts registers an on-load evaluation of that text and, for text
 * boxes, re-runs EvalPwd on change and key-up. This setup happens in OnPreRender.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using Zendedex.Foundation.WebControls;
using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.usercontrols;
using Label = System.Web.UI.WebControls.Label;
using TextBox = System.Web.UI.WebControls.TextBox;

namespace Zendedex.ihawu.Web.secretusercontrols {
	public class PasswordStrength : UserControlBase {

		#region private variables
		/// <summary>
		/// When not null, this text overrides anything read from the target control.
		/// </summary>
		private string _textToEvaluate = null;
		private WebControl _control = null;
		#endregion

		//------------------------------------
		#region Page_Load & OnInit

		private void Page_Load(object sender, System.EventArgs e) {
			// The three indicator elements must exist in the markup; their text is localized on
			// every load.
			HtmlGenericControl iWeak = FindControl("iWeak") as HtmlGenericControl;
			HtmlGenericControl iMedium = FindControl("iMedium") as HtmlGenericControl;
			HtmlGenericControl iStrong = FindControl("iStrong") as HtmlGenericControl;

			iWeak.InnerText = GetResourceProvider().GetMessage("Weak");
			iMedium.InnerText = GetResourceProvider().GetMessage("Medium");
			iStrong.InnerText = GetResourceProvider().GetMessage("Strong");
		}

		/// <summary>
		/// Without a Control, the attribute is resolved and assigned through the setter, which
		/// registers the scripts; with one, the attribute and scripts are refreshed with the
		/// current text.
		/// </summary>
		private void InitializeControl() {
			if (Control == null) {
				string controlToEvaluate = Attributes["ControlToEvaluate"];

				if (controlToEvaluate != null) {
					// The lookup is in Parent, so the named control must sit in the same naming
					// container; the cast requires a WebControl.
					Control = (WebControl)Parent.FindControl(controlToEvaluate);
				}
			} else {
				Attributes["ControlToEvaluate"] = Control.ID;
				AddClientScripts();
			}
		}

		#endregion
		//---------------------------------------------
		#region Properties
		public virtual string TextToEvaluate {
			set {
				_textToEvaluate = value;
			}
			get {
				return _textToEvaluate;
			}
		}

		public virtual WebControl Control {
			set {
				_control = value;

				// Assigning null leaves the attribute and any registered scripts as they were.
				if (_control != null) {
					AddClientScripts();
					Attributes["ControlToEvaluate"] = _control.ID;
				}
			}
			get {
				return _control;
			}
		}
		#endregion
		//---------------------------------------
		#region Private Methods

		private string GetTextToEvaluate() {
			if (_textToEvaluate != null) return _textToEvaluate;

			if (_control is Label) {
				Label label = (Label)_control;
				// The keys are copied into an ArrayList so Contains can test for the "t"
				// attribute.
				ArrayList attributeKeys = new ArrayList(label.Attributes.Keys);

				// have to use "t" (stands for text) to avoid conflicts with Login Javascript
				if (attributeKeys.Contains("t")) {
					return label.Attributes["t"];
				} else {
					return label.Text;
				}
			}

			if (_control is TextBox) {
				return ((TextBox)_control).Text;
			}

			// Any other control type is evaluated as an empty string.
			return "";
		}

		private void AddClientScripts() {
			// JavaScriptStringEncode escapes quotes and backslashes so the text can sit inside the
			// single-quoted literal below.
			string encodedText = HttpUtility.JavaScriptStringEncode(GetTextToEvaluate());

			if (_control is TextBox) {
				TextBox textbox = (TextBox)_control;
				string controlId = textbox.ClientID;

				// The indicator ids are built as this control's ClientID plus "_iWeak", "_iMedium"
				// and "_iStrong", matching the client ids of the child elements.
				string attributeFunction = "EvalPwd(document.getElementById('" + controlId + "').value,'" + ClientID + "_iWeak','" + ClientID + "_iMedium','" + ClientID + "_iStrong')";
				Control.Attributes.Add("onchange", attributeFunction);
				Control.Attributes.Add("onkeyup", attributeFunction);
			}

			// The script is stored under a key that includes this control's ClientID, so several
			// indicators on one page each get their own entry.
			string script = "EvalPwd('" + encodedText + "','" + ClientID + "_iWeak','" + ClientID + "_iMedium','" + ClientID + "_iStrong')";
			((BasePage)this.Page).ClientScriptBlocks[ClientID + "_passwordstrength"] = string.Format(@"
addOnLoad(function() {{ {0}; }});
", script);


		}

		#endregion

		protected override void OnPreRender(EventArgs e) {
			// InitializeControl runs last in pre-render, so the text encoded into the script is
			// the value after data binding and any earlier page code.
			DataBind();
			base.OnPreRender(e);
			InitializeControl();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
