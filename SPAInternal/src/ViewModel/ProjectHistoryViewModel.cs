/*
 * View model for the recent-projects list. It holds the history collection and the selected entry
 * as dependency properties, exposes a browse command, and raises SelectedItemChanged when the
 * selection changes.
 */
using SPAInternal.Objects;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace SPAInternal.ViewModel
{
    public class ProjectHistoryViewModel : DependencyObject
    {
        public static readonly DependencyProperty ProjectHistoryProperty =
            DependencyProperty.Register("ProjectHistory", typeof(ObservableCollection<ProjectHistoryItem>),
                typeof(ProjectHistoryViewModel), new UIPropertyMetadata(null));

        public ObservableCollection<ProjectHistoryItem> ProjectHistory
        {
            get { return (ObservableCollection<ProjectHistoryItem>)GetValue(ProjectHistoryProperty); }
            set { SetValue(ProjectHistoryProperty, value); }
        }

        /// <summary>
        /// The change callback fires for any new value, including one written by a binding, because
        /// a binding calls SetValue directly and skips the CLR setter.
        /// </summary>
        public static readonly DependencyProperty SelectedProjectHistoryItemProperty =
            DependencyProperty.Register("SelectedProjectHistoryItem", typeof(ProjectHistoryItem),
                typeof(ProjectHistoryViewModel), new PropertyMetadata(null, SelectionChangedCallback));

        public ProjectHistoryItem SelectedProjectHistoryItem
        {
            get { return (ProjectHistoryItem)GetValue(SelectedProjectHistoryItemProperty); }
            set
            {
                SetValue(SelectedProjectHistoryItemProperty, value);
                // Setting through this property also notifies here, so a changed value set from
                // code raises the event twice, and an unchanged value raises it once.
                NotifySelectionChange();
            }
        }

        public ICommand Command { get; set; }

        public event EventHandler<EventArgs> SelectedItemChanged;

        public ProjectHistoryViewModel()
        {
            Command = new ProjectBrowseCommand(this);

            // The property starts as null from its metadata default, so every new instance gets an
            // empty collection here.
            if (ProjectHistory.IsNullOrEmpty())
            {
                ProjectHistory = new ObservableCollection<ProjectHistoryItem>();
            }
        }

        static void SelectionChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectHistoryViewModel viewModel = d as ProjectHistoryViewModel;
            viewModel.NotifySelectionChange();
        }

        public void NotifySelectionChange()
        {
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, new EventArgs());
        }
    }
}
