/* Stand-in for the WiMAX SDK's native library (libwmxSDK.so), as there is no WiMAX device here.
   GetLinkStatusEx reports the link status last handed to SetLinkStatusEx, as the radio would;
   before that, or after SetLinkStatusEx(NULL), it fails as the SDK does when no link is up. */
#include <stdint.h>

typedef struct
{
   uint32_t structureSize;
   uint32_t centerFrequency;
   uint32_t linkQuality;
   uint8_t RSSI;
   uint8_t CINR;
   uint8_t txPWR;
   uint8_t bsId[6];
} WIMAX_API_LINK_STATUS_INFO_EX;

static WIMAX_API_LINK_STATUS_INFO_EX _linkStatus;
static int _linkConnected = 0;

void SetLinkStatusEx(const WIMAX_API_LINK_STATUS_INFO_EX *linkStatus)
{
   _linkConnected = linkStatus != 0;
   if (_linkConnected)
   {
      _linkStatus = *linkStatus;
   }
}

int GetLinkStatusEx(void *deviceId, WIMAX_API_LINK_STATUS_INFO_EX *linkStatus)
{
   if (!_linkConnected)
   {
      return 1; /* any code but 0 is a failure */
   }
   *linkStatus = _linkStatus;
   return 0;
}
