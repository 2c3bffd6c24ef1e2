using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A folder of secrets in the tree of its organisation; ParentFolderId is Nulls.Numeric at the
	/// top level. Folder names are unique within the organisation.
	/// </summary>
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
			return Data.LoadOne<Folder>("SELECT * FROM tbFolder WHERE FolderId = ?", folderId);
		}

		/// <summary>The current organisation's folder of that name, or null.</summary>
		public static Folder Load(string folderName)
		{
			return Data.LoadOne<Folder>("SELECT * FROM tbFolder WHERE FolderName = ? AND OrganizationId = ?", folderName, User.CurrentOrganizationId());
		}

		/// <summary>The folder exists in the current organisation.</summary>
		public static bool MayLoad(int folderId)
		{
			Folder folder = Load(folderId);
			return folder != null && folder.OrganizationId == User.CurrentOrganizationId();
		}

		/// <summary>The folders of the current organisation by name.</summary>
		public static Folder[] GetAll()
		{
			return Data.Load<Folder>(Data.Query("SELECT * FROM tbFolder WHERE OrganizationId = ? ORDER BY FolderName", User.CurrentOrganizationId()));
		}

		/// <summary>Deletes the folder and its permissions; its subfolders move up to its parent, its secrets to no folder.</summary>
		public static void Delete(int folderId)
		{
			Folder folder = Load(folderId);
			Data.Execute("UPDATE tbFolder SET ParentFolderId = ? WHERE ParentFolderId = ?", Nulls.ToDb(folder.ParentFolderId), folderId);
			Data.Execute("UPDATE tbSecret SET FolderId = 0 WHERE FolderId = ?", folderId);
			Data.Execute("DELETE FROM tbFolder WHERE FolderId = ?", folderId);
		}

		/// <summary>This folder lies below the folder (folderId).</summary>
		public bool IsChild(int folderId)
		{
			for (Folder parent = Load(ParentFolderId); parent != null; parent = Load(parent.ParentFolderId))
				if (parent.FolderId == folderId)
					return true;
			return false;
		}

		/// <summary>Stores the name and parent; a new folder (FolderId 0) joins the current organisation.</summary>
		public void Save()
		{
			if (FolderId <= 0)
			{
				OrganizationId = User.CurrentOrganizationId();
				FolderId = Data.InsertRow("tbFolder", this, "FolderName", "ParentFolderId", "OrganizationId");
			}
			else
				Data.UpdateRow("tbFolder", "FolderId", FolderId, this, "FolderName", "ParentFolderId");
		}
	}
}
