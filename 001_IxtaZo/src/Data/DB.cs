/*
 * Wraps ADO.NET provider factories so callers can run SQL text or stored procedures without
 * handling connections themselves. CreateFactory picks the DbProviderFactory and a parameter-name
 * prefix from a provider name, taken either from the second configured connection string (for the
 * singleton Instance) or from constructor arguments. Every Execute* overload funnels into its
 * transaction-taking form, which calls PrepareCommand to attach either the transaction's
 * connection or a freshly opened one, runs the command, clears its parameters and closes only a
 * connection it opened itself. ExecuteReader instead leaves its connection open until the returned
 * reader is closed, and NewParameter builds provider parameters whose names carry the prefix.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Web;
using System.Configuration;

namespace IxtaZo.Data
{
    /// <summary>
    /// 数据层基类
    /// </summary>
    public class Db
    {

        /// <summary>
        /// Set once by CreateFactory; every connection, command, adapter and parameter this class
        /// makes comes from it.
        /// </summary>
        private DbProviderFactory factory;

        #region 属性

        /// <summary>
        /// Read by CreateConnection for each new connection, so changing it affects later calls
        /// only; for SQLite it holds the rewritten "data source = ..." form, not the configured
        /// text.
        /// </summary>
        public string ConnectionString { get; set; }


        /// <summary>
        /// Nested's static field is only initialized on first access, so configuration is read when
        /// Instance is first used; a DataException from the private constructor then surfaces
        /// wrapped in a TypeInitializationException.
        /// </summary>
        public static Db Instance { 
            get {
                return Nested.Instance;
            }
        }


        /// <summary>
        /// Prefix that NewParameter puts before every parameter name: "@" for SQLite and the
        /// default branch, "?" for OleDb.
        /// </summary>
        public string ParameterFormat { get; set; }

        public string ProviderName { get; set; }

        #endregion

        #region 构造函数

        /// <summary>
        /// 私有的构造方法
        /// </summary>
        private Db()
        {
            ConnectionStringSettingsCollection ss = ConfigurationManager.ConnectionStrings;

            // At least two connection strings are required because the entry at index 1, the
            // second one, is the one used.
            if (ss.Count<=1)
            {
                throw new DataException("config error");
            }

            ConnectionStringSettings cs = ss[1];
           
            CreateFactory( cs.ProviderName , cs.ConnectionString);

        }

        /// <summary>
        /// 公开的构造函数 
        /// </summary>
        public Db(String providerName, String connectionString)
        {
            CreateFactory(providerName, connectionString);
        }



        private class Nested
        {
            internal static readonly Db Instance = new Db();
        }
        #endregion

        #region 基本业务



        /// <summary>
        /// Null entries are skipped, and an input or input-output parameter whose Value is null
        /// gets DBNull.Value, so the provider sends a SQL NULL. The caller's parameter objects are
        /// changed in place.
        /// </summary>
        private void  AddParameters(DbCommand cmd , IDbDataParameter[] cmdParameters)
        {
            foreach (IDbDataParameter parameter in cmdParameters)
            {
                if (parameter != null)
                {
                    if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) && (parameter.Value == null))
                    {
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
        }



        /// <summary>
        /// 获得数据库连接
        /// </summary>
        /// <returns></returns>
        public DbConnection CreateConnection()
        {
            // Returns an already opened connection that the caller owns and must close; if Open
            // fails, a plain Exception whose message ends with ProviderName is thrown instead.
            DbConnection cnn = factory.CreateConnection();
            cnn.ConnectionString = ConnectionString;
            try
            {
                cnn.Open();
            }
            catch
            {
                throw new Exception("数据库登录失败" + ProviderName);
            }
            return cnn;
        }


        /// <summary>
        /// 根据类型创建工厂
        /// </summary>
        /// <param name="providerName"></param>
        /// <param name="connectionString"></param>
        private void CreateFactory(String providerName, String connectionString)
        {
            // Both properties are stored first because the SQLite branch then rewrites
            // ConnectionString from the stored value.
            ProviderName = providerName;
            ConnectionString = connectionString;
            switch (providerName)
            {
                case "System.Data.SQLite":

                    var http = System.Web.HttpContext.Current;
                    
                    // Loads the type "System.Data.SQLite.SQLiteFactory" from the assembly named
                    // "System.Data.SQLite" by name; the "as" cast leaves factory null if the
                    // created object is not a DbProviderFactory.
                    factory = Activator.CreateInstance(providerName, providerName + ".SQLiteFactory").Unwrap() as DbProviderFactory;
                    ParameterFormat = "@";
                    // Under a web request the value is treated as a virtual path, e.g.
                    // "~/App_Data/x.db" is mapped to its physical file; otherwise it is used as
                    // given, giving "data source = x.db" for "x.db".
                    ConnectionString =string.Format("data source = {0}", http == null ? ConnectionString : http.Server.MapPath(ConnectionString));
                    break;
                case "System.Data.OleDb":
                    factory = OleDbFactory.Instance;
                    // OleDb binds "?" placeholders by position, so parameters must be supplied in
                    // the same order as the placeholders in the command text.
                    ParameterFormat = "?";
                    break;
                default:
                    // Any other provider must be registered with DbProviderFactories, or
                    // GetFactory throws.
                    factory = System.Data.Common.DbProviderFactories.GetFactory(providerName);
                    ParameterFormat = "@";
                    break;
            }
        }

        #endregion

        #region ExecuteDataSet

        /// <summary>
        /// The shorter overloads default to CommandType.Text, no parameters and no transaction.
        /// </summary>
        public DataSet ExecuteDataSet(string cmdText)
        {
            return ExecuteDataSet(CommandType.Text, cmdText);
        }

        public DataSet ExecuteDataSet(CommandType cmdType, string cmdText)
        {
            return ExecuteDataSet(cmdType, cmdText, null);
        }

        public DataSet ExecuteDataSet(CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            return ExecuteDataSet(null, cmdType, cmdText, cmdParameters);
        }

        /// <summary>
        /// When tran is null the command runs on a connection opened just for this call and closed
        /// before returning.
        /// </summary>
        public DataSet ExecuteDataSet(DbTransaction tran, CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            DbCommand cmd = factory.CreateCommand();
            try
            {
                PrepareCommand(cmd, tran, cmdType, cmdText, cmdParameters);

                using (DbDataAdapter apt = factory.CreateDataAdapter())
                {
                    apt.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    apt.Fill(ds);
                    // Detaching the parameters lets the same parameter objects be added to another
                    // command, since a provider parameter can belong to only one collection at a
                    // time.
                    cmd.Parameters.Clear();
                    if (tran == null) { cmd.Connection.Close(); }
                    return ds;
                }
            }
            catch (Exception ex)
            {
                // A connection opened here is closed; a transaction's connection stays open, so
                // the caller can still roll the transaction back.
                if (tran == null && cmd.Connection != null) cmd.Connection.Close();
                throw ex;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        #endregion

        #region ExecuteNonQuery
        public int ExecuteNonQuery(string cmdText)
        {
            return ExecuteNonQuery(CommandType.Text, cmdText);
        }

        public int ExecuteNonQuery(CommandType cmdType, string cmdText)
        {
            return ExecuteNonQuery(cmdType, cmdText, null);
        }

        public int ExecuteNonQuery(CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            return ExecuteNonQuery(null, cmdType, cmdText, cmdParameters);
        }

        public int ExecuteNonQuery(DbTransaction tran, CommandType cmdType, String cmdText, params IDbDataParameter[] cmdParameters)
        {
            DbCommand cmd = factory.CreateCommand();
            try
            {
                PrepareCommand(cmd, tran, cmdType, cmdText, cmdParameters);
                // The count of affected rows as the provider reports it.
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                if (tran == null) cmd.Connection.Close();
                return val;
            }
            catch (Exception ex)
            {
                if (tran == null && cmd.Connection != null) cmd.Connection.Close();
                throw ex;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

        }

        #endregion

        #region ExecuteReader

        public IDataReader ExecuteReader(string cmdText)
        {
            return ExecuteReader(CommandType.Text, cmdText);
        }

        public IDataReader ExecuteReader(CommandType cmdType, string cmdText)
        {
            return ExecuteReader(cmdType, cmdText, null);
        }

        public IDataReader ExecuteReader(CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            return ExecuteReader(null, cmdType, cmdText, cmdParameters);
        }

        public IDataReader ExecuteReader(DbTransaction tran, CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            DbCommand cmd = factory.CreateCommand();
            try
            {
                PrepareCommand(cmd, tran, cmdType, cmdText, cmdParameters);
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close or dispose the reader to release it; the success path does not close it
                // here.
                DbDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch (Exception ex)
            {
                if (tran == null && cmd.Connection != null) cmd.Connection.Close();
                throw ex;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

        }



        #endregion

        #region ExecuteScalar

        public object ExecuteScalar(string cmdText)
        {
            return ExecuteScalar(CommandType.Text, cmdText);
        }

        public object ExecuteScalar(CommandType cmdType, string cmdText)
        {
            return ExecuteScalar(cmdType, cmdText, null);
        }

        public object ExecuteScalar(CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            return ExecuteScalar(null, cmdType, cmdText, cmdParameters);
        }

        public object ExecuteScalar(DbTransaction tran, CommandType cmdType, string cmdText, params IDbDataParameter[] cmdParameters)
        {
            DbCommand cmd = factory.CreateCommand();
            try
            {
                PrepareCommand(cmd, tran, cmdType, cmdText, cmdParameters);
                // Yields the first column of the first row, null when there are no rows, or
                // DBNull.Value when that column holds NULL.
                object rst = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                if (tran == null) cmd.Connection.Close();
                return rst;
            }
            catch (Exception ex)
            {
                if (tran == null && cmd.Connection != null) cmd.Connection.Close();
                throw ex;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        #endregion

        #region NewParameter

        public DbParameter NewParameter(string name, object value)
        {
            DbParameter param = factory.CreateParameter();
            // The name is passed without prefix: NewParameter("id", 5) gives "@id" under "@" and
            // "?id" under OleDb.
            param.ParameterName = this.ParameterFormat + name;
            param.Value = value;
            return param;
        }

        public DbParameter NewParameter(string name, DbType type, object value)
        {
            DbParameter param = NewParameter(name, value);
            param.DbType = type;
            return param;
        }

        public DbParameter NewParameter(string name, DbType type, object value, ParameterDirection direction)
        {
            DbParameter param = NewParameter(name, type, value);
            param.Direction = direction;
            return param;
        }

        #endregion

        #region 查询助手
        /// <summary>
        /// A transaction supplies both the connection and the Transaction property, keeping the
        /// command inside that transaction; otherwise a new connection is opened. cmdParameters is
        /// null when a short overload passed null, and then nothing is added.
        /// </summary>
        private void PrepareCommand(DbCommand cmd, DbTransaction tran, CommandType cmdType, String cmdText, IDbDataParameter[] cmdParameters)
        {
            if (tran != null)
            {
                cmd.Transaction = tran;
                cmd.Connection = tran.Connection;
            }
            else
            {
                cmd.Connection = CreateConnection();
            }
            cmd.CommandType = cmdType;
            cmd.CommandText = cmdText;
            if (cmdParameters != null)
            {
                AddParameters(cmd, cmdParameters);
            }
        }

        /// <summary>
        /// Passes this instance to a new Query&lt;T&gt; on every call; nothing is cached.
        /// </summary>
        public Query<T> Query<T>()
        {
            return new Query<T>(this);
        }
        #endregion

    }

}
