/*
 * Defines plain data holders for project tasks and an attribute that attaches display text to enum
 * members. TaskInformation.FromTask copies one task's fields together with the day duration.
 * DurationInDays later uses that value to convert the stored duration.
 */
using System;
using SAL;

namespace SPACommon
{
	[Serializable]
	public class StoredTaskInformation
	{
		public ProjectFileSet ProjectItem { get; set; }
		public DateTime StorageDate { get; set; }
	}
	[Serializable()]
	public class TaskInformation
	{

		public string UniqueIdentifier { get; set; }
		public string TaskId { get; set; }
		public string TaskName { get; set; }
		public double Duration { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime FinishDate { get; set; }
		public string Predecessors { get; set; }
		public string ResourceNames { get; set; }
		public double DayDuration { get; set; }
		public static TaskInformation FromTask(IBelrovelTask task, double dayDuration)
		{
			TaskInformation ti = new TaskInformation();
			ti.Duration = task.Duration;
			ti.FinishDate = task.Finish;
			ti.Predecessors = task.Predecessors;
			ti.ResourceNames = task.ResourceNames;
			ti.StartDate = task.Start;
			ti.TaskId = task.ID;
			ti.TaskName = task.Name;
			ti.UniqueIdentifier = task.UniqueID;
			ti.DayDuration = dayDuration;
			return ti;
		}

		/// <summary>
		/// Divides Duration by DayDuration times 60. For example, Duration 960 with DayDuration 8
		/// gives 960 / 480 = 2. When DayDuration is 0 the division is skipped and 0 is returned.
		/// </summary>
		public double DurationInDays()
		{
			double answ = 0;
			if (DayDuration != 0) {
				answ = Duration / (DayDuration * 60.0f);
			}
			return answ;
		}

	}

	public class ProjectInformation
	{
		public double DayDuration { get; set; }
		public ITaskProvider TaskProvider { get; set; }
		public DateTime StatusDate { get; set; }
	}

	public class EnumDescription : Attribute
	{

		public string Text { get; set; }
		public EnumDescription(string text)
		{
			Text = text;
		}
	}

}
