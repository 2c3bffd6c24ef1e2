/*
 * A dictionary that takes string keys and returns its values cast to string.
 */
using System.Collections;

namespace Zendedex.Foundation.WebControls
{
	public class StringHash : DictionaryBase
	{ 
	
		public virtual string this[string key] {
			get {
				return (string)Dictionary[key];
			}
			set {
				Dictionary[key] = value;
			} 
			
		} 
	

	}
}
