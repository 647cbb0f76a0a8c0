/*
 * A WPF control that pairs a combo box of earlier chosen file paths with a Browse button. A file
 * chosen by browsing or by setting SelectedFile is moved or inserted to index 0 of the history
 * collection and then selected in the combo box. That collection is the combo box's items source,
 * so replacing it through FileNameHistory rebinds the list. Each selection change of the combo box
 * raises the bubbling FileSelectionChanged event.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace SPA.Tools.Controls
{
    /// <summary>
    /// Picks a schedule file: from the files picked before (the history, newest first) or by
    /// browsing for one. A picked file goes to the top of the history.
    /// </summary>
    public class FileHistory : UserControl
    {
        public static readonly RoutedEvent FileSelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "FileSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(FileHistory));

        private readonly ComboBox comboBoxFiles = new ComboBox();
        private ObservableCollection<string> fileNameHistory = new ObservableCollection<string>();

        public event RoutedEventHandler FileSelectionChanged
        {
            add { AddHandler(FileSelectionChangedEvent, value); }
            remove { RemoveHandler(FileSelectionChangedEvent, value); }
        }

        public FileHistory()
        {
            Button buttonBrowse = new Button { Content = "Browse...", Margin = new Thickness(4, 0, 0, 0), Padding = new Thickness(6, 0, 6, 0) };
            buttonBrowse.Click += buttonBrowse_Click;
            // Docked right and added first, so the combo box added last fills the rest of the
            // panel.
            DockPanel.SetDock(buttonBrowse, Dock.Right);
            comboBoxFiles.ItemsSource = fileNameHistory;
            comboBoxFiles.SelectionChanged += comboBoxFiles_SelectionChanged;
            DockPanel panel = new DockPanel();
            panel.Children.Add(buttonBrowse);
            panel.Children.Add(comboBoxFiles);
            Content = panel;
        }

        public ObservableCollection<string> FileNameHistory
        {
            get { return fileNameHistory; }
            set
            {
                // A null history becomes an empty collection, so SelectedFile's IndexOf, Move and
                // Insert always have a list to work on.
                fileNameHistory = value ?? new ObservableCollection<string>();
                comboBoxFiles.ItemsSource = fileNameHistory;
            }
        }

        public string SelectedFile
        {
            get { return comboBoxFiles.SelectedItem as string; }
            set
            {
                // Null or empty clears the selection and leaves the history as it is.
                if (string.IsNullOrEmpty(value))
                {
                    comboBoxFiles.SelectedItem = null;
                    return;
                }
                int index = fileNameHistory.IndexOf(value);
                // Index 0 is already the top. For example, with history [a, b, c], setting c finds
                // index 2 and moves it to give [c, a, b].
                if (index > 0)
                {
                    fileNameHistory.Move(index, 0);
                }
                else if (index < 0)
                {
                    fileNameHistory.Insert(0, value);
                }
                comboBoxFiles.SelectedItem = value;
            }
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Project files (*.mpp)|*.mpp|All files (*.*)|*.*";
            dialog.CheckFileExists = true;
            // ShowDialog returns a nullable bool, and only true means a file was picked; a cancel
            // changes nothing.
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                SelectedFile = dialog.FileName;
            }
        }

        private void comboBoxFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This also fires when the selection is cleared, so handlers can find SelectedFile
            // null.
            RaiseEvent(new RoutedEventArgs(FileSelectionChangedEvent, this));
        }
    }
}
