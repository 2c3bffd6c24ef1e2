using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Web.UI;

namespace Zendedex.ihawu.Business
{
	public class PasswordType
	{
		public int PasswordTypeId { get; set; }

		public string Name { get; set; }

		public static PasswordType[] GetAll()
		{
			throw new NotImplementedException();
		}

		public static PasswordType Load(int passwordTypeId)
		{
			throw new NotImplementedException();
		}

		public static PasswordType GetByName(string name)
		{
			throw new NotImplementedException();
		}

		public DataTable GetAllPasswordTypeFields()
		{
			throw new NotImplementedException();
		}
	}
}
