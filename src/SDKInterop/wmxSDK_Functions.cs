using System.Runtime.InteropServices;

namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   /// <summary>
   /// The WiMAX SDK's native functions.
   /// </summary>
   public static class wmxSDK_Functions
   {
      [DllImport("wmxSDK")]
      public static extern WIMAX_API_RET GetLinkStatusEx(ref WIMAX_API_DEVICE_ID deviceId, ref WIMAX_API_LINK_STATUS_INFO_EX linkStatusEx);
   }
}
