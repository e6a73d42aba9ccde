/*
 * One NSP; the caches match reports to it by NSPId. Profile and Connection start non-null, so
 * Connection.IPv4Address can be set right after construction.
 */
namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   public class WiMAXNetwork
   {
      public uint NSPId { get; set; }
      public string NSPName { get; set; }
      public string CustomerSupportURL { get; set; }
      public SIGNAL_BARS SignalBars { get; set; }
      public double RSSI { get; set; }
      public uint CINR { get; set; }
      public uint LinkQuality { get; set; }
      public WiMAXProfile Profile { get; set; } = new WiMAXProfile();
      public WiMAXConnection Connection { get; set; } = new WiMAXConnection();
   }
}
