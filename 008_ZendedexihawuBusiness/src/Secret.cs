using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Secret
	{
		public int Id { get; set; }

		public string SecretName { get; set; }

		public int SecretTypeID { get; set; }

		public string SecretTypeName { get; set; }

		public int FolderId { get; set; }

		public string FolderName { get; set; }

		public bool Active { get; set; }

		public bool AutoChangeOnExpiration { get; set; }

		public DateTime Created { get; set; }

		public DateTime ExpiredFieldChangedDate { get; set; }

		public DataTable SecretItems { get; set; }

		public Secret()
		{
		}

		public static Secret Load(int secretId)
		{
			throw new NotImplementedException();
		}

		public static bool MayLoad(int secretId)
		{
			throw new NotImplementedException();
		}

		public static void AddAuditView(int secretId)
		{
			throw new NotImplementedException();
		}

		public bool MayShare()
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}

		public bool GetIsFavorite(int userId)
		{
			throw new NotImplementedException();
		}

		public void SetAsFavorite(bool isFavorite, int userId)
		{
			throw new NotImplementedException();
		}
	}
}
