/*
 * Members run 0..5, so MapLinkQualityToSignalBars casts a bar count straight to them.
 */
namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   public enum SIGNAL_BARS
   {
      SIGNAL_BARS_NONE,
      SIGNAL_BARS_ONE,
      SIGNAL_BARS_TWO,
      SIGNAL_BARS_THREE,
      SIGNAL_BARS_FOUR,
      SIGNAL_BARS_FIVE
   }
}
