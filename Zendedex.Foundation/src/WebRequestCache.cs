using System;
using System.Collections;
using System.Web;

namespace Zendedex.Foundation
{
	/// <summary>
	/// Values kept for the current web request (HttpContext.Items), or for the current thread
	/// outside a request.
	/// </summary>
	public class WebRequestCache
	{
		[ThreadStatic]
		private static Hashtable _threadItems;

		private WebRequestCache()
		{
		}

		private static IDictionary Items
		{
			get
			{
				if (HttpContext.Current != null)
					return HttpContext.Current.Items;
				if (_threadItems == null)
					_threadItems = new Hashtable();
				return _threadItems;
			}
		}

		public static bool Contains(string key)
		{
			return Items.Contains(key);
		}

		public static object Get(string key)
		{
			return Items[key];
		}

		public static void Set(string key, object value)
		{
			Items[key] = value;
		}

		public static void Remove(string key)
		{
			Items.Remove(key);
		}
	}
}
