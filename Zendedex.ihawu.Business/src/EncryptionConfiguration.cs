using System;
using System.Collections.Specialized;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Zendedex.Data;
using Zendedex.Foundation.Configuration;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The encryption keys in encryption.config (written by the installer): the Triple DES key and IV
	/// used through Crypt, and the 256-bit AES key for secret values.
	/// </summary>
	public class EncryptionConfiguration
	{
		public const string FileName = "encryption.config";

		private static string _key;
		private static string _iv;
		private static string _key256;

		private EncryptionConfiguration()
		{
		}

		public static string Key { set { _key = value; } }
		public static string IV { set { _iv = value; } }

		public static bool Has256Key
		{
			get { return _key256 != null && _key256.Length > 0; }
		}

		public static void Add256Key()
		{
			_key256 = Crypt.ToHexaDecimal(Upgrader.GetRandomBytes(32));
		}

		/// <summary>Reads encryption.config; false when there is none yet.</summary>
		public static bool Load()
		{
			NameValueCollection settings = SettingsFile.Load(SettingsFile.GetPath(FileName));
			if (settings == null)
				return false;
			_key = settings["Key"];
			_iv = settings["IV"];
			_key256 = settings["Key256"];
			return true;
		}

		public static void Save()
		{
			NameValueCollection settings = new NameValueCollection();
			settings["Key"] = _key;
			settings["IV"] = _iv;
			settings["Key256"] = _key256;
			SettingsFile.Save(SettingsFile.GetPath(FileName), settings);
		}

		private static void EnsureLoaded()
		{
			if (_key == null && !Load())
				throw new InvalidOperationException("The encryption keys are not configured.");
		}

		/// <summary>Encrypts text as hex: with the 256-bit AES key (random IV first), or with the Triple DES key.</summary>
		public static string Encrypt(string text, bool use256)
		{
			EnsureLoaded();
			if (!use256)
				return Crypt.Encrypt(text, Crypt.FromHexaDecimal(_key), Crypt.FromHexaDecimal(_iv));
			using (Aes aes = Aes.Create())
			{
				aes.Key = Crypt.FromHexaDecimal(_key256);
				byte[] plain = Encoding.UTF8.GetBytes(text);
				byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
				return Crypt.ToHexaDecimal(aes.IV) + Crypt.ToHexaDecimal(cipher);
			}
		}

		public static string Decrypt(string text, bool use256)
		{
			EnsureLoaded();
			if (!use256)
				return Crypt.Decrypt(text, Crypt.FromHexaDecimal(_key), Crypt.FromHexaDecimal(_iv));
			byte[] data = Crypt.FromHexaDecimal(text);
			using (Aes aes = Aes.Create())
			{
				aes.Key = Crypt.FromHexaDecimal(_key256);
				byte[] iv = new byte[16];
				Array.Copy(data, iv, 16);
				aes.IV = iv;
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
			}
		}
	}
}
