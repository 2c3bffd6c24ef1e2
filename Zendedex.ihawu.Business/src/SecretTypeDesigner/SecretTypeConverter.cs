using System.Collections;
using System.Data;

namespace Zendedex.ihawu.Business.SecretTypeDesigner
{
	/// <summary>
	/// Turns a stored template into its portable form (export) and a portable one into a new
	/// template of the current organisation whose fields are inserted by its first Save (import).
	/// </summary>
	public class SecretTypeConverter
	{
		public static SecretType ExportSecretType(Business.SecretType secretType)
		{
			ArrayList fields = new ArrayList();
			foreach (DataRow row in secretType.GetAllSecretFields(secretType.TypeID).Rows)
			{
				SecretField field = new SecretField();
				field.DisplayName = (string)row["SecretFieldDisplayName"];
				field.Name = (string)row["SecretFieldName"];
				field.Description = row["SecretFieldDescription"] as string;
				field.MustEncrypt = (bool)row["MustEncrypt"];
				field.IsUrl = (bool)row["IsUrl"];
				field.IsPassword = (bool)row["IsPassword"];
				field.IsNotes = (bool)row["IsNotes"];
				field.IsIndexable = (bool)row["IsIndexable"];
				field.GeneratePasswordLength = (int)row["GeneratePasswordLength"];
				fields.Add(field);
			}
			SecretType export = new SecretType();
			export.Name = secretType.Name;
			export.Active = secretType.Active;
			export.Fields = new SecretFieldHolder();
			export.Fields.Fields = (SecretField[])fields.ToArray(typeof(SecretField));
			return export;
		}

		public static Business.SecretType ImportNewSecretType(SecretType secretType)
		{
			Business.SecretType newType = new Business.SecretType();
			newType.Name = secretType.Name;
			newType.Active = secretType.Active;
			newType.OrganizationId = User.CurrentOrganizationId();
			newType.ImportedFields = secretType.Fields == null || secretType.Fields.Fields == null ? new SecretField[0] : secretType.Fields.Fields;
			return newType;
		}

		internal static DataRow ToFieldRow(SecretField field, int secretTypeId, int sortOrder)
		{
			DataRow row = Schema.SecretItemRowGet();
			row["SecretTypeId"] = secretTypeId;
			row["SecretFieldName"] = field.Name ?? field.DisplayName;
			row["SecretFieldDisplayName"] = field.DisplayName ?? field.Name;
			row["SecretFieldDescription"] = field.Description;
			row["SortOrder"] = sortOrder;
			row["MustEncrypt"] = field.MustEncrypt;
			row["IsUrl"] = field.IsUrl;
			row["IsPassword"] = field.IsPassword;
			row["IsNotes"] = field.IsNotes;
			row["IsIndexable"] = field.IsIndexable;
			if (field.GeneratePasswordLength > 0)
				row["GeneratePasswordLength"] = field.GeneratePasswordLength;
			return row;
		}
	}
}
