/*
 * A fluent SQL-building contract over entity type T. Each clause method returns the builder so
 * calls chain, and expression trees name the fields, values, predicates and sort keys. The
 * finished statement is read from Sql, with its parameters in DbParameters and its statement kind
 * in Type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Data.Common;

namespace IxtaZo.Data
{
    public interface IBuilder<T>
    {
         IBuilder<T> BuildInsert(T item);

		 IBuilder<T> BuildInsert(Expression<Func<T, object>> pars); 
 
		 IBuilder<T> BuildUpdate(T item); 
 
		 IBuilder<T> BuildUpdate(Expression<Func<T, object>> pars);

		 IBuilder<T> BuildWhere(Expression<Func<T, bool>> predicate); 

		 IBuilder<T> Distinct<K>(Expression<Func<T, K>> dis); 
 
		 IBuilder<T> GetRange(int pageIndex, int pageSize);

		 IBuilder<T> Max<K>(Expression<Func<T, K>> field);

		 IBuilder<T> OrderBy<K>(Expression<Func<T, K>> sort); 
 
		 IBuilder<T> OrderByDescending<K>(Expression<Func<T, K>> sort); 

		 IBuilder<T> Select(Expression<Func<T, object>> selector); 
 
		 IBuilder<T> Sum<K>(Expression<Func<T, K>> field); 
 
		 IBuilder<T> Top(int n); 
  
	     List<DbParameter> DbParameters { get; set; }
 
	     string Sql { get; } 

		SqlType Type { get; set; } 
    }

    /// <summary>
    /// Insert is 0, so an unassigned SqlType value means Insert. All values fit in a byte.
    /// </summary>
    public enum SqlType : byte 
	{ 
		Delete = 1,
		Insert = 0, 
		Select = 2, 
		Update = 3, 
		Count = 4
	}
}
