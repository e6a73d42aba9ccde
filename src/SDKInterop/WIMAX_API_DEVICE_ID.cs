/*
 * Sequential layout marshals the fields in declared order; the example and tests pass a zeroed
 * instance.
 */
using System.Runtime.InteropServices;

namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   [StructLayout(LayoutKind.Sequential)]
   public struct WIMAX_API_DEVICE_ID
   {
      public uint structureSize;
      public uint sdkHandle;
      public int privilege;
      public byte deviceIndex;
      public uint apiVersion;
      public int devicePresenceStatus;
   }
}
