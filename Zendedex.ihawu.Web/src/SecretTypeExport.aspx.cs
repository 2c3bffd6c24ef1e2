namespace Zendedex.ihawu.Web
{
	#region

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Zendedex.ihawu.Business;
	using Zendedex.ihawu.Business.SecretTypeDesigner;

	#endregion // using

	/// <summary>
	///		Secret Type Export/Import Page
	/// </summary>
	public class SecretTypeExport : AdministrationBase
	{
		protected global::Zendedex.Foundation.WebControls.Button BackButton;
		protected global::Zendedex.Foundation.WebControls.TextBox ExportTextBox;
		protected global::System.Web.UI.HtmlControls.HtmlAnchor copyToClipBoardLink;
		protected global::System.Web.UI.WebControls.Image CopyImage;
	
		/// <summary>
		/// Page_Load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, EventArgs e)
		{
			// Must run before CopyToClipboard, which reads the text box to build the script;
			// without it the copied XML would be empty.
			BindXml();
            CopyToClipboard();
		}

        /// <summary>
        /// Adds support for copy to clipboard
        /// Copies Secret Type XML to Clipboard for ctrl + c
        /// </summary>
        private void CopyToClipboard()
        {
            // The XML is embedded, escaped, in a single-quoted JavaScript literal, so it must hold no
            // line breaks; the handler returns false so the anchor does not navigate.
            copyToClipBoardLink.Attributes.Add("onClick", "copyToClipboardNoMinimize(convertToXmlFromEncoded('" + Escaper.EscapeForJavaScriptUse(GetXmlForCopyToClipboard()) + "'));alert('Copied to clipboard.'); return false;");
            this.copyToClipBoardLink.Visible = true;
        }

        private string GetXmlForCopyToClipboard()
        {
            // Strips both \n and \r, so CRLF and bare LF line endings both collapse to one line.
            return ExportTextBox.Text.Replace("\n", "").Replace("\r", "");
        }

		/// <summary>
		/// Binds Xml to CustomSecretFormat xml field
		/// </summary>
		private void BindXml()
		{
			// A missing or zero id leaves the text box unchanged, so nothing is exported.
			int secretTypeId = GetSecretTypeId();
			if (secretTypeId > 0)
			{
				Zendedex.ihawu.Business.SecretType secretType = Zendedex.ihawu.Business.SecretType.Get(secretTypeId);
				Zendedex.ihawu.Business.SecretTypeDesigner.SecretType exportSecretType = SecretTypeConverter.ExportSecretType(secretType);
				this.ExportTextBox.Text = Zendedex.ihawu.Business.SecretTypeDesigner.SecretType.ToXml(exportSecretType);
			}
		}

		/// <summary>
		/// Gets the SecretTypeId from the query string
		/// </summary>
		/// <returns>SecretTypeId</returns>
		private int GetSecretTypeId()
		{
			// A missing parameter gives null, which Convert.ToInt32 turns into 0; non-numeric text
			// throws a FormatException.
			return Convert.ToInt32(Request.QueryString.Get("secrettypeid"));
		}

		protected override void OnInit(EventArgs e)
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
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
		}

		private void BackButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("~/SecretTypes.aspx");
		}
	}
}
