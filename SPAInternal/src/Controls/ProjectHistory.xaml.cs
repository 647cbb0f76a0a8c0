/*
 * Code-behind for a user control that shows the list of recently used projects. The control owns a
 * ProjectHistoryViewModel, fills it through LoadMRU and reads it back through GetMRU and
 * SelectedProject. It also re-raises the view model's selection event, so hosts only need to
 * subscribe to the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SPACommon;
using SPAInternal.Objects;
using SPAInternal.ViewModel;

namespace SPAInternal.Controls
{
    /// <summary>
    /// Interaction logic for ProjectHistory.xaml
    /// </summary>
    public partial class ProjectHistory
    {
        private readonly ProjectHistoryViewModel vm;

        public event EventHandler<EventArgs> SelectedItemChanged;

        public ProjectHistoryItem SelectedProject
        {
            get { return vm.SelectedProjectHistoryItem; }
        }

        public ProjectHistory()
        {
            vm = new ProjectHistoryViewModel();
            vm.SelectedItemChanged += vm_SelectedItemChanged;
            InitializeComponent();
        }

        public void LoadMRU(List<ProjectHistoryItem> historyItems)
        {
            // Items are appended to what is already listed, so loading the same list twice shows
            // each entry twice.
            vm.ProjectHistory.AddRange(historyItems);
        }

        public List<ProjectHistoryItem> GetMRU()
        {
            // The result is a new list, so changes to it do not reach the displayed history.
            return vm.ProjectHistory.ToList();
        }

        void vm_SelectedItemChanged(object sender, EventArgs e)
        {
            // The event is passed on with the view model as sender, not this control.
            if (SelectedItemChanged != null)
                SelectedItemChanged(sender, e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = vm;
        }
    }
}
