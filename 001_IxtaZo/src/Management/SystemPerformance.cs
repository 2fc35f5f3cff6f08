/*
 * Reads Windows performance counters. Static counters give total processor time and available
 * memory, and each NetWork instance reads traffic counters for one network interface.
 */
using System;
using System.Diagnostics;
using System.Management;

namespace IxtaZo.Management
{
    /// <summary>
    /// 获取系统CPU、内存信息
    /// </summary>
    public class SystemPerformance
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by all callers. % Processor Time
        /// is a rate, so the first NextValue returns 0 and later calls give the average since the
        /// previous call.
        /// </summary>
        private readonly static PerformanceCounter cpu = new PerformanceCounter("Processor", "% Processor Time", "_Total");
        private readonly static PerformanceCounter freeMem = new PerformanceCounter("Memory", "Available MBytes");

        /// <summary>
        /// CPU占用率 百分数
        /// </summary>
        public static float CPU
        {
            get { return cpu.NextValue(); }
        }

        /// <summary>
        /// 剩余内存空间， 以MB为单位
        /// </summary>
        public static int FreeMemory
        {
            // Available MBytes is already in megabytes; the float is rounded to the nearest int.
            get { return Convert.ToInt32(freeMem.NextValue()); }
        }

        /// <summary>
        /// 网络带宽信息
        /// </summary>
        public class NetWork
        {
            private PerformanceCounter netRecv;
            private PerformanceCounter netSent;
            private PerformanceCounter netTotal;

            /// <summary>
            /// 利用性能计数器导出网络信息
            /// </summary>
            public NetWork(string NetworkDesc)
            {
                // NetworkDesc must be an instance name of the Network Interface category.
                netTotal = new PerformanceCounter("Network Interface", "Bytes Total/sec", NetworkDesc);
                netRecv = new PerformanceCounter("Network Interface", "Bytes Received/sec", NetworkDesc);
                netSent = new PerformanceCounter("Network Interface", "Bytes Sent/sec", NetworkDesc);
            }

            /// <summary>
            /// 收包带宽 KB/sec
            /// </summary>
            public float Recv
            {
                // Bytes per second divided by 1024, so 2048 bytes/sec reads as 2 KB/sec. As with
                // any rate counter, the first read returns 0.
                get { return netRecv.NextValue() / 1024; }
            }

            /// <summary>
            /// 发包带宽 KB/sec
            /// </summary>
            public float Sent
            {
                get { return netSent.NextValue() / 1024; }
            }

            /// <summary>
            /// 总带宽 KB/sec
            /// </summary>
            public float Total
            {
                get { return netTotal.NextValue() / 1024; }
            }
        }
    }
}
