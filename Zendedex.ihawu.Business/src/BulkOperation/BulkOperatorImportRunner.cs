using System;
using System.Data;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.BulkOperation
{
	public class BulkOperatorImportRunner
	{
		public Task Task { get; set; }

		public DataTable BulkOperationTable { get; set; }

		public int SecretType { get; set; }

		public BulkOperatorImportRunner()
		{
		}

		/// <summary>Creates a secret of the template, outside any folder, from each row of the table (name, then the field values).</summary>
		public void RunImport()
		{
			int[] rows = new int[BulkOperationTable.Rows.Count];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = i;
			Task.Run(rows, delegate(int i)
			{
				DataRow row = BulkOperationTable.Rows[i];
				Secret secret = new Secret();
				secret.SecretTypeID = SecretType;
				secret.SecretName = (string)row[0];
				foreach (DataRow item in secret.SecretItems.Rows)
					item["ItemValue"] = row[secret.SecretItems.Rows.IndexOf(item) + 1];
				secret.Save();
			});
		}
	}
}
