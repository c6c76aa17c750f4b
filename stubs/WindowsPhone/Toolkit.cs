// Stand-in for the Windows Phone Toolkit controls that the app names (Microsoft.Phone.Controls):
// ToggleSwitch, ListPicker, PerformanceProgressBar and TransitionFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public class PerformanceProgressBar : FrameworkElement
    {
        public bool IsIndeterminate { get; set; }

        public override string ToString() => IsIndeterminate ? "..." : "";
    }

    public class ToggleSwitch : FrameworkElement
    {
        private bool? isChecked = false;

        public object Header { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;

        /// <summary>
        /// Raises Checked or Unchecked when it changes.
        /// </summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                // Setting null raises Unchecked in this stub; the toolkit's ToggleSwitch raises
                // its Indeterminate event for null instead, and this stub has no such event.
                isChecked = value;
                (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }

        public override string ToString() => Header + ": " + (IsChecked == true ? "on" : "off") + (IsEnabled ? "" : " (disabled)");
    }

    public class ListPicker : FrameworkElement
    {
        private List<object> items = new List<object>();
        private int selectedIndex = -1;

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Setting it selects the first item, if there is one.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return items; }
            set
            {
                items = value.Cast<object>().ToList();
                SelectedIndex = items.Count > 0 ? 0 : -1;
            }
        }

        /// <summary>
        /// Raises SelectionChanged when it changes.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedItem => selectedIndex >= 0 ? items[selectedIndex] : null;

        public override string ToString() => "pick: " + string.Join("  ", items.Select((item, i) => i == selectedIndex ? "[" + item + "]" : item.ToString()));
    }
}
