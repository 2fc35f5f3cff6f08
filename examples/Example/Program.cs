/*
 * Calls several IxtaZo helpers once each and prints their results: integer conversion, a date
 * helper, decimal validation, an AES round trip, an MD5 hash, a circular list and reading a
 * province from an area string.
 */
using System;
using IxtaZo;
using IxtaZo.Base;
using IxtaZo.Data;
using IxtaZo.Extention;
using IxtaZo.Generic;

namespace Example
{
    /// <summary>
    /// A few of IxtaZo's features, called as a caller would.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Console.WriteLine("Util.ToInt(\"42\") = " + Util.ToInt("42"));
            Console.WriteLine("Last day of February 2024 = " + DateTimeCom.GetLastDay(2, 2024));
            // Prints True, because "12.50" is digits, a point and digits, which the unsigned
            // pattern accepts.
            Console.WriteLine("\"12.50\" is a decimal: " + ValidationUtil.isValidDecimal("12.50", false));

            string secret = "个人财务".ToAES("my key");
            Console.WriteLine("AES: " + secret + " -> " + secret.FromAES("my key"));
            Console.WriteLine("MD5 of \"abc\" = " + "abc".ToMD5());

            CircleList<string> ring = new CircleList<string>();
            foreach (string name in new[] { "one", "two", "three" })
                ring.AddLast(name);
            Console.WriteLine("After the last comes " + ring.Last.Next.Value);

            Console.WriteLine("Province of 广东省深圳市 = " + new IPLocation { Area = "广东省深圳市" }.Province);
        }
    }
}
