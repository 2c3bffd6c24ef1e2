/*
 * Contract for controls that bind a Secret, toggle an edit mode and return a Secret.
 */
using Zendedex.ihawu.Business;

namespace Zendedex.ihawu.Web.secretusercontrols
{
	public interface ISecretDisplayControl
	{
		void BindSecret(Secret secret);
		
		void SetEditMode(bool editMode);

		Secret GetUpdates();
	}
}
