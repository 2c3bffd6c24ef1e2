using System;

namespace Zendedex.Data 
{
	
	/// <summary>
	/// NOTE: any exception thrown from a method in DataAccessor will be cast as a DataAccessorException
	/// with the original exception shoved into an .InnerException member
	/// </summary>
	public class DataAccessorException : Exception
	{
		/// <summary>
		/// CTOR
		/// </summary>
		public DataAccessorException(string message) : base(message)
		{
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public DataAccessorException(string message, Exception innerException) : this(message, innerException, null)
		{

		}

		/// <summary>
		/// CTOR
		/// </summary>
		public DataAccessorException(string message, object sourceObject) : this(message, null, sourceObject)
		{
			
		}

		/// <summary>
		/// CTOR
		/// </summary>
		public DataAccessorException(string message, Exception innerException, object sourceObject) : base(message, innerException)
		{
			_sourceObject = sourceObject;
		}

		/// <summary>
		/// This method surfaces the object that causes the exception converted to a DataAccessorException
		/// </summary>
		public virtual object SourceObject
		{
			get {return _sourceObject;}
		}

		private object _sourceObject = null;
	}
}
