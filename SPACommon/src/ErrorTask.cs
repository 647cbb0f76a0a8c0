/*
 * Value type holding a task ID, a project and a task name, of which only the name can change after
 * construction. Being a struct, it is copied on assignment, so setting TaskName on a copy leaves
 * the original unchanged.
 */
namespace SPACommon
{
	public struct ErrorTask
	{
		#region Private member variables
		private string taskID;
		private string project;
		private string taskName;
		#endregion

		#region Constructor
		public ErrorTask( string taskID, string project, string taskName )
		{
			this.taskID = taskID;
			this.project = project;
			this.taskName = taskName;
		}

		#endregion

		#region Public properties

		public string TaskID
		{
			get
			{
				return taskID;
			}
		}

		public string Project
		{
			get
			{
				return project;
			}
		}

		public string TaskName
		{
			get
			{
				return taskName;
			}
			set
			{
				taskName = value;
			}
		}

		#endregion

	}
}
