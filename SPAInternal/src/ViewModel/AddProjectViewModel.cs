/*
 * View model for choosing task providers when a project is added. It lists the providers from the
 * plugin manager and keeps a single selected provider and a selected set as dependency properties.
 * It also offers a command that opens a provider's settings form, and SetSelectedByIds rebuilds
 * the selected set from provider ids.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using SPAInternal.Objects;
using System.Collections.ObjectModel;
using SPACommon;
using System.Collections.Specialized;
using System.Linq;

namespace SPAInternal.ViewModel
{
    public class AddProjectViewModel : DependencyObject
    {
        public static readonly DependencyProperty SelectedTaskProviderProperty =
            DependencyProperty.Register("SelectedTaskProvider", typeof(ITaskProvider),
                typeof(AddProjectViewModel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SelectedTaskProvidersProperty =
            DependencyProperty.Register("SelectedTaskProviders", typeof(ObservableCollection<ITaskProvider>),
                typeof(AddProjectViewModel), new UIPropertyMetadata(null));

        public ObservableCollection<ITaskProvider> TaskProviders { get; set; }

        public ITaskProvider SelectedTaskProvider
        {
            get { return (ITaskProvider)GetValue(AddProjectViewModel.SelectedTaskProviderProperty); }
            set { SetValue(AddProjectViewModel.SelectedTaskProviderProperty, value); }
        }

        public ObservableCollection<ITaskProvider> SelectedTaskProviders
        {
            get { return (ObservableCollection<ITaskProvider>)GetValue(AddProjectViewModel.SelectedTaskProvidersProperty); }
            set { SetValue(AddProjectViewModel.SelectedTaskProvidersProperty, value); }
        }

        public StringCollection EnabledTaskProviders { get; set; }

        public ICommand Command { get; set; }

        public AddProjectViewModel(bool onlyShowEnabledTaskProviders)
        {
            TaskProviders = TaskProviderPluginManager.Instance.GetTaskProviderList().ToObservableCollection();

            // The list is narrowed only when the flag is set and EnabledTaskProviders holds at
            // least one id; otherwise every loaded provider is listed.
            if (onlyShowEnabledTaskProviders && EnabledTaskProviders != null && EnabledTaskProviders.Count > 0)
            {
                TaskProviders = TaskProviders.Where(p => EnabledTaskProviders.Contains(p.Id)).ToObservableCollection();
            }

            Command = new ProviderSettingsCommand(this);
        }

        public void SetSelectedByIds(List<string> taskProviderIds)
        {
            if (SelectedTaskProviders.IsNullOrEmpty())
                SelectedTaskProviders = new ObservableCollection<ITaskProvider>();

            // This empties the existing collection instance, which bindings may still hold, before
            // the property is pointed at a new collection.
            SelectedTaskProviders.Clear();

            // The result keeps the order of TaskProviders and ignores unknown ids: providers a, b,
            // c with ids [c, a, x] give [a, c]. The id list must not be null.
            SelectedTaskProviders = TaskProviders.Where(p => taskProviderIds.Contains(p.Id)).ToObservableCollection();
        }
    }
}
