using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{

	/// <summary>
	/// Extended version of the System.Web.UI.WebControls.DropDownList class.
	/// </summary>
	[ToolboxData("<{0}:DropDownList runat=server></{0}:DropDownList>")]
	[DefaultProperty("Text")]
	public class DropDownList : System.Web.UI.WebControls.DropDownList
	{
		private	bool _enableEmptyOption	= false;
		private	string	_emptyOptionText	= "";
		private	bool _enableKeySorting	= true;
		private	bool _caseSensitiveKeySort	= false;
		private bool _readOnly = false;

		/// <summary>
		/// 
		/// </summary>
		public DropDownList() : base()
		{
			this.CssClass = "DropDownList";
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(true)]
		public virtual	bool ReadOnly
		{
			get {return this._readOnly;}
			set {this._readOnly = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(true)]
		public virtual	bool EnableEmptyOption
		{
			get {return this._enableEmptyOption;}
			set {this._enableEmptyOption = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(true)]
		public virtual	bool EnableKeySorting
		{
			get {return this._enableKeySorting;}
			set {this._enableKeySorting = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(true)]
		public virtual	bool CaseSensitiveKeySort
		{
			get {return this._caseSensitiveKeySort;}
			set {this._caseSensitiveKeySort = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(true)]
		public virtual	string EmptyOptionText
		{
			get {return this._emptyOptionText;}
			set {this._emptyOptionText = value;}
		}

		#region View State Management Methods
		
		protected override void LoadViewState(object savedState)
		{
			// Call the base implementation.
			base.LoadViewState(savedState);

			// Restore this control's state.
			_readOnly = ViewState["ro"] != null && (bool)ViewState["ro"];
		}

		protected override object SaveViewState()
		{
			ViewState["ro"]= _readOnly;
			return base.SaveViewState ();
		}

		#endregion
		
		/// <summary>
		/// Adds key sorting functionality to the control by registering a client script on the page if _enableKeySorting
		/// is set to true. The script is placed in the page if it is a BasePage or it is registered with the page otherwise.
		/// </summary>
		private void PrepareForKeySorting()
		{
			if (_enableKeySorting)
			{
				string strKeyName = "ListBox_DropDownList_onkeypress";

				//lets register the script body
				string strKeyBody = @"
function " + strKeyName + @"(dropdownlist,caseSensitive) {
  // check the keypressBuffer attribute is defined on the dropdownlist 
  var undefined; 
  if (dropdownlist.keypressBuffer == undefined) { 
    dropdownlist.keypressBuffer = ''; 
  } 
  // get the key that was pressed 
  var key = String.fromCharCode(window.event.keyCode); 
  dropdownlist.keypressBuffer += key;
  if (!caseSensitive) {
    // convert buffer to lowercase
    dropdownlist.keypressBuffer = dropdownlist.keypressBuffer.toLowerCase();
  }
  // find if it is the start of any of the options 
  var optionsLength = dropdownlist.options.length; 
  for (var n=0; n < optionsLength; n++) { 
    var optionText = dropdownlist.options[n].text; 
    if (!caseSensitive) {
      optionText = optionText.toLowerCase();
    }
    if (optionText.indexOf(dropdownlist.keypressBuffer,0) == 0) { 
      dropdownlist.selectedIndex = n; 
      return false; // cancel the default behavior since 
                    // we have selected our own value 
    } 
  } 
  // reset initial key to be inline with default behavior 
  dropdownlist.keypressBuffer = key; 
  return true; // give default behavior 
} 
";
				string strScriptBody = // add script tags to ensure script rendered in the right part of the page
					"<script language=\"javascript\" type=\"text/javascript\">\r\n" +
					strKeyBody + 
					"\r\n</script>\r\n";

				BasePage currentPage;
				if (this.Page is BasePage)
				{
					currentPage = (BasePage)this.Page;
					currentPage.ClientScriptBlocks[strKeyName] = strKeyBody;
				}
				else
				{
					this.Page.RegisterClientScriptBlock(strKeyName,strScriptBody);
				}

				// set the control to call the keypress event
				this.Attributes.Add("onkeypress","return " + strKeyName +
					"(this," +
					this._caseSensitiveKeySort.ToString().ToLower() + ");");

				this.Attributes.Add("onkeydown", "if (window.event.keyCode == 13||window.event.keyCode == 9||window.event.keyCode == 27){this.fireEvent('onChange');onchangefired=true;}");
				//This attribute makes it easier to manage for us. We use the autopostback property, which ads a small piece of code before the end of the page and a small piece of 
				//code on the actual Ddl item, the next function then simulates that behaviour cross browser
				this.Attributes.Add("onclick", "if (this.selectedIndex!=" + this.SelectedIndex + " && onchangefired==false) {this.fireEvent('onChange');onchangefired=true;}");
				this.Attributes.Add("onblur", "if (this.selectedIndex!=" + this.SelectedIndex + " && onchangefired==false) {this.fireEvent('onChange')}");
			}
		}

		private void ReplaceSelfWithControl(System.Web.UI.Control control)
		{
			//this is used to render a readOnly veriosn of a control
			int i = this.Parent.Controls.IndexOf(this);
			this.Parent.Controls.AddAt(i,control);
			this.Parent.Controls.Remove(this);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// prepare the control for key sorting functionality			
			this.PrepareForKeySorting();
		}

		/// <summary>
		/// 
		/// </summary>
		public override void DataBind()
		{
			// call the base class DataBind()
			base.DataBind();

			// if the empty option should be enabled and the control is not empty and the first option isn't already the empty option
			// then insert an empty option at the begginning of the listbox
			if (this._enableEmptyOption &&
				this.Items.Count > 0 &&
				!this.Items[0].Text.Equals(this._emptyOptionText))
			{
				this.Items.Insert(0, new ListItem(_emptyOptionText,""));
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (this._readOnly)
			{
				if (this.CssClass != null && this.CssClass.Trim() != "")
				{
					writer.AddAttribute("class", this.CssClass);
				}
				writer.AddAttribute("id", this.ClientID);
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);

				if (this.SelectedItem != null)
					writer.Write(HttpUtility.HtmlEncode(this.SelectedItem.Text));
        
				writer.RenderEndTag();
			}
			else
				base.Render (writer);
		}
	}
}
