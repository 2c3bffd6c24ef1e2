using System;
using System.Collections;

namespace Zendedex.ihawu.Business
{
	public class Searcher
	{
		/// <summary>The secrets the current user may view whose name contains the term, in the folder and of the
		/// template given (-1: any), by name.</summary>
		public static ArrayList Search(string searchTerm, SearcherActive active, int folderId, int secretTypeId)
		{
			User user = User.GetCurrentUser();
			if (user == null)
				return new ArrayList();
			return new ArrayList(Data.Load<Secret>(Data.Query(Secret.Select + "WHERE s.SecretName LIKE ? AND (? < 0 OR s.FolderId = ?) AND (? < 0 OR s.SecretTypeId = ?) " +
				"AND s.SecretId IN (" + SecretPermission.ViewableSecrets + ") ORDER BY s.SecretName",
				"%" + searchTerm + "%", folderId, folderId, secretTypeId, secretTypeId, user.Id, true)));
		}

		/// <summary>The current user's web passwords whose URL (their first field) is on the host of the url.</summary>
		public static ArrayList SearchWebPasswordForUrl(string url)
		{
			ArrayList found = new ArrayList();
			Uri uri, secretUri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				return found;
			foreach (Secret secret in GetMyWebPasswords())
			{
				if (Uri.TryCreate(Convert.ToString(secret.SecretItems.Rows[0]["ItemValue"]), UriKind.Absolute, out secretUri)
					&& string.Compare(secretUri.Host, uri.Host, true) == 0)
					found.Add(secret);
			}
			return found;
		}

		/// <summary>The secrets of the "Web Password" template (URL, Username, Password, ...) the current user may view.</summary>
		internal static Secret[] GetMyWebPasswords()
		{
			User user = User.GetCurrentUser();
			if (user == null)
				return new Secret[0];
			return Data.Load<Secret>(Data.Query(Secret.Select + "WHERE t.Name = ? AND s.SecretId IN (" + SecretPermission.ViewableSecrets + ") ORDER BY s.SecretName",
				"Web Password", user.Id, true));
		}
	}
}
