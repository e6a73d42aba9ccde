/*
 * Connection state of one network; IPv4Address is null until an address is known.
 */
namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   public class WiMAXConnection
   {
      public string IPv4Address { get; set; }
      public bool SecurityEnabled { get; set; }
      public bool ServiceFlowsEncrypted { get; set; }
      public bool RealmMismatchDetected { get; set; }
      public string ActualRealm { get; set; }
   }
}
