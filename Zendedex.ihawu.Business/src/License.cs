/*
 * Stores licence keys per organisation and decides from them how many users may be enabled and
 * whether add-ons are allowed. Each check decodes the stored key with its licence name and a fixed
 * public number, then asks whether it fits the running assembly's major and minor version.
 * GetLicensedUsers sums the users of the valid keys, and IsValid compares that sum with the
 * enabled users. Every add-on check only asks whether any key is valid.
 */
using System;
using System.Web;
using Zendedex.ihawu.Business.InstallAndUpgrades;
using Zendedex.Licensing.Common;
using Zendedex.Licensing.Public;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A licence key of the organisation. A key is valid when it decodes with the vendor's public
	/// number for the licence name and this version; valid keys grant users, and without any valid
	/// key one user is licensed.
	/// </summary>
	public class License
	{
		private static readonly BigInteger VendorPublicNumber = new BigInteger("ed173cbdff50f45211c9dd86ab6d779b", 16);
		public const string LicensedForUsersKey = "LICENSED_FOR_USERS";

		public License()
		{
			Id = Nulls.Numeric;
		}

		public int Id { get; private set; }
		private int LicenseId { set { Id = value; } }
		public string LicenseName { get; set; }
		public string LicenseKey { get; set; }
		public int OrganizationId { get; set; }

		/// <summary>What the key grants.</summary>
		public string Description
		{
			get
			{
				LicenseKey key = Decode();
				// Gives, for instance, "25 users, version 7.2"; an invalid key gives an empty
				// string.
				return IsLicenseValid() ? key.NumberOfUsers + " users, version " + key.Major + "." + key.Minor : "";
			}
		}

		public static License Load(int licenseId)
		{
			return Data.LoadOne<License>("SELECT * FROM tbLicense WHERE LicenseId = ?", licenseId);
		}

		public static License[] GetAll()
		{
			return Data.Load<License>(Data.Query("SELECT * FROM tbLicense WHERE OrganizationId = ? ORDER BY LicenseName",
				User.CurrentOrganizationId()));
		}

		private LicenseKey Decode()
		{
			// A missing key is decoded as an empty string rather than null.
			return new LicenseKey(LicenseKey == null ? "" : LicenseKey, LicenseName, VendorPublicNumber);
		}

		public bool IsLicenseValid()
		{
			Version version = Versioning.GetAssemblyVersion();
			return Decode().IsValid((byte)version.Major, (byte)version.Minor);
		}

		/// <summary>Users granted by the valid keys, 1 when there is none.</summary>
		public static int GetLicensedUsers()
		{
			int users = 0;
			foreach (License license in GetAll())
				if (license.IsLicenseValid())
					users += license.Decode().NumberOfUsers;
			// Valid keys for 10 and 5 users give 15; no valid key, or keys granting 0 in total,
			// give 1.
			return users > 0 ? users : 1;
		}

		/// <summary>The enabled users are within the licensed users.</summary>
		public static bool IsValid()
		{
			int licensedUsers = GetLicensedUsers();
			if (HttpContext.Current != null)
				HttpContext.Current.Items[LicensedForUsersKey] = licensedUsers;
			return User.GetAllEnabled().Length <= licensedUsers;
		}

		private static bool HasValidKey()
		{
			foreach (License license in GetAll())
				if (license.IsLicenseValid())
					return true;
			return false;
		}

		public static bool IsValidForSupport()
		{
			return HasValidKey();
		}

		public static bool IsValidForActiveDirectoryAddOn()
		{
			return HasValidKey();
		}

		public static bool IsValidForRemotePasswordChangingAddOn()
		{
			return HasValidKey();
		}

		public void Save()
		{
			// The checks run in order: the key must decode, must not be stored on another licence
			// (its own Id is excluded), and must be valid for this version. Any failure throws
			// before anything is written.
			if (Decode()._bytes == null)
				throw new Exception("Bad license key.");
			if (Data.Query("SELECT LicenseId FROM tbLicense WHERE LicenseKey = ? AND LicenseId <> ?", LicenseKey, Id).Rows.Count > 0)
				throw new Exception("The license key is already in use.");
			if (!IsLicenseValid())
				throw new Exception("Invalid license.");
			if (Id == Nulls.Numeric)
				Id = Data.InsertRow("tbLicense", this, "LicenseName", "LicenseKey", "OrganizationId");
			else
				Data.UpdateRow("tbLicense", "LicenseId", Id, this, "LicenseName", "LicenseKey", "OrganizationId");
		}

		public void Delete()
		{
			Data.Execute("DELETE FROM tbLicense WHERE LicenseId = ?", Id);
		}
	}
}
