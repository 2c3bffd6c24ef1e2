namespace Zendedex.ihawu.Web
{
	using System;
	using System.Web;
	using System.Web.UI;
	using Zendedex.Foundation.WebControls;
	using Zendedex.ihawu.Business;

	/// <summary>
	///		Summary description for CollapseExpand.
	/// </summary>
	public class Collapse : System.Web.UI.Page
	{

		protected override void OnInit(EventArgs e)
		{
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
		}

		/// <summary>
		/// Stores the collapsed state of the home folder dialog for the user: "1" collapses, "0"
		/// expands, and any other value leaves it unchanged.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{   
			String collapse = Request.QueryString["HomeFolderDialog"];
			if(collapse == "1")
			{
				UserSettings.SetHomeFolderDialogCollapsedValue(true);
			}
			else if(collapse == "0")
			{
				UserSettings.SetHomeFolderDialogCollapsedValue(false);
			}
		}
	}
}
