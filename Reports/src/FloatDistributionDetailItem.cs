/*
 * Holds the task counts for one float range and turns each count into a percentage of TotalTasks.
 */
using System;

namespace Reports
{
	public class FloatDistributionDetailItem
	{
		public string RangeName { get; set; }
		public int Started { get; set; }
		public int Starting { get; set; }
		public int StartingAfter { get; set; }
		public int NotFinished { get; set; }
		public int TotalTasks { get; set; }

		/// <summary>
		/// Example: Started 5 and TotalTasks 20 give 25. With TotalTasks 0 this is NaN or infinity,
		/// not an exception. Assigning the property has no effect.
		/// </summary>
		public double StartedPct
		{
			get { return ((Double)Started / TotalTasks) * 100; }
			set { }
		}
		public double StartingPct
		{
			get { return ((Double)Starting / TotalTasks) * 100; }
			set { }
		}
		public double StartingAfterPct
		{
			get { return ((Double)StartingAfter / TotalTasks) * 100; }
			set { }
		}
		public double NotFinishedPct
		{
			get { return ((Double)NotFinished / TotalTasks) * 100; }
			set { }
		}
	}
}
