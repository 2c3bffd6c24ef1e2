using Zendedex.Foundation;
using Zendedex.ihawu.Business.Provisioning;
using Zendedex.ihawu.Business.TaskManagement;

namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// The services the application runs with.
	/// </summary>
	public class ServiceLocator
	{
		private static ProvisioningProvider _provisioningProvider = new ProvisioningProvider();
		private static IAuthenticationProvider _authentication = new ThreadContextAuthenticationProvider();
		private static TaskManager _taskManager = new TaskManager();
		private static PinCodeProvider _pinCode = new PinCodeProvider();
		private static DateTimeProvider _dateTime = new DateTimeProvider();
		private const string RequestAuthenticationKey = "ServiceLocator.RequestAuthentication";

		private ServiceLocator()
		{
		}

		public static ProvisioningProvider ProvisioningProvider
		{
			get { return _provisioningProvider; }
		}

		/// <summary>The provider set for the current web request, else the default one.</summary>
		public static IAuthenticationProvider Authentication
		{
			get { return (IAuthenticationProvider)WebRequestCache.Get(RequestAuthenticationKey) ?? _authentication; }
		}

		/// <summary>Authenticates the rest of the current web request with this provider (the web services').</summary>
		public static void SetRequestAuthentication(IAuthenticationProvider provider)
		{
			WebRequestCache.Set(RequestAuthenticationKey, provider);
		}

		public static TaskManager TaskManager
		{
			get { return _taskManager; }
		}

		public static PinCodeProvider PinCode
		{
			get { return _pinCode; }
		}

		public static DateTimeProvider DateTime
		{
			get { return _dateTime; }
		}
	}
}
