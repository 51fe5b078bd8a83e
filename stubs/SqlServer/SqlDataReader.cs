// Stand-in for System.Data.SqlClient.SqlDataReader: the rows of a statement run on PostgreSQL,
// readable by DataTable.Load. SQL Server names a result column as the statement spells it;
// PostgreSQL folds it to lower case, so the names are given back in the statement's spelling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace IS.DaldeNia.Stubs.SqlServer
{
    public sealed class SqlDataReader : DbDataReader
    {
        private readonly DbDataReader _reader;
        private readonly Dictionary<string, string> _spelling;

        internal SqlDataReader(DbDataReader reader, Dictionary<string, string> spelling)
        {
            _reader = reader;
            _spelling = spelling;
        }

        public override void Close() { _reader.Close(); }

        public override DataTable GetSchemaTable()
        {
            var schema = _reader.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
            {
                row["ColumnName"] = Spell((string)row["ColumnName"]);
            }
            return schema;
        }

        public override string GetName(int ordinal)
        {
            return Spell(_reader.GetName(ordinal));
        }

        /// <summary>
        /// Spellings keys each word of the statement by its lower-case form, which is the form
        /// PostgreSQL folds unquoted names to. So for "SELECT PersonId FROM t", PostgreSQL's
        /// "personid" comes back as "PersonId". A name that matches no word of the statement is
        /// returned as PostgreSQL gave it.
        /// </summary>
        private string Spell(string name)
        {
            string spelt;
            return _spelling.TryGetValue(name, out spelt) ? spelt : name;
        }

        public override int Depth { get { return _reader.Depth; } }
        public override int FieldCount { get { return _reader.FieldCount; } }
        public override bool HasRows { get { return _reader.HasRows; } }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override int RecordsAffected { get { return _reader.RecordsAffected; } }
        public override object this[int ordinal] { get { return _reader[ordinal]; } }
        public override object this[string name] { get { return _reader[name]; } }
        public override bool Read() { return _reader.Read(); }
        public override bool NextResult() { return _reader.NextResult(); }
        public override IEnumerator GetEnumerator() { return _reader.GetEnumerator(); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return _reader.GetFieldType(ordinal); }
        public override object GetValue(int ordinal) { return _reader.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _reader.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override bool GetBoolean(int ordinal) { return _reader.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return _reader.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return _reader.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override DateTime GetDateTime(int ordinal) { return _reader.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return _reader.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return _reader.GetDouble(ordinal); }
        public override float GetFloat(int ordinal) { return _reader.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return _reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return _reader.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return _reader.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return _reader.GetInt64(ordinal); }
        public override string GetString(int ordinal) { return _reader.GetString(ordinal); }
    }
}
