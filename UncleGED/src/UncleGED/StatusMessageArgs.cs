/*
 * Carries one status message with its progress counts and error or debug flags as event data, and
 * each constructor sets a different subset of those fields.
 */
using System;
namespace UncleGED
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
		/// IsError and IsDebug keep their default of false here.
		/// </summary>
		public StatusMessageArgs(string MessageString, long TotalProgessMessages, long MessageCount, bool isProgress)
		{
			this.Message = MessageString;
			this.CountTotal = TotalProgessMessages;
			this.Counter = MessageCount;
			this.IsProgress = isProgress;
		}

		public StatusMessageArgs(string MessageString, long TotalProgessMessages, long MessageCount, bool isProgress, bool isError)
		{
			this.Message = MessageString;
			this.CountTotal = TotalProgessMessages;
			this.Counter = MessageCount;
			this.IsProgress = isProgress;
			this.IsError = isError;
		}

		/// <summary>
		/// Counters are zeroed and the progress and error flags are cleared, so only the message
		/// and debug flag carry meaning.
		/// </summary>
		public StatusMessageArgs(string MessageString, bool isDebug)
		{
			this.Message = MessageString;
			this.CountTotal = 0;
			this.Counter = 0;
			this.IsProgress = false;
			this.IsError = false;
			this.IsDebug = isDebug;
		}
	}

}
