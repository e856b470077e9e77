/*
 * Maps column names to values, reading null for an absent column and adding the column on write
 * instead of throwing.
 */
using System.Collections.Generic;

namespace Assets.database
{
    public class DataRow : Dictionary<string, object>
    {
        public DataRow()
            : base()
        {

        }

        /// <summary>
        /// Declared with new, this indexer applies only through a DataRow reference. Through a
        /// Dictionary reference, a missing key still throws KeyNotFoundException.
        /// </summary>
        public new object this[string column]
        {
            get
            {
                if (ContainsKey(column))
                    return base[column];
                else
                    return null;
            }
            set
            {
                if (ContainsKey(column))
                    base[column] = value;
                else
                    Add(column, value);
            }
        }
    }
}
