// Stand-in for Telerik's RadTimePicker (Telerik UI for WPF, not served by any package registry): a plain WPF ComboBox
// offering the times of the day in half-hour steps. MeetingsCalDetails reads and clears SelectedValue (DateTime?) and
// handles SelectionChanged (the ComboBox's own event).
using System;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTimePicker : ComboBox
    {
        public RadTimePicker()
        {
            ItemStringFormat = "t";
            for (int i = 0; i < 48; i++)
            {
                Items.Add(DateTime.Today.AddMinutes(30 * i));
            }
        }

        /// <summary>The picked time (today's date with the chosen time of day), or null when none is picked.</summary>
        public new DateTime? SelectedValue
        {
            get { return base.SelectedValue as DateTime?; }
            set { base.SelectedValue = value; }
        }
    }
}
