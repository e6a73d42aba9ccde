using System.Runtime.InteropServices;

namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   [StructLayout(LayoutKind.Sequential)]
   public struct WIMAX_API_LINK_STATUS_INFO_EX
   {
      public uint structureSize;
      /// <summary>
      /// kHz.
      /// </summary>
      public uint centerFrequency;
      /// <summary>
      /// Percent.
      /// </summary>
      public uint linkQuality;
      /// <summary>
      /// 0x00..0x53 for -123..-40 dBm.
      /// </summary>
      public byte RSSI;
      /// <summary>
      /// 0x00..0x3F for -10..53 dB.
      /// </summary>
      public byte CINR;
      public byte txPWR;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
      public byte[] bsId;
   }
}
