/*
 * A modal dialog that picks a contract status and, for a cancellation, a reason and a flag for
 * syncing with QB. The caller sets CancellationReasons, calls Excecute and then reads
 * StatusResult, SelectedStatus, SelectedReason and MakeSynchrQB. The reason list and the sync
 * checkbox are enabled only while the Cancel status is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ContractStatusDlg.xaml
    /// </summary>
    public partial class ContractStatusDlg : Window
    {
        private int m_selected_status;
        private string m_selected_reason;
        private int m_result;

        /// <summary>
        /// Holds the combo index once OK is pressed: 0 Active, 1 Cancel, 2 Pending, 3 Inter.
        /// </summary>
        public int SelectedStatus
        {
            get
            {
                return m_selected_status;
            }
            set
            {
                m_selected_status = value;
            }
        }

        public int MakeSynchrQB { get; set; } // 0 - no, 1 - yes
        public string SelectedReason
        {
            get
            {
                return m_selected_reason; 
            }
            set
            {
                m_selected_reason = value;
            }
        }

        /// <summary>
        /// 1 after OK. It stays 0 after Cancel or when the window is closed any other way.
        /// </summary>
        public int StatusResult
        {
            get
            {
                return m_result;
            }
            set
            {
                m_result = value;
            }
        }

        /// <summary>
        /// Must be assigned before Excecute, because PopulateReasons iterates over it.
        /// </summary>
        public List<string> CancellationReasons { get; set; }

        public ContractStatusDlg()
        {
            InitializeComponent();

            MakeSynchrQB = 0;
           
            checkBoxSynchronize.IsEnabled = false;
            checkBoxSynchronize.IsChecked = false;
            // The order of these items defines the SelectedStatus values; index 1 is the
            // cancellation case checked elsewhere.
            cbStatus.Items.Add("Active");
            cbStatus.Items.Add("Cancel");
            cbStatus.Items.Add("Pending");
            cbStatus.Items.Add("Inter");
            
            cbStatus.SelectedIndex = 0;
            m_result = 0;
        }

        public void Excecute()
        {

            PopulateReasons();

            
            ShowDialog();
        }

        /// <summary>
        /// Fills the reason combo but leaves it disabled with nothing selected until Cancel is
        /// chosen.
        /// </summary>
        private void PopulateReasons()
        {
             
            foreach (var text in CancellationReasons)
            {
                cbReasons.Items.Add(text);
                cbReasons.IsEnabled = false;
                cbReasons.SelectedIndex = -1;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            m_result = 1;
            m_selected_status = cbStatus.SelectedIndex;
            // Only a cancellation carries a reason, read from the selected item's text. Every
            // other status clears the reason.
            if (m_selected_status == 1)
                m_selected_reason = cbReasons.SelectedValue.ToString().Trim();
            else
                m_selected_reason = "";

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            m_result = 0;
            this.Close();
        }

        /// <summary>
        /// Selecting Cancel enables the reasons, preselects the first one and enables the sync
        /// checkbox. Any other status disables both and clears them. The checkbox is unchecked on
        /// every status change.
        /// </summary>
        private void cbStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbStatus.SelectedIndex != 1)
            {
                cbReasons.IsEnabled = false;
                cbReasons.SelectedIndex = -1;
                checkBoxSynchronize.IsChecked = false;
                checkBoxSynchronize.IsEnabled = false;
            }
            else
            {
                cbReasons.IsEnabled = true;
                cbReasons.SelectedIndex = 0;
                checkBoxSynchronize.IsChecked = false;
                checkBoxSynchronize.IsEnabled = true;
           }

    }

        /// <summary>
        /// Maps the checkbox state to 1 or 0 when the user clicks it.
        /// </summary>
        private void checkBoxSynchronize_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxSynchronize.IsChecked.Value)
                MakeSynchrQB = 1;
            else
                MakeSynchrQB = 0;
        }
    }
}
