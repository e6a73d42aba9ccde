/* Stand-in for Windows' IP Helper (iphlpapi.dll): GetAdaptersInfo over this machine's real
   interfaces, read with getifaddrs. Built as iphlpapi.dll.so, the name .NET on Linux loads for
   DllImport("iphlpapi.dll"). Each entry has AdapterInfo's IP_ADAPTER_INFO layout. */
#include <arpa/inet.h>
#include <ifaddrs.h>
#include <netpacket/packet.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define ERROR_BUFFER_OVERFLOW 111
#define ERROR_NO_DATA 232

typedef struct IP_ADDR_STRING
{
   struct IP_ADDR_STRING *Next;
   char IpAddress[16];
   char IpMask[16];
   int32_t Context;
} IP_ADDR_STRING;

typedef struct IP_ADAPTER_INFO
{
   struct IP_ADAPTER_INFO *Next;
   int32_t ComboIndex;
   char AdapterName[256 + 4];
   char AdapterDescription[128 + 4];
   uint32_t AddressLength;
   uint8_t Address[8];
   int32_t Index;
   uint32_t Type;
   uint32_t DhcpEnabled;
   IP_ADDR_STRING *CurrentIpAddress;
   IP_ADDR_STRING IpAddressList, GatewayList, DhcpServer;
   int32_t HaveWins;
   IP_ADDR_STRING PrimaryWinsServer, SecondaryWinsServer;
   int32_t LeaseObtained, LeaseExpires;
} IP_ADAPTER_INFO;

static int HasMacAddress(struct ifaddrs *entry)
{
   return entry->ifa_addr != NULL && entry->ifa_addr->sa_family == AF_PACKET &&
          ((struct sockaddr_ll *)entry->ifa_addr)->sll_halen == 6;
}

/* The entries are chained by Next inside the caller's buffer; when it is too small, *size gets
   the size needed. */
int GetAdaptersInfo(IP_ADAPTER_INFO *info, unsigned long *size)
{
   struct ifaddrs *all, *entry, *ipv4;
   unsigned long count = 0, i = 0;
   if (getifaddrs(&all) != 0)
   {
      return ERROR_NO_DATA;
   }
   for (entry = all; entry != NULL; entry = entry->ifa_next)
   {
      count += HasMacAddress(entry);
   }
   if (count == 0 || *size < count * sizeof(IP_ADAPTER_INFO))
   {
      *size = count * sizeof(IP_ADAPTER_INFO);
      freeifaddrs(all);
      return count == 0 ? ERROR_NO_DATA : ERROR_BUFFER_OVERFLOW;
   }
   memset(info, 0, count * sizeof(IP_ADAPTER_INFO));
   for (entry = all; entry != NULL; entry = entry->ifa_next)
   {
      if (!HasMacAddress(entry))
      {
         continue;
      }
      struct sockaddr_ll *link = (struct sockaddr_ll *)entry->ifa_addr;
      IP_ADAPTER_INFO *adapter = &info[i++];
      snprintf(adapter->AdapterName, sizeof(adapter->AdapterName), "%s", entry->ifa_name);
      adapter->Index = link->sll_ifindex;
      adapter->AddressLength = 6;
      memcpy(adapter->Address, link->sll_addr, 6);
      strcpy(adapter->IpAddressList.IpAddress, "0.0.0.0");
      strcpy(adapter->IpAddressList.IpMask, "0.0.0.0");
      for (ipv4 = all; ipv4 != NULL; ipv4 = ipv4->ifa_next)
      {
         if (ipv4->ifa_addr != NULL && ipv4->ifa_addr->sa_family == AF_INET && strcmp(ipv4->ifa_name, entry->ifa_name) == 0)
         {
            inet_ntop(AF_INET, &((struct sockaddr_in *)ipv4->ifa_addr)->sin_addr, adapter->IpAddressList.IpAddress, 16);
            inet_ntop(AF_INET, &((struct sockaddr_in *)ipv4->ifa_netmask)->sin_addr, adapter->IpAddressList.IpMask, 16);
            break;
         }
      }
      adapter->Next = i < count ? &info[i] : NULL;
   }
   freeifaddrs(all);
   return 0;
}
