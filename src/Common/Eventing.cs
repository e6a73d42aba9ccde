using System;
using System.Diagnostics;
using System.Reflection;

namespace Intel.Mobile.WiMAXCU.Common
{
   public static class Eventing
   {
      /// <summary>
      /// Raises on source the event named by the part of eventName after its last '.', passing args
      /// to each subscriber.
      /// </summary>
      public static void GenerateSPEvent(string eventName, object source, object[] args)
      {
         string name = eventName.Substring(eventName.LastIndexOf('.') + 1);
         Logging.LogEvent(TraceModule.TM_ALL, TraceLevel.Info, typeof(Eventing), "Generating the event " + eventName + ".");
         // A field-like event keeps its subscribers in a private field of the same name.
         FieldInfo field = source.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
         Delegate subscribers = (Delegate)field.GetValue(source);
         if (subscribers != null)
         {
            subscribers.DynamicInvoke(args);
         }
      }
   }
}
