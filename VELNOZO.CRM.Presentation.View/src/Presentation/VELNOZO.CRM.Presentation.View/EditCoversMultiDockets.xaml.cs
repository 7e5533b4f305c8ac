/*
 * Applies one active flag and one set of production-stage flags to several comma-separated docket
 * numbers at once. Execute resets the checkboxes, splits the docket string into docks_list and
 * shows the window modally, while every checkbox click refreshes the status label through
 * CalcDockStat. On OK, every docket first gets its active flag saved; then, only if a stage box
 * differs from the all-false baseline, every docket gets the same stage flags and change list. The
 * caller must set m_conn and m_user_name before OK is pressed.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditCoversMultiDockets.xaml
    /// </summary>
    public partial class EditCoversMultiDockets : Window
    {
        /// <summary>
        /// Baseline that IsStatusChanged compares the checkboxes against; it is set to all-false in
        /// LoadStatus and never loaded per docket, so any checked stage box counts as a change.
        /// </summary>
        private DocksDTO m_d_status;
        /// <summary>
        /// Raw tokens of the docket string; each is trimmed and parsed with Convert.ToInt32 on OK,
        /// so a non-numeric or empty token (as from "12,,13") throws a FormatException there.
        /// </summary>
        private List<string> docks_list = new List<string>();
        /// <summary>
        /// Rebuilt by each IsStatusChanged call and handed unchanged to the database update of
        /// every docket.
        /// </summary>
        private List<string> m_changed_status_list;

        /// <summary>
        /// Connection string given to each SQLUtils created on OK.
        /// </summary>
        public string m_conn;
        public string m_user_name;


        public EditCoversMultiDockets()
        {
            InitializeComponent();
        }


        /// <summary>
        /// LoadStatus and the split must run before ShowDialog, which blocks until the window
        /// closes and during which OK reads docks_list.
        /// </summary>
        public void Execute(string dockets)
        {
            textBlockDocket.Text = dockets;
            LoadStatus();
            char[] delimiterChar = { ',' };
            // Splits on commas only, so "101, 102" gives "101" and " 102"; the spaces are trimmed
            // when parsed.
            string[] temp = dockets.Split(delimiterChar);
            this.docks_list = temp.ToList<string>();
            this.ShowDialog();
        }

        /// <summary>
        /// The label depends only on the checkboxes, so each of these handlers just recomputes it
        /// and writes nothing to the database.
        /// </summary>
        private void checkBoxActive_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxComp_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxRec_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxRev_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxApp_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxPr_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxBin_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void checkBoxProof_Click(object sender, RoutedEventArgs e)
        {
            this.CalcDockStat();
        }

        private void LoadStatus()
        {
            // With Active checked and every stage clear, the first label shown is "In Production".
            this.checkBoxActive.IsChecked = true;

            this.checkBoxRec.IsChecked = false;
            this.checkBoxRev.IsChecked = false;
            this.checkBoxComp.IsChecked = false;
            this.checkBoxProof.IsChecked = false;
            this.checkBoxApp.IsChecked = false;
            this.checkBoxPr.IsChecked = false;
            this.checkBoxBin.IsChecked = false;

            // Fresh all-false baseline; CreativeReceived is included even though no label depends
            // on it.
            this.m_d_status = new DocksDTO();
            m_d_status.CreativeReceived = false;
            m_d_status.CreativeRevision = false;
            m_d_status.CreativeCompleted = false;
            m_d_status.OnProof = false;
            m_d_status.Approved = false;
            m_d_status.Printing = false;
            m_d_status.Bindery = false;

            this.CalcDockStat();
        }

        /// <summary>
        /// Checks run top to bottom and the first match sets the label and returns; the Received
        /// box is never consulted, and Completed matters only once Approved is checked.
        /// </summary>
        private void CalcDockStat()
        {
            if (this.checkBoxActive.IsChecked.Value)
            {
                // In Production
                if (!this.checkBoxRev.IsChecked.Value && !this.checkBoxProof.IsChecked.Value
                    && !this.checkBoxApp.IsChecked.Value && !this.checkBoxPr.IsChecked.Value
                    && !checkBoxBin.IsChecked.Value)
                {
                    this.textBlockDS.Text = "In Production";
                    this.textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    return;
                }

                // On Revision
                if (this.checkBoxRev.IsChecked.Value && !this.checkBoxProof.IsChecked.Value
                    && !this.checkBoxApp.IsChecked.Value && !this.checkBoxPr.IsChecked.Value
                    && !this.checkBoxBin.IsChecked.Value)
                {
                    // Revision alone gives the same "In Production" label as no stages at all.
                    this.textBlockDS.Text = "In Production";
                    this.textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    return;
                }

                // On Proof
                if (!this.checkBoxRev.IsChecked.Value && this.checkBoxProof.IsChecked.Value
                    && !this.checkBoxApp.IsChecked.Value && !this.checkBoxPr.IsChecked.Value
                    && !this.checkBoxBin.IsChecked.Value)
                {
                    this.textBlockDS.Text = "On Proof";
                    this.textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    return;
                }

                // Approved
                if (this.checkBoxApp.IsChecked.Value)
                {
                    // Approved without Completed but with Printing (App+Pr) fails all four inner
                    // tests, fails the later test that needs App clear, and ends as "Unknown".
                    if (!this.checkBoxComp.IsChecked.Value && !this.checkBoxPr.IsChecked.Value
                        && !this.checkBoxBin.IsChecked.Value)
                    {
                        this.textBlockDS.Text = "Approved";
                        this.textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                        return;
                    }

                    if (this.checkBoxApp.IsChecked.Value && this.checkBoxComp.IsChecked.Value &&
                        !this.checkBoxPr.IsChecked.Value && !this.checkBoxBin.IsChecked.Value)
                    {
                        this.textBlockDS.Text = "Ready To Print";
                        this.textBlockDS.Background = System.Windows.Media.Brushes.Orange;
                        return;
                    }

                    if (checkBoxApp.IsChecked.Value && checkBoxComp.IsChecked.Value && checkBoxPr.IsChecked.Value
                        && !checkBoxBin.IsChecked.Value)
                    {
                        this.textBlockDS.Text = "Printed";
                        this.textBlockDS.Background = System.Windows.Media.Brushes.Purple;
                        return;
                    }

                    // Bindery with Approved and Completed gives "Completed" whether or not
                    // Printing is checked.
                    if (checkBoxApp.IsChecked.Value && checkBoxComp.IsChecked.Value && checkBoxBin.IsChecked.Value)
                    {
                        this.textBlockDS.Text = "Completed";
                        this.textBlockDS.Background = System.Windows.Media.Brushes.Green;
                        return;
                    }
                } // if (App)

                // Reached with Revision and Proof both checked and nothing later, since each alone
                // was handled above; that pair also reads "In Production".
                if ((this.checkBoxRev.IsChecked.Value || this.checkBoxProof.IsChecked.Value)
                   && !this.checkBoxApp.IsChecked.Value && !this.checkBoxPr.IsChecked.Value
                   && !this.checkBoxBin.IsChecked.Value)
                {
                    this.textBlockDS.Text = "In Production";
                    this.textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    return;
                }

                // Any other mix, e.g. Printing or Bindery without Approved, shows "Unknown" on
                // white.
                this.textBlockDS.Text = "Unknown";
                this.textBlockDS.Background = System.Windows.Media.Brushes.White;
                return;
            } // checkBoxActive.IsChecked == true

            // DS = CNL
            this.textBlockDS.Text = "Canceled";
            // An unchecked Active box overrides every stage box.
            this.textBlockDS.Background = System.Windows.Media.Brushes.Red;
        }

        /// <summary>
        /// Compares each box with the baseline and names each changed stage; a Received change sets
        /// the result but is not listed under its own name.
        /// </summary>
        private Boolean IsStatusChanged()
        {
            bool changed = false;
            m_changed_status_list = new List<string>();

            if (this.checkBoxRec.IsChecked != m_d_status.CreativeReceived)
                changed = true;

            if (this.checkBoxRev.IsChecked != m_d_status.CreativeRevision)
            {
                m_changed_status_list.Add("Revision");
                changed = true;
            }

            if (this.checkBoxComp.IsChecked != m_d_status.CreativeCompleted)
            {
                m_changed_status_list.Add("Completed");
                changed = true;
            }

            if (this.checkBoxProof.IsChecked != m_d_status.OnProof)
            {
                m_changed_status_list.Add("Proof");
                changed = true;
            }

            if (this.checkBoxApp.IsChecked != m_d_status.Approved)
            {
                m_changed_status_list.Add("Approved");
                changed = true;
            }

            if (this.checkBoxPr.IsChecked != m_d_status.Printing)
            {
                m_changed_status_list.Add("Printing");
                changed = true;
            }

            if (this.checkBoxBin.IsChecked != m_d_status.Bindery)
            {
                m_changed_status_list.Add("Bindery");
                changed = true;
            }

            // "Received" goes last whenever anything changed, so checking only Proof gives
            // ["Proof", "Received"] and only Received gives ["Received"].
            if (changed)
                this.m_changed_status_list.Add("Received");

            return changed;
        }

        /// <summary>
        /// Active flags are saved for every docket before the stage update, and both happen before
        /// the window closes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The active flag is stored as "Y" or "N".
            string s_is_active = "Y";
            if (!this.checkBoxActive.IsChecked.Value)
                s_is_active = "N";

            SQLUtils squ = new SQLUtils(this.m_conn);
            foreach (string s in this.docks_list)
            {
                int dock = Convert.ToInt32(s.Trim());
                squ.SaveCoversDocketData(dock, s_is_active);
            } // foreach (string s in this.docks_list)

            this.UpdateDockStatus();
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns with no database call when no stage box differs from the baseline.
        /// </summary>
        private void UpdateDockStatus()
        {
            if (!this.IsStatusChanged())
                return;

            SQLUtils squ = new SQLUtils(this.m_conn);

            foreach (string s in this.docks_list)
            {
                int dock = Convert.ToInt32(s.Trim());

                // Each docket gets its own DTO, but all carry the same flags from the checkboxes,
                // plus the same user name and change list.
                DocksDTO d_status = new DocksDTO();
                d_status.CreativeReceived = this.checkBoxRec.IsChecked.Value;
                d_status.CreativeRevision = this.checkBoxRev.IsChecked.Value;
                d_status.CreativeCompleted = this.checkBoxComp.IsChecked.Value;
                d_status.OnProof = this.checkBoxProof.IsChecked.Value;
                d_status.Approved = this.checkBoxApp.IsChecked.Value;
                d_status.Printing = this.checkBoxPr.IsChecked.Value;
                d_status.Bindery = this.checkBoxBin.IsChecked.Value;

                squ.UpdateDockStatus(dock, m_user_name, d_status, m_changed_status_list);
            }// foreach loop
        }
    } // EditCoversMultiDockets
} // VELNOZO.CRM.Presentation.View
