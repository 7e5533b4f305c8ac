// Stand-in for Telerik's RadMaskedTextInput (Telerik UI for WPF, not served by any package registry): a plain WPF
// TextBox without a mask; Value is the text typed (NewContactView reads tb.Value).
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadMaskedTextInput : TextBox
    {
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
