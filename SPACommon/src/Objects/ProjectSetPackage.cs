/*
 * Groups a named list of project file sets with a placeholder flag. ProjectItems starts out null.
 */
using System.Collections.Generic;

namespace SPACommon.Objects
{
	public class ProjectSetPackage
	{
		public List<ProjectFileSet> ProjectItems { get; set; }
		public string ProjectSetName { get; set; }
		public bool CurrentProjectPlaceHolder { get; set; }
	}
}
