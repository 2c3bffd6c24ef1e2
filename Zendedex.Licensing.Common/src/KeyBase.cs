/*
 * Decodes and checks a dashed base-36 licence key. SetKey checks the text format, strips the
 * dashes, reverses the text, reads it as a base-36 number and transforms it with an RSA public key
 * built on the given modulus. The result becomes 16 bytes that fill the version, creation time,
 * user count and stored checksum fields. IsValid later recomputes the checksum from the name and
 * the first ten bytes and compares it and the other fields. SetKey must run before IsValid, which
 * otherwise returns false.
 */
namespace Zendedex.Licensing.Common
{
	using System;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Globalization;

	public class KeyBase
	{
		#region Fields

		public string Name					= "";
		public byte   Major				= 0;
		public byte   Minor				= 0;
		public DateTime Created			= DateTime.MinValue;
		public ushort NumberOfUsers		= 0;
		public ushort CRC					= 0;

		/// <summary>
		/// Holds the 16 decoded key bytes; the constants below give the position of each field.
		/// </summary>
		public byte[] _bytes				= null;

		protected const int			iMajor		= 0;
		protected const int			iMinor		= 1;
		protected const int			iYear		= 2;
		protected const int			iDay		= 3;
		protected const int			iMonth		= 4;
		protected const int			iHour		= 5;
		protected const int			iMinute		= 6;
		protected const int			iSecond		= 7;
		/// <summary>
		/// The user count and the CRC each span two bytes with the high byte first, so bytes 0x01
		/// and 0x2C give 300.
		/// </summary>
		protected const int			iUserCount	= 8;
		protected const int			iUserCount2	= 9;
		protected const int			iCRC		= 10;
		protected const int			iCRC2		= 11;
		private   bool				blnCanReadKey = false;
		private	  const int			cRsaBitLength	= 10;
		#endregion Fields

		#region Methods

		
		private void ParseKeyData()
		{
			Major = _bytes[iMajor];
			Minor = _bytes[iMinor];
			ParseCreatedDate();
			NumberOfUsers	= (ushort)((((uint)_bytes[iUserCount]) << 8) | (uint)_bytes[iUserCount2]);
			CRC				= (ushort)((((uint)_bytes[iCRC]) << 8) | (uint)_bytes[iCRC2]);
		}


		protected ushort CalculateCRC()
		{
			// we need to combine the Key fields data and the name
			string k = Name;
			// Trims the name, makes it upper case and drops spaces, so " ab c" becomes "ABC" and
			// yields the same checksum as "ABC"; a null name counts as empty.
			k = ((k != null) ? k.Trim().ToUpper().Replace(" ", "") : "");
	
			byte[] StringBytes = GetStringBytes(k);
			int nStringLength = StringBytes.Length;
			byte[] buf     = new byte[nStringLength + 10];
			for( int i = 0; i < nStringLength; i++ )
			{
				buf[i] = StringBytes[i];
			}
			// Copies only key bytes 0 to 9, leaving out the stored CRC bytes 10 and 11; for "ABC"
			// the buffer is 6 + 10 = 16 bytes.
			for( int i = 0; i < 10; i++ )
			{
				buf[nStringLength + i] = _bytes[i];
			}

			// calculate the soft license key using a CRC checksum 
			c.d crc = new c.d( c.d.CRCCode.CRC16 );
			return (ushort)(crc.au( buf ) & 0x0000FFFF);
		}

		/// <summary>
		/// convert the given string into an array of bytes
		/// </summary>
		/// <param name="k">the string to convert</param>
		/// <returns>an array of bytes</returns>
		private static byte[] GetStringBytes( String k )
		{
			return (new UnicodeEncoding()).GetBytes(k);
		}
		private void ParseCreatedDate()
		{
            string sFormat = "{0}/{1}/{2} {3}:{4}:{5}";
			string date;
			// The year byte is an offset from 2000. The parse follows the current culture's date
			// order, and an unparsable date leaves Created at MinValue, which IsValid rejects.
			date = string.Format( sFormat,
				_bytes[iDay],						// Day
				_bytes[iMonth],						// Month
				_bytes[iYear]+2000,					// Year
				_bytes[iHour],						// Hour
				_bytes[iMinute],					// Minute
				_bytes[iSecond] );					// Second

			try
			{
				Created = DateTime.Parse( date );
			}
			catch( Exception )
			{
				Created = DateTime.MinValue;
			}
		}


		/// <summary>
		/// Attempts to set the Key Data
		/// </summary>
		public void SetKey(string key, BigInteger n)
		{
			blnCanReadKey = IsValidKeyFormat(key);
			// A badly formed key returns early, leaving the fields from any earlier call in place;
			// IsValid still fails because the flag is false.
			if(!blnCanReadKey) return;

			// normalize the key length to 25 by removing any dash characters
			string k	= (key.Trim()).Replace("-", "");			
			string tmp	= Reverse(k);
			BigInteger input	= new BigInteger(tmp, 36);

			RsaPublicKey pk = new RsaPublicKey();
			pk.setN( n );
			BigInteger output	= pk.RSAEncrypt( input );
			SetByteValues( output );
			ParseKeyData();
		}

		private bool IsValidKeyFormat(string proposedKey)
		{
		
			string s = proposedKey.Trim();
			RegexOptions options = RegexOptions.IgnorePatternWhitespace;
			// IgnorePatternWhitespace drops the layout spaces, and only upper-case letters and
			// digits match.
			Regex newReg = new Regex(@"
				^[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}-[A-Z0-9]{5}$
				",options);
			return newReg.IsMatch(s);
		}

		private void SetByteValues(BigInteger n)
		{
			string hex					= n.ToString(16);

			// Pads on the left to 32 hex digits so that a small value still fills 16 bytes; for
			// example "abc" gets 29 leading zeros.
			for(;hex.Length<32;)
			{
				hex = "0"+hex;
			}

			_bytes						= new byte[16];
			for(int i=0; i<_bytes.Length; i++)
			{
				string s				= hex.Substring(i*2, 2);
				_bytes[i]				= byte.Parse(s, NumberStyles.AllowHexSpecifier); 
			}
		}

		private bool IsValidCRC()
		{
			ushort CRC2		= CalculateCRC();
			return CRC2 == this.CRC;
		}

		public bool IsValid( byte major, byte minor )
		{
			if(!blnCanReadKey) return false;
			// Every condition must hold: a matching checksum, an exact version match, a creation
			// time after the fixed cutoff date and at least one user.
			return IsValidCRC() && major == Major && minor == Minor &&
				   Created.CompareTo( DateTime.Parse("1/1/2005") ) > 0 &&
				   NumberOfUsers > 0;
		}

		/// <summary>
		/// Reverse the given string
		/// </summary>
		/// <param name="s">the string to reverse</param>
		/// <returns>the reverse of the give string</returns>
		private string Reverse(string s)
		{
			int iLen = s.Length;
			System.Text.StringBuilder newString = new System.Text.StringBuilder(iLen);
			for(int i=1; i<=iLen; i++)
			{
				newString.Append( s.Substring(iLen-i,1));
			}
			return newString.ToString();
		}

		#endregion Methods
	}
}
