using System.Data;

namespace Zendedex.Data
{
    /// <summary>
    /// DataParameter class.
    /// </summary>
    public class DataParameter
    {
        /// <summary>
        /// Name of the data parameter.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Accepted without validation, so a null name replaces the empty default.
                _name = value;
            }
        }

        /// <summary>
        /// The type of the value stored in the data parameter Value field.
        /// </summary>
        public virtual DbType DbType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Size of the stored native value.
        /// </summary>
        public virtual int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Direction of the parameter.
        /// </summary>
        public virtual ParameterDirection Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction =value;
            }
        }

        /// <summary>
        /// Parameter's value.
        /// </summary>
        public virtual object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        /// <summary>
        /// Reference to the native parameter object if it exists.
        /// </summary>
        internal object NativeParameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                // Stored as given with no type check, so code reading it must cast to the
                // provider's type itself.
                _parameter = value;
            }
        }

        #region Attributes

        /// <summary>
        /// Unset properties mean an input String parameter with an empty name, null value and size
        /// 0.
        /// </summary>
        private string _name = "";
        private DbType _type = DbType.String;
        private ParameterDirection _direction = ParameterDirection.Input;
        private object _value = null;
        /// <summary>
        /// Stays null until something assigns NativeParameter, and it is typed as object so this
        /// class never names a provider-specific parameter type.
        /// </summary>
        private object _parameter = null;
        private int _size = 0;
        #endregion
    }
}
