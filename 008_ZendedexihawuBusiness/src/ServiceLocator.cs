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

		private ServiceLocator()
		{
		}

		public static ProvisioningProvider ProvisioningProvider
		{
			get { return _provisioningProvider; }
		}

		public static IAuthenticationProvider Authentication
		{
			get { return _authentication; }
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
