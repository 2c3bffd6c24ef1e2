/*
 * Keeps DataParameter objects in insertion order. DataAccessor adds to it, reads entries by
 * position when loading and reading back command parameters, and removes the entries that
 * ConvertCommandText turns into IS NULL.
 */
using System.Collections;
using System.Data;

namespace Zendedex.Data 
{
	public class DataParameterCollection
	{
		public virtual DataParameter this[int index]
		{
			get
			{
				// An index outside 0 to Count-1 throws from the ArrayList.
				return (DataParameter)_parameters[index];
			}
		}

		public virtual DataParameter Add(string name, DbType dbType, object value)
		{
			return Add(name, dbType, value, ParameterDirection.Input, 0);
		}

		/// <summary>
		/// Names are not checked, so duplicates are stored as separate entries.
		/// </summary>
		public virtual DataParameter Add(string name, DbType dbType, object value, ParameterDirection direction, int size)
		{
			DataParameter parameter = new DataParameter();
			parameter.Name		    = name;
			parameter.DbType	    = dbType;
			parameter.Value	 	    = value;
			parameter.Direction	    = direction;
			parameter.Size 		    = size;

			_parameters.Add(parameter);

			return parameter;
		}

		public virtual void Clear()
		{
			_parameters.Clear();
		}

		public virtual int Count
		{
			get {return _parameters.Count;}
		}

		public virtual void Remove(DataParameter parameter)
		{
			// Removes the first matching entry, and does nothing if none matches.
			_parameters.Remove(parameter);
		}

		private ArrayList _parameters = new ArrayList();
	}
}
