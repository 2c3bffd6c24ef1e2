using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.UI;
using Zendedex.ihawu.Business.Resource;

namespace Zendedex.ihawu.Business.Import
{
	/// <summary>
	/// Secrets pasted as text, one per line: the secret name, then a value per field of the template,
	/// separated by tabs (when the text holds any) or else by commas.
	/// </summary>
	public class Importer
	{
		public Importer()
		{
		}

		private static ArrayList Columns(int secretTypeId)
		{
			ArrayList columns = new ArrayList();
			columns.Add("Secret Name");
			foreach (DataRow field in new SecretType().GetAllSecretFields(secretTypeId).Rows)
				columns.Add(field["SecretFieldDisplayName"]);
			return columns;
		}

		public static string GetColumns(int secretTypeId)
		{
			return string.Join(", ", (string[])Columns(secretTypeId).ToArray(typeof(string)));
		}

		/// <summary>A row per non-blank line with the values in the template's columns and, last, the line's error ("" when none).</summary>
		public DataTable Parse(string text, int secretTypeId)
		{
			SecretType type = Array.Find(SecretType.GetAllActive(), delegate(SecretType t) { return t.TypeID == secretTypeId; });
			ArrayList columns = Columns(secretTypeId);
			DataTable table = new DataTable();
			foreach (string column in columns)
				table.Columns.Add(column);
			table.Columns.Add("Error");
			char separator = text.IndexOf('\t') >= 0 ? '\t' : ',';
			foreach (string line in text.Split('\n'))
			{
				if (line.Trim().Length == 0)
					continue;
				string[] values = line.Split(separator);
				DataRow row = table.NewRow();
				for (int i = 0; i < values.Length && i < columns.Count; i++)
					row[i] = values[i].Trim();
				string name = (string)row[0];
				if (type == null)
					row["Error"] = "The template is not available.";
				else if (values.Length != columns.Count)
					row["Error"] = string.Format("{0} values expected, {1} found.", columns.Count, values.Length);
				else if (name.Length == 0)
					row["Error"] = new ResourceProvider().GetMessage("EnterSecretName");
				else if (type.NamePattern != null && type.NamePattern.Trim().Length != 0 && !Regex.IsMatch(name, type.NamePattern))
					row["Error"] = type.NamePatternErrorMessage ?? new ResourceProvider().GetMessage("DefaultNamingPatternMessage");
				else
					row["Error"] = "";
				table.Rows.Add(row);
			}
			return table;
		}

		public bool HasErrors(DataTable importTable)
		{
			foreach (DataRow row in importTable.Rows)
				if (Convert.ToString(row[importTable.Columns.Count - 1]).Length > 0)
					return true;
			return false;
		}
	}
}
