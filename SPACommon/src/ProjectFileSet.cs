/*
 * Serializable description of one project file entry and its filter choices, from which a
 * ProjectItemData carrying the file name and identifier can be built.
 */
using System;

using SPACommon.Objects;

namespace SPACommon
{
    [Serializable]
    public class ProjectFileSet
    {
        #region public properties

        public string FileName { get; set; }
        public bool UsingPrefilter { get; set; }
       
        public bool UseQuickFilter { get; set; }
        public string CustomFilterName { get; set; }
        public string QuickFilterName { get; set; }
        public string QuickFilterValue { get; set; }
        public string OperatorType { get; set; }
        public string Identifier { get; set; }
        
        #endregion

        #region public methods
        /// <summary>
        /// Each call returns a new ProjectItemData with Name taken from FileName and ProjectData
        /// from Identifier.
        /// </summary>
        public ProjectItemData CreateProjectItemData()
        {
            ProjectItemData pid = new ProjectItemData();
            pid.Name = FileName;
            pid.ProjectData = Identifier;

            return pid;
        }
        #endregion
    }
}
