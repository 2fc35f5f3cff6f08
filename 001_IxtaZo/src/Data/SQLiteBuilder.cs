namespace IxtaZo.Data
{
    /// <summary>
    /// SQLite writes LIMIT and OFFSET after the ORDER BY where the others write TOP and
    /// ROW_NUMBER.
    /// </summary>
    public class SQLiteBuilder<T> : SqlBuilder<T>, IBuilder<T>
    {
        private string sqlLimit;

        public SQLiteBuilder(Db provider) : base(provider) { }

        /// <summary>
        /// pageIndex is 1-based: page 3 of size 10 gives rows 21–30.
        /// </summary>
        public IBuilder<T> GetRange(int pageIndex, int pageSize)
        {
            sqlLimit = string.Format(" LIMIT {0} OFFSET {1}", pageSize, (pageIndex - 1) * pageSize);
            return this;
        }

        public new IBuilder<T> Top(int n)
        {
            sqlLimit = string.Format(" LIMIT {0}", n);
            return this;
        }

        public new string Sql
        {
            get { return Type == SqlType.Select ? base.Sql + sqlLimit : base.Sql; }
        }
    }
}
