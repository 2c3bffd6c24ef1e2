using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// Gives the URL of the current user's web passwords a scheme ("http://") where it has none, so that
	/// the toolbar finds them by URL (Searcher.SearchWebPasswordForUrl).
	/// </summary>
	public class WebPasswordFixer
	{
		public static void FixMyWebPasswords()
		{
			User user = User.GetCurrentUser();
			foreach (Secret secret in Searcher.GetMyWebPasswords())
			{
				DataRow url = secret.SecretItems.Rows[0];
				string value = Convert.ToString(url["ItemValue"]);
				if (value.Length > 0 && value.IndexOf("://") < 0 && SecretPermission.UserHasPermission(secret.Id, user, SecretPermission.PermissionType.Edit))
				{
					url["ItemValue"] = "http://" + value;
					secret.Save();
				}
			}
		}
	}
}
