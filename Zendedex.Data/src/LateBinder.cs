/*
 * Creates an object from a type name at run time, loading the named assembly by partial name when
 * one is given. DataAccessor uses it to build provider connections.
 */
using System;
using System.Reflection;

namespace Zendedex.Data 
{
	public class LateBinder
	{
		public static object CreateInstance(string assemblyName, string fullyQualifiedTypeName)
		{
			Type type = null;

			if(assemblyName != null)
			{
				Assembly assembly = Assembly.LoadWithPartialName(assemblyName);

				if(assembly != null)
					type = assembly.GetType(fullyQualifiedTypeName, true, true);
				else
					throw new Exception("Failed to load assembly \"" + assemblyName + "\".");
			}
			else
				type = Type.GetType(fullyQualifiedTypeName, true, true);
			
			// Invokes the public parameterless constructor; a type lacking one throws here.
			return type.InvokeMember("", BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.Instance, null, null, new object[0]);
		}

		public static object CreateInstance(string fullyQualifiedTypeName)
		{
			return CreateInstance(null, fullyQualifiedTypeName);
		}
	}
}
