/*
 * Lets the user add projects: AddProjectWindow picks the task provider, which then picks the
 * projects through its own SelectProjects. The chosen provider stays in TaskProvider, set up from
 * its stored settings.
 */
using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;
using SPAInternal.Objects;
using SPAInternal.Windows;

namespace SPAInternal
{
    public class ProjectPlatformHelper
    {
        public ITaskProvider TaskProvider { get; private set; }

        /// <summary>
        /// The projects picked; empty when the window or the provider's selection is cancelled.
        /// </summary>
        public List<ProjectItemData> AddProjects()
        {
            List<ProjectItemData> projects = new List<ProjectItemData>();

            AddProjectWindow window = new AddProjectWindow();
            if (window.ShowDialog() != true || window.SelectedTaskProvider == null)
            {
                return projects;
            }

            TaskProvider = TaskProviderPluginManager.Instance.GetTaskProviderById(window.SelectedTaskProvider.Id, true);
            if (!TaskProvider.SelectProjects(ref projects))
            {
                return new List<ProjectItemData>();
            }

            return projects;
        }
    }
}
