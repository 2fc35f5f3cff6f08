// Stand-in for the System.Data.OleDb provider with the Jet (Microsoft Access .mdb) and ACE
// (Excel .xlsx) OLE DB providers, which these machines lack. Jet's work is handed to SQLite
// (System.Data.SQLite): the .mdb file is a SQLite database, made on first open from the schema
// script beside it (the same name ending in .sql) when the file is not there yet. Compiled as
// source into each assembly that uses System.Data.OleDb, off Windows only.
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private ConnectionState excelState = ConnectionState.Closed;

        internal SQLiteConnection Inner;

        /// <summary>The sheets of an open Excel workbook; null for a Jet database.</summary>
        internal DataSet Workbook;

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        internal string Setting(string key)
        {
            Match m = Regex.Match(connectionString, @"(?:^|;)\s*" + key + @"\s*=\s*(""[^""]*""|[^;]*)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value.Trim().Trim('"') : string.Empty;
        }

        public string Provider { get { return Setting("Provider"); } }

        public override string DataSource { get { return Setting("Data Source"); } }

        public override string Database { get { return string.Empty; } }

        public override string ServerVersion { get { return "04.00.0000"; } }

        public override ConnectionState State
        {
            get { return Inner != null ? Inner.State : excelState; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            string file = Path.GetFullPath(DataSource);
            if (Provider.StartsWith("Microsoft.ACE", StringComparison.OrdinalIgnoreCase) && Setting("Extended Properties").IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Workbook = OleDbExcel.Read(file, Setting("Extended Properties"));
                excelState = ConnectionState.Open;
                return;
            }
            bool made = !File.Exists(file);
            if (made && !File.Exists(Path.ChangeExtension(file, ".sql")))
                throw new OleDbException("Could not find file '" + file + "'.");
            Inner = new SQLiteConnection("Data Source=" + file);
            Inner.Open();
            if (made)
            {
                using (SQLiteCommand schema = new SQLiteCommand(File.ReadAllText(Path.ChangeExtension(file, ".sql")), Inner))
                    schema.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            if (Inner != null)
                Inner.Close();
            excelState = ConnectionState.Closed;
        }

        public new OleDbTransaction BeginTransaction()
        {
            return (OleDbTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open || Inner == null)
                throw new InvalidOperationException("The connection is not open.");
            return new OleDbTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        /// <summary>
        /// Only OleDbSchemaGuid.Tables: TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME (the third column),
        /// TABLE_TYPE; an Excel sheet is listed as its name followed by '$'.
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
                foreach (DataTable sheet in Workbook.Tables)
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        private readonly OleDbConnection connection;

        internal readonly SQLiteTransaction Inner;

        internal OleDbTransaction(OleDbConnection connection, SQLiteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public new OleDbConnection Connection { get { return connection; } }

        protected override DbConnection DbConnection { get { return connection; } }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public override void Commit() { Inner.Commit(); }

        public override void Rollback() { Inner.Rollback(); }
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
