using System;
using System.Reflection;
using System.Collections;

namespace Zendedex.Foundation.WebControls
{
	/// <summary>
	/// 
	/// </summary>
	public class PropertyComparer : IComparer
	{
		private ArrayList _propertyNames	= new ArrayList();
		private ArrayList _propertyOrders	= new ArrayList();

		/// <summary>
		/// 
		/// </summary>
		public PropertyComparer()
		{
		}

		#region Methods
		public virtual void AddPropertyName(string propertyName)
		{
			AddPropertyName(propertyName,CompareOrder.Ascending);
		}

		public virtual void AddPropertyName(string propertyName, CompareOrder order)
		{
			this._propertyNames.Add(propertyName);
			this._propertyOrders.Add(order);
		}

		private static bool SearchForPropertyName(MemberInfo memberInfo, object propertyName)
		{
			return 	memberInfo.Name.ToString() == propertyName.ToString();
		}

		/// <summary>
		/// This is a feature that allows you to pass in the 
		/// comarable objects to be sorted based upon one or
		/// more properties.
		/// </summary>
		/// <param name="x">Object to be compared</param>
		/// <param name="y">Object to be compared</param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			// if they are equal
			if (x == null && y == null)
				return 0;

			// if the first is null assume its 
			// less than y
			if (x == null)
				return -1;
          
			// if the second value is null assume
			// it's greater
			if (y == null)
				return 1;

			Type t1	= x.GetType();
			Type t2	= y.GetType();

			int nPropertyCount	= _propertyNames.Count;

			// strucuture to hold our collection of PropertyInfo
			// objects
			MemberInfo[] memberInfos;
			

			// create the prototype function to be passed 
			// into the referection namespace
			MemberFilter f = new MemberFilter(PropertyComparer.SearchForPropertyName); 
			BindingFlags bindingFlags =
				BindingFlags.Public |
				BindingFlags.Instance |
				BindingFlags.GetProperty;

			// loop through all the properties we are to 
			// sort against
			for (int nIndex=0; nIndex<nPropertyCount; nIndex++)
			{
				// set our PropertyName to the appropriate 
				// property of the array we read in on our 
				// declaration of this class
				string strPropertyName = 
					(string)this._propertyNames[nIndex];

				CompareOrder order = 
         				(CompareOrder)this._propertyOrders[nIndex];

				object oX = null;
				object oY = null;
				
				
				// get the collection of properties
				memberInfos = t1.FindMembers(
					MemberTypes.Property, 
					bindingFlags, 
					f, 
					strPropertyName 
				);

				// set the value if we found it on our t1 variable
				if (memberInfos.Length > 0)
					oX = t1.InvokeMember(
						strPropertyName,
						bindingFlags,
						null,
						x,
						new object[]{}
					);

				// now get the value from our t2 variable, and
				// set the we found it as well we need the same
				// property
				memberInfos = t2.FindMembers(
					MemberTypes.Property, 
					bindingFlags, 
					f, 
					strPropertyName 
				);

				if (memberInfos.Length > 0)
					oY = t2.InvokeMember(
						strPropertyName,
						bindingFlags,
						null,
						y,
						new object[]{}
					);

				int nResult = 0;
				// if Equal then we need to see if this is the
				// end of the sort or if the we have more to 
				// evaluate... notice we are checking the value
				// of oX NOT of the PropertyName.  We know the
				// name wont change... The values on the 
				// otherhand may
				if (oX == null || oY ==null)
				{          
					// if they are the same then just go to
					// the next PropertyName
					if (oX == null && oY == null)
						continue;
            
					// this is for the case where 
					// oX is null... we know both 
					// cant be null at this point
					if (oX == null)
						nResult = -1;          
            
					// this is for the case where 
					// oY is null... we know both
					// cant be null at this point
					if (oY == null)
						nResult = 1;          
				}
				else
				{
					// get the object that is implementing the
					// IComparable interface.
					IComparable xValue	= (IComparable)oX;

					// now make the comparison
					nResult				= xValue.CompareTo(oY);
				}

				if (nResult != 0)
				{
					// lets evaluate our sort order, if we are comparing
					// by descending values then we need to swap the 
					// result... because we are doing a DESC Sort.
					if (order.Equals(CompareOrder.Descending))
						return (nResult * -1);
					else
						return nResult;
				}
				// else if they are equal then we need to restart and compare 
				// with the next PropertyName in our list
			}
			
			// all compared properties are equal
			return 0;
		}
		#endregion Methods
	}
}
