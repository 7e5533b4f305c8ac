/*
 * A dialog for choosing revenue report filters: reps, publications, years, ad sizes, and mailings
 * picked in a grid. The caller fills the dictionaries, YearsList and CircList through the
 * properties, then calls Excecute, which builds unchecked item lists for the combos, binds the
 * grid and shows the window modally. Changing the years or publication combos rebuilds
 * comma-separated filter strings and raises OnFilterCircrChanged. The grid is then rebound to
 * whatever CircList holds. On OK, the selected grid rows, checked reps and checked ad sizes are
 * joined into comma-separated strings, and DialogRes becomes 1.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    public partial class RevenueReportPicker : Window
    {
        /// <summary>
        /// Handlers receive the current year and publication filters as comma-separated strings.
        /// Either one is empty when nothing in that combo is checked.
        /// </summary>
        public delegate void CircFilterChanged(string years_str, string publ_str);
        public event CircFilterChanged OnFilterCircrChanged;
        private Dictionary<int, string> m_users_dict = new Dictionary<int, string>();
        private Dictionary<int, string> m_publ_dict = new Dictionary<int, string>();
        private Dictionary<double, string> m_adsice_dict = new Dictionary<double, string>();
        private List<int> m_selectedUsers = new List<int>();
        private List<ComboBoxPairsUserRevenue> m_l_users = new List<ComboBoxPairsUserRevenue>();
        private List<int> m_selected_publ = new List<int>();
        private List<ComboBoxPairsPublRevenue> m_l_publ = new List<ComboBoxPairsPublRevenue>();
        private List<double> m_selected_adsize = new List<double>();
        private List<ComboBoxAdSizePairsRevenue> m_l_adsize = new List<ComboBoxAdSizePairsRevenue>();
        private List<ComboBoxYearsPairsRevenue> m_l_years = new List<ComboBoxYearsPairsRevenue>();
        private List<int> m_yearsList = new List<int>();
        private List<CirculationsRevenue> m_l_circ = new List<CirculationsRevenue>();
        private string m_selected_years_str = "";
        private string m_selected_publ_str = "";

        /// <summary>
        /// m_selected_reps and m_selected_ad_size start as null, not empty. They stay null unless
        /// OK is clicked, so a cancelled dialog returns null from SelectedReps and SelectedAdSize.
        /// </summary>
        private string m_selected_mailings = "", m_selected_reps, m_selected_ad_size;
        /// <summary>
        /// 0 until BtnOk_Click sets it to 1. DialogRes exposes it.
        /// </summary>
        private int m_button_code = 0;

        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);


        public RevenueReportPicker()
        {
            InitializeComponent();
        }

        private void cbReps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Builds three id lists. The first is the m_id of each selected grid row, in SelectedItems
        /// order. The other two are the checked rep and ad size items, in list order.
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            m_button_code = 1;

            string circ_ids = "";
            for (int i = 0; i < dataGridData.SelectedItems.Count; i++)
            {
                // Every selected item must be a CirculationsRevenue, or the cast throws. The grid
                // is bound to m_l_circ, which holds only that type.
                CirculationsRevenue circ = (CirculationsRevenue)dataGridData.SelectedItems[i];
                circ_ids += circ.m_id.ToString() + ",";
            }
            // Drops the trailing comma: ids 4 and 9 build "4,9," and become "4,9". With nothing
            // selected, the string stays empty, so LastIndexOf is never called on it.
            if (circ_ids != string.Empty)
            {
                circ_ids = circ_ids.Substring(0, circ_ids.LastIndexOf(","));
            }
            m_selected_mailings = circ_ids;

            // The same buffer is reset and reused for the rep ids. Without this reset, the mailing
            // ids would leak into SelectedReps.
            circ_ids = "";
            for (int i = 0; i < m_l_users.Count; i++)
            {
                ComboBoxPairsUserRevenue cbb1 = m_l_users[i];
                if (cbb1.m_is_checked)
                {
                    circ_ids += cbb1.m_id.ToString() + ",";
                }
            }
            if (circ_ids != string.Empty)
            {
                circ_ids = circ_ids.Substring(0, circ_ids.LastIndexOf(","));
            }
            m_selected_reps = circ_ids;


            circ_ids = "";
            for (int i = 0; i < m_l_adsize.Count; i++)
            {
                ComboBoxAdSizePairsRevenue cbb1 = m_l_adsize[i];
                if (cbb1.m_is_checked)
                {
                    circ_ids += cbb1.m_id.ToString() + ",";
                }
            }
            if (circ_ids != string.Empty)
            {
                circ_ids = circ_ids.Substring(0, circ_ids.LastIndexOf(","));
            }
            m_selected_ad_size = circ_ids;

            // All three result strings are set before Close, so they are ready when ShowDialog
            // returns to the caller.
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            m_button_code = 0;
            this.Close();
        }

        /// <summary>
        /// Rebuilds the ad size items from m_adsice_dict. Every item is unchecked, so ticks from an
        /// earlier Excecute are lost.
        /// </summary>
        private void FillAdSizeCombo()
        {
            m_l_adsize.Clear();

            foreach (KeyValuePair<double, string> kvp in m_adsice_dict)
            {
                double id = kvp.Key;
                string full_name = kvp.Value;

                ComboBoxAdSizePairsRevenue cbb1 = new ComboBoxAdSizePairsRevenue(id, full_name, false);
                m_l_adsize.Add(cbb1);
            }

            cbAdSize.ItemsSource = m_l_adsize;
        }

        /// <summary>
        /// Same pattern for reps: each dictionary entry becomes an unchecked item carrying its key
        /// as m_id.
        /// </summary>
        private void FillUserCombo()
        {
            m_l_users.Clear();

            foreach (KeyValuePair<int, string> kvp in m_users_dict)
            {
                int id = kvp.Key;
                string full_name = kvp.Value;

                ComboBoxPairsUserRevenue cbb1 = new ComboBoxPairsUserRevenue(id, full_name, false);
                m_l_users.Add(cbb1);
            }

            cbReps.ItemsSource = m_l_users;
        }

        private void FillPublCombo()
        {
            m_l_publ.Clear();

            foreach (KeyValuePair<int, string> kvp in m_publ_dict)
            {
                int id = kvp.Key;
                string full_name = kvp.Value;

                ComboBoxPairsPublRevenue cbb1 = new ComboBoxPairsPublRevenue(id, full_name, false);
                m_l_publ.Add(cbb1);
            }

            cbPubl.ItemsSource = m_l_publ;
        }

        /// <summary>
        /// Years have no separate id: the year value itself is stored and later joined into the
        /// filter string.
        /// </summary>
        private void FillYearsCombo()
        {
            m_l_years.Clear();

            foreach (int v1 in m_yearsList)
            {
                ComboBoxYearsPairsRevenue cbb1 = new ComboBoxYearsPairsRevenue(v1, false);
                m_l_years.Add(cbb1);
            }

            cbYears.ItemsSource = m_l_years;
        }

        /// <summary>
        /// ItemsSource is cleared first for two reasons. Items.Clear is only allowed when no
        /// ItemsSource is set. Also, reassigning the same list instance would not make the grid
        /// re-read it, because List raises no change notifications.
        /// </summary>
        private void FillGrid()
        {
            dataGridData.ItemsSource = null;
            dataGridData.Items.Clear();
            dataGridData.ItemsSource = m_l_circ;
        }

        /// <summary>
        /// A new list assigned here is what the next FillGrid call binds. This includes a list
        /// replaced by an OnFilterCircrChanged handler.
        /// </summary>
        public List<CirculationsRevenue> CircList
        {
            get { return m_l_circ; }
            set { m_l_circ = value; }
        }

        public Dictionary<double, string> AdSizeDict
        {
            get { return m_adsice_dict; }
            set { m_adsice_dict = value; }
        }

        public List<int> YearsList
        {
            get { return m_yearsList; }
            set { m_yearsList = value; }
        }

        public Dictionary<int, string> UsersDict
        {
            get { return m_users_dict; }
            set { m_users_dict = value; }
        }

        /// <summary>
        /// A value set here is overwritten the next time the years combo changes. Until then, it is
        /// passed to handlers as the year filter.
        /// </summary>
        public string SelectedYearsStr
        {
            get { return m_selected_years_str; }
            set { m_selected_years_str = value; }
        }

        /// <summary>
        /// Read-only: 1 after OK, 0 after Cancel or any other close.
        /// </summary>
        public int DialogRes
        {
            get { return m_button_code; }
        }

        public string SelectedPublStr
        {
            get { return m_selected_publ_str; }
            set { m_selected_publ_str = value; }
        }

        public List<int> SelectedUsers    
        {
            get { return m_selectedUsers; }
            set { m_selectedUsers = value; }
        }

        public string SelectedMailings
        {
            get { return m_selected_mailings; }
            set { m_selected_mailings = value; }
        }
        public string SelectedReps
        {
            get { return m_selected_reps; }
            set { m_selected_reps = value; }
        }

        public string SelectedAdSize
        {
            get { return m_selected_ad_size; }
            set { m_selected_ad_size = value; }
        }

        public Dictionary<int, string> PublDict
        {
            get { return m_publ_dict; }
            set { m_publ_dict = value; }
        }

        public List<int> SelectedPubl
        {
            get { return m_selected_publ; }
            set { m_selected_publ = value; }
        }

        /// <summary>
        /// Fills the four combos and the grid before ShowDialog. The grid is bound to the CircList
        /// set before this call. ShowDialog blocks until the window closes, after which the caller
        /// reads results through the properties.
        /// </summary>
        public void Excecute()
        {
            this.FillUserCombo();
            this.FillPublCombo();
            this.FillYearsCombo();
            this.FillAdSizeCombo();
            this.FillGrid();

            this.ShowDialog();
        }

        /// <summary>
        /// The string is rebuilt from the m_is_checked flag of every year item, not from the
        /// combo's SelectedItem, so it reflects all checked years in list order.
        /// </summary>
        private void cbYears_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string mail_ids = "";
            for (int i = 0; i < m_l_years.Count; i++)
            {
                ComboBoxYearsPairsRevenue cbb1 = m_l_years[i];
                if (cbb1.m_is_checked)
                {
                    mail_ids += cbb1.m_year.ToString() + ",";
                }
            }
            if (mail_ids != string.Empty)
            {
                mail_ids = mail_ids.Substring(0, mail_ids.LastIndexOf(","));
            }
            m_selected_years_str = mail_ids;

            // The grid is rebound only when a handler exists, right after the handler returns, so
            // it shows CircList as the handler left it.
            if (OnFilterCircrChanged != null)
            {
                OnFilterCircrChanged(m_selected_years_str, m_selected_publ_str);
                FillGrid();
            }
        }

        /// <summary>
        /// Mirrors the years handler for publications. The years string from the last year change
        /// is passed along unchanged.
        /// </summary>
        private void cbPubl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string publ_ids = "";
            for (int i = 0; i < m_l_publ.Count; i++)
            {
                ComboBoxPairsPublRevenue cbb1 = m_l_publ[i];
                if (cbb1.m_is_checked)
                {
                    publ_ids += cbb1.m_id.ToString() + ",";
                }
            }
            if (publ_ids != string.Empty)
            {
                publ_ids = publ_ids.Substring(0, publ_ids.LastIndexOf(","));
            }
            m_selected_publ_str = publ_ids;


            if (OnFilterCircrChanged != null)
            {
                OnFilterCircrChanged(m_selected_years_str, m_selected_publ_str);
                FillGrid();
            }
        }

        /// <summary>
        /// Same striping as RepSelectionView1: zero-based index 0 is white and index 1 is light
        /// blue.
        /// </summary>
        private void dataGridData_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }



    }

    /// <summary>
    /// One rep entry for the reps combo. BtnOk_Click reads m_is_checked to decide which m_id values
    /// go into SelectedReps.
    /// </summary>
    public class ComboBoxPairsUserRevenue
    {
        public int m_id { get; set; }
        public string m_name { get; set; }
        public bool m_is_checked { get; set; }

        public ComboBoxPairsUserRevenue(int id, string full_name, bool is_checked)
        {
            this.m_id = id;
            this.m_name = full_name;
            this.m_is_checked = is_checked;
        }
    }
}
