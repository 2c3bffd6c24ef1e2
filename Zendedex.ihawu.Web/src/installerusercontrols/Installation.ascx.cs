/*
 * Runs the final install step: once the user accepts the agreement, it applies the application
 * files downloaded in earlier steps and runs the database upgrade scripts for the configured
 * provider. When impersonation is needed it logs on as the configured user for the work and logs
 * out in a finally block. It deletes the update and script folders, appends nothing to web.config,
 * shows the completion link, and records success in view state. A failure in copying or upgrading
 * propagates after the logout and leaves Success unset.
 */
namespace Zendedex.ihawu.Web.installerusercontrols
{
	using System;
	using System.IO;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Zendedex.Foundation.WebControls;
	using Zendedex.ihawu.Business;

	/// <summary>
	///		Summary description for Installation.
	/// </summary>
	public class Installation : InstallStepUserControl, IInstallStep
	{
		protected Zendedex.Foundation.WebControls.PlaceHolder EulaPlaceHolder;
		protected Zendedex.Foundation.WebControls.BusinessValidator IAgreeBusinessValidator;
		protected System.Web.UI.WebControls.Label UpgradedApplicationLabel;
		protected System.Web.UI.WebControls.Label UpgradedDatabaseLabel;
		protected System.Web.UI.WebControls.Label InstallCompleteLabel;
		protected System.Web.UI.WebControls.HyperLink InstallCompleteHyperLink;
		protected System.Web.UI.WebControls.CheckBox IAgreeCheckBox;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Boolean isSuccess = this.Success;
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);	
		}

		public override Boolean Success
		{
			get 
			{
				// Before the step has run, no value exists in view state, and that reads as not
				// successful.
				if (ViewState["Installation_Success"] == null)
				{
					return false;
				}
				else
				{
					return Convert.ToBoolean(ViewState["Installation_Success"]);
				}
			}
			set
			{
				ViewState["Installation_Success"] = value;
			}
		}

		public override string Title
		{
			get
			{
				return "5. Installation";
			}
		}
		
		#region IInstallStep Members
		public override void PreTestSuccess()
		{
			
		}

		public override void TestSuccess()
		{
			// Nothing is installed until the agreement box is ticked; the step returns with
			// Success still false.
			if (IAgreeCheckBox.Checked == false)
			{
				IAgreeBusinessValidator.Fail("You must check 'I Agree'.");
				return;
			}

			// The application root on disk; downloaded files are copied into it, and the script
			// folders and web.config are found under it.
			String path = HttpContext.Current.Server.MapPath("~");
			
			try
			{
				if (InstallProgress.ImpersonationRequired)
				{
					Upgrader.LogonAsUser(InstallProgress.ImpersonationUserName, InstallProgress.ImpersonationPassword);
				}

				//Copy downloaded updates if exist
				if(InstallProgress.DownloadedUpdates)
				{
					// Downloaded updates are expected in the unzip folder under the temporary
					// path; if it is missing, the application part is skipped without error.
					string downloadsPath = System.IO.Path.Combine(TemporaryPath.Get(),"unzip");
					if(Directory.Exists(downloadsPath) == true)
					{
						Upgrader.CopyDirectory(downloadsPath, path);
						UpgradedApplicationLabel.Visible = true;
						// The read-only flags are cleared before deletion, because File.Delete
						// fails on a read-only file.
						RemoveReadOnlyAttributeRecursively(downloadsPath);
						DeleteAllFilesandFoldersRecursively(downloadsPath);
						InstallProgress.UpgradedApplication = true;
					}
				}

				
				// The subfolder under Database holds the scripts for the configured provider,
				// either MsAccess or SqlServer.
				string deltaPath = System.IO.Path.Combine(path, GetDeltaPath());
				// Cleanup removes the whole Database folder, so the other provider's scripts are
				// deleted as well.
				string baseDeltaPath = System.IO.Path.Combine(path, GetBaseDeltaPath());
				if (Directory.Exists(deltaPath))
				{
					DatabaseUpgrader upgrader = new DatabaseUpgrader();
					// An exception here skips the cleanup and completion steps, and the finally
					// block still logs out.
					upgrader.Upgrade(deltaPath);
					UpgradedDatabaseLabel.Visible = true;
					InstallProgress.UpgradedDatabase = true;
					

					try
					{
						//rid Database delta files
						RemoveReadOnlyAttributeRecursively(baseDeltaPath);
					}
					catch
					{ 
						//Just do our best not to leave files sitting around
					}

					try
					{
						DeleteAllFilesandFoldersRecursively(baseDeltaPath);
					}
					catch
					{ 
						//Just do our best not to leave files sitting around
					}

				}

				// Opens web.config in append mode and writes an empty string, so the file length
				// stays the same.
				TouchFile(System.IO.Path.Combine(path, "web.config"));
				
				EulaPlaceHolder.Visible = false;
				InstallCompleteLabel.Visible = true;
				InstallCompleteHyperLink.Visible = true;
				InstallCompleteHyperLink.NavigateUrl = this.ResolveUrl("~");
				// Set only after every step above succeeded.
				this.Success = true; //can only be reset by navigation of wizard

			}
			finally
			{
				// Paired with the logon above on the same flag, so the logout runs even when a
				// step throws.
				if (InstallProgress.ImpersonationRequired)
				{
					Upgrader.Logout();
				}
			}
		}

	    private static string GetDeltaPath()
	    {
	        if (DatabaseConfiguration.IsMsAccess())
	        {
	            return @"Database\MsAccess";
	        }

	        return @"Database\SqlServer";
		}

        private static string GetBaseDeltaPath()
        {
            return @"Database";
        }

        #endregion

		private static void TouchFile(String file)
		{
			using(FileStream fileStream = File.Open(file, FileMode.Append))
			{
				StreamWriter writer = new StreamWriter(fileStream);
				writer.Write(""); //doesn't change file size even though it shows 0kb
			}
		}

		private static void RemoveReadOnlyAttributeRecursively(string folder)
		{
			// Only the attributes of files are changed; subfolders are handled by the recursive
			// call below.
			string[] files = Directory.GetFiles(folder);
			foreach (string file in files)
			{
				File.SetAttributes(file, FileAttributes.Normal);
			}

			string[] directories = Directory.GetDirectories(folder);
			foreach (string directory in directories)
			{
				RemoveReadOnlyAttributeRecursively(directory);
			}
		}

		/// <summary>
		/// The whole folder tree is deleted from the bottom up: files first, then subfolders, then
		/// the folder itself, which by then is empty as the non-recursive Directory.Delete
		/// requires.
		/// </summary>
		private static void DeleteAllFilesandFoldersRecursively(string folder)
		{
			string[] files = Directory.GetFiles(folder);
			foreach (string file in files)
			{
				// Clearing attributes first lets read-only files be deleted.
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}

			string[] directories = Directory.GetDirectories(folder);
			foreach (string dir in directories)
			{
				DeleteAllFilesandFoldersRecursively(dir);
			}
			Directory.Delete(folder);
		}

		
	}
}
