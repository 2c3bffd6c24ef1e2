using System;
using System.Collections;
using System.Data;
using Zendedex.ihawu.Business.SecretTypeDesigner;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A secret template: its header in tbSecretType and its fields in tbSecretField.
	/// ExpirationFieldId and PasswordTypeId are Nulls.Numeric when not set.
	/// </summary>
	public class SecretType
	{
		private static readonly string[] Columns = {
			"Name", "SecretTypeDescription", "Active", "OrganizationId", "NamePattern", "NamePatternErrorMessage",
			"ExpirationFieldId", "ExpirationDays", "SecretNameHistoryLength", "PasswordTypeId", "PasswordTypeReady" };
		private static readonly string[] FieldColumns = {
			"SecretTypeId", "SecretFieldName", "SecretFieldDisplayName", "SecretFieldDescription", "SortOrder", "Required",
			"MustEncrypt", "DataType", "IsPassword", "IsUrl", "IsNotes", "IsIndexable", "HistoryLength",
			"GeneratePasswordLength", "GeneratePasswordCharacterSet", "PasswordTypeFieldId" };
		private const string Select = "SELECT SecretTypeId AS TypeID, Name, SecretTypeDescription, Active, OrganizationId, NamePattern, " +
			"NamePatternErrorMessage, ExpirationFieldId, ExpirationDays, SecretNameHistoryLength, PasswordTypeId, PasswordTypeReady FROM tbSecretType";

		public int TypeID { get; private set; }

		public string Name { get; set; }

		public string SecretTypeDescription { get; set; }

		public bool Active { get; set; }

		public int OrganizationId { get; set; }

		public string NamePattern { get; set; }

		public string NamePatternErrorMessage { get; set; }

		public int ExpirationFieldId { get; set; }

		public int ExpirationDays { get; set; }

		public int SecretNameHistoryLength { get; set; }

		public int PasswordTypeId { get; set; }

		public bool PasswordTypeReady { get; set; }

		/// <summary>Fields of an imported template, inserted by its first Save.</summary>
		internal SecretField[] ImportedFields { get; set; }

		public SecretType()
		{
			ExpirationFieldId = Nulls.Numeric;
			PasswordTypeId = Nulls.Numeric;
		}

		public static SecretType Get(int secretTypeId)
		{
			return Data.LoadOne<SecretType>(Select + " WHERE SecretTypeId = ?", secretTypeId);
		}

		public static SecretType[] GetAll()
		{
			return Data.Load<SecretType>(Data.Query(Select + " WHERE OrganizationId = ? ORDER BY Name", User.CurrentOrganizationId()));
		}

		public static SecretType[] GetAllActive()
		{
			return Data.Load<SecretType>(Data.Query(Select + " WHERE OrganizationId = ? AND Active = ? ORDER BY Name", User.CurrentOrganizationId(), true));
		}

		public void Save()
		{
			if (TypeID > 0)
			{
				Data.UpdateRow("tbSecretType", "SecretTypeId", TypeID, this, Columns);
				return;
			}
			TypeID = Data.InsertRow("tbSecretType", this, Columns);
			if (ImportedFields == null)
				return;
			for (int i = 0; i < ImportedFields.Length; i++)
				InsertRequiredFields(SecretTypeConverter.ToFieldRow(ImportedFields[i], TypeID, i + 1));
			ImportedFields = null;
		}

		/// <summary>The template's fields in their sort order.</summary>
		public DataTable GetAllSecretFields(int secretTypeId)
		{
			return Data.Query("SELECT * FROM tbSecretField WHERE SecretTypeId = ? ORDER BY SortOrder, SecretFieldId", secretTypeId);
		}

		public DataTable GetAllPasswordFields()
		{
			return Data.Query("SELECT * FROM tbSecretField WHERE SecretTypeId = ? AND IsPassword = ? ORDER BY SortOrder, SecretFieldId", TypeID, true);
		}

		/// <summary>One row per secret made from the template.</summary>
		public DataTable GetTotalAffectedSecrets(int secretTypeId)
		{
			return Data.Query("SELECT SecretId FROM tbSecret WHERE SecretTypeId = ?", secretTypeId);
		}

		public void UpdateSecretField(DataRow secretFieldRow)
		{
			ArrayList values = new ArrayList();
			foreach (string column in FieldColumns)
				values.Add(secretFieldRow[column]);
			values.Add(secretFieldRow["SecretFieldId"]);
			Data.Execute("UPDATE tbSecretField SET " + string.Join(" = ?, ", FieldColumns) + " = ? WHERE SecretFieldId = ?", values.ToArray());
		}

		public void DeleteSecretField(int secretFieldId)
		{
			Data.Execute("DELETE FROM tbSecretField WHERE SecretFieldId = ?", secretFieldId);
		}

		/// <summary>Inserts a row of Schema.SecretItemRowGet(); columns left empty take their defaults.</summary>
		public void InsertRequiredFields(DataRow secretFieldRow)
		{
			ArrayList columns = new ArrayList();
			ArrayList values = new ArrayList();
			foreach (string column in FieldColumns)
			{
				if (secretFieldRow.IsNull(column))
					continue;
				columns.Add(column);
				values.Add(secretFieldRow[column]);
			}
			Data.Execute("INSERT INTO tbSecretField (" + string.Join(", ", (string[])columns.ToArray(typeof(string))) + ") VALUES (?" +
				new string(' ', values.Count - 1).Replace(" ", ", ?") + ")", values.ToArray());
		}

		/// <summary>Numbers the fields 1, 2, 3... in their current order, so that no two share a sort order.</summary>
		public void EnsureSecretFieldSortOrders()
		{
			DataTable fields = GetAllSecretFields(TypeID);
			for (int i = 0; i < fields.Rows.Count; i++)
				Data.Execute("UPDATE tbSecretField SET SortOrder = ? WHERE SecretFieldId = ?", i + 1, fields.Rows[i]["SecretFieldId"]);
		}

		public bool IsFieldIdValid(int secretFieldId)
		{
			return Data.QueryRow("SELECT SecretFieldId FROM tbSecretField WHERE SecretFieldId = ? AND SecretTypeId = ?", secretFieldId, TypeID) != null;
		}
	}
}
