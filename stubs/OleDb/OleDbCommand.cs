// Stand-in for System.Data.OleDb's command and parameters (see OleDbConnection.cs). The SQL is
// taken as Jet takes it and rewritten for SQLite: TOP n becomes LIMIT n at the end of its query,
// #date# literals become text in the one sortable form yyyy-MM-dd HH:mm:ss, "delete * from"
// loses its star, and every placeholder (@name, ?, ?name) is bound by position, names ignored,
// as OLE DB does. Dates written as DateTime or as text are kept in that same sortable form.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SQLiteBridge;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : BridgeCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand() { }

        public OleDbCommand(string cmdText) { CommandText = cmdText; }

        public OleDbCommand(string cmdText, OleDbConnection connection) : this(cmdText) { Connection = connection; }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        protected override bool Positional { get { return true; } }

        public new OleDbConnection Connection
        {
            get { return (OleDbConnection)DbConnection; }
            set { DbConnection = value; }
        }

        public new OleDbTransaction Transaction
        {
            get { return (OleDbTransaction)DbTransaction; }
            set { DbTransaction = value; }
        }

        public new OleDbParameterCollection Parameters { get { return parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            if (Connection != null && Connection.Workbook != null)
                return new OleDbDataReader(OleDbExcel.Select(Connection.Workbook, CommandText).CreateDataReader());
            return new OleDbDataReader(Run(behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// System.Data.OleDb runs only the command's own text; here each insert or update is
        /// followed by KeepDatesSortable on the table it names, which scans every date or time
        /// column of the whole table, not just the written row.
        /// </summary>
        protected override void AfterWrite(SQLiteCommand command)
        {
            Match write = Regex.Match(command.CommandText, @"^\s*(?:insert\s+into|update)\s+\[?(\w+)", RegexOptions.IgnoreCase);
            if (write.Success)
                KeepDatesSortable(write.Groups[1].Value, command);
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
                        fix.Parameters.Add(new SQLiteParameter { Value = date.ToString(BridgeSql.DateFormat) });
                        fix.Parameters.Add(new SQLiteParameter { Value = row.Key });
                        fix.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    /// <summary>
    /// IDispatch (9) and IUnknown (13) of the real enumeration are not declared here.
    /// </summary>
    public enum OleDbType
    {
        Empty = 0, SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, BSTR = 8,
        Error = 10, Boolean = 11, Variant = 12, Decimal = 14, TinyInt = 16, UnsignedTinyInt = 17,
        UnsignedSmallInt = 18, UnsignedInt = 19, BigInt = 20, UnsignedBigInt = 21, Filetime = 64, Guid = 72,
        Binary = 128, Char = 129, WChar = 130, Numeric = 131, DBDate = 133, DBTime = 134, DBTimeStamp = 135,
        PropVariant = 138, VarNumeric = 139, VarChar = 200, LongVarChar = 201, VarWChar = 202,
        LongVarWChar = 203, VarBinary = 204, LongVarBinary = 205
    }

    public sealed class OleDbParameter : BridgeParameter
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

        /// <summary>
        /// This starts as VarWChar whatever Value holds, so a parameter made from an int reports
        /// VarWChar and DbType String here, where System.Data.OleDb infers Integer from the value.
        /// </summary>
        private OleDbType oleDbType = OleDbType.VarWChar;

        public OleDbParameter() { }

        public OleDbParameter(string name, object value) : this() { ParameterName = name; Value = value; }

        public OleDbParameter(string name, OleDbType dataType) : this() { ParameterName = name; OleDbType = dataType; }

        public OleDbParameter(string name, OleDbType dataType, int size) : this(name, dataType) { Size = size; }

        /// <summary>
        /// Precision and scale are accepted but not stored, unlike the real OleDbParameter, which
        /// keeps them.
        /// </summary>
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
            // A type with no entry, such as TinyInt or UnsignedInt, reports DbType.String here,
            // while the real class gives SByte and UInt32.
            get { DbType type; return dbTypes.TryGetValue(oleDbType, out type) ? type : DbType.String; }
            set { oleDbType = dbTypes.Where(p => p.Value == value).Select(p => p.Key).DefaultIfEmpty(OleDbType.VarWChar).First(); }
        }

        public override void ResetDbType() { oleDbType = OleDbType.VarWChar; }
    }

    public sealed class OleDbParameterCollection : BridgeParameterCollection<OleDbParameter>
    {
        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }
    }
}
