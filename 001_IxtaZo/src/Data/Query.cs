/*
 * Builds SQL for entity type T through a builder chosen for the provider, and runs that SQL
 * through the Db provider. The constructor picks the builder from the provider name and starts it
 * as a select. Fluent methods such as Where, OrderBy or Top replace the builder with the one each
 * call returns, then return this query. A terminal call such as ToList, Count or ExecuteScalar
 * reads the builder's Sql and DbParameters and passes them, with the attached transaction, to the
 * provider. Insert, Update and Delete set the builder's statement type before building, then run
 * at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;

namespace IxtaZo.Data
{
    /// <summary>
    /// 查询类
    /// </summary>
    public class Query<T>
    {
        /// <summary>
        /// Passed to every provider call. It stays null until AttachDbTrans or the DbTrans setter
        /// assigns one.
        /// </summary>
        DbTransaction dbTrans;
        Db provider;
        IBuilder<T> sqlBuilder;
        /// <summary>
        /// IxtaZo.Data.Query&lt;T&gt;构造函数
        /// </summary>
        /// <param name="provider">IxtaZo.Data.Db Db提供程序</param>
        public Query(Db provider)
        {
            this.Provider = provider;

            // The names are matched as exact, case-sensitive strings. "System.Data.SqlClient" gets
            // the SqlClient builder and "System.Data.SQLite" the SQLite builder. Any other name,
            // null included, falls to the OleDb builder.
            switch (provider.ProviderName)
            {
                case "System.Data.SqlClient":

                    SqlBuilder = new SqlClientBuilder<T>(provider);
                    break;
                case "System.Data.SQLite":
                    SqlBuilder = new SQLiteBuilder<T>(provider);
                    break;
                default:
                    SqlBuilder = new OleDbBuilder<T>(provider);
                    break;
            }

            // A new query builds a select until a write method or Count changes the type.
            SqlBuilder.Type = SqlType.Select;
        }

        /// <summary>
        /// 附加一个数据库事务
        /// </summary>
        /// <param name="trans">数据库事务对象</param>
        public void AttachDbTrans(DbTransaction trans)
        {
            this.DbTrans = trans;
        }

        /// <summary>
        /// 获得集合的记录个数
        /// </summary>
        public int Count()
        {
            // The type is saved and restored around the count. So after Where(...).Count(), a
            // ToList() on the same query still selects. A null scalar converts to 0.
            SqlType oldType = SqlBuilder.Type;
            SqlBuilder.Type = SqlType.Count;
            object result = Provider.ExecuteScalar(this.DbTrans, CommandType.Text, SqlBuilder.Sql, this.SqlBuilder.DbParameters.ToArray());
            SqlBuilder.Type = oldType;
            return Convert.ToInt32(result);
        }

        /// <summary>
        /// 删除当前实例集合中的数据
        /// </summary>
        /// <param name="predicate">条件谓词，Lambda表达式</param>
        /// <returns>受影响的行数</returns>
        public int Delete(Expression<Func<T, bool>> predicate)
        {
            // Unlike Count, this doesn't restore the previous type, so the builder is still set to
            // Delete after the call.
            this.SqlBuilder.Type = SqlType.Delete;
            this.SqlBuilder = SqlBuilder.BuildWhere(predicate);
            return this.ExecuteNonQuery();
        }

        public Query<T> Distinct<K>(Expression<Func<T, K>> dis)
        {
            // Each builder call returns the builder to keep. Assigning it back lets the next
            // chained call work on that result.
            this.SqlBuilder = SqlBuilder.Distinct(dis);
            return this;
        }

        int ExecuteNonQuery()
        {
            // Each execution copies the builder's parameter list into a new array, in the order
            // the builder holds it.
            return Provider.ExecuteNonQuery(this.DbTrans, CommandType.Text, SqlBuilder.Sql, this.SqlBuilder.DbParameters.ToArray());
        }

        public object ExecuteScalar()
        {
            return Provider.ExecuteScalar(this.DbTrans, CommandType.Text, SqlBuilder.Sql, this.SqlBuilder.DbParameters.ToArray());
        }

        public Query<T> GetRange(int pageIndex, int pageSize)
        {
            // pageIndex and pageSize go to the builder unchanged; the builder decides how they map
            // to rows.
            SqlBuilder = SqlBuilder.GetRange(pageIndex, pageSize);
            return this;
        }

        public bool Insert(T item)
        {
            // The type is set before BuildInsert runs, so the statement is built as an insert. The
            // result is true when at least one row was affected.
            SqlBuilder.Type = SqlType.Insert;
            SqlBuilder = SqlBuilder.BuildInsert(item);
            return this.ExecuteNonQuery() > 0;
        }

        public bool Insert(Expression<Func<T, object>> pars)
        {
            SqlBuilder.Type = SqlType.Insert;
            SqlBuilder = SqlBuilder.BuildInsert(pars);
            return this.ExecuteNonQuery() > 0;
        }

        public Query<T> Max<K>(Expression<Func<T, K>> field)
        {
            SqlBuilder = SqlBuilder.Max(field);
            return this;
        }

        public Query<T> OrderBy<K>(Expression<Func<T, K>> sort)
        {
            SqlBuilder = SqlBuilder.OrderBy(sort);
            return this;
        }

        public Query<T> OrderByDescending<K>(Expression<Func<T, K>> sort)
        {
            SqlBuilder = SqlBuilder.OrderByDescending(sort);
            return this;
        }

        public Query<T> Select(Expression<Func<T, object>> selector)
        {
            SqlBuilder = SqlBuilder.Select(selector);
            return this;
        }

        public Query<T> Sum<K>(Expression<Func<T, K>> field)
        {
            SqlBuilder = SqlBuilder.Sum(field);
            return this;
        }

        public IDataReader ToDataReader()
        {
            // The reader goes to the caller, who must close it; the query keeps no reference to
            // it.
            return Provider.ExecuteReader(this.DbTrans, CommandType.Text, SqlBuilder.Sql, this.SqlBuilder.DbParameters.ToArray());
        }

        public DataSet ToDataSet()
        {
            return Provider.ExecuteDataSet(this.DbTrans, CommandType.Text, SqlBuilder.Sql, this.SqlBuilder.DbParameters.ToArray());
        }

        public List<T> ToList()
        {
            // Rows are mapped to T by the ToList<T> extension on the reader.
            return Provider.ExecuteReader(this.DbTrans, CommandType.Text, SqlBuilder.Sql, this.SqlBuilder.DbParameters.ToArray()).ToList<T>();
        }

        public Query<T> Top(int n)
        {
            SqlBuilder = SqlBuilder.Top(n);
            return this;
        }

        /// <summary>
        /// Builds the SET list from pars first, then the WHERE clause, so the parameters come in
        /// the order of the statement, as a provider that binds by position needs.
        /// </summary>
        public int Update(Expression<Func<T, bool>> predicate, Expression<Func<T, object>> pars)
        {
            this.SqlBuilder.Type = SqlType.Update;
            SqlBuilder = SqlBuilder.BuildUpdate(pars);
            SqlBuilder = SqlBuilder.BuildWhere(predicate);
            return this.ExecuteNonQuery();
        }

        public int Update(Expression<Func<T, bool>> predicate, T item)
        {
            // Same order as the other overload: the SET values from item come first, then the
            // WHERE parameters.
            SqlBuilder.Type = SqlType.Update;
            SqlBuilder = SqlBuilder.BuildUpdate(item);
            SqlBuilder = SqlBuilder.BuildWhere(predicate);
            return this.ExecuteNonQuery();
        }

        public Query<T> Where(Expression<Func<T, bool>> predicate)
        {
            SqlBuilder = SqlBuilder.BuildWhere(predicate);
            return this;
        }

        /// <summary>
        /// 获取或设置数据库事务对象
        /// </summary>
        public DbTransaction DbTrans
        {
            get { return dbTrans; }
            set { dbTrans = value; }
        }

        /// <summary>
        /// 获取或设置数据库连接信息
        /// </summary>
        public Db Provider
        {
            get { return provider; }
            set { provider = value; }
        }

        /// <summary>
        /// 获取或设置Linq翻译器
        /// </summary>
        public IBuilder<T> SqlBuilder
        {
            get { return sqlBuilder; }
            set { sqlBuilder = value; }
        }
    }
}
