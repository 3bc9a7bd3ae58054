/*
 * Measures one elapsed interval in milliseconds with static start and end times, so all callers
 * share one measurement. Timediff uses whichever StartTimer and EndTimer calls came last.
 */
using System;

namespace QBSearchIndexer
{
    class Timer
    {
        static DateTime startTime;
        static DateTime endTime;
        static double timeDiff;

        public static void StartTimer()
        {
            startTime = DateTime.Now;
        }

        public static void EndTimer()
        {
            endTime = DateTime.Now;
        }

        public static double Timediff()
        {
            timeDiff = (endTime - startTime).TotalMilliseconds;
            return timeDiff;
        }
    }


}
