using System;
using System.Collections;
using System.Data;
using Zendedex.ihawu.Business.Federator;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A kind of remote account whose password the vault changes (tbPasswordType), with the named
	/// fields (tbPasswordTypeField) that a template maps its own fields to.
	/// </summary>
	public class PasswordType
	{
		private const int ActiveDirectoryAccount = 1;

		public int PasswordTypeId { get; private set; }

		public string Name { get; private set; }

		public static PasswordType[] GetAll()
		{
			return Data.Load<PasswordType>(Data.Query("SELECT PasswordTypeId, Name FROM tbPasswordType ORDER BY Name"));
		}

		public static PasswordType Load(int passwordTypeId)
		{
			return Data.LoadOne<PasswordType>("SELECT PasswordTypeId, Name FROM tbPasswordType WHERE PasswordTypeId = ?", passwordTypeId);
		}

		public static PasswordType GetByName(string name)
		{
			return Data.LoadOne<PasswordType>("SELECT PasswordTypeId, Name FROM tbPasswordType WHERE Name = ?", name);
		}

		public DataTable GetAllPasswordTypeFields()
		{
			return Data.Query("SELECT PasswordTypeFieldId, Name FROM tbPasswordTypeField WHERE PasswordTypeId = ? ORDER BY PasswordTypeFieldId", PasswordTypeId);
		}

		/// <summary>Sets the password of the account that the values (keyed by this type's field names) name:
		/// a directory account through the organisation's active domain of that name, else a Windows machine's local account.</summary>
		internal void ChangePassword(int organizationId, Hashtable values, string newPassword)
		{
			string userName = (string)values["username"];
			if (PasswordTypeId != ActiveDirectoryAccount)
			{
				WindowsAccounts.ChangePassword((string)values["machine"], userName, newPassword);
				return;
			}
			foreach (Domain domain in Domain.GetAllActive(Configuration.Get(organizationId).Id))
				if (string.Compare(domain.DomainName, (string)values["domain"], true) == 0)
				{
					domain.SetPassword(userName, newPassword);
					return;
				}
			throw new InvalidOperationException(string.Format("The domain {0} is not an active domain.", values["domain"]));
		}
	}
}
