/*
 * Lets a user set shared production-status flags for several dockets in one modal dialog. Execute
 * fills the grid, loads the stored flags of the first docket in the list into the checkboxes, and
 * derives a status label and id through CalcDockStat. CalcDockStat runs again on each checkbox
 * click. On OK, UpdateDockStatus writes the flags to every docket in the list, and ShortDocketList
 * gets one entry per docket, all carrying the same status. The caller reads ButtonCode and
 * ShortDocketList after Execute returns, because ShowDialog blocks until the window closes.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for CoordEditMultiDockets.xaml
    /// </summary>
    public partial class CoordEditMultiDockets : Window
    {
        private string m_user;
        private string m_conn;
        /// <summary>
        /// Status id chosen by CalcDockStat: -1 for the ERROR combination, 0 for Unknown, and 2 to
        /// 8 for the production stages. On OK it is copied into each ShortDocketList entry.
        /// </summary>
        private int m_status_id = -1;

        /// <summary>
        /// When false, the approved-to-print label and checkbox are hidden, and UpdateDockStatus
        /// leaves ApprToPrint of the saved records unset.
        /// </summary>
        public bool ShowApprToPrint;
        /// <summary>
        /// Set from the checkbox inside UpdateDockStatus, and only when ShowApprToPrint is true;
        /// then copied into each ShortDocketList entry.
        /// </summary>
        public bool ApprToPrint;
        public CoordEditMultiDockets(bool showApprToPrint)
        {
            InitializeComponent();

            ShowApprToPrint = showApprToPrint;
            if (!ShowApprToPrint)
            {
                lblApprToPrint.Visibility = Visibility.Hidden;
                checkBoxApprToPrint.Visibility = Visibility.Hidden;
            }

            // These four boxes stay hidden, so the user cannot change them. LoadStatus still sets
            // them from the stored record, and CalcDockStat still reads them.
            checkBoxComp.Visibility = Visibility.Hidden;
            checkBoxPr.Visibility = Visibility.Hidden;
            checkBoxBin.Visibility = Visibility.Hidden;
            checkBoxSToPrint.Visibility = Visibility.Hidden;

        }
        /// <summary>
        /// 1 after OK. 0 after Cancel, and reset to 0 when Execute starts, so closing the window
        /// any other way also leaves 0.
        /// </summary>
        public int ButtonCode { get; set; }

        /// <summary>
        /// Filled only by OK, with one entry per grid row; set to null by Cancel.
        /// </summary>
        public List<DocketShortData> ShortDocketList { get; set; }

        private List<CoordViewDataDTO> m_gridList;
        
        public void Execute(List<CoordViewDataDTO> gridList, string user, string conn_str)
        {
            ButtonCode = 0;
            m_user = user;
            m_conn = conn_str;
            m_gridList = gridList;
            dataGrid.ItemsSource = gridList; 
            // The docket type label comes from the first row only, trimmed: "I" gives Insertion,
            // "S" gives Solo, and any other value gives Cover.
            string t = gridList[0].TypeData;
            if (t.Trim() == "I")
                textBoxDocketType.Text = "Insertion";
            else if (t.Trim() == "S")
                textBoxDocketType.Text = "Solo";
            else
                textBoxDocketType.Text = "Cover";
            // LoadStatus runs before ShowDialog so the checkboxes and status label are already
            // filled when the window appears.
            LoadStatus();
            ShowDialog();
        }
 
        private void checkBoxRec_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStat();
        }

        private void checkBoxRev_Click(object sender, RoutedEventArgs e)
        {
            // Revision and proof exclude each other: clicking one sets the other to its opposite,
            // so after either click exactly one of the two is checked.
            if (checkBoxRev.IsChecked.Value)
                checkBoxProof.IsChecked = false;
            else
                checkBoxProof.IsChecked = true;
            CalcDockStat();
        }

        private void checkBoxProof_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxProof.IsChecked.Value)
                checkBoxRev.IsChecked = false;
            else
                checkBoxRev.IsChecked = true;
            CalcDockStat();
        }

        private void checkBoxApp_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStat();
        }

        private void LoadStatus()
        {
            // FirstOrDefault takes the first row's docket, whatever the variable name says; that
            // docket's stored flags stand for all selected dockets.
            var max_docket = m_gridList.Select(p => p.Docket).FirstOrDefault();
            int docket = Convert.ToInt32(max_docket.ToString());

            DocksDTO dockDto = new SQLUtils(m_conn).GetStatusDocks(docket);

            // With no stored record, the checkboxes keep their current states and the status is
            // still computed from them.
            if (dockDto != null)
            {
                checkBoxRec.IsChecked = dockDto.CreativeReceived;
                checkBoxRev.IsChecked = dockDto.CreativeRevision;
                checkBoxComp.IsChecked = dockDto.CreativeCompleted;
                checkBoxProof.IsChecked = dockDto.OnProof;
                checkBoxApp.IsChecked = dockDto.Approved;

                checkBoxApprToPrint.IsChecked = dockDto.ApprToPrint;
                checkBoxSToPrint.IsChecked = dockDto.SToPrint;

                checkBoxPr.IsChecked = dockDto.Printing;
                checkBoxBin.IsChecked = dockDto.Bindery;
            }
            CalcDockStat();
        }
         
        private void CalcDockStat()
        {
            var max_docket = m_gridList.Select(p => p.Docket).FirstOrDefault();
            string docket = max_docket.ToString();

            System.Data.DataTable dt = new SQLUtils(m_conn).GetDocketsHistory(docket);

            // Collects each history row's Approved column as trimmed text such as "True" or
            // "False", in the order the query returns the rows.
            string[] subs = new string[dt.Rows.Count];

            for (int f = 0; f < dt.Rows.Count; f++)
            {
                subs[f] = dt.Rows[f]["Approved"].ToString().Trim();
            }

            // Position of the first "False", or -1 when there is none; the REAPPROVED checks below
            // look only at entries before it.
            int start_index = Array.IndexOf(subs, "False");

            // Branches are tested in order and the first match wins, so a combination that fits
            // several branches gets the earliest one.
            if (checkBoxRev.IsChecked.Value == false &&
                checkBoxProof.IsChecked.Value == false && checkBoxApp.IsChecked.Value == false 
                && checkBoxSToPrint.IsChecked.Value == false 
                && checkBoxPr.IsChecked.Value == false 
                && checkBoxBin.IsChecked.Value == false)
            {
                textBlockDS.Text = "In Production";
                textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                m_status_id = 2;
            }
            else if (checkBoxRev.IsChecked.Value == true && checkBoxProof.IsChecked.Value == false &&
                checkBoxApp.IsChecked.Value == false && checkBoxSToPrint.IsChecked.Value == false 
                && checkBoxPr.IsChecked.Value == false && checkBoxBin.IsChecked.Value == false)
            {
                textBlockDS.Text = "In Production";
                textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                m_status_id = 2;
            }
            else if (checkBoxRev.IsChecked.Value == false && checkBoxProof.IsChecked.Value == true &&
                checkBoxApp.IsChecked.Value == false && checkBoxSToPrint.IsChecked.Value == false 
                && checkBoxPr.IsChecked.Value == false && checkBoxBin.IsChecked.Value == false)
            {
                textBlockDS.Text = "On Proof Depending";
                textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                m_status_id = 2;
            }
            else if (checkBoxApp.IsChecked.Value == true && checkBoxApprToPrint.IsChecked.Value == false
                && checkBoxComp.IsChecked.Value == false && checkBoxSToPrint.IsChecked.Value == false && checkBoxPr.IsChecked.Value == false && checkBoxBin.IsChecked.Value == false)
            {
                textBlockDS.Text = "Approved";
                textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                m_status_id = 3;
            }
            else if (checkBoxApp.IsChecked.Value == true && (checkBoxComp.IsChecked.Value != checkBoxApprToPrint.IsChecked.Value)
                && checkBoxSToPrint.IsChecked.Value == false && checkBoxPr.IsChecked.Value == false && checkBoxBin.IsChecked.Value == false)
            {
                // Needs a "True" before the first "False". For example, ["True","False","True"]
                // gives start_index 1 and a "True" at 0, so the label is REAPPROVED. With
                // ["False","True"], start_index is 0 and the label stays Ready To Print.
                if (checkBoxApp.IsChecked.Value && start_index > 0 && Array.IndexOf(subs, "True", 0, start_index) >= 0)
                    textBlockDS.Text = "REAPPROVED";
                else
                    textBlockDS.Text = "Ready To Print";
                textBlockDS.Background = System.Windows.Media.Brushes.Orange;
                m_status_id = 4;
            }
            else if (checkBoxApp.IsChecked.Value == true && checkBoxComp.IsChecked.Value == true && checkBoxApprToPrint.IsChecked.Value == true
                && checkBoxSToPrint.IsChecked.Value == false && checkBoxPr.IsChecked.Value == false && checkBoxBin.IsChecked.Value == false)
            {
                if (checkBoxApp.IsChecked.Value && start_index > 0 && Array.IndexOf(subs, "True", 0, start_index) >= 0)
                    textBlockDS.Text = "REAPPROVED";
                else
                    textBlockDS.Text = "Ready To Print/Mail";
                textBlockDS.Background = System.Windows.Media.Brushes.Orange;
                m_status_id = 5;
            }
            else if (checkBoxApp.IsChecked.Value == true && (checkBoxComp.IsChecked.Value == true || checkBoxApprToPrint.IsChecked.Value == true)
                && checkBoxSToPrint.IsChecked.Value == true && checkBoxPr.IsChecked.Value == false && checkBoxBin.IsChecked.Value == false)
            {
                textBlockDS.Text = "Sent To Print";
                textBlockDS.Background = System.Windows.Media.Brushes.Brown;
                m_status_id = 6;
            }
            else if (checkBoxApp.IsChecked.Value == true && (checkBoxComp.IsChecked.Value == true || checkBoxApprToPrint.IsChecked.Value == true)
                && checkBoxPr.IsChecked.Value == true && checkBoxBin.IsChecked.Value == false)
            {
                textBlockDS.Text = "Printed";
                textBlockDS.Background = System.Windows.Media.Brushes.Purple;
                m_status_id = 7;
            }
            else if (checkBoxApp.IsChecked.Value == true && (checkBoxComp.IsChecked.Value == true || checkBoxApprToPrint.IsChecked.Value == true) && checkBoxBin.IsChecked.Value == true)
            {
                textBlockDS.Text = "In Stock";
                textBlockDS.Background = System.Windows.Media.Brushes.Green;
                m_status_id = 8;
            }
            // Error statuses
            else if ((checkBoxRev.IsChecked.Value == true || checkBoxProof.IsChecked.Value == true) && checkBoxApp.IsChecked.Value == false &&
                (checkBoxSToPrint.IsChecked.Value == true || checkBoxPr.IsChecked.Value == true || checkBoxBin.IsChecked.Value == true))
            {
                textBlockDS.Text = "ERROR";
                textBlockDS.Background = System.Windows.Media.Brushes.HotPink;
                m_status_id = -1;
            }
            else
            {
                textBlockDS.Text = "Unknown";
                textBlockDS.Background = System.Windows.Media.Brushes.White;
                m_status_id = 0;
            }
            // An unmatched combination with Approved checked falls back to Approved. For example,
            // Approved plus Printing with neither completed nor approved-to-print matches no
            // branch above, so it ends here as status 3.
            if (textBlockDS.Text == "Unknown")
            {
                if (checkBoxApp.IsChecked.Value == true)
                {
                    textBlockDS.Text = "Approved";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                    m_status_id = 3;
                }
            }

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 1;
            // Runs before the list is built because it sets ApprToPrint, which each entry copies.
            UpdateDockStatus();
            ShortDocketList = new List<DocketShortData>();
            // Every entry gets the same status id and label, computed once for the first docket.
            for (int i = 0; i < m_gridList.Count; i++)
            {
                DocketShortData s = new DocketShortData();
                s.DocketNum = (int)m_gridList[i].Docket;
                s.StatusID = m_status_id;
                s.StausStr = textBlockDS.Text.Trim();
                s.ShowApprToPrint = ShowApprToPrint;
                s.ApprToPrint = ApprToPrint;
                ShortDocketList.Add(s);
            }
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            ShortDocketList = null;
            Close();
        }

        private void UpdateDockStatus()
        {
            SQLUtils u = new SQLUtils(m_conn);
            // Each docket gets its own record and its own update call.
            for (int i = 0; i < m_gridList.Count; i++)
            {
                int docket = (int)m_gridList[i].Docket;
                DocksDTO dockDto = new DocksDTO();
                dockDto.CreativeReceived = (bool)checkBoxRec.IsChecked;
                dockDto.CreativeRevision = checkBoxRev.IsChecked.Value;
                // Completed, printing, bindery and sent-to-print come from each row's own data,
                // not the checkboxes, so they keep per-docket values. The other flags become equal
                // across all dockets.
                dockDto.CreativeCompleted = m_gridList[i].CreativeComplete;
                dockDto.OnProof = checkBoxProof.IsChecked.Value;
                dockDto.Approved = checkBoxApp.IsChecked.Value;
                dockDto.Printing = m_gridList[i].Printing;
                dockDto.Bindery = m_gridList[i].Bindery;

                dockDto.SToPrint = m_gridList[i].SToPrint;
                // Without ShowApprToPrint, the record's ApprToPrint keeps the default of a new
                // DocksDTO.
                if (ShowApprToPrint)
                {
                    ApprToPrint = checkBoxApprToPrint.IsChecked.Value;
                    dockDto.ApprToPrint = ApprToPrint;
                }
                u.UpdateDockStatus(docket, m_user, dockDto, (List<string>)null);
            }
        }
    }
}
