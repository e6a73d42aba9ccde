using System.Net;
using System.Net.Sockets;

namespace Intel.Mobile.WiMAXCU.Common
{
   public static class MiscUtilities
   {
      /// <summary>
      /// False for anything but a dotted IPv4 address, for 0.0.0.0 (an adapter without an address)
      /// and for 169.254.x.x (the address Windows gives itself when DHCP fails).
      /// </summary>
      public static bool IsValidIPAddress(string ipAddress)
      {
         IPAddress address;
         if (ipAddress == null ||
             ipAddress.Split('.').Length != 4 ||
             !IPAddress.TryParse(ipAddress, out address) ||
             address.AddressFamily != AddressFamily.InterNetwork)
         {
            return false;
         }
         byte[] bytes = address.GetAddressBytes();
         return !address.Equals(IPAddress.Any) && !(bytes[0] == 169 && bytes[1] == 254);
      }
   }
}
