/*
 * Holds one IP lookup result as plain text fields. The Province value is not stored; it is worked
 * out from Area each time it is read.
 */
using System.Text.RegularExpressions;

namespace IxtaZo.Data
{
    public class IPLocation
    {
        public IPLocation()
        {
        }

        public string Area
        {
            get { return area; }
            set { area = value; }
        }
        public string City
        {
            get { return city; }
            set { city = value; }
        }
        public string Detail
        {
            get { return detail; }
            set { detail = value; }
        }
        public string IP
        {
            get { return ip; }
            set { ip = value; }
        }
        public string Province
        {
            get
            {
                // The first match wins. ".*省" takes Area up to its last 省; if there is none, one
                // of the listed region names is tried. No match returns "", and a null Area makes
                // Match throw.
                Regex r = new Regex(".*省|广西|内蒙古|宁夏|新疆|西藏");
                return r.Match(Area).Value;
            }
        }
        private string area;
        private string city;
        private string detail;
        private string ip;

    }
}
