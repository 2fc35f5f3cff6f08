/*
 * Extension helpers for strings: ToInt hands the text to Util.ToInt, Left cuts a string to a given
 * length and can mark the cut with three dots, and ValidationUtil checks decimal text against a
 * regular expression.
 */
using System.Text.RegularExpressions;

namespace IxtaZo.Base
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtention
    {
        /// <summary>
        /// 转换为整数，无法转换时为0
        /// </summary>
        public static int ToInt(this string s)
        {
            return Util.ToInt(s);
        }

        /// <summary>
        /// 截取左边n个字符，不添加任何内容
        /// </summary>
        public static string Left(this string s, int length)
        {
            return s.Left(length, false);
        }

        /// <summary>
        /// 截取左边n个字符；addEllipsis为true且字符串被截断时在末尾加"..."
        /// </summary>
        public static string Left(this string s, int length, bool addEllipsis)
        {
            // A null string comes back as null, and a string no longer than length comes back
            // unchanged and without dots; a negative length reaches Substring, which throws.
            if (s == null || s.Length <= length)
                return s;
            // The dots are added on top of length, so Left("abcdef", 3, true) gives "abc..." of
            // six characters.
            return s.Substring(0, length) + (addEllipsis ? "..." : string.Empty);
        }
    }

    /// <summary>
    /// 输入验证
    /// </summary>
    public class ValidationUtil
    {
        /// <summary>
        /// 是否为十进制数，如 12 或 12.50；allowSign为true时可带正负号
        /// </summary>
        public static bool isValidDecimal(string input, bool allowSign)
        {
            // Each pattern needs digits on both sides of a point, so ".5", "12." and "" fail; null
            // gives false.
            return input != null && Regex.IsMatch(input, allowSign ? @"^[+-]?[0-9]+(\.[0-9]+)?$" : @"^[0-9]+(\.[0-9]+)?$");
        }
    }
}
