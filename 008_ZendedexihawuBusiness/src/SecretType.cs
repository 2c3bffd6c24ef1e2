using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class SecretType
	{
		public int TypeID { get; set; }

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

		public SecretType()
		{
		}

		public static SecretType Get(int secretTypeId)
		{
			throw new NotImplementedException();
		}

		public static SecretType[] GetAll()
		{
			throw new NotImplementedException();
		}

		public static SecretType[] GetAllActive()
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}

		public DataTable GetAllSecretFields(int secretTypeId)
		{
			throw new NotImplementedException();
		}

		public DataTable GetAllPasswordFields()
		{
			throw new NotImplementedException();
		}

		public DataTable GetTotalAffectedSecrets(int secretTypeId)
		{
			throw new NotImplementedException();
		}

		public void UpdateSecretField(DataRow secretFieldRow)
		{
			throw new NotImplementedException();
		}

		public void DeleteSecretField(int secretFieldId)
		{
			throw new NotImplementedException();
		}

		public void InsertRequiredFields(DataRow secretFieldRow)
		{
			throw new NotImplementedException();
		}

		public void EnsureSecretFieldSortOrders()
		{
			throw new NotImplementedException();
		}

		public bool IsFieldIdValid(int secretFieldId)
		{
			throw new NotImplementedException();
		}
	}
}
