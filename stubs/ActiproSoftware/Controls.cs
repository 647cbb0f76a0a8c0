// Stand-in for Actipro's shared WPF controls, for the build only: the controls that the
// tool windows' XAML places, built on WPF's own ListBox, DatePicker and ProgressBar.
using System;
using System.Windows.Controls;

namespace ActiproSoftware.Windows
{
    // The state a progress bar shows its operation in.
    public enum OperationState
    {
        Normal
    }
}

namespace ActiproSoftware.Windows.Controls
{
    // A list whose items are picked one at a time, as radio buttons are.
    public class RadioButtonList : ListBox
    {
        public RadioButtonList()
        {
            SelectionMode = SelectionMode.Single;
        }
    }

    public class AnimatedProgressBar : ProgressBar
    {
        public ActiproSoftware.Windows.OperationState State { get; set; }
    }
}

namespace ActiproSoftware.Windows.Controls.Calendar
{
    // A date picker whose value is the picked date, or null when none is picked.
    public class DateTimePicker : DatePicker
    {
        public DateTime? Value
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }
    }
}
