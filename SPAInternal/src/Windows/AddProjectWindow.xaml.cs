/*
 * Dialog for picking a task provider, backed by an AddProjectViewModel that lists only enabled
 * providers; the chosen provider is copied to SelectedTaskProvider when the dialog closes with OK.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SPAInternal.ViewModel;
using SPACommon;

namespace SPAInternal.Windows
{
    /// <summary>
    /// Interaction logic for AddProjectWindow.xaml
    /// </summary>
    public partial class AddProjectWindow : Window
    {
        public ITaskProvider SelectedTaskProvider { get; private set; }

        private readonly AddProjectViewModel vm;

        public AddProjectWindow()
        {
            vm = new AddProjectViewModel(true);
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = vm;

            if (vm.TaskProviders.Count > 0)
            {
                vm.SelectedTaskProvider = vm.TaskProviders[0];
            }

            // With exactly one provider there is nothing to choose, so it is selected and the
            // dialog accepts itself as soon as it loads.
            if (vm.TaskProviders.Count == 1)
            {
                vm.SetSelectedByIds(new List<string>() { vm.TaskProviders[0].Id });
                EndWithOK();
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            EndWithOK();
        }

        private void EndWithOK()
        {
            SelectedTaskProvider = vm.SelectedTaskProvider;
            // Setting DialogResult requires the window to have been shown with ShowDialog. Closing
            // through Button_Click leaves DialogResult unset, so ShowDialog then returns false.
            DialogResult = true;
            Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void DragWindow(object sender, MouseButtonEventArgs args)
        {
            DragMove();
        }
    }
}
