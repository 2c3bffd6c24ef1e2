namespace Zendedex.ihawu.Business
{
	/// <summary>
	/// What the configured database can do: bulk operations run on every database but MS Access.
	/// </summary>
	public class DatabaseCapability
	{
		public DatabaseCapability()
		{
		}

		public bool SupportsBulkOperations
		{
			get { return !DatabaseConfiguration.IsMsAccess(); }
		}
	}
}
