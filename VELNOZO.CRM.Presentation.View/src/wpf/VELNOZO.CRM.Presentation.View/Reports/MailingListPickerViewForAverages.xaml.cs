/*
 * A WPF dialog for picking mailings from a grid and categories from a checkable combo box,
 * optionally seeded from stored presets. When built with is_preset true, the constructor loads
 * preset rows through SQLUtils and collapses them into one entry per list and user for the presets
 * combo. Choosing a preset replaces the category list with that preset's categories, all checked.
 * Otherwise the caller sets CategDict and calls FillCategCombo. The category list m_l_categs is
 * shared state that FillCategCombo, PresetCatlist, GetAllCategs and the selection handler all
 * rebuild or read.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Interaction logic for MailingListPickerViewForAverage.xaml
    /// </summary>
    public partial class MailingListPickerViewForAverage : Window
    {
        public delegate void PresetsDlg();
        public event PresetsDlg OnPresetsDlg;
        public string m_conn_str;
        public int m_user;
        public bool m_is_preset;
        private List<PresetDataDTO> m_preset_l;
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        public MailingListPickerViewForAverage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The three fields are assigned before FillPresets runs, because it reads all of them.
        /// </summary>
        public MailingListPickerViewForAverage(string con_str, bool is_preset, int user_id)
        {
            m_conn_str = con_str;
            m_is_preset = is_preset;
            m_user = user_id;
            InitializeComponent();
            FillPresets();

        }

        List<MailingDto> m_l = new List<MailingDto>();
        Dictionary<int, string> m_categ_dict = new Dictionary<int, string>();
        public Dictionary<int, string> CategDict { get => m_categ_dict; set => m_categ_dict = value; }

        List<ComboBoxPairsCateg> m_l_categs = new List<ComboBoxPairsCateg>();
        List<int> m_selectedCategs = new List<int>();
        /// <summary>
        /// Rebuilds m_l from the grid's current selection on each call and marks each selected
        /// mailing IsChecked. The same list instance is returned every time, so a later call clears
        /// what an earlier caller received.
        /// </summary>
        public List<MailingDto> GetSelectedMailings()
        {
            m_l.Clear();
            for (int i = 0; i < dataGridMailings.SelectedItems.Count; i++)
            {
                MailingDto mdto = (MailingDto)this.dataGridMailings.SelectedItems[i];
                mdto.IsChecked = true;
                m_l.Add(mdto);
            }
            return m_l;
        }
        /// <summary>
        /// Returns the id of every category now in the combo, whether checked or not.
        /// </summary>
        public List<int> GetAllCategs()
        {
            List<int> l = new List<int>();
            for (int i = 0; i < m_l_categs.Count; i++)
            {
                ComboBoxPairsCateg p = m_l_categs[i];
                l.Add(p.m_id);
            }
            return l;
        }
        #region PRESETS
        /// <summary>
        /// Does nothing unless the window was constructed with is_preset true.
        /// </summary>
        void FillPresets()
        {
            if (!m_is_preset)
                return;

            SQLUtils su = new SQLUtils(m_conn_str);
            System.Data.DataTable dt = su.GetPresetsData(m_user, false);

            m_preset_l = new List<PresetDataDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                PresetDataDTO data = new PresetDataDTO();
                data.ListID = Convert.ToInt32(dt.Rows[i]["ListID"].ToString());
                data.ListName = dt.Rows[i]["Name"].ToString();
                data.UserID = Convert.ToInt32(dt.Rows[i]["UserID"].ToString());
                data.CategID = Convert.ToInt32(dt.Rows[i]["CategID"].ToString());
                data.CategName = dt.Rows[i]["CategName"].ToString();
                m_preset_l.Add(data);
            }
            // Each preset row holds one category of a list, so rows sharing ListID and UserID
            // collapse into one entry that keeps the first row's name. For example, three rows for
            // list 5 and user -1 give a single entry.
            List<PresetListsDTO> preset_l = new List<PresetListsDTO>();
            foreach (PresetDataDTO data in m_preset_l)
            {
                int list_id = data.ListID;
                string list_name = data.ListName;
                int user_id = data.UserID;
                int cnt = preset_l.Where(p => p.ListID == list_id && p.UserID == user_id).Count();
                if (cnt == 0)
                {
                    PresetListsDTO p = new PresetListsDTO();
                    p.ListID = list_id;
                    p.ListName = list_name;
                    p.UserID = user_id;
                    preset_l.Add(p);

                }
            }
            // Entries are grouped by UserID in ascending order, then sorted by name within each
            // user.
            preset_l = preset_l.OrderBy(x => x.UserID).ThenBy(x1 => x1.ListName).ToList();
            this.comboBoxPresets.ItemsSource = preset_l;
        }
        /// <summary>
        /// A null selection arrives when the presets combo is cleared, as Button_Click_1 does. In
        /// that case the category list is left unchanged.
        /// </summary>
        void PresetCatlist(PresetListsDTO selected)
        {
            if (selected == null)
                return;
            int list_id = selected.ListID;
            List<PresetDataDTO> curr_pre_l;
            List<CategsDTO> cdto2 = new List<CategsDTO>();
            // A preset entry with UserID -1 is matched against rows with UserID -1. Any other
            // entry is matched against rows for the current user, m_user.
            if (((PresetListsDTO)this.comboBoxPresets.SelectedItem).UserID == -1)
            {
                curr_pre_l = m_preset_l.Where(p => p.ListID == list_id && p.UserID == -1).ToList();
            }
            else
            {
                curr_pre_l = m_preset_l.Where(p => p.ListID == list_id && p.UserID == m_user).ToList();
            }

            foreach (PresetDataDTO data in curr_pre_l)
            {
                CategsDTO cdto = new CategsDTO();
                cdto.ID = data.CategID;
                cdto.Name = data.CategName;
                cdto.IsChecket = true;
                cdto2.Add(cdto);
            }

            m_l_categs.Clear();
            foreach (CategsDTO pair in cdto2)
            {
                int m_id = pair.ID;
                string m_full_name = pair.Name;
                ComboBoxPairsCateg cbpc = new ComboBoxPairsCateg(m_id, m_full_name, true);
                m_l_categs.Add(cbpc);
            }
            // Setting ItemsSource to null first forces the combo to rebind. m_l_categs is the same
            // list instance, so assigning it again alone would not refresh the items.
            this.cbCateg.ItemsSource = null;
            this.cbCateg.ItemsSource = m_l_categs;
        }

        #endregion
        /// <summary>
        /// CategDict must be set before this call. Every category is added unchecked.
        /// </summary>
        public void FillCategCombo()
        {
            m_l_categs.Clear();
            foreach (KeyValuePair<int, string> pair in CategDict)
            {
                int m_id = pair.Key;
                string m_full_name = pair.Value;
                ComboBoxPairsCateg cbpc = new ComboBoxPairsCateg(m_id, m_full_name, false);
                m_l_categs.Add(cbpc);
            }
            this.cbCateg.ItemsSource = m_l_categs;
        }
        public List<int> SelectedCategs { get => m_selectedCategs; set => m_selectedCategs = value; }
        /// <summary>
        /// Recomputes SelectedCategs from the m_is_checked flag of every item in m_l_categs, not
        /// from the event arguments.
        /// </summary>
        private void cbCateg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_selectedCategs.Clear();
            for (int i = 0; i < m_l_categs.Count; i++)
            {
                ComboBoxPairsCateg currentSelectedItem = m_l_categs[i];
                if (currentSelectedItem.m_is_checked)
                {
                    m_selectedCategs.Add(currentSelectedItem.m_id);
                }
            }
        }

        private void dataGridMailings_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row index 0 gives (0+1)%2 == 1, so it is white, and index 1 is light blue. Even
            // indices are white and odd indices are light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)

            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void comboBoxPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PresetListsDTO p = (PresetListsDTO)this.comboBoxPresets.SelectedItem;
            PresetCatlist(p);
        }

        /// <summary>
        /// Clears the preset choice and returns to the full category list from CategDict, with
        /// every category unchecked.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.comboBoxPresets.SelectedItem = null;
            this.cbCateg.ItemsSource = null;
            FillCategCombo();
        }

        /// <summary>
        /// Presets are reloaded after the handler returns, so changes made there show in the combo.
        /// Without a subscriber, nothing happens.
        /// </summary>
        private void btnPresets_Click(object sender, RoutedEventArgs e)
        {
            if (OnPresetsDlg != null)
            {
                OnPresetsDlg();
                FillPresets();
            }
        }
    }
    /// <summary>
    /// One entry of the category combo: the category id, its display name and its checked state.
    /// </summary>
    public class ComboBoxPairsCateg
    {
        public int m_id { set; get; }
        public string m_full_name { set; get; }
        public bool m_is_checked { set; get; }
        public ComboBoxPairsCateg(int id, string full_name, bool is_checked)
        {
            m_id = id;
            m_full_name = full_name;
            m_is_checked = is_checked;
        }
    }
}
