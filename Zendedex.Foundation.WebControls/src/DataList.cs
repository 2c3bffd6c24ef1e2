/*
 * A plain subclass of the standard data list that adds no behaviour.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zendedex.Foundation.WebControls
{
	public class DataList : System.Web.UI.WebControls.DataList
	{
		public DataList() : base()
		{
		}

    	
	}

}
