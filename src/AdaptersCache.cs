/*
 * Holds the single WiMAX adapter last reported, in one static field without locking, and tells
 * callers whether a fresh snapshot differs from it.
 */
using System;

using Intel.Mobile.WiMAXCU.SDKInterop;
using Intel.Mobile.WiMAXCU.Common;

namespace Intel.Mobile.WiMAXCU.ServicePublisher
{
   internal static class AdaptersCache
   {
      /// <summary>
      /// Returns true only when the cached adapter was replaced: on the first non-null adapter, or
      /// when any of the twelve listed properties differs. A null argument or an unchanged snapshot
      /// returns false and keeps the earlier instance.
      /// </summary>
      public static bool UpdateAdapter(WiMAXAdapter newAdapter)
      {

         //This function is called to provide a means for refreshing the cache
         if (newAdapter == null)
         {
            return false;
         }
         else if (_adapter == null)
         {
            Logging.LogEvent(TraceModule.TM_ADAPTER, System.Diagnostics.TraceLevel.Info, typeof(AdaptersCache), "WiMAX Version: " + newAdapter.SWVersion);
            _adapter = newAdapter;
            return true;
         }
         else if (newAdapter.AsicName != _adapter.AsicName ||
                  newAdapter.AsicVersion != _adapter.AsicVersion ||
                  newAdapter.HWName != _adapter.HWName ||
                  newAdapter.HWVersion != _adapter.HWVersion ||
                  newAdapter.RFName != _adapter.RFName ||
                  newAdapter.RFVersion != _adapter.RFVersion ||
                  newAdapter.SWName != _adapter.SWName ||
                  newAdapter.SWVersion != _adapter.SWVersion ||
                  newAdapter.MACAddress != _adapter.MACAddress ||
                  newAdapter.VendorName != _adapter.VendorName ||
                  newAdapter.HardwareRadioOn != _adapter.HardwareRadioOn ||
                  newAdapter.SoftwareRadioOn != _adapter.SoftwareRadioOn)
         {
            _adapter = newAdapter;
            return true;
         }
         else
         {
            return false;
         }
      }



      public static WiMAXAdapter GetAdapter()
      {
         return _adapter;
      }



      /// <summary>
      /// Stays null until UpdateAdapter first receives a non-null adapter, so GetAdapter returns
      /// null before then.
      /// </summary>
      private static WiMAXAdapter _adapter;
   }
}
