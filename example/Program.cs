using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using Intel.Mobile.WiMAXCU.Common;
using Intel.Mobile.WiMAXCU.SDKInterop;
using Intel.Mobile.WiMAXCU.ServicePublisher;

namespace Example
{
   /// <summary>
   /// Stands in for the rest of the service publisher, the library's caller, and runs each job once.
   /// </summary>
   public static class Program
   {
      // The WiMAX SDK stand-in's way of setting the link status that the radio would report.
      [DllImport("wmxSDK")]
      static extern void SetLinkStatusEx(ref WIMAX_API_LINK_STATUS_INFO_EX linkStatus);



      public static int Main(string[] args)
      {
         // Accepts the MAC alone or the MAC plus three link values; any other count prints usage
         // and returns 1.
         if (args.Length != 1 && args.Length != 4)
         {
            Console.Error.WriteLine("usage: dotnet run --project example -- <MAC as AA-BB-CC-DD-EE-FF> [linkQuality RSSI CINR]");
            return 1;
         }
         string mac = args[0];
         // Subscribing before the lookup lets its valid or invalid event be printed; the tests
         // count one such event per lookup.
         WiMAXSP.Singleton.OnIPAddressIsValid += () => Console.WriteLine("event: OnIPAddressIsValid");
         WiMAXSP.Singleton.OnIPAddressIsInvalid += () => Console.WriteLine("event: OnIPAddressIsInvalid");
         WiMAXSP.Singleton.OnIPAddressCouldNotBeAcquired += () => Console.WriteLine("event: OnIPAddressCouldNotBeAcquired");

         string ipAddress = AdapterInfo.GetIPv4Address(mac);
         Console.WriteLine("IPv4 address of {0}: \"{1}\"", mac, ipAddress);

         WiMAXAdapter adapter = new WiMAXAdapter { MACAddress = mac };
         // The tests expect true for a new adapter and false for a repeat with equal values, so
         // this should print True, then False.
         Console.WriteLine("adapter changed: {0}, then {1}", AdaptersCache.UpdateAdapter(adapter), AdaptersCache.UpdateAdapter(adapter));

         WiMAXNetwork home = new WiMAXNetwork { NSPId = 1, NSPName = "Home NSP" };
         WiMAXNetwork roaming = new WiMAXNetwork { NSPId = 2, NSPName = "Roaming NSP" };
         Console.WriteLine("networks available: {0}", NetworksCache.RefreshAvailable(new List<WiMAXNetwork> { home, roaming }).Count);
         // The merge copies the new bars and RSSI into the cached roaming object, so the next line
         // reads them from roaming, not from roamingReport.
         WiMAXNetwork roamingReport = new WiMAXNetwork { NSPId = 2, NSPName = "Roaming NSP", SignalBars = SIGNAL_BARS.SIGNAL_BARS_TWO, RSSI = 40 };
         bool changed = NetworksCache.CheckForPropertyChangesToAvailableNetworks(new List<WiMAXNetwork> { roamingReport });
         Console.WriteLine("available networks changed: {0}; {1} now has {2}, RSSI {3}", changed, roaming.NSPName, roaming.SignalBars, roaming.RSSI);

         // The due time is shortened before RefreshConnected, as the tests do, so it is in place
         // when a network with no address becomes connected.
         bool giveUp = !MiscUtilities.IsValidIPAddress(ipAddress);
         if (giveUp)
         {
            TimerSettings.NetworksCache_IpAddressGiveUpTimer_DueTime = 1000;
         }
         Console.WriteLine("connected networks: {0}, {1} with no address yet", NetworksCache.RefreshConnected(home).Count, home.NSPName);

         WIMAX_API_LINK_STATUS_INFO_EX linkStatus = new WIMAX_API_LINK_STATUS_INFO_EX();
         // Default 75 % maps to four bars, (75-1)/20+1 = 4. Parse throws on text that is not a
         // number or is out of range, such as an RSSI over 255.
         linkStatus.linkQuality = args.Length == 4 ? uint.Parse(args[1]) : 75;
         linkStatus.RSSI = args.Length == 4 ? byte.Parse(args[2]) : (byte)0x30;
         linkStatus.CINR = args.Length == 4 ? byte.Parse(args[3]) : (byte)0x20;
         SetLinkStatusEx(ref linkStatus);
         WIMAX_API_DEVICE_ID deviceId = new WIMAX_API_DEVICE_ID();
         // Per the tests, the first poll fills in the address and a later one the link values; the
         // loop stops once a poll reports no change.
         while (NetworksCache.CheckForPropertyChangesToConnectedNetwork(deviceId))
         {
            Console.WriteLine("connected network polled, changed: address \"{0}\", {1}, RSSI {2}, CINR {3}", home.Connection.IPv4Address, home.SignalBars, home.RSSI, home.CINR);
         }

         WiMAXNetwork homeReport = new WiMAXNetwork { NSPId = 1, NSPName = "Home NSP (renamed)" };
         homeReport.Connection.IPv4Address = home.Connection.IPv4Address;
         Console.WriteLine("connected network report merged, changed: {0}; now {1}", NetworksCache.CheckForPropertyChangesToConnectedNetwork(homeReport), home.NSPName);

         if (giveUp)
         {
            Console.WriteLine("waiting for the give-up timer");
            // Twice the due time gives a still-running timer room to fire before Main returns.
            Thread.Sleep(2 * TimerSettings.NetworksCache_IpAddressGiveUpTimer_DueTime);
         }
         return 0;
      }
   }
}
