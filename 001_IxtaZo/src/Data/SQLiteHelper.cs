/*
 * Runs SQL text against SQLite through one connection held by each instance. It returns
 * affected-row counts, scalars, DataSets, DataTables, readers or adapters. Every public method
 * opens the shared Connection if it is closed, and builds its command either inline or with
 * BuilderQueryCommandStorPro; the write methods wrap the statement in a transaction that is
 * committed on success and rolled back on error. Most methods close the connection in finally, so
 * each call stands alone, but the NoClose methods and ReSelectdat leave it open until CloseConn,
 * and ReSelectdr passes its closing to the returned reader. Failures are mostly caught and
 * reported as -1, 0, null or an error string, though ExSQLite rethrows and a failed Open outside a
 * try reaches the caller.
 */
#region
using System;
using System.Data;
using System.Configuration;
using System.Data.SQLite;
#endregion
namespace IxtaZo.Data
{
	public class SQLiteHelper
	{
		#region Fields
		/// <summary>
		/// 连接对象
		/// </summary>
		protected SQLiteConnection Connection;
		/// <summary>
		/// 数据库连接串
		/// </summary>
		protected string connectionstring;
		#endregion
		/// <summary>
		/// 构造函数
		/// </summary>
		public SQLiteHelper()
		{
			// Reads the ConnectionString key from appSettings. The connection is only created
			// here; each method opens it when it needs it.
			connectionstring = ConfigurationManager.AppSettings["ConnectionString"];
			Connection = new SQLiteConnection(connectionstring);
		}
		/// <summary>
		/// Takes the connection string directly, for callers that do not read it from the config
		/// file.
		/// </summary>
		public SQLiteHelper(string connstring)
		{
			connectionstring = connstring;
			Connection = new SQLiteConnection(connectionstring);
		}

		/// <summary>
		/// SQLite has no stored procedures, and its command takes only CommandType.Text, so the
		/// text runs as SQL with or without '@'.
		/// </summary>
		private SQLiteCommand BuilderQueryCommandStorPro(string storedProcName, params SQLiteParameter[] parameters)
		{
			SQLiteCommand command = new SQLiteCommand(storedProcName, Connection);
			command.CommandType = CommandType.Text;

			// The null check lets callers pass an explicit null array. Parameters are added in
			// array order.
			if (parameters != null)
			{
				foreach (SQLiteParameter parameter in parameters)
					command.Parameters.Add(parameter);
			}
			return command;
		}


		/// <summary>
		/// Builds the same command as BuilderQueryCommandStorPro: the given text on the shared
		/// Connection, with the parameters of a non-null array added in order.
		/// </summary>
		private SQLiteCommand BuilderQueryCommandText(string strEx, params SQLiteParameter[] parameters)
		{
			SQLiteCommand command = new SQLiteCommand(strEx, Connection);
			command.CommandType = CommandType.Text;

			if (parameters != null)
			{
				foreach (SQLiteParameter parameter in parameters)
					command.Parameters.Add(parameter);
			}
			return command;
		}

        /// <summary>
        /// 执行SQLite语句及存储过程
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
		public int ReExNum(string storedProcName, params SQLiteParameter[] parameters)
		{
			// Runs in its own transaction and always closes the connection. Returns -1 on any
			// failure, else the affected-row count.
			int reInt = 0;
			// Opens only when Closed, so a connection already opened through ConnectionOpen is
			// reused, and it is still closed at the end of this call.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				// The builder does not attach the transaction, so it is set here before the
				// command runs.
				SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
				command.Transaction = Transaction;
				reInt = command.ExecuteNonQuery();
				Transaction.Commit();
				return reInt;
			}
			catch
			{
				Transaction.Rollback();
				Connection.Close();
				return -1;
			}
			finally
			{
				Connection.Close();
			}
		}

        /// <summary>
        /// 执行直接的SQLite语句
        /// </summary>
        /// <param name="strSQLite"></param>
        /// <returns></returns>
		public int ReExNum(string strSQLite)
		{
			// Returns -1 on failure, as the parameter overload does, else the affected-row count.
			int reInt = 0;
			// The unparameterised twin of the overload above. The text runs exactly as given,
			// inside its own transaction.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				reInt = new SQLiteCommand(strSQLite, Connection) { Transaction = Transaction }.ExecuteNonQuery();
				Transaction.Commit();
				return reInt;
			}
			catch
			{
				Transaction.Rollback();
				Connection.Close();
				return -1;
			}
			finally
			{
				Connection.Close();
			}
		}

		/// <summary>
		/// 执行SQLite语句返回DataSet
		/// </summary>
		/// <param name="ProcName"></param>
		/// <param name="parameters"></param>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public DataSet ReSelectdt(string ProcName, SQLiteParameter[] parameters, string tableName)
		{
			// Open is inside the try, so a failed Open also yields null. The finally closes the
			// connection on every path.
			try
			{
				DataSet ds = new DataSet();
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter();
				Adapter.SelectCommand = BuilderQueryCommandStorPro(ProcName, parameters);
				// Fill adds a table named tableName to the new DataSet. A null return stands for
				// any error, including a bad statement.
				Adapter.Fill(ds, tableName);
				return ds;
			}
			catch { return null; }
			finally { Connection.Close(); }

		}
		/// <summary>
		/// Same as the overload above, but without parameters. RunSQLite(string, string) has the
		/// same body.
		/// </summary>
		public DataSet ReSelectdt(string strSQLite, string tableName)
		{
			try
			{
				DataSet ds = new DataSet();
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter();
				Adapter.SelectCommand = new SQLiteCommand(strSQLite, Connection);
				Adapter.Fill(ds, tableName);
				return ds;
			}
			catch { return null; }
			finally { Connection.Close(); }

		}

		/// <summary>
		/// 执行SQLite语句返回DataReader
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <returns></returns>
		public SQLiteDataReader ReSelectdr(string strSQLite)
		{
			// Open sits outside the try, so a failed Open throws to the caller instead of
			// returning null.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			try
			{
				SQLiteCommand cmd = new SQLiteCommand(strSQLite, Connection);
				// CloseConnection ties the connection to the reader: the connection is released
				// only when the caller closes or disposes the returned reader.
				return cmd.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				Connection.Close();
				return null;
			}

		}
        /// <summary>
        /// 执行存储过程或带参数的SQLite语句返回DataReader
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
		public SQLiteDataReader ReSelectdr(string storedProcName, params SQLiteParameter[] parameters)
		{
			try
			{
				// The command is built before the connection is opened. A failure inside the try
				// closes the connection and returns null.
				SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				// As with the overload above, the caller closes the returned reader to close the
				// connection.
				return command.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				Connection.Close();
				return null;
			}

		}

        /// <summary>
        /// 执行自定义SQL语句或存储过程返回DataTable
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
		public DataTable ReSelectdtb(string storedProcName, params SQLiteParameter[] parameters)
		{

			try
			{
				// The same pattern as ReSelectdt, but it fills a bare DataTable, so the table gets
				// no caller-chosen name. Any error gives null.
				DataTable dt = new DataTable();
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter();
				Adapter.SelectCommand = BuilderQueryCommandStorPro(storedProcName, parameters);
				Adapter.Fill(dt);
				return dt;
			}
			catch { return null; }
			finally { Connection.Close(); }
		}
		/// <summary>
		/// 执行SQLite语句返回DataTable
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <returns></returns>
		public DataTable ReSelectdtb(string strSQLite)
		{
			try
			{
				// The text-only form of ReSelectdtb. It has the same null-on-error rule and always
				// closes the connection.
				DataTable dt = new DataTable();
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter();
				Adapter.SelectCommand = new SQLiteCommand(strSQLite, Connection);
				Adapter.Fill(dt);
				return dt;
			}
			catch { return null; }
			finally { Connection.Close(); }

		}

        /// <summary>
        /// 执行自定义SQL语句或存储过程返回DataAdapter
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
		public SQLiteDataAdapter ReSelectdat(string storedProcName, params SQLiteParameter[] parameters)
		{
			// The connection is opened here and, on success, left open for the returned adapter.
			// CloseConn closes it later.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			try
			{
				SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter(command);
				// The builder is not stored. Constructing it attaches it to the adapter, which
				// lets Adapter.Update generate INSERT, UPDATE and DELETE commands from the select.
				SQLiteCommandBuilder builder = new SQLiteCommandBuilder(Adapter);
				return Adapter;
			}
			catch
			{
				Connection.Close();
				return null;
			}
		}

        /// <summary>
        /// 执行SQLite语句
        /// </summary>
        /// <param name="strSQLite"></param>
		public void ExSQLite(string strSQLite)
		{
			// On an error the transaction is rolled back and the error goes on to the caller.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				SQLiteCommand command = new SQLiteCommand(strSQLite, Connection) { Transaction = Transaction };
				command.ExecuteNonQuery();
				Transaction.Commit();
			}
			catch
			{
				Transaction.Rollback();
				Connection.Close();
				// throw; keeps the original stack trace. The rollback runs first, and the finally
				// still runs on the way out.
				throw;
			}
			finally
			{
				Connection.Close();
			}
		}

        /// <summary>
        /// 执行自定SQL语句或存储过程
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
		public void ExSQLite(string storedProcName, params SQLiteParameter[] parameters)
		{
			// The parameterised twin of ExSQLite above, with the same rule: roll back, close, then
			// rethrow.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
				command.Transaction = Transaction;
				command.ExecuteNonQuery();
				Transaction.Commit();
			}
			catch
			{
				Transaction.Rollback();
				Connection.Close();
				throw;

			}
			finally
			{
				Connection.Close();
			}
		}
		/// <summary>
		/// 执行SQL语句返回数值
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <returns></returns>
		public int ReSelectNum(string strSQLite)
		{
			// recount stays 0 for an empty result set, so no rows and any error both return 0.
			int recount = 0;
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			try
			{
				SQLiteCommand command = new SQLiteCommand(strSQLite, Connection);
				// The reader is closed before the connection, or SQLite keeps the file locked.
				using (SQLiteDataReader sdr = command.ExecuteReader())
				{
					if (sdr.Read())
					{
						// The first column is parsed from its text. A COUNT of 12 gives 12. A NULL
						// (DBNull gives ""), a fraction such as 3.5 or a value above int.MaxValue
						// makes int.Parse throw, and the method returns 0.
						recount = int.Parse(sdr.GetValue(0).ToString());
					}
				}
				return recount;
			}
			catch
			{
				Connection.Close();
				recount = 0;
				return recount;
			}
			finally
			{
				Connection.Close();
			}

		}
        /// <summary>
        /// 执行自定义的SQL语句或存储过程返回数值
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
		public int ReSelectNum(string storedProcName, params SQLiteParameter[] parameters)
		{
			// The parameterised twin of ReSelectNum above, with the same rule of 0 on no rows or
			// error.
			int recount = 0;
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			try
			{
				SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
				// The reader is closed before the connection, or SQLite keeps the file locked.
				using (SQLiteDataReader sdr = command.ExecuteReader())
				{
					if (sdr.Read())
					{
						recount = int.Parse(sdr.GetValue(0).ToString());
					}
				}
				return recount;
			}
			catch
			{
				Connection.Close();
				recount = 0;
				return recount;
			}
			finally
			{
				Connection.Close();
			}
		}

        #region 记录分页

        /// <summary>
		/// 记录分页,返回DataSet
		/// </summary>
		/// <param name="ProcName">存储过程名称</param>
		/// <param name="parameters">参数数组</param>
		/// <param name="start"></param>
		/// <param name="maxRecord"></param>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public DataSet GetDataSet(string ProcName, SQLiteParameter[] parameters, int start, int maxRecord, string tableName)
		{
			try
			{
				DataSet ds = new DataSet();
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter();
				Adapter.SelectCommand = BuilderQueryCommandStorPro(ProcName, parameters);
				// Fill skips the first start rows of the result and keeps up to maxRecord of the
				// rest. For the third page of 10 rows, pass start 20 and maxRecord 10 to get rows
				// 21 to 30.
				Adapter.Fill(ds, start, maxRecord, tableName);
				return ds;
			}
			catch
			{
				Connection.Close();
				return null;
			}
			finally
			{
				Connection.Close();
			}
		}

		#endregion
		/// <summary>
		/// 执行有返回结果的存储过程
		/// </summary>
		/// <param name="storedProcName"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public object GetObject(string storedProcName, SQLiteParameter[] parameters)
		{
			// obj is assigned only by a successful ExecuteScalar, so any error returns null. A
			// query with no rows also gives null.
			object obj = null;
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			try
			{
				SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
				// Runs outside any transaction, unlike the write methods, and returns the first
				// column of the first row.
				obj = command.ExecuteScalar();
				Connection.Close();
				return obj;
			}
			catch
			{
				return obj;
			}
			finally
			{
				Connection.Close();
			}
		}

		
		/// <summary>
		/// 执行SQLite语句返回DataSet带字段名
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <param name="tableName"></param>
		/// <returns></returns>
		public DataSet RunSQLite(string strSQLite, string tableName)
		{
			try
			{
				// Same body as ReSelectdt(string, string): a named table filled from plain text,
				// null on any error, connection always closed.
				DataSet ds = new DataSet();
				if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
				SQLiteDataAdapter Adapter = new SQLiteDataAdapter();
				Adapter.SelectCommand = new SQLiteCommand(strSQLite, Connection);
				Adapter.Fill(ds, tableName);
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
		/// <summary>
		/// 执行SQLite语句获得影响行数
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <returns></returns>
		public int RunSQLite(string strSQLite,out int effect)
		{
			// effect is both the out value and the return value. It starts at 0, so a failure
			// before ExecuteNonQuery looks the same as a statement that changed no rows.
			effect = 0;
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				SQLiteCommand command = new SQLiteCommand(strSQLite, Connection);
				command.Transaction = Transaction;
				effect = command.ExecuteNonQuery();
				Transaction.Commit();
				return effect;
		}
			catch
			{
                Transaction.Rollback();
                Connection.Close();
				return effect;
			}
			finally
		{
				Connection.Close();
			}
		}
		/// <summary>
		/// 执行SQLite语句获得第一行第一列的数值
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <returns></returns>
		public object GetObjectByRunSQLite(string strSQLite)
		{
			// Open is outside the try and can throw to the caller. After that, any error returns
			// null, and a SQL NULL in the first cell comes back as DBNull.
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			object obj = null;
			try
			{
				SQLiteCommand command = new SQLiteCommand(strSQLite, Connection);
				obj = command.ExecuteScalar();
				Connection.Close();
				return obj;
		}
			catch
			{
				Connection.Close();
				return null;
			}
			finally
			{
				Connection.Close();
			}
        }
        /// <summary>
        /// 打开数据库连接
        /// </summary>
        public void ConnectionOpen()
                {
            // Opens only a closed connection, so calling it twice does nothing extra. Together
            // with the NoClose methods and CloseConn, it keeps one connection across several
            // statements.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
        }

        /// <summary>
        /// 执行SQLite语句或存储过程不关闭连接及提交事务
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public int ReExNumNoClose(string storedProcName, SQLiteParameter[] parameters)
        {
            // Each call commits its own transaction but leaves the connection open; CloseConn has
            // to follow. On failure it rolls back and returns reInt, which is 0 unless the failure
            // came after ExecuteNonQuery set it.
            int reInt = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            SQLiteTransaction Transaction = Connection.BeginTransaction();
            try
            {
                SQLiteCommand command = BuilderQueryCommandStorPro(storedProcName, parameters);
                command.Transaction = Transaction;
                reInt = command.ExecuteNonQuery();
                Transaction.Commit();
                return reInt;
            }
            catch
            {
                Transaction.Rollback();
                return reInt;
            }
        }

        /// <summary>
        /// 执行直接的SQLite语句 不关闭连接及提交事务
        /// </summary>
        /// <param name="strSQLite"></param>
        /// <returns></returns>
        public int ReExNumNoClose(string strSQLite, out string error)
        {
            // error is "" on success and holds the exception message on failure. The connection
            // stays open either way.
            int reInt = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            SQLiteTransaction Transaction = Connection.BeginTransaction();
            try
            {
                reInt = new SQLiteCommand(strSQLite, Connection) { Transaction = Transaction }.ExecuteNonQuery();
                Transaction.Commit();
                error = "";
                return reInt;
            }
            catch (Exception ex)
            {
                Transaction.Rollback();
                error = ex.Message;
                return reInt;
            }
        }

        /// <summary>
        /// 执行直接带错误信息的SQLite语句
        /// </summary>
        /// <param name="strSQLite"></param>
        /// <returns></returns>
        public int ReExNum(string strSQLite, out string error)
        {
            // Same as the NoClose overload above, except that finally closes the connection. Test
            // error rather than the count to detect failure.
            int reInt = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            SQLiteTransaction Transaction = Connection.BeginTransaction();
            try
            {
                reInt = new SQLiteCommand(strSQLite, Connection) { Transaction = Transaction }.ExecuteNonQuery();
                Transaction.Commit();
                error = "";
                return reInt;
            }
            catch (Exception ex)
            {
                Transaction.Rollback();
                error = ex.Message;
                return reInt;
            }
            finally
            {
                Connection.Close();
            }
        }

        /// <summary>
        /// 执行直接的SQLite语句
        /// </summary>
        /// <param name="strSQLite"></param>
        /// <returns></returns>
        public int ReExNumNoClose(string strSQLite)
        {
            // The no-parameter, no-error-text form of ReExNumNoClose. A failure before execution
            // returns 0, the same value as a statement that changes no rows.
            int reInt = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            SQLiteTransaction Transaction = Connection.BeginTransaction();
            try
            {
                reInt = new SQLiteCommand(strSQLite, Connection) { Transaction = Transaction }.ExecuteNonQuery();
                Transaction.Commit();
                return reInt;
            }
            catch
            {
                Transaction.Rollback();
                return reInt;
            }
        }

		/// <summary>
		/// 返回错误信息的执行SQLite语句的方法
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <returns></returns>
		public string ReExStr(string strSQLite)
		{
			// strResult is "" only when the statement committed and changed at least one row. Zero
			// rows and errors both give a message that quotes the SQL, so callers test for an
			// empty string.
			string strResult = string.Empty;
			int result = 0;
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				result = new SQLiteCommand(strSQLite, Connection) { Transaction = Transaction }.ExecuteNonQuery();
				Transaction.Commit();
				if (result == 0)
				{
					strResult = "操作成功记录数为0，请检查意外的错误。 SQLite语句：" + strSQLite;
				}
				else
				{
					strResult = "";
				}
			}
			catch (Exception ex)
			{
				Transaction.Rollback();
				strResult = "SQLite语句：" + strSQLite + " 错误信息：" + ex.Message;
		}
			finally
	{
				Connection.Close();
	}
			return strResult;
		}

        /// <summary>
        /// 返回错误信息的执行SQLite语句的方法 自定义SQL语句 不关闭连接及提交事务
        /// </summary>
        /// <param name="strSQLite"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public string ReExNumNoCloseStr(string strSQLite, SQLiteParameter[] parameters)
        {
            // The parameterised ReExStr, with the same result strings, but it leaves the
            // connection open for CloseConn.
            string strResult = string.Empty;
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            SQLiteTransaction Transaction = Connection.BeginTransaction();
            try
            {
                SQLiteCommand command = BuilderQueryCommandStorPro(strSQLite, parameters);
                command.Transaction = Transaction;
                result = command.ExecuteNonQuery();
                Transaction.Commit();
                if (result == 0)
                {
                    strResult = "操作成功记录数为0，请检查意外的错误。 SQLite语句：" + strSQLite;
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {
                Transaction.Rollback();
                strResult = "SQLite语句：" + strSQLite + " 错误信息：" + ex.Message;
            }
            return strResult;
        }

		/// <summary>
		/// 返回错误信息的执行SQLite语句的方法 自定义SQL语句
		/// </summary>
		/// <param name="strSQLite"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		public string ReExStr(string strSQLite, SQLiteParameter[] parameters)
		{
			// The parameterised ReExStr. Unlike ReExNumNoCloseStr, it closes the connection in
			// finally.
			string strResult = string.Empty;
			int result = 0;
			if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
			SQLiteTransaction Transaction = Connection.BeginTransaction();
			try
			{
				SQLiteCommand command = BuilderQueryCommandStorPro(strSQLite, parameters);
				command.Transaction = Transaction;
				result = command.ExecuteNonQuery();
				Transaction.Commit();
				if (result == 0)
				{
					strResult = "操作成功记录数为0，请检查意外的错误。 SQLite语句：" + strSQLite;
				}
				else
				{
					strResult = "";
				}
			}
			catch (Exception ex)
			{
				Transaction.Rollback();
				strResult = "SQLite语句：" + strSQLite + " 错误信息：" + ex.Message;
			}
			finally
			{
				Connection.Close();
			}
			return strResult;
		}
        /// <summary>
        /// Also returns, through RecordId, the value of the first parameter after execution.
        /// RecordId stays "-1" when that value is empty, or when an error comes before it is read,
        /// which includes a null or empty parameters array.
        /// </summary>
        public string ReExStr(string strSQLite, SQLiteParameter[] parameters, out string RecordId)
        {
            string strResult = string.Empty;
            RecordId = "-1";
            int result = 0;
            if (Connection.State == ConnectionState.Closed) { Connection.Open(); }
            SQLiteTransaction Transaction = Connection.BeginTransaction();
            try
            {
                SQLiteCommand command = BuilderQueryCommandStorPro(strSQLite, parameters);
                command.Transaction = Transaction;
                result = command.ExecuteNonQuery();
                // Reading this before Commit means an exception here still rolls the whole
                // statement back; a null Value gives "" and so "-1".
                RecordId = Convert.ToString(parameters[0].Value);
                Transaction.Commit();
                if (result == 0)
                {
                    strResult = "操作成功记录数为0，请检查意外的错误。 SQLite语句：" + strSQLite;
                }
                else
                {
                    strResult = "";
                }
                if (string.IsNullOrEmpty(RecordId))
                {
                    RecordId = "-1";
                }
            }
            catch (Exception ex)
            {
                Transaction.Rollback();
                strResult = "SQLite语句：" + strSQLite + " 错误信息：" + ex.Message;
            }
            finally
            {
                Connection.Close();
            }
            return strResult;
        }


        /// <summary>
        /// 关闭连接数据库
        /// </summary>
        public void CloseConn()
        {
            // Closes the connection left open by ConnectionOpen, the NoClose methods or
            // ReSelectdat.
            Connection.Close();
        }
	}
}
