/*
 * Installer step that compares the local version with the latest one in the update repository and,
 * when an update exists, downloads and unpacks it. The step's pass flag is stored in session
 * state, so it survives postbacks, and once it is true Page_Load does nothing. Page_Load sets the
 * version and status text and decides whether the step passes already; TestSuccess acts only when
 * that status reads as update available. It downloads upgrade.zip, impersonating a user when
 * needed, and unpacks it into a fresh directory under the temporary path before marking the step
 * and the install progress as done.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.installerusercontrols {
	public class DownloadUpdates : InstallStepUserControl, IInstallStep {
		private const string SUCCESS_KEY = "DownloadUpdates_Success";
		/// <summary>
		/// The same text serves as a marker: TestSuccess compares the status literal against it, so
		/// changing it here changes both sides.
		/// </summary>
		private string UpdateIsAvailableMessage = "Update is available for download!";

		protected System.Web.UI.WebControls.Literal CurrentVersionLiteral;
		protected System.Web.UI.WebControls.Literal LatestVersionLiteral;
		protected System.Web.UI.WebControls.Literal StatusLiteral;

		private void Page_Load(object sender, System.EventArgs e) {
			if (Success) { return; }

			var currentVersion = Upgrader.GetLocalVersion();
			var latestVersion = "";
			var failedToConnectToRepository = false;
			// Any exception from the version lookup counts as being unable to reach the
			// repository.
			try {
				latestVersion = Upgrader.GetLatestVersion();
			} catch (Exception) {
				failedToConnectToRepository = true;
			}

			var iHawkIsInstalled = Upgrader.IsInstalled();
			// The local version is shown only when a copy is already installed.
			var currentVersionMessage = iHawkIsInstalled ? currentVersion : "NOT YET INSTALLED";
			CurrentVersionLiteral.Text = currentVersionMessage;

			if (failedToConnectToRepository) {
				StatusLiteral.Text = "";
				var messageAboutNotBeingAbleToConnectToServer = "Not able to connect to the Internet to check for updates.";
				LatestVersionLiteral.Text = messageAboutNotBeingAbleToConnectToServer;
				// An existing installation fails the step when the latest version cannot be
				// checked; only a fresh install may continue offline.
				if (iHawkIsInstalled) {
					Success = false;
					return;
				}
				//allow user to go ahead with local install
				Success = true;
				// The literal renders raw HTML, so the appended markup shows as line breaks and
				// bold text.
				LatestVersionLiteral.Text = messageAboutNotBeingAbleToConnectToServer + "<br/><br/><b>You *can* still install this version. Click 'Next' to continue install.</b>";
				return;
			}


			LatestVersionLiteral.Text = latestVersion;

			// Equal or newer local versions count as up to date, and the step passes.
			if (Upgrader.CompareVersions(currentVersion, latestVersion) >= 0) {
				StatusLiteral.Text = "You are already using the latest version.";
				Success = true;
				return;
			}

			// Success stays false here, for example when CompareVersions returns a negative value,
			// so the step waits for TestSuccess to download the update.
			StatusLiteral.Text = UpdateIsAvailableMessage;

			return;
		}


		/// <summary>
		/// Nothing needs preparing before TestSuccess for this step.
		/// </summary>
		public override void PreTestSuccess() { }

		public override void TestSuccess() {
			if (StatusLiteral.Text == UpdateIsAvailableMessage) {
				try {
					// Impersonation wraps the download and unzip so file access runs under the
					// configured account; the finally block always ends it.
					if (InstallProgress.ImpersonationRequired) {
						Upgrader.LogonAsUser(InstallProgress.ImpersonationUserName, InstallProgress.ImpersonationPassword);
					}

					string downloadUpdateFileName = @"upgrade.zip";
					string downloadUpdatePath = Upgrader.GetUpgrade(downloadUpdateFileName);

					// Unzip
					string unzipDirectory = Path.Combine(TemporaryPath.Get(), "unzip");
					// Any earlier unzip directory is deleted recursively so files from a previous
					// run are not mixed with the new package.
					if (Directory.Exists(unzipDirectory)) {
						Directory.Delete(unzipDirectory, true);
					}
					Directory.CreateDirectory(unzipDirectory);

					Upgrader.Unzip(downloadUpdatePath, unzipDirectory);

					// Success, once the files are unpacked
					Success = true;

					StatusLiteral.Text = "Update has been downloaded and unpackaged!";

					InstallProgress.DownloadedUpdates = true;
				} finally {
					if (InstallProgress.ImpersonationRequired) {
						Upgrader.Logout();
					}
				}
			}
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

		public bool Success {
			get {
				// A missing session entry reads as false, so a new session starts with the step
				// not passed.
				object o = HttpContext.Current.Session.Contents[SUCCESS_KEY];
				if (o == null) {
					return false;
				} else {
					return Convert.ToBoolean(o);
				}
			}
			set {
				HttpContext.Current.Session.Contents[SUCCESS_KEY] = value;
			}
		}

		public override string Title {
			get {
				// Shown as the step's heading in the installer sequence.
				return "4. Download Updates";
			}
		}
	}
}
