/*
 * Return code of the SDK's native functions, zero for success.
 */
namespace Intel.Mobile.WiMAXCU.SDKInterop
{
   public enum WIMAX_API_RET
   {
      WIMAX_API_RET_SUCCESS = 0
   }
}
