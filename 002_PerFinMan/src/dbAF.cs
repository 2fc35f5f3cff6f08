/*
 * Wraps one OleDb connection to a Jet/Access database and offers helpers that run either a SQL
 * string or a named query. They hand back a row count, an integer from the first column, a bool, a
 * DataSet, a DataTable, a reader, a command or an adapter. Parameterised helpers build their
 * command through BuilderQueryCommandStorPro, which picks text or stored procedure by whether the
 * command string contains '@'; BuildIntCommand adds a return-value parameter on top of that. Every
 * helper opens the shared connection only when it is closed. Buffered and write helpers close it
 * again in finally; the reader, command and adapter helpers leave it open for the caller. Write
 * helpers run inside a transaction that is committed on success and rolled back on any exception,
 * which is then swallowed.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace PerFinMan
{
    /// <summary>
    /// Each instance owns exactly one OleDbConnection, shared by all helpers, so two operations on
    /// the same instance cannot overlap: a helper that closes in finally also closes a connection
    /// another caller's reader or adapter is still using.
    /// </summary>
    public class dbAF
    {
        /// <summary>
        /// Connection.
        /// </summary>
        protected OleDbConnection Connection;

        /// <summary>
        /// ConnectionString.
        /// </summary>
        protected string connectionstring;
        /// <summary>
        /// OleDb DataBase Connection String Constructors.
        /// </summary>
        public dbAF()
        {
            // GetFullPath resolves the file name against the process's current directory, and
            // every "\bin\Debug" segment is then cut out (case-sensitive). For example, a working
            // directory X\bin\Debug gives X\PersonalMoneyManager.mdb. From any other folder, the
            // path is used unchanged.
            connectionstring = "PROVIDER=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetFullPath("PersonalMoneyManager.mdb").Replace(@"\bin\Debug", "");
            // The connection is only created here, not opened; each helper opens it on demand.
            Connection = new OleDbConnection(connectionstring);
        }
        /// <summary>
        /// OleDb DataBase Connection String Constructors.
        /// </summary>
        /// <param name="connstring">OleDb DataBase Connection String.</param>
        public dbAF(string connstring)
        {
            // The string is passed to OleDbConnection without checks, so a malformed string fails
            // here in the constructor rather than at the first query.
            this.connectionstring = connstring;
            Connection = new OleDbConnection(connectionstring);
        }
        /// <summary>
        /// Command for Storprocedure Construction.
        /// </summary>
        /// <param name="storedProcName">Access or Store PocedureName Or QueryString</param>
        /// <param name="parameters">Command Parameter Array.</param>
        /// <returns> DBCommand </returns>
        #region 构造 OledbCommand语句
        private OleDbCommand BuilderQueryCommandStorPro(string storedProcName, OleDbParameter[] parameters)
        {
            OleDbCommand storCommand;
            // A '@' anywhere in the string marks it as SQL text with named placeholders, e.g.
            // "SELECT * FROM T WHERE ID=@id" runs as Text. A string without '@', such as a saved
            // query name, runs as StoredProcedure, and so does plain SQL that happens to have no
            // '@'.
            if (storedProcName.IndexOf('@') >= 0)
            {
                storCommand = new OleDbCommand(storedProcName, Connection);
                storCommand.CommandType = CommandType.Text;
            }
            else
            {
                storCommand = new OleDbCommand(storedProcName, Connection);
                storCommand.CommandType = CommandType.StoredProcedure;
            }

            // A null array means a command with no parameters. OleDb binds parameters by position,
            // not by name, so the array order must match the placeholder order in the query.
            if (parameters != null)
            {

                // The caller's parameter objects are attached as they are, not copied. OleDb
                // rejects a parameter that already belongs to another command's collection, so the
                // same array cannot be passed to a second call while the first command still holds
                // it.
                foreach (OleDbParameter parameter in parameters)
                {
                    storCommand.Parameters.Add(parameter);
                }
            }

            return storCommand;
        }
        /// <summary>
        /// Same as BuilderQueryCommandStorPro but always CommandType.Text, whatever the string
        /// contains.
        /// </summary>
        private OleDbCommand BuilderQueryCommandText(string strEx, OleDbParameter[] parameters)
        {
            OleDbCommand storCommand = new OleDbCommand(strEx, Connection);
            storCommand.CommandType = CommandType.Text;
            if (parameters != null)
            {
                foreach (OleDbParameter parameter in parameters)
                {
                    storCommand.Parameters.Add(parameter);
                }
            }
            return storCommand;
        }
        #endregion

        /// <summary>
        /// Return/Nonreturn
        /// </summary>
        /// <param name="storedProcName"> StoreProcedure Name </param>
        /// <param name="parameters"> Parameters.</param>
        /// <returns> Int.</returns>
        #region
        public int ReExNum(string storedProcName, OleDbParameter[] parameters)
        {
            // Returns the number of rows ExecuteNonQuery reports, committed inside a transaction;
            // -1 on any error.
            int result = 0;
            // Open and BeginTransaction sit outside the try, so a connection or transaction
            // failure reaches the caller as an exception instead of turning into -1.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            // Command, execution and commit all run on this one transaction. The command must be
            // given it explicitly, because OleDb refuses to execute on a connection with a pending
            // transaction otherwise.
            OleDbTransaction tx = Connection.BeginTransaction();
            try
            {
                // The '@' rule decides here whether storedProcName runs as text or as a saved
                // query.
                OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
                command.Transaction = tx;
                result = command.ExecuteNonQuery();
                tx.Commit();
                return result;
            }
            catch
            {
                // Every failure is swallowed, and the caller gets -1. The close here is also
                // repeated by the finally block, where closing a closed connection has no further
                // effect.
                tx.Rollback();
                Connection.Close();
                return -1;
            }
            finally { Connection.Close(); }

        }
        #endregion

        /// <summary>
        /// WaitingCarryingOut/Execute StoreProcedure Return Record's num
        /// </summary>
        /// <param name="storedProcName">StoreProcedureName</param>
        /// <param name="parameters">Parameter</param>
        /// <param name="rowsAffected">Record's Num</param>
        /// <returns>存储过程的返回值</returns>
        #region 返回记录数
        public int ReExNum(string storedProcName, OleDbParameter[] parameters, out int rowsAffected)
        {
            // result keeps 0 until the return value is read, and that 0 is what the catch block
            // returns if execution fails.
            int result = 0;
            // Opening happens outside the try, so an open or BeginTransaction failure is thrown to
            // the caller and rowsAffected is never assigned.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }

            OleDbTransaction tx = Connection.BeginTransaction();//开始数据库事务

            try
            {
                // BuildIntCommand puts "ReturnValue" first in the collection, so the caller's
                // parameters shift one place to the right.
                OleDbCommand command = BuildIntCommand(storedProcName, parameters);
                command.Transaction = tx;
                rowsAffected = command.ExecuteNonQuery();
                // Only valid because BuildIntCommand added the "ReturnValue" parameter; a provider
                // that leaves it unset, as Access does, gives 0 and the change stays committed.
                result = command.Parameters["ReturnValue"].Value as int? ?? 0;
                tx.Commit();
                return result;
            }
            catch
            {
                tx.Rollback();
                Connection.Close();
                // The out parameter must be assigned on every path that returns normally, so a
                // failure reports 0 rows.
                rowsAffected = 0;
                return result;
            }
            finally { Connection.Close(); }


        }
        #endregion
        
        /// <summary>
        /// WaitingCarryingOut/Execute StoreProcedure Return LastRecordID
        /// </summary>
        /// <param name="storedProcName">StoreProcedureName</param>
        /// <param name="parameters">Parameter</param>
        /// <returns>存储过程的返回值</returns>
        #region 执行SQL存储并返回存储的记录ID
        public int ReExRecordID(string storedProcName,OleDbParameter[] parameters)
        {
            // Stays 0 on a failed execution, so 0 doubles as "no ID" for callers.
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            OleDbTransaction tx = Connection.BeginTransaction();//开始数据库事务
            try
            {
                OleDbCommand command = BuildIntCommand(storedProcName, parameters);
                command.Transaction = tx;
                // The row count reported by ExecuteNonQuery is discarded; only the return-value
                // parameter becomes the result.
                command.ExecuteNonQuery();
                // This is the query's return value, not an identity read from the table. If it is
                // missing, as on Access, the method returns 0 and the record stays stored.
                result = command.Parameters["ReturnValue"].Value as int? ?? 0;
                tx.Commit();
                return result;
            }
            catch
            {
                tx.Rollback();
                Connection.Close();
                return result;
            }
            finally { Connection.Close(); }


        }
        #endregion

        /// <summary>
        /// 创建一个带返回值的DBCommand参数
        /// </summary>
        /// <param name="storedProcName">存储过程或SQLTest语句</param>
        /// <param name="parameters">参数</param>
        /// <returns></returns>
        #region 构造一个带返回值的OleDbCommand对象
        public OleDbCommand BuildIntCommand(string storedProcName, OleDbParameter[] parameters)
        {
            // The '@' rule from BuilderQueryCommandStorPro applies before the return-value
            // parameter is added.
            OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
            // OleDb binds parameters by position and takes the return value first, so the
            // ReturnValue parameter goes before the caller's parameters.
            command.Parameters.Insert(0, new OleDbParameter("ReturnValue",
            OleDbType.Integer, 4, ParameterDirection.ReturnValue,
            false, 0, 0, string.Empty, DataRowVersion.Default, null));
            // The command is tied to the shared connection but neither opened nor enlisted in a
            // transaction; a caller using it directly must do both.
            return command;
        }
        #endregion

        /// <summary>
        /// 执行SQL语句并返回执行影响的记录数
        /// </summary>
        /// <param name="strOleDb">SQLTestStrint</param>
        /// <returns></returns>
        #region 执行SQLTestString
        public int ReExNum(string strOleDb)
        {
            // -1, not 0, signals failure here, so a statement that legitimately touches 0 rows can
            // be told apart from an error.
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            OleDbTransaction tx = Connection.BeginTransaction();
            try
            {
                // The string always runs as text; there is no '@' test and no parameter array, so
                // every value must already be inside the SQL.
                OleDbCommand command = new OleDbCommand(strOleDb, Connection);
                command.Transaction = tx;
                result = command.ExecuteNonQuery();
                tx.Commit();
                return result;
            }
            catch
            {
                // Rollback undoes whatever part of the statement ran before the exception.
                tx.Rollback();
                Connection.Close();
                return -1;
            }
            finally
            {
                Connection.Close();
            }
        }
        #endregion


        /// <summary>
        ///  执行SQL存储过程，返回DataSet
        /// </summary>
        /// <param name="ProcName"></param>
        /// <param name="parameters"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        #region 返回DataSet
        public DataSet ReSelectdt(string ProcName, OleDbParameter[] parameters, string tableName)
        {

            // Unlike the write helpers, Open sits inside this try, so a failed open also yields
            // null rather than an exception.
            try
            {
                DataSet ds = new DataSet();
                if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
                OleDbCommand command = BuilderQueryCommandStorPro(ProcName, parameters);
                OleDbDataAdapter odd = new OleDbDataAdapter();
                odd.SelectCommand = command;
                // Fill loads the result into a table named tableName; with a null or empty name
                // the adapter falls back to its default name "Table".
                odd.Fill(ds, tableName);
                return ds;
            }
            catch
            {
                // A null DataSet is the only sign of failure; callers must test for it before
                // reading Tables.
                return null;
            }
            finally { Connection.Close(); }

        }
        #endregion

        /// <summary>
        ///  执行SQL语句，返回DataReader
        /// </summary>
        /// <param name="strOleDb"></param>
        /// <returns> DataReader</returns>
        #region  返回DataReader 

        public OleDbDataReader ReSelectdr(string strOleDb)
        {
            // Open stays outside the try here, so an open failure is thrown, while a failed
            // ExecuteReader is turned into null.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {

                OleDbCommand oleCommand = new OleDbCommand(strOleDb, Connection);

                // CloseConnection makes closing the reader close the shared connection, so the
                // caller must close or dispose the reader; until then the instance's other helpers
                // reuse a busy connection.
                return oleCommand.ExecuteReader(CommandBehavior.CloseConnection);

            }
            catch
            {
                Connection.Close();
                return null;
            }


        }
        #endregion

        /// <summary>
        /// Return OleCommand
        /// </summary>
        /// <param name="strOleDb"></param>
        /// <returns>OleDbCommand</returns>
        #region Return OlecmdText
        public OleDbCommand ReOleCmd(string strOleDb)
        {
            // The connection is opened and left open: whoever runs the returned command must close
            // the connection through this instance or a subclass.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                // Building a command does not touch the database, so in practice the catch only
                // runs if the constructor itself throws.
                return new OleDbCommand(strOleDb, Connection);
            }
            catch
            {
                Connection.Close();
                return null;
            }
        }
        #endregion

        /// <summary>
        /// WaitingCarryingOut/Execute StoreProcedure Return DataReader
        /// </summary>
        /// <param name="storedProcName">StoreProcedureName</param>
        /// <param name="parameters">Parameter</param>
        /// <returns>DataReader</returns>
        #region 执行SQL存储过程返回DataReader对象
        public OleDbDataReader ReSelectdr(string storedProcName, OleDbParameter[] parameters)
        {
            try
            {
                // The command is built before the connection is opened, so a null storedProcName
                // fails inside the try and gives null.
                OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);

                if (Connection.State == ConnectionState.Closed) { Connection.Open(); }

                // The reader owns the connection from here on. On failure this overload closes
                // the connection and returns null.
                return command.ExecuteReader(CommandBehavior.CloseConnection);

            }
            catch
            {
                Connection.Close();
                return null;
            }


        } 
        #endregion

        /// <summary>
        /// WaitingCarryingOut/Execute StoreProcedure Return DataTable
        /// </summary>
        /// <param name="storedProcName">StoreProcedureName</param>
        /// <param name="parameters">Parameter</param>
        /// <returns>DataTable</returns>
        #region 执行SQL存储过程返回DataTable

        public DataTable ReSelectdtb(string storedProcName, OleDbParameter[] parameters)
        {

            // Failures anywhere in building, opening or filling give null, and the finally block
            // closes the connection either way.
            try
            {
                DataTable dt = new DataTable();
                OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
                if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
                OleDbDataAdapter odd = new OleDbDataAdapter();
                odd.SelectCommand = command;
                // Fill opens the connection itself if needed, but since it is already open the
                // adapter leaves it open, and the finally block closes it.
                odd.Fill(dt);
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

        /// <summary>
        /// WaitingCarryingOut/Execute StoreProcedure Return DataTable
        /// </summary>
        /// <param name="strOleDb">SQLTestString</param>
        /// <returns>return DataTable.</returns>
        #region 执行SQL语句返回DataTable
        public DataTable ReSelectdtb(string strOleDb)
        {

            // A text-only twin of the overload above: no '@' test, no parameters, same
            // null-on-failure rule.
            try
            {
                DataTable dt = new DataTable();
                if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
                OleDbDataAdapter odd = new OleDbDataAdapter();
                // The adapter gets a fresh text command each call, built from strOleDb as it
                // stands.
                odd.SelectCommand = new OleDbCommand(strOleDb, Connection);
                odd.Fill(dt);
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

        /// <summary>
        ///  执行SQL语句返回DataSet 
        /// </summary>
        /// <param name="strOleDb"></param>
        /// <returns></returns>
        #region 返回DataSet

        public DataSet ReSelectdt(string strOleDb)
        {

            // The text-only twin of ReSelectdt with parameters; with no table name given, Fill
            // names the first table "Table".
            try
            {
                DataSet ds = new DataSet();
                if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
                OleDbDataAdapter odd = new OleDbDataAdapter();
                odd.SelectCommand = new OleDbCommand(strOleDb, Connection);
                // For a batch returning several result sets, each one becomes its own table
                // (Table, Table1, ...).
                odd.Fill(ds);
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

        /// <summary>
        /// 执行SQL存储过程，返回OledbDataAdapter 
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        #region 返回OleDbDataAdapter
        public OleDbDataAdapter ReSelectdat(string storedProcName, OleDbParameter[] parameters)
        {
            // The connection is opened before the adapter is returned and stays open; it is not
            // closed on success.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
                // The command becomes the adapter's SelectCommand; it must return a key or unique
                // column for the builder to make update commands.
                OleDbDataAdapter oleda = new OleDbDataAdapter(command);
                // Constructing the command builder hooks it to the adapter, so a later Update call
                // on the returned adapter gets INSERT, UPDATE and DELETE commands generated from
                // the select. The local variable is only needed to create that link.
                OleDbCommandBuilder Builder = new OleDbCommandBuilder(oleda);
                // The adapter is handed out with the open connection; Fill and Update leave an
                // already open connection open.
                return oleda;
            }
            catch
            {
                Connection.Close();
                return null;
            }
        } 
        #endregion

        /// <summary>
        /// 执行SQL语句，无返回值
        /// </summary>
        /// <param name="strOleDb"></param>
        #region 执行SQL 语句，无返回值
        public void ExOleDb(string strOleDb)
        {
            // Open and BeginTransaction are outside the try, so those failures are thrown, while
            // execution failures are swallowed.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }

            OleDbTransaction tx = Connection.BeginTransaction();
            try
            {
                OleDbCommand command = new OleDbCommand(strOleDb, Connection);
                command.Transaction = tx;
                command.ExecuteNonQuery();
                tx.Commit();
            }
            catch
            {
                // The caller gets no result and no exception, so a failed statement looks the same
                // as a successful one.
                tx.Rollback();
                Connection.Close();
                return;
            }
            finally { Connection.Close(); }

        }
        /// <summary>
        /// 执行SQL存储过程，无返回值
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        public void ExOleDb(string storedProcName, OleDbParameter[] parameters)
        {
            // The parameterised twin of ExOleDb above, using the same '@' rule to choose text or
            // stored procedure.
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }

            OleDbTransaction tx = Connection.BeginTransaction();
            try
            {
                // The command shares the connection with the transaction opened above and is given
                // it explicitly in the next step.
                OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
                command.Transaction = tx;
                command.ExecuteNonQuery();
                tx.Commit();
            }
            catch
            {
                tx.Rollback();
                Connection.Close();
                return;
            }
            finally { Connection.Close(); }
        } 
        #endregion

        /// <summary>
        /// 执行SQL语句，返回SQL语句查询的的记录的第一个字段值为整数时
        /// </summary>
        /// <param name="strOleDb"></param>
        /// <returns></returns>
        #region 执行SQL语句并返回记录数
        public int ReSelectNum(string strOleDb)
        {
            // Starts at 0, so a query that returns no row yields 0.
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                OleDbCommand command = new OleDbCommand(strOleDb, Connection);
                // The reader is not closed explicitly; closing the connection in finally ends it.
                OleDbDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    // Only the first column of the first row is read, by way of its text. A COUNT
                    // of 3 gives "3" and then 3. A NULL gives an empty string and a decimal like
                    // "2.5" fails to parse; both land in the catch and give 0.
                    result = int.Parse(dr.GetValue(0).ToString());
                }
                // The finally block still runs after this return and closes the connection.
                return result;
            }
            catch
            {
                Connection.Close();
                return 0;
            }
            finally { Connection.Close(); }

        }
        #endregion

        /// <summary>
        /// 执行SQl语句，返回SQL语句查询记录的第一个字段的值
        /// </summary>
        /// <param name="strOleDb"></param>
        /// <returns>Id</returns>
        #region 执行SQL语句返回记录ID

        public int ReID(string strOleDb)
        {
            // -1 is the default, so "no row found" and "error" both come back as -1, while a real
            // ID of 0 stays 0.
            int result = -1;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                OleDbCommand command = new OleDbCommand(strOleDb, Connection);
                OleDbDataReader dr = command.ExecuteReader();
                // Only the first row counts; any further rows the query returns are ignored.
                if (dr.Read())
                {
                    result = int.Parse(dr.GetValue(0).ToString());
                }
                // For an ID column, the value is parsed from its text, so a non-integer or NULL
                // first column drops into the catch and gives -1.
                return result;
            }
            catch
            {
                Connection.Close();
                return -1;
            }
            finally { Connection.Close(); }

        }
        #endregion
        
        /// <summary>
        /// 执行SQL语句是否存在指定的记录
        /// </summary>
        /// <param name="strOleDb">SQLStr</param>
        /// <returns>bool</returns>
        #region  ExistCheck
        public bool Exists(string strOleDb)
        {
            // The first column is expected to hold a count or another integer; 0, no row at all,
            // or a value that does not parse all mean "absent".
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                OleDbCommand command = new OleDbCommand(strOleDb, Connection);
                OleDbDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    result = int.Parse(dr.GetValue(0).ToString());
                }
                // Any positive value counts as existing, e.g. a COUNT of 2 gives true, while 0 or
                // a negative number gives false.
                if (result > 0)
                { return true; }
                else { return false; }
            }
            catch
            {
                Connection.Close();
                return false;
            }
            finally { Connection.Close(); }

        }
        #endregion

        /// <summary>
        /// 执行SQL语句是否存在指定的记录
        /// </summary>
        /// <param name="strOleDb">SQLStr</param>
        /// <param name="parameters">Parameter</param>
        /// <returns>bool</returns>
        #region 返回是否存在特定信息
        public bool Exists(string strOleDb, OleDbParameter[] parameters)
        {
            // Same rule as the text overload above, but the query is built with parameters and the
            // '@' rule.
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                // A string with '@' runs as parameterised SQL; without '@' it is treated as the
                // name of a saved query.
                OleDbCommand command = BuilderQueryCommandStorPro(strOleDb, parameters);
                OleDbDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    result = int.Parse(dr.GetValue(0).ToString());
                }
                if (result > 0)
                { return true; }
                else { return false; }
            }
            catch
            {
                Connection.Close();
                return false;
            }
            finally { Connection.Close(); }

        }  
        #endregion
       
        /// <summary>
        /// 执行SQL存储过程 ，返回SQL语句查询记录的个数
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        #region 执行SQL存储过程并返回记录数
        public int ReSelectNum(string storedProcName, OleDbParameter[] parameters)
        {
            // As with the text overload, no row, NULL or a non-integer first value all end as 0.
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            try
            {
                // The '@' rule applies, so a saved query name runs as a stored procedure and its
                // first returned value becomes the count.
                OleDbCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
                OleDbDataReader dr = command.ExecuteReader();
                if (dr.Read())
                {
                    // The value is parsed from its text form, e.g. a count of 12 stored as a
                    // numeric column gives "12" and then 12.
                    result = int.Parse(dr.GetValue(0).ToString());
                }
                return result;
            }
            catch
            {
                Connection.Close();
                result = 0;
                return result;
            }
            finally { Connection.Close(); }
        } 
        #endregion

       
    }

}
