// Stand-in for System.Data.SqlClient (SQL Server), which these machines lack: the classes and
// members that IxtaZo's SqlHelper calls, handing the work to SQLite through stubs/SQLiteBridge.
// The database named by Initial Catalog (or Database) is the SQLite file of that name, made
// when it is not there yet. Parameters are bound by name; a stored procedure name cannot run
// here, so the command text always runs as SQL. Output and return-value parameters are not
// sent and keep their value. Compiled as source into IxtaZo, off Windows only.
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using SQLiteBridge;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : BridgeConnection
    {
        public SqlConnection() { }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string DataSource { get { return Setting("Data Source"); } }

        public override string Database
        {
            get { return Setting("Initial Catalog") != string.Empty ? Setting("Initial Catalog") : Setting("Database"); }
        }

        /// <summary>
        /// A fixed value; SqlConnection reports the version that the server gives once the
        /// connection is open.
        /// </summary>
        public override string ServerVersion { get { return "10.00.0000"; } }

        public override void Open()
        {
            // Data Source plays no part here, and only the database name picks the file, while
            // SqlConnection connects to the server that Data Source names.
            OpenFile(Path.GetFullPath(Database));
        }

        public new SqlTransaction BeginTransaction()
        {
            return (SqlTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction CreateTransaction(SQLiteTransaction inner)
        {
            return new SqlTransaction(this, inner);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCommand(null, this);
        }
    }

    public sealed class SqlTransaction : BridgeTransaction
    {
        internal SqlTransaction(SqlConnection connection, SQLiteTransaction inner) : base(connection, inner) { }

        public new SqlConnection Connection { get { return (SqlConnection)DbConnection; } }
    }

    public sealed class SqlCommand : BridgeCommand
    {
        private readonly SqlParameterCollection parameters = new SqlParameterCollection();

        public SqlCommand() { }

        public SqlCommand(string cmdText) { CommandText = cmdText; }

        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText) { Connection = connection; }

        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        protected override bool Positional { get { return false; } }

        public new SqlConnection Connection
        {
            get { return (SqlConnection)DbConnection; }
            set { DbConnection = value; }
        }

        public new SqlTransaction Transaction
        {
            get { return (SqlTransaction)DbTransaction; }
            set { DbTransaction = value; }
        }

        public new SqlParameterCollection Parameters { get { return parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbParameter CreateDbParameter() { return new SqlParameter(); }

        public new SqlDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqlDataReader(Run(behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }
    }

    public sealed class SqlParameter : BridgeParameter
    {
        public SqlParameter() { DbType = DbType.String; }

        /// <summary>
        /// DbType stays String whatever the value, whereas SqlParameter infers its type from the
        /// value when none is set.
        /// </summary>
        public SqlParameter(string parameterName, object value) : this() { ParameterName = parameterName; Value = value; }

        public SqlParameter(string parameterName, SqlDbType dbType) : this() { ParameterName = parameterName; SqlDbType = dbType; }

        public SqlParameter(string parameterName, SqlDbType dbType, int size) : this(parameterName, dbType) { Size = size; }

        /// <summary>
        /// SqlDbType and DbType are kept apart, so setting one leaves the other unchanged, whereas
        /// SqlParameter keeps the two in step.
        /// </summary>
        public SqlDbType SqlDbType { get; set; }

        public override DbType DbType { get; set; }

        public override void ResetDbType() { DbType = DbType.String; }
    }

    public sealed class SqlParameterCollection : BridgeParameterCollection<SqlParameter>
    {
        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }
    }

    public sealed class SqlDataReader : BridgeDataReader
    {
        internal SqlDataReader(DbDataReader inner) : base(inner) { }
    }

    public sealed class SqlDataAdapter : BridgeDataAdapter
    {
        public SqlDataAdapter() { }

        public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) : this(new SqlCommand(selectCommandText, selectConnection)) { }

        public new SqlCommand SelectCommand
        {
            get { return (SqlCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }

    public sealed class SqlCommandBuilder : BridgeCommandBuilder
    {
        public SqlCommandBuilder() { }

        public SqlCommandBuilder(SqlDataAdapter adapter) { DataAdapter = adapter; }

        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }
    }

    public sealed class SqlClientFactory : DbProviderFactory
    {
        public static readonly SqlClientFactory Instance = new SqlClientFactory();

        public override DbCommand CreateCommand() { return new SqlCommand(); }

        public override DbCommandBuilder CreateCommandBuilder() { return new SqlCommandBuilder(); }

        public override DbConnection CreateConnection() { return new SqlConnection(); }

        public override DbDataAdapter CreateDataAdapter() { return new SqlDataAdapter(); }

        public override DbParameter CreateParameter() { return new SqlParameter(); }
    }
}
