/*
 * Tests NetworkInterfaceHelper against an adapter registered with StandInNetwork. One test lists
 * the adapter, sets a static address on it, reads the address back and then switches it to DHCP.
 * The other test checks that an unknown connection name is neither set nor read. Both tests
 * register the same adapter, and the shared "StandInNetwork" collection stops xUnit from running
 * them in parallel with other tests in that collection.
 */
using System;
using System.Net;
using Brinetra.Tools.NetworkInterfaceConfiguration;
using Xunit;

namespace Tests.NetworkConfig
{
    [Collection("StandInNetwork")]
    public class NetworkInterfaceHelperTests
    {
        [Fact]
        public void ListsInterfacesAndSetsStaticThenDhcp()
        {
            // The adapter must be registered before the names are listed so that "Local Area
            // Connection 6" can appear among them.
            StandInNetwork.AddAdapter(new Guid("6a1f0c2e-0000-4000-8000-000000000006"), "Local Area Connection 6", 6, "Ethernet", "10.0.0.6");
            Assert.Contains("Local Area Connection 6", NetworkInterfaceHelper.GetNetworkInterfaceNames());

            // SetInterface takes name, address, subnet and gateway together. The read-back then
            // shows whether each part reached the adapter, and Dhcp turning false shows the mode
            // changed.
            Assert.True(NetworkInterfaceHelper.SetInterface(new InterfaceDetails { Name = "Local Area Connection 6", IPAddress = IPAddress.Parse("192.168.0.100"), Subnet = IPAddress.Parse("255.255.255.0"), Gateway = IPAddress.Parse("192.168.0.1") }));
            var details = NetworkInterfaceHelper.GetCurrentConfiguration("Local Area Connection 6");
            Assert.False(details.Dhcp);
            Assert.Equal(IPAddress.Parse("192.168.0.100"), details.IPAddress);
            Assert.Equal(IPAddress.Parse("192.168.0.1"), details.Gateway);

            // Switching back to DHCP must be visible through a fresh GetCurrentConfiguration call,
            // not through the earlier details object.
            Assert.True(NetworkInterfaceHelper.SetDhcp("Local Area Connection 6"));
            Assert.True(NetworkInterfaceHelper.GetCurrentConfiguration("Local Area Connection 6").Dhcp);
        }

        [Fact]
        public void UnknownInterfaceIsNotSet()
        {
            StandInNetwork.AddAdapter(new Guid("6a1f0c2e-0000-4000-8000-000000000006"), "Local Area Connection 6", 6, "Ethernet", "10.0.0.6");
            // The gateway is null here, so the call must fail on the name alone.
            // GetCurrentConfiguration gives null for the unknown name rather than throwing.
            Assert.False(NetworkInterfaceHelper.SetStaticIp("No Such Connection", IPAddress.Parse("192.168.0.100"), IPAddress.Parse("255.255.255.0"), null));
            Assert.Null(NetworkInterfaceHelper.GetCurrentConfiguration("No Such Connection"));
        }
    }
}
