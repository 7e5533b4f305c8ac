/*
 * A modal WPF window for viewing and editing one covers docket: its header fields, each cover's
 * approval flag, and a set of production-stage checkboxes. Execute stores the docket number, fills
 * the header and grid from SQLUtils rows, then loads the saved stage flags and shows the dialog.
 * LoadStatus keeps the loaded flags in m_d_status so that IsStatusChanged can later compare the
 * checkboxes against them. The checkbox click handlers rerun CalcDockStatNew, which rereads the
 * docket history, picks a status label and colour, and sets is_limit; LoadStatus uses is_limit to
 * lock checkboxes. btnOK_Click and Button_Click_1 both save the header and any changed stages
 * before closing; btnOK_Click also saves cover approvals, and Button_Click_1 hands the covers to
 * RepHost for printing.
 */
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Логика взаимодействия для EditCoversDock.xaml
    /// </summary>
    public partial class EditCoversDock : Window
    {
        /// <summary>
        /// Connection string given to every SQLUtils instance created here. It has to be set before
        /// Execute, because LoadDocketData runs the first query with it.
        /// </summary>
        public string m_conn;
        /// <summary>
        /// Passed to SQLUtils.UpdateDockStatus together with the changed stage flags.
        /// </summary>
        public string m_user_name;
        /// <summary>
        /// Checked against 0, 5 and 9 in LoadStatus; for any other value, a true is_limit disables
        /// most of the stage checkboxes.
        /// </summary>
        public int MDI { get; set; }
        public bool IsFr { get; set; }
        public string UserDiv { get; set; }

        public bool CanViewHist { get; set; } // Разрешить просмотр истории

        /// <summary>
        /// Receives the client data and header built by Button_Click_1. It must be non-null before
        /// that handler runs, because it is called after the window has closed.
        /// </summary>
        public IReportHostController RepHost;

        /// <summary>
        /// Set only by Execute and used as the key for every load and save in this window.
        /// </summary>
        private int m_dock_num;
        /// <summary>
        /// Stage flags as loaded from the database, or a default DocksDTO when none exist.
        /// IsStatusChanged compares the checkboxes against this snapshot, so it must not be
        /// replaced after LoadStatus.
        /// </summary>
        private DocksDTO m_d_status;

        /// <summary>
        /// Rebuilt on every IsStatusChanged call. It holds the names of the changed stages, which
        /// are passed to SQLUtils.UpdateDockStatus.
        /// </summary>
        private List<string> m_changed_status_list;

        /// <summary>
        /// Written by CalcDockStatNew, which sets it true for "Ready To Print/Mail" and every later
        /// stage, and by CalcDockStat in its ERROR case. LoadStatus reads it right after its own
        /// CalcDockStatNew call to decide whether to lock the checkboxes.
        /// </summary>
        private bool is_limit;

        /// <summary>
        /// The order of calls matters: both loaders read m_dock_num, and the status computation
        /// inside LoadStatus reads textBlockDocket, which LoadDocketData fills. If the docket query
        /// returns no rows, a message is shown and the window never opens.
        /// </summary>
        public void Execute(int dock_num)
        {
            m_dock_num = dock_num;

            if (!LoadDocketData())
            {
                MessageBox.Show("Docket not found or cancelled");
                return;
            }

            LoadStatus();

            // Modal; blocks until one of the handlers that call Close runs.
            ShowDialog();
        }
        /// <summary>
        /// Approval changes made through ApprStItem_Click, with at most one entry per cover ID
        /// holding the latest "Y" or "N". btnOK_Click saves it when the docket stays active; with
        /// no toggles the list is empty when sent.
        /// </summary>
        List<CoversDocketData> m_l = new List<CoversDocketData>();
        /// <summary>
        /// Scratch list rebuilt in btnOK_Click when the docket is cancelled, carrying every grid
        /// cover with "N".
        /// </summary>
        List<CoversDocketData> m_l2 = new List<CoversDocketData>();
        public EditCoversDock()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Copies the Comp state into ApprPr before recomputing, so the two usually move together.
        /// With both true and no later stage, CalcDockStatNew shows "Ready To Print/Mail" and sets
        /// is_limit; with exactly one true it shows "Ready To Print". Clicking ApprPr on its own
        /// can still make them differ.
        /// </summary>
        private void checkBoxComp_Click(object sender, RoutedEventArgs e)
        {
            checkBoxApprPr.IsChecked = checkBoxComp.IsChecked;

            CalcDockStatNew();
        }

        /// <summary>
        /// Like the other stage click handlers, this only recomputes the status label and nothing
        /// is saved until OK or print. Each recompute queries the docket history again.
        /// </summary>
        private void checkBoxRec_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxRev_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxApp_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxSToPrint_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxPr_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxBin_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxProof_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        /// <summary>
        /// Builds one CoversDocketData per returned row, with one extra approval query per cover.
        /// It then fills the header controls from the first row and binds the list to the grid.
        /// With no rows it returns false and leaves the controls untouched.
        /// </summary>
        private bool LoadDocketData()
        {
            // A fresh SQLUtils is created for each operation here, always from m_conn.
            SQLUtils sqlUtils = new SQLUtils(m_conn);

            var data = sqlUtils.LoadCoversDocketData(m_dock_num);

            if (data.Rows.Count == 0)
            {
               return false;
            }
            List<CoversDocketData> l = new List<CoversDocketData>();
            {
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    CoversDocketData ddd = new CoversDocketData();

                    // ECID must be an integer string; a blank or non-numeric value throws here,
                    // unlike QTY below.
                    int cov_id = Convert.ToInt32(data.Rows[i]["ECID"].ToString());

                    ddd.CoverID = cov_id;
                    var appdt = sqlUtils.GetCoversAppr(m_dock_num, cov_id);
                    // With no approval row the cover shows as not approved. The value is padded
                    // with seven spaces for display, and ApprStItem_Click trims it before
                    // comparing.
                    if (appdt.Rows.Count == 0)
                    {
                        ddd.Appr = "       N";
                    }
                    else
                    {
                        ddd.Appr = "       " + appdt.Rows[0]["Approval"].ToString();
                    }
                    ddd.Div = data.Rows[i]["CompDiv"].ToString();
                    // mailing_id, like ECID, is converted with no fallback.
                    ddd.mailing_id = Convert.ToInt32(data.Rows[i]["mailing_id"].ToString());
                    ddd.mailing_name = data.Rows[i]["code"].ToString();
                    ddd.Cover = data.Rows[i]["name"].ToString();
                    ddd.zone = data.Rows[i]["zone"].ToString();
                    ddd.Client = data.Rows[i]["companyname"].ToString();
                    ddd.REP = data.Rows[i]["REP"].ToString();
                    int q;
                    // A blank or non-numeric QTY becomes 0 instead of aborting the load.
                    try
                    {
                        q = Convert.ToInt32(data.Rows[i]["QTY"].ToString());
                    }
                    catch
                    {
                        q = 0;
                    }
                    ddd.QTY = q;

                    // Kept as raw text; only an exact "Y" later counts as active.
                    string s = data.Rows[i]["Active"].ToString();
                    ddd.active = s;

                    ddd.instr = data.Rows[i]["Instr"].ToString();
                    ddd.art_notes = data.Rows[i]["ArtNotes"].ToString();
                    ddd.AcctNotes = data.Rows[i]["AcctNotes"].ToString();
                    ddd.sheets = data.Rows[i]["Sheets"].ToString();
                    ddd.location = data.Rows[i]["Location"].ToString();
                    ddd.name = data.Rows[i]["DName"].ToString();

                    ddd.docketnum = m_dock_num;

                    // Coord is set only when Short is non-blank, e.g. Coord "AB" with Short "X"
                    // gives "AB (X)". A blank Short leaves Coord at its default value.
                    string short1 = data.Rows[i]["Short"].ToString();
                    if (short1.Trim() != string.Empty)
                    {
                        ddd.Coord = data.Rows[i]["Coord"].ToString() + " (" + short1 + ")";
                    }

                    l.Add(ddd);
                }
            }
            // Header controls are filled from row 0 only; the docket-level columns of later rows
            // are not read.
            textBlockDocket.Text = m_dock_num.ToString();
            textBlockMailing.Text = l[0].mailing_name;
            textBlockZone.Text = l[0].zone;
            textBlockQTY.Text = l[0].QTY.ToString();
            textBoxDocketName.Text = l[0].name;
            textBoxInstr.Text = l[0].instr;
            textBoxArt.Text = l[0].art_notes;
            textBoxAcctNotes.Text = l[0].AcctNotes;
            textBoxSheets.Text = l[0].sheets;
            textBoxLocation.Text = l[0].location;

            // Any value other than exactly "Y", including "y" or " Y", shows the docket as
            // inactive, which makes CalcDockStatNew report "Canceled".
            if (l[0].active == "Y")
            {
                checkBoxActive.IsChecked = true;
            }
            else
            {
                checkBoxActive.IsChecked = false;
            }

            // The grid shows this same List. Button_Click_1 casts ItemsSource back to
            // List<CoversDocketData>, and ApprStItem_Click edits these objects in place.
            dataGrid.ItemsSource = l;

            return true;
        }

        /// <summary>
        /// Disables every child of WGrid except Button children named btnCancel or btnPrint. The
        /// type test is exact, so a control of a class derived from Button is disabled whatever its
        /// name.
        /// </summary>
        private void MakeDis()
        {
            for (int i = 0; i < WGrid.Children.Count; i++)
            {
                if (WGrid.Children[i].GetType() == typeof(System.Windows.Controls.Button))
                {
                    System.Windows.Controls.Button btn = (System.Windows.Controls.Button)WGrid.Children[i];
                    if (btn.Name == "btnCancel" || btn.Name == "btnPrint")
                    {
                        continue;
                    }
                }
                WGrid.Children[i].IsEnabled = false;
            }
        }

        /// <summary>
        /// Unchecking Active switches the label to "Canceled" whatever the stage checkboxes show.
        /// On OK it also sends every cover's approval as "N".
        /// </summary>
        private void checkBoxActive_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        /// <summary>
        /// With no saved status row, m_d_status gets a default DocksDTO and the method returns
        /// before setting the checkboxes or computing the status. The label keeps its initial state
        /// and is_limit stays false.
        /// </summary>
        private void LoadStatus()
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn);
            var ret = sqlUtils.GetStatusDocks(m_dock_num);

            if (ret == null)
            {
                m_d_status = new DocksDTO();
                return;
            }
            m_d_status = ret;

            // Each checkbox gets the saved flag, so a fresh dialog shows IsStatusChanged as false
            // until the user clicks something.
            checkBoxRec.IsChecked = ret.CreativeReceived;
            checkBoxRev.IsChecked = ret.CreativeRevision;
            checkBoxComp.IsChecked = ret.CreativeCompleted;
            checkBoxProof.IsChecked = ret.OnProof;
            checkBoxApp.IsChecked = ret.Approved;
            checkBoxPr.IsChecked = ret.Printing;
            checkBoxBin.IsChecked = ret.Bindery;
            checkBoxSToPrint.IsChecked = ret.SToPrint;
            checkBoxApprPr.IsChecked = ret.ApprToPrint;
            checkBoxMailed.IsChecked = ret.Mailed;
            checkBoxDel.IsChecked = ret.DelVer;

            // Must run before the rights check below, because is_limit is set only by this call.
            CalcDockStatNew();

            // grant rights
            if (MDI != 0 && MDI != 5 &&  MDI != 9 && is_limit)
            {
                // Reached when MDI is not 0, 5 or 9 and the computed stage sets is_limit. These
                // checkboxes are disabled, while checkBoxSToPrint, checkBoxActive, the text fields
                // and the buttons stay enabled.
                checkBoxRec.IsEnabled = false;
                checkBoxRev.IsEnabled = false;
                checkBoxComp.IsEnabled = false;
                checkBoxApp.IsEnabled = false;
                checkBoxPr.IsEnabled = false;
                checkBoxBin.IsEnabled = false;
                checkBoxMailed.IsEnabled = false;
                checkBoxDel.IsEnabled = false;
                checkBoxProof.IsEnabled = false;
                checkBoxComp.IsEnabled = false;
                checkBoxApprPr.IsEnabled = false;
            }
        }

        /// <summary>
        /// A variant of the CalcDockStatNew cascade, with the same history lookup and first-match
        /// order. It labels a lone proof "On Proof", treats SToPrint plus Bin as "Completed", has
        /// no Mailed or Delivery stages, and changes is_limit only in the ERROR case.
        /// </summary>
        private void CalcDockStat()
        {
            string docket_num = textBlockDocket.Text.Trim();
            SQLUtils sqlUtils = new SQLUtils(m_conn);
            var d = sqlUtils.GetDocketsHistory(docket_num);

            string[] AA = new string[d.Rows.Count];
            for (int k1 = 0; k1 < d.Rows.Count; k1++)
            {
                AA[k1] = d.Rows[k1]["Approved"].ToString().Trim();
            }

            if (checkBoxActive.IsChecked.Value == true)
            {
                // IN PRODUCTION !!!

                int index = Array.IndexOf(AA, "False");

                if (checkBoxRev.IsChecked.Value == false &&
                    checkBoxProof.IsChecked.Value == false &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "In Production";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                }
                else if (checkBoxRev.IsChecked.Value == true &&
                    checkBoxProof.IsChecked.Value == false &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "In Production";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                }
                else if (checkBoxRev.IsChecked.Value == false &&
                    checkBoxProof.IsChecked.Value == true &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "On Proof";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                }
                else if (checkBoxApp.IsChecked.Value == true && 
                    checkBoxApprPr.IsChecked.Value == false &&
                    checkBoxComp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Approved";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                }
                else if (checkBoxApp.IsChecked.Value == true && 
                    (checkBoxApprPr.IsChecked.Value == true || checkBoxComp.IsChecked.Value == true)&& 
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    // Same REAPPROVED test as in CalcDockStatNew: the approval history must
                    // contain a "True" before its first "False".
                    if (checkBoxApp.IsChecked.Value == true &&  index > 0)
                    {
                        int index2 = Array.IndexOf(AA, "True", 0, index);
                        if (index2 >= 0)
                        {
                            textBlockDS.Text = "REAPPROVED";
                        }
                        else
                        {
                            textBlockDS.Text = "Ready To Print";
                        }
                    }
                    else
                    {
                        textBlockDS.Text = "Ready To Print";
                    }
                    textBlockDS.Background = System.Windows.Media.Brushes.Orange;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxApprPr.IsChecked.Value == true || checkBoxComp.IsChecked.Value == true) &&
                    checkBoxSToPrint.IsChecked.Value == true &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Sent To Print";
                    textBlockDS.Background = System.Windows.Media.Brushes.Brown;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxApprPr.IsChecked.Value == true || checkBoxComp.IsChecked.Value == true) &&
                    checkBoxPr.IsChecked.Value == true &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Printed";
                    textBlockDS.Background = System.Windows.Media.Brushes.Purple;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxApprPr.IsChecked.Value == true || checkBoxComp.IsChecked.Value == true) &&
                    checkBoxSToPrint.IsChecked.Value == true &&
                    checkBoxBin.IsChecked.Value == true &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    // Pr is not tested here, so Bin with SToPrint reaches this branch whether or
                    // not Pr is checked. With Bin checked but SToPrint clear, nothing matches and
                    // the final fallback shows "Approved".
                    textBlockDS.Text = "Completed";
                    textBlockDS.Background = System.Windows.Media.Brushes.Green;
                }
                else if ((checkBoxRev.IsChecked.Value == true || checkBoxProof.IsChecked.Value == true) &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "In Production";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                }
                else if ((checkBoxRev.IsChecked.Value == true || checkBoxProof.IsChecked.Value == true) &&
                            checkBoxApp.IsChecked.Value == false &&
                            (checkBoxSToPrint.IsChecked.Value == true ||
                             checkBoxPr.IsChecked.Value == true ||
                             checkBoxBin.IsChecked.Value == true ||
                             checkBoxMailed.IsChecked.Value == true ||
                             checkBoxDel.IsChecked.Value == true))
                {
                    textBlockDS.Text = "ERROR";
                    textBlockDS.Background = System.Windows.Media.Brushes.HotPink;
                    is_limit = false;
                }
                else
                {
                    textBlockDS.Text = "Unknown";
                    textBlockDS.Background = System.Windows.Media.Brushes.White;
                }

                // Any approved state that no branch matched is shown as plain "Approved".
                if (checkBoxApp.IsChecked.Value == true && textBlockDS.Text == "Unknown")
                {
                    textBlockDS.Text = "Approved";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                }
            }
            else
            {
                textBlockDS.Text = "Canceled";
                textBlockDS.Background = System.Windows.Media.Brushes.Red;
            }
        }

        /// <summary>
        /// Compares each nullable IsChecked with the saved flag; an indeterminate (null) box never
        /// equals a bool, so it counts as changed. Received, Mailed and DelVer changes set the flag
        /// without adding a name. Whenever anything changed, "Received" is appended last: toggling
        /// only Approved gives ["Approved", "Received"], and toggling only Mailed gives
        /// ["Received"].
        /// </summary>
        private bool IsStatusChanged()
        {
            bool is_changed = false;

            m_changed_status_list = new List<string>();

            if (checkBoxRec.IsChecked != m_d_status.CreativeReceived)
            {
                is_changed = true;
            }
            if (checkBoxRev.IsChecked != m_d_status.CreativeRevision)
            {
                m_changed_status_list.Add("Revision");
                is_changed = true;
            }
            if (checkBoxComp.IsChecked != m_d_status.CreativeCompleted)
            {
                m_changed_status_list.Add("Completed");
                is_changed = true;
            }
            if (checkBoxProof.IsChecked != m_d_status.OnProof)
            {
                m_changed_status_list.Add("Proof");
                is_changed = true;
            }
            if (checkBoxApp.IsChecked != m_d_status.Approved)
            {
                m_changed_status_list.Add("Approved");
                is_changed = true;
            }
            if (checkBoxPr.IsChecked != m_d_status.Printing)
            {
                m_changed_status_list.Add("Printing");
                is_changed = true;
            }
            if (checkBoxBin.IsChecked != m_d_status.Bindery)
            {
                m_changed_status_list.Add("Bindery");
                is_changed = true;
            }
            if (checkBoxSToPrint.IsChecked != m_d_status.SToPrint)
            {
                m_changed_status_list.Add("Sent To Print");
                is_changed = true;
            }
            if (checkBoxApprPr.IsChecked != m_d_status.ApprToPrint)
            {
                m_changed_status_list.Add("ApprToPrint");
                is_changed = true;
            }
            if (checkBoxMailed.IsChecked != m_d_status.Mailed)
            {
                is_changed = true;
            }
            if (checkBoxDel.IsChecked != m_d_status.DelVer)
            {
                is_changed = true;
            }

            if (is_changed == true)
            {
                m_changed_status_list.Add("Received");
            }

            return is_changed;
        }

        /// <summary>
        /// Saves the header text and active flag, then the stage flags if they changed, then the
        /// cover approvals, and only then closes. An exception in a later call leaves the window
        /// open, with the earlier calls already made.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // save edits
            CoversDocketData ddd = new CoversDocketData();

            ddd.name = textBoxDocketName.Text;

            string cc = "Y";
            if (checkBoxActive.IsChecked.Value == false)
            {
                cc = "N";
            }
            ddd.active = cc;

            // These fields are trimmed; the docket name is saved as typed.
            ddd.instr = textBoxInstr.Text.Trim();
            ddd.art_notes = textBoxArt.Text.Trim();
            ddd.sheets = textBoxSheets.Text.Trim();
            ddd.location = textBoxLocation.Text.Trim();
            ddd.AcctNotes = textBoxAcctNotes.Text.Trim();

            SQLUtils sqlUtils = new SQLUtils(m_conn);
            sqlUtils.SaveCoversDocketData(m_dock_num, ddd);

            UpdateDockStatus();
            // For an inactive docket, every cover in the grid is sent as "N" and the toggles in
            // m_l are ignored. Otherwise only covers toggled through ApprStItem_Click are sent:
            // toggling covers 7 and 9 sends exactly two entries.
            if (cc == "N")
            {
                m_l2.Clear();
                for (int i = 0; i < dataGrid.Items.Count; i++)
                {
                    CoversDocketData ss = new CoversDocketData();
                    int id = ((CoversDocketData)dataGrid.Items[i]).CoverID;
                    ss.CoverID = id;
                    // Sent as an unpadded "N", unlike the seven-space display value.
                    ss.Appr = "N";
                    m_l2.Add(ss);
                }
                sqlUtils.SaveApprovalCoversStatusCancel(m_l2, m_dock_num);
            }
            else
            {
                sqlUtils.SaveApprovalCoversStatus(m_l, m_dock_num);
            }

            Close();
        }

        /// <summary>
        /// Writes the stage flags only when IsStatusChanged finds a difference; that call also
        /// rebuilds m_changed_status_list, which is sent along with them. IsChecked.Value throws on
        /// an indeterminate box.
        /// </summary>
        private void UpdateDockStatus()
        {
            if (IsStatusChanged() == true)
            {
                // save status
                DocksDTO xDock = new DocksDTO();
                
                xDock.CreativeReceived = checkBoxRec.IsChecked.Value;
                xDock.CreativeRevision = checkBoxRev.IsChecked.Value;
                xDock.CreativeCompleted = checkBoxComp.IsChecked.Value;
                xDock.OnProof = checkBoxProof.IsChecked.Value;
                xDock.Approved = checkBoxApp.IsChecked.Value;
                xDock.Printing = checkBoxPr.IsChecked.Value;
                xDock.Bindery = checkBoxBin.IsChecked.Value;
                xDock.SToPrint = checkBoxSToPrint.IsChecked.Value;
                xDock.ApprToPrint = checkBoxApprPr.IsChecked.Value;
                xDock.Mailed = checkBoxMailed.IsChecked.Value;
                xDock.DelVer = checkBoxDel.IsChecked.Value;

                SQLUtils sqlUtils = new SQLUtils(m_conn);

                sqlUtils.UpdateDockStatus(m_dock_num, m_user_name, xDock, m_changed_status_list);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Saves the header and any changed stages as btnOK_Click does, but sends no cover
        /// approvals. It then builds client data for the grid's covers, closes the window, and
        /// passes both to RepHost for printing.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // ItemsSource is the List set in LoadDocketData; this cast fails if the grid is bound
            // to anything else.
            List<CoversDocketData> l = (List<CoversDocketData>)dataGrid.ItemsSource;

            CoversDocketData ddd = new CoversDocketData();

            ddd.name = textBoxDocketName.Text;

            string cc = "Y";
            if (checkBoxActive.IsChecked.Value == false)
            {
                cc = "N";
            }
            ddd.active = cc;

            ddd.mailing_name = textBlockMailing.Text;
            ddd.docketnum = m_dock_num;

            ddd.instr = textBoxInstr.Text.Trim();
            ddd.art_notes = textBoxArt.Text.Trim();
            ddd.sheets = textBoxSheets.Text.Trim();
            ddd.location = textBoxLocation.Text.Trim();
            ddd.zone = textBlockZone.Text.Trim();
            // QTY is parsed back from the text block, which LoadDocketData filled from an int, so
            // it is numeric unless something else changes that text.
            ddd.QTY = Convert.ToInt32(textBlockQTY.Text.Trim());

            SQLUtils sqlUtils = new SQLUtils(m_conn);
            sqlUtils.SaveCoversDocketData(m_dock_num, ddd);
          
            UpdateDockStatus();

            var x = sqlUtils.MakeCoversDocketClients(l);

            // The window closes before PrintCoverDocket is called, so printing starts with the
            // dialog already gone.
            Close();

            RepHost.PrintCoverDocket(x, ddd);
        }

        /// <summary>
        /// Toggles the approval of each selected row: a trimmed "N" becomes "Y", and anything else
        /// becomes "N". The grid object gets the padded display value, while m_l gets an unpadded
        /// entry that replaces any earlier one for that cover. A cover starting at "N" that is
        /// toggled twice ends with a single "N" entry in m_l.
        /// </summary>
        private void ApprStItem_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select item");
                return;
            }
            for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
            {
                CoversDocketData s = new CoversDocketData();
                string s1 = ((CoversDocketData)dataGrid.SelectedItems[i]).Appr;
                int id = ((CoversDocketData)dataGrid.SelectedItems[i]).CoverID;
                s.CoverID = id;
                if (s1.Trim() == "N")
                {
                    ((CoversDocketData)dataGrid.SelectedItems[i]).Appr = "       Y";
                    s.Appr = "Y";
                }
                else
                {
                    ((CoversDocketData)dataGrid.SelectedItems[i]).Appr = "       N";
                    s.Appr = "N";
                }
                // Removing first keeps at most one entry per cover ID in m_l.
                m_l.RemoveAll(c => c.CoverID == id);
                m_l.Add(s);
            }

            // Redraws the rows so that the changed Appr values appear.
            dataGrid.Items.Refresh();
        }

        /// <summary>
        /// Loads the docket history and converts each row into display form: a flag column whose
        /// trimmed text is "True" shows "V", and anything else shows blank. The resulting list is
        /// passed to DocketHistoryDlg.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            string docket_num = textBlockDocket.Text.Trim();
            SQLUtils sqlUtils = new SQLUtils(m_conn);
            var d = sqlUtils.GetDocketsHistory(docket_num);

            List<DocketsHist> l = new List<DocketsHist>();

            for (int i =0; i < d.Rows.Count; i++)
            {
                DocketsHist ss = new DocketsHist();

                string s = d.Rows[i]["CreativeReceived"].ToString().Trim();
                if (s == "True")
                {
                    ss.CreateReceived = "V";
                }
                else
                {
                    ss.CreateReceived = "";
                }

                s = d.Rows[i]["CreativeRevision"].ToString().Trim();
                if (s == "True")
                {
                    ss.CreativeRevision = "V";
                }
                else
                {
                    ss.CreativeRevision = "";
                }

                s = d.Rows[i]["CreativeCompleted"].ToString().Trim();
                if (s == "True")
                {
                    ss.CreativeCompleted = "V";
                }
                else
                {
                    ss.CreativeCompleted = "";
                }

                s = d.Rows[i]["Approved"].ToString().Trim();
                if (s == "True")
                {
                    ss.Approved = "V";
                }
                else
                {
                    ss.Approved = "";
                }

                s = d.Rows[i]["Printing"].ToString().Trim();
                if (s == "True")
                {
                    ss.Printing = "V";
                }
                else
                {
                    ss.Printing = "";
                }

                s = d.Rows[i]["Bindery"].ToString().Trim();
                if (s == "True")
                {
                    ss.Bindery = "V";
                }
                else
                {
                    ss.Bindery = "";
                }

                s = d.Rows[i]["SToPrint"].ToString().Trim();
                if (s == "True")
                {
                    ss.SentToPrint = "V";
                }
                else
                {
                    ss.SentToPrint = "";
                }

                s = d.Rows[i]["OnProof"].ToString().Trim();
                if (s == "True")
                {
                    ss.OnProof = "V";
                }
                else
                {
                    ss.OnProof = "";
                }

                s = d.Rows[i]["ApprToPrint"].ToString().Trim();
                if (s == "True")
                {
                    ss.ApprToPrint = "V";
                }
                else
                {
                    ss.ApprToPrint = "";
                }

                s = d.Rows[i]["Mailed"].ToString().Trim();
                if (s == "True")
                {
                    ss.Mailed = "V";
                }
                else
                {
                    ss.Mailed = "";
                }

                s = d.Rows[i]["DelVer"].ToString().Trim();
                if (s == "True")
                {
                    ss.DelVer = "V";
                }
                else
                {
                    ss.DelVer = "";
                }

                // A blank OperationDate stays null. Other values are parsed with
                // Convert.ToDateTime under the current culture, and an unparseable string throws.
                s = d.Rows[i]["OperationDate"].ToString();
                if (s.Trim() == string.Empty)
                {
                    ss.OperationDate = null;
                }
                else
                {
                    ss.OperationDate = Convert.ToDateTime(s.Trim());
                }

                ss.UserName = d.Rows[i]["UserName"].ToString().Trim();

                l.Add(ss);
            }

            DocketHistoryDlg d1 = new DocketHistoryDlg();
            d1.Execute(docket_num, l);
        }

        private void checkBoxComp_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxApprPr_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxMailed_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        private void checkBoxDel_Click(object sender, RoutedEventArgs e)
        {
            CalcDockStatNew();
        }

        /// <summary>
        /// A first-match cascade over the checkbox states, where each branch sets the label text,
        /// its background and usually is_limit. Later stages are detected by requiring all later
        /// checkboxes to be clear in earlier branches.
        /// </summary>
        private void CalcDockStatNew()
        {
            // Reads the docket number from textBlockDocket, so LoadDocketData must have run first.
            // Each call queries the history again.
            string docket_num = textBlockDocket.Text.Trim();
            SQLUtils sqlUtils = new SQLUtils(m_conn);
            var d = sqlUtils.GetDocketsHistory(docket_num);

            // AA holds each history row's Approved value as trimmed text, in the order SQLUtils
            // returns the rows.
            string[] AA = new string[d.Rows.Count];
            for (int k = 0; k < d.Rows.Count; k++)
            {
                AA[k] = d.Rows[k]["Approved"].ToString().Trim();
            }

            // An inactive docket is "Canceled" whatever the stages show, and is_limit keeps its
            // previous value.
            if (checkBoxActive.IsChecked.Value == true)
            {
                // IN PRODUCTION !!!

                int index = Array.IndexOf(AA, "False");

                // No stage beyond received or completed is set. Rec, Comp and ApprPr are not
                // tested, so they do not change this result.
                if (checkBoxRev.IsChecked.Value == false &&
                    checkBoxProof.IsChecked.Value == false &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "In Production";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    is_limit = false;
                }
                else if (checkBoxRev.IsChecked.Value == true &&
                    checkBoxProof.IsChecked.Value == false &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "In Production";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    is_limit = false;
                }
                else if (checkBoxRev.IsChecked.Value == false &&
                    checkBoxProof.IsChecked.Value == true &&
                    checkBoxApp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "On Proof Depending";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightYellow;
                    is_limit = false;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    checkBoxApprPr.IsChecked.Value == false &&
                    checkBoxComp.IsChecked.Value == false &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Approved";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                    is_limit = false;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value != checkBoxApprPr.IsChecked.Value) &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    // checkBoxApp is already true in this branch, so the test reduces to index >
                    // 0; with no history, index is -1.
                    if (checkBoxApp.IsChecked.Value == true && index > 0)
                    {
                        int index2 = Array.IndexOf(AA, "True", 0, index);
                        if (index2 >= 0)
                        {
                            textBlockDS.Text = "REAPPROVED";
                        }
                        else
                        {
                            textBlockDS.Text = "Ready To Print";
                        }
                    }
                    else
                    {
                        textBlockDS.Text = "Ready To Print";
                    }
                    textBlockDS.Background = System.Windows.Media.Brushes.Orange;
                    is_limit = false;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value == true && checkBoxApprPr.IsChecked.Value == true) &&
                    checkBoxSToPrint.IsChecked.Value == false &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    if (checkBoxApp.IsChecked.Value == true && index > 0)
                    {
                        int index2 = Array.IndexOf(AA, "True", 0, index);
                        if (index2 >= 0)
                        {
                            textBlockDS.Text = "REAPPROVED";
                        }
                        else
                        {
                            textBlockDS.Text = "Ready To Print/Mail";
                        }
                    }
                    else
                    {
                        textBlockDS.Text = "Ready To Print/Mail";
                    }
                    textBlockDS.Background = System.Windows.Media.Brushes.Orange;
                    is_limit = true;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value == true || checkBoxApprPr.IsChecked.Value == true) &&
                    checkBoxSToPrint.IsChecked.Value == true &&
                    checkBoxPr.IsChecked.Value == false &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Sent To Print";
                    textBlockDS.Background = System.Windows.Media.Brushes.Brown;
                    is_limit = true;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value == true || checkBoxApprPr.IsChecked.Value == true) &&
                    checkBoxPr.IsChecked.Value == true &&
                    checkBoxBin.IsChecked.Value == false &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Printed";
                    textBlockDS.Background = System.Windows.Media.Brushes.Purple;
                    is_limit = true;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value == true || checkBoxApprPr.IsChecked.Value == true) &&
                    checkBoxBin.IsChecked.Value == true &&
                    checkBoxMailed.IsChecked.Value == false &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "In Stock";
                    textBlockDS.Background = System.Windows.Media.Brushes.Green;
                    is_limit = true;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value == true || checkBoxApprPr.IsChecked.Value == true) &&
                    checkBoxMailed.IsChecked.Value == true &&
                    checkBoxDel.IsChecked.Value == false)
                {
                    textBlockDS.Text = "Mailed";
                    textBlockDS.Background = System.Windows.Media.Brushes.Blue;
                    is_limit = true;
                }
                else if (checkBoxApp.IsChecked.Value == true &&
                    (checkBoxComp.IsChecked.Value == true || checkBoxApprPr.IsChecked.Value == true) &&
                    checkBoxDel.IsChecked.Value == true)
                {
                    textBlockDS.Text = "Delivery Verified";
                    textBlockDS.Background = System.Windows.Media.Brushes.DarkGreen;
                    is_limit = true;
                }
                else if ((checkBoxRev.IsChecked.Value == true || checkBoxProof.IsChecked.Value == true) &&
                            checkBoxApp.IsChecked.Value == false &&
                            (checkBoxSToPrint.IsChecked.Value == true ||
                             checkBoxPr.IsChecked.Value == true ||
                             checkBoxBin.IsChecked.Value == true ||
                             checkBoxMailed.IsChecked.Value == true ||
                             checkBoxDel.IsChecked.Value == true))
                {
                    textBlockDS.Text = "ERROR";
                    textBlockDS.Background = System.Windows.Media.Brushes.HotPink;
                    is_limit = false;
                }
                else
                {
                    // is_limit is not touched here, so it keeps the value from the previous call,
                    // or false if nothing has set it yet.
                    textBlockDS.Text = "Unknown";
                    textBlockDS.Background = System.Windows.Media.Brushes.White;
                }

                // Catches approved states that no branch matched. For example, App and SToPrint
                // checked with neither Comp nor ApprPr reaches "Unknown" and is shown as
                // "Approved".
                if (checkBoxApp.IsChecked.Value == true && textBlockDS.Text == "Unknown")
                {
                    textBlockDS.Text = "Approved";
                    textBlockDS.Background = System.Windows.Media.Brushes.LightBlue;
                }
            }
            else
            {
                textBlockDS.Text = "Canceled";
                textBlockDS.Background = System.Windows.Media.Brushes.Red;
            }
        }
    }
}
