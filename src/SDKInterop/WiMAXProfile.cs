/*
 * Profile of a network, wrapping the SDK's profile info struct.
 */
namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   public class WiMAXProfile
   {
      public bool IsPreferredProfile { get; set; }
      public WIMAX_API_PROFILE_INFO TheProfile { get; set; }
   }
}
