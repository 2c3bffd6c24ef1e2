/*
 * Base for pages that work on one secret. It keeps the secret id and a secret type id in view
 * state. GetCurrentSecret loads the stored secret when the user may load it, builds a new unsaved
 * secret of the stored type when there is no id, and throws when neither is set.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zendedex.ihawu.Business;
using Zendedex.Foundation.WebControls;

namespace Zendedex.ihawu.Web
{
	public class SecretPageBase : PageBase
	{
		protected int CurrentSecret
		{
			// A missing entry converts to 0, which GetCurrentSecret treats as no secret.
			get {return Convert.ToInt32(ViewState["CurrentSecret"]);}
			set {ViewState["CurrentSecret"] = value;}
		}

		public Secret GetCurrentSecret()
		{
			if(CurrentSecret>0)
			{
				if (!Secret.MayLoad(CurrentSecret))
					return null;

				return Secret.Load(CurrentSecret);
			}
			else if(SecretType>0)
			{
				Secret ret=new Secret();
				ret.SecretTypeID=SecretType;
				return ret;
			}
			else
			{
				throw new Exception(
					"Could not GetCurrentSecret.");
			}
		}

		protected int GetSecretIDFromQueryString()
		{
			// A missing SecretId parameter gives 0.
			return Convert.ToInt32(Request.QueryString["SecretId"]);
		}

		protected int SecretType
		{
			get {return Convert.ToInt32(ViewState["CurrentSecretType"]);}
			set {ViewState["CurrentSecretType"] = value;}
		}
	}
}
