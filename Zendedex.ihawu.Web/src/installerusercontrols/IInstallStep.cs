namespace Zendedex.ihawu.Web.installerusercontrols
{
	/// <summary>
	/// Summary description for IInstallStep.
	/// </summary>
	///		
	public interface IInstallStep
	{
		/// <summary>
		/// Set by the step to report whether it passed.
		/// </summary>
		bool Success { get; set; }
		
		void TestSuccess();

		/// <summary>
		/// Called before TestSuccess.
		/// </summary>
		void PreTestSuccess();
		
		string Title { get;}

		bool ShowTitle { get; }
	}
}
