/*
 * Gives group pages a CurrentGroup id kept in view state; it reads as 0 when never set.
 */
using System;
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web
{
	public class GroupPageBase : AdministrationBase
	{
		protected int CurrentGroup
		{
			get
			{
				return Convert.ToInt32(this.ViewState["CurrentGroup"]);
			}
			set
			{
				this.ViewState["CurrentGroup"] = value;
			}
		}
	}
}
