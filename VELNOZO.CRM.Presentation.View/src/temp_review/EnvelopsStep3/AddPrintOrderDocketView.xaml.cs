/*
 * Shows dockets in a data grid with alternating white and light blue rows. It keeps each
 * DocketProdView's IsChecked flag matching the grid's current selection by clearing every flag and
 * then setting the flags of the selected rows.
 */
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Service.Contracts.DTO;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddPrintOrderDocketView.xaml
    /// </summary>
    public partial class AddPrintOrderDocketView : Window
    {
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public AddPrintOrderDocketView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Index 0 gives (0+1)%2 == 1, so rows at even indexes are white and rows at odd indexes
        /// are light blue. Colouring happens as each row loads.
        /// </summary>
        private void DataGridDockets_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
        }

        /// <summary>
        /// Clearing first matters: without it, rows that were deselected would keep IsChecked set
        /// to true.
        /// </summary>
        private void DataGridDockets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitSelection();
            for (int i = 0; i < this.DataGridDockets.SelectedItems.Count; i++)
            {
                ((DocketProdView)this.DataGridDockets.SelectedItems[i]).IsChecked = true;
            }
        }

        private void InitSelection()
        {
            for (int i = 0; i < this.DataGridDockets.Items.Count; i++)
            {
                // An item that is not a DocketProdView makes the cast throw, and the catch simply
                // skips it.
                try
                {
                    ((DocketProdView)this.DataGridDockets.Items[i]).IsChecked = false;
                }
                catch
                {

                }
            }
        }
    }
}
