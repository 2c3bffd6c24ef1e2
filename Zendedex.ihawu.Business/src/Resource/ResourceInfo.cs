namespace Zendedex.ihawu.Business.Resource
{
	/// <summary>
	/// A text for one property of the controls with an ID on a page.
	/// </summary>
	public class ResourceInfo
	{
		public ResourceInfo(string controlName, string propertyName, string value)
		{
			ControlName = controlName;
			PropertyName = propertyName;
			Value = value;
		}

		public string ControlName { get; private set; }
		public string PropertyName { get; private set; }
		public string Value { get; private set; }
	}
}
