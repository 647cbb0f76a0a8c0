/*
 * Describes one output that may be shown on screen, written to a file, or both. Each new instance
 * gets a fresh GUID string as its Id.
 */
using System;

namespace SPACommon.Objects
{
	public class OutputDefinition
	{
		public string Id { get; set; }
		public bool HasOutputDisplay { get; set; }
		public bool HasOutputFile { get; set; }
		public string OutputFileName { get; set; }
		public ProjectFileSet ProjectItem { get; set; }
		public string DisplayName { get; set; }
		public string SmallImageFile { get; set; }
		public OutputDefinition()
		{
			Id = Guid.NewGuid().ToString();
		}


	}
}
