using System.Web;

namespace  Zendedex.Foundation.WebControls
{
	/// <summary>
	/// Summary description for PlaceHolder.
	/// </summary>
	public class PlaceHolder : System.Web.UI.WebControls.PlaceHolder
	{
		public PlaceHolder()
		{
		}
	}
}
