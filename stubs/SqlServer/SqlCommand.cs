// Stand-in for System.Data.SqlClient.SqlCommand: runs a T-SQL statement on PostgreSQL, rewritten by
// TSql where PostgreSQL lacks the form.
using System;
using Npgsql;

namespace IS.DaldeNia.Stubs.SqlServer
{
    public sealed class SqlCommand : IDisposable
    {
        private readonly string _commandText;
        private readonly SqlConnection _connection;
        private NpgsqlCommand _command;

        public SqlCommand(string commandText, SqlConnection connection)
        {
            _commandText = commandText;
            _connection = connection;
        }

        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Prepare().ExecuteScalar();
        }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(Prepare().ExecuteReader(), TSql.Spellings(_commandText));
        }

        public void Dispose()
        {
            _command?.Dispose();
        }

        /// <summary>
        /// A PostgreSQL command with the rewritten text and the current parameter values.
        /// </summary>
        private NpgsqlCommand Prepare()
        {
            _command?.Dispose();
            _command = new NpgsqlCommand(TSql.ToPostgreSql(_commandText, _connection.GetColumnTypes), _connection.Connection);
            foreach (var value in Parameters.Values)
            {
                _command.Parameters.AddWithValue(value.Key, value.Value);
            }
            return _command;
        }
    }
}
