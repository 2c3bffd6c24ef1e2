using System;

namespace Zendedex.ihawu.Business
{
	public class SecretItemHistory
	{
		public DateTime Date { get; set; }

		public string NewValue { get; set; }

		/// <summary>The values the item was given, newest first.</summary>
		public static SecretItemHistory[] GetAllBySecretItemId(int secretItemId)
		{
			return Get("SecretItemId = ?", secretItemId);
		}

		/// <summary>The names the secret was given, newest first.</summary>
		public static SecretItemHistory[] GetAllBySecretId(int secretId)
		{
			return Get("SecretId = ? AND SecretItemId IS NULL", secretId);
		}

		private static SecretItemHistory[] Get(string condition, int id)
		{
			SecretItemHistory[] history = Data.Load<SecretItemHistory>(Data.Query("SELECT Date, NewValue FROM tbSecretItemHistory WHERE " +
				condition + " ORDER BY Date DESC, SecretItemHistoryId DESC", id));
			foreach (SecretItemHistory item in history)
				item.NewValue = EncryptionConfiguration.Decrypt(item.NewValue, true);
			return history;
		}
	}
}
