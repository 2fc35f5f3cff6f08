/*
 * Adapts SqlBuilder for OLE DB with TOP-based paging and row limits. These methods hide the base
 * ones with new, so they run when called through OleDbBuilder or IBuilder (the interface is
 * re-declared) but not through a SqlBuilder reference.
 */
using System.Linq.Expressions;
using System.Data.Common;
using IxtaZo.Extention;


namespace IxtaZo.Data
{
    public class OleDbBuilder<T> : SqlBuilder<T>, IBuilder<T>
    {
        public OleDbBuilder(Db provider) : base(provider) { }

        public new IBuilder<T> GetRange(int pageIndex, int pageSize)
        {
            // The inner query takes TOP pageSize*pageIndex rows and the outer takes TOP pageSize
            // of those. With pageIndex 3 and pageSize 10 that is TOP 30, then TOP 10, so pageIndex
            // 0 gives TOP 0.
            sqlPage =
                  string.Format(
                      "SELECT * FROM (SELECT TOP {0} * FROM (SELECT TOP {1} $_SELECT $OrderBy) as v $_OrderBy) as vv $OrderBy"
                      , pageSize, pageSize * pageIndex);

            return this;
        }

        public new IBuilder<T> Top(int n)
        {
            // The trailing space separates the count from whatever text follows it.
            sqlTop = string.Format("TOP {0} ", n);
            return this;
        }

        public new string Sql
        {
            get { return base.Sql; }
        }
    }
}
