/*
 * A plain holder for one network adapter, filled by the constructor: a description, a MAC address
 * and an array of IP addresses.
 */
namespace IxtaZo.Management
{
    public class NetworkItem
    {
        public NetworkItem(string description, string macAddress, string[] ipList)
        {
            Description = description;
            MACAddress = macAddress;
            IPList = ipList;
        }

        public string Description { get; set; }

        public string MACAddress { get; set; }

        public string[] IPList { get; set; }
    }
}
