using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Zendedex.Data 
{
	public class Crypt
	{
		private Crypt()
		{
		}

		public static string Hash(string dataToHash)
		{
			SHA1 hash = new SHA1Managed();
			ASCIIEncoding encoding = new ASCIIEncoding();
			byte[] data = encoding.GetBytes(dataToHash);
			byte[] hashedData = hash.ComputeHash(data);
			return ToHexaDecimal(hashedData);
		}

		public static string Encrypt(string dataToEncrypt)
		{
			return Encrypt(dataToEncrypt, _key, _initializationVector);
		}

		public static string Encrypt(string dataToEncrypt, byte[] key, byte[] initializationVector)
		{
			return DoEncrypt(dataToEncrypt, key, (byte[])initializationVector.Clone());
		}

		public static string Decrypt(string dataToDecrypt)
		{
			return Decrypt(dataToDecrypt, _key, _initializationVector);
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
				
				ASCIIEncoding encoding = new ASCIIEncoding();
				
				byte[] encryptThis = encoding.GetBytes(dataToEncrypt);
				cryptoStream.Write(encryptThis, 0, encryptThis.Length);
				cryptoStream.Close();

				return ToHexaDecimal(mStream.ToArray());
			}
			finally
			{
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
				mStream.Position = 0;
			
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

		// placeholder key material; supply your own values
		private static readonly byte[] _initializationVector = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };
		private static readonly byte[] _key = new byte[] { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F, 0x20 };
	}
}
