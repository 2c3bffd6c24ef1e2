using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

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

		public static ArrayList SearchWebPasswordForUrl(string url)
		{
			throw new NotImplementedException();
		}
	}
}
