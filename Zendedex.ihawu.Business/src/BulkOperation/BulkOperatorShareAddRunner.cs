using System;
using System.Data;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.BulkOperation
{
	public class BulkOperatorShareAddRunner
	{
		public Task Task { get; set; }

		public DataTable BulkOperationTable { get; set; }

		public int[] SecretIds { get; set; }

		public BulkOperatorShareAddRunner()
		{
		}

		/// <summary>Adds the permissions of the table (GroupID, Read, Write, ModifyShare) to each secret the current user may share.</summary>
		public void RunShareAdd()
		{
			Task.Run(SecretIds, delegate(int secretId)
			{
				SecretPermission.Demand(secretId, SecretPermission.PermissionType.Share);
				foreach (DataRow row in BulkOperationTable.Rows)
					SecretPermissionSet.Grant(secretId, row);
			});
		}
	}
}
