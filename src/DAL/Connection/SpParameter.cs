using System;

namespace GardeTro.DAL.Connection
{
    #region SpParameter Struct
    /// <summary>
    /// Struct holding one typed value: only the field matching the parameter type is read back, the
    /// rest keep their constructor defaults.
    /// </summary>
    public struct SpParameter
    {
        #region Fields

        string mstrSpParameter; // Parameter
        string mstrParameterValue; // String
        int mintParameterValue; // Integer
        bool mblnParameterValue; // Boolean
        decimal mdecParameterValue; // Decimal
        DateTime mdteParameterValue; // DateTime
        byte[] mbteParameterValue; // Byte[]
        SpParameterType mSpParameterType; // ParameterType

        #endregion

        #region Properties

        // Return the Parameter
        public string Parameter
        {
            get
            {
                return mstrSpParameter;
            }
        }
        // Return the ParamterType
        public SpParameterType ParameterType
        {
            get
            {
                return mSpParameterType;
            }
        }
        // Return the ParameterValue
        public object ParameterValue
        {
            get
            {
                // Control Flow based on Parameter Type
                switch (mSpParameterType)
                {
                    // Otherwise, Parameter Type will be:
                    default:
                        // Any type without a case here, such as an undefined enum value, yields
                        // null.
                        return null;

                    // If the Parameter Type is ParameterValue, return String
                    case SpParameterType.String:
                        return mstrParameterValue;

                    // If the Parameter Type is Integer, return Integer
                    case SpParameterType.Integer:
                        return mintParameterValue;

                    // If the Parameter Type is Boolean, return Boolean
                    case SpParameterType.Boolean:
                        return mblnParameterValue;

                    // If the Parameter Type is Decimal, return Decimal
                    case SpParameterType.Decimal:
                        return mdecParameterValue;

                    // If the Parameter Type is DateTime, return DateTime
                    case SpParameterType.DateTime:
                        return mdteParameterValue;

                    // If the Parameter Type is Byte, return Byte Array
                    case SpParameterType.Byte:
                        return mbteParameterValue;
                }
            }
        }

        #endregion

        #region Constructors

        // Constructor Assigning Values to a Parameter (name) and Value
        public SpParameter(string strSpParameter, string strParameterValue, SpParameterType SpParameterType)
        {
            // Initialize all Local Variables
            mstrParameterValue = "";
            mintParameterValue = 0;
            mblnParameterValue = false;
            mdecParameterValue = 0;
            mdteParameterValue = DateTime.Today;
            mbteParameterValue = null;

            // Set the Parameter and the ParameterType
            mstrSpParameter = strSpParameter;
            mSpParameterType = SpParameterType;

            // Control Flow based on Parameter Type
            switch (SpParameterType)
            {
                // If the Parameter Type is ParameterValue, set ParameterValue to String
                case SpParameterType.String:
                    mstrParameterValue = strParameterValue;
                    break;

                // If the Parameter Type is Integer, set ParameterValue to Integer
                case SpParameterType.Integer:
                    // Convert.ToInt32 gives 0 for a null string and throws on text that is not a
                    // whole number or is out of Int32 range.
                    mintParameterValue = Convert.ToInt32(strParameterValue);
                    break;

                // If the Parameter Type is Boolean, set ParameterValue to Boolean
                case SpParameterType.Boolean:
                    // Only "True" or "False" (any case, surrounding spaces allowed) parse; "1" or
                    // "yes" throw, null gives false.
                    mblnParameterValue = Convert.ToBoolean(strParameterValue);
                    break;

                // If the Parameter Type is Decimal, set ParameterValue to Decimal
                case SpParameterType.Decimal:
                    // Decimal and date text are parsed with the current culture, so the same
                    // string can differ between machines.
                    mdecParameterValue = Convert.ToDecimal(strParameterValue);
                    break;

                // If the Parameter Type is DateTime, set ParameterValue to DateTime
                case SpParameterType.DateTime:
                    mdteParameterValue = Convert.ToDateTime(strParameterValue);
                    break;

                // Byte lands here: the string is ignored and the array stays null, so
                // ParameterValue returns null.
                default:
                    break;
            }
        }
        // Constructor Assigning a Parameter and Byte Array
        public SpParameter(string strSpParameter, byte[] bteParameterValue, SpParameterType SpParameterType)
        {
            // Initialize all Local Variables
            mstrParameterValue = "";
            mintParameterValue = 0;
            mblnParameterValue = false;
            mdecParameterValue = 0;
            mdteParameterValue = DateTime.Today;

            // Set the Parameter and the ParameterType
            mstrSpParameter = strSpParameter;
            // The type is not checked; with anything but Byte, ParameterValue returns that type's
            // default field, not the array. The array is kept by reference, so later changes by
            // the caller show through.
            mSpParameterType = SpParameterType;

            // Set the Byte Array
            mbteParameterValue = bteParameterValue;
        }

        #endregion

        #region Operators

        public override string ToString()
        {
            return "SpParameter";
        }

        #endregion
    }
    #endregion
}
