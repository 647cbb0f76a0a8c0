/*
 * Event data for task-extraction progress on a project file. TaskCount starts at -1, so a count
 * that was never set can be told apart from zero.
 */
using System;
namespace SPACommon.Objects
{
	public class TaskExtractionArgs : EventArgs
	{
		public string ProjectFile { get; set; }
		public string StatusText { get; set; }
		public bool TaskExtracted { get; set; }
		public bool LastTask { get; set; }
		public int TaskCount { get; set; }
		public bool NewFile { get; set; }
		public bool HadError { get; set; }
		public bool HadWarning { get; set; }
		public TaskExtractionArgs()
		{
			TaskCount = -1;
		}

	}
}
