/*
 * Startup gives each video property a unique .wmv path in the user's temp folder and writes the
 * embedded Password Corral, KeePass and Password Safe video bytes to their paths. Other code can
 * then read those paths from the App instance. Exit deletes those three files.
 */
using System;
using System.IO;

namespace Importer
{

	public partial class App
	{
		public string PasswordCorralVideoFile { get; private set; }
		public string KeePassVideoFile { get; private set; }
		public string PasswordSafeVideoFile { get; private set; }
		public string PasswordsMaxVideoFile { get; private set; }

		private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
		{
			// A fresh GUID for each path keeps the files apart from one another and from files
			// left by earlier runs.
			PasswordCorralVideoFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wmv");
			KeePassVideoFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid()+ ".wmv");
			PasswordSafeVideoFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid()+ ".wmv");
			PasswordsMaxVideoFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wmv");

			// FileMode.Create truncates any existing file at the path, and the using block
			// disposes the stream even if Write throws.
			using (var fileStream = new FileStream(PasswordCorralVideoFile, FileMode.Create, FileAccess.ReadWrite))
			{
				fileStream.Write(Media.ResourceData.PasswordCorralExportVideo,0, Media.ResourceData.PasswordCorralExportVideo.Length);
				fileStream.Close();
			}

			using (var fileStream = new FileStream(KeePassVideoFile, FileMode.Create, FileAccess.ReadWrite))
			{
				fileStream.Write(Media.ResourceData.KeePassExportVideo,0, Media.ResourceData.KeePassExportVideo.Length);
				fileStream.Close();
			}

			using (var fileStream = new FileStream(PasswordSafeVideoFile, FileMode.Create, FileAccess.ReadWrite))
			{
				fileStream.Write(Media.ResourceData.PasswordSafeExportVideo, 0, Media.ResourceData.PasswordSafeExportVideo.Length);
				fileStream.Close();
			}
		
		}

		private void Application_Exit(object sender, System.Windows.ExitEventArgs e)
		{
			// Any failure to delete, such as a file still held open, is swallowed so that it
			// cannot stop the application from exiting.
			try
			{
				File.Delete(PasswordCorralVideoFile);
				File.Delete(PasswordSafeVideoFile);
				File.Delete(KeePassVideoFile);
			}
			catch (Exception)
			{
			}
		}
	}
}
