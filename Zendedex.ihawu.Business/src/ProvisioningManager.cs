namespace Zendedex.ihawu.Business
{
	public class ProvisioningManager
	{
		private ProvisioningManager()
		{
		}

		public static bool IsProvisioningEnabled()
		{
			return ServiceLocator.ProvisioningProvider.IsProvisioningEnabled();
		}
	}
}
