/*
 * Reads metadata from enum members through reflection. GetFieldList turns each public field of a
 * type into a Field holding its name, raw constant value and any DisplayName and Description
 * attribute text. The two Enum extensions rebuild that list on every call, find the entry whose
 * name equals the value's ToString(), and return one of those texts.
 */
using IxtaZo.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace IxtaZo.Extention
{
    /// <summary>
    /// 枚举扩展
    /// </summary>
    public static class ExOthers
    {
        /// <summary>
        /// 读取枚举的描述
        /// </summary>
        public static string GetEnumDesc(this Enum e)
        {
            // A value that names no single member, such as a combined flags value ("A, B") or an
            // undefined number, finds nothing and yields null.
            Field field = GetFieldList(e.GetType()).Find(o => o.Name == e.ToString());
            return field == null ? null : field.Description;
        }

        /// <summary>
        /// 读取枚举的显示名称
        /// </summary>
        public static string GetEnumDisplayName(this Enum e)
        {
            Field field = GetFieldList(e.GetType()).Find(o => o.Name == e.ToString());
            return field == null ? null : field.DisplayName;
        }

        /// <summary>
        /// 结合反射获取枚举的列表
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<Field> GetFieldList(this Type type)
        {
            List<Field> fieldList = new List<Field>();
            FieldInfo[] fields = type.GetFields();

            foreach (FieldInfo item in fields)
            {
                // GetFields returns public fields only. For an enum this includes the instance
                // field value__, which is a special name and is skipped here, leaving the named
                // members.
                if (!item.IsSpecialName)
                {
                    object[] atrObjs = item.GetCustomAttributes(false);
                    // Each remaining field must be a constant, as enum members are, because
                    // GetRawConstantValue needs a literal value.
                    Field field = new Field(item.Name, item.GetRawConstantValue());
                    for (int i = 0; i < atrObjs.Length; i++)
                    {
                        object atrObj = atrObjs[i];
                        // If both attributes are present, both are recorded. A missing attribute
                        // leaves that property unset.
                        if (atrObj is DisplayNameAttribute)
                        {
                            field.DisplayName = ((DisplayNameAttribute)atrObj).DisplayName;
                        }

                        if (atrObj is DescriptionAttribute)
                        {
                            field.Description = ((DescriptionAttribute)atrObj).Description;
                        }
                    }
                    fieldList.Add(field);
                }
            }
            return fieldList;
        }
    }
}
