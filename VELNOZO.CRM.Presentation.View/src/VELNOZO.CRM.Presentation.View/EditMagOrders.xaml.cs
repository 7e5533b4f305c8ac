/*
 * A window holding a sales data grid whose rows alternate between white and light blue
 * backgrounds, with a method that redraws the grid after its items change.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditMagOrders.xaml
    /// </summary>
    public partial class EditMagOrders : Window
    {        
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public EditMagOrders()
        {
            InitializeComponent();
        }        

        /// <summary>
        /// GetIndex is zero-based, so row 0 gives (0 + 1) % 2 == 1 and turns white, row 1 turns
        /// light blue, and the rows keep alternating.
        /// </summary>
        private void DataGridSales_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
        }

        public void RefreshSalesData()
        {
            DataGridSales.Items.Refresh();
        }
    }
}
