using System;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// An Active Directory domain of a configuration: its name (the server), the account that reads
	/// it (its password kept encrypted) and whether it is active.
	/// </summary>
	[Serializable]
	public class Domain
	{
		private static readonly string[] Columns = { "DomainName", "UserName", "EncryptedPassword", "Active", "ConfigurationId" };

		public Domain()
		{
			DomainId = Nulls.Numeric;
		}

		public int DomainId { get; private set; }
		public string DomainName { get; set; }
		public string UserName { get; set; }
		public bool Active { get; set; }
		public int ConfigurationId { get; set; }
		private string EncryptedPassword { get; set; }

		public string Password
		{
			get { return EncryptedPassword == null ? null : EncryptionConfiguration.Decrypt(EncryptedPassword, true); }
			set { EncryptedPassword = EncryptionConfiguration.Encrypt(value, true); }
		}

		public static Domain Load(int domainId)
		{
			return Data.LoadOne<Domain>("SELECT * FROM tbDomain WHERE DomainId = ?", domainId);
		}

		public static Domain[] GetAll(int configurationId)
		{
			return Data.Load<Domain>(Data.Query("SELECT * FROM tbDomain WHERE ConfigurationId = ? ORDER BY DomainName", configurationId));
		}

		public static Domain[] GetAllActive(int configurationId)
		{
			return Data.Load<Domain>(Data.Query("SELECT * FROM tbDomain WHERE ConfigurationId = ? AND Active = ? ORDER BY DomainName", configurationId, true));
		}

		public void Save()
		{
			if (DomainId == Nulls.Numeric)
				DomainId = Data.InsertRow("tbDomain", this, Columns);
			else
				Data.UpdateRow("tbDomain", "DomainId", DomainId, this, Columns);
		}
	}
}
