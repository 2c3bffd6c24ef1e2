using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Xml.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Summary description for ListBox.
	/// </summary>
	[ToolboxData("<{0}:ListBox runat=server></{0}:ListBox>")]
	[DefaultProperty("Text")]
	public class ListBox : System.Web.UI.WebControls.ListBox
	{
		private bool _enableEmptyOption					= false;
		private string _emptyOptionText					= "";
		private bool _enableKeySorting					= true;
		private bool _caseSensitiveKeySort			= false;

		/// <summary>
		/// 
		/// </summary>
		public ListBox() : base()
		{
			this.CssClass = "ListBox";
		}

		#region Properties
		[Browsable(true)]
		public virtual bool EnableEmptyOption
		{
			get {return this._enableEmptyOption;}
			set {this._enableEmptyOption = value;}
		}

		[Browsable(true)]
		public virtual string EmptyOptionText
		{
			get {return this._emptyOptionText;}
			set {this._emptyOptionText = value;}
		}

		[Browsable(true)]
		public virtual bool EnableKeySorting
		{
			get {return this._enableKeySorting;}
			set {this._enableKeySorting = value;}
		}

		[Browsable(true)]
		public virtual bool CaseSensitiveKeySort
		{
			get {return this._caseSensitiveKeySort;}
			set {this._caseSensitiveKeySort = value;}
		}

		#endregion Properties

		/// <summary>
		/// 
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls ();

			if (this._enableEmptyOption && this.Items.Count > 0 && !this.Items[0].Text.Equals(this._emptyOptionText))
			{
				this.Items.Insert(0, new ListItem(this._emptyOptionText,""));
			}


		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			//prepare the control for key sorting functionality
			this.PrepareForKeySorting();
		}

		/// <summary>
		/// Adds key sorting functionality to the control by registering a client script on the page if _enableKeySorting
		/// is set to true. The script is placed in the page if it is a BasePage or it is registered with the page otherwise.
		/// </summary>
		private void PrepareForKeySorting()
		{
			if (_enableKeySorting)
			{
				//beginning of code to register the script into the page scripts collection
				string strKeyName = "ListBox_DropDownList_onkeypress";

				// set the control to call the keypress event
				this.Attributes.Add("onkeypress","return " + strKeyName + "(this, " +
					this._caseSensitiveKeySort.ToString().ToLower() + ");");
				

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
					currentPage = ((BasePage)this.Page); 
					currentPage.ClientScriptBlocks[strKeyName] = strKeyBody;
				}
				else
				{
					this.Page.RegisterClientScriptBlock(strKeyName,strScriptBody);
				}
			}
		}

		public virtual string[] GetSelectedValues()
		{
			//temporary collection object so we can dynamically build up the collection
			ArrayList tempCollection = new ArrayList();

			// simply iterate across the items collection
			int count = this.Items.Count;
			for (int i=0; i<count; i++)
			{
				//get the item at this index
				ListItem item = this.Items[i];

				//is the item selected?
				if (item.Selected)
				{
					// if so then add it to the collection of selected values
					tempCollection.Add(item.Value);
				}
			}

			// convert from an arraylist to a string array
			string[] rawResults = new string[tempCollection.Count];
			tempCollection.CopyTo(rawResults);

			// now sort it before returning it
			Array.Sort(rawResults);

			return rawResults;
		}

		public virtual string GetCommaSeparatedSelectedValues(string quoteCharacter)
		{
			StringBuilder commaSeparatedValues = new StringBuilder("");

			// simply iterate across the items collection
			int count = this.Items.Count;
			for (int i=0; i < count; i++)
			{
				//get the item at this index
				ListItem item = this.Items[i];

				//is the item selected?
				if (item.Selected)
				{
					// if so then add it to the collection of selected values
					if (commaSeparatedValues.Length > 0)
					{
						commaSeparatedValues.Append(",");
					}
					commaSeparatedValues.Append(quoteCharacter + item.Value + quoteCharacter);
				}
			}

			return commaSeparatedValues.ToString();
		}

		public virtual string GetCommaSeparatedSelectedValues()
		{
			return this.GetCommaSeparatedSelectedValues("");
		}

	}
}
