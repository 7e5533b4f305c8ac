/*
 * A window that edits one SOMEDTO taken from its DataContext and lets the user pick rows in a
 * grid. Once loaded, FillFields copies the SOM into the controls. Save copies them back and closes
 * the dialog with a true result. Changing the grid selection flags the chosen rows, adds their
 * circulation to SELQty and reports the total through OnSelectionDone. The No Docket box swaps the
 * grid and its filters for an ex-in-home date.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddSOMDialog11.xaml
    /// </summary>
    public partial class AddSOMDialog11 : Window
    {
        /// <summary>
        /// running total rebuilt from SELQty on every selection change
        /// </summary>
        private int selected_qty;
        /// <summary>
        /// k is the summed quantity; docket and mailing come from the last selected row
        /// </summary>
        public delegate void SelectionDone(int k, int docket, int mailing);
        public event SelectionDone OnSelectionDone;

        public int SELQty { get; set; }

        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public AddSOMDialog11()
        {
            InitializeComponent();
            // filling waits for Loaded, so a DataContext set by the caller after construction is
            // already in place
            Loaded += (s, e) => FillFields();
        }

        // the SOM being edited (the DataContext): its fields into the boxes
        private void FillFields()
        {
            SOMEDTO som = DataContext as SOMEDTO;
            if (som == null)
                return;
            Title = "SOM " + som.SOM;
            txtQtyDel.Text = som.QTYDelivered.ToString();
            txtQtyOrd.Text = som.QTYOrdered.ToString();
            // Void is held as text, so only the exact string "True" ticks the box
            chkVoided.IsChecked = som.Void == "True";
            chkNoDocket.IsChecked = som.NoDocket;
            dtExInhomeDate.SelectedDate = som.ExDateInHome;
            txtLogisticsNote.Text = som.LogisticsNote;
            txtErrors.Text = som.Err;
        }

        // the boxes into the SOM; the controller saves it (EditSOM)
        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            // hard cast: DataContext must be a SOMEDTO here
            SOMEDTO som = (SOMEDTO)DataContext;
            int qty;
            // a number is stored, blank text stores 0 (qty is 0 after a failed parse), and other
            // text keeps the old value
            if (int.TryParse(txtQtyDel.Text, out qty) || txtQtyDel.Text.Trim() == string.Empty)
                som.QTYDelivered = qty;
            if (int.TryParse(txtQtyOrd.Text, out qty) || txtQtyOrd.Text.Trim() == string.Empty)
                som.QTYOrdered = qty;
            // written back as "True"/"False" so FillFields can read it again
            som.Void = chkVoided.IsChecked == true ? "True" : "False";
            som.NoDocket = chkNoDocket.IsChecked == true;
            som.ExDateInHome = dtExInhomeDate.SelectedDate;
            som.LogisticsNote = txtLogisticsNote.Text;
            // setting DialogResult closes a window shown with ShowDialog
            DialogResult = true;
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selected_qty = this.SELQty;
            // clears every flag first so rows just deselected lose theirs
            InitSelection();
            int nMag = 0;    // picks the correct docket no. when several SOM of the same mailing but different dockets are selected
            int nDocket = 0;
            for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
            {
                SOMEDTO dto = (SOMEDTO)dataGrid.SelectedItems[i];
                dto.IsChecked = true;
                // SELQty 100 with rows of circulation 500 and 250 gives 850
                selected_qty = selected_qty + dto.Circulation;
                // each pass overwrites these, so the last item in SelectedItems wins
                nDocket = dto.Key;
                nMag = dto.mailing_id;
            }
            // also raised when nothing is selected; then docket and mailing stay 0
            if (OnSelectionDone != null) { OnSelectionDone(selected_qty, nDocket, nMag); }
        }

        private void InitSelection()
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                // items that don't cast to SOMEDTO are skipped silently
                try
                {
                    ((SOMEDTO)dataGrid.Items[i]).IsChecked = false;
                }
                catch
                {
                    //Call Back Collection Cast Issues
                }
            }
        }

        public void MakeSelection(int flag)
        {
            // 0 gives single selection, any other value extended
            if (flag == 0)
            {
                this.dataGrid.SelectionMode = DataGridSelectionMode.Single;
            }
            else
            {
                this.dataGrid.SelectionMode = DataGridSelectionMode.Extended;
            }
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var currentRowIndex = e.Row.GetIndex();
            // also sets the window's own border to 0.1 on every side before copying it to the row
            this.BorderThickness = new Thickness(0.1, 0.1, 0.1, 0.1);
            e.Row.BorderThickness = this.BorderThickness;
            e.Row.BorderBrush = Brushes.LightGray;

            // index 0 gives (0+1)%2 == 1, so even rows get white and odd rows light blue
            if ((currentRowIndex + 1) % 2 == 1)
                e.Row.Background = this.stripeOneColor1;
            else
                e.Row.Background = this.stripeOneColor2;
        }

        private void chkNoDocket_Checked(object sender, RoutedEventArgs e)
        {
            // reads the box's current state, so this and the Unchecked handler do the same work
            // for either event
            dtExInhomeDate.Visibility = chkNoDocket.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
            lblExDtInhome.Visibility = chkNoDocket.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
            cmdRefresh.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            cmbYear.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            cmbMonth.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            cmbPub.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            dataGrid.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
        }

        private void chkNoDocket_Unchecked(object sender, RoutedEventArgs e)
        {
            dtExInhomeDate.Visibility = chkNoDocket.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
            lblExDtInhome.Visibility = chkNoDocket.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
            cmdRefresh.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            cmbYear.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            cmbMonth.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            cmbPub.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
            dataGrid.IsEnabled = !chkNoDocket.IsChecked.GetValueOrDefault();
        }
    }
}
