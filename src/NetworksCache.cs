using System.Collections.Generic;

using Intel.Mobile.WiMAXCU.SDKInterop;
using Intel.Mobile.WiMAXCU.Common;

namespace Intel.Mobile.WiMAXCU.ServicePublisher
{
   /// <summary>
   /// Holds the networks last reported to the UI plus which of them is connected. All state is
   /// static and shared by every caller. Only the give-up timer's start, stop and tick lock against
   /// one another; the caches themselves are not locked.
   /// </summary>
   internal static class NetworksCache
   {
      /// <summary>
      /// Replaces the cache with just the connected network, or empties it and forgets the
      /// connected network when null is passed. The returned list is the shared _cache instance
      /// itself, so a later refresh changes what callers hold.
      /// </summary>
      public static List<WiMAXNetwork> RefreshConnected(WiMAXNetwork newWmxNetwork)
      {
         Clear();
         if (newWmxNetwork != null)
         {
            // An invalid address at connect time starts the one-shot give-up timer, and a later
            // check that sees a valid address stops it.
            if (!MiscUtilities.IsValidIPAddress(newWmxNetwork.Connection.IPv4Address))
            {
               //If this condition fails, then we need to start the timer to compensate for ALIDN2-49272
               StartIPAddressGiveUpTimer();
            }
            _connectedWmxNetwork = newWmxNetwork;
            // The same object becomes both _connectedWmxNetwork and the cache's only entry, so
            // edits made through either are seen by both.
            _cache.Add(newWmxNetwork);
         }
         else
         {
            _connectedWmxNetwork = null;
         }
         return _cache;
      }



      public static void Clear()
      {
         if (_cache != null)
         {
            _cache.Clear();
         }
      }



      /// <summary>
      /// Forgets the connected network first, so CheckForPropertyChangesToAvailableNetworks no
      /// longer skips any entry. Entries are added by reference to the shared list, which is
      /// returned.
      /// </summary>
      public static List<WiMAXNetwork> RefreshAvailable(List<WiMAXNetwork> newWmxNetworkList)
      {
         _connectedWmxNetwork = null;
         Clear();
         if (newWmxNetworkList != null)
         {
            foreach (WiMAXNetwork nextWmxNetwork in newWmxNetworkList)
            {
               _cache.Add(nextWmxNetwork);
            }
         }
         return _cache;
      }



      /// <summary>
      /// Matches cached and new networks by NSPId and updates the first cached entry whose signal,
      /// profile or name differs, then returns true at once. Any other changed networks are left
      /// for a later call, and networks found only in the new list are ignored. For example, with
      /// cached A and B, new A' unchanged and B' with a new RSSI, A breaks on to B, B is updated
      /// and true is returned. The argument must not be null, since foreach reads it.
      /// </summary>
      public static bool CheckForPropertyChangesToAvailableNetworks(List<WiMAXNetwork> newWmxNetworkList)
      {
         foreach (WiMAXNetwork cachedWmxNetwork in _cache)
         {
            foreach (WiMAXNetwork newWmxNetwork in newWmxNetworkList)
            {
               if (cachedWmxNetwork.NSPId == newWmxNetwork.NSPId)
               {
                  // The connected network is skipped here because
                  // CheckForPropertyChangesToConnectedNetwork tracks its changes.
                  if (_connectedWmxNetwork != null && newWmxNetwork.NSPId == _connectedWmxNetwork.NSPId)
                  {
                     continue;
                  }
                  else if (cachedWmxNetwork.SignalBars != newWmxNetwork.SignalBars ||
                           cachedWmxNetwork.RSSI != newWmxNetwork.RSSI ||
                           cachedWmxNetwork.CINR != newWmxNetwork.CINR ||
                           cachedWmxNetwork.Profile.IsPreferredProfile != newWmxNetwork.Profile.IsPreferredProfile ||
                           cachedWmxNetwork.Profile.TheProfile.profileId != newWmxNetwork.Profile.TheProfile.profileId ||
                           cachedWmxNetwork.NSPName != newWmxNetwork.NSPName)
                  {
                     // LinkQuality is copied but not compared, so a change in it alone does not
                     // count.
                     cachedWmxNetwork.LinkQuality = newWmxNetwork.LinkQuality;
                     cachedWmxNetwork.SignalBars = newWmxNetwork.SignalBars;
                     cachedWmxNetwork.RSSI = newWmxNetwork.RSSI;
                     cachedWmxNetwork.CINR = newWmxNetwork.CINR;
                     cachedWmxNetwork.Profile = newWmxNetwork.Profile;
                     cachedWmxNetwork.NSPName = newWmxNetwork.NSPName;
                     return true;
                  }
                  else
                  {
                     break;
                  }
               }
            }
         }
         return false;
      }



      /// <summary>
      /// Checks the IP address first and returns true as soon as it changes, which leaves the
      /// link-status query for the next call. Expects AdaptersCache to hold an adapter and a
      /// connected network to be set, as both are dereferenced.
      /// </summary>
      public static bool CheckForPropertyChangesToConnectedNetwork(WIMAX_API_DEVICE_ID deviceId)
      {
         //First check to see if the ip address has changed
         string ipAddress = AdapterInfo.GetIPv4Address(AdaptersCache.GetAdapter().MACAddress);
         // A valid address ends the wait that began in RefreshConnected.
         if (MiscUtilities.IsValidIPAddress(ipAddress))
         {
            StopIPAddressGiveUpTimer();
         }

         if (_connectedWmxNetwork.Connection.IPv4Address != ipAddress)
         {
            _connectedWmxNetwork.Connection.IPv4Address = ipAddress;
            return true;
         }





         //Now check to see if the link state has changed
         WIMAX_API_LINK_STATUS_INFO_EX linkStatusEx = new WIMAX_API_LINK_STATUS_INFO_EX();
         // If the SDK call fails, the link values stay as they were and false is returned.
         if (wmxSDK_Functions.GetLinkStatusEx(ref deviceId, ref linkStatusEx) == WIMAX_API_RET.WIMAX_API_RET_SUCCESS)
         {
            SIGNAL_BARS newSignalBars = WiMAXSP.MapLinkQualityToSignalBars(linkStatusEx.linkQuality);
            if (_connectedWmxNetwork.SignalBars != newSignalBars ||
                _connectedWmxNetwork.RSSI != linkStatusEx.RSSI ||
                _connectedWmxNetwork.CINR != linkStatusEx.CINR)
            {
               _connectedWmxNetwork.LinkQuality = linkStatusEx.linkQuality;
               _connectedWmxNetwork.SignalBars = newSignalBars;
               _connectedWmxNetwork.RSSI = linkStatusEx.RSSI;
               _connectedWmxNetwork.CINR = linkStatusEx.CINR;
               return true;
            }
         }
         return false;
      }



      /// <summary>
      /// Applies only when newWmxNetwork has the connected network's NSPId; any other network, or
      /// null, returns false. The compared fields plus LinkQuality are copied onto the existing
      /// connected object, so references held through _cache see the update.
      /// </summary>
      public static bool CheckForPropertyChangesToConnectedNetwork(WiMAXNetwork newWmxNetwork)
      {
         if (newWmxNetwork != null)
         {
            if (_connectedWmxNetwork != null && _connectedWmxNetwork.NSPId == newWmxNetwork.NSPId)
            {
               if (MiscUtilities.IsValidIPAddress(newWmxNetwork.Connection.IPv4Address))
               {
                  StopIPAddressGiveUpTimer();
               }
               if (_connectedWmxNetwork.SignalBars != newWmxNetwork.SignalBars ||
                   _connectedWmxNetwork.RSSI != newWmxNetwork.RSSI ||
                   _connectedWmxNetwork.CINR != newWmxNetwork.CINR ||
                   _connectedWmxNetwork.Profile.IsPreferredProfile != newWmxNetwork.Profile.IsPreferredProfile ||
                   _connectedWmxNetwork.Profile.TheProfile.profileId != newWmxNetwork.Profile.TheProfile.profileId ||
                   _connectedWmxNetwork.NSPName != newWmxNetwork.NSPName ||
                   _connectedWmxNetwork.Connection.IPv4Address != newWmxNetwork.Connection.IPv4Address ||
                   _connectedWmxNetwork.Connection.SecurityEnabled != newWmxNetwork.Connection.SecurityEnabled ||
                   _connectedWmxNetwork.Connection.ServiceFlowsEncrypted != newWmxNetwork.Connection.ServiceFlowsEncrypted ||
                   _connectedWmxNetwork.Connection.RealmMismatchDetected != newWmxNetwork.Connection.RealmMismatchDetected ||
                   _connectedWmxNetwork.Connection.ActualRealm != newWmxNetwork.Connection.ActualRealm ||
                   _connectedWmxNetwork.CustomerSupportURL != newWmxNetwork.CustomerSupportURL)
               {
                  _connectedWmxNetwork.LinkQuality = newWmxNetwork.LinkQuality;
                  _connectedWmxNetwork.SignalBars = newWmxNetwork.SignalBars;
                  _connectedWmxNetwork.RSSI = newWmxNetwork.RSSI;
                  _connectedWmxNetwork.CINR = newWmxNetwork.CINR;
                  _connectedWmxNetwork.Profile = newWmxNetwork.Profile;
                  _connectedWmxNetwork.NSPName = newWmxNetwork.NSPName;
                  _connectedWmxNetwork.Connection.IPv4Address = newWmxNetwork.Connection.IPv4Address;
                  _connectedWmxNetwork.Connection.SecurityEnabled = newWmxNetwork.Connection.SecurityEnabled;
                  _connectedWmxNetwork.Connection.ServiceFlowsEncrypted = newWmxNetwork.Connection.ServiceFlowsEncrypted;
                  _connectedWmxNetwork.Connection.RealmMismatchDetected = newWmxNetwork.Connection.RealmMismatchDetected;
                  _connectedWmxNetwork.Connection.ActualRealm = newWmxNetwork.Connection.ActualRealm;
                  _connectedWmxNetwork.CustomerSupportURL = newWmxNetwork.CustomerSupportURL;
                  return true;
               }
            }
         }
         return false;
      }



      #region IP Address GiveUp Timer
      /// <summary>
      /// Arms the one-shot timer, created on first use and reused afterwards, to fire once after
      /// the configured due time. While _timerRunning is set, further calls do nothing, so repeated
      /// invalid addresses do not push the deadline back.
      /// </summary>
      private static void StartIPAddressGiveUpTimer()
      {
         lock (_timerLock)
         {
            if (_timerRunning == false)
            {
               if (_ipAddressGiveUpTimer == null)
               {
                  _ipAddressGiveUpTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnIPAddressGiveUpTimerTick));
               }
               _ipAddressGiveUpTimer.Change(TimerSettings.NetworksCache_IpAddressGiveUpTimer_DueTime, System.Threading.Timeout.Infinite);
               _timerRunning = true;
            }
         }
      }



      /// <summary>
      /// Works before the timer exists, and it disarms the timer and clears the flag under the
      /// lock.
      /// </summary>
      public static void StopIPAddressGiveUpTimer()
      {
         lock (_timerLock)
         {
            if (_ipAddressGiveUpTimer != null)
            {
               _ipAddressGiveUpTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }
            _timerRunning = false;
         }
      }



      /// <summary>
      /// Runs on a thread-pool thread. The event fires only if the timer was not stopped meanwhile and
      /// a network is still connected when the timer expires. It is raised outside the lock.
      /// </summary>
      private static void OnIPAddressGiveUpTimerTick(object data)
      {
         lock (_timerLock)
         {
            // A callback already queued when Stop ran finds the flag cleared and does nothing.
            if (_timerRunning == false)
            {
               return;
            }
            // Runs while holding _timerLock; the lock is re-entrant for the same thread, so the
            // nested lock in StopIPAddressGiveUpTimer does not block.
            StopIPAddressGiveUpTimer();
         }
         if (_connectedWmxNetwork != null)
         {
            Eventing.GenerateSPEvent("WiMAXSP.OnIPAddressCouldNotBeAcquired", WiMAXSP.Singleton, new object[0]);
         }
      }
      #endregion IP Address GiveUp Timer



      #region Member Variables
      /// <summary>
      /// Both refresh methods hand back this shared list; it is cleared and refilled but never
      /// replaced.
      /// </summary>
      static List<WiMAXNetwork> _cache = new List<WiMAXNetwork>();
      static WiMAXNetwork _connectedWmxNetwork = null;
      static System.Threading.Timer _ipAddressGiveUpTimer = null;
      /// <summary>
      /// Set from StartIPAddressGiveUpTimer until a stop or a tick, and read or written only under
      /// _timerLock.
      /// </summary>
      static bool _timerRunning = false;
      static readonly object _timerLock = new object();
      #endregion Member Variables
   }
}
