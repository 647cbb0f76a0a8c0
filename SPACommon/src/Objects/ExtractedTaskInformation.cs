/*
 * Builds and copies descriptors of a task source taken from a ProjectFileSet. Both methods share
 * references to the set's objects rather than deep-copying them.
 */
using System;

namespace SPACommon.Objects
{
    /// <summary>
    /// Used to denote a task source in either running criteria, or displaying
    /// the criteria results in a SPAReport renderer.
    /// </summary>
    [Serializable]
    public class ExtractedTaskInformation
    {
        #region public properties
        public bool PrefilterApplied { get; set; }
        public string ProjectSet { get; set; }
        public ProjectFileSet ProjectItem { get; set; }
        public ProjectItemData ProjectItemData { get; set; }
        public string TaskProviderId { get; set; }
        #endregion

        #region construction
        public ExtractedTaskInformation()
        {
        }
        #endregion

        #region public methods
        /// <summary>
        /// ProjectItemData gets the set's FileName as Name and its Identifier as ProjectData, the
        /// same mapping as ProjectFileSet.CreateProjectItemData. ProjectItem keeps a reference to
        /// the given set itself, not a copy.
        /// </summary>
        public static ExtractedTaskInformation FromProject(ProjectFileSet set, string taskProviderId)
        {
            ExtractedTaskInformation eti = new ExtractedTaskInformation();
            eti.ProjectItemData = new ProjectItemData()
            {
                Name = set.FileName,
                ProjectData = set.Identifier,
            };

            eti.PrefilterApplied = set.UsingPrefilter;
            eti.ProjectSet = set.FileName;
            eti.ProjectItem = set;
            eti.TaskProviderId = taskProviderId;
            return eti;
        }

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares the same ProjectFileSet and ProjectItemData
        /// objects, so changing their properties affects both.
        /// </summary>
        public ExtractedTaskInformation Copy()
        {
            return this.MemberwiseClone() as ExtractedTaskInformation;
        }
        #endregion
    }
}
