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

    public sealed class OleDbDataAdapter : BridgeDataAdapter
    {
        public OleDbDataAdapter() { }

        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) : this(new OleDbCommand(selectCommandText, selectConnection)) { }

        public new OleDbCommand SelectCommand
        {
            get { return (OleDbCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }

    /// <summary>
    /// Makes the adapter's insert, update and delete commands from its select, with ?
    /// placeholders.
    /// </summary>
    public sealed class OleDbCommandBuilder : BridgeCommandBuilder
    {
        public OleDbCommandBuilder() { }

        public OleDbCommandBuilder(OleDbDataAdapter adapter) { DataAdapter = adapter; }

        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "?"; }
    }
}
