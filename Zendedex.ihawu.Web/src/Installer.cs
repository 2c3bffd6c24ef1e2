/*
 * Runs a step-by-step install and upgrade wizard built from six user controls, each an
 * IInstallStep. The steps are loaded once and added to repeater items as those items are created.
 * All of them stay on the page, and OnPreRender makes only the step at CurrentStepNumber visible;
 * that number is kept in view state. Next asks the current step to test itself and moves forward
 * only on success, then prepares the new step; Previous moves back. Once the product is installed,
 * Page_Load requires a signed-in user who is allowed to upgrade.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using Zendedex.ihawu.Business;
using Zendedex.ihawu.Web.installerusercontrols;

using Zendedex.Foundation.WebControls;
using my = Zendedex.Foundation.WebControls;
using PlaceHolder = System.Web.UI.WebControls.PlaceHolder;

namespace Zendedex.ihawu.Web
{
	/// <summary>
	/// Installer takes care of on-site upgrades and initial installs.
	/// </summary>
	public class Installer : PageBase
	{
		protected MasterPage masterPage;

		/// <summary>
		/// Stays null until InstallSteps is first read, then holds the same control instances for
		/// the rest of the request.
		/// </summary>
		private IInstallStep[] _installSteps=null;

		private IInstallStep[] InstallSteps
		{
			get
			{
				if(_installSteps == null)
				{
					// The array order is the wizard order: CurrentStepNumber indexes into it, and
					// IsLastStep compares against its length (index 5 of 6).
					_installSteps = new IInstallStep[6]
					{
						(IInstallStep)LoadControl("~/installerusercontrols/PrerequisiteWriteAccess.ascx"),
						(IInstallStep)LoadControl("~/installerusercontrols/EncryptionKeyGeneration.ascx"),
						(IInstallStep)LoadControl("~/installerusercontrols/PrerequisiteDatastore.ascx"),
						(IInstallStep)LoadControl("~/installerusercontrols/DownloadUpdates.ascx"),
						(IInstallStep)LoadControl("~/installerusercontrols/Installation.ascx"),
						(IInstallStep)LoadControl("~/installerusercontrols/Complete.ascx")
					};
				}

				return _installSteps;
			}
		}

		int CurrentStepNumber
		{
			get
			{
				// With no stored value the wizard starts on the first step, index 0.
				if (ViewState["csn"] != null)
					return Convert.ToInt32(ViewState["csn"]);
				else
					return 0;
			}
			set
			{
				ViewState["csn"] = value;
			}
		}

		IInstallStep CurrentStep
		{
			get {return _installSteps[CurrentStepNumber];}
		}

		protected Zendedex.Foundation.WebControls.Button NextButton;
		protected Zendedex.Foundation.WebControls.Button PreviousButton;
		protected my.Repeater InstallerRepeater;
		protected Zendedex.Foundation.WebControls.Label StepTitleLabel;
		protected PlaceHolder InstallerHeaderPlaceHolder;
		protected PlaceHolder DefaultButtonPlaceHolder;
		protected HtmlAnchor ReleaseNotesHyperLink;
		protected Zendedex.ihawu.Web.customcontrols.NewDialog Dialog1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.StyleSheets["installer"]=ResolveUrl("style/installer.css");

			// On a fresh install there are no users yet, so the login and permission checks
			// apply only once installed: on every request, postbacks too once a user exists.
			if (Upgrader.IsInstalled() && (!IsPostBack || Business.User.GetAllEnabled().Length > 0))
			{
				if(!Business.User.IsAuthenticated())
				{
					// Unauthenticated users are sent to the login page with a return URL that
					// brings them back to the installer.
					Response.Redirect("~/login.aspx?ReturnUrl=installer.aspx", true);
					Response.End();
					return;
				}
			
				if(!Global.GetCurrentUser().IsAllowedToUpgrade())
				{
					// The refusal is written as a bare HTML page and the response is ended, so the
					// wizard itself is never rendered for this user.
					RenderNoCachingHeaders();

					HttpContext.Current.Response.Write(
						"\r\n<html>\r\n<body bgcolor=\"#ffffff\">\r\n<font face=\"tahoma, verdana\" size=\"2\"><b>\r\n" +
						"<font color=\"red\">For security reasons, only administrators can upgrade Secret Server." +
						"<br/><br/>Please ask your Secret Server administrator to upgrade your installation." + 
						"</font>\r\n<br/><br/>\r\n" +
						"<a href=\"" + ResolveUrl("~") + "\">Back</a>\r\n" +
						"</b></font>\r\n</body>\r\n</html>\r\n");

					HttpContext.Current.Response.End();

					return;
				}
			}

			// The repeater is bound only on the first request. On postbacks it rebuilds its items
			// from view state, which raises ItemCreated again and re-adds the step controls.
			if (!IsPostBack)
			{
				this.InstallerRepeater.DataSource = this.InstallSteps;
				this.InstallerRepeater.DataBind();

				this.ReleaseNotesHyperLink.HRef = Upgrader.GetReleaseNotesUrl();
				this.ReleaseNotesHyperLink.Target = "_blank";
			}
		}

		bool IsLastStep
		{
			get
			{
				return CurrentStepNumber == this.InstallSteps.Length - 1;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Previous is hidden on the first step, so the step number cannot be moved below zero
			// from the page.
			this.PreviousButton.Visible = CurrentStepNumber > 0;
			this.NextButton.Visible = true;

			// On the final step Previous and the installer header are hidden, so the user cannot
			// go back past completion.
			if(IsLastStep)
			{
				PreviousButton.Visible = false;
				NextButton.Visible = true;
				InstallerHeaderPlaceHolder.Visible = false;
			}

			if(this.NextButton.Visible)
			{
				DefaultButtonPlaceHolder.Visible = true;
			}

			// Every step control stays in the control tree so its state survives postbacks. Only
			// the current one is shown, and it also supplies the title text and the title's
			// visibility.
			for(int i=0;i<this.InstallSteps.Length;i++)
			{
				IInstallStep step=InstallSteps[i];

				if(CurrentStepNumber == i)
				{
					StepTitleLabel.Text = step.Title;
					StepTitleLabel.Visible = step.ShowTitle;
				}

				((UserControl)step).Visible = CurrentStepNumber == i;
			}

			base.OnPreRender(e);
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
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
			this.InstallerRepeater.ItemCreated+=new RepeaterItemEventHandler(InstallerRepeater_ItemCreated);
			this.InstallerRepeater.ItemDataBound += new RepeaterItemEventHandler(InstallerRepeater_ItemDataBound);
			this.NextButton.Click += new EventHandler(NextButton_Click);
			this.PreviousButton.Click += new EventHandler(PreviousButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void InstallerRepeater_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			switch(e.Item.ItemType)
			{
				case ListItemType.Item:
				case ListItemType.AlternatingItem:
					break;
			}
		}

		private void InstallerRepeater_ItemCreated(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			// Only data items hold a step. ItemIndex matches the step's position because the
			// repeater was bound to InstallSteps in the same order.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				PlaceHolder ph=(PlaceHolder)e.Item.FindControl("InstallerPlaceHolder");
				ph.Controls.Add((UserControl)InstallSteps[e.Item.ItemIndex]);
			}
		}
		
		private void NextButton_Click(object sender, System.EventArgs e)
		{
			// The step tests itself before Success is read. The wizard stays put if the test fails
			// or if this is already the last step.
			CurrentStep.TestSuccess();

			if(CurrentStep.Success && CurrentStepNumber < this.InstallSteps.Length-1)
			{
				CurrentStepNumber++;
				// After the increment, CurrentStep refers to the step being entered, so
				// PreTestSuccess runs on that new step.
				CurrentStep.PreTestSuccess();
			}
		}

		private void PreviousButton_Click(object sender, System.EventArgs e)
		{
			// This guard keeps the index at zero or above.
			if(CurrentStepNumber>0)
			{
				CurrentStepNumber--;
			}
		}

	}
}
