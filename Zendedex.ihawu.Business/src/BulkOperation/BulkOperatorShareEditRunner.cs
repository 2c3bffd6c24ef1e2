using System;
using System.Data;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.BulkOperation
{
	public class BulkOperatorShareEditRunner
	{
		public Task Task { get; set; }

		public DataTable BulkOperationTable { get; set; }

		public int[] SecretIds { get; set; }

		public BulkOperatorShareEditRunner()
		{
		}

		/// <summary>Gives each secret the current user may share exactly the permissions of the table.</summary>
		public void RunShareEdit()
		{
			Task.Run(SecretIds, delegate(int secretId)
			{
				SecretPermission.Demand(secretId, SecretPermission.PermissionType.Share);
				new SecretPermission().ReplacePermissionSet(secretId, BulkOperationTable);
			});
		}
	}
}
