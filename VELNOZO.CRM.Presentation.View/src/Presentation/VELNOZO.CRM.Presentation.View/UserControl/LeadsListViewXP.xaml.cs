/*
 * Shows leads in a DataGrid with alternating white and light-blue rows and keeps each
 * ClientDetailsDto's IsChecked flag in step with the grid selection. Data arrives through
 * PopulateData, and PleaseWait and PleaseWait1 set and clear a wait message in LBL. Unlike
 * LeadsListView it keeps no column layout, shows no selected count and sets ItemsSource directly
 * rather than through the Dispatcher, so PopulateData has to be called on the control's UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for LeadsListViewXP.xaml
    /// </summary>
    public partial class LeadsListViewXP : UserControl
    {
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public LeadsListViewXP()
        {
            InitializeComponent();
        }

        private void DataGrid_LoadingRow_1(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void DataGrid_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // Every item is unchecked before the selected ones are checked, and items of another
            // type are skipped by the empty catch.
            InitSelection();
            for (int i = 0; i < DataGrid.SelectedItems.Count; i++)
            {
                try
                {
                    ((VELNOZO.CRM.Service.Contracts.DTO.ClientDetailsDto)DataGrid.SelectedItems[i]).IsChecked = true;
                }
                catch
                {

                }
            }
        }

        private void InitSelection()
        {
            for (int i = 0; i < DataGrid.Items.Count; i++)
            {
                try
                {
                    ((VELNOZO.CRM.Service.Contracts.DTO.ClientDetailsDto)DataGrid.Items[i]).IsChecked = false;
                }
                catch
                {

                }
            }
        }

        public void PopulateData(ListCollectionView l)
        {
            DataGrid.ItemsSource = null;
            DataGrid.ItemsSource = l;
        }

        public void PleaseWait()
        {
            LBL.Content = "Please Wait...";
        }

        public void PleaseWait1()
        {
            LBL.Content = "";
        }

      
    }
}
