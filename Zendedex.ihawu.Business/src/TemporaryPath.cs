using System.IO;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The application's own temporary folder.
	/// </summary>
	public class TemporaryPath
	{
		private TemporaryPath()
		{
		}

		public static string Get()
		{
			string path = Path.Combine(Path.GetTempPath(), "zendedex");
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
