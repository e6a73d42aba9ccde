/*
 * Names a trace area; Logging.LogEvent writes the name into each line.
 */
namespace Intel.Mobile.WiMAXCU.Common
{
   public enum TraceModule
   {
      TM_ALL,
      TM_ADAPTER
   }
}
