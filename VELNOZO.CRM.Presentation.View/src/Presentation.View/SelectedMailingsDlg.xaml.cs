/*
 * A dialog that offers a list of docket numbers in a combo box and striped mailing rows. The
 * caller fills the combo with LoadDockets, shows the window, then reads ButtonCode (1 for OK, 0
 * for cancel) and SelectedDocket.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for SelectedMailingsDlg.xaml
    /// </summary>
    public partial class SelectedMailingsDlg : Window
    {
        private System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(Colors.White);
        private System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(Colors.LightBlue);

        public SelectedMailingsDlg()
        {
            InitializeComponent();
            this.ButtonCode = 0; // 1 -ok , 0 - cancel
        }
        /// <summary>
        /// Zero-based index 0 and other even indexes get stripeOneColor1; odd indexes get
        /// stripeOneColor2.
        /// </summary>
        private void DataGridEnvMailings_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1) // odd
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        /// <summary>
        /// Numbers are added as text in list order and the first one is preselected, so with
        /// dockets 12 and 15 the combo shows "12".
        /// </summary>
        public void LoadDockets(List<int> dockets_nums)
        {
            for (int i = 0; i < dockets_nums.Count; i++)
            {
                comboBoxDocket.Items.Add(dockets_nums[i].ToString());
            }
            comboBoxDocket.SelectedIndex = 0;
        }
        public int ButtonCode // 1 -ok , 0 - cancel
        {
            get;
            set;
        }
        /// <summary>
        /// Parses the combo's displayed text rather than the selected item, so it returns the shown
        /// docket number. Text that isn't an integer makes Convert.ToInt32 throw.
        /// </summary>
        public int SelectedDocket
        {
            get
            {
                return Convert.ToInt32(comboBoxDocket.Text.Trim());
            }
        }
        /// <summary>
        /// OK records 1 and closes; the cancel button below records 0 and closes.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.ButtonCode = 1;
            this.Close();
        }
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.ButtonCode = 0;
            this.Close();
        }
    }
}
