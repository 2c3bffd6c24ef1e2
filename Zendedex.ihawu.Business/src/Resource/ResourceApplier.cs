using System.Reflection;
using System.Web.UI;

namespace Zendedex.ihawu.Business.Resource
{
	/// <summary>
	/// Sets a control's property (Text, ToolTip, ...) to the resource's text.
	/// </summary>
	public class ResourceApplier
	{
		public void ApplyResource(Control control, ResourceInfo resource)
		{
			PropertyInfo property = control.GetType().GetProperty(resource.PropertyName);
			if (property != null && property.CanWrite && property.PropertyType == typeof(string))
				property.SetValue(control, resource.Value, null);
		}
	}
}
