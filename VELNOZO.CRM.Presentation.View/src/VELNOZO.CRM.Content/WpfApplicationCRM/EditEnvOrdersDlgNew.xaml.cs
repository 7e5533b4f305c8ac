/*
 * Event handlers and helpers for a WPF envelope-order window built around a grid of per-mailing
 * financial rows (dgIndiv) and six parallel sets of mailing inputs (banner and design combos,
 * quantity boxes, zone buttons). The Rate and Subtotal actions pass the selected rows to a
 * sub-dialog. When it returns ButtonCode 1, the handler re-sums every row of the grid's List
 * source and rewrites the summary boxes, holding m_make_calc false while it does so. Quantity
 * columns follow the flags in EnvOrderTypeAllowedQtyEnum. The loaded type (env_orderType_enum)
 * locks columns at start, and a newly chosen type (selected_env_orderType_enum) disables and
 * zeroes columns, then re-enables them. Fields such as m_indiv_list, m_just_loaded, loading and
 * prevSelectedIndex carry state between these handlers.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Requires a selected grid row. It hands the whole multi-selection to EditIndivMailingRate
        /// through Selectedlist and the focused row to Execute. ButtonCode 1 means the edit was
        /// accepted, and then the summary boxes are rebuilt from all rows, not only the edited
        /// ones. Any other code rebinds the grid to m_indiv_list so it shows the current row values
        /// again.
        /// </summary>
        private void RateItem_Click(object sender, RoutedEventArgs e)
        {
            if (dgIndiv.SelectedItem == null)
            {
                MessageBox.Show("Please select mailing");
                return;
            }

            EditIndivMailingRate RatesDlg = new EditIndivMailingRate();

            // Every selected item must be an IndividualMailingFinDTO, otherwise Cast throws when
            // ToList enumerates the selection.
            var selectedList = dgIndiv.SelectedItems.Cast<IndividualMailingFinDTO>().ToList();

            RatesDlg.Selectedlist = selectedList;

            // Execute gets the single focused row, while Selectedlist carries every selected row,
            // so with three rows selected the dialog sees one current item and a list of three.
            RatesDlg.Execute((IndividualMailingFinDTO)dgIndiv.SelectedItem);

            if (RatesDlg.ButtonCode == 1)
            {
                // Only a single-row edit moves the selection to the dialog's m_item; with several
                // rows selected the existing selection is kept.
                if (selectedList.Count == 1)
                {
                    dgIndiv.SelectedItem = RatesDlg.m_item;
                }
                // Items.Refresh makes the grid re-read the row objects so values changed by the
                // dialog appear before the totals are rebuilt.
                dgIndiv.Items.Refresh();
                // m_make_calc stays false while the summary text boxes below are rewritten and is
                // set back to true only after the total has been written.
                m_make_calc = false;
                decimal hst_t = 0;
                decimal t_rate = 0;
                decimal t_po_rate = 0;
                decimal t_solo_rate = 0;
                decimal t_AM_rate = 0;
                decimal t_MD_rate = 0;
                decimal t_MOBO_rate = 0;
                decimal t_Fulfillment_rate = 0;

                decimal sub_t = 0;
                decimal total = 0;
                decimal shipping = 0;
                decimal gis = 0;

                // Iterates the grid's whole source, which must be a List<IndividualMailingFinDTO>;
                // any other ItemsSource type makes this cast throw.
                for (int i = 0; i < ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count; i++)
                {
                    IndividualMailingFinDTO mm = ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource)[i];

                    hst_t += mm.hst;
                    sub_t += mm.maling_subtotal;

                    t_rate += mm.ratez;
                    t_po_rate += mm.rate_po;
                    t_solo_rate += mm.rate_solo;
                    t_AM_rate += mm.rate_addr_mail;
                    t_MD_rate += mm.rate_media_dist;
                    t_MOBO_rate += mm.rate_mobo;
                    t_Fulfillment_rate += mm.rate_fulfillment;
                    // Shipping and GIS are plain sums across rows, unlike HST and the rates, which
                    // are averaged below.
                    shipping += mm.shipping;
                    gis += mm.GIS;
                    total += mm.mailing_total;
                }

                textBoxShipping.Text = shipping.ToString();
                textBoxGIS.Text = gis.ToString();

                // HST is averaged per row rather than summed: rows with hst 13 and 15 give 28 / 2
                // = 14.
                hst_t = hst_t / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                textBoxHST.Text = hst_t.ToString();
                // Each rate column is averaged the same way, for example ratez 0.10 and 0.20 over
                // two rows give 0.15.
                decimal prate = t_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal oprate = t_po_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal scrate = t_solo_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal amrate = t_AM_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal mbrate = t_MD_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal fbrate = t_MOBO_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal ftbrate = t_Fulfillment_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;

                textBoxRate.Text = prate.ToString();
                textBoxPORate.Text = oprate.ToString();
                textBoxSoloRate.Text = scrate.ToString();
                textBoxAddressedMailRate.Text = amrate.ToString();
                textBoxMediaDistributionRate.Text = mbrate.ToString();
                textBoxMOBORate.Text = fbrate.ToString();
                textBoxFulfillmentRate.Text = ftbrate.ToString();
                // N2 formats with group separators and two decimals, so 1234.5 shows as 1,234.50
                // in the current culture.
                textBlockSub.Text = sub_t.ToString("N2");

                try { Convert.ToDecimal(textBoxShipping.Text.Trim()); } catch { }
                try { Convert.ToDecimal(textBoxGIS.Text.Trim()); } catch { }

                // Tax applies the averaged HST percent to the summed subtotal: subtotal 1000 with
                // average HST 13 gives tax 130 and total 1130. The shipping and GIS sums only fill
                // their own boxes and are not added into this total.
                decimal tax = sub_t * hst_t / 100;
                total = sub_t + tax;
                textBlockTotal.Text = total.ToString("N2");
                m_make_calc = true;
            }
            else
            {
                // Setting ItemsSource to null first forces a real change; assigning the same list
                // reference again would not rebind, and the grid would keep its stale rows.
                dgIndiv.ItemsSource = null;
                dgIndiv.ItemsSource = m_indiv_list;
            }
        }
        /// <summary>
        /// Follows the same flow as RateItem_Click but opens EditIndivMailingSubtotal. It differs
        /// in one respect: after an accepted edit, the selection is always replaced by the dialog's
        /// m_item, whatever the number of rows selected.
        /// </summary>
        private void SubTotalItem_Click(object sender, RoutedEventArgs e)
        {
            if (dgIndiv.SelectedItem == null)
            {
                MessageBox.Show("Please select mailing");
                return;
            }

            EditIndivMailingSubtotal Subtotal = new EditIndivMailingSubtotal();

            var selectedList = dgIndiv.SelectedItems.Cast<IndividualMailingFinDTO>().ToList();

            Subtotal.Selectedlist = selectedList;

            Subtotal.Execute((IndividualMailingFinDTO)dgIndiv.SelectedItem);

            if (Subtotal.ButtonCode == 1)
            {
                // Unlike the rate handler there is no single-row check, so a multi-row selection
                // collapses to m_item here.
                dgIndiv.SelectedItem = Subtotal.m_item;
                dgIndiv.Items.Refresh();
                m_make_calc = false;
                decimal hst_t = 0;
                decimal t_rate = 0;
                decimal t_po_rate = 0;
                decimal t_solo_rate = 0;
                decimal t_AM_rate = 0;
                decimal t_MD_rate = 0;
                decimal t_MOBO_rate = 0;
                decimal t_Fulfillment_rate = 0;

                decimal sub_t = 0;
                decimal total = 0;
                decimal shipping = 0;
                decimal gis = 0;

                // Same full-source accumulation as in RateItem_Click; the List cast has the same
                // requirement on ItemsSource.
                for (int i = 0; i < ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count; i++)
                {
                    IndividualMailingFinDTO mm = ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource)[i];

                    hst_t += mm.hst;
                    sub_t += mm.maling_subtotal;

                    t_rate += mm.ratez;                    
                    t_po_rate += mm.rate_po;
                    t_solo_rate += mm.rate_solo;
                    t_AM_rate += mm.rate_addr_mail;
                    t_MD_rate += mm.rate_media_dist;
                    t_MOBO_rate += mm.rate_mobo;
                    t_Fulfillment_rate += mm.rate_fulfillment;

                    shipping += mm.shipping;
                    gis += mm.GIS;
                    total += mm.mailing_total;
                }

                // Averages are the column sum divided by the row count, as in the rate handler.
                hst_t = hst_t / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                textBoxHST.Text = hst_t.ToString();
                decimal prate = t_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal oprate = t_po_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal scrate = t_solo_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal amrate = t_AM_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal mbrate = t_MD_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal fbrate = t_MOBO_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;
                decimal ftbrate = t_Fulfillment_rate / ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count;

                textBoxRate.Text = prate.ToString();
                textBoxPORate.Text = oprate.ToString();
                textBoxSoloRate.Text = scrate.ToString();
                textBoxAddressedMailRate.Text = amrate.ToString();
                textBoxMediaDistributionRate.Text = mbrate.ToString();
                textBoxMOBORate.Text = fbrate.ToString();
                textBoxFulfillmentRate.Text = ftbrate.ToString();

                // Shipping and GIS are written after the rates here; the values are independent,
                // so the order of these writes does not change what is shown.
                textBoxShipping.Text = shipping.ToString();
                textBoxGIS.Text = gis.ToString();

                textBlockSub.Text = sub_t.ToString("N2");

                try { Convert.ToDecimal(textBoxShipping.Text.Trim()); } catch { }
                try { Convert.ToDecimal(textBoxGIS.Text.Trim()); } catch { }

                // Same tax rule: subtotal times averaged HST percent over 100, added to the
                // subtotal.
                decimal tax = sub_t * hst_t / 100;
                total = sub_t + tax;
                textBlockTotal.Text = total.ToString("N2");
                m_make_calc = true;
            }
            else
            {
                // Rebinds through null so the grid drops any uncommitted view of the rows and
                // shows m_indiv_list afresh.
                dgIndiv.ItemsSource = null;
                dgIndiv.ItemsSource = m_indiv_list;
            }
        }

        /// <summary>
        /// Stripes grid rows: (index + 1) % 2 == 1 holds for even indexes, so row 0 gets
        /// stripeOneColor1, row 1 stripeOneColor2, row 2 stripeOneColor1. The colour is assigned
        /// each time a row container loads, so a reused row takes the colour of its new index.
        /// </summary>
        private void dgIndiv_LoadingRow(object sender, DataGridRowEventArgs e)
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

        /// <summary>
        /// Copies the sender's selected index to every visible banner combo that has the same Tag
        /// as the sender. A hidden sender is ignored. Assigning an index equal to a combo's current
        /// one raises no new SelectionChanged, which ends the chain when the combos in a group
        /// already agree.
        /// </summary>
        private void comBoxBanner1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).Visibility != Visibility.Visible)
                return;

            // The Tag is the grouping key; each banner combo needs a non-null Tag here or ToString
            // throws.
            string name_base = ((ComboBox)sender).Tag.ToString();
            if (comBoxBanner1.Tag.ToString() == name_base)
                if (comBoxBanner1.Visibility == Visibility.Visible)
                    comBoxBanner1.SelectedIndex = ((ComboBox)sender).SelectedIndex;


            if (comBoxBanner2.Tag.ToString() == name_base)
                if (comBoxBanner2.Visibility == Visibility.Visible)
                    comBoxBanner2.SelectedIndex = ((ComboBox)sender).SelectedIndex;

            if (comBoxBanner3.Tag.ToString() == name_base)
                if (comBoxBanner3.Visibility == Visibility.Visible)
                    comBoxBanner3.SelectedIndex = ((ComboBox)sender).SelectedIndex;

            if (comBoxBanner4.Tag.ToString() == name_base)
                if (comBoxBanner4.Visibility == Visibility.Visible)
                    comBoxBanner4.SelectedIndex = ((ComboBox)sender).SelectedIndex;

            if (comBoxBanner5.Tag.ToString() == name_base)
                if (comBoxBanner5.Visibility == Visibility.Visible)
                    comBoxBanner5.SelectedIndex = ((ComboBox)sender).SelectedIndex;

            if (comBoxBanner6.Tag.ToString() == name_base)
                if (comBoxBanner6.Visibility == Visibility.Visible)
                    comBoxBanner6.SelectedIndex = ((ComboBox)sender).SelectedIndex;
        }

        /// <summary>
        /// Saves through the OK path and then flags printing. validateForm runs first, and
        /// btnOk_Click is reused with null arguments. MakePrint is set only when that save left
        /// is_err false, so a failed save never marks the order for printing.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (validateForm() == false)
                return;
            btnOk_Click(null, null);
            if (is_err == false)
            {
                MakePrint = true;
            }
        }

        /// <summary>
        /// Recalculates the financial fields on every quantity edit except while m_just_loaded is
        /// set, so the text filled in during loading does not trigger a recalculation.
        /// </summary>
        private void tbQty1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            RecalculateFinancial();
        }

        /// <summary>
        /// Applies payment properties chosen in EditPaymentProps (seeded with m_p_l, m_pp_l, m_p_m)
        /// to every selected row. Unlike the rate and subtotal handlers, it accepts any nonzero
        /// ButtonCode, and it does not rebuild the summary totals.
        /// </summary>
        private void PPropItem_Click(object sender, RoutedEventArgs e)
        {
            if (dgIndiv.SelectedItem == null)
            {
                MessageBox.Show("Please select mailing");
                return;
            }

            // The selection is captured before the dialog opens, so the rows updated are those
            // selected at click time.
            var selectedList = dgIndiv.SelectedItems.Cast<IndividualMailingFinDTO>().ToList();
            EditPaymentProps prDlg = new EditPaymentProps();

            prDlg.Execute(m_p_l, m_pp_l, m_p_m);

            if (prDlg.ButtonCode != 0 && prDlg.PaymentProps != null)
            {
                for (int i = 0; i < selectedList.Count; i++)
                {
                    // Each id is copied only when it has a value, together with its display
                    // string. A null id leaves that property unchanged on every row: choosing only
                    // a payment method, for example, keeps each row's ptype and pptype.
                    if (prDlg.PaymentProps.ptype_id.HasValue)
                    {
                        selectedList[i].ptype = prDlg.PaymentProps.ptype_id.Value;
                        selectedList[i].ptype_str = prDlg.PaymentProps.ptype_str;
                    }

                    if (prDlg.PaymentProps.pptype_id.HasValue)
                    {
                        selectedList[i].pptype = prDlg.PaymentProps.pptype_id.Value;
                        selectedList[i].pptype_str = prDlg.PaymentProps.pptype_str;

                    }

                    if (prDlg.PaymentProps.pmethod_id.HasValue)
                    {
                        selectedList[i].pmethod = prDlg.PaymentProps.pmethod_id.Value;
                        selectedList[i].pmethod_str = prDlg.PaymentProps.pmethod_str;
                    }
                }
                // Refresh makes the grid show the new ids and display strings written straight
                // into the row objects.
                dgIndiv.Items.Refresh();
            }
        }

        private void cbASAP1_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbASAP1_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void cbASAP2_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbASAP2_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void cbASAP3_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbASAP3_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void cbASAP4_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbASAP4_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void cbASAP5_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbASAP5_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void cbASAP6_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void cbASAP6_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Keeps one ValidateDocketData tally per docket number in m_val_dock_data_list. The first
        /// call for a docket creates the entry with OrigQTY = qty and newQTY = 0, whatever upd is.
        /// Later calls add qty to OrigQTY when upd is false, or to newQTY when upd is true.
        /// Example: (5, 100) gives Orig 100; (5, 50) gives Orig 150; (5, 120, true) gives new 120.
        /// </summary>
        private void LoadValidateDocketData(int docket, int qty, bool upd = false)
        {
            // An entry is added only when none is found, so each docket number appears at most
            // once and FirstOrDefault finds that entry.
            var v_dock_data = m_val_dock_data_list.Where(p => p.DocketNum == docket).FirstOrDefault();

            if (v_dock_data == null)
            {
                v_dock_data = new ValidateDocketData();
                v_dock_data.OrigQTY = qty;
                v_dock_data.newQTY = 0;
                v_dock_data.DocketNum = docket;

                m_val_dock_data_list.Add(v_dock_data);
            }
            else
            {
                if (upd == false)
                {
                    v_dock_data.OrigQTY = v_dock_data.OrigQTY + qty;
                }
                else
                {
                    v_dock_data.newQTY = v_dock_data.newQTY + qty;
                }
            }
        }

        /// <summary>
        /// Maps the chosen option to a zero-based index, assuming option ID n sits at position n -
        /// 1. Index 3 (ID 4) is a shared choice: picking it sets every visible design combo
        /// (visibility judged by its textBlockN) to 3. Leaving it copies the new choice to all
        /// visible combos. Other changes affect only this combo. Example: index 1, then ID 4 sets
        /// all to 3; then ID 2 sets all to 1; then ID 3 changes only this one.
        /// </summary>
        private void cbDesign1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Expects at least one added item; a change that only clears the selection leaves
            // AddedItems empty and indexing it throws.
            newIndex = ((DesignOptionDTO)e.AddedItems[0]).ID - 1;

            if (newIndex == 3)
            {
                if (textBlock1.Visibility == Visibility.Visible)
                {
                    cbDesign1.SelectedIndex = 3;
                }
                if (textBlock2.Visibility == Visibility.Visible)
                {
                    cbDesign2.SelectedIndex = 3;
                }
                if (textBlock3.Visibility == Visibility.Visible)
                {
                    cbDesign3.SelectedIndex = 3;
                }
                if (textBlock4.Visibility == Visibility.Visible)
                {
                    cbDesign4.SelectedIndex = 3;
                }
                if (textBlock5.Visibility == Visibility.Visible)
                {
                    cbDesign5.SelectedIndex = 3;
                }
                if (textBlock6.Visibility == Visibility.Visible)
                {
                    cbDesign6.SelectedIndex = 3;
                }
            }
            else
            {
                // prevSelectedIndex holds the index from the previous call, so switching away from
                // the shared option is detected here.
                if (prevSelectedIndex == 3)
                {
                    if (textBlock1.Visibility == Visibility.Visible)
                    {
                        cbDesign1.SelectedIndex = newIndex;
                    }
                    if (textBlock2.Visibility == Visibility.Visible)
                    {
                        cbDesign2.SelectedIndex = newIndex;
                    }
                    if (textBlock3.Visibility == Visibility.Visible)
                    {
                        cbDesign3.SelectedIndex = newIndex;
                    }
                    if (textBlock4.Visibility == Visibility.Visible)
                    {
                        cbDesign4.SelectedIndex = newIndex;
                    }
                    if (textBlock5.Visibility == Visibility.Visible)
                    {
                        cbDesign5.SelectedIndex = newIndex;
                    }
                    if (textBlock6.Visibility == Visibility.Visible)
                    {
                        cbDesign6.SelectedIndex = newIndex;
                    }
                }
            }

            // Recorded last so the next change can tell whether it is leaving index 3.
            prevSelectedIndex = newIndex;
        }

        /// <summary>
        /// Ignored while loading is set. Otherwise it records the newly chosen EnvOrderType, turns
        /// it into flags, shows its Notes, and keeps its Id in newOrderTypeId. It then updates the
        /// zone buttons and quantity boxes: columns the new type lacks are disabled and zeroed, and
        /// columns it allows are enabled.
        /// </summary>
        private void cbOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!loading)
            {
                selectedOrderType = (EnvOrderType)cbOrderType.SelectedItem;
                // GetSelectedEnv_OrderType turns the chosen type into the flag set that the three
                // helpers below test.
                selected_env_orderType_enum = GetSelectedEnv_OrderType(selectedOrderType);
                lblOrderType.Content = selectedOrderType.Notes;
                newOrderTypeId = selectedOrderType.Id;

                AllowInsertionZones();
                // The restrict and allow helpers touch disjoint columns, since each tests the
                // opposite outcome of the same flag check.
                RestrictandResetQuantityInputBySelectedOrderType();
                AllowQuantityInputBySelectedOrderType();

            }
        }

        /// <summary>
        /// Only enables; disabling and zeroing are left to
        /// RestrictandResetQuantityInputBySelectedOrderType. A column counts as allowed when its
        /// flag bit is set: with Solo | MOBO selected, (flags &amp; Solo) == Solo, so the six Solo
        /// boxes and the six MOBO boxes are enabled and the rest are left as they are.
        /// </summary>
        private void AllowQuantityInputBySelectedOrderType()
        {
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Solo) == EnvOrderTypeAllowedQtyEnum.Solo)
            {
                textBoxSolo1.IsEnabled = true;
                textBoxSolo2.IsEnabled = true;
                textBoxSolo3.IsEnabled = true;
                textBoxSolo4.IsEnabled = true;
                textBoxSolo5.IsEnabled = true;
                textBoxSolo6.IsEnabled = true;
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Addressed) == EnvOrderTypeAllowedQtyEnum.Addressed)
            {
                textBoxAddressedMail1.IsEnabled = true;
                textBoxAddressedMail2.IsEnabled = true;
                textBoxAddressedMail3.IsEnabled = true;
                textBoxAddressedMail4.IsEnabled = true;
                textBoxAddressedMail5.IsEnabled = true;
                textBoxAddressedMail6.IsEnabled = true;
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.MediaDistribution) == EnvOrderTypeAllowedQtyEnum.MediaDistribution)
            {
                textBoxMediaDistribution1.IsEnabled = true;
                textBoxMediaDistribution2.IsEnabled = true;
                textBoxMediaDistribution3.IsEnabled = true;
                textBoxMediaDistribution4.IsEnabled = true;
                textBoxMediaDistribution5.IsEnabled = true;
                textBoxMediaDistribution6.IsEnabled = true;
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.MOBO) == EnvOrderTypeAllowedQtyEnum.MOBO)
            {
                textBoxMOBO1.IsEnabled = true;
                textBoxMOBO2.IsEnabled = true;
                textBoxMOBO3.IsEnabled = true;
                textBoxMOBO4.IsEnabled = true;
                textBoxMOBO5.IsEnabled = true;
                textBoxMOBO6.IsEnabled = true;
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Fulfillment) == EnvOrderTypeAllowedQtyEnum.Fulfillment)
            {
                textBoxFulfillment1.IsEnabled = true;
                textBoxFulfillment2.IsEnabled = true;
                textBoxFulfillment3.IsEnabled = true;
                textBoxFulfillment4.IsEnabled = true;
                textBoxFulfillment5.IsEnabled = true;
                textBoxFulfillment6.IsEnabled = true;
            }
        }

        /// <summary>
        /// Enables the add-area, remove-area and remove-mailing buttons of all six mailings when
        /// either the newly selected type or the type loaded with the order includes Insertion. It
        /// never disables them, so an order loaded with Insertion keeps these buttons usable even
        /// after switching to a type without it.
        /// </summary>
        private void AllowInsertionZones()
        {
            if (((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Insertion) == EnvOrderTypeAllowedQtyEnum.Insertion) || ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Insertion) == EnvOrderTypeAllowedQtyEnum.Insertion))
            {
                btnAddAreas1.IsEnabled = true;
                btnAddAreas2.IsEnabled = true;
                btnAddAreas3.IsEnabled = true;
                btnAddAreas4.IsEnabled = true;
                btnAddAreas5.IsEnabled = true;
                btnAddAreas6.IsEnabled = true;

                btnRemoveAreas1.IsEnabled = true;
                btnRemoveAreas2.IsEnabled = true;
                btnRemoveAreas3.IsEnabled = true;
                btnRemoveAreas4.IsEnabled = true;
                btnRemoveAreas5.IsEnabled = true;
                btnRemoveAreas6.IsEnabled = true;

                btnRemoveMailing1.IsEnabled = true;
                btnRemoveMailing2.IsEnabled = true;
                btnRemoveMailing3.IsEnabled = true;
                btnRemoveMailing4.IsEnabled = true;
                btnRemoveMailing5.IsEnabled = true;
                btnRemoveMailing6.IsEnabled = true;
            }
        }

        /// <summary>
        /// For each quantity column the newly selected type lacks, disables its six boxes, sets
        /// each to "0" and sets the matching rate box to "0.0". Writing Text raises TextChanged on
        /// those boxes, so any quantity handlers attached to them run during the reset.
        /// </summary>
        private void RestrictandResetQuantityInputBySelectedOrderType()
        {
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Solo) != EnvOrderTypeAllowedQtyEnum.Solo)
            {
                textBoxSolo1.IsEnabled = false;
                textBoxSolo1.Text = "0";
                textBoxSolo2.IsEnabled = false;
                textBoxSolo2.Text = "0";
                textBoxSolo3.IsEnabled = false;
                textBoxSolo3.Text = "0";
                textBoxSolo4.IsEnabled = false;
                textBoxSolo4.Text = "0";
                textBoxSolo5.IsEnabled = false;
                textBoxSolo5.Text = "0";
                textBoxSolo6.IsEnabled = false;
                textBoxSolo6.Text = "0";
                textBoxSoloRate.Text = "0.0";
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Addressed) != EnvOrderTypeAllowedQtyEnum.Addressed)
            {
                textBoxAddressedMail1.IsEnabled = false;
                textBoxAddressedMail1.Text = "0";
                textBoxAddressedMail2.IsEnabled = false;
                textBoxAddressedMail2.Text = "0";
                textBoxAddressedMail3.IsEnabled = false;
                textBoxAddressedMail3.Text = "0";
                textBoxAddressedMail4.IsEnabled = false;
                textBoxAddressedMail4.Text = "0";
                textBoxAddressedMail5.IsEnabled = false;
                textBoxAddressedMail5.Text = "0";
                textBoxAddressedMail6.IsEnabled = false;
                textBoxAddressedMail6.Text = "0";
                textBoxAddressedMailRate.Text = "0.0";
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.MediaDistribution) != EnvOrderTypeAllowedQtyEnum.MediaDistribution)
            {
                textBoxMediaDistribution1.IsEnabled = false;
                textBoxMediaDistribution1.Text = "0";
                textBoxMediaDistribution2.IsEnabled = false;
                textBoxMediaDistribution2.Text = "0";
                textBoxMediaDistribution3.IsEnabled = false;
                textBoxMediaDistribution3.Text = "0";
                textBoxMediaDistribution4.IsEnabled = false;
                textBoxMediaDistribution4.Text = "0";
                textBoxMediaDistribution5.IsEnabled = false;
                textBoxMediaDistribution5.Text = "0";
                textBoxMediaDistribution6.IsEnabled = false;
                textBoxMediaDistribution6.Text = "0";
                textBoxMediaDistributionRate.Text = "0.0";
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.MOBO) != EnvOrderTypeAllowedQtyEnum.MOBO)
            {
                textBoxMOBO1.IsEnabled = false;
                textBoxMOBO1.Text = "0";
                textBoxMOBO2.IsEnabled = false;
                textBoxMOBO2.Text = "0";
                textBoxMOBO3.IsEnabled = false;
                textBoxMOBO3.Text = "0";
                textBoxMOBO4.IsEnabled = false;
                textBoxMOBO4.Text = "0";
                textBoxMOBO5.IsEnabled = false;
                textBoxMOBO5.Text = "0";
                textBoxMOBO6.IsEnabled = false;
                textBoxMOBO6.Text = "0";
                textBoxMOBORate.Text = "0.0";
            }
            if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Fulfillment) != EnvOrderTypeAllowedQtyEnum.Fulfillment)
            {
                textBoxFulfillment1.IsEnabled = false;
                textBoxFulfillment1.Text = "0";
                textBoxFulfillment2.IsEnabled = false;
                textBoxFulfillment2.Text = "0";
                textBoxFulfillment3.IsEnabled = false;
                textBoxFulfillment3.Text = "0";
                textBoxFulfillment4.IsEnabled = false;
                textBoxFulfillment4.Text = "0";
                textBoxFulfillment5.IsEnabled = false;
                textBoxFulfillment5.Text = "0";
                textBoxFulfillment6.IsEnabled = false;
                textBoxFulfillment6.Text = "0";
                textBoxFulfillmentRate.Text = "0.0";
            }
        }

        /// <summary>
        /// Applies the loaded order's type at start-up. Every column outside env_orderType_enum has
        /// its six boxes disabled and set to "0", and the insertion buttons are disabled when
        /// Insertion is absent. Unlike the change-time reset, it leaves the rate boxes alone.
        /// </summary>
        private void RestrictInitialQuantityInputByOrderTypes()
        {
            //do not restrict newly added order, because we want to allow all option with a default value of zero b4 they are empty
            if (env_orderType_enum != EnvOrderTypeAllowedQtyEnum.None)
            {
                // Insertion is the only flag whose absence also locks buttons, namely the zone and
                // mailing-removal buttons of all six mailings.
                if ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Insertion) != EnvOrderTypeAllowedQtyEnum.Insertion)
                {
                    btnAddAreas1.IsEnabled = false;
                    btnAddAreas2.IsEnabled = false;
                    btnAddAreas3.IsEnabled = false;
                    btnAddAreas4.IsEnabled = false;
                    btnAddAreas5.IsEnabled = false;
                    btnAddAreas6.IsEnabled = false;

                    btnRemoveAreas1.IsEnabled = false;
                    btnRemoveAreas2.IsEnabled = false;
                    btnRemoveAreas3.IsEnabled = false;
                    btnRemoveAreas4.IsEnabled = false;
                    btnRemoveAreas5.IsEnabled = false;
                    btnRemoveAreas6.IsEnabled = false;

                    btnRemoveMailing1.IsEnabled = false;
                    btnRemoveMailing2.IsEnabled = false;
                    btnRemoveMailing3.IsEnabled = false;
                    btnRemoveMailing4.IsEnabled = false;
                    btnRemoveMailing5.IsEnabled = false;
                    btnRemoveMailing6.IsEnabled = false;
                }
                if ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Solo) != EnvOrderTypeAllowedQtyEnum.Solo)
                {
                    textBoxSolo1.IsEnabled = false;
                    textBoxSolo1.Text = "0";
                    textBoxSolo2.IsEnabled = false;
                    textBoxSolo2.Text = "0";
                    textBoxSolo3.IsEnabled = false;
                    textBoxSolo3.Text = "0";
                    textBoxSolo4.IsEnabled = false;
                    textBoxSolo4.Text = "0";
                    textBoxSolo5.IsEnabled = false;
                    textBoxSolo5.Text = "0";
                    textBoxSolo6.IsEnabled = false;
                    textBoxSolo6.Text = "0";
                }
                if ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Addressed) != EnvOrderTypeAllowedQtyEnum.Addressed)
                {
                    textBoxAddressedMail1.IsEnabled = false;
                    textBoxAddressedMail1.Text = "0";
                    textBoxAddressedMail2.IsEnabled = false;
                    textBoxAddressedMail2.Text = "0";
                    textBoxAddressedMail3.IsEnabled = false;
                    textBoxAddressedMail3.Text = "0";
                    textBoxAddressedMail4.IsEnabled = false;
                    textBoxAddressedMail4.Text = "0";
                    textBoxAddressedMail5.IsEnabled = false;
                    textBoxAddressedMail5.Text = "0";
                    textBoxAddressedMail6.IsEnabled = false;
                    textBoxAddressedMail6.Text = "0";
                }
                if ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.MediaDistribution) != EnvOrderTypeAllowedQtyEnum.MediaDistribution)
                {
                    textBoxMediaDistribution1.IsEnabled = false;
                    textBoxMediaDistribution1.Text = "0";
                    textBoxMediaDistribution2.IsEnabled = false;
                    textBoxMediaDistribution2.Text = "0";
                    textBoxMediaDistribution3.IsEnabled = false;
                    textBoxMediaDistribution3.Text = "0";
                    textBoxMediaDistribution4.IsEnabled = false;
                    textBoxMediaDistribution4.Text = "0";
                    textBoxMediaDistribution5.IsEnabled = false;
                    textBoxMediaDistribution5.Text = "0";
                    textBoxMediaDistribution6.IsEnabled = false;
                    textBoxMediaDistribution6.Text = "0";
                }
                if ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.MOBO) != EnvOrderTypeAllowedQtyEnum.MOBO)
                {
                    textBoxMOBO1.IsEnabled = false;
                    textBoxMOBO1.Text = "0";
                    textBoxMOBO2.IsEnabled = false;
                    textBoxMOBO2.Text = "0";
                    textBoxMOBO3.IsEnabled = false;
                    textBoxMOBO3.Text = "0";
                    textBoxMOBO4.IsEnabled = false;
                    textBoxMOBO4.Text = "0";
                    textBoxMOBO5.IsEnabled = false;
                    textBoxMOBO5.Text = "0";
                    textBoxMOBO6.IsEnabled = false;
                    textBoxMOBO6.Text = "0";
                }
                if ((env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Fulfillment) != EnvOrderTypeAllowedQtyEnum.Fulfillment)
                {
                    textBoxFulfillment1.IsEnabled = false;
                    textBoxFulfillment1.Text = "0";
                    textBoxFulfillment2.IsEnabled = false;
                    textBoxFulfillment2.Text = "0";
                    textBoxFulfillment3.IsEnabled = false;
                    textBoxFulfillment3.Text = "0";
                    textBoxFulfillment4.IsEnabled = false;
                    textBoxFulfillment4.Text = "0";
                    textBoxFulfillment5.IsEnabled = false;
                    textBoxFulfillment5.Text = "0";
                    textBoxFulfillment6.IsEnabled = false;
                    textBoxFulfillment6.Text = "0";
                }
            }
        }

        /// <summary>
        /// Guards order-type changes behind a confirmation. Answering No keeps cbOrderType
        /// disabled. Answering Yes enables it and collapses this button, so later changes go
        /// straight through cbOrderType_SelectionChanged without asking again.
        /// </summary>
        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("If you change Order Type, some quantity input might be reset to zero, Please add/remove zones accordingly?", "Confirm to change Envelope Order Type!", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                cbOrderType.IsEnabled = false;
                return;
            }
            cbOrderType.IsEnabled = true;
            btnChange.Visibility = Visibility.Collapsed;
        }
    }
}
