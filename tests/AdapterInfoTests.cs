/*
 * Checks AdapterInfo.GetIPv4Address against this machine's interfaces. Each interface with a
 * 6-byte MAC and an IPv4 address must be found by its MAC, in upper- or lower-case hex, and each
 * lookup raises one OnIPAddressIsValid. A MAC that no interface has gives an empty string and one
 * OnIPAddressIsInvalid. The helpers are internal so NetworksCacheTests can pick a real adapter
 * with them. The test fails if the machine has no such interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using Xunit;

namespace Intel.Mobile.WiMAXCU.ServicePublisher.Tests
{
   public class AdapterInfoTests
   {
      /// <summary>
      /// This machine's interfaces with a 6-byte MAC address and an IPv4 address.
      /// </summary>
      internal static List<NetworkInterface> AdaptersWithIPv4()
      {
         return NetworkInterface.GetAllNetworkInterfaces()
            .Where(adapter => adapter.GetPhysicalAddress().GetAddressBytes().Length == 6 && IPv4Addresses(adapter).Any())
            .ToList();
      }



      internal static IEnumerable<string> IPv4Addresses(NetworkInterface adapter)
      {
         return adapter.GetIPProperties().UnicastAddresses
            .Where(unicast => unicast.Address.AddressFamily == AddressFamily.InterNetwork)
            .Select(unicast => unicast.Address.ToString());
      }



      internal static string MacAddress(NetworkInterface adapter)
      {
         // BitConverter.ToString gives upper-case hex pairs joined by hyphens, e.g.
         // 00-11-22-33-44-55, the form of WiMAXAdapter.MACAddress.
         return BitConverter.ToString(adapter.GetPhysicalAddress().GetAddressBytes());
      }



      [Fact]
      public void GetIPv4AddressFindsTheAdapterByItsMacAddress()
      {
         int valid = 0;
         int invalid = 0;
         Action onValid = () => valid++;
         Action onInvalid = () => invalid++;
         WiMAXSP.Singleton.OnIPAddressIsValid += onValid;
         WiMAXSP.Singleton.OnIPAddressIsInvalid += onInvalid;
         try
         {
            List<NetworkInterface> adapters = AdaptersWithIPv4();
            Assert.NotEmpty(adapters);
            foreach (NetworkInterface adapter in adapters)
            {
               Assert.Contains(AdapterInfo.GetIPv4Address(MacAddress(adapter)), IPv4Addresses(adapter));
               Assert.Contains(AdapterInfo.GetIPv4Address(MacAddress(adapter).ToLowerInvariant()), IPv4Addresses(adapter));
            }
            Assert.Equal(2 * adapters.Count, valid);
            Assert.Equal(0, invalid);

            // 00-00-5E-00-53-00 is set aside for documentation, so no adapter has it.
            Assert.Equal("", AdapterInfo.GetIPv4Address("00-00-5E-00-53-00"));
            Assert.Equal(1, invalid);
         }
         finally
         {
            // Removing the handlers in finally keeps these counters out of later tests on the
            // shared singleton.
            WiMAXSP.Singleton.OnIPAddressIsValid -= onValid;
            WiMAXSP.Singleton.OnIPAddressIsInvalid -= onInvalid;
         }
      }
   }
}
