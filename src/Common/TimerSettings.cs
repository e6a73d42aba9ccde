namespace Intel.Mobile.WiMAXCU.Common
{
   public static class TimerSettings
   {
      /// <summary>
      /// Milliseconds; not const, so a caller can shorten it.
      /// </summary>
      public static int NetworksCache_IpAddressGiveUpTimer_DueTime = 60000;
   }
}
