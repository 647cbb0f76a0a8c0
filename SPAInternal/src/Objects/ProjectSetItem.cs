/*
 * Describes a serializable project set: its project file sets, the id of the task provider that
 * handles them, and the name, description, id and flags that SetBase requires. The id becomes a
 * new GUID the first time it is read while empty. The image name depends on Singleton: a singleton
 * set takes its image from its task provider plugin, and any other set uses a fixed folder image.
 */
using System;
using System.Collections.Generic;

using SPACommon;

namespace SPAInternal.Objects
{
    /// <summary>
    /// Wrapper class for the project item sets.  Being that this is a
    /// simple ProjectSet, we make it serializable in order to save its
    /// entire object state, not just one of its properties
    /// </summary>
    [Serializable]
    public class ProjectSetItem : SetBase
    {
        /// <summary>
        /// Backing field for ProjectFiles, created on first read so that the getter never returns
        /// null.
        /// </summary>
        private List<SPACommon.ProjectFileSet> projectFiles;
        private string name;
        private string description;
        private string id;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectSetItem()
        {
            // we will always set it to false first
            CurrentProjectPlaceholder = false;
        }

        public bool Enabled 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Setting null is allowed, and the next read then replaces it with a new empty list.
        /// </summary>
        public List<SPACommon.ProjectFileSet> ProjectFiles
        {
            get
            {
                if (projectFiles == null)
                {
                    projectFiles = new List<ProjectFileSet>();
                }
                return projectFiles;
            }
            set
            {
                projectFiles = value;
            }
        }

        public string TaskProviderId
        {
            get;
            set;
        }

        public bool CurrentProjectPlaceholder
        {
            get;
            set;
        }

        /// <summary>
        /// The set as a task provider receives it for extraction
        /// </summary>
        public SPACommon.Objects.ProjectSetPackage ToProjectSetPackage()
        {
            return new SPACommon.Objects.ProjectSetPackage { ProjectItems = ProjectFiles, ProjectSetName = Name, CurrentProjectPlaceHolder = CurrentProjectPlaceholder };
        }

        #region SetBase Overrides

        /// <summary>
        /// Returns the friendly name for the set
        /// </summary>
        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Returns the description of the set
        /// </summary>
        public override string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Returns the Id of the set, creating a new one when none is set
        /// </summary>
        public override string Id
        {
            get
            {
                // Once generated, the GUID is stored, so later reads return the same id. Assigning
                // null or an empty string makes the next read generate a new one.
                if (string.IsNullOrEmpty(id))
                {
                    id = System.Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        public override bool Singleton
        {
            get;
            set;
        }

        public override bool TopMost
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the type of this set
        /// </summary>
        public override SetItemType SetType
        {
            get
            {
                return SetItemType.ProjectSet;
            }
        }

        /// <summary>
        /// Clone the Set and return a new object cast to the base class
        /// </summary>
        public override SetBase Clone()
        {
            // MemberwiseClone is shallow. If the ProjectFiles list already exists, the clone
            // shares it with the original, so adding or removing files on one shows on the other.
            // An id that was already generated is copied as well.
            return (SetBase)this.MemberwiseClone();
        }

        public override string ImageName
        {
            get 
            {
                // Reading the image name fills in Globals.ProjectTaskProviderId when no provider
                // is set, so this getter can change TaskProviderId.
                if (string.IsNullOrEmpty(this.TaskProviderId))
                {
                    this.TaskProviderId = Globals.ProjectTaskProviderId;
                }

                if (Singleton)
                {
                    ITaskProvider tp = TaskProviderPluginManager.Instance.GetTaskProviderById(this.TaskProviderId);
                    return tp == null ? null : tp.ImageFilename;
                }
                else
                {
                    return @"/assets/images/005-folder_doc.gif";
                }
            }
        }
        #endregion
    }


}
