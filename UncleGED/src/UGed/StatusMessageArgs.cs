/*
 * Carries one status update for an event: a message plus optional progress counts and error or
 * debug flags.
 */
using System;

namespace UGed
{
    public class StatusMessageArgs : EventArgs 
    {
        public string Message;
        public long CountTotal;
        public long Counter;
        public bool IsProgress;
        public bool IsError;
        public bool IsDebug;

        /// <summary>
        /// Progress form; IsError and IsDebug keep their default false.
        /// </summary>
        public StatusMessageArgs(string msg, long cntTotal, long counter, bool isProgress)
        {
            Message = msg;
            CountTotal = cntTotal;
            Counter = counter;
            IsProgress = isProgress;
        }

        public StatusMessageArgs(string msg, long cntTotal, long counter, bool isProgress, bool isError)
        {
            Message = msg;
            CountTotal = cntTotal;
            Counter = counter;
            IsProgress = isProgress;
            IsError = isError;
        }

        /// <summary>
        /// Debug form: counts are zeroed and IsProgress and IsError cleared, so only Message and
        /// IsDebug carry information.
        /// </summary>
        public StatusMessageArgs(string msg, bool isDebug)
        {
            Message = msg;
            CountTotal = 0;
            Counter = 0;
            IsProgress = false;
            IsError = false;
            IsDebug = isDebug;
        }
    }
}
