/*
 * A dialog holding two grids of EnvelopsArea rows. Each grid's selection is copied into the rows'
 * IsChecked flags, and the rows are striped. The caller reads ButtonCode after the window closes:
 * OK sets 1 and closes. When m_make_cancel is true, closing only hides the window so the same
 * instance can be shown again. A checkbox toggles the first column of the areas grid, which starts
 * hidden.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for SelectEnvAreasDlg.xaml
    /// </summary>
    public partial class SelectEnvAreasDlg : Window
    {
        /// <summary>
        /// 1 after OK, otherwise 0; exposed through ButtonCode.
        /// </summary>
        int m_button_code = 0;
        /// <summary>
        /// When true, Window_Closing_1 cancels the close and hides the window instead.
        /// </summary>
        public bool m_make_cancel = false;
        private System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(Colors.White);
        private System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(Colors.LightBlue);
        public SelectEnvAreasDlg()
        {
            InitializeComponent();
            this.DataGridEnvAreas.Columns[0].Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Redraws dataGridSelAreas; the caller uses it after changing the items or their
        /// properties behind the grid.
        /// </summary>
        public void Refr()
        {
            this.dataGridSelAreas.Items.Refresh();
        }

        private void DataGridEnvAreas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unchecks every area first, so only the rows in the current selection end up with
            // IsChecked true.
            this.InitSel();
            for (int i = 0; i < DataGridEnvAreas.SelectedItems.Count; i++)
            {
                try
                {
                    EnvelopsArea row = (EnvelopsArea)DataGridEnvAreas.SelectedItems[i];
                    row.IsChecked = true;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same reset as InitSel, but for dataGridSelAreas, used by that grid's selection handler.
        /// </summary>
        private void InitSel1()
        {
            for (int i = 0; i < this.dataGridSelAreas.Items.Count; i++)
            {
                try
                {
                    EnvelopsArea row = (EnvelopsArea)dataGridSelAreas.Items[i];
                    row.IsChecked = false;
                }
                catch
                {
                }
            }
        }
        private void InitSel()
        {
            for (int i = 0; i < this.DataGridEnvAreas.Items.Count; i++)
            {
                try
                {
                    EnvelopsArea row = (EnvelopsArea)DataGridEnvAreas.Items[i];
                    row.IsChecked = false;
                }
                catch
                {
                }
            }
        }
        private void DataGridEnvAreas_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Index 0 and other even indexes get white; odd indexes get light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1) // odd
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.m_button_code = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.m_button_code = 0;
        }

        public int ButtonCode
        {
            get
            {
                return this.m_button_code;
            }
            set
            {
                this.m_button_code = value;
            }
        }

        private void Window_Closing_1(object sender, CancelEventArgs e)
        {
            // Hiding instead of closing keeps the window and its grids alive for later reuse.
            e.Cancel = this.m_make_cancel;
            if (this.m_make_cancel)
            {
                this.Hide();
            }
        }

        private void dataGridSelAreas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.InitSel1();
            for (int i = 0; i < this.dataGridSelAreas.SelectedItems.Count; i++)
            {
                try
                {
                    EnvelopsArea row = (EnvelopsArea)this.dataGridSelAreas.SelectedItems[i];
                    row.IsChecked = true;
                }
                catch
                {
                }
            }
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// A checked cbActive hides the areas grid's first column, matching the state set in the
        /// constructor; unchecking shows it.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            string dct1 = this.dataGridSelAreas.Columns[0].Header.ToString();
            if (this.cbActive.IsChecked.Value == true)
            {
                this.DataGridEnvAreas.Columns[0].Visibility = Visibility.Hidden;
                return;
            }
            this.DataGridEnvAreas.Columns[0].Visibility = Visibility.Visible;
        }
    }
}
