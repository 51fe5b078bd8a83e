// Stand-in for System.Data.SqlClient.SqlConnection: a connection to the PostgreSQL database that
// stands in for SQL Server (the connection string is an Npgsql one).
using System;
using System.Collections.Generic;
using Npgsql;

namespace IS.DaldeNia.Stubs.SqlServer
{
    public sealed class SqlConnection : IDisposable
    {
        private readonly Dictionary<string, Dictionary<string, string>> _columnTypes = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public SqlConnection(string connectionString)
        {
            Connection = new NpgsqlConnection(connectionString);
        }

        internal NpgsqlConnection Connection { get; }

        public void Open()
        {
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }

        public void Dispose()
        {
            Connection.Dispose();
        }

        /// <summary>
        /// The columns of a table and their PostgreSQL types (empty when there is no such table), read
        /// once per connection.
        /// </summary>
        internal Dictionary<string, string> GetColumnTypes(string table)
        {
            Dictionary<string, string> columns;
            if (!_columnTypes.TryGetValue(table, out columns))
            {
                columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (var command = new NpgsqlCommand("select a.attname, format_type(a.atttypid, a.atttypmod) from pg_attribute a where a.attrelid = to_regclass(@table) and a.attnum > 0 and not a.attisdropped", Connection))
                {
                    command.Parameters.AddWithValue("table", table);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            columns[reader.GetString(0)] = reader.GetString(1);
                        }
                    }
                }
                _columnTypes[table] = columns;
            }
            return columns;
        }
    }
}
