/*
 * Shows a modal window for setting status flags on a group of coordination rows in bulk and saving
 * them. Execute binds the rows to the grid, labels the docket type from the first row, then blocks
 * in ShowDialog until the window closes. Each header checkbox handler copies its checked state
 * onto one flag of every row. The OK handler turns each row and the current user into a status
 * object and saves the whole list in one call. ButtonCode tells the caller which button closed the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System.Collections.Generic;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for CoordMultiDocketsAppr.xaml
    /// </summary>
    public partial class CoordMultiDocketsAppr : Window
    {
        private int m_status_id = -1;
        private string m_user;
        private string m_conn;
        public bool ShowApprToPrint;
        public bool ApprToPrint;
        List<CoordViewDataDTO> m_gridList;

        public CoordMultiDocketsAppr(bool showApprToPrint)
        {
            InitializeComponent();
        }

        public int ButtonCode { get; set; }

        public List<DocketShortData> ShortDocketList { get; set; }

        public void Execute(List<CoordViewDataDTO> gridList, string user, string conn_str)
        {
            // Reset here so a value from an earlier run of the same window doesn't carry over;
            // only the OK handler sets it to 1.
            ButtonCode = 0;

            m_user = user;
            m_conn = conn_str;

            m_gridList = gridList;
            dataGrid.ItemsSource = m_gridList;
            // Only the first row decides the type label, and an empty list throws here. The value
            // is trimmed before comparing, so " S " becomes "S" and shows "Solo". Any value other
            // than "I" or "S", including an empty one, shows "Cover".
            string type = gridList[0].TypeData;
            if (type.Trim() == "I")
                textBoxDocketType.Text = "Insertion";
            else if(type.Trim() == "S")
                textBoxDocketType.Text = "Solo";
            else
                textBoxDocketType.Text = "Cover";
            // ShowDialog blocks, so Execute returns only after OK, Cancel or the window is closed
            // another way. Closing it another way leaves ButtonCode at 0.
            this.ShowDialog();
        }

        private void ArtHeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                foreach (CoordViewDataDTO data in m_gridList)
                {
                    // An unset (indeterminate) checkbox state is written to every row as false.
                    data.ArtApproved = chkBox.IsChecked.GetValueOrDefault();
                }
            }

            // Refresh re-reads every item so the grid shows the flags just set on the underlying
            // row objects.
            dataGrid.Items.Refresh();
        }

        private void ApprPrintHeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                foreach (CoordViewDataDTO data in m_gridList)
                {
                    data.ApprovalToPrint = chkBox.IsChecked.GetValueOrDefault();
                }
            }

            dataGrid.Items.Refresh();
        }

        private void CRReceivedHeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                foreach (CoordViewDataDTO data in m_gridList)
                {
                    data.CRReceived = chkBox.IsChecked.GetValueOrDefault();
                }
            }

            dataGrid.Items.Refresh();

        }

        private void CRRevisionedHeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                foreach (CoordViewDataDTO data in m_gridList)
                {
                    data.CRRevisioned = chkBox.IsChecked.GetValueOrDefault();
                }
            }

            dataGrid.Items.Refresh();
        }

        private void OnProofedHeaderCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                foreach (CoordViewDataDTO data in m_gridList)
                {
                    data.OnProofed = chkBox.IsChecked.GetValueOrDefault();
                }
            }

            dataGrid.Items.Refresh();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Set before the save, so the caller sees 1 even when the update below reports
            // failure.
            ButtonCode = 1;

            SQLUtils sql = new SQLUtils(m_conn);

            List<DocketStatusDTO> docketList = new List<DocketStatusDTO>();
            foreach (CoordViewDataDTO data in m_gridList)
            {
                DocketStatusDTO docket = new DocketStatusDTO();
                docket.UserName = m_user;
                docket.Docket = data.Docket;
                docket.CRReceived = data.CRReceived;
                docket.CRRevisioned = data.CRRevisioned;
                docket.OnProofed = data.OnProofed;
                docket.ArtApproved = data.ArtApproved;
                docket.ApprovalToPrint = data.ApprovalToPrint;
                docketList.Add(docket);
            }

            // All rows go in one call. A result of exactly 1 counts as success and any other value
            // as failure. The window closes in both cases.
            int res = sql.UpdateInsertMultiDocketStatus(docketList);
            if (res == 1)
            {
                MessageBox.Show("Dockets' status have been successfully updated");
            }
            else
            {
                MessageBox.Show("Dockets' status update failed");
            }

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            // Cleared so a caller reading this list after Cancel gets null.
            ShortDocketList = null;
            this.Close();
        }
    }
}
