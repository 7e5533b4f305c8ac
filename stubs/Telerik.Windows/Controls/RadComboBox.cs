// Stand-in for Telerik's RadComboBox (Telerik UI for WPF, not served by any package registry): a plain WPF ComboBox.
// The views use only what ComboBox already has (ItemsSource, SelectedItem, DisplayMemberPath, SelectedValuePath,
// SelectionChanged, ...).
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }
}
