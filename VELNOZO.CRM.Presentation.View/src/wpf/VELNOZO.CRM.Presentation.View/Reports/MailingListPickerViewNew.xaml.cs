/*
 * A WPF window whose code only stripes the mailings grid, alternating white and light-blue row
 * backgrounds by row index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Interaction logic for MalingListPickerViewNew.xaml
    /// </summary>
    public partial class MalingListPickerViewNew : Window
    {
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        public MalingListPickerViewNew()
        {
            InitializeComponent();
        }

        private void dataGridMailings_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row 0 gives (0+1)%2 == 1, so it is white, and row 1 is light blue. Even indices are
            // white and odd indices are light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)

            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
    }
}
