namespace Zendedex.Licensing.Common.c
{
	/// <summary>
	/// Cyclic redundancy check over a byte array (CRC-16, reflected polynomial 0xA001, initial value 0).
	/// </summary>
	public class d
	{
		public enum CRCCode
		{
			CRC16
		}

		private readonly CRCCode code;

		public d(CRCCode code)
		{
			this.code = code;
		}

		public long au(byte[] data)
		{
			int crc = 0;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int bit = 0; bit < 8; bit++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
			}
			return crc;
		}
	}
}
