/*
 * A modal WPF dialog that lets the user pick a cover order status (Active, Pending or Cancel). For
 * Cancel only, the user may also ask for synchronisation. After closing, BtnCode, SelectedStatus
 * and MakeSynch report the choice to the caller.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ChangeCoverOrderStatus.xaml
    /// </summary>
    public partial class ChangeCoverOrderStatus : Window
    {
        #region PROPERTIES
        public int BtnCode { get; set; }
        /// <summary>
        /// The combo index, not a text value: 0 is Active, 1 is Pending, 2 is Cancel, in the order
        /// LoadStatus adds them.
        /// </summary>
        public int SelectedStatus { get; set; }
        /// <summary>
        /// 1 when synchronisation is requested, otherwise 0.
        /// </summary>
        public int MakeSynch { get; set; }

        #endregion

        #region CONSTRUCTOR
        
        public ChangeCoverOrderStatus()
        {
            InitializeComponent();
            // The items must be added before SelectedIndex is set, or index 0 would not exist.
            LoadStatus();
            this.comboStatus.SelectedIndex = 0;
            SelectedStatus = 0;
            BtnCode = 0;
            MakeSynch = 0; // нет синхронизации
            this.checkBoxSynch.IsChecked = false;
            this.checkBoxSynch.IsEnabled = false;
        }
        #endregion

        #region Event Handlers

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Read only on OK, so after Cancel SelectedStatus stays 0.
            SelectedStatus = this.comboStatus.SelectedIndex;
            this.BtnCode = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.BtnCode = 0;
            this.Close();

        }

        #endregion
        private void LoadStatus()
        {
            this.comboStatus.Items.Add("Active");
            this.comboStatus.Items.Add("Pending");
            this.comboStatus.Items.Add("Cancel");
        }

        private void checkBoxSynch_Click(object sender, RoutedEventArgs e)
        {
            // The Click event fires only for user clicks, so MakeSynch follows what the user
            // chose.
            if (this.checkBoxSynch.IsChecked.Value)
            {
                MakeSynch = 1;
            }
            else
            {
                MakeSynch = 0;
            }
        }

        private void comboStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 2 is Cancel, the only status for which the synchronisation box is enabled.
            if (this.comboStatus.SelectedIndex == 2)
            {
                // можно делать синхронизацию
                this.checkBoxSynch.IsEnabled = true;
                this.checkBoxSynch.IsChecked = false;
            }
            else
            {
                this.checkBoxSynch.IsEnabled = false;
                this.checkBoxSynch.IsChecked = false;
                // Setting IsChecked in code does not raise Click, so MakeSynch must be reset here
                // by hand.
                MakeSynch = 0;
            }
        }
    }
}
