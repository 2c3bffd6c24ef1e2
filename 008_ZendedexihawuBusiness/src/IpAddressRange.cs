using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class IpAddressRange
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string StartIP { get; set; }

		public string EndIP { get; set; }

		public int OrganizationId { get; set; }

		public IpAddressRange()
		{
		}

		public static IpAddressRange Load(int ipAddressRangeId)
		{
			throw new NotImplementedException();
		}

		public static IpAddressRange Load(string name, int organizationId)
		{
			throw new NotImplementedException();
		}

		public static IpAddressRange[] GetAll(int organizationId)
		{
			throw new NotImplementedException();
		}

		public static IpAddressRange[] GetAllForUser(int userId)
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}
	}
}
