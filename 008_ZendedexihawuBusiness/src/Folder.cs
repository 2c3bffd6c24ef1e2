using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class Folder
	{
		public int FolderId { get; set; }

		public string FolderName { get; set; }

		public int ParentFolderId { get; set; }

		public int OrganizationId { get; set; }

		public Folder()
		{
		}

		public static Folder Load(int folderId)
		{
			throw new NotImplementedException();
		}

		public static Folder Load(string folderName)
		{
			throw new NotImplementedException();
		}

		public static bool MayLoad(int folderId)
		{
			throw new NotImplementedException();
		}

		/// <summary>The folders of the current organisation by name.</summary>
		public static Folder[] GetAll()
		{
			return Data.Load<Folder>(Data.Query("SELECT * FROM tbFolder WHERE OrganizationId = ? ORDER BY FolderName", User.CurrentOrganizationId()));
		}

		public static void Delete(int folderId)
		{
			throw new NotImplementedException();
		}

		public bool IsChild(int folderId)
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}
	}
}
