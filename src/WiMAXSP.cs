using System;

using Intel.Mobile.WiMAXCU.SDKInterop;

namespace Intel.Mobile.WiMAXCU.ServicePublisher
{
   /// <summary>
   /// The service publisher's events; Eventing.GenerateSPEvent raises them on Singleton.
   /// </summary>
   public class WiMAXSP
   {
      public static readonly WiMAXSP Singleton = new WiMAXSP();



      public event Action OnIPAddressIsValid;
      public event Action OnIPAddressIsInvalid;
      public event Action OnIPAddressCouldNotBeAcquired;



      private WiMAXSP()
      {
      }



      /// <summary>
      /// 0 % gives no bars, then each started 20 % one bar more: 1-20 one bar ... 81-100 five bars.
      /// </summary>
      public static SIGNAL_BARS MapLinkQualityToSignalBars(uint linkQuality)
      {
         if (linkQuality == 0)
         {
            return SIGNAL_BARS.SIGNAL_BARS_NONE;
         }
         return (SIGNAL_BARS)Math.Min(5, (linkQuality - 1) / 20 + 1);
      }
   }
}
