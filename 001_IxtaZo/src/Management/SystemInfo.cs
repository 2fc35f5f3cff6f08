/*
 * Reports facts about the local machine: IPv4 addresses from a DNS lookup of the host name, and
 * memory and network adapter details read through WMI classes with System.Management. Each method
 * queries fresh on every call and keeps no state.
 */
using System.Net.Sockets;
using IxtaZo.Base;
using System;
using System.Collections.Generic;
using System.Management;
using System.Net;

namespace IxtaZo.Management
{
    public class SystemInfo
    {
        
        /// <summary>
        /// Obtains the list of the ipv4 based IP Addresses present on the server
        /// </summary>
        /// <returns></returns>
        public static List<IPAddress> GetIPV4List()
        {
            List<IPAddress> resultIPList = new List<IPAddress>();
            IPAddress[] ipList = Dns.GetHostEntry( Dns.GetHostName() ).AddressList;
            foreach ( IPAddress ip in ipList )
            {
                // Only InterNetwork entries (IPv4) are kept; IPv6 addresses from the same lookup
                // are dropped.
                if ( ip.AddressFamily == AddressFamily.InterNetwork )
                {
                    resultIPList.Add( ip );
                }
            }
            return resultIPList;
        }

        /// <summary>
        /// 返回本机的内存信息
        /// </summary>
        /// <returns></returns>
        public static MemoryItem Memory()
        {
            // Every module's capacity is added up; the model is the last module's.
            string speed = null;
            double capacity = 0;
            using ( ManagementClass memoryList = new ManagementClass( "Win32_PhysicalMemory" ) )
            {
                using ( ManagementObjectCollection memoryCol = memoryList.GetInstances() )
                {
                    foreach ( ManagementObject memory in memoryCol )
                    {
                        speed = string.Empty;
                        // Type codes other than the two listed leave the type text empty, so the
                        // result starts with a space. For example, code 0x15 with speed 800 gives
                        // "DDR-2 800", while an unlisted code gives " 800".
                        switch ( ( UInt16 )memory[ "MemoryType" ] )
                        {
                            case 0x14: speed = "DDR"; break;
                            case 0x15: speed = "DDR-2"; break;
                        }
                        speed = speed + " " + memory[ "Speed" ].ToString(); //频率

                        // Capacity is in bytes. Dividing by 1024 * 1024 gives megabytes, which are
                        // then scaled by 0.965, so one 4294967296-byte module adds 4096 * 0.965 =
                        // 3952.64.
                        capacity += double.Parse( memory[ "Capacity" ].ToString() ) * 0.965 / ( 1024 * 1024 );
                    }
                }
            }
            // speed stays null only when no module is enumerated. In that case the method returns
            // null instead of an item with zero capacity.
            return speed == null ? null : new MemoryItem( speed, capacity );
        }

        /// <summary>
        /// 获取本计算机网卡的详细信息
        /// </summary>
        /// <returns></returns>
        public static List<NetworkItem> Network()
        {
            List<NetworkItem> networks = new List<NetworkItem>();

            using ( ManagementClass networkList = new ManagementClass( "Win32_NetworkAdapterConfiguration" ) )
            {
                using ( ManagementObjectCollection networkCol = networkList.GetInstances() )
                {
                    foreach ( ManagementObject network in networkCol )
                    {
                        if ( network[ "IPEnabled" ].ToString() == "True" )  //判断是否支持TcpIp协议如果不判断 返回异常
                        {
                            // The adapter's IPAddress property is passed on as the string array
                            // WMI returns.
                            networks.Add( new NetworkItem( network[ "Description" ].ToString(), network[ "MACAddress" ].ToString(), ( string[] )network[ "IPAddress" ] ) );
                        }
                    }
                    // Returns an empty list when no adapter is IP-enabled.
                    return networks;
                }
            }
        }
    }
}
