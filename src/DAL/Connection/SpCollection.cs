/*
 * Pairs a stored procedure name with the list of SpParameter values to pass to it, as a mutable
 * struct with no logic of its own.
 */
using System.Collections.Generic;

namespace GardeTro.DAL.Connection
{
    #region SpCollection Struct

    public struct SpCollection
    {
        #region Fields

        string mstrSpName; // Stored Procedure Name

        /// <summary>
        /// Null in a default-constructed struct; copies of the struct share the same list instance,
        /// so adding through one copy shows in the others.
        /// </summary>
        IList<SpParameter> mSpParameters; // Parameter Collection

        #endregion

        #region Properties

        // Get/Set Stored Procedure Name
        public string SpName
        {
            get
            {
                return mstrSpName;
            }
            set
            {
                mstrSpName = value;
            }
        }
        // Get/Set Parameter Collection
        public IList<SpParameter> SpParameters
        {
            get
            {
                return mSpParameters;
            }
            set
            {
                mSpParameters = value;
            }
        }

        #endregion
    }

    #endregion
}
