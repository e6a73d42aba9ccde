using System;
using System.Diagnostics;

namespace Intel.Mobile.WiMAXCU.Common
{
   public static class Logging
   {
      public static void LogEvent(TraceModule module, TraceLevel level, Type type, string message)
      {
         Trace.WriteLine(String.Format("{0} {1} {2}: {3}", level, module, type.Name, message));
      }



      /// <summary>
      /// Exception.ToString gives the type, message and stack trace, inner exceptions included.
      /// </summary>
      public static string GetMessageForException(Exception exc)
      {
         return exc.ToString();
      }
   }
}
