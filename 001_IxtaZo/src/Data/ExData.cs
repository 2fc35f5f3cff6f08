/*
 * Extension helpers for data access: Compile evaluates an expression tree by wrapping it in a
 * parameterless lambda, and ToList turns each row of a data reader into a new object whose public
 * properties match the column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;

namespace IxtaZo.Data
{
    /// <summary>
    /// 数据扩展
    /// </summary>
    public static class ExData
    {
        /// <summary>
        /// 计算表达式的值
        /// </summary>
        public static object Compile(this Expression exp)
        {
            // Only an expression with no unbound parameters can be wrapped this way, and the
            // lambda is compiled again on every call.
            return Expression.Lambda(exp).Compile().DynamicInvoke();
        }

        /// <summary>
        /// 每行生成一个T，按列名填充同名属性；读完后关闭reader
        /// </summary>
        public static List<T> ToList<T>(this IDataReader reader)
        {
            List<T> list = new List<T>();
            // The using disposes the reader after the last row, or when a conversion throws, so
            // the caller cannot read from it afterwards.
            using (reader)
            {
                while (reader.Read())
                {
                    T item = Activator.CreateInstance<T>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo info = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        // A column with no writable property of the same name, matched regardless
                        // of case, or a DBNull value leaves the property at its default.
                        if (info == null || !info.CanWrite || reader.IsDBNull(i))
                            continue;
                        Type type = Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType;
                        // A nullable property takes its underlying type; an enum is built from the
                        // raw value, so 2 gives the member whose value is 2, and anything else
                        // goes through Convert.ChangeType, which throws when it cannot convert.
                        info.SetValue(item, type.IsEnum ? Enum.ToObject(type, reader.GetValue(i)) : Convert.ChangeType(reader.GetValue(i), type), null);
                    }
                    list.Add(item);
                }
            }
            return list;
        }
    }
}
