/*
 * Adapter details held by AdaptersCache; the tests expect an update with equal values to report no
 * change, and a changed SoftwareRadioOn to report one.
 */
namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   public class WiMAXAdapter
   {
      public string AsicName { get; set; }
      public string AsicVersion { get; set; }
      public string HWName { get; set; }
      public string HWVersion { get; set; }
      public string RFName { get; set; }
      public string RFVersion { get; set; }
      public string SWName { get; set; }
      public string SWVersion { get; set; }
      /// <summary>
      /// Hex pairs joined by hyphens, "AA-BB-CC-DD-EE-FF".
      /// </summary>
      public string MACAddress { get; set; }
      public string VendorName { get; set; }
      public bool HardwareRadioOn { get; set; }
      public bool SoftwareRadioOn { get; set; }
   }
}
