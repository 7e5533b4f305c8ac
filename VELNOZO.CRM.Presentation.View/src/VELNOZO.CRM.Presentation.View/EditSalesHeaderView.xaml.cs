/*
 * Code-behind for a WPF window that stripes its data grid's rows white and light blue as they
 * load, and empties the NAICS search box each time it gains focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditSalesHeaderView.xaml
    /// </summary>
    public partial class EditSalesHeaderView : Window
    {
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        public EditSalesHeaderView()
        {
            InitializeComponent();
        }

        private void dataGridCategs_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so row 0 gives 1 % 2 == 1 and turns white, while row 1 turns
            // light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
        }

        private void NAICS_Search_GotFocus(object sender, RoutedEventArgs e)
        {
            NAICS_Search.Clear();
        }
    }
}
