/*
 * Returns the number of days in a month, with one overload taking integers and one taking strings.
 * Both return -1 for any month outside 1 to 12, and only February depends on the year.
 */
namespace IxtaZo.Base
{
    public class DateTimeCom
    {
        /// <summary>
        /// 获得某年某月的月末最后一天
        /// </summary>
        /// <param name="month">月份</param>
        /// <param name="year">年份</param>
        /// <returns>当月最后一天</returns>
        public static int GetLastDay( int month, int year )
        {
            switch ( month )
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
                case 2:
                    // A year is a leap year when it divides by 4 but not by 100, or when it
                    // divides by 400. So 2024 gives 29, 1900 gives 28 and 2000 gives 29.
                    return ( ( year % 100 != 0 ) && ( year % 4 == 0 ) || ( year % 400 == 0 ) ) ? 29 : 28;
                case 4:
                case 6:
                case 9:
                case 11:
                    return 30;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// 获得某年某月的月末最后一天
        /// </summary>
        /// <param name="month">月份</param>
        /// <param name="year">年份</param>
        /// <returns>当月最后一天</returns>
        public static int GetLastDay( string month, string year )
        {
            // Matches the exact text, so "01", " 3" or "3 " fall to the default and return -1.
            switch ( month )
            {
                case "1":
                case "3":
                case "5":
                case "7":
                case "8":
                case "10":
                case "12":
                    return 31;
                case "2":
                    // The year text is converted only when the month is February, so for other
                    // months it is never read.
                    int theYear = year.ToInt();
                    return ( ( theYear % 100 != 0 ) && ( theYear % 4 == 0 ) || ( theYear % 400 == 0 ) ) ? 29 : 28;
                case "4":
                case "6":
                case "9":
                case "11":
                    return 30;
                default:
                    return -1;
            }
        }
    }
}
