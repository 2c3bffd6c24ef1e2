/*
 * Hashes strings with SHA-1 and encrypts or decrypts them with TripleDES, carrying all binary
 * output as lowercase hexadecimal text. Encryption turns the UTF-8 bytes of the text into
 * ciphertext, then into hex. Decryption reverses the same path: hex to bytes, then decrypted bytes
 * back to text. The one-argument overloads read the key and vector from application settings on
 * every call, so both sides must use the same settings.
 */
using System;
using System.IO;
using System.Text;
using System.Configuration;
using System.Security.Cryptography;

namespace Zendedex.Data 
{
	public class Crypt
	{
		/// <summary>
		/// Private so the class is used only through its static members.
		/// </summary>
		private Crypt()
		{
		}

		public static string Hash(string dataToHash)
		{
			// Non-ASCII characters become '?' under ASCIIEncoding before hashing, and the 20-byte
			// digest comes back as 40 hex characters.
			SHA1 hash = new SHA1Managed();
			ASCIIEncoding encoding = new ASCIIEncoding();
			byte[] data = encoding.GetBytes(dataToHash);
			byte[] hashedData = hash.ComputeHash(data);
			return ToHexaDecimal(hashedData);
		}

		public static string Encrypt(string dataToEncrypt)
		{
			return Encrypt(dataToEncrypt, Key, InitializationVector);
		}

		public static string Encrypt(string dataToEncrypt, byte[] key, byte[] initializationVector)
		{
			// Passes a copy of the vector, so the array the caller supplied is not the one given
			// to the provider.
			return DoEncrypt(dataToEncrypt, key, (byte[])initializationVector.Clone());
		}

		public static string Decrypt(string dataToDecrypt)
		{
			return Decrypt(dataToDecrypt, Key, InitializationVector);
		}

		public static string Decrypt(string dataToDecrypt, byte[] key, byte[] initializationVector)
		{
			return DoDecrypt(dataToDecrypt, key, (byte[])initializationVector.Clone());
		}

		public static string ToHexaDecimal(byte[] bytes)
		{
			if(bytes == null)
				return "";

			StringBuilder builder = new StringBuilder();
			int length = bytes.Length;

			for(int i = 0; i < length; i++)
				builder.Append(string.Format("{0,2:x}", bytes[i]).Replace(" ", "0"));

			return builder.ToString();
		}

		public static byte[] FromHexaDecimal(string hexadecimal)
		{
			if(hexadecimal == null || hexadecimal.Length == 0)
			{
				byte[] results = new byte[0];
				return results;
			}
			
			// A set low bit means an odd length, so "abc" throws while "0aff" yields {10, 255};
			// Convert.ToByte with base 16 accepts either letter case.
			if((hexadecimal.Length & 0x0001) == 0x0001)
				throw new Exception("The hexadecimal string must have an even length (2 characters per byte).");

			int length         = hexadecimal.Length;
			byte[] toByteArray = new byte[length / 2];

			for(int i = 0; i < length; i += 2)
			{
				string hex = hexadecimal.Substring(i, 2);
				toByteArray[i/2] = Convert.ToByte(hex, 16);
			}
			
			return toByteArray;
		}

		private static string DoEncrypt(string dataToEncrypt, byte[] key, byte[] initializationVector)
		{
			SymmetricAlgorithm provider 					= null;
			MemoryStream mStream  							= null;
			CryptoStream cryptoStream 					    = null;

			try
			{
				provider = new TripleDESCryptoServiceProvider();
				mStream  = new MemoryStream(dataToEncrypt.Length);
				cryptoStream = new CryptoStream(mStream, provider.CreateEncryptor(key, initializationVector), CryptoStreamMode.Write);
				
				UTF8Encoding encoding = new UTF8Encoding();
				
				byte[] encryptThis = encoding.GetBytes(dataToEncrypt);
				cryptoStream.Write(encryptThis, 0, encryptThis.Length);
				// Closing the CryptoStream flushes the final padded block into mStream; reading
				// ToArray before this would leave that block out.
				cryptoStream.Close();

				return ToHexaDecimal(mStream.ToArray());
			}
			finally
			{
				// Each cleanup step is wrapped separately, so a null left by an earlier failure,
				// or a repeated Close, neither skips the remaining steps nor replaces the
				// exception already in flight.
				try {provider.Clear();} catch{}
				try { mStream.Close(); } catch{}
				try { cryptoStream.Close(); } catch {}
			}
		}

		private static string DoDecrypt(string dataToDecrypt, byte[] key, byte[] initializationVector)
		{
			SymmetricAlgorithm provider 					= null;
			MemoryStream mStream					        = null;
			CryptoStream cryptoStream 					    = null;

			try
			{
				provider = new TripleDESCryptoServiceProvider();
				byte[] toDecrypt = FromHexaDecimal(dataToDecrypt);
				mStream = new MemoryStream(toDecrypt.Length);
				cryptoStream = new CryptoStream(mStream, provider.CreateDecryptor(key, initializationVector), CryptoStreamMode.Read);
				
				mStream.Write(toDecrypt, 0,toDecrypt.Length);
				// Rewinds the filled buffer so the read-mode CryptoStream decrypts from the first
				// byte; without it the reader would see an empty stream.
				mStream.Position = 0;
			
				// StreamReader defaults to UTF-8, matching the encoding DoEncrypt used.
				string data = new StreamReader(cryptoStream).ReadToEnd();
				cryptoStream.Close();

				return data;
			}
			finally
			{
				try {provider.Clear();} catch{}
				try { mStream.Close(); } catch{}
				try { cryptoStream.Close(); } catch {}
			}
		}

		// key material of the one-argument overloads: hexadecimal application settings, none built in
		private static byte[] InitializationVector { get { return FromHexaDecimal(ConfigurationSettings.AppSettings["Crypt.InitializationVector"]); } }
		/// <summary>
		/// Like the vector above, parsed from settings on each access rather than stored.
		/// </summary>
		private static byte[] Key { get { return FromHexaDecimal(ConfigurationSettings.AppSettings["Crypt.Key"]); } }
	}
}
