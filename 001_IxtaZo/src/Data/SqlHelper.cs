/*
 * Runs SQL Server commands over the single SqlConnection that each instance holds. Each public
 * method opens the connection if it is closed, builds a command and executes it. The command is
 * either plain text or comes from BuilderQueryCommandStorPro, which treats a string containing '@'
 * as text and anything else as a stored procedure. Writes run inside a local transaction that is
 * committed on success and rolled back on error. Depending on the method, a failure comes back as
 * -1, 0, null, an error string or a rethrown exception. Most methods close the connection in
 * finally; the NoClose methods and ReSelectdat leave it open, and returned readers close it when
 * they are closed.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace IxtaZo.Data
{
    public class SqlHelper
    {

        /// <summary>
        /// Shared by every method of the instance. While a reader from ReSelectdr is open, that
        /// reader holds this connection.
        /// </summary>
        protected SqlConnection Connection;
        /// <summary>
        /// Set from the constructor argument, or from the ConnectionString app setting in the
        /// parameterless constructor.
        /// </summary>
        protected string connectionstring;

        /// <summary>
        /// Only the stored-procedure overload of ReSelectdr adds to this list; no method here
        /// removes or closes the readers in it.
        /// </summary>
        private List<SqlDataReader> dataReaderList;

        public List<SqlDataReader> DataReaderList
        {
            get { return dataReaderList; }
            set { dataReaderList = value; }
        }

        /// <summary>
        /// connectionstring has no initializer, so this check always passes and the
        /// ConnectionString entry of appSettings is read. A missing entry leaves the field null.
        /// </summary>
        public SqlHelper()
        {
            DataReaderList = new List<SqlDataReader>();
            if (string.IsNullOrEmpty(connectionstring))
            {
                connectionstring = ConfigurationManager.AppSettings["ConnectionString"];
            }
            this.Connection = new SqlConnection(connectionstring);
        }

        /// <summary>
        /// this() runs first and builds a connection from the app setting. That connection is
        /// replaced only when connstring is non-empty; otherwise it stays, while the field takes
        /// the empty value.
        /// </summary>
        public SqlHelper(string connstring)
            : this()
        {
            connectionstring = connstring;
            if (!string.IsNullOrEmpty(connstring))
            {
                this.Connection = new SqlConnection(connstring);
            }
        }

        #region BuilderQueryCommand
        private SqlCommand BuilderQueryCommandStorPro(string storedProcName, params SqlParameter[] parameters)
        {
            SqlCommand cmd;

            if (storedProcName.IndexOf('@') >= 0)
            {
                cmd = new SqlCommand(storedProcName, Connection);
                cmd.CommandType = CommandType.Text;
            }
            else
            {
                cmd = new SqlCommand(storedProcName, Connection);
                cmd.CommandType = CommandType.StoredProcedure;
            }

            if (parameters != null)
            {
                foreach (SqlParameter parameter in parameters)
                    cmd.Parameters.Add(parameter);
            }

            return cmd;
        }

        /// <summary>
        /// Always builds a text command; otherwise it matches BuilderQueryCommandStorPro, including
        /// skipping a null parameters array.
        /// </summary>
        private SqlCommand BuilderQueryCommandText(string strEx, params SqlParameter[] parameters)
        {
            SqlCommand cmd;

            cmd = new SqlCommand(strEx, Connection);
            cmd.CommandType = CommandType.Text;
            if (parameters != null)
            {
                foreach (SqlParameter parameter in parameters)
                    cmd.Parameters.Add(parameter);
            }

            return cmd;

        }

        #endregion

        #region 增、删、改 存储过程

        /// <summary>
        /// Open and BeginTransaction sit outside the try, so a failure there throws to the caller
        /// instead of returning -1. On success a stored procedure always reports 1, whatever
        /// ExecuteNonQuery counted (for example -1 when the procedure suppresses row counts). A
        /// text command containing '@' returns the real count.
        /// </summary>
        public int ReExNum(string storedProcName, params SqlParameter[] parameters)
        {
            var functionreturn = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction tx = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = BuilderQueryCommandStorPro(storedProcName, parameters);
                cmd.Transaction = tx;
                functionreturn = cmd.ExecuteNonQuery();
                tx.Commit();
                if (cmd.CommandType == CommandType.StoredProcedure)
                    return 1;
                return functionreturn;
            }
            catch
            {
                tx.Rollback();
                this.Connection.Close();
                return -1;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 增、删、改 文本SQL语句
        /// <summary>
        /// Returns the affected-row count, or -1 on failure, as the procedure overload does.
        /// </summary>
        public int ReExNum(string strSql)
        {
            // strSql runs exactly as given, with no parameters. A failing Open or BeginTransaction
            // throws instead of returning -1.
            var rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                return rec;
            }
            catch
            {
                sqlTrans.Rollback();
                this.Connection.Close();
                return -1;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 查询 存储过程

        /// <summary>
        /// Open is inside the try, so any failure, including a bad connection string, returns null.
        /// The filled table is named tableName in the returned DataSet.
        /// </summary>
        public DataSet ReSelectdt(string ProcName, SqlParameter[] parameters, string tableName)
        {
            try
            {
                DataSet ds = new DataSet();
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = BuilderQueryCommandStorPro(ProcName, parameters);
                sqlda.Fill(ds, tableName);
                return ds;
            }
            catch
            {
                return null;
            }
            finally
            {
                Connection.Close();
            }

        }

        #endregion

        #region 查询 文本SQL语句
        /// <summary>
        /// Same as the stored-procedure overload, but strSql is always run as a plain text command.
        /// </summary>
        public DataSet ReSelectdt(string strSql, string tableName)
        {
            try
            {
                DataSet ds = new DataSet();
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = new SqlCommand(strSql, Connection);
                sqlda.Fill(ds, tableName);
                return ds;
            }
            catch
            {
                return null;
            }
            finally
            {
                Connection.Close();
            }
        }
        #endregion

        #region 查询 文本SQL语句返回DataReader
        /// <summary>
        /// The connection stays open for the reader, and CommandBehavior.CloseConnection closes it
        /// when the caller closes the reader. This reader is not added to DataReaderList. A failing
        /// Open throws, because it is outside the try.
        /// </summary>
        public SqlDataReader ReSelectdr(string strsql)
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            try
            {
                SqlCommand cmd = new SqlCommand(strsql, Connection);
                return (cmd.ExecuteReader(CommandBehavior.CloseConnection));
            }
            catch
            {
                Connection.Close();
                return null;

            }
        }
        #endregion

        #region 查询存储过程，返回datareder
        /// <summary>
        /// The connection is closed on failure, as in the text overload.
        /// </summary>
        public SqlDataReader ReSelectdr(string storedProcName, params SqlParameter[] parameters)
        {
            try
            {
                SqlDataReader result;
                // The command is built before the connection opens. The reader is recorded in
                // DataReaderList before it is returned.
                SqlCommand cmd = BuilderQueryCommandStorPro(storedProcName, parameters);
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                result = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                DataReaderList.Add(result);
                return result;
            }
            catch
            {
                Connection.Close();
                return null;
            }

        }
        #endregion

        #region 查询存储过程 返回datatable
        /// <summary>
        /// Returns an unnamed DataTable filled from the first result set, or null on any failure.
        /// </summary>
        public DataTable ReSelectdtb(string storedProcName, params SqlParameter[] parameters)
        {
            try
            {
                DataTable dt = new DataTable();
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = BuilderQueryCommandStorPro(storedProcName, parameters);
                sqlda.Fill(dt);
                return dt;
            }
            catch
            {
                return null;
            }
            finally
            {
                Connection.Close();
            }

        }
        #endregion

        #region 查询 文本SQL语句 返回datatable
        /// <summary>
        /// Text counterpart of the procedure overload: an unnamed table on success, null on
        /// failure, and the connection closed either way.
        /// </summary>
        public DataTable ReSelectdtb(string strSql)
        {
            try
            {
                DataTable dt = new DataTable();
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = new SqlCommand(strSql, Connection);
                sqlda.Fill(dt);
                return dt;
            }
            catch
            {
                return null;
            }
            finally
            {
                Connection.Close();
            }

        }
        #endregion

        #region 查询进行修改或者增加得存储过程，返回DataAdapter
        /// <summary>
        /// On success the connection stays open and the adapter is returned for the caller to Fill
        /// and Update.
        /// </summary>
        public SqlDataAdapter ReSelectdat(string storedProcName, params SqlParameter[] parameters)
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            try
            {
                SqlCommand cmd = BuilderQueryCommandStorPro(storedProcName, parameters);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Creating the command builder attaches it to the adapter. A later Update on that
                // adapter can then generate insert, update and delete commands from the select, so
                // the local variable isn't used again.
                SqlCommandBuilder sqlCmdBuilder = new SqlCommandBuilder(da);
                return da;
            }
            catch
            {
                Connection.Close();
                return null;
            }
        }
        #endregion

        #region 执行更新 文本SQL语句
        /// <summary>
        /// Unlike ReExNum, an error is rethrown after rollback, so the caller sees the original
        /// exception. No row count is returned.
        /// </summary>
        public void ExSQL(string strSql)
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }

            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                cmd.ExecuteNonQuery();
                sqlTrans.Commit();
            }
            catch
            {
                sqlTrans.Rollback();
                this.Connection.Close();
                throw;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 执行某一个存储过程
        /// <summary>
        /// Stored-procedure counterpart of ExSQL. It uses the same transaction, rollback and
        /// rethrow, and the '@' rule of BuilderQueryCommandStorPro picks the command type.
        /// </summary>
        public void ExSQL(string storedProcName, params SqlParameter[] parameters)
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = BuilderQueryCommandStorPro(storedProcName, parameters);
                cmd.Transaction = sqlTrans;
                cmd.ExecuteNonQuery();
                sqlTrans.Commit();
            }
            catch
            {
                sqlTrans.Rollback();
                this.Connection.Close();
                throw;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 文本SQL语句查询,返回影响行数
        /// <summary>
        /// Reads only the first column of the first row and parses its text as an int. A value 42
        /// gives "42" and so 42. No rows, a DBNull value (whose text is "") or a non-integer such
        /// as 3.5 all give 0, as does any other error. So 0 can't tell a zero result from a
        /// failure.
        /// </summary>
        public int ReSelectNum(string strSql)
        {
            int result = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            try
            {

                SqlCommand cmd = new SqlCommand(strSql, Connection);
                SqlDataReader sdr = cmd.ExecuteReader();
                if (sdr.Read())
                    result = int.Parse(sdr.GetValue(0).ToString());
                return result;
            }
            catch
            {
                this.Connection.Close();
                result = 0;
                return result;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 存储过程查询,返回影响行数


        /// <summary>
        /// Stored-procedure form of the text overload, with the same 0 result for no rows or any
        /// failure.
        /// </summary>
        public int ReSelectNum(string storedProcName, params SqlParameter[] parameters)
        {
            var result = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            try
            {
                SqlCommand cmd = BuilderQueryCommandStorPro(storedProcName, parameters);
                SqlDataReader sdr = cmd.ExecuteReader();
                if (sdr.Read())
                {
                    result = int.Parse(sdr.GetValue(0).ToString());
                }
                return result;
            }
            catch
            {
                this.Connection.Close();
                result = 0;
                return result;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 用于分页显示,存储过程
        /// <summary>
        /// Fill skips the first start rows of the result and keeps at most maxRecord. For example,
        /// start 20 and maxRecord 10 give rows 21 to 30, and the earlier rows are still read from
        /// the server. Returns null on failure.
        /// </summary>
        public DataSet GetDataSet(string ProcName, SqlParameter[] parameters, int start, int maxRecord
        , string tableName)
        {
            try
            {
                DataSet ds = new DataSet();
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = BuilderQueryCommandStorPro(ProcName, parameters);
                sqlda.Fill(ds, start, maxRecord, tableName);
                return ds;
            }
            catch
            {
                this.Connection.Close();
                return null;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 返回一个值,存储过程
        /// <summary>
        /// ExecuteScalar gives the first column of the first row: null when there are no rows,
        /// DBNull.Value when that column holds null. On failure null comes back, because result is
        /// only assigned when the call succeeds. A failing Open throws instead.
        /// </summary>
        public object GetObject(string storedProcName, SqlParameter[] parameters)
        {
            object result = null;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            try
            {
                SqlCommand cmd = BuilderQueryCommandStorPro(storedProcName, parameters);
                result = cmd.ExecuteScalar();
                Connection.Close();
                return result;
            }
            catch
            {
                return result;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 查询   返回DataSet
        /// <summary>
        /// Behaves like the text overload of ReSelectdt: the table is named tableName in a new
        /// DataSet, and failure returns null.
        /// </summary>
        public DataSet RunSql(string strSql, string tableName)
        {
            try
            {
                DataSet ds = new DataSet();
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataAdapter sqlda = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand(strSql, Connection);

                sqlda.SelectCommand = cmd;
                sqlda.Fill(ds, tableName);
                return ds;
            }
            catch
            {
                return null;
            }
            finally
            {
                Connection.Close();
            }
        }
        #endregion

        #region 执行修改,返回影响行数
        /// <summary>
        /// The row count is both returned and written to effect. After a rollback, whatever effect
        /// holds is returned, which is 0 when the statement itself threw.
        /// </summary>
        public int RunSql(string strSql, out int effect)
        {
            effect = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                effect = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                return effect;
            }
            catch
            {
                sqlTrans.Rollback();
                this.Connection.Close();
                return effect;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        #region 查询单值
        /// <summary>
        /// Text form of GetObject; a failing Open throws, and any failure in the try returns null.
        /// </summary>
        public object GetObjectByRunSQL(string strsql)
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            object result = null;
            try
            {
                SqlCommand cmd = new SqlCommand(strsql, Connection);

                result = cmd.ExecuteScalar();
                Connection.Close();
                return result;
            }
            catch
            {
                Connection.Close();
                return null;
            }
            finally
            {
                this.Connection.Close();
            }
        }
        #endregion

        /// <summary>
        /// Only the Closed state leads to an open attempt. Any other state, such as Open or
        /// Connecting, returns true without one.
        /// </summary>
        public bool ConnectionOpen()
        {
            if (Connection.State == ConnectionState.Closed)
            {
                try
                {
                    Connection.Open();
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
        #region 增、删、改 存储过程

        /// <summary>
        /// Leaves the connection open after both success and failure, for further calls or
        /// CloseConn. After a rollback it returns what rer holds, which is 0 when the statement
        /// threw.
        /// </summary>
        public int ReExNumNoClose(string storedProcName, SqlParameter[] parameters)
        {
            var rer = 0;
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }
            SqlTransaction tx = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = this.BuilderQueryCommandStorPro(storedProcName, parameters);
                cmd.Transaction = tx;
                rer = cmd.ExecuteNonQuery();
                tx.Commit();
                return rer;
            }
            catch
            {
                tx.Rollback();
                return rer;
            }
        }

        /// <summary>
        /// error is "" on success and the exception message after a rollback. The connection stays
        /// open either way.
        /// </summary>
        public int ReExNumNoClose(string strSql, out string error)
        {
            int rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                error = "";
                return rec;
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                error = ex.Message;
                return rec;
            }
        }

        /// <summary>
        /// Same as the NoClose overload with an error message, except that the connection is closed
        /// in finally.
        /// </summary>
        public int ReExNum(string strSql, out string error)
        {
            var rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                error = "";
                return rec;
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                error = ex.Message;
                return rec;
            }
            finally
            {
                this.Connection.Close();
            }
        }


        /// <summary>
        /// Text form without error output. The connection stays open either way, and 0 comes back
        /// when the statement threw.
        /// </summary>
        public int ReExNumNoClose(string strSql)
        {
            int rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                return rec;
            }
            catch
            {
                sqlTrans.Rollback();
                return rec;
            }
        }


        /// <summary>
        /// An empty string means success. A statement that affects zero rows is still committed,
        /// then reported with its text. An exception is reported with the statement and its message
        /// after rollback.
        /// </summary>
        public string ReExStr(string strSql)
        {
            string result = string.Empty;
            int rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {
                SqlCommand cmd = new SqlCommand(strSql, Connection);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                if (rec == 0)
                {
                    result = "操作成功记录数为0，请检查意外的错误。 sql语句：" + strSql;
                }
                else
                {
                    result = "";
                }
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                result = "sql语句：" + strSql + " 错误信息：" + ex.Message;
            }
            finally
            {
                this.Connection.Close();
            }
            return result;
        }
        /// <summary>
        /// Returns the same result strings as ReExStr, but builds the command through the '@' rule
        /// of BuilderQueryCommandStorPro and leaves the connection open.
        /// </summary>
        public string ReExNumNoCloseStr(string strSql, SqlParameter[] parameters)
        {


            string result = string.Empty;
            int rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {

                SqlCommand cmd = BuilderQueryCommandStorPro(strSql, parameters);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                if (rec == 0)
                {
                    result = "操作成功记录数为0，请检查意外的错误。 sql语句：" + strSql;
                }
                else
                {
                    result = "";
                }
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                result = "sql语句：" + strSql + " 错误信息：" + ex.Message;
            }

            return result;
        }


        /// <summary>
        /// Parameterised ReExStr: same '@' rule and result strings, with the connection closed in
        /// finally.
        /// </summary>
        public string ReExStr(string strSql, SqlParameter[] parameters)
        {

            string result = string.Empty;
            int rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {

                SqlCommand cmd = BuilderQueryCommandStorPro(strSql, parameters);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                sqlTrans.Commit();
                if (rec == 0)
                {
                    result = "操作成功记录数为0，请检查意外的错误。 sql语句：" + strSql;
                }
                else
                {
                    result = "";
                }
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                result = "sql语句：" + strSql + " 错误信息：" + ex.Message;
            }
            finally
            {
                this.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Also returns the first parameter's value after execution as RecordId, for example an
        /// output parameter placed first; a value 57 gives "57". RecordId stays "-1" when the
        /// statement fails.
        /// </summary>
        public string ReExStr(string strSql, SqlParameter[] parameters, out string RecordId)
        {
            string result = string.Empty;
            RecordId = "-1";
            int rec = 0;
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlTransaction sqlTrans = this.Connection.BeginTransaction();
            try
            {

                SqlCommand cmd = BuilderQueryCommandStorPro(strSql, parameters);
                cmd.Transaction = sqlTrans;
                rec = cmd.ExecuteNonQuery();
                // An empty parameters array throws here and goes to rollback. A null Value gives
                // "" and so "-1".
                RecordId = Convert.ToString(parameters[0].Value);
                sqlTrans.Commit();
                if (rec == 0)
                {
                    result = "操作成功记录数为0，请检查意外的错误。 sql语句：" + strSql;
                }
                else
                {
                    result = "";
                }
                // DBNull.Value also converts to "", so it too ends as "-1".
                if (string.IsNullOrEmpty(RecordId))
                {
                    RecordId = "-1";
                }
            }
            catch (Exception ex)
            {
                sqlTrans.Rollback();
                result = "sql语句：" + strSql + " 错误信息：" + ex.Message;
            }
            finally
            {
                this.Connection.Close();
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Needed after the NoClose methods and ReSelectdat, which leave the connection open.
        /// </summary>
        public void CloseConn()
        {
            this.Connection.Close();
        }
    }
}
