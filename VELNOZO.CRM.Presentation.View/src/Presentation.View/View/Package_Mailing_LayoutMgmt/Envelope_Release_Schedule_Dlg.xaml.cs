/*
 * Modal WPF dialog for editing the envelope release schedule rows and zone-mailing activation
 * flags of one mailing in a chosen year. Picking a year fills the mailing combo. Picking a mailing
 * queries SQLUtils for that year and mailing, maps the returned DataTable rows into m_whole_list
 * and m_whole_zoneList, and ReloadGrid then filters those into ersList and zoneMailingList for the
 * two grids. Date pickers and the issue-number box write their value into every selected schedule
 * row in memory, and nothing reaches the database until OK sends the rows currently shown. Two
 * flags, firstRun and year_changed, keep event handlers quiet while the code itself sets combo or
 * checkbox state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Data;
using System.Dynamic;
using VELNOZO.CRM.Service.Contracts;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for Envelope_Release_Schedule_Dlg.xaml
    /// </summary>
    public partial class Envelope_Release_Schedule_Dlg : Window
    {
        /// <summary>
        /// Connection string handed to each SQLUtils instance.
        /// </summary>
        private string m_conn_str;
        /// <summary>
        /// Schedule rows loaded for the current year and mailing. Edits from the date pickers and
        /// the issue box are written into these objects, and the whole list is replaced, discarding
        /// unsaved edits, whenever the year or mailing is reloaded.
        /// </summary>
        private List<EnvReleaseSchedule> m_whole_list;
        /// <summary>
        /// Filtered subset of m_whole_list bound to dataGrid. btnOK_Click saves from this list, so
        /// rows hidden by the active-only filter are not sent.
        /// </summary>
        private List<EnvReleaseSchedule> ersList = new List<EnvReleaseSchedule>();
        /// <summary>
        /// Zone-mailing rows loaded for the current year and mailing, which ReloadGrid filters into
        /// zoneMailingList.
        /// </summary>
        private List<EnvZoneMailingDTO> m_whole_zoneList;
        /// <summary>
        /// Zone rows bound to dataGridZone, and the source that btnOK_Click saves from.
        /// </summary>
        private List<EnvZoneMailingDTO> zoneMailingList = new List<EnvZoneMailingDTO>();
        private DataTable m_dt;
        /// <summary>
        /// Set while PopulateMailings rebinds the mailing combo, so that
        /// comboxMailing_SelectionChanged skips its own load. The year handler does that load once,
        /// after the combo is filled.
        /// </summary>
        private bool year_changed = false;
        /// <summary>
        /// Starts true through the field initializer, so any chkActive Checked or Unchecked event
        /// raised during InitializeComponent returns early, before m_whole_list exists for
        /// ReloadGrid to filter.
        /// </summary>
        private bool firstRun = true;
        public Envelope_Release_Schedule_Dlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the year combo and selects its first year, which loads the first mailing's data,
        /// then shows the dialog modally; ShowDialog blocks until the window closes. y_l must hold
        /// at least one year, since y_l[0] throws on an empty list.
        /// </summary>
        public void Execute(string conn_str, List<EnvelopsYears> y_l)
        {
            // Re-arms the guard so checkbox events are ignored while the combo is filled. It is
            // cleared before ShowDialog so that user clicks refilter the grids.
            firstRun = true;
            m_conn_str = conn_str;
            this.comboxYear.ItemsSource = y_l;
            // Setting SelectedItem raises comboxYear_SelectionChanged synchronously, and that
            // handler queries the database, so m_conn_str must already be set here.
            this.comboxYear.SelectedItem = y_l[0];
            firstRun = false;
            this.ShowDialog();
        }

        /// <summary>
        /// Reloads the mailing combo for the selected year from GetEnvelopsMailingsByYear, turning
        /// each row's id and Code into an EnvelopsMailing. It preselects the first mailing, which
        /// is null when the year has none, and returns without touching the combo when no year is
        /// selected.
        /// </summary>
        private void PopulateMailings()
        {
            if (this.comboxYear.SelectedItem == null)
            {
                return;
            }

            // Suppresses comboxMailing_SelectionChanged during the rebind below. The flag is
            // cleared at the end so that later user picks load data again.
            this.year_changed = true;
            int year = Convert.ToInt32(((EnvelopsYears)this.comboxYear.SelectedItem).Year);
            SQLUtils sqlUtils = new SQLUtils(m_conn_str);
            DataTable dt = sqlUtils.GetEnvelopsMailingsByYear(year, 1, "");
            List<EnvelopsMailing> list = new List<EnvelopsMailing>();
            for (int i = 0; i < dt.Rows.Count; i ++)
            {
                EnvelopsMailing mailing = new EnvelopsMailing();
                // The id goes through its string form, so a NULL id becomes an empty string and
                // Convert.ToInt32 throws FormatException.
                mailing.Id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                mailing.Code = dt.Rows[i]["Code"].ToString();
                list.Add(mailing);
            }
            this.comboxMailing.ItemsSource = null;
            this.comboxMailing.ItemsSource = list;
            this.comboxMailing.SelectedItem = list.FirstOrDefault();
            this.year_changed = false;
        }

        /// <summary>
        /// Handles a year pick under a wait cursor: it rebuilds the mailing list, loads schedule
        /// and zone rows for the year and its first mailing, and refreshes both grids. When the
        /// year has no mailings, it restores the cursor and returns, leaving the grids bound to the
        /// previous data.
        /// </summary>
        private void comboxYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            PopulateMailings();

            int year = Convert.ToInt32(((EnvelopsYears)this.comboxYear.SelectedItem).Year);
            // Reselects the first mailing after year_changed has been cleared. PopulateMailings
            // already selected that item, so the selection normally does not change and the
            // mailing handler does not load a second time.
            this.comboxMailing.SelectedItem = ((List<EnvelopsMailing>)this.comboxMailing.ItemsSource).FirstOrDefault();
            if (this.comboxMailing.SelectedItem == null)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }
            int mailingId = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            GetScheduleDataByYearAndMailing(year, mailingId);
            GetZoneMailingActivationByYear(year, mailingId);

            if (m_whole_list != null || m_whole_zoneList != null)
            {
                ReloadGrid();
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Handles a user pick of mailing: it reloads schedule and zone rows for the selected year
        /// and mailing, which discards any edits not yet saved with OK, then refreshes both grids.
        /// It returns at once while PopulateMailings is rebinding the combo.
        /// </summary>
        private void comboxMailing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.year_changed)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            int year = Convert.ToInt32(((EnvelopsYears)this.comboxYear.SelectedItem).Year);
            int mailingId = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            GetScheduleDataByYearAndMailing(year, mailingId);
            GetZoneMailingActivationByYear(year, mailingId);

            if (m_whole_list != null || m_whole_zoneList != null)
            {
                ReloadGrid();
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Rebuilds both grid sources for the selected mailing from the lists already loaded, so it
        /// shows in-memory edits without querying the database. With chkActive ticked, schedule
        /// rows need Active "Y", and zone rows need both ZoneActive and ZoneMailingActive "Y".
        /// IsChecked is a nullable bool, so only an explicit false takes the unfiltered branch; an
        /// indeterminate state filters as if ticked.
        /// </summary>
        private void ReloadGrid()
        {
            int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            if (this.chkActive.IsChecked == false)
            {
                ersList = m_whole_list.Where(p => p.MailingID == mailing_id).ToList();
            }
            else
            {
                ersList = m_whole_list.Where(p => p.MailingID == mailing_id && p.Active == "Y").ToList();
            }
            dataGrid.ItemsSource = ersList;
            dataGrid.Items.Refresh();

            if (this.chkActive.IsChecked == false)
            {
                zoneMailingList = m_whole_zoneList.Where(p => p.MailingID == mailing_id).ToList();
            }
            else
            {
                zoneMailingList = m_whole_zoneList.Where(p => p.MailingID == mailing_id && p.ZoneActive == "Y" && p.ZoneMailingActive == "Y").ToList();
            }
            dataGridZone.ItemsSource = zoneMailingList;
            dataGridZone.Items.Refresh();
            
        }

        /// <summary>
        /// Writes the picked E sign-off date into every selected schedule row, then reapplies the
        /// filter so the grid shows the change. For example, with rows 5 and 9 selected, picking a
        /// date sets E_SignOff on both, and clearing the picker writes null to both. The value
        /// stays in memory until OK.
        /// </summary>
        private void dateESignOff_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            List<EnvReleaseSchedule> listSelected = ((System.Collections.IEnumerable)dataGrid.SelectedItems).Cast<EnvReleaseSchedule>().ToList();
            for (int i = 0; i < listSelected.Count; i++)
            {
                int idpk = listSelected[i].ID;
                // Looks the row up by ID in m_whole_list, so the edit lands on the loaded row that
                // ReloadGrid filters again.
                m_whole_list.Where(p => p.ID == idpk).FirstOrDefault().E_SignOff = this.dateESignOff.SelectedDate;
            }

            ReloadGrid();
        }

        /// <summary>
        /// Mirrors the IssueNum of the first entry in SelectedItems into the text box. The
        /// TextChanged handler is detached around the assignment; otherwise, setting the text would
        /// run textBoxIssueNum_TextChanged and copy this one row's number onto every other selected
        /// row.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.dataGrid.SelectedIndex >= 0)
            {
                var issueNum = ((EnvReleaseSchedule)dataGrid.SelectedItems[0]).IssueNum;
                this.textBoxIssueNum.TextChanged -= textBoxIssueNum_TextChanged;
                this.textBoxIssueNum.Text = issueNum.ToString();
                this.textBoxIssueNum.TextChanged += textBoxIssueNum_TextChanged;
            }
        }

        /// <summary>
        /// Same pattern as the E sign-off picker, writing I_SignOff into each selected row.
        /// </summary>
        private void dateISignOff_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            List<EnvReleaseSchedule> listSelected = ((System.Collections.IEnumerable)dataGrid.SelectedItems).Cast<EnvReleaseSchedule>().ToList();
            for (int i = 0; i < listSelected.Count; i++)
            {
                int idpk = listSelected[i].ID;
                m_whole_list.Where(p => p.ID == idpk).FirstOrDefault().I_SignOff = this.dateISignOff.SelectedDate;
            }

            ReloadGrid();
        }

        /// <summary>
        /// Same pattern as the E sign-off picker, writing InsetingDate into each selected row.
        /// </summary>
        private void dateInserting_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            List<EnvReleaseSchedule> listSelected = ((System.Collections.IEnumerable)dataGrid.SelectedItems).Cast<EnvReleaseSchedule>().ToList();
            for (int i = 0; i < listSelected.Count; i++)
            {
                int idpk = listSelected[i].ID;
                m_whole_list.Where(p => p.ID == idpk).FirstOrDefault().InsetingDate = this.dateInserting.SelectedDate;
            }
            ReloadGrid();
        }

        /// <summary>
        /// Same pattern as the E sign-off picker, writing MailinggDate into each selected row.
        /// </summary>
        private void dateMailing_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            List<EnvReleaseSchedule> listSelected = ((System.Collections.IEnumerable)dataGrid.SelectedItems).Cast<EnvReleaseSchedule>().ToList();
            for (int i = 0; i < listSelected.Count; i++)
            {
                int idpk = listSelected[i].ID;
                m_whole_list.Where(p => p.ID == idpk).FirstOrDefault().MailinggDate = this.dateMailing.SelectedDate;
            }
            ReloadGrid();
        }

        /// <summary>
        /// Runs on every text change, so typing "123" applies 1, then 12, then 123 to all selected
        /// rows, and the last value wins. Clearing the box shows a prompt and leaves the rows
        /// unchanged. Text that int.TryParse rejects after trimming, such as "12a" or a lone "-",
        /// shows the number prompt instead.
        /// </summary>
        private void textBoxIssueNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.textBoxIssueNum.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please Enter Issue#.");
                return;
            }

            int issueNum;
            if (int.TryParse(this.textBoxIssueNum.Text.Trim(), out issueNum))
            {
                int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
                List<EnvReleaseSchedule> listSelected = ((System.Collections.IEnumerable)dataGrid.SelectedItems).Cast<EnvReleaseSchedule>().ToList();
                for (int i = 0; i < listSelected.Count; i++)
                {
                    int idpk = listSelected[i].ID;
                    m_whole_list.Where(p => p.ID == idpk).FirstOrDefault().IssueNum = issueNum;
                }
                ReloadGrid();
            }
            else
            {
                MessageBox.Show("Please Enter Issue# as a number value.");
            }
        }

        /// <summary>
        /// Saves the rows currently bound to the grids. Each schedule row becomes an
        /// EnvReleaseScheduleEditDTO, sent in one UpdateEnvSchedule call; each zone row then
        /// becomes an EnvZoneMailingEditDTO, sent in one UpdateEnvZoneMailingActivation call. The
        /// dialog stays open afterwards.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str);
            int mailing_id = ((EnvelopsMailing)this.comboxMailing.SelectedItem).Id;
            List<EnvReleaseSchedule> erslModified = ersList.Where(x => x.MailingID == mailing_id).ToList();
            List<EnvReleaseScheduleEditDTO> editFileList = new List<EnvReleaseScheduleEditDTO>();

            foreach (EnvReleaseSchedule ers in erslModified)
            {
                EnvReleaseScheduleEditDTO fileDTO = new EnvReleaseScheduleEditDTO();
                fileDTO.ID = ers.ID;
                fileDTO.MailingYear = ers.Year;
                fileDTO.MailingID = ers.MailingID;
                fileDTO.Campaign = ers.Camp;
                fileDTO.Panel = ers.Panel;
                fileDTO.E_SignOff = ers.E_SignOff;
                fileDTO.I_SignOff = ers.I_SignOff;
                fileDTO.InsetingDate = ers.InsetingDate;
                fileDTO.MailinggDate = ers.MailinggDate;
                fileDTO.IssueNum = ers.IssueNum;
                // The boolean Activated is what gets saved, not the Active string.
                fileDTO.Activated = ers.Activated;
                editFileList.Add(fileDTO);
            }

            sqlUtils.UpdateEnvSchedule(editFileList);

            List<EnvZoneMailingEditDTO> zoneMailingDTO = new List<EnvZoneMailingEditDTO>();
            List<EnvZoneMailingDTO> zoneMailing = zoneMailingList.Where(x => x.MailingID == mailing_id).ToList();
            foreach (EnvZoneMailingDTO zm in zoneMailing)
            {
                EnvZoneMailingEditDTO listZoneDTO = new EnvZoneMailingEditDTO();
                listZoneDTO.ID = zm.ID;
                listZoneDTO.Campaign = zm.Campaign;
                listZoneDTO.Panel = zm.Panel;
                // ZoneMailingActivated is the only activation state sent for a zone; ZoneActivated
                // and ZoneBooked are not copied into the edit DTO.
                listZoneDTO.ZoneMailingActivated = zm.ZoneMailingActivated;
                listZoneDTO.MailingID = zm.MailingID;
                listZoneDTO.ZoneId = zm.ZoneId;
                listZoneDTO.MailingYear = zm.MailingYear;
                zoneMailingDTO.Add(listZoneDTO);
                
            }
            sqlUtils.UpdateEnvZoneMailingActivation(zoneMailingDTO);
            MessageBox.Show("Envelope Release Schedule Change has been saved.");
        }

        /// <summary>
        /// Closes the window; nothing is written to the database here.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Year-only overload: it loads the schedule rows for the year without restricting them to
        /// one mailing, mapping each row the same way as the two-argument overload below.
        /// </summary>
        private void GetScheduleDataByYearAndMailing(int year)
        {
            SQLUtils sql = new SQLUtils(m_conn_str);
            m_whole_list = new List<EnvReleaseSchedule>();
            DataTable dt = sql.GetCurrentEnvScheduleAllDataByYear(year);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvReleaseSchedule element = new EnvReleaseSchedule();
                element.MailingID = Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString());
                element.ID = Convert.ToInt32(dt.Rows[i]["IDPK"].ToString());
                element.MailingName = dt.Rows[i]["code"].ToString();
                element.Camp = dt.Rows[i]["campaign"].ToString();
                element.Panel = dt.Rows[i]["panel"].ToString();
                // DBNull.ToString() returns an empty string, so an empty value is how a NULL date
                // column arrives here, and it maps to null. Any other text is parsed by
                // Convert.ToDateTime using the current culture.
                string v = dt.Rows[i]["e_signoff_date"].ToString();
                if (v == string.Empty)
                {
                    element.E_SignOff = null;
                }
                else
                {
                    element.E_SignOff = Convert.ToDateTime(v);
                }
                v = dt.Rows[i]["i_signoff_date"].ToString();
                if (v == string.Empty)
                {
                    element.I_SignOff = null;
                }
                else
                {
                    element.I_SignOff = Convert.ToDateTime(v);
                }
                v = dt.Rows[i]["inserting_date"].ToString();
                if (v == string.Empty)
                {
                    element.InsetingDate = null;
                }
                else
                {
                    element.InsetingDate = Convert.ToDateTime(v);
                }
                v = dt.Rows[i]["mailing_date"].ToString();
                if (v == string.Empty)
                {
                    element.MailinggDate = null;
                }
                else
                {
                    element.MailinggDate = Convert.ToDateTime(v);
                }
                element.Active = dt.Rows[i]["active"].ToString();
                // Only an exact "Y" counts as activated; "y", "N" or an empty value all give
                // false.
                element.Activated = element.Active == "Y" ? true : false;
                v = dt.Rows[i]["circulation"].ToString();
                // A NULL circulation becomes 0 rather than null, and the issue number below is
                // handled the same way.
                if (v == string.Empty)
                {
                    element.Circ = 0;
                }
                else
                {
                    element.Circ = Convert.ToInt32(v);
                }
                v = dt.Rows[i]["IssueNum"].ToString();
                if (v == string.Empty)
                {
                    element.IssueNum = 0;
                }
                else
                {
                    element.IssueNum = Convert.ToInt32(v);
                }
                m_whole_list.Add(element);
            }
        }

        /// <summary>
        /// Replaces m_whole_list with one EnvReleaseSchedule per row of the year-and-mailing query.
        /// Nullable dates stay null, and an empty circulation or issue number becomes 0.
        /// </summary>
        private void GetScheduleDataByYearAndMailing(int year, int mailingId)
        {
            SQLUtils sql = new SQLUtils(m_conn_str);
            m_whole_list = new List<EnvReleaseSchedule>();
            DataTable dt = sql.GetCurrentEnvScheduleAllDataByYear(year, mailingId);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvReleaseSchedule element = new EnvReleaseSchedule();
                element.MailingID = Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString());
                element.ID = Convert.ToInt32(dt.Rows[i]["IDPK"].ToString());
                element.MailingName = dt.Rows[i]["code"].ToString();
                element.Camp = dt.Rows[i]["campaign"].ToString();
                element.Panel = dt.Rows[i]["panel"].ToString();
                string v = dt.Rows[i]["e_signoff_date"].ToString();
                if (v == string.Empty)
                {
                    element.E_SignOff = null;
                }
                else
                {
                    element.E_SignOff = Convert.ToDateTime(v);
                }
                v = dt.Rows[i]["i_signoff_date"].ToString();
                if (v == string.Empty)
                {
                    element.I_SignOff = null;
                }
                else
                {
                    element.I_SignOff = Convert.ToDateTime(v);
                }
                v = dt.Rows[i]["inserting_date"].ToString();
                if (v == string.Empty)
                {
                    element.InsetingDate = null;
                }
                else
                {
                    element.InsetingDate = Convert.ToDateTime(v);
                }
                v = dt.Rows[i]["mailing_date"].ToString();
                if (v == string.Empty)
                {
                    element.MailinggDate = null;
                }
                else
                {
                    element.MailinggDate = Convert.ToDateTime(v);
                }
                element.Active = dt.Rows[i]["active"].ToString();
                element.Activated = element.Active == "Y" ? true : false;
                v = dt.Rows[i]["circulation"].ToString();
                if (v == string.Empty)
                {
                    element.Circ = 0;
                }
                else
                {
                    element.Circ = Convert.ToInt32(v);
                }
                v = dt.Rows[i]["IssueNum"].ToString();
                if (v == string.Empty)
                {
                    element.IssueNum = 0;
                }
                else
                {
                    element.IssueNum = Convert.ToInt32(v);
                }
                m_whole_list.Add(element);
            }
        }

        /// <summary>
        /// Reapplies the filter to data already in memory; it does not query the database again, so
        /// changes saved elsewhere since the last load are not shown.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            ReloadGrid();
        }

        /// <summary>
        /// Year-only overload of the zone loader, reading zone-mailing rows for the whole year
        /// rather than one mailing; the row mapping matches the overload below.
        /// </summary>
        private void GetZoneMailingActivationByYear(int year)
        {
            SQLUtils sql = new SQLUtils(m_conn_str);
            m_whole_zoneList = new List<EnvZoneMailingDTO>();
            DataTable dt = sql.GetZoneMailingActivationByYear(year);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvZoneMailingDTO element = new EnvZoneMailingDTO();
                element.ID = Convert.ToInt32(dt.Rows[i]["Id"].ToString());
                element.MailingYear = Convert.ToInt32(dt.Rows[i]["MailingYear"].ToString());
                element.MailingID = Convert.ToInt32(dt.Rows[i]["MailingId"].ToString());
                element.MailingCode = dt.Rows[i]["MailingCode"].ToString();
                element.Campaign = dt.Rows[i]["Campaign"].ToString();
                element.Panel = dt.Rows[i]["panel"].ToString();
                element.ZoneId = Convert.ToInt32(dt.Rows[i]["ZoneId"].ToString());
                element.ZoneName = dt.Rows[i]["ZoneName"].ToString();
                element.ZoneActive = dt.Rows[i]["ZoneActive"].ToString();
                element.ZoneActivated = element.ZoneActive == "Y" ? true : false;
                element.ZoneMailingActive = dt.Rows[i]["ZoneMailingActive"].ToString();
                element.ZoneMailingActivated = element.ZoneMailingActive == "Y" ? true : false;
                // ZoneBooked is parsed by Convert.ToBoolean from the column's text, which accepts
                // "True" or "False" in any case and throws FormatException on "1", "0" or the
                // empty string produced by a NULL.
                element.ZoneBooked = Convert.ToBoolean(dt.Rows[i]["ZoneBooked"].ToString());
                // CanChangeActive is set false for booked zones and true otherwise.
                element.CanChangeActive = !element.ZoneBooked;
                m_whole_zoneList.Add(element);
            }
        }

        /// <summary>
        /// Loads zone rows for the year and mailing into a fresh m_whole_zoneList. It turns the "Y"
        /// flags into ZoneActivated and ZoneMailingActivated and derives CanChangeActive from
        /// ZoneBooked.
        /// </summary>
        private void GetZoneMailingActivationByYear(int year, int mailingId)
        {
            SQLUtils sql = new SQLUtils(m_conn_str);
            m_whole_zoneList = new List<EnvZoneMailingDTO>();
            DataTable dt = sql.GetZoneMailingActivationByYear(year, mailingId);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvZoneMailingDTO element = new EnvZoneMailingDTO();
                element.ID = Convert.ToInt32(dt.Rows[i]["Id"].ToString());
                element.MailingYear = Convert.ToInt32(dt.Rows[i]["MailingYear"].ToString());
                element.MailingID = Convert.ToInt32(dt.Rows[i]["MailingId"].ToString());
                element.MailingCode = dt.Rows[i]["MailingCode"].ToString();
                element.Campaign = dt.Rows[i]["Campaign"].ToString();
                element.Panel = dt.Rows[i]["panel"].ToString();
                element.ZoneId = Convert.ToInt32(dt.Rows[i]["ZoneId"].ToString());
                element.ZoneName = dt.Rows[i]["ZoneName"].ToString();
                element.ZoneActive = dt.Rows[i]["ZoneActive"].ToString();
                element.ZoneActivated = element.ZoneActive == "Y" ? true : false;
                element.ZoneMailingActive = dt.Rows[i]["ZoneMailingActive"].ToString();
                element.ZoneMailingActivated = element.ZoneMailingActive == "Y" ? true : false;
                element.ZoneBooked = Convert.ToBoolean(dt.Rows[i]["ZoneBooked"].ToString());
                element.CanChangeActive = !element.ZoneBooked;
                m_whole_zoneList.Add(element);
            }
        }

        /// <summary>
        /// Ticking the active-only box refilters both grids from memory without reloading.
        /// </summary>
        private void chkActive_Checked(object sender, RoutedEventArgs e)
        {
            if (this.firstRun)
            {
                return;
            }
            ReloadGrid();
        }

        /// <summary>
        /// Unticking shows every loaded row for the mailing again, including inactive ones, still
        /// with any unsaved in-memory edits.
        /// </summary>
        private void chkActive_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.firstRun)
            {
                return;
            }
            ReloadGrid();
        }
    }
}
