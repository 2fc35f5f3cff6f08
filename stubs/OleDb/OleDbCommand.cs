// Stand-in for System.Data.OleDb's command and parameters (see OleDbConnection.cs). The SQL is
// taken as Jet takes it and rewritten for SQLite: TOP n becomes LIMIT n at the end of its query,
// #date# literals become text in the one sortable form yyyy-MM-dd HH:mm:ss, "delete * from"
// loses its star, and every placeholder (@name, ?, ?name) is bound by position, names ignored,
// as OLE DB does. Dates written as DateTime or as text are kept in that same sortable form.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private OleDbConnection connection;
        private OleDbTransaction transaction;
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand() { CommandType = CommandType.Text; }

        public OleDbCommand(string cmdText) : this() { CommandText = cmdText; }

        public OleDbCommand(string cmdText, OleDbConnection connection) : this(cmdText) { this.connection = connection; }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection) { this.transaction = transaction; }

        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; }

        /// <summary>Kept for the caller; the text always runs as SQL, which Jet also does for a query.</summary>
        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OleDbConnection)value; }
        }

        public new OleDbTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (OleDbTransaction)value; }
        }

        public new OleDbParameterCollection Parameters { get { return parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        public override void Cancel() { }

        public override void Prepare() { }

        protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }

        public override int ExecuteNonQuery()
        {
            using (SQLiteCommand command = Build())
            {
                int result = command.ExecuteNonQuery();
                Match write = Regex.Match(command.CommandText, @"^\s*(?:insert\s+into|update)\s+\[?(\w+)", RegexOptions.IgnoreCase);
                if (write.Success)
                    KeepDatesSortable(write.Groups[1].Value, command);
                return result;
            }
        }

        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (connection != null && connection.Workbook != null)
                return new OleDbDataReader(OleDbExcel.Select(connection.Workbook, CommandText).CreateDataReader());
            return new OleDbDataReader(Build().ExecuteReader(behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        private SQLiteCommand Build()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            SQLiteCommand command = new SQLiteCommand(ToSQLite(CommandText), connection.Inner);
            if (transaction != null)
                command.Transaction = transaction.Inner;
            foreach (OleDbParameter parameter in parameters)
            {
                if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
                    command.Parameters.Add(new SQLiteParameter { Value = parameter.Value is DateTime ? ((DateTime)parameter.Value).ToString(DateFormat) : parameter.Value ?? DBNull.Value });
            }
            return command;
        }

        /// <summary>
        /// Rewrites any date or time column of the table that holds text in another form (a date
        /// typed in by hand, or shown by a grid) into yyyy-MM-dd HH:mm:ss, as Jet converts text
        /// into its Date/Time columns.
        /// </summary>
        private static void KeepDatesSortable(string table, SQLiteCommand write)
        {
            List<string> columns = new List<string>();
            using (SQLiteCommand info = new SQLiteCommand("PRAGMA table_info([" + table + "])", write.Connection, write.Transaction))
            using (DbDataReader reader = info.ExecuteReader())
            {
                while (reader.Read())
                {
                    string type = reader["type"].ToString().ToUpperInvariant();
                    if (type.Contains("DATE") || type.Contains("TIME"))
                        columns.Add(reader["name"].ToString());
                }
            }
            foreach (string column in columns)
            {
                List<KeyValuePair<long, string>> odd = new List<KeyValuePair<long, string>>();
                string select = string.Format("select rowid, [{1}] from [{0}] where typeof([{1}]) = 'text' and [{1}] not glob '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9] [0-9][0-9]:[0-9][0-9]:[0-9][0-9]'", table, column);
                using (SQLiteCommand find = new SQLiteCommand(select, write.Connection, write.Transaction))
                using (DbDataReader reader = find.ExecuteReader())
                {
                    while (reader.Read())
                        odd.Add(new KeyValuePair<long, string>(reader.GetInt64(0), reader.GetString(1)));
                }
                foreach (KeyValuePair<long, string> row in odd)
                {
                    DateTime date;
                    if (!DateTime.TryParse(row.Value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                        continue;
                    using (SQLiteCommand fix = new SQLiteCommand(string.Format("update [{0}] set [{1}] = ? where rowid = ?", table, column), write.Connection, write.Transaction))
                    {
                        fix.Parameters.Add(new SQLiteParameter { Value = date.ToString(DateFormat) });
                        fix.Parameters.Add(new SQLiteParameter { Value = row.Key });
                        fix.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Access SQL to SQLite, outside quoted text and names only.
        /// </summary>
        internal static string ToSQLite(string sql)
        {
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
                else if (c == '@' || c == '?')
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

    public enum OleDbType
    {
        Empty = 0, SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, BSTR = 8,
        Error = 10, Boolean = 11, Variant = 12, Decimal = 14, TinyInt = 16, UnsignedTinyInt = 17,
        UnsignedSmallInt = 18, UnsignedInt = 19, BigInt = 20, UnsignedBigInt = 21, Filetime = 64, Guid = 72,
        Binary = 128, Char = 129, WChar = 130, Numeric = 131, DBDate = 133, DBTime = 134, DBTimeStamp = 135,
        PropVariant = 138, VarNumeric = 139, VarChar = 200, LongVarChar = 201, VarWChar = 202,
        LongVarWChar = 203, VarBinary = 204, LongVarBinary = 205
    }

    public sealed class OleDbParameter : DbParameter
    {
        private static readonly Dictionary<OleDbType, DbType> dbTypes = new Dictionary<OleDbType, DbType>
        {
            { OleDbType.SmallInt, DbType.Int16 }, { OleDbType.Integer, DbType.Int32 }, { OleDbType.BigInt, DbType.Int64 },
            { OleDbType.Single, DbType.Single }, { OleDbType.Double, DbType.Double }, { OleDbType.Currency, DbType.Currency },
            { OleDbType.Decimal, DbType.Decimal }, { OleDbType.Numeric, DbType.Decimal }, { OleDbType.Boolean, DbType.Boolean },
            { OleDbType.Date, DbType.DateTime }, { OleDbType.DBDate, DbType.Date }, { OleDbType.DBTimeStamp, DbType.DateTime },
            { OleDbType.Guid, DbType.Guid }, { OleDbType.Binary, DbType.Binary }, { OleDbType.VarBinary, DbType.Binary },
            { OleDbType.Char, DbType.AnsiStringFixedLength }, { OleDbType.VarChar, DbType.AnsiString }, { OleDbType.WChar, DbType.StringFixedLength },
        };

        private OleDbType oleDbType = OleDbType.VarWChar;

        public OleDbParameter() { Direction = ParameterDirection.Input; SourceVersion = DataRowVersion.Current; }

        public OleDbParameter(string name, object value) : this() { ParameterName = name; Value = value; }

        public OleDbParameter(string name, OleDbType dataType) : this() { ParameterName = name; OleDbType = dataType; }

        public OleDbParameter(string name, OleDbType dataType, int size) : this(name, dataType) { Size = size; }

        public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value) : this(parameterName, dbType, size)
        {
            Direction = direction;
            IsNullable = isNullable;
            SourceColumn = srcColumn;
            SourceVersion = srcVersion;
            Value = value;
        }

        public OleDbType OleDbType
        {
            get { return oleDbType; }
            set { oleDbType = value; }
        }

        public override DbType DbType
        {
            get { DbType type; return dbTypes.TryGetValue(oleDbType, out type) ? type : DbType.String; }
            set { oleDbType = dbTypes.Where(p => p.Value == value).Select(p => p.Key).DefaultIfEmpty(OleDbType.VarWChar).First(); }
        }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType() { oleDbType = OleDbType.VarWChar; }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter value)
        {
            items.Add(value);
            return value;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear() { items.Clear(); }

        public override bool Contains(object value) { return items.Contains(value as OleDbParameter); }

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

        public override int IndexOf(object value) { return items.IndexOf(value as OleDbParameter); }

        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }

        public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }

        public override bool IsFixedSize { get { return false; } }

        public override bool IsReadOnly { get { return false; } }

        public override bool IsSynchronized { get { return false; } }

        public override void Remove(object value) { items.Remove((OleDbParameter)value); }

        public override void RemoveAt(int index) { items.RemoveAt(index); }

        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }

        protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }

        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OleDbParameter)value; }

        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
    }
}
