/*
 * Sequential layout for marshalling; WiMAXProfile holds one as TheProfile.
 */
using System.Runtime.InteropServices;

namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   [StructLayout(LayoutKind.Sequential)]
   public struct WIMAX_API_PROFILE_INFO
   {
      public uint profileId;
   }
}
