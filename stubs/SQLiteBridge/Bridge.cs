// The part that the SQLite-backed stand-ins (stubs/OleDb, stubs/SqlClient) share: connection,
// transaction, command, adapter and command builder on SQLite, a reader that hands each call to
// SQLite's reader, a parameter and its collection, and the rewriting of their SQL for SQLite.
// Compiled with them, off Windows only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SQLiteBridge
{
    public static class BridgeSql
    {
        /// <summary>The one sortable form in which dates are kept.</summary>
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Gives SQLite the input parameters, by position or by name; a DateTime goes as text in
        /// DateFormat.
        /// </summary>
        public static void Bind(SQLiteCommand command, IEnumerable parameters, bool positional)
        {
            foreach (DbParameter parameter in parameters)
            {
                // The parameter's DbType and Size are not handed on to SQLite, whereas the real
                // providers send and limit the value by the type and size declared on it.
                if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
                    command.Parameters.Add(new SQLiteParameter(positional ? null : parameter.ParameterName, parameter.Value is DateTime ? ((DateTime)parameter.Value).ToString(DateFormat) : parameter.Value ?? DBNull.Value));
            }
        }

        /// <summary>
        /// Access or T-SQL to SQLite, outside quoted text and names only. With positional, every
        /// placeholder (@name, ?, ?name) becomes ?, bound by position.
        /// </summary>
        public static string ToSQLite(string sql, bool positional)
        {
            // Only these forms are rewritten: delete *, #date# literals, TOP n and, when
            // positional, placeholders. Any other Access or T-SQL syntax reaches SQLite as
            // written, where Jet or SQL Server would have run it.
            sql = Regex.Replace(sql, @"^\s*delete\s+\*\s+from\b", "delete from", RegexOptions.IgnoreCase);
            StringBuilder result = new StringBuilder();
            // The LIMIT of a TOP waits for the end of the query it belongs to: the closing
            // bracket of its depth, or the end of the text.
            Stack<KeyValuePair<int, string>> limits = new Stack<KeyValuePair<int, string>>();
            int depth = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                Match top = Regex.Match(sql.Substring(i), @"^top\s+(\d+)\s+", RegexOptions.IgnoreCase);
                if (c == '\'' || c == '"' || c == '[')
                {
                    int end = sql.IndexOf(c == '[' ? ']' : c, i + 1);
                    while (c != '[' && end >= 0 && end + 1 < sql.Length && sql[end + 1] == c)
                        end = sql.IndexOf(c, end + 2);
                    end = end < 0 ? sql.Length - 1 : end;
                    result.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (c == '#')
                {
                    int end = sql.IndexOf('#', i + 1);
                    DateTime date = DateTime.Parse(sql.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture);
                    result.Append('\'').Append(date.ToString(DateFormat)).Append('\'');
                    i = end;
                }
                else if (positional && (c == '@' || c == '?'))
                {
                    result.Append('?');
                    while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                        i++;
                }
                else if (top.Success && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_')))
                {
                    limits.Push(new KeyValuePair<int, string>(depth, " LIMIT " + top.Groups[1].Value));
                    i += top.Length - 1;
                }
                else
                {
                    if (c == '(')
                        depth++;
                    if (c == ')')
                    {
                        while (limits.Count > 0 && limits.Peek().Key == depth)
                            result.Append(limits.Pop().Value);
                        depth--;
                    }
                    result.Append(c);
                }
            }
            while (limits.Count > 0)
                result.Append(limits.Pop().Value);
            return result.ToString();
        }
    }

    public abstract class BridgeConnection : DbConnection
    {
        private string connectionString = string.Empty;

        internal SQLiteConnection Inner;

        /// <summary>Readers still open on this connection; closing the connection closes them.</summary>
        internal readonly List<DbDataReader> Readers = new List<DbDataReader>();

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        /// <summary>The value of one key of the connection string, quotes taken off.</summary>
        internal string Setting(string key)
        {
            Match m = Regex.Match(connectionString, @"(?:^|;)\s*" + key + @"\s*=\s*(""[^""]*""|[^;]*)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value.Trim().Trim('"') : string.Empty;
        }

        public override string Database { get { return string.Empty; } }

        public override ConnectionState State
        {
            get { return Inner != null ? Inner.State : ConnectionState.Closed; }
        }

        /// <summary>
        /// Throws for every connection built on this class, whereas SqlConnection switches the open
        /// connection to the named database.
        /// </summary>
        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected void OpenFile(string file)
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            Inner = new SQLiteConnection("Data Source=" + file);
            Inner.Open();
        }

        public override void Close()
        {
            foreach (DbDataReader reader in Readers)
                reader.Close();
            Readers.Clear();
            if (Inner != null)
                Inner.Close();
        }

        protected abstract DbTransaction CreateTransaction(SQLiteTransaction inner);

        /// <summary>
        /// The isolation level asked for is ignored and SQLite begins its own kind of transaction,
        /// while SqlClient and OleDb begin the transaction at the level given.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Inner == null || Inner.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
            return CreateTransaction(Inner.BeginTransaction());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Dispose is not overridden, so disposing a transaction that was never committed neither rolls
    /// it back nor ends it here, whereas SqlTransaction rolls back on Dispose.
    /// </summary>
    public abstract class BridgeTransaction : DbTransaction
    {
        private readonly DbConnection connection;

        internal readonly SQLiteTransaction Inner;

        protected BridgeTransaction(DbConnection connection, SQLiteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public override void Commit() { Inner.Commit(); }

        public override void Rollback() { Inner.Rollback(); }
    }

    /// <summary>
    /// The command text runs as SQL whatever CommandType says, since SQLite has no stored
    /// procedures.
    /// </summary>
    public abstract class BridgeCommand : DbCommand
    {
        private BridgeConnection connection;
        private BridgeTransaction transaction;

        protected BridgeCommand() { CommandType = CommandType.Text; }

        /// <summary>Whether placeholders are bound by position (OLE DB) or by name.</summary>
        protected abstract bool Positional { get; }

        public override string CommandText { get; set; }

        /// <summary>
        /// Kept but never applied, and it starts at 0; SqlCommand and OleDbCommand start at 30
        /// seconds and stop a command that runs longer.
        /// </summary>
        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        /// <summary>
        /// Starts at None, whereas SqlCommand starts at Both, which lets an adapter's update read
        /// back the row that the command returns.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (BridgeConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (BridgeTransaction)value; }
        }

        /// <summary>
        /// Cancel and Prepare do nothing here; SqlCommand.Cancel tries to stop a running command,
        /// and Prepare has the server compile the statement first.
        /// </summary>
        public override void Cancel() { }

        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            using (SQLiteCommand command = Build())
            {
                int result = command.ExecuteNonQuery();
                AfterWrite(command);
                return result;
            }
        }

        /// <summary>Runs after each statement that ExecuteNonQuery ran, inside its transaction.</summary>
        protected virtual void AfterWrite(SQLiteCommand command) { }

        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
                return reader.Read() ? reader.GetValue(0) : null;
        }

        /// <summary>
        /// The SQLite command is disposed at once: SQLite then disposes it when the reader
        /// closes, so no statement outlives the reader and holds the file locked.
        /// </summary>
        protected DbDataReader Run(CommandBehavior behavior)
        {
            using (SQLiteCommand command = Build())
            {
                DbDataReader reader = command.ExecuteReader(behavior);
                connection.Readers.Add(reader);
                return reader;
            }
        }

        protected SQLiteCommand Build()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            SQLiteCommand command = new SQLiteCommand(BridgeSql.ToSQLite(CommandText, Positional), connection.Inner);
            if (transaction != null)
                command.Transaction = transaction.Inner;
            BridgeSql.Bind(command, Parameters, Positional);
            return command;
        }
    }

    public abstract class BridgeDataAdapter : DbDataAdapter
    {
        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            if (RowUpdating != null)
                RowUpdating(this, value);
        }
    }

    /// <summary>
    /// Makes the adapter's insert, update and delete commands from its select.
    /// </summary>
    public abstract class BridgeCommandBuilder : DbCommandBuilder
    {
        private EventHandler<RowUpdatingEventArgs> handler;

        protected BridgeCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }

        /// <summary>
        /// The body is empty, so the parameters of the built insert, update and delete keep their
        /// default type. The real builders set each parameter's type and size from the schema of
        /// the select's columns.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }

        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }

        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }

        /// <summary>
        /// Called with the adapter being set (subscribe) and with the one being let go, which is
        /// still DataAdapter then (unsubscribe).
        /// </summary>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            if (handler == null)
                handler = (sender, e) => RowUpdatingHandler(e);
            if (adapter == DataAdapter)
                ((BridgeDataAdapter)adapter).RowUpdating -= handler;
            else
                ((BridgeDataAdapter)adapter).RowUpdating += handler;
        }
    }

    public abstract class BridgeDataReader : DbDataReader
    {
        private readonly DbDataReader inner;

        protected BridgeDataReader(DbDataReader inner) { this.inner = inner; }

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

    /// <summary>
    /// What every parameter holds besides its provider's type: an input parameter for the
    /// current row version until told otherwise.
    /// </summary>
    public abstract class BridgeParameter : DbParameter
    {
        protected BridgeParameter()
        {
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }
    }

    public abstract class BridgeParameterCollection<T> : DbParameterCollection where T : DbParameter
    {
        private readonly List<T> items = new List<T>();

        public T Add(T value)
        {
            // Accepts null and a parameter that another collection already holds, whereas
            // SqlParameterCollection throws ArgumentNullException and ArgumentException for these.
            items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            Add((T)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear() { items.Clear(); }

        public override bool Contains(object value) { return items.Contains(value as T); }

        public override bool Contains(string value) { return IndexOf(value) >= 0; }

        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }

        public override int Count { get { return items.Count; } }

        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        protected override DbParameter GetParameter(int index) { return items[index]; }

        protected override DbParameter GetParameter(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
                throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
            return items[index];
        }

        public override int IndexOf(object value) { return items.IndexOf(value as T); }

        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }

        public override void Insert(int index, object value) { items.Insert(index, (T)value); }

        public override bool IsFixedSize { get { return false; } }

        public override bool IsReadOnly { get { return false; } }

        public override bool IsSynchronized { get { return false; } }

        public override void Remove(object value) { items.Remove((T)value); }

        public override void RemoveAt(int index) { items.RemoveAt(index); }

        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }

        protected override void SetParameter(int index, DbParameter value) { items[index] = (T)value; }

        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (T)value; }

        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
    }
}
