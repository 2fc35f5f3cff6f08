// Stand-in for System.Data.OleDb's data reader, data adapter and command builder (see
// OleDbConnection.cs): the reader hands each call to SQLite's reader, or to the reader of an
// Excel sheet.
using System.Data.Common;
using SQLiteBridge;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : BridgeDataReader
    {
        internal OleDbDataReader(DbDataReader inner) : base(inner) { }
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
