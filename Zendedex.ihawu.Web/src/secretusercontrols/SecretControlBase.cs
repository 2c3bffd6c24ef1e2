using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Zendedex.ihawu.Web.usercontrols;

namespace Zendedex.ihawu.Web.secretusercontrols
{
	/// <summary>
	/// Summary description for SecretControlBase.
	/// </summary>
	public class SecretControlBase : UserControlBase
	{
		// True if we are on the new/edit secret page
		protected virtual bool EditMode
		{
			get 
			{
				// Convert.ToBoolean(null) is false, so EditMode reads false until it is set.
				return Convert.ToBoolean(ViewState["EditMode"]);
			}
			set 
			{
				ViewState["EditMode"] = value;
			}
		}

		// True if we are creating a new secret
		protected bool NewMode
		{
			// True when "secrettypeid" is present and no secret id has been stored. The value of
			// "secrettypeid" is not checked.
			get 
			{
				//secretid =0
				//secrettypeid >0
				return ( Request.QueryString["secrettypeid"] != null &&
					this.CurrentSecret == 0);
			}
		}

		protected virtual int CurrentSecret
		{
			// This reads 0 when unset.
			get { return Convert.ToInt32(ViewState["CurrentSecret"]); }
			set { ViewState["CurrentSecret"] = value; }
		}

		protected int SecretType
		{
			get { return Convert.ToInt32(ViewState["CurrentSecretType"]); }
			set { ViewState["CurrentSecretType"] = value; }
		}
	}
}
