/*
 * Stores named IPv4 ranges per organisation in tbIpAddressRange and tests addresses against them.
 * The bounds are kept as text and converted by IpAddress.ToNumber on each Contains call. Users are
 * linked to ranges through tbUserIpAddressRange. Save inserts while Id is still Nulls.Numeric and
 * updates afterwards.
 */
using Zendedex.Foundation.Input;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// A named range of IPv4 addresses; users given ranges may log in only from inside them.
	/// </summary>
	public class IpAddressRange
	{
		/// <summary>
		/// These columns are written on both insert and update; the id column is not among them.
		/// </summary>
		private static readonly string[] Columns = { "Name", "StartIP", "EndIP", "OrganizationId" };

		public IpAddressRange()
		{
			Id = Nulls.Numeric;
		}

		public int Id { get; private set; }
		private int IpAddressRangeId { set { Id = value; } }
		public string Name { get; set; }
		public string StartIP { get; set; }
		public string EndIP { get; set; }
		public int OrganizationId { get; set; }

		public bool Contains(long address)
		{
			return address >= 0 && address >= IpAddress.ToNumber(StartIP) && address <= IpAddress.ToNumber(EndIP);
		}

		public static IpAddressRange Load(int ipAddressRangeId)
		{
			return Data.LoadOne<IpAddressRange>("SELECT * FROM tbIpAddressRange WHERE IpAddressRangeId = ?", ipAddressRangeId);
		}

		public static IpAddressRange Load(string name, int organizationId)
		{
			return Data.LoadOne<IpAddressRange>("SELECT * FROM tbIpAddressRange WHERE Name = ? AND OrganizationId = ?", name, organizationId);
		}

		public static IpAddressRange[] GetAll(int organizationId)
		{
			return Data.Load<IpAddressRange>(Data.Query("SELECT * FROM tbIpAddressRange WHERE OrganizationId = ? ORDER BY Name", organizationId));
		}

		public static IpAddressRange[] GetAllForUser(int userId)
		{
			return Data.Load<IpAddressRange>(Data.Query("SELECT r.* FROM tbIpAddressRange r JOIN tbUserIpAddressRange u " +
				"ON u.IpAddressRangeId = r.IpAddressRangeId WHERE u.UserId = ? ORDER BY r.Name", userId));
		}

		public void Save()
		{
			if (Id == Nulls.Numeric)
				Id = Data.InsertRow("tbIpAddressRange", this, Columns);
			else
				Data.UpdateRow("tbIpAddressRange", "IpAddressRangeId", Id, this, Columns);
		}
	}
}
