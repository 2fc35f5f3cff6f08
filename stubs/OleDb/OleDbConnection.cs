// Stand-in for the System.Data.OleDb provider with the Jet (Microsoft Access .mdb) and ACE
// (Excel .xlsx) OLE DB providers, which these machines lack. Jet's work is handed to SQLite
// (System.Data.SQLite, through stubs/SQLiteBridge): the .mdb file is a SQLite database, made on
// first open from the schema script beside it (the same name ending in .sql) when the file is
// not there yet. Compiled as source into each assembly that uses System.Data.OleDb, off Windows
// only.
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using SQLiteBridge;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : BridgeConnection
    {
        private bool excelOpen;

        /// <summary>The sheets of an open Excel workbook; null for a Jet database.</summary>
        internal DataSet Workbook;

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string Provider { get { return Setting("Provider"); } }

        public override string DataSource { get { return Setting("Data Source"); } }

        public override string ServerVersion { get { return "04.00.0000"; } }

        public override ConnectionState State
        {
            get { return excelOpen ? ConnectionState.Open : base.State; }
        }

        public override void Open()
        {
            string file = Path.GetFullPath(DataSource);
            if (Provider.StartsWith("Microsoft.ACE", StringComparison.OrdinalIgnoreCase) && Setting("Extended Properties").IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Workbook = OleDbExcel.Read(file, Setting("Extended Properties"));
                excelOpen = true;
                return;
            }
            string schema = Path.ChangeExtension(file, ".sql");
            bool made = !File.Exists(file);
            if (made && !File.Exists(schema))
                throw new OleDbException("Could not find file '" + file + "'.");
            OpenFile(file);
            if (made)
            {
                using (SQLiteCommand command = new SQLiteCommand(File.ReadAllText(schema), Inner))
                    command.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            base.Close();
            excelOpen = false;
        }

        public new OleDbTransaction BeginTransaction()
        {
            return (OleDbTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction CreateTransaction(SQLiteTransaction inner)
        {
            return new OleDbTransaction(this, inner);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        /// <summary>
        /// Only OleDbSchemaGuid.Tables: TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME (the third column),
        /// TABLE_TYPE, sorted by name; an Excel sheet is listed as its name followed by '$'.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Tables)
                throw new NotSupportedException();
            DataTable table = new DataTable("Tables");
            foreach (string column in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                table.Columns.Add(column);
            if (Workbook != null)
            {
                foreach (DataTable sheet in Workbook.Tables.Cast<DataTable>().OrderBy(t => t.TableName, StringComparer.OrdinalIgnoreCase))
                    table.Rows.Add(null, null, sheet.TableName + "$", "TABLE");
                return table;
            }
            using (SQLiteCommand command = new SQLiteCommand("select name from sqlite_master where type='table' and name not like 'sqlite_%' order by name", Inner))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    table.Rows.Add(null, null, reader.GetString(0), "TABLE");
            }
            return table;
        }
    }

    public sealed class OleDbTransaction : BridgeTransaction
    {
        internal OleDbTransaction(OleDbConnection connection, SQLiteTransaction inner) : base(connection, inner) { }

        public new OleDbConnection Connection { get { return (OleDbConnection)DbConnection; } }
    }

    public sealed class OleDbException : DbException
    {
        public OleDbException(string message) : base(message) { }
    }

    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbFactory : DbProviderFactory
    {
        public static readonly OleDbFactory Instance = new OleDbFactory();

        public override DbCommand CreateCommand() { return new OleDbCommand(); }

        public override DbCommandBuilder CreateCommandBuilder() { return new OleDbCommandBuilder(); }

        public override DbConnection CreateConnection() { return new OleDbConnection(); }

        public override DbDataAdapter CreateDataAdapter() { return new OleDbDataAdapter(); }

        public override DbParameter CreateParameter() { return new OleDbParameter(); }
    }
}
