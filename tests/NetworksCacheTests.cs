using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using Intel.Mobile.WiMAXCU.Common;
using Intel.Mobile.WiMAXCU.SDKInterop;
using Xunit;

// The caches and the give-up timer are static and shared, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Intel.Mobile.WiMAXCU.ServicePublisher.Tests
{
   public class NetworksCacheTests
   {
      // The WiMAX SDK stand-in's way of setting the link status that the radio would report.
      [DllImport("wmxSDK")]
      static extern void SetLinkStatusEx(ref WIMAX_API_LINK_STATUS_INFO_EX linkStatus);
      /// <summary>
      /// Binds the same entry point as SetLinkStatusEx but takes a pointer, so IntPtr.Zero can be
      /// passed to clear the link.
      /// </summary>
      [DllImport("wmxSDK", EntryPoint = "SetLinkStatusEx")]
      static extern void ClearLinkStatusEx(IntPtr none);



      /// <summary>
      /// A null ipAddress stands for a connected network that has no address yet.
      /// </summary>
      private static WiMAXNetwork Network(uint nspId, string nspName, string ipAddress)
      {
         WiMAXNetwork network = new WiMAXNetwork { NSPId = nspId, NSPName = nspName };
         network.Connection.IPv4Address = ipAddress;
         return network;
      }



      [Fact]
      public void RefreshConnectedCachesOnlyTheConnectedNetwork()
      {
         NetworksCache.RefreshAvailable(new List<WiMAXNetwork> { Network(1, "A", null), Network(2, "B", null) });
         WiMAXNetwork connected = Network(2, "B", "192.0.2.2");
         List<WiMAXNetwork> cache = NetworksCache.RefreshConnected(connected);
         // Only the network passed in is cached as connected, though NSP 2 is also available.
         Assert.Equal(new[] { connected }, cache);
         // RefreshConnected returns the live list: after Clear the same reference is empty.
         NetworksCache.Clear();
         Assert.Empty(cache);
         NetworksCache.RefreshConnected(connected);
         // A null network empties the connected cache instead of adding null.
         Assert.Empty(NetworksCache.RefreshConnected(null));
      }



      [Fact]
      public void RefreshAvailableCachesTheNetworksInOrder()
      {
         WiMAXNetwork first = Network(1, "A", null);
         WiMAXNetwork second = Network(2, "B", null);
         Assert.Equal(new[] { first, second }, NetworksCache.RefreshAvailable(new List<WiMAXNetwork> { first, second }));
         // A null list gives an empty cache.
         Assert.Empty(NetworksCache.RefreshAvailable(null));
      }



      [Fact]
      public void CheckForPropertyChangesToAvailableNetworksCopiesAChange()
      {
         WiMAXNetwork cached = Network(2, "B", null);
         NetworksCache.RefreshAvailable(new List<WiMAXNetwork> { Network(1, "A", null), cached });
         WiMAXNetwork changed = Network(2, "B", null);
         changed.RSSI = 40;
         changed.LinkQuality = 60;
         List<WiMAXNetwork> report = new List<WiMAXNetwork> { Network(1, "A", null), changed };

         // RSSI and LinkQuality are copied into the cached object, so repeating the report finds
         // nothing new.
         Assert.True(NetworksCache.CheckForPropertyChangesToAvailableNetworks(report));
         Assert.Equal(40, cached.RSSI);
         Assert.Equal(60u, cached.LinkQuality);
         Assert.False(NetworksCache.CheckForPropertyChangesToAvailableNetworks(report));
      }



      [Fact]
      public void CheckForPropertyChangesToAvailableNetworksSkipsTheConnectedNetworkAndLinkQualityAlone()
      {
         NetworksCache.RefreshConnected(Network(1, "A", "192.0.2.2"));
         // NSP 1 is connected here, so its differing name in an available report counts as no
         // change.
         Assert.False(NetworksCache.CheckForPropertyChangesToAvailableNetworks(new List<WiMAXNetwork> { Network(1, "Other", null) }));

         NetworksCache.RefreshAvailable(new List<WiMAXNetwork> { Network(1, "A", null) });
         WiMAXNetwork linkQualityOnly = Network(1, "A", null);
         linkQualityOnly.LinkQuality = 60;
         // With NSP 1 in the available cache, a change in LinkQuality alone counts as none, while
         // a new name counts.
         Assert.False(NetworksCache.CheckForPropertyChangesToAvailableNetworks(new List<WiMAXNetwork> { linkQualityOnly }));
         Assert.True(NetworksCache.CheckForPropertyChangesToAvailableNetworks(new List<WiMAXNetwork> { Network(1, "Other", null) }));
      }



      [Fact]
      public void CheckForPropertyChangesToConnectedNetworkMergesANewReport()
      {
         WiMAXNetwork connected = Network(1, "A", "192.0.2.2");
         NetworksCache.RefreshConnected(connected);
         // A report with the same NSPId renames the cached object; a repeat, another NSPId or null
         // reports no change.
         Assert.True(NetworksCache.CheckForPropertyChangesToConnectedNetwork(Network(1, "Other", "192.0.2.2")));
         Assert.Equal("Other", connected.NSPName);
         Assert.False(NetworksCache.CheckForPropertyChangesToConnectedNetwork(Network(1, "Other", "192.0.2.2")));
         Assert.False(NetworksCache.CheckForPropertyChangesToConnectedNetwork(Network(2, "B", "192.0.2.2")));
         Assert.False(NetworksCache.CheckForPropertyChangesToConnectedNetwork((WiMAXNetwork)null));
      }



      [Fact]
      public void GiveUpTimerRaisesCouldNotBeAcquiredUnlessStopped()
      {
         int raised = 0;
         Action onCouldNotBeAcquired = () => raised++;
         TimerSettings.NetworksCache_IpAddressGiveUpTimer_DueTime = 100;
         WiMAXSP.Singleton.OnIPAddressCouldNotBeAcquired += onCouldNotBeAcquired;
         try
         {
            // A connected network without an address starts the timer, which raises
            // OnIPAddressCouldNotBeAcquired once.
            NetworksCache.RefreshConnected(Network(1, "A", null));
            Thread.Sleep(1000);
            Assert.Equal(1, raised);

            NetworksCache.RefreshConnected(Network(1, "A", null));
            // The address arriving in a report stops the timer.
            NetworksCache.CheckForPropertyChangesToConnectedNetwork(Network(1, "A", "192.0.2.2"));
            Thread.Sleep(1000);
            Assert.Equal(1, raised);
            // A tick already dispatched to the pool when the address arrived raises nothing either.
            typeof(NetworksCache).GetMethod("OnIPAddressGiveUpTimerTick", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
            Assert.Equal(1, raised);

            NetworksCache.RefreshConnected(Network(1, "A", null));
            // Clearing the connected network with null stops the timer as well.
            NetworksCache.RefreshConnected(null);
            Thread.Sleep(1000);
            Assert.Equal(1, raised);
         }
         finally
         {
            WiMAXSP.Singleton.OnIPAddressCouldNotBeAcquired -= onCouldNotBeAcquired;
         }
      }



      [Fact]
      public void CheckForPropertyChangesToConnectedNetworkPollsTheAddressThenTheLink()
      {
         // Caching an adapter with a real interface's MAC lets the first poll fill in one of that
         // interface's addresses.
         NetworkInterface adapter = AdapterInfoTests.AdaptersWithIPv4()[0];
         AdaptersCache.UpdateAdapter(new WiMAXAdapter { MACAddress = AdapterInfoTests.MacAddress(adapter) });
         WiMAXNetwork connected = Network(1, "A", null);
         WIMAX_API_DEVICE_ID deviceId = new WIMAX_API_DEVICE_ID();
         int raised = 0;
         Action onCouldNotBeAcquired = () => raised++;
         TimerSettings.NetworksCache_IpAddressGiveUpTimer_DueTime = 300;
         WiMAXSP.Singleton.OnIPAddressCouldNotBeAcquired += onCouldNotBeAcquired;
         try
         {
            NetworksCache.RefreshConnected(connected);
            // Finding the address also stops the timer, so nothing is raised in the one-second
            // sleep.
            Assert.True(NetworksCache.CheckForPropertyChangesToConnectedNetwork(deviceId));
            Assert.Contains(connected.Connection.IPv4Address, AdapterInfoTests.IPv4Addresses(adapter));
            Thread.Sleep(1000);
            Assert.Equal(0, raised);
         }
         finally
         {
            WiMAXSP.Singleton.OnIPAddressCouldNotBeAcquired -= onCouldNotBeAcquired;
         }

         // 45 % maps to three bars, (45-1)/20+1 = 3; RSSI and CINR arrive unchanged.
         WIMAX_API_LINK_STATUS_INFO_EX linkStatus = new WIMAX_API_LINK_STATUS_INFO_EX { linkQuality = 45, RSSI = 0x30, CINR = 0x20 };
         SetLinkStatusEx(ref linkStatus);
         // With the address known, this poll takes the link values; an unchanged status then
         // reports no change.
         Assert.True(NetworksCache.CheckForPropertyChangesToConnectedNetwork(deviceId));
         Assert.Equal(SIGNAL_BARS.SIGNAL_BARS_THREE, connected.SignalBars);
         Assert.Equal(0x30, connected.RSSI);
         Assert.Equal(0x20u, connected.CINR);
         Assert.False(NetworksCache.CheckForPropertyChangesToConnectedNetwork(deviceId));

         // With no link the SDK fails, and the link values it would zero are not reported.
         ClearLinkStatusEx(IntPtr.Zero);
         Assert.False(NetworksCache.CheckForPropertyChangesToConnectedNetwork(deviceId));
      }
   }
}
