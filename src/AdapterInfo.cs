/*
 * Finds the IPv4 address that the operating system has assigned to the network adapter whose
 * hardware address matches a given MAC string. GetIPv4Address fills an unmanaged buffer through
 * the iphlpapi GetAdaptersInfo call. It then walks the returned linked list of adapter records,
 * which are marshaled into the private structures at the bottom, and compares each formatted
 * hardware address with the argument. After each lookup it logs the result and raises a
 * service-publisher event saying whether the address is valid.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Permissions;

using Intel.Mobile.WiMAXCU.SDKInterop;
using Intel.Mobile.WiMAXCU.Common;


namespace Intel.Mobile.WiMAXCU.ServicePublisher
{
   public static class AdapterInfo
   {
      #region PInvoke
      /// <summary>
      /// Fills the caller's buffer with a linked list of adapter records; pBufOutLen passes the
      /// buffer size in and, on overflow, returns the size needed.
      /// </summary>
      [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
      private static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref Int64 pBufOutLen);
      #endregion PInvoke



      #region Constants
      const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128; // arb.
      const int ERROR_BUFFER_OVERFLOW = 111; // winerror.h
      const int MAX_ADAPTER_NAME_LENGTH = 256; // arb.
      const int MAX_ADAPTER_ADDRESS_LENGTH = 8; // arb.
      const int MIB_IF_TYPE_OTHER = 1;
      const int MIB_IF_TYPE_ETHERNET = 6;
      const int MIB_IF_TYPE_TOKENRING = 9;
      const int MIB_IF_TYPE_FDDI = 15;
      const int MIB_IF_TYPE_PPP = 23;
      const int MIB_IF_TYPE_LOOPBACK = 24;
      const int MIB_IF_TYPE_SLIP = 28;
      #endregion Constants



      /// <summary>
      /// Returns the first IPv4 address listed for the matching adapter. It returns an empty string
      /// when no adapter matches, when the native call fails or when an exception is caught.
      /// </summary>
      public static string GetIPv4Address(string macAddress)
      {
         string ipAddress = "";
         IntPtr pointer = IntPtr.Zero;
         try
         {
            Logging.LogEvent(TraceModule.TM_ADAPTER, System.Diagnostics.TraceLevel.Info, typeof(AdapterInfo), String.Format("Looking up the IP Address for the adapter with the MAC Address of {0}.", macAddress));
            SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            // Throws a SecurityException if a caller lacks unmanaged-code permission, and the
            // catch below turns that into an empty result.
            perm.Demand();



            // Prepare the necessary unmanaged memory
            Int64 structSize = Marshal.SizeOf(typeof(IP_ADAPTER_INFO));
            // The first attempt is sized for one record. With several adapters, the call reports
            // overflow, and the retry below uses the size it wrote back.
            pointer = Marshal.AllocHGlobal(new IntPtr(structSize));
            int result = GetAdaptersInfo(pointer, ref structSize);
            if (result == ERROR_BUFFER_OVERFLOW)
            {
               // Only one retry is made, so any result other than success after it goes to the
               // error log below.
               pointer = Marshal.ReAllocHGlobal(pointer, new IntPtr(structSize));
               result = GetAdaptersInfo(pointer, ref structSize);
            }



            if (result == 0) // NO_ERROR
            {
               IntPtr currentPointer = pointer;
               do
               {
                  // Copies the native record into a managed struct; Next still points into the
                  // same unmanaged buffer, which stays valid until the finally block frees it.
                  IP_ADAPTER_INFO adapter = (IP_ADAPTER_INFO)Marshal.PtrToStructure(currentPointer, typeof(IP_ADAPTER_INFO));
                  System.Text.StringBuilder adapterAddress = new System.Text.StringBuilder();
                  // Formats the address as uppercase hex pairs joined by hyphens, so six bytes 00
                  // 1A 2B 3C 4D 5E give "00-1A-2B-3C-4D-5E". Records with fewer than six bytes
                  // leave the string empty.
                  if (adapter.AddressLength >= 6)
                  {
                     for (int i = 0; i < adapter.AddressLength - 1; i++)
                     {
                        adapterAddress.AppendFormat("{0:X2}-", adapter.Address[i]);
                     }
                     adapterAddress.AppendFormat("{0:X2}", adapter.Address[adapter.AddressLength - 1]);
                  }

                  // The comparison ignores case, so lowercase hex in macAddress still matches.
                  if (string.Compare(macAddress, adapterAddress.ToString(), true) == 0)
                  {
                     // We have found the adapter matching the Adapter-ID
                     ipAddress = adapter.IpAddressList.IpAddress.Address;
                     break;
                  }



                  currentPointer = adapter.Next;
               } while (currentPointer != IntPtr.Zero);
            }
            else
            {
               Logging.LogEvent(TraceModule.TM_ALL, System.Diagnostics.TraceLevel.Error, typeof(AdapterInfo), "CU_ERROR: Unable to lookup the IP Address because GetAdaptersInfo returned " + result + ".");
            }
         }
         catch (Exception exc)
         {
            Logging.LogEvent(TraceModule.TM_ALL, System.Diagnostics.TraceLevel.Error, typeof(AdapterInfo), "CU_ERROR: Unable to lookup the IP Address because the following exception was caught...");
            Logging.LogEvent(TraceModule.TM_ALL, System.Diagnostics.TraceLevel.Error, typeof(AdapterInfo), Logging.GetMessageForException(exc));
            // Discards any partial result, so a lookup that throws returns an empty string.
            ipAddress = "";
         }
         finally
         {
            // Runs on success, failure and exception alike, and releases the one buffer that was
            // allocated or reallocated above.
            if (pointer != IntPtr.Zero)
            {
               Marshal.FreeHGlobal(pointer);
            }
         }
         Logging.LogEvent(TraceModule.TM_ADAPTER, System.Diagnostics.TraceLevel.Info, typeof(AdapterInfo), String.Format("The IP Address is {0}.", ipAddress));

         // The choice of event depends only on this check of the lookup's result, including the
         // empty string from a failed lookup.
         if (MiscUtilities.IsValidIPAddress(ipAddress))
         {
            Eventing.GenerateSPEvent("WiMAXSP.OnIPAddressIsValid", WiMAXSP.Singleton, new object[0]); //This event is generated to fix ALIDN2-49272
         }
         else
         {
            Eventing.GenerateSPEvent("WiMAXSP.OnIPAddressIsInvalid", WiMAXSP.Singleton, new object[0]); //This event is generated to fix ALIDN2-49272
         }
         return ipAddress;
      }



      #region Structures
      /// <summary>
      /// Uses a sequential ANSI layout that mirrors the native record so that PtrToStructure can
      /// read it; each SizeConst sets later offsets, so changing one shifts every field after it.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      struct IP_ADAPTER_INFO
      {
         public IntPtr Next;
         public Int32 ComboIndex;
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_NAME_LENGTH + 4)]
         public string AdapterName;
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ADAPTER_DESCRIPTION_LENGTH + 4)]
         public string AdapterDescription;
         public UInt32 AddressLength;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_ADAPTER_ADDRESS_LENGTH)]
         public byte[] Address;
         public Int32 Index;
         public UInt32 Type;
         public UInt32 DhcpEnabled;
         public IntPtr CurrentIpAddress;
         public IP_ADDR_STRING IpAddressList;
         public IP_ADDR_STRING GatewayList;
         public IP_ADDR_STRING DhcpServer;
         public bool HaveWins;
         public IP_ADDR_STRING PrimaryWinsServer;
         public IP_ADDR_STRING SecondaryWinsServer;
         public Int32 LeaseObtained;
         public Int32 LeaseExpires;
      }



      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      struct IP_ADDR_STRING
      {
         public IntPtr Next;
         public IP_ADDRESS_STRING IpAddress;
         public IP_ADDRESS_STRING IpMask;
         public Int32 Context;
      }



      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
      struct IP_ADDRESS_STRING
      {
         /// <summary>
         /// Sixteen characters hold the longest dotted-decimal IPv4 text, which is 15 characters,
         /// plus its terminator.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
         public string Address;
      }
      #endregion Structures
   }
}
