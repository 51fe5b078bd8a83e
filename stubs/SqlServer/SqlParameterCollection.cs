// Stand-in for System.Data.SqlClient.SqlParameterCollection: the named values of a command.
using System;
using System.Collections.Generic;

namespace IS.DaldeNia.Stubs.SqlServer
{
    public sealed class SqlParameterCollection
    {
        private readonly List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// Adds a value under a name given with or without the leading @; its type follows the value,
        /// and null or DBNull is a NULL of no type.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            _values.Add(new KeyValuePair<string, object>(parameterName.TrimStart('@'), value ?? DBNull.Value));
        }

        public void Clear()
        {
            _values.Clear();
        }

        internal IEnumerable<KeyValuePair<string, object>> Values
        {
            get { return _values; }
        }
    }
}
