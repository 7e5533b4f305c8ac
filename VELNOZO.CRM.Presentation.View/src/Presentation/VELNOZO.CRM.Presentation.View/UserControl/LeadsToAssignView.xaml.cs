/*
 * Shows contacts to assign in the DGAssign grid and mirrors its selection onto each
 * ContactDetailDto's IsSelected flag, with rows striped white and light blue by
 * DataGrid_LoadingRow_1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for LeadsToAssignView.xaml
    /// </summary>
    public partial class LeadsToAssignView : UserControl
    {
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public LeadsToAssignView()
        {
            InitializeComponent();
        }

        private void DataGrid_LoadingRow_1(object sender, DataGridRowEventArgs e)
        {
            // Even indices (0, 2, ...) get white, odd ones light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void DGAssign_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Runs on every change of selected cells: every item is first reset to unselected,
            // then each selected item is set, so the flags match the current selection; items that
            // are not ContactDetailDto are skipped by the empty catch.
            InitSel();

            for (int i = 0; i < DGAssign.SelectedItems.Count; i++)
            {
                try
                {
                    ((VELNOZO.CRM.Service.Contracts.DTO.ContactDetailDto)DGAssign.SelectedItems[i]).IsSelected = true;
                }
                catch
                {

                }
            }
        }

        private void InitSel()
        {
            for (int i = 0; i < DGAssign.Items.Count; i++)
            {
                try
                {
                    ((VELNOZO.CRM.Service.Contracts.DTO.ContactDetailDto)DGAssign.Items[i]).IsSelected = false;
                }
                catch
                {

                }
            }
        }
    }
}
