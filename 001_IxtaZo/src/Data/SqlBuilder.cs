/*
 * Builds parameterised SQL text for the entity type T by collecting clause fragments in fields as
 * the builder methods are called, then assembling them in the Sql property according to Type.
 * Lambdas are walked as expression trees. Member names become bracketed column names, and values
 * become DbParameter objects added to DbParameters, whose names match the placeholders in the
 * text. Fragments are only combined when Sql is read, so the builder calls can be chained in any
 * order, and Type decides which fragments are used. SqlClientBuilder supplies the IBuilder<T>
 * interface, a ROW_NUMBER paging template and public access to Top and Sql.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Data.Common;
using System.Reflection;

namespace IxtaZo.Data
{
    /// <summary>
    /// Every builder method ends by casting this to IBuilder&lt;T&gt;, which this class does not
    /// implement itself, so the methods only work on a subclass that does, such as
    /// SqlClientBuilder.
    /// </summary>
    public class SqlBuilder<T>
    {
        /// <summary>
        /// Counter appended to column names so that WHERE and IN parameter names stay unique within
        /// one builder, e.g. Age0, then Age1; it only ever grows.
        /// </summary>
        protected int i;
        protected Db provider;
        /// <summary>
        /// Column list for SELECT; it starts as * and is replaced, not extended, by Select,
        /// Distinct, Max and Sum, so the last of these calls wins.
        /// </summary>
        protected string sqlField;
        /// <summary>
        /// Comma-terminated list of bracketed columns, e.g. "[Name],[Age],"; the Sql property drops
        /// the final comma.
        /// </summary>
        protected string sqlInsert;
        protected string sqlOrderBy;
        /// <summary>
        /// Paging template holding $SELECT, $_SELECT, $OrderBy and $_OrderBy markers, which Sql
        /// fills in; when it is empty, a plain SELECT is produced.
        /// </summary>
        protected string sqlPage;
        protected string sqlTop;
        protected string sqlUpdate;
        /// <summary>
        /// Either null or a string starting with " WHERE "; the leading space lets it follow the
        /// table name directly.
        /// </summary>
        protected string sqlWhere;
        protected DbTable table;

        /// <summary>
        /// Parameters in the order they were added; the Sql text refers to them by name, so this
        /// list must be passed along with that text.
        /// </summary>
        private List<DbParameter> parameters;
        private SqlType sqlType;

        public List<DbParameter> DbParameters
        {
            get { return this.parameters; }
            set { this.parameters = value; }
        }

        protected string Sql
        {
            get
            {
                string str = string.Empty;
                switch (this.Type)
                {
                    case SqlType.Insert:
                        // Strips the trailing comma left by each appended column; the field itself
                        // is kept, so Sql can be read again.
                        string columns = this.sqlInsert.Substring(0, this.sqlInsert.Length - 1);
                        // VALUES is derived from the column list: brackets are removed, every
                        // comma gets the parameter prefix after it, and one prefix goes in front.
                        // So "[Name],[Age]" becomes prefix+Name,prefix+Age, matching the parameter
                        // names BuildInsert added.
                        return string.Format("INSERT INTO [{0}] ({1}) VALUES ({2}{3})", this.table.Name, columns, this.provider.ParameterFormat, columns.Replace("[", "").Replace("]", "").Replace(",", "," + provider.ParameterFormat));
                    case SqlType.Delete:
                        return string.Format("DELETE FROM [{0}]{1}", this.table.Name, this.sqlWhere);
                    case SqlType.Select:
                        // sqlTop either ends in a space or is null and formats as empty, so "TOP n
                        // " sits directly before the field list.
                        str = string.Format("SELECT {0}{1} FROM [{2}]{3}", this.sqlTop, this.sqlField, this.table.Name, this.sqlWhere);
                        if (string.IsNullOrEmpty(this.sqlPage))
                        {
                            // A null sqlOrderBy concatenates as empty, so ordering is optional
                            // without paging.
                            return (str + " " + this.sqlOrderBy);
                        }
                        // $_SELECT receives the query without its SELECT keyword, so the template
                        // can put its own columns first. $_OrderBy receives the reversed ordering:
                        // if the clause contains ASC, every ASC becomes DESC; otherwise every DESC
                        // becomes ASC. OrderBy or OrderByDescending must have run before paged Sql
                        // is read, because Contains is called on sqlOrderBy.
                        return this.sqlPage.Replace("$_SELECT", str.Replace("SELECT ", "")).Replace("$SELECT", str).Replace("$_OrderBy", this.sqlOrderBy.Contains("ASC") ? this.sqlOrderBy.Replace("ASC", "DESC") : this.sqlOrderBy.Replace("DESC", "ASC")).Replace("$OrderBy", this.sqlOrderBy);
                    case SqlType.Update:
                        // The trailing comma of sqlUpdate is dropped. sqlWhere may be null, and
                        // then no WHERE is emitted.
                        return string.Format("UPDATE [{0}]  SET {1} {2}", this.table.Name, this.sqlUpdate.Substring(0, this.sqlUpdate.Length - 1), this.sqlWhere);
                    case SqlType.Count:
                        return string.Format("SELECT COUNT(*) FROM [{0}]{1}", this.table.Name, this.sqlWhere);
                }
                return str;
            }
        }

        public SqlType Type
        {
            get { return this.sqlType; }
            set { this.sqlType = value; }
        }

        public SqlBuilder(Db provider)
        {
            this.sqlField = "*";
            this.provider = provider;
            this.DbParameters = new List<DbParameter>();
            Type type = typeof(T);
            // The table name is the Name of the first DbTable attribute declared on T itself, with
            // inherited attributes not consulted; without one, T's class name is used.
            object[] customAttributes = type.GetCustomAttributes(typeof(DbTable), false);
            string name = (customAttributes.Count() > 0) ? ((DbTable)customAttributes[0]).Name : type.Name;
            this.table = new DbTable(name);
        }

        /// <summary>
        /// Builds "[field] IN (...)" with one parameter per element, each named after the field
        /// plus the running counter. For field Id, list {3, 5} and i at 0, it yields [Id] IN
        /// (pId0,pId1), with p the provider's prefix, and leaves i at 2. An empty list returns an
        /// empty string and adds no parameters.
        /// </summary>
        private string BuildIn<V>(List<V> list, string field)
        {
            string sql = string.Empty;
            if (list.Count == 0) return sql;
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("[{0}] IN (", field);
            for (int j = 0; j < list.Count; j++)
            {
                builder.AppendFormat("{0}{1},", this.provider.ParameterFormat, field + this.i);
                this.DbParameters.Add(this.provider.NewParameter(field + this.i, list[j]));
                this.i++;
            }
            // Every element leaves a trailing comma, so the final ",)" is collapsed to ")".
            return builder.Append(")").ToString().Replace(",)", ")");
        }

        /// <summary>
        /// The property's value as a parameter: a nullable property converts to its underlying
        /// type, and null goes as null.
        /// </summary>
        private static object ParameterValue(PropertyInfo info, T item)
        {
            object value = info.GetValue(item, null);
            return value == null ? null : Convert.ChangeType(value, Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType);
        }

        /// <summary>
        /// Expects an object initialiser such as x =&gt; new T { Name = n }. Each binding adds a
        /// column to sqlInsert and a parameter named after the member, holding what Compile returns
        /// for the assigned expression.
        /// </summary>
        public IBuilder<T> BuildInsert(Expression<Func<T, object>> pars)
        {
            ReadOnlyCollection<MemberBinding> bindings = ((MemberInitExpression)pars.Body).Bindings;
            foreach (MemberBinding binding in bindings)
            {
                this.sqlInsert += string.Format("[{0}],", binding.Member.Name);
                object value = ((MemberAssignment)binding).Expression.Compile();
                this.DbParameters.Add(this.provider.NewParameter(binding.Member.Name, value));
            }
            return (IBuilder<T>)this;
        }

        /// <summary>
        /// Takes the public writable properties declared on T itself, since the DeclaringType check
        /// excludes inherited ones, and skips any marked PrimaryKey or ExtentionProperty. Parameter
        /// names are the bare property names, without the counter.
        /// </summary>
        public IBuilder<T> BuildInsert(T item)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo info in properties)
            {
                object[] primaryKeys;
                object[] extentionProperties;
                if (info.CanWrite && info.DeclaringType == typeof(T))
                {
                    primaryKeys = info.GetCustomAttributes(typeof(PrimaryKey), false);
                    extentionProperties = info.GetCustomAttributes(typeof(ExtentionProperty), false);
                    if (primaryKeys.Length <= 0 && extentionProperties.Length <= 0)
                    {
                        this.sqlInsert += string.Format("[{0}],", info.Name);
                        this.DbParameters.Add(this.provider.NewParameter(info.Name, ParameterValue(info, item)));
                    }
                }
            }
            return (IBuilder<T>)this;
        }

        /// <summary>
        /// Uses the same initialiser form as BuildInsert. Each binding appends
        /// [Member]=prefix+Member and a comma to sqlUpdate. Without a BuildWhere call, the
        /// statement has no WHERE.
        /// </summary>
        public IBuilder<T> BuildUpdate(Expression<Func<T, object>> pars)
        {
            ReadOnlyCollection<MemberBinding> bindings = ((MemberInitExpression)pars.Body).Bindings;
            foreach (MemberBinding binding in bindings)
            {
                this.sqlUpdate += string.Format("[{0}]={1}{2},", binding.Member.Name, this.provider.ParameterFormat, binding.Member.Name);
                object value = ((MemberAssignment) binding).Expression.Compile();
                this.DbParameters.Add(this.provider.NewParameter(binding.Member.Name, value));
            }
            return (IBuilder<T>)this;
        }

        /// <summary>
        /// Property selection matches BuildInsert(T). Primary key properties are left out of SET,
        /// so rows are chosen only through BuildWhere.
        /// </summary>
        public IBuilder<T> BuildUpdate(T item)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo info in properties)
            {
                object[] primaryKeys;
                object[] extentionProperties;
                if (info.CanWrite && info.DeclaringType == typeof(T))
                {
                    primaryKeys = info.GetCustomAttributes(typeof(PrimaryKey), false);
                    extentionProperties = info.GetCustomAttributes(typeof(ExtentionProperty), false);
                    if (primaryKeys.Length <= 0 && extentionProperties.Length <= 0)
                    {
                        this.sqlUpdate += string.Format("[{0}]={1}{2},", info.Name, this.provider.ParameterFormat, info.Name);
                        this.DbParameters.Add(this.provider.NewParameter(info.Name, ParameterValue(info, item)));
                    }
                }
            }
            return (IBuilder<T>)this;
        }

        /// <summary>
        /// Each call ANDs its condition onto earlier ones. A predicate the private overload cannot
        /// translate yields " WHERE ", which is reset to null so that no empty clause is emitted. A
        /// null predicate leaves the clause as it was.
        /// </summary>
        public IBuilder<T> BuildWhere(Expression<Func<T, bool>> predicate)
        {
            if (predicate != null)
            {
                if (string.IsNullOrEmpty(this.sqlWhere))
                    this.sqlWhere = string.Format(" WHERE {0}", this.BuildWhere(predicate.Body));
                else
                    this.sqlWhere = this.sqlWhere + " AND " + this.BuildWhere(predicate.Body);
                if (this.sqlWhere == " WHERE ")
                {
                    this.sqlWhere = null;
                }
            }
            return (IBuilder<T>)this;
        }

        /// <summary>
        /// Recursively translates a predicate body into SQL text, adding parameters as it goes.
        /// Node types not listed below yield an empty string.
        /// </summary>
        private string BuildWhere(Expression exp)
        {
            string field;
            string op = string.Empty;
            string buildSql = string.Empty;
            BinaryExpression binary = null;
            MethodCallExpression call = null;
            MemberExpression member;
            switch (exp.NodeType)
            {
                case ExpressionType.AndAlso:
                    binary = (BinaryExpression)exp;
                    // AND needs no parentheses because SQL binds AND tighter than OR, just as &&
                    // binds tighter than || in C#.
                    buildSql = this.BuildWhere(binary.Left) + " AND " + this.BuildWhere(binary.Right);
                    break;

                case ExpressionType.Call:
                    call = (MethodCallExpression)exp;
                    // Two Contains forms are handled. In x.Name.Contains(s), the object is a
                    // string member and the call becomes LIKE. In list.Contains(x.Id), the object
                    // is a List member and the call becomes an IN list on the argument's column.
                    if (call.Method.Name == "Contains")
                    {
                        member = (MemberExpression)call.Object;
                        field = member.Member.Name;
                        if (member.Type.Name == "String")
                        {
                            // The value is wrapped in % so that it matches anywhere in the column;
                            // "ab" becomes %ab%.
                            this.DbParameters.Add(this.provider.NewParameter(field + this.i, string.Format("%{0}%", call.Arguments[0].Compile())));
                            buildSql = string.Format("[{0}] LIKE @{1}", field, field + this.i);
                            this.i++;
                        }
                        else if (member.Type.Name == "List`1")
                        {
                            // The list is the call's object, so the column comes from the argument
                            // instead.
                            field = ((MemberExpression)call.Arguments[0]).Member.Name;
                            // Only List<int> is treated as integers; every other List is cast to
                            // List<string>.
                            if (member.Type == typeof(List<int>))
                            {
                                List<int> list = (List<int>)member.Compile();
                                buildSql = BuildIn<int>(list, field);
                            }
                            else
                            {
                                List<string> list = (List<string>)member.Compile();
                                buildSql = BuildIn<string>(list, field);
                            }
                        }
                    }
                    break;

                case ExpressionType.Equal:
                    binary = (BinaryExpression)exp;
                    op = "=";
                    break;

                case ExpressionType.GreaterThan:
                    binary = (BinaryExpression)exp;
                    op = ">";
                    break;

                case ExpressionType.GreaterThanOrEqual:
                    binary = (BinaryExpression)exp;
                    op = ">=";
                    break;

                case ExpressionType.LessThan:
                    binary = (BinaryExpression)exp;
                    op = "<";
                    break;

                case ExpressionType.LessThanOrEqual:
                    binary = (BinaryExpression)exp;
                    op = "<=";
                    break;

                case ExpressionType.NotEqual:
                    binary = (BinaryExpression)exp;
                    op = "<>";
                    break;

                case ExpressionType.OrElse:
                    binary = (BinaryExpression)exp;
                    // OR is parenthesised so that an enclosing AND keeps the C# grouping: (a || b)
                    // && c becomes (a OR b) AND c.
                    buildSql = "(" + this.BuildWhere(binary.Left) + " OR " + this.BuildWhere(binary.Right) + ")";
                    break;
            }
            // Comparisons are translated only when the left side is a member access. x.Age >= 18
            // gives [Age] >= prefix+Age plus the counter, while 18 <= x.Age produces nothing.
            if (!string.IsNullOrEmpty(op) && binary.Left is MemberExpression)
            {
                object par = binary.Right.Compile();
                field = ((MemberExpression)binary.Left).Member.Name;
                // SQL's = and <> never match NULL, so a comparison with null becomes IS [NOT] NULL.
                if (par == null && (op == "=" || op == "<>"))
                    return string.Format("[{0}] IS {1}NULL", field, op == "=" ? "" : "NOT ");
                this.DbParameters.Add(this.provider.NewParameter(field + this.i, par));
                buildSql = string.Format("[{0}] {1} {2}{3}", field, op, this.provider.ParameterFormat, field + this.i);
                this.i++;
            }
            return buildSql;
        }

        public IBuilder<T> Distinct<K>(Expression<Func<T, K>> dis)
        {
            // The selector body must be a plain member access, or the cast fails. Distinct, Max
            // and Sum each replace the whole column list.
            this.sqlField = string.Format("DISTINCT([{0}])", ((MemberExpression)dis.Body).Member.Name);
            return (IBuilder<T>)this;
        }

        public IBuilder<T> Max<K>(Expression<Func<T, K>> field)
        {
            this.sqlField = string.Format("MAX([{0}])", ((MemberExpression)field.Body).Member.Name);
            return (IBuilder<T>)this;
        }

        public IBuilder<T> OrderBy<K>(Expression<Func<T, K>> sort)
        {
            // The first call opens ORDER BY and later calls add further keys, so x.A followed by
            // x.B gives ORDER BY [A] ASC, [B] ASC.
            if (string.IsNullOrEmpty(this.sqlOrderBy))
                this.sqlOrderBy = string.Format("ORDER BY [{0}] ASC", ((MemberExpression)sort.Body).Member.Name);
            else
                this.sqlOrderBy = this.sqlOrderBy + string.Format(", [{0}] ASC", ((MemberExpression)sort.Body).Member.Name);
            return (IBuilder<T>)this;
        }

        public IBuilder<T> OrderByDescending<K>(Expression<Func<T, K>> sort)
        {
            if (string.IsNullOrEmpty(this.sqlOrderBy))
                this.sqlOrderBy = string.Format("ORDER BY [{0}] DESC", ((MemberExpression)sort.Body).Member.Name);
            else
                this.sqlOrderBy = this.sqlOrderBy + string.Format(" , [{0}] DESC", ((MemberExpression)sort.Body).Member.Name);
            return (IBuilder<T>)this;
        }

        public IBuilder<T> Select(Expression<Func<T, object>> selector)
        {
            // Expects an anonymous-type projection such as x => new { x.Id, x.Name }, which gives
            // [Id],[Name]; a comma follows every member except the last.
            ReadOnlyCollection<MemberInfo> members = ((NewExpression) selector.Body).Members;
            StringBuilder builder = new StringBuilder();
            foreach (MemberInfo info in members)
            {
                builder.AppendFormat("[{0}]{1}", info.Name, info.Equals(members.Last()) ? "" : ",");
            }
            this.sqlField = builder.ToString();
            return (IBuilder<T>)this;   
        }

        public IBuilder<T> Sum<K>(Expression<Func<T, K>> field)
        {
            this.sqlField = string.Format("SUM([{0}])", ((MemberExpression)field.Body).Member.Name);
            return (IBuilder<T>)this;
        }

        protected IBuilder<T> Top(int n)
        {
            // The trailing space separates TOP n from the column list in the SELECT format.
            this.sqlTop = string.Format("TOP {0} ", n);
            return (IBuilder<T>)this;
        }
    }

    /// <summary>
    /// Implements IBuilder&lt;T&gt;, which the base class's return casts depend on, and makes Top
    /// and Sql public.
    /// </summary>
    public class SqlClientBuilder<T> : SqlBuilder<T>, IBuilder<T>
    {
        public SqlClientBuilder(Db provider)
            : base(provider)
        {
        }

        public IBuilder<T> GetRange(int pageIndex, int pageSize)
        {
            // Rows are numbered over the current ordering, and a page keeps the rowNum values
            // strictly between the two bounds. Page 2 of size 10 gives rowNum>10 AND rowNum<21,
            // which is rows 11 to 20. pageIndex starts at 1, and page 1 gives rowNum>0 AND
            // rowNum<11.
            this.sqlPage = string.Format("SELECT * FROM (SELECT ROW_NUMBER() OVER ($OrderBy) AS rowNum, $_SELECT) AS v WHERE rowNum>{0} AND rowNum<{1}", (pageIndex - 1) * pageSize, pageSize * pageIndex + 1);
            return this;
        }

        /// <summary>
        /// Top is protected on the base class; new makes it public here without changing what it
        /// does.
        /// </summary>
        public new IBuilder<T> Top(int n)
        {
            return base.Top(n);
        }

        public string Sql
        {
            get { return base.Sql; }
        }
    }
}
