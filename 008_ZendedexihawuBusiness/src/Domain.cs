using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	[Serializable]
	public class Domain
	{
		public int DomainId { get; set; }

		public string DomainName { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }

		public bool Active { get; set; }

		public int ConfigurationId { get; set; }

		public Domain()
		{
		}

		public static Domain Load(int domainId)
		{
			throw new NotImplementedException();
		}

		public static Domain[] GetAll(int configurationId)
		{
			throw new NotImplementedException();
		}

		public static Domain[] GetAllActive(int configurationId)
		{
			throw new NotImplementedException();
		}

		public void Save()
		{
			throw new NotImplementedException();
		}
	}
}
