using System.Threading;


namespace Intuit.SYBEVAN.DataHelper.CFScan
{
	/// <summary>
	/// Class that contains a counter and a Thread.Timer
	/// </summary>
	public class TimerState
	{
		public int counter;
		/// <summary>
		/// The timer is kept here so that the callback can dispose of the timer that raised it and
		/// set this field to null.
		/// </summary>
		public System.Threading.Timer timer;
	}
}
