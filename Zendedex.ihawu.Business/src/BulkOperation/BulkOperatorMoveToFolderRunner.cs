/*
 * Moves a list of secrets into one folder through Task.Run, which hands each id in SecretIds to
 * the delegate. Task, FolderId and SecretIds must be set before Run.
 */
using System;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.BulkOperation
{
	public class BulkOperatorMoveToFolderRunner
	{
		public Task Task { get; set; }

		public int FolderId { get; set; }

		public int[] SecretIds { get; set; }

		public BulkOperatorMoveToFolderRunner()
		{
		}

		/// <summary>Moves each secret the current user may edit into the folder.</summary>
		public void Run()
		{
			Task.Run(SecretIds, delegate(int secretId)
			{
				Secret secret = SecretPermission.Demand(secretId, SecretPermission.PermissionType.Edit);
				secret.FolderId = FolderId;
				secret.Save();
			});
		}
	}
}
