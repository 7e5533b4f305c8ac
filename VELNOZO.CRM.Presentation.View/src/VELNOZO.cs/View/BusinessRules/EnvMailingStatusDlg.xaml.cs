/*
 * Runs a modal dialog where the user picks a mailing status and, for a cancellation, a reason
 * loaded from the cancellation-reasons table. Callers set ConnStr, then call Execute, which fills
 * both lists and blocks in ShowDialog. Afterwards they read ButtonCode (1 after OK, 0 after Cancel
 * or closing the window), the status code, the reason and MakeSynchr. The selection handlers keep
 * OK, the reason list and the synch checkbox in step with the chosen status.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EnvMailingStatusDlg.xaml
    /// </summary>
    public partial class EnvMailingStatusDlg : Window
    {
        public string ConnStr { set; get; }

        public EnvMailingStatusDlg()
        {
            InitializeComponent();
            MakeSynchr = 0;
            checkBoxSynch.IsChecked = false;
            checkBoxSynch.IsEnabled = false;
        }

        private string _SelectedReason { set; get; }
        private string _SelectedStatus { set; get; }
        public int ButtonCode { set; get; }

        public int MakeSynchr { set; get; }

        public string getSelectedReason()
        {
            return _SelectedReason;
        }
        public string getSelectedStatus()
        {
            return _SelectedStatus;
        }

        /// <summary>
        /// ConnStr must be set before this call, because LoadReasons queries the reasons with it.
        /// OK and the reason list start disabled until a status is chosen.
        /// </summary>
        public void Execute()
        {
            LoadStatus();
            LoadReasons();

            btnOK.IsEnabled = false;
            cbReason.IsEnabled = false;

            ButtonCode = 0;
            this.ShowDialog();
        }


        private void LoadStatus()
        {
            cbStatus.Items.Add("Active");
            cbStatus.Items.Add("Pending");
            cbStatus.Items.Add("Cancel");
        }

        private void LoadReasons()
        {
            SQLUtils assoc1 = new SQLUtils(this.ConnStr);
            DataTable table = assoc1.GetCancellationReasons();

            for (int i = 0; i < table.Rows.Count; i++)
            {
                String sReason = table.Rows[i]["Reason"].ToString();
                cbReason.Items.Add(sReason);
            }

        }

        /// <summary>
        /// Indexes 0 and 1 are Active and Pending, in the order LoadStatus adds them. Only Cancel
        /// (index 2) enables the reason list and the synch option, and choosing Active or Pending
        /// clears both.
        /// </summary>
        private void cbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbStatus.SelectedIndex == 0 || cbStatus.SelectedIndex == 1)
            {
                cbReason.SelectedIndex = -1;
                cbReason.IsEnabled = false;
                checkBoxSynch.IsChecked = false;
                MakeSynchr = 0;
                checkBoxSynch.IsEnabled = false;
            }
            else
            {
                cbReason.IsEnabled = true;
                checkBoxSynch.IsChecked = false;
                checkBoxSynch.IsEnabled = true;
            }

            this.MakeOK();
        }

        private void cbReason_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.MakeOK();
        }

        /// <summary>
        /// Active or Pending allow OK at once, while Cancel allows it only once a reason is picked.
        /// </summary>
        private void MakeOK()
        {
            if (cbStatus.SelectedIndex == 0 || cbStatus.SelectedIndex == 1)
            {
                btnOK.IsEnabled = true;
                return;
            }

            if (cbReason.SelectedIndex == -1)
            {
                btnOK.IsEnabled = false;
                return;
            }

            btnOK.IsEnabled = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Maps the list position to a stored code: Active gives an empty string, Pending gives
            // P, and anything else gives C.
            if (cbStatus.SelectedIndex == 0)
            {
                _SelectedStatus = "";
            }
            else if (cbStatus.SelectedIndex == 1)
            {
                _SelectedStatus = "P";
            }
            else
            {
                _SelectedStatus  = "C";
            }

            // The reason is empty when none is selected, as happens for Active and Pending because
            // their handler clears the reason selection.
            if (cbReason.SelectedValue == null)
            {
                _SelectedReason  = "";
            }
            else
            {
                _SelectedReason = cbReason.SelectedValue.ToString().Trim();
            }

            ButtonCode = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            this.Close();
        }

        private void checkBoxSynch_Click(object sender, RoutedEventArgs e)
        {
            // MakeSynchr mirrors the checkbox as 1 when checked and 0 when unchecked.
            if (checkBoxSynch.IsChecked.Value == true)
            {
                MakeSynchr = 1;
            }
            else
            {
                MakeSynchr = 0;
            }
        }
    }
}
