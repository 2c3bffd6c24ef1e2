using System;
using System.Collections;
using System.Data;
using System.IO;
using Zendedex.ihawu.Business.TaskManagement;
using Task = Zendedex.ihawu.Business.TaskManagement.Task;

namespace Zendedex.ihawu.Business.Export
{
	public class Exporter
	{
		public Exporter()
		{
		}

		/// <summary>Records the export by the current user, from the request's address, with the notes.</summary>
		public static void CreateAudit(string notes)
		{
			AuditUser audit = new AuditUser();
			audit.UserId = audit.UserIdAffected = User.GetCurrentUser().Id;
			audit.Action = "EXPORT";
			audit.DateRecorded = DateTime.Now;
			audit.IpAddress = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
			audit.Notes = notes;
			audit.Save();
		}

		/// <summary>Writes the active secrets of the organisation as CSV under the task's progress: per template a
		/// header line (template, secret name, folder, its fields), then a line per secret with its values.</summary>
		public void Export(Task task, TextWriter output)
		{
			DataTable secrets = Data.Query("SELECT s.SecretId FROM tbSecret s JOIN tbSecretType t ON t.SecretTypeId = s.SecretTypeId " +
				"WHERE t.OrganizationId = ? AND s.Active = ? ORDER BY t.Name, s.SecretTypeId, s.SecretName", User.CurrentOrganizationId(), true);
			int[] ids = new int[secrets.Rows.Count];
			for (int i = 0; i < ids.Length; i++)
				ids[i] = (int)secrets.Rows[i][0];
			int typeId = Nulls.Numeric;
			task.Run(ids, delegate(int id)
			{
				Secret secret = Secret.Load(id);
				ArrayList header = new ArrayList(new string[] { "Template", "Secret Name", "Folder" });
				ArrayList line = new ArrayList(new string[] { secret.SecretTypeName, secret.SecretName, secret.FolderName });
				foreach (DataRow item in secret.SecretItems.Rows)
				{
					header.Add(item["SecretFieldDisplayName"]);
					line.Add(item["ItemValue"]);
				}
				if (secret.SecretTypeID != typeId)
					WriteLine(output, header);
				WriteLine(output, line);
				typeId = secret.SecretTypeID;
			});
		}

		private static void WriteLine(TextWriter output, ArrayList values)
		{
			for (int i = 0; i < values.Count; i++)
				output.Write((i == 0 ? "\"" : ",\"") + Convert.ToString(values[i]).Replace("\"", "\"\"") + "\"");
			output.Write("\r\n");
		}
	}
}
