// Stand-in for System.Data.OleDb's data reader, data adapter and command builder (see
// OleDbConnection.cs): the reader hands each call to SQLite's reader, or to the reader of an
// Excel sheet.
using System.Collections;
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly DbDataReader inner;

        internal OleDbDataReader(DbDataReader inner) { this.inner = inner; }

        public override int Depth { get { return inner.Depth; } }

        public override int FieldCount { get { return inner.FieldCount; } }

        public override bool HasRows { get { return inner.HasRows; } }

        public override bool IsClosed { get { return inner.IsClosed; } }

        public override int RecordsAffected { get { return inner.RecordsAffected; } }

        public override object this[int ordinal] { get { return inner[ordinal]; } }

        public override object this[string name] { get { return inner[name]; } }

        public override void Close() { inner.Close(); }

        public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }

        public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }

        public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }

        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }

        public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }

        public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }

        public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }

        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }

        public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }

        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }

        public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }

        public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }

        public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }

        public override string GetName(int ordinal) { return inner.GetName(ordinal); }

        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }

        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }

        public override string GetString(int ordinal) { return inner.GetString(ordinal); }

        public override object GetValue(int ordinal) { return inner.GetValue(ordinal); }

        public override int GetValues(object[] values) { return inner.GetValues(values); }

        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }

        public override bool NextResult() { return inner.NextResult(); }

        public override bool Read() { return inner.Read(); }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter() { }

        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) : this(new OleDbCommand(selectCommandText, selectConnection)) { }

        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            if (RowUpdating != null)
                RowUpdating(this, value);
        }
    }

    /// <summary>
    /// Makes the adapter's insert, update and delete commands from its select, with ?
    /// placeholders.
    /// </summary>
    public sealed class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }

        public OleDbCommandBuilder(OleDbDataAdapter adapter) : this() { DataAdapter = adapter; }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }

        protected override string GetParameterName(int parameterOrdinal) { return "p" + parameterOrdinal; }

        protected override string GetParameterName(string parameterName) { return parameterName; }

        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "?"; }

        private EventHandler<RowUpdatingEventArgs> handler;

        /// <summary>
        /// Called with the adapter being set (subscribe) and with the one being let go, which is
        /// still DataAdapter then (unsubscribe).
        /// </summary>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            if (handler == null)
                handler = (sender, e) => RowUpdatingHandler(e);
            if (adapter == DataAdapter)
                ((OleDbDataAdapter)adapter).RowUpdating -= handler;
            else
                ((OleDbDataAdapter)adapter).RowUpdating += handler;
        }
    }
}
