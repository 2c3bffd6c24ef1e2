using System.Configuration;

namespace Zendedex.ihawu.Business.Provisioning
{
	/// <summary>
	/// Tells whether the vault runs as the online edition serving several organisations
	/// (web.config setting ProvisioningEnabled, off by default).
	/// </summary>
	public class ProvisioningProvider
	{
		public virtual bool IsProvisioningEnabled()
		{
			return ConfigurationManager.AppSettings["ProvisioningEnabled"] == "true";
		}
	}
}
