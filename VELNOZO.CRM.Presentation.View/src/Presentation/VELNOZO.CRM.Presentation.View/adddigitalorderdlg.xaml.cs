/*
 * A WPF dialog that lists month rows in a grid, shades them in alternating stripes, and keeps each
 * row's DigitalMonths IsChecked flag in step with the grid's current selection. Each selection
 * change also raises OnSelectMonths with the number of selected rows. The export checkbox is
 * stored in MakeExport as 1 or 0.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddDigitalOrderDlg.xaml
    /// </summary>
    public partial class AddDigitalOrderDlg : Window
    {
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public delegate void SelectMonths(int qty);
        public event SelectMonths OnSelectMonths;
        public int MakeExport { get; set; }

        public AddDigitalOrderDlg()
        {
            InitializeComponent();
            // Starting unchecked with MakeExport at 0 keeps the checkbox and the property in
            // agreement before any click.
            cbExport.IsChecked = false;
            MakeExport = 0;
        }

        private void dataGridMonth_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rowIndex = e.Row.GetIndex();

            BorderThickness = new Thickness(0.1, 0.1, 0.1, 0.1);
            e.Row.BorderThickness = BorderThickness;
            e.Row.BorderBrush = Brushes.LightGray;
            // Zero-based even rows get white and odd rows light blue; for example, index 0 gives 1
            // % 2 == 1 (white) and index 1 gives 0 (light blue).
            if ((rowIndex + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        /// <summary>
        /// To deselect all data rows -> difference from previous selections
        /// </summary>
        private void InitSelection()
        {
            for (int i = 0; i < dataGridMonth.Items.Count; i++)
            {
                try
                {
                    ((DigitalMonths)dataGridMonth.Items[i]).IsChecked = false;
                }
                catch { }
            }


        }

        private void dataGridMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing every flag first means rows that were deselected lose their mark, so
            // IsChecked ends up matching exactly the current selection.
            InitSelection();
            for (int i = 0; i < dataGridMonth.SelectedItems.Count; i++)
            {
                ((DigitalMonths)dataGridMonth.SelectedItems[i]).IsChecked = true;
            }
            // The count is only passed on when there is at least one subscriber.
            if (OnSelectMonths != null)
            {
                OnSelectMonths(dataGridMonth.SelectedItems.Count);
            }


        }

        public int GetSelected()
        {
            return dataGridMonth.SelectedItems.Count;
        }

        private void cbExport_Click(object sender, RoutedEventArgs e)
        {
            // A checked box gives 1 and anything else gives 0.
            if (cbExport.IsChecked.Value == true)
                MakeExport = 1;
            else
                MakeExport = 0;
        }
    }
}
