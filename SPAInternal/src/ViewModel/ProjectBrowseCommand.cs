/*
 * Lets the user pick projects through ProjectPlatformHelper and appends them to the view model's
 * project history, then selects the first one added. The command is always executable, and it
 * hooks its change event to CommandManager.RequerySuggested so WPF re-queries it along with other
 * commands.
 */
using System;
using System.Windows.Input;

using SPACommon;
using SPACommon.Objects;
using SPAInternal.Objects;

namespace SPAInternal.ViewModel
{
    public class ProjectBrowseCommand : ICommand
    {
        ProjectHistoryViewModel vm;

        public ProjectBrowseCommand(ProjectHistoryViewModel vm)
        {
            this.vm = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            ProjectPlatformHelper helper = new ProjectPlatformHelper();
            // Nothing changes when no projects come back. Otherwise each new history entry takes
            // its name and project data from the project and the id of the helper's current task
            // provider.
            var projects = helper.AddProjects();
            if (!projects.IsNullOrEmpty())
            {
                var historyItems = new System.Collections.Generic.List<ProjectHistoryItem>();
                projects.ForEach(p => historyItems.Add(new Objects.ProjectHistoryItem
                                                     {
                                                         FriendlyName = p.Name,
                                                         ProjectIdentifier = p.ProjectData,
                                                         TaskProviderId = helper.TaskProvider.Id,
                                                     }));
                vm.ProjectHistory.AddRange(historyItems);
                // The first added project becomes the selection; for example, picking A and B
                // appends both and selects A.
                vm.SelectedProjectHistoryItem = historyItems[0];
            }
        }
    }
}
