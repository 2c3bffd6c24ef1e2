/*
 * Models a secret whose expiration has passed. It is built from a data row through Data.Fill and
 * sorts by ExpirationDate.
 */
using System;
using System.Data;

namespace Zendedex.ihawu.Business
{
	public class ExpiredSecretItem : System.IComparable
	{
		public int SecretId { get; set; }

		public string SecretName { get; set; }

		public string SecretTypeName { get; set; }

		public DateTime ExpirationDate { get; set; }

		public ExpiredSecretItem(DataRow row)
		{
			Data.Fill(this, row);
		}

		/// <summary>Earliest expiration first.</summary>
		public int CompareTo(object other)
		{
			// The cast throws when other is not an ExpiredSecretItem.
			return ExpirationDate.CompareTo(((ExpiredSecretItem)other).ExpirationDate);
		}
	}
}
