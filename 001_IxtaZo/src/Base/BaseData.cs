/*
 * Character-set constants: the ten digits with a leading decimal point, and the lowercase and
 * uppercase ASCII letters.
 */
using System.Windows.Forms;

namespace IxtaZo.Base
{
    public class BaseData
    {
        public const string Number = ".0123456789";
        public const string LetterLower = "abcdefghijklmnopqrstuvwxyz";
        public const string LetterUpper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    }
}
