using System;
using System.Collections;
using System.Data;
using System.Threading;

namespace Zendedex.ihawu.Business.Federator
{
	/// <summary>
	/// Changes the passwords of expired secrets that have auto-change on, every minute while password
	/// changing is enabled and the remote password changing add-on is licensed.
	/// </summary>
	public class ExpiredSecretMonitor
	{
		private static bool _enabled;
		private static ThreadMonitor _monitor = new ThreadMonitor("ExpiredSecretMonitor", delegate { return 1; },
			delegate { return _enabled && License.IsValidForRemotePasswordChangingAddOn(); }, ChangeExpiredPasswords);

		private ExpiredSecretMonitor()
		{
		}

		public static bool Enabled
		{
			set { _enabled = value; }
		}

		public static void StartMonitoring()
		{
			_enabled = Configuration.Get(Organization.FirstOrganizationId).EnablePasswordChanging;
			_monitor.Start();
		}

		public static ThreadMonitorStatus[] GetPasswordChangeStatuses()
		{
			return _monitor.GetStatuses();
		}

		/// <summary>One round over the active secrets with auto-change on whose expiration has passed and whose
		/// template is mapped to a password type; a secret whose change fails is left out of sync.</summary>
		public static void ChangeExpiredPasswords()
		{
			foreach (DataRow row in Data.Query("SELECT s.SecretId FROM tbSecret s JOIN tbSecretType t ON t.SecretTypeId = s.SecretTypeId " +
				"WHERE " + Secret.ExpiredCondition + " AND s.AutoChangeOnExpiration = ? AND t.PasswordTypeReady = ?", true, DateTime.Now, true, true).Rows)
			{
				Secret secret = Secret.Load((int)row["SecretId"]);
				try
				{
					ChangePassword(secret);
					secret.SetOutOfSync(false);
					_monitor.AddStatus(string.Format("Changed the password of the secret {0}.", secret.SecretName));
				}
				catch (Exception ex)
				{
					secret.SetOutOfSync(true);
					_monitor.AddStatus(string.Format("The password of the secret {0} could not be changed: {1}", secret.SecretName, ex.Message));
				}
			}
		}

		/// <summary>Generates a password by the rules of the mapped password field, sets it on the account
		/// that the mapped fields name, then saves it in the secret as the user who last saved the secret.</summary>
		private static void ChangePassword(Secret secret)
		{
			SecretType type = SecretType.Get(secret.SecretTypeID);
			User editor = secret.GetLastEditor();
			if (editor == null)
				throw new UnauthorizedAccessException("No user who saved the secret may still edit it.");
			((ThreadContextAuthenticationProvider)ServiceLocator.Authentication).SetThreadAuthentication(Thread.CurrentThread, editor);
			Hashtable names = new Hashtable();
			foreach (DataRow field in Data.Query("SELECT f.SecretFieldId, p.Name FROM tbSecretField f JOIN tbPasswordTypeField p ON p.PasswordTypeFieldId = f.PasswordTypeFieldId " +
				"WHERE f.SecretTypeId = ? AND p.PasswordTypeId = ?", type.TypeID, type.PasswordTypeId).Rows)
				names[field["SecretFieldId"]] = field["Name"];
			Hashtable values = new Hashtable();
			DataRow password = null;
			foreach (DataRow item in secret.SecretItems.Rows)
			{
				string name = (string)names[item["SecretFieldId"]];
				if (name != null)
					values[name] = item["ItemValue"];
				if (name == "password")
					password = item;
			}
			string newPassword = PasswordGenerator.Generate((int)password["GeneratePasswordLength"], (string)password["GeneratePasswordCharacterSet"]);
			PasswordType.Load(type.PasswordTypeId).ChangePassword(type.OrganizationId, values, newPassword);
			password["ItemValue"] = newPassword;
			secret.ExpiredFieldChangedDate = DateTime.Now;
			secret.Save();
		}
	}
}
