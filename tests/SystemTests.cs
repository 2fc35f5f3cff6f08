/*
 * Checks SystemInfo, SystemPerformance and ControlWindow against what the machine reports itself:
 * memory from /proc/meminfo, adapters from NetworkInterface, and CPU and network counters by
 * range. The memory and network test needs a Linux /proc file and at least one active adapter with
 * a hardware address.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxtaZo.Base;
using IxtaZo.Management;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SystemInfo through the WMI stand-in (stubs/Management), and Mono's performance counters.
    /// </summary>
    public class SystemTests
    {
        [Fact]
        public void SystemInfoGivesThisMachinesMemoryAndInterfaces()
        {
            Assert.All(SystemInfo.GetIPV4List(), ip => Assert.Equal(AddressFamily.InterNetwork, ip.AddressFamily));
            // MemTotal is in kB, so dividing by 1024 gives MB; for example 16000000 kB is 15625
            // MB, times 0.965 is 15078.125, which Convert.ToInt32 rounds to 15078.
            double megabytes = double.Parse(Regex.Match(File.ReadAllText("/proc/meminfo"), @"MemTotal:\s*(\d+)").Groups[1].Value) / 1024;
            Assert.Equal(Convert.ToInt32(megabytes * 0.965), SystemInfo.Memory().Capacity);
            // Only adapters that are up, have a hardware address and have an address are expected
            // in Network; loopback has no hardware address, so it drops out here and is checked
            // absent below.
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.GetPhysicalAddress().GetAddressBytes().Length > 0 && n.GetIPProperties().UnicastAddresses.Count > 0).ToArray();
            Assert.NotEmpty(adapters);
            foreach (NetworkInterface adapter in adapters)
            {
                NetworkItem item = SystemInfo.Network().Single(n => n.Description == adapter.Name);
                // The MAC is two upper-case hex digits per byte joined by colons, and the IP list
                // must match in order.
                Assert.Equal(string.Join(":", adapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))), item.MACAddress);
                Assert.Equal(adapter.GetIPProperties().UnicastAddresses.Select(a => a.Address.ToString()), item.IPList);
            }
            Assert.DoesNotContain(SystemInfo.Network(), n => n.Description == "lo");
        }

        [Fact]
        public void PerformanceCountersReadMonosFigures()
        {
            float cpu = SystemPerformance.CPU;
            // CPU use can exceed 100 on several cores, so the bound scales with the processor
            // count.
            Assert.InRange(cpu, 0f, 100f * Environment.ProcessorCount);
            Assert.True(SystemPerformance.FreeMemory >= 0);
            SystemPerformance.NetWork network = new SystemPerformance.NetWork("lo");
            Assert.True(network.Total >= 0 && network.Recv >= 0 && network.Sent >= 0);
        }

        [Fact]
        public void ShowWindowAsyncRunsThroughTheUser32StandIn()
        {
            using (Form form = new Form())
            {
                // A real window handle succeeds and a zero handle fails.
                Assert.True(ControlWindow.ShowWindowAsync(form.Handle, 1));
                Assert.False(ControlWindow.ShowWindowAsync(IntPtr.Zero, 1));
            }
        }
    }
}
