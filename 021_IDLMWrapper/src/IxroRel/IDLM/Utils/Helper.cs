/*
 * Tests that a dynamic value exists and has non-empty text, and logs an error naming the caller's
 * function and context when it does not.
 */
using Newtonsoft.Json;
using System;
namespace IxroRel.IDLM.Utils
{
    public class Helper
    {
        public static bool IsHealthy(dynamic obj, string Function, string ErrorContext)
        {
            // The && short-circuits, so ToString is never invoked on a null value.
            if (!((obj != null) && (obj.ToString().CompareTo("") != 0)))
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error($"ID20::Function={Function}:ErrorContext={ErrorContext} is not healthy");
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
