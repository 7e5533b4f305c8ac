/*
 * Builds an envelope cover order in a WPF window from the chosen year, mailings, covers, cover
 * type, design option, booking type and zones. Three in-memory lists hold the order: the first
 * preview grid has one row per mailing and cover pair, the financial grid has a row with the same
 * ID carrying rate, tax and totals, and m_indiv_zones_list holds one zone row per pair. Most
 * handlers change the zone list or the first grid, then call MakePrevQty1 to recompute quantities
 * and BuildFinPreview to copy rows into the financial grid and refresh the totals. btnOK_Click
 * validates the inputs, attaches dockets and artwork rates, and runs the exception-zone and rate
 * checks before Save writes everything through SQLUtils. Save uses whatever m_order_num holds;
 * only GetOrderNum sets it, and otherwise it stays 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvCoverOrderView.xaml
    /// </summary>
    public partial class AddEnvCoverOrderView : Window
    {
        /// <summary>
        /// Supplies the covers, zones, cover type and artwork package dialogs, so it must be set
        /// before any handler that opens one of them runs.
        /// </summary>
        public IClientListController Controller { get; set; }
        /// <summary>
        /// Set to 1 only after a successful save from btnOK_Click and reset to 0 on construction or
        /// Cancel, so the opener can read it once the window closes.
        /// </summary>
        public int ButtonCode = 0;

        /// <summary>
        /// Passed unchanged to the duplicate-order check in BuildPreview1 and to SaveCoverOrder.
        /// </summary>
        public int Header { get; set; }
        /// <summary>
        /// Used only as the category argument of the duplicate-order check.
        /// </summary>
        public string Category { get; set; }
        /// <summary>
        /// Copied into the TAX field of each new financial row and treated as a percentage: with
        /// MTax 13 and a subtotal of 200.00, BuildFinPreview gives an HST of 26.00.
        /// </summary>
        public decimal MTax { get; set; }
        public int EnterBy { get; set; }
        /// <summary>
        /// Each method creates its own SQLUtils from this string, so it must be set before the
        /// first database call (year change, zones, OK or GetOrderNum).
        /// </summary>
        public string ConnStr { get; set; }

        /// <summary>
        /// Order number handed to SaveCoverOrder; it stays 0 unless GetOrderNum was called first.
        /// </summary>
        private int m_order_num = 0;
        /// <summary>
        /// Result of the last covers dialog; each dialog call replaces it as a whole.
        /// </summary>
        private List<EnvCoverDTO> m_covers_list = new List<EnvCoverDTO>();
        private EnvCoverTypeDTO m_coverType = new EnvCoverTypeDTO();
        private DesignOptionDTO m_designOpt = new DesignOptionDTO();

        /// <summary>
        /// Result of the last zones dialog. btnAddZones_Click also passes it back to the dialog as
        /// the starting zone list, after removing the exception zones from it.
        /// </summary>
        private List<EnvZonesCoverDTO> m_zones_cover_list = new List<EnvZonesCoverDTO>();
        /// <summary>
        /// Starting ItemsSource of the first grid. BuildPreview1 later rebinds the grid to a sorted
        /// copy, so code reads the grid's ItemsSource rather than this field.
        /// </summary>
        private List<EnvCoverOrderPreview1> m_preview_list1 = new List<EnvCoverOrderPreview1>();
        /// <summary>
        /// Starting ItemsSource of the financial grid, bound by BuildFinPreview the first time it
        /// runs.
        /// </summary>
        private List<EnvCoverOrderPreview1> m_preview_list_fin = new List<EnvCoverOrderPreview1>();
        /// <summary>
        /// One row per zone per mailing and cover pair. Quantities, the zone grid, docket lookup,
        /// the exception check and SaveCoverOrder all read from this list.
        /// </summary>
        private List<EnvZonesCoverIndivDTO> m_indiv_zones_list = new List<EnvZonesCoverIndivDTO>();
        private List<EnvZonesCoverIndivDTO> m_indiv_zones_list_added = new List<EnvZonesCoverIndivDTO>();
        /// <summary>
        /// Reloaded from the database whenever the year selection changes.
        /// </summary>
        private List<EnvAreasQTY> m_env_areas_qty_list;
        /// <summary>
        /// Pending value from the last zones dialog that returned zones. When it is 1, the status
        /// is locked to Pending and btnOK_Click skips the exception-zone check.
        /// </summary>
        private int m_is_pending_flag = 0;
        /// <summary>
        /// Flag returned by the zones dialog, kept only when the dialog returned zones. Save turns
        /// a remaining -1 into 2 before saving.
        /// </summary>
        private int m_flag = -1;
        private int m_flag_def = -1;

        public AddEnvCoverOrderView()
        {
            InitializeComponent();
            // Covers, add-cover and add-zones stay disabled until the selection handlers enable
            // them in order: mailing, then covers, then zones.
            ButtonCode = 0;
            btnAddCover.IsEnabled = false;
            comboBoxCovers.IsEnabled = false;
            btnAddZones.IsEnabled = false;
            // Status entries must keep this order, because Save maps index 0, 1 and 2 to "", "P"
            // and "C" and btnAddZones_Click selects index 1 for pending orders.
            comboBoxStatus.Items.Add("Active");
            comboBoxStatus.Items.Add("Pending");
            comboBoxStatus.Items.Add("Cancel");
            comboBoxStatus.SelectedIndex = 0;
            cbExport.IsChecked = false;
            MakeExport = 0;
        }

        /// <summary>
        /// Binds the payment types and preselects the one with PaymentTypeId 1; if none matches,
        /// FirstOrDefault returns null and nothing is selected.
        /// </summary>
        public void PopulatePayment(List<PaymentTypeDto> l)
        {
            comboBoxPayment.ItemsSource = l;
            PaymentTypeDto cc = l.Where(p => p.PaymentTypeId == 1).FirstOrDefault();
            comboBoxPayment.SelectedItem = cc;
        }
        public void PopulatePaymentMethod(List<PaymentMethodsDTO> l)
        {
            // Binds the payment methods with no default selection, so btnOK_Click refuses to save
            // until the user picks one.
            comboBoxPaymentMethod.ItemsSource = l;
        }
        /// <summary>
        /// Binds the promotions and preselects the one with PaymentPromotionId 1, or nothing if the
        /// list has no such item.
        /// </summary>
        public void PopulatePaymentPromotion(List<PaymentPromotionDto> l)
        {
            comboBoxPaymentPromotion.ItemsSource = l;
            PaymentPromotionDto cc = l.Where(p => p.PaymentPromotionId == 1).FirstOrDefault();
            comboBoxPaymentPromotion.SelectedItem = cc;
        }
        public string UName { get; set; }
        /// <summary>
        /// Reserves the next order number: it reads global value slot 1 and falls back to the last
        /// stored order number when the slot returns -1, then adds one and writes the result back.
        /// For example, a stored 1500 gives order 1501 and the slot becomes 1501. The number is
        /// written back at once, so the counter advances even when the window is later cancelled.
        /// </summary>
        public void GetOrderNum()
        {
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            int last_order_num = -1;
            last_order_num = sql_utils.GetGlobalValue(1);
            if (last_order_num == -1)
            {
                last_order_num = sql_utils.GetLastOrderNum();
            }
            last_order_num++;
            m_order_num = last_order_num;
            sql_utils.UpdateGlobalValue(1, last_order_num);
        }

        private void btnAddCover_Click(object sender, RoutedEventArgs e)
        {
            // Clears the old list object before the dialog result replaces the field.
            m_covers_list.Clear();
            m_covers_list = Controller.ShowCoversDlg();
            string s = "";
            // Joins the chosen cover names with commas, for example "Front,Back"; the string is
            // not read afterwards.
            for (int i = 0; i < m_covers_list.Count; i++)
            {
                s += m_covers_list[i].Name;
                if (i < m_covers_list.Count - 1)
                {
                    s += ",";
                }

            }
            // Add Zones stays enabled only when the dialog returned at least one cover.
            if (m_covers_list.Count == 0)
            {
                btnAddZones.IsEnabled = false;
                return;
            }
            btnAddZones.IsEnabled = true;
        }

        /// <summary>
        /// Collects the mailings and covers for a zones dialog, removes the exception zones, and
        /// then rebuilds both previews from the returned zones.
        /// </summary>
        private void btnAddZones_Click(object sender, RoutedEventArgs e)
        {
            if (cbMailings.SelectedItem == null)
            {
                MessageBox.Show("Please select mailing(s)");
                return;
            }
            // This is the same list object as m_zones_cover_list, so the removals in the loop
            // below also change the field.
            List<EnvZonesCoverDTO> m_all_cover_zones_l = m_zones_cover_list;
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            // The covers and booking type combos are cast without a null check, so they are
            // expected to have a selection when this runs.
            int curr_mailing_id = ((EnvelopsMailing)(cbMailings.SelectedItem)).Id;
            int curr_cover_id = ((EnvCoverDTO)(comboBoxCovers.SelectedItem)).ID;
            int curr_booking_type = ((BookingTypeDTO)(cbBookingType.SelectedItem)).ID;
            // Exception zones are looked up only for the currently selected mailing and cover,
            // even when more are checked.
            List<string> exception_zones = sql_utils.GetExceptionCoverZones(curr_mailing_id, curr_cover_id);
            string exception_zones0 = "";
            // Checked items in each combo's ItemsSource define the set. When none are checked, the
            // single selected item is used instead.
            List<EnvelopsMailing> curr_mailing_l = ((List<EnvelopsMailing>)(cbMailings.ItemsSource)).Where(p => p.IsChecked == true).ToList();
            List<EnvCoverDTO> curr_cover_l = ((List<EnvCoverDTO>)(comboBoxCovers.ItemsSource)).Where(p => p.IsChecked == true).ToList();
                if (curr_mailing_l.Count == 0)
                {
                    curr_mailing_l.Add((EnvelopsMailing)cbMailings.SelectedItem);
                }
                if (curr_cover_l.Count == 0)
                {
                    curr_cover_l.Add((EnvCoverDTO)comboBoxCovers.SelectedItem);
                }

            // Builds a quoted, comma-separated exclusion string; zones A and B give "'A','B'".
            // Each exception zone is also removed, by name, from the zone list handed to the
            // dialog.
            for (int i = 0; i < exception_zones.Count; i++)
            {
                exception_zones0 += "'" + exception_zones[i] + "'";
                EnvZonesCoverDTO zone_to_remove = m_all_cover_zones_l.Where(p => p.Name == exception_zones[i]).FirstOrDefault();
                if (zone_to_remove != null)
                {
                    m_all_cover_zones_l.Remove(zone_to_remove);
                }
                if (i < exception_zones.Count - 1)
                {
                    exception_zones0 += ",";
                }

            }
            // The exclusion string belongs to one mailing and cover pair, so it is emptied when
            // several mailings and several covers are checked. The removals from the zone list
            // above still stand.
            if (curr_mailing_l.Count > 1 && curr_cover_l.Count > 1)
            {
                exception_zones0 = "";
            }
            int flag = -1;
            int is_pending_flag = 0;
                        m_zones_cover_list = Controller.ShowZonesCoverDlg(2, exception_zones0, m_all_cover_zones_l, ref flag,
                 curr_mailing_l, 1, ref is_pending_flag);
            // The returned flag replaces m_flag only when the dialog returned zones, so cancelling
            // keeps the previous flag.
            if (m_zones_cover_list.Count != 0)
            {
                m_flag = flag;
            }

            if (m_zones_cover_list.Count > 0)
            {
                // The first grid is bound lazily to m_preview_list1 the first time zones arrive.
                if (dataGridPreview1.ItemsSource == null)
                {
                    dataGridPreview1.ItemsSource = m_preview_list1;
                }
                BuildPreview1();
                BuildFinPreview();
                // A pending result selects Pending and locks the status combo. Any other result
                // restores Active and unlocks it, which overrides a Cancel chosen earlier.
                if (is_pending_flag == 1)
                {
                    comboBoxStatus.SelectedIndex = 1;
                    comboBoxStatus.IsEnabled = false;
                    m_is_pending_flag = is_pending_flag;
                                }
                else
                {
                    comboBoxStatus.SelectedIndex = 0;
                    comboBoxStatus.IsEnabled = true;
                    m_is_pending_flag = is_pending_flag;
                }
            }
        }

        /// <summary>
        /// For every checked mailing and cover pair, adds a preview row if the pair has none, then
        /// adds a zone row for each returned zone not yet recorded for that pair.
        /// Duplicate-category zones are collected per pair, and the user may exclude them.
        /// </summary>
        private void BuildPreview1()
        {
            int qty = m_zones_cover_list.Count;
            int curr_year = Convert.ToInt32(((EnvelopsYears)cbYears.SelectedItem).Year);
            List<EnvelopsMailing> curr_mailing_l = ((List<EnvelopsMailing>)(cbMailings.ItemsSource)).Where(p => p.IsChecked == true).ToList();
            List<EnvCoverDTO> curr_cover_l = ((List<EnvCoverDTO>)(comboBoxCovers.ItemsSource)).Where(p => p.IsChecked == true).ToList();
            // The cover type, design and booking combos are read without null checks, so they need
            // selections before zones are added.
            int cover_type = ((EnvCoverTypeDTO)(comboBoxCoverType.SelectedItem)).ID;
            string cover_type0 = ((EnvCoverTypeDTO)(comboBoxCoverType.SelectedItem)).Name;
            int design_opt = ((DesignOptionDTO)(cbDesign.SelectedItem)).ID;
            string design_opt0 = ((DesignOptionDTO)(cbDesign.SelectedItem)).Name;
            int booking_type = ((BookingTypeDTO)(cbBookingType.SelectedItem)).ID;
            if (curr_mailing_l.Count == 0)
            {
                curr_mailing_l.Add((EnvelopsMailing)cbMailings.SelectedItem);
            }
            if (curr_cover_l.Count == 0)
            {
                curr_cover_l.Add((EnvCoverDTO)comboBoxCovers.SelectedItem);
            }
            foreach (EnvelopsMailing m in curr_mailing_l)
            {
                int mailing_id = m.Id;
                string mailing = m.Code;
                foreach (EnvCoverDTO c in curr_cover_l)
                {
                    string covers = "";
                    string coversid = "";
                    covers = c.Name;
                    coversid = c.ID.ToString();
                    int preview_id = 1;
                    // A pair that already has a row is not added again. The new row below is still
                    // built but then dropped.
                    EnvCoverOrderPreview1 found_i = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Where(p => p.MailingID == mailing_id && p.CoverID == coversid).FirstOrDefault();
                    EnvCoverOrderPreview1 new_i = new EnvCoverOrderPreview1();
                    // IDs are the current maximum plus one, or 1 for an empty grid: with IDs 1, 3
                    // and 4 the new row gets 5. The financial grid reuses these IDs to match rows.
                    if (((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count == 0)
                    {
                        preview_id = 1;
                    }
                    else
                    {
                        preview_id = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Max(p => p.ID) + 1;
                    }
                    new_i.ID = preview_id;
                    new_i.MailingID = mailing_id;
                    new_i.Mailing = mailing;
                    new_i.CoverID = coversid;
                    new_i.Covers = covers;
                    new_i.BookingTypeID = booking_type;
                    // Only the two poly covers take the selected cover type. Every other cover
                    // gets type ID 5 with the label "N/A".
                    if (covers == "Poly Cover Back" || covers == "Poly Cover Front")
                    {
                        new_i.CoverTypeID = cover_type;
                        new_i.CoverType = cover_type0;
                    }
                    else
                    {
                        new_i.CoverTypeID = 5;
                        new_i.CoverType = "N/A";
                    }
                    new_i.DesignOptID = design_opt;
                    new_i.DesignOpt = design_opt0;
                    if (found_i == null)
                    {
                        ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Add(new_i);
                    }
                    List<string> zones_existed_order = new List<string>();
                    List<EnvZonesCoverIndivDTO> zones_existed_orderdto = new List<EnvZonesCoverIndivDTO>();

                    // Active zones are matched by Name and inactive ones by ZonesID, so the same
                    // zone returned again for a pair is not recorded twice.
                    for (int i = 0; i < m_zones_cover_list.Count; i++)
                    {
                        EnvZonesCoverIndivDTO found_indiv = null;
                        if (m_zones_cover_list[i].Active == "Y")
                        {
                            found_indiv = m_indiv_zones_list.Where(p => p.MailingID == mailing_id && p.CoverID.ToString() == coversid
                                && p.Name == m_zones_cover_list[i].Name).FirstOrDefault();
                        }
                        else
                        {
                            found_indiv = m_indiv_zones_list.Where(p => p.MailingID == mailing_id && p.CoverID.ToString() == coversid
                                && p.ZonesID == m_zones_cover_list[i].ZonesID).FirstOrDefault();
                        }
                        if (found_indiv == null)
                        {
                            EnvZonesCoverIndivDTO new_indiv = new EnvZonesCoverIndivDTO();
                            new_indiv.MailingID = mailing_id;
                            new_indiv.CoverID = Convert.ToInt32(coversid);
                            new_indiv.Name = m_zones_cover_list[i].Name;
                            new_indiv.TAG = m_zones_cover_list[i].TAG;
                            new_indiv.Camp = m_zones_cover_list[i].Camp;
                            new_indiv.Circ = m_zones_cover_list[i].Circ;
                            new_indiv.Active = m_zones_cover_list[i].Active;
                            new_indiv.ZonesID = m_zones_cover_list[i].ZonesID;
                            new_indiv.ID = m_zones_cover_list[i].ID;
                            SQLUtils sql_utils = new SQLUtils(ConnStr);
                            // Only the first number of ZonesID is used for the duplicate lookup,
                            // so "12,15" checks zone 12. A zone is added to the list even when
                            // flagged; the prompt below decides whether it stays.
                            if (sql_utils.CheckDuplicateEnvCoverOrder(new_indiv.MailingID, new_indiv.CoverID, Header,
                                Convert.ToInt32(new_indiv.ZonesID.Split(',')[0]), Category))
                            {
                                zones_existed_order.Add(new_indiv.Name);
                                zones_existed_orderdto.Add(new_indiv);
                            }
                            m_indiv_zones_list.Add(new_indiv);
                        }
                    }
                    if (zones_existed_order.Count > 0)
                    {
                        // Asked once per pair. Cancel removes that pair's flagged zone rows again,
                        // and OK keeps them.
                        if (MessageBox.Show("Order exists with similar caregory for zone(s) " + string.Join(",", zones_existed_order) + ". Press OK to continue or Cancel to exclude duplicate category zone(s)",
                            "",
                            MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                        {
                            m_indiv_zones_list = m_indiv_zones_list.Except(zones_existed_orderdto).ToList();
                        }
                    }
                }
            }
            // Sorting replaces the grid's ItemsSource with a new list ordered by MailingID, so
            // references taken to the old list no longer reach the grid.
            dataGridPreview1.ItemsSource = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).OrderBy(p => p.MailingID).ToList();
            // Quantities are recomputed from the zone list before refreshing, so every row's QTY
            // matches its zones.
            MakePrevQty1();
            dataGridPreview1.Items.Refresh();
            // Selects the last row after sorting, which has the highest MailingID and is not
            // necessarily the row just added. UpdateIndivZones then shows that row's zones.
            dataGridPreview1.SelectedItem = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count - 1];
            dataGridPreview1.Items.Refresh();
            UpdateIndivZones();
        }

        /// <summary>
        /// Sets each first-grid row's QTY to the sum of Circ over the zone rows of its mailing and
        /// cover. Circs 1200 and 800 give 2000, and a pair with no zones gives 0. This overwrites
        /// any QTY set directly on a row.
        /// </summary>
        private void MakePrevQty1()
        {
            for (int j = 0; j < ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count; j++)
            {
                EnvCoverOrderPreview1 item_j = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[j];
                int mailing_id = item_j.MailingID;
                int cover_id = Convert.ToInt32(item_j.CoverID);
                List<EnvZonesCoverIndivDTO> curr_i_l = m_indiv_zones_list.Where(p => p.MailingID == mailing_id && p.CoverID == cover_id).ToList();
                int q = 0;
                for (int k = 0; k < curr_i_l.Count; k++)
                {
                    q += curr_i_l[k].Circ;
                }
                item_j.QTY = q;
            }

        }
        private void cbYears_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Year is stored as a string on the item and converted here. A non-numeric year would
            // make Convert.ToInt32 throw.
            int curr_year = Convert.ToInt32(((EnvelopsYears)cbYears.SelectedItem).Year);
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            m_env_areas_qty_list = sql_utils.GetEnvAreasQty(curr_year);

        }

        /// <summary>
        /// Choosing a mailing unlocks the covers combo. Clearing the selection leaves it enabled.
        /// </summary>
        private void cbMailings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbMailings.SelectedItem == null)
            {
                return;
            }
            comboBoxCovers.IsEnabled = true;
        }


        /// <summary>
        /// Removes every row of each selected row's mailing from both grids, together with all of
        /// that mailing's zone rows, so removing one row drops all covers of that mailing.
        /// </summary>
        private void ItemremoveMailing_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            List<EnvCoverOrderPreview1> selected_items = dataGridPreview1.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();
            List<EnvCoverOrderPreview1> curr_preview = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            List<EnvCoverOrderPreview1> curr_preview2 = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;
            foreach (var v in selected_items)
            {
                int mailing_id = v.MailingID;
                curr_preview.RemoveAll(p => p.MailingID == mailing_id);
                curr_preview2.RemoveAll(p => p.MailingID == mailing_id);
                m_indiv_zones_list.RemoveAll(p => p.MailingID == mailing_id);
            }
            // Setting ItemsSource to null and then back to the same list makes the grid rebind
            // after items were removed from the list underneath it.
            dataGridPreview1.ItemsSource = null;
            dataGridPreview2.ItemsSource = null;
            dataGridPreview1.ItemsSource = curr_preview;
            dataGridPreview2.ItemsSource = curr_preview2;
            dataGridPreview1.Items.Refresh();
            dataGridPreview2.Items.Refresh();
            UpdateIndivZones();
            BuildFinPreview();
        }

        /// <summary>
        /// Removes only the selected mailing and cover pairs. Each financial row is found by the
        /// same ID, and the zones are removed by mailing and cover.
        /// </summary>
        private void ItemRemoveCover_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            List<EnvCoverOrderPreview1> selected_items = dataGridPreview1.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();
            List<EnvCoverOrderPreview1> curr_preview = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            List<EnvCoverOrderPreview1> curr_preview2 = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;
            foreach (var item in selected_items)
            {
                // If no financial row has this ID, found_i is null and List.Remove(null) just
                // returns false.
                EnvCoverOrderPreview1 found_i = ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Where(p => p.ID == item.ID).FirstOrDefault();
                int cover_id = Convert.ToInt32(item.CoverID);
                int mailing_id = item.MailingID;
                curr_preview.Remove(item);
                curr_preview2.Remove(found_i);
                m_indiv_zones_list.RemoveAll(p => p.CoverID == cover_id && p.MailingID == mailing_id);
            }
            dataGridPreview1.ItemsSource = null;
            dataGridPreview2.ItemsSource = null;
            dataGridPreview1.ItemsSource = curr_preview;
            dataGridPreview2.ItemsSource = curr_preview2;
            dataGridPreview1.Items.Refresh();
            dataGridPreview2.Items.Refresh();
            UpdateIndivZones();
            BuildFinPreview();
        }

        /// <summary>
        /// Applies a new cover type to the rows that match the selected row's mailing and cover.
        /// BuildFinPreview then copies the change into the financial grid.
        /// </summary>
        private void ItemEditCoverType_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            List<EnvCoverOrderPreview1> curr_preview = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            m_coverType = null;
            m_coverType = Controller.ShowCoverTypeDlg();
            // A null result means the dialog was dismissed, and the rows are left unchanged.
            if (m_coverType == null)
            {
                return;
            }
            foreach (EnvCoverOrderPreview1 item in curr_preview)
            {
                if (item.MailingID == selected_item.MailingID && item.CoverID == selected_item.CoverID)
                {
                    item.CoverTypeID = m_coverType.ID;
                    item.CoverType = m_coverType.Name;
                }
            }
            dataGridPreview1.Items.Refresh();
            BuildFinPreview();
        }

        /// <summary>
        /// Sets the design option from the artwork package dialog. Option ID 4 is applied to every
        /// row, while any other option applies only to rows of the selected mailing. btnOK_Click
        /// also treats ID 4 specially when it assigns artwork rates.
        /// </summary>
        private void ItemEditArtworkPackage_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }

            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            List<EnvCoverOrderPreview1> curr_preview = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            m_designOpt = null;
            m_designOpt = Controller.ShowArtworkPackageDlg();
            if (m_designOpt == null)
            {
                return;
            }
            
            if (m_designOpt.ID == 4)
            {
                foreach (EnvCoverOrderPreview1 item in curr_preview)
                {
                    item.DesignOptID = m_designOpt.ID;
                    item.DesignOpt = m_designOpt.Name;
                }
            }
            else
            {
                foreach (EnvCoverOrderPreview1 item in curr_preview)
                {
                    if (item.MailingID == selected_item.MailingID)
                    {
                        item.DesignOptID = m_designOpt.ID;
                        item.DesignOpt = m_designOpt.Name;
                    }
                }
            }
            dataGridPreview1.Items.Refresh();
            BuildFinPreview();
        }

        /// <summary>
        /// Edits the selected row's comma-separated Zone string. Each zone is looked up for the
        /// chosen year with m_flag, and the removal dialog lists them. The selected zones are cut
        /// from the string and their Circ is subtracted from QTY.
        /// </summary>
        private void ItemRemoveZone_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            string curr_year =((EnvelopsYears)cbYears.SelectedItem).Year;
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            string curr_zone = selected_item.Zone;
            int curr_qty = selected_item.QTY;
            // Zone must be a non-null comma list here, because Split is called on it directly.
            List<string> z_list = curr_zone.Split(new char[] { ',' }).ToList();
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            List<EnvZonesCoverDTO> zones_blocked = new List<EnvZonesCoverDTO>();
            for (int i = 0; i < z_list.Count; i++)
            {
                EnvZonesCoverDTO zone_r = sql_utils.GetCoversZonesByZone(z_list[i], Convert.ToInt32(curr_year), m_flag);
                zones_blocked.Add(zone_r);
            }
            RemoveCoverZonesView dlg_zone_removed = new RemoveCoverZonesView();
            dlg_zone_removed.Excecute(zones_blocked);
            if (dlg_zone_removed.button_code == 1)
            {
                string last_zone = z_list[z_list.Count - 1];
                int removed_z_qty = 0;
                foreach (EnvZonesCoverDTO z in dlg_zone_removed.SelectedList)
                {
                    // The last zone is removed together with its leading comma and any other zone
                    // with its trailing comma. From "A,B,C", removing C gives "A,B" and removing A
                    // gives "B,C".
                    if (last_zone == z.Name)
                    {
                        selected_item.Zone = selected_item.Zone.Replace("," + z.Name, "");
                    }
                    else
                    {
                        selected_item.Zone = selected_item.Zone.Replace(z.Name + ",", "");
                    }
                    removed_z_qty += z.Circ;
                }
                // m_indiv_zones_list is not changed here, so a later MakePrevQty1 call resets QTY
                // from the zone rows.
                selected_item.QTY = selected_item.QTY - removed_z_qty;
                dataGridPreview1.Items.Refresh();
                BuildFinPreview();

            }
        }

        /// <summary>
        /// Adds new covers to the selected row's mailing. Each new cover gets a preview row that
        /// copies the booking type and design option, plus copies of the selected pair's zone rows,
        /// so its quantity equals the selected pair's.
        /// </summary>
        private void ItemAddCover_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            string curr_cover = selected_item.CoverID;
            string curr_covers = selected_item.Covers;
            // The row's CoverID and Covers are split as comma lists. A chosen cover whose ID is
            // already in this list is skipped.
            List<string> c_id_list = curr_cover.Split(new char[] { ',' }).ToList();
            List<string> c_name_list = curr_covers.Split(new char[] { ',' }).ToList();
            m_covers_list.Clear();
            m_covers_list = Controller.ShowCoversDlg();
            if (m_covers_list.Count == 0)
            {
                return;
            }
            List<EnvCoverOrderPreview1> curr_preview = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            List<EnvZonesCoverIndivDTO> sel_zones = m_indiv_zones_list.Where(p => p.MailingID == selected_item.MailingID &&
                p.CoverID == Convert.ToInt32(selected_item.CoverID)).ToList();
            for (int i = 0; i < m_covers_list.Count; i++)
            {
                string new_cov_id = m_covers_list[i].ID.ToString();
                // A cover is added only when the mailing has no row for it yet, which keeps one
                // row per mailing and cover pair.
                if (!c_id_list.Contains(new_cov_id) &&
                    !curr_preview.Any(p => p.MailingID == selected_item.MailingID && p.CoverID == new_cov_id))
                {
                    EnvCoverOrderPreview1 new_i = new EnvCoverOrderPreview1();
                    // curr_preview is not empty because a row is selected, so Max is safe here.
                    // The new ID is the largest ID plus one.
                    new_i.ID = curr_preview.Max(p => p.ID) + 1;
                    new_i.MailingID = selected_item.MailingID;
                    new_i.Mailing = selected_item.Mailing;
                    new_i.CoverID = new_cov_id;
                    new_i.Covers = m_covers_list[i].Name;
                    new_i.BookingTypeID = selected_item.BookingTypeID;
                    if (new_i.Covers == "Poly Cover Back" || new_i.Covers == "Poly Cover Front")
                    {
                        new_i.CoverTypeID = ((EnvCoverTypeDTO)(comboBoxCoverType.SelectedItem)).ID;
                        new_i.CoverType = ((EnvCoverTypeDTO)(comboBoxCoverType.SelectedItem)).Name;
                    }
                    else
                    {
                        new_i.CoverTypeID = 5;
                        new_i.CoverType = "N/A";
                    }
                    new_i.DesignOptID = selected_item.DesignOptID;
                    new_i.DesignOpt = selected_item.DesignOpt;
                    curr_preview.Add(new_i);
                    foreach (EnvZonesCoverIndivDTO z in sel_zones)
                    {
                        EnvZonesCoverIndivDTO new_indiv = new EnvZonesCoverIndivDTO();
                        new_indiv.MailingID = z.MailingID;
                        new_indiv.CoverID = m_covers_list[i].ID;
                        new_indiv.Name = z.Name;
                        new_indiv.TAG = z.TAG;
                        new_indiv.Camp = z.Camp;
                        new_indiv.Circ = z.Circ;
                        new_indiv.Active = z.Active;
                        new_indiv.ZonesID = z.ZonesID;
                        new_indiv.ID = z.ID;
                        m_indiv_zones_list.Add(new_indiv);
                    }
                }

            }
            // Replacing the whole string with the value read at the start leaves CoverID and
            // Covers as they were before the dialog.
            selected_item.CoverID = selected_item.CoverID.Replace(selected_item.CoverID, curr_cover);
            selected_item.Covers = selected_item.Covers.Replace(selected_item.Covers, curr_covers);

            // The new rows get their QTY here from the copied zone rows. If the selected pair sums
            // to 2000, each added cover also shows 2000.
            MakePrevQty1();
            dataGridPreview1.Items.Refresh();
            BuildFinPreview();
        }

        /// <summary>
        /// Appends zones from a zones dialog, limited to the selected row's mailing, to that row's
        /// Zone string and adds their Circ to QTY.
        /// </summary>
        private void ItemAddZone_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            string curr_zone = selected_item.Zone;
            int curr_qty = selected_item.QTY;
            List<string> z_list = curr_zone.Split(new char[] { ',' }).ToList();
            // The dialog starts from an emptied zone list, so previously returned zones are not
            // preselected.
            m_zones_cover_list.Clear();
            int flag = -1;
            int is_pending_flag = 0;
            // Builds the quoted exclusion string for this row's own mailing and cover, in the same
            // form btnAddZones_Click uses.
            string exception_zones0 = string.Join(",", new SQLUtils(ConnStr).GetExceptionCoverZones(selected_item.MailingID, Convert.ToInt32(selected_item.CoverID)).Select(p => "'" + p + "'"));
            // Unlike btnAddZones_Click, the returned flag and pending value are not stored here.
            m_zones_cover_list = Controller.ShowZonesCoverDlg(2, exception_zones0, m_zones_cover_list, ref flag,
                ((List<EnvelopsMailing>)(cbMailings.ItemsSource)).Where(p => p.Id == selected_item.MailingID).ToList(), 1, ref is_pending_flag);
            if (m_zones_cover_list.Count == 0)
            {
                return;
            }
            int add_to_qty = 0;
            for (int i = 0; i < m_zones_cover_list.Count; i++)
            {
                string new_z = m_zones_cover_list[i].Name;

                // Names already in the Zone string are skipped. With Zone "A,B" and QTY 2000,
                // adding B and C (Circ 500) gives "A,B,C" and 2500.
                if (!z_list.Contains(new_z))
                {
                    curr_zone = curr_zone + "," + new_z;
                    add_to_qty += m_zones_cover_list[i].Circ;

                }

            }
            // Only the first grid row changes. Neither m_indiv_zones_list nor the financial grid
            // is updated until BuildFinPreview or MakePrevQty1 next runs.
            selected_item.Zone = selected_item.Zone.Replace(selected_item.Zone, curr_zone);
            selected_item.QTY = curr_qty + add_to_qty;
            dataGridPreview1.Items.Refresh();
        }

        /// <summary>
        /// Selecting a cover enables Add Zones.
        /// </summary>
        private void comboBoxCovers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxCovers.SelectedItem == null)
            {
                return;
            }
            btnAddZones.IsEnabled = true;
        }
        /// <summary>
        /// Matches each first-grid row by ID to a financial row and creates one when missing. It
        /// then recomputes money fields for the existing rows and refreshes the quantity, subtotal
        /// and total labels. Financial rows whose ID has left the first grid are not removed here;
        /// the remove handlers delete them.
        /// </summary>
        private void BuildFinPreview()
        {
            if (dataGridPreview2.ItemsSource == null)
            {
                dataGridPreview2.ItemsSource = m_preview_list_fin;
            }
            Decimal total = 0;
            Decimal total_base = 0;
            int total_qty = 0;
            for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count; i++)
            {
                int id = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[i].ID;
                EnvCoverOrderPreview1 item_i1 = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[i];
                EnvCoverOrderPreview1 found_i = ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Where(p => p.ID == id).FirstOrDefault();
                // A new financial row copies the descriptive fields and QTY, takes TAX from MTax
                // and starts with no franchise rate. Its Rate is left at its default, and its
                // money values do not enter the totals on this pass.
                if (found_i == null)
                {
                    found_i = new EnvCoverOrderPreview1();
                    found_i.ID = id;
                    found_i.MailingID = item_i1.MailingID;
                    found_i.Mailing = item_i1.Mailing;
                    found_i.Zone = item_i1.Zone;
                    found_i.CoverID = item_i1.CoverID;
                    found_i.Covers = item_i1.Covers;
                    found_i.CoverType = item_i1.CoverType;
                    found_i.CoverTypeID = item_i1.CoverTypeID;
                    found_i.DesignOpt = item_i1.DesignOpt;
                    found_i.DesignOptID = item_i1.DesignOptID;
                    found_i.BookingTypeID = item_i1.BookingTypeID;
                    found_i.QTY = item_i1.QTY;
                    total_qty += item_i1.QTY;
                    found_i.TAX = MTax;
                    found_i.franchise_rate = null;
                    ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Add(found_i);
                }
                else
                {
                    found_i.MailingID = item_i1.MailingID;
                    found_i.Mailing = item_i1.Mailing;
                    found_i.Zone = item_i1.Zone;
                    found_i.CoverID = item_i1.CoverID;
                    found_i.Covers = item_i1.Covers;
                    found_i.CoverType = item_i1.CoverType;
                    found_i.CoverTypeID = item_i1.CoverTypeID;
                    found_i.DesignOpt = item_i1.DesignOpt;
                    found_i.DesignOptID = item_i1.DesignOptID;
                    found_i.BookingTypeID = item_i1.BookingTypeID;
                    found_i.QTY = item_i1.QTY;
                    // SubTotal is Rate times QTY rounded to 2 places, HST is SubTotal times TAX
                    // over 100, and Total is rounded to 2 places. With Rate 0.04, QTY 2000 and TAX
                    // 13, this gives 80.00, 10.40 and 90.40.
                    found_i.SubTotal = found_i.Rate * found_i.QTY;
                    found_i.SubTotal = decimal.Round(found_i.SubTotal, 2);
                    found_i.HST = found_i.SubTotal * found_i.TAX / 100;
                    found_i.Total = found_i.SubTotal + found_i.HST;
                    found_i.Total = decimal.Round(found_i.Total, 2);
                    total_qty += found_i.QTY;
                    total_base += found_i.SubTotal;
                    total += found_i.Total;
                }
                dataGridPreview2.Items.Refresh();
            }
            textBlockQTY.Text = total_qty.ToString();
            textBlockTotal.Text = total.ToString();
            textBlockSubTotal.Text = total_base.ToString();
            // OK is enabled only while the first grid has rows.
            if (dataGridPreview1.Items.Count == 0)
            {
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the subtotal dialog on the selected financial row and snapshots its money fields
        /// first. If the dialog ends with a code other than 1, the snapshot is copied back. Only
        /// the fields copied into backed_item are restored.
        /// </summary>
        private void ItemCalcSubTotal_Click(object sender, RoutedEventArgs e)
        {
            EnvCoverOrderPreview1 backed_item = new EnvCoverOrderPreview1();
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItem;
            List<EnvCoverOrderPreview1> selected_items = dataGridPreview2.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            if (selected_item == null)
            {
                MessageBox.Show("Please select item for edit");
                return;
            }
            backed_item.HST = selected_item.HST;
            backed_item.ID = selected_item.ID;
            backed_item.Mailing = selected_item.Mailing;
            backed_item.MailingID = selected_item.MailingID;
            backed_item.QTY = selected_item.QTY;
            backed_item.Rate = selected_item.Rate;
            backed_item.SubTotal = selected_item.SubTotal;
            backed_item.TAX = selected_item.TAX;
            backed_item.Total = selected_item.Total;
            backed_item.Zone = selected_item.Zone;
            backed_item.franchise_rate = selected_item.franchise_rate;
            CalculateCoverSubTotalDlg dlg = new CalculateCoverSubTotalDlg(selected_item);
            // With several rows selected, the dialog gets all of them. After it closes, the
            // selected row's tax and rate can be applied to the others.
            if (selected_items.Count > 1)
            {
                dlg.MultiRecord = true;
                dlg.Items = selected_items;
            }
            else
            {
                dlg.MultiRecord = false;
            }
            dlg.Load();
            dlg.ShowDialog();
            if (dlg.but_code == 1)
            {
                if (selected_items.Count > 1)
                {
                    // Each selected row takes the edited row's TAX and Rate, and its own QTY gives
                    // SubTotal = Rate times QTY, HST and Total, each rounded to 2 places. Rate
                    // 0.045 with QTY 1000 and TAX 13 gives 45.00, 5.85 and 50.85.
                    if (dlg.MakeCalc == true)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];
                            item.TAX = selected_item.TAX;
                            item.Rate = selected_item.Rate;
                            item.SubTotal = Decimal.Round((selected_item.Rate * item.QTY), 2);
                            decimal new_hst = item.SubTotal * item.TAX / 100;
                            new_hst = Decimal.Round(new_hst, 2);
                            item.HST = new_hst;
                            decimal new_total = item.SubTotal + new_hst;
                            new_total = Decimal.Round(new_total, 2);
                            item.Total = new_total;
                            item.franchise_rate = selected_item.franchise_rate;
                        }
                    }
                    // When the franchise rate box has text, the selected row's franchise_rate is
                    // copied to every selected row, even if MakeCalc was false.
                    if (dlg.textBoxFrRate.Text.Trim() != null &&
                        dlg.textBoxFrRate.Text.Trim() != string.Empty)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];
                            item.franchise_rate = selected_item.franchise_rate;
                        }
                    }
                }
                // With one row selected, no values are assigned here. The row keeps its state
                // after the dialog, and only the totals below are recomputed.
                dataGridPreview2.Items.Refresh();
                // Grand totals are summed over every financial row, not only the selected ones.
                Decimal total_base = 0;
                Decimal total = 0;
                for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Count; i++)
                {
                    total_base += ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].SubTotal;
                    total += ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].Total;
                }
                textBlockSubTotal.Text = total_base.ToString();
                textBlockTotal.Text = total.ToString();
            }
            else
            {
                selected_item.HST = backed_item.HST;
                selected_item.ID = backed_item.ID;
                selected_item.Mailing = backed_item.Mailing;
                selected_item.MailingID = backed_item.MailingID;
                selected_item.QTY = backed_item.QTY;
                selected_item.Rate = backed_item.Rate;
                selected_item.SubTotal = backed_item.SubTotal;
                selected_item.TAX = backed_item.TAX;
                selected_item.Total = backed_item.Total;
                selected_item.Zone = backed_item.Zone;
                selected_item.franchise_rate = backed_item.franchise_rate;
                dataGridPreview2.Items.Refresh();


            }
        }

        /// <summary>
        /// Works like ItemCalcSubTotal_Click but in reverse: the subtotal is fixed and the rate is
        /// derived. The same snapshot and restore is used when the dialog ends with a code other
        /// than 1.
        /// </summary>
        private void ItemCalcRate_Click(object sender, RoutedEventArgs e)
        {
            EnvCoverOrderPreview1 backed_item = new EnvCoverOrderPreview1();
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItem;
            List<EnvCoverOrderPreview1> selected_items = dataGridPreview2.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            if (selected_item == null)
            {
                MessageBox.Show("Please select item for edit");
                return;
            }
            backed_item.HST = selected_item.HST;
            backed_item.ID = selected_item.ID;
            backed_item.Mailing = selected_item.Mailing;
            backed_item.MailingID = selected_item.MailingID;
            backed_item.QTY = selected_item.QTY;
            backed_item.Rate = selected_item.Rate;
            backed_item.SubTotal = selected_item.SubTotal;
            backed_item.TAX = selected_item.TAX;
            backed_item.Total = selected_item.Total;
            backed_item.Zone = selected_item.Zone;
            backed_item.franchise_rate = selected_item.franchise_rate;
            CalculateCoverRateDlg dlg = new CalculateCoverRateDlg(selected_item);
            if (selected_items.Count > 1)
            {
                dlg.MultiRecord = true;
                dlg.Items = selected_items;
            }
            else
            {
                dlg.MultiRecord = false;
            }
            dlg.Load();
            dlg.ShowDialog();
            if (dlg.but_code == 1)
            {
                if (selected_items.Count > 1)
                {
                    // Each selected row takes the edited row's TAX and SubTotal, and Rate is
                    // SubTotal over the row's QTY, left unrounded. A subtotal of 90.00 over 2000
                    // gives a rate of 0.045. A row with QTY 0 makes the decimal division throw.
                    if (dlg.MakeCalc == true)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];
                            item.TAX = selected_item.TAX;
                            item.SubTotal = selected_item.SubTotal;
                            decimal base_rt = Decimal.Round(item.SubTotal, 2);
                            decimal new_rate = base_rt / item.QTY;
                            item.Rate = new_rate;
                            // HST and Total are rounded to 2 places. A subtotal of 90.00 with TAX
                            // 13 gives 11.70 and 101.70.
                            decimal new_hst = base_rt * selected_item.TAX / 100;
                            new_hst = Decimal.Round(new_hst, 2);
                            item.HST = new_hst;
                            decimal new_total = base_rt + new_hst;
                            new_total = Decimal.Round(new_total, 2);
                            item.Total = new_total;
                            item.franchise_rate = selected_item.franchise_rate;
                        }
                    }
                    if (dlg.textBoxFrRate.Text.Trim() != null &&
                        dlg.textBoxFrRate.Text.Trim() != string.Empty)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];
                            item.franchise_rate = selected_item.franchise_rate;
                        }
                    }
                }
                dataGridPreview2.Items.Refresh();
                Decimal total_base = 0;
                Decimal total = 0;
                for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Count; i++)
                {
                    total_base += ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].SubTotal;
                    total += ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].Total;
                }
                textBlockSubTotal.Text = total_base.ToString();
                textBlockTotal.Text = total.ToString();
            }
            else
            {
                selected_item.HST = backed_item.HST;
                selected_item.ID = backed_item.ID;
                selected_item.Mailing = backed_item.Mailing;
                selected_item.MailingID = backed_item.MailingID;
                selected_item.QTY = backed_item.QTY;
                selected_item.Rate = backed_item.Rate;
                selected_item.SubTotal = backed_item.SubTotal;
                selected_item.TAX = backed_item.TAX;
                selected_item.Total = backed_item.Total;
                selected_item.Zone = backed_item.Zone;
                selected_item.franchise_rate = backed_item.franchise_rate;
                dataGridPreview2.Items.Refresh();


            }
        }
        /// <summary>
        /// Validates the form and then prepares each financial row with dockets and an artwork
        /// rate. It checks exception zones unless the order is pending, and asks for confirmation
        /// on rates outside the normal range before calling Save.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (comboBoxPaymentMethod.SelectedItem == null)
            {
                MessageBox.Show("Please select Payment Method");
                return;
            }
            decimal commission = 0;
            // Commission is optional. When given, it must parse as a decimal in the range 0 up to
            // but not including 100, so 99.5 passes and 100 is rejected.
            if (textBoxCommission.Text.Trim() != string.Empty)
            {
                try
                {
                    commission = Convert.ToDecimal(textBoxCommission.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("Commission must be numeric or empty");
                    return;
                }
                if (commission < 0 || commission >= 100)
                {
                    MessageBox.Show("Commission must be less or equal 100");
                    return;
                }
            }
            if (dataGridPreview2.ItemsSource == null)
            {
                MessageBox.Show("Please enter finacial parts of order");
                return;
            }

            // Contract and tracking numbers must parse as Int32 when not empty, but they are
            // passed on as trimmed strings.
            string cnt_num = "";
            if (textBoxContractNum.Text != null)
            {
                cnt_num = textBoxContractNum.Text.Trim();
                if (cnt_num != string.Empty)
                {
                    try
                    {
                        Convert.ToInt32(cnt_num);
                    }
                    catch
                    {
                        MessageBox.Show("Contract Number must be numeric ot empty");
                        return;
                    }
                }
            }
            string tr_num = "";
            if (textBoxTracking.Text != null)
            {
                tr_num = textBoxTracking.Text.Trim();
                if (tr_num != string.Empty)
                {
                    try
                    {
                        Convert.ToInt32(tr_num);
                    }
                    catch
                    {
                        MessageBox.Show("Tracking Number must be numeric or empty");
                        return;
                    }
                }
            }
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            List<EnvCoverOrderPreview1> preview_list0 = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;
            int selectedyear = Convert.ToInt32(((EnvelopsYears)cbYears.SelectedItem).Year);
            // Dockets for every mailing and zone of the selected year are loaded once and then
            // matched in memory.
            List<CoverDockets> cd_list11 = sql_utils.GetCoverDockets(selectedyear);
            List<CoverExcDetails> coverzone_errors_l = new List<CoverExcDetails>();

            int min_mailing_id = 0;
            List<int> curr_mailing_id_list1 = new List<int>();
            // The lowest mailing ID in the financial rows marks the mailing that never receives
            // the artwork rate below.
            curr_mailing_id_list1 = preview_list0.Select(m =>
            m.MailingID).ToList();
            if(curr_mailing_id_list1 != null)
            {
                min_mailing_id = curr_mailing_id_list1.Min();
            }
            List<int> curr_mailingid_l = new List<int>();
            int pag_for_second = Convert.ToInt32(ViewModel.Common.ArtworkRate.lpg);
            for (int i = 0; i < preview_list0.Count; i++)
            {
                int mailing_id = preview_list0[i].MailingID;
                string docket = "";
                // Collects the distinct zone names recorded for this row's mailing. Every one of
                // them needs a docket, or the save stops with a message naming the mailing and
                // zone.
                List<string> m_zone_str_l = new List<string>();
                List<EnvZonesCoverIndivDTO> m_zones_cover_l = m_indiv_zones_list.Where(p => p.MailingID == mailing_id).ToList();
                for (int j = 0; j < m_zones_cover_l.Count; j++)
                {
                    string zn = m_zones_cover_l[j].Name;
                    if (!m_zone_str_l.Contains(zn))
                    {
                        m_zone_str_l.Add(zn);
                    }
                }
                for (int j = 0; j < m_zone_str_l.Count; j++)
                {
                    CoverDockets found_cd = cd_list11.Where(p => p.MailingID == mailing_id &&
                    p.Zone == m_zone_str_l[j]).FirstOrDefault();
                    if (found_cd != null)
                    {
                        docket = docket + found_cd.Docket.ToString() + ",";
                    }
                    else
                    {
                        MessageBox.Show("Please generate docket for mailing " + 
                            preview_list0[i].Mailing + " and zone " + m_zone_str_l[j]);
                        return;
                    }
                }
                // Cuts the trailing comma, so "101,102," becomes "101,102".
                if (docket.LastIndexOf(",") != -1)
                {
                    docket = docket.Substring(0, docket.Length - (docket.Length - docket.LastIndexOf(",")));
                }
                preview_list0[i].Dockets = docket;

                // With design option 4, the first row of each mailing other than the lowest one
                // gets the lpg artwork rate, and every other row gets 0. For rows of mailings 10,
                // 11 and 11 in that order, this gives 0, lpg, 0.
                if (mailing_id != min_mailing_id
                    && preview_list0[i].DesignOptID == 4)
                {
                    if (curr_mailingid_l == null || !curr_mailingid_l.Contains(mailing_id))
                    {
                        preview_list0[i].ArtworkRate = pag_for_second;
                        curr_mailingid_l.Add(mailing_id);
                    }
                    else
                    {
                        preview_list0[i].ArtworkRate = 0;
                    }
                }
                else
                {
                    preview_list0[i].ArtworkRate = 0;
                }
            }

            // Dockets and artwork rates are already written onto the rows at this point, so they
            // stay set if the checks below stop the save. The next OK rewrites them.
            if (m_is_pending_flag == 0)
            {
                // Pending orders skip this check. For others, any reported exception-zone conflict
                // is shown in a dialog and the save stops.
                coverzone_errors_l = sql_utils.GetExceptionCoverZonesDetailsNew2(m_indiv_zones_list);
                if (coverzone_errors_l.Count > 0)
                {
                    CoverExceptionZonesDlg dlg = new CoverExceptionZonesDlg();
                    dlg.Excecute(coverzone_errors_l);
                    return;
                }
            }
            for (int i = 0; i < preview_list0.Count; i++)
            {
                // The normal rate range is 0.035 to 0.05 inclusive. A row still at its default
                // rate is outside it and triggers the prompt.
                if (preview_list0[i].Rate >= 0.035M && preview_list0[i].Rate <= 0.05M)
                {
                    preview_list0[i].is_rate_ok = true;
                }
                else
                {
                    preview_list0[i].is_rate_ok = false;
                }
            }

            bool rate_min_max_o = true;
            if (((List<EnvCoverOrderPreview1>)preview_list0.Where(p => p.is_rate_ok == false).ToList()).Count > 0)
            {
                rate_min_max_o = false;
                if (MessageBox.Show("Rate entered is outside of normal range. Press OK to continue or Cancel to return to the order",
                    "",
                    MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
                {
                    return;
                }
            }

                // ButtonCode is set only after Save returns, and Save already closes the window.
                Save(preview_list0, cnt_num, tr_num, commission);
                ButtonCode = 1;
                Close();

        }
        /// <summary>
        /// Collects the payment, status, notes, change-order and contract-date fields and passes
        /// them to SaveCoverOrder with the rows and all zone rows. PaymentMethodID.Value requires
        /// the nullable ID to have a value.
        /// </summary>
        void Save(List<EnvCoverOrderPreview1> l, string contract_num, string tracking, Decimal commission)
        {
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            string notes = textBoxNotes.Text.Trim();
            int method_id = ((PaymentMethodsDTO)comboBoxPaymentMethod.SelectedItem).PaymentMethodID.Value;
            int payment_type = ((PaymentTypeDto)comboBoxPayment.SelectedItem).PaymentTypeId;
            int payment_promotion = ((PaymentPromotionDto)comboBoxPaymentPromotion.SelectedItem).PaymentPromotionId;
            string Is_Pending = "";
            // The status index maps to "", "P" or "C", so the combo's item order set in the
            // constructor must be kept.
            if (comboBoxStatus.SelectedIndex == 0)
            {
                Is_Pending = "";
            }
            else
                if (comboBoxStatus.SelectedIndex == 1)
            {
                Is_Pending = "P";
            }
            else
            {
                Is_Pending = "C";
            }
            // If no zones dialog ever returned zones, the flag is still -1 and 2 is saved in its
            // place.
            if (m_flag == -1)
            {
                m_flag = 2;
            }
            string change_order = textBoxChangeOrder.Text.Trim();
            DateTime? contract_date = ContractdatePicker.SelectedDate;
            sql_utils.SaveCoverOrder(l, m_order_num, Header, Is_Pending, EnterBy, contract_num, tracking, m_flag, UName, 
                commission, notes, payment_type, payment_promotion, change_order, method_id, m_indiv_zones_list, contract_date);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Marks the window as closed without saving; nothing is written to the database.
            ButtonCode = 0;
            this.Close();
        }

        private void dataGridPreview1_LoadingRow(object sender, DataGridRowEventArgs e)
        {

        }

        /// <summary>
        /// Keeps the zone grid in step with the selected first-grid row.
        /// </summary>
        private void dataGridPreview1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateIndivZones();
        }

        /// <summary>
        /// Shows the zone rows of the selected mailing and cover. With no selection it returns
        /// early and the zone grid keeps its previous rows.
        /// </summary>
        private void UpdateIndivZones()
        {
            EnvCoverOrderPreview1 m_cover_prev = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            if (m_cover_prev == null)
            {
                return;
            }
            // The grid is bound to a ToList copy, so removing items from m_indiv_zones_list does
            // not change what the grid shows until this method runs again.
            List<EnvZonesCoverIndivDTO> zones_cov_l = m_indiv_zones_list.Where(p => p.MailingID == m_cover_prev.MailingID &&
            p.CoverID == Convert.ToInt32(m_cover_prev.CoverID)).ToList();
            dataGridZoneIndiv1.ItemsSource = null;
            dataGridZoneIndiv1.ItemsSource = zones_cov_l;
            dataGridZoneIndiv1.Items.Refresh();
        }



        /// <summary>
        /// Removes the selected zone rows of the current pair from m_indiv_zones_list, then
        /// refreshes the zone grid, quantities and financial rows.
        /// </summary>
        private void ItemRemoveZone11_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridZoneIndiv1.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select zone.");
                return;
            }
            // At least one zone must stay: if a pair shows three zones and all three are selected,
            // nothing is removed.
            if (dataGridZoneIndiv1.SelectedItems.Count == dataGridZoneIndiv1.Items.Count)
            {
                MessageBox.Show("Order must have minimum one zone.");
                return;
            }
            // Looping over SelectedItems while removing is possible because the grid's source is a
            // separate copy, so the selection does not change during the loop.
            for (int i = 0; i < dataGridZoneIndiv1.SelectedItems.Count; i++)
            {
                EnvZonesCoverIndivDTO selectedCoverZone =
                    (EnvZonesCoverIndivDTO)dataGridZoneIndiv1.SelectedItems[i];
                m_indiv_zones_list.Remove(selectedCoverZone);
            }
            UpdateIndivZones();
            MakePrevQty1();
            dataGridPreview1.Items.Refresh();
            BuildFinPreview();
        }

        /// <summary>
        /// Holds 1 while the export checkbox is checked and 0 otherwise. Save does not read it.
        /// </summary>
        public int MakeExport { get; set; }

        private void cbExport_Click(object sender, RoutedEventArgs e)
        {
            if (cbExport.IsChecked.Value)
            {
                MakeExport = 1;
            }
            else
            {
                MakeExport = 0;
            }
        }

        /// <summary>
        /// Does nothing; the cover type is read from the combo directly in BuildPreview1 and
        /// ItemAddCover_Click.
        /// </summary>
        private void comboBoxCoverType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
