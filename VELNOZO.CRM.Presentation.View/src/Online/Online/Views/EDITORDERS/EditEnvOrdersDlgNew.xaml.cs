/*
 * Handles the OK button of a window that edits an envelope order with up to six mailing blocks,
 * each shown or hidden through its textBlockN label. The handler first runs checks that can stop
 * the save with a message. It then writes through one SQLUtils instance in a fixed order: mailings
 * are cleaned and replaced, each visible block is saved as an EnvelopsOrder, and the order-level
 * financial data, zones, removed areas, dockets, statuses and order type follow. When
 * m_make_synch_status is set, invoices for completed mailings are then reconciled through
 * QBHelper. The lists filled per visible block are appended in the same order, so entry i of each
 * list belongs to the same mailing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System.Data;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Validates the dialog and, if every check passes, persists the edited order and closes
        /// the window. Checks run before any database write, so an early return leaves stored data
        /// untouched. Once SQLUtils calls begin, a later return or exception leaves the writes
        /// already made in place. The weight check is repeated inside each block after the mailings
        /// have been replaced, so a failure there stops partway through the save.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The zone restriction applies only when the order type's allowed set differs from the
            // full combination of all seven flags. When every flag is allowed, this block is
            // skipped entirely.
            if (env_orderType_enum != (EnvOrderTypeAllowedQtyEnum.Insertion | EnvOrderTypeAllowedQtyEnum.PrintOnly | EnvOrderTypeAllowedQtyEnum.Solo | EnvOrderTypeAllowedQtyEnum.Addressed | EnvOrderTypeAllowedQtyEnum.MediaDistribution | EnvOrderTypeAllowedQtyEnum.MOBO | EnvOrderTypeAllowedQtyEnum.Fulfillment))
            {
                // The selected type lacks the Insertion flag, so any zone quantity above zero is
                // refused. For example, a selected type of PrintOnly|Solo with a zone total of 12
                // shows the message and returns.
                if ((selected_env_orderType_enum & EnvOrderTypeAllowedQtyEnum.Insertion) != EnvOrderTypeAllowedQtyEnum.Insertion)
                {
                    try
                    {
                        // If the zone total text is not an integer, int.Parse throws, the empty
                        // catch swallows it, and the zone check is skipped instead of blocking the
                        // save.
                        if (int.Parse(textBlockZonesQty.Text.Trim()) > 0)
                        {
                            MessageBox.Show("This order type does not allow insertion zone, please remove related zones.");
                            return;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // The check goes by the type's Name text, not by the enum flags. A type named exactly
            // "Insertion" must carry at least one zone, so a total of 0 stops the save.
            if (env_orderType.Name == "Insertion")
            {
                try
                {
                    // Here as well, non-numeric zone text is caught silently, so an unreadable
                    // total lets the save continue.
                    if (int.Parse(textBlockZonesQty.Text.Trim()) == 0)
                    {
                        MessageBox.Show("This insertion order type,  zone is mandatory.");
                        return;
                    }
                }
                catch (Exception)
                {

                }
            }


            // is_err is cleared here and set true only by the docket, solo, payment-method,
            // quantity and financial checks below. The order-type, rate-cancel,
            // modification-reason and weight returns leave it false.
            is_err = false;

            // The docket-in-print quantity check runs only when m_val_dock_data_list holds
            // entries. An empty list skips it.
            if (m_val_dock_data_list.Count > 0)
            {
                if (ValidateQTYIfDockInPrint() == false)
                {
                    is_err = true;
                    return;
                }
            }

            // Each row of the individual mailing grid carries the quantities, rates, payment
            // method, commission rate and status for one mailing. These rows drive the rate check
            // below and later feed the financial update and the invoice step.
            List<IndividualMailingFinDTO> lst = (List<IndividualMailingFinDTO>)dgIndiv.ItemsSource;

            // One flag per service type. A flag changes only when the row's quantity for that
            // service is above zero, so a service with no quantity never affects is_rate_ok.
            bool valid_rate_Z = true;
            bool valid_rate_PO = true;
            bool valid_rate_Solo = true;
            bool valid_rate_Addr_mail = true;
            bool valid_rate_mdia_dist = true;
            bool valid_rate_MOBO = true;
            bool valid_rate_fulfillment = true;

            foreach (IndividualMailingFinDTO ent in lst)
            {
                if (ent.zqty > 0)
                {
                    // Zone rates must fall between 0.015 and 0.08 inclusive. For example, zqty 500
                    // with ratez 0.09 makes the flag false, while ratez 0.015 passes exactly on
                    // the bound.
                    valid_rate_Z = ent.ratez >= 0.015M && ent.ratez <= 0.08M;
                }

                if (ent.po_qty > 0)
                {
                    // Print-only, addressed mail, media distribution, MOBO and fulfillment share
                    // the 0.02 to 0.07 band. For example, rate_po 0.019 fails and 0.07 passes.
                    valid_rate_PO = ent.rate_po >= 0.02M && ent.rate_po <= 0.07M;
                }

                if (ent.solo_qty > 0)
                {
                    // Solo has a wider and higher band, 0.15 to 0.30 inclusive. For example,
                    // rate_solo 0.25 passes and 0.31 fails.
                    valid_rate_Solo = ent.rate_solo >= 0.15M && ent.rate_solo <= 0.30M;
                }

                if (ent.addr_mail_qty > 0)
                {
                    valid_rate_Addr_mail = ent.rate_addr_mail >= 0.02M && ent.rate_addr_mail <= 0.07M;
                }

                if (ent.media_dist_qty > 0)
                {
                    valid_rate_mdia_dist = ent.rate_media_dist >= 0.02M && ent.rate_media_dist <= 0.07M;
                }

                if (ent.mobo_qty > 0)
                {
                    valid_rate_MOBO = ent.rate_mobo >= 0.02M && ent.rate_mobo <= 0.07M;
                }

                if (ent.fulfillment_qty > 0)
                {
                    valid_rate_fulfillment = ent.rate_fulfillment >= 0.02M && ent.rate_fulfillment <= 0.07M;
                }

                // The row is marked not-ok when any flag is false. is_rate_ok is written back onto
                // the grid row object itself.
                if (valid_rate_Z == false || valid_rate_PO == false || valid_rate_Solo == false || valid_rate_Addr_mail == false || valid_rate_mdia_dist == false || valid_rate_MOBO == false || valid_rate_fulfillment == false)
                {
                    ent.is_rate_ok = false;
                }
                else
                {
                    ent.is_rate_ok = true;
                }
            }

            // An out-of-range rate does not block the save by itself. It raises an OK/Cancel
            // warning. Cancel returns without setting is_err. OK continues with the rates as
            // entered.
            if (lst.Where(p => p.is_rate_ok == false).ToList().Count > 0)
            {
                if (MessageBox.Show("Rate entered is outside of normal range. Press OK to continue or Cancel to return to the order", "",
                    MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                {
                    return;
                }
            }

            // CheckSolo shows its own messages, so only is_err is set here before returning.
            if (CheckSolo() == false)
            {
                is_err = true;
                return;
            }

            bool is_all = true;

            // Every grid row needs a payment method. The loop stops at the first row whose pmethod
            // is null. An empty grid leaves is_all true and passes.
            for (int i = 0; i < ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Count; i++)
            {
                if (((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource)[i].pmethod == null)
                {
                    is_all = false;
                    break;
                }
            }

            if (is_all == false)
            {
                MessageBox.Show("Please select Payment Method for all mailings");
                is_err = true;
                return;
            }

            // qty is shared by all six blocks below and is reassigned in each one before use, so a
            // value left from one block never carries over.
            int qty = 0;

            // A false result from ValidateReassignQuantity shows the fixed message that every
            // requested quantity must be greater than zero.
            if (ValidateReassignQuantity() == false)
            {
                MessageBox.Show("All requested quantities must be greater than 0");
                is_err = true;
                return;
            }

            if (ValidateFinPart() == false)
            {
                is_err = true;
                return;
            }
         
            // These parallel lists get one entry per visible block, in block order 1 to 6. Later
            // they are passed together to the docket update, which pairs them by position. Hidden
            // blocks add nothing, so index i is not always block i+1.
            List<EnvelopsOrder> lst_orders = new List<EnvelopsOrder>();
            List<bool> lst_invs = new List<bool>();
            List<bool> lst_on_safety = new List<bool>();
            List<int> lst_banners = new List<int>();
            List<int> lst_banners_app = new List<int>();
            List<DatePicker> lst_dp = new List<DatePicker>();
            List<int> lst_qty = new List<int>();
            List<int> lst_design = new List<int>();
            List<int> lst_camp_areas = new List<int>();

            // This is the last check before any write. The same null test repeats inside each
            // block, but the selection cannot change between them because the handler runs without
            // yielding.
            if (comboBoxModReasons.SelectedItem == null)
            {
                MessageBox.Show("Please select modification reason");
                return;
            }

            // Each visible block must have a stock selected, since SelectedItem is cast and its Id
            // read directly. The weight text is judged against that stock by
            // CheckWeightIfApplicable, which shows its own message on failure.
            if (textBlock1.Visibility == Visibility.Visible && CheckWeightIfApplicable(((EnvelopsStocks)cbStock1.SelectedItem).Id, textBoxWeight1.Text) == false)
            {
                return;
            }

            if (textBlock2.Visibility == Visibility.Visible && CheckWeightIfApplicable(((EnvelopsStocks)cbStock2.SelectedItem).Id, textBoxWeight2.Text) == false)
            {
                return;
            }

            if (textBlock3.Visibility == Visibility.Visible && CheckWeightIfApplicable(((EnvelopsStocks)cbStock3.SelectedItem).Id, textBoxWeight3.Text) == false)
            {
                return;
            }

            if (textBlock4.Visibility == Visibility.Visible && CheckWeightIfApplicable(((EnvelopsStocks)cbStock4.SelectedItem).Id, textBoxWeight4.Text) == false)
            {
                return;
            }

            if (textBlock5.Visibility == Visibility.Visible && CheckWeightIfApplicable(((EnvelopsStocks)cbStock5.SelectedItem).Id, textBoxWeight5.Text) == false)
            {
                return;
            }

            if (textBlock6.Visibility == Visibility.Visible && CheckWeightIfApplicable(((EnvelopsStocks)cbStock6.SelectedItem).Id, textBoxWeight6.Text) == false)
            {
                return;
            }

            // All database work in this handler goes through this one instance, built from
            // m_con_str.
            SQLUtils sqlu = new SQLUtils(m_con_str);

            // m_ind2 picks when removed mailings and dockets are cleaned. When it is not -1,
            // cleaning happens now, before the replacement list is applied. When it is -1,
            // cleaning happens near the end, and only if the removal list is non-empty.
            if (m_ind2 != -1)
            {
                sqlu.CleanMailings(m_order_num, m_mailing_list_removed, m_docket_list_removed);
            }
            // Replacement runs on every save, before the per-block updates, so those updates work
            // on the replaced mailing set.
            sqlu.ReplaceMailings(m_order_num, m_repl_list);

            if (textBlock1.Visibility == Visibility.Visible)
            {
                EnvelopsStocks st = (EnvelopsStocks)cbStock1.SelectedItem;
                // The check repeats the one made above for the same stock and text. At this point
                // the mailings have already been cleaned and replaced, so a false result here
                // returns after those writes.
                if (CheckWeightIfApplicable(st.Id, textBoxWeight1.Text) == false)
                {
                    return;
                }
             
                // The group value has no catch. Empty or non-numeric text throws out of the
                // handler, after the clean and replace writes have already run.
                int gr = Convert.ToInt32(textBoxGr1.Text.Trim());
                int total_qty = 0;

                // A visible zone grid means the block is zone-based, and its total comes from
                // GetTotalQty. Otherwise the total is the sum of the six service text boxes.
                if (dg1.Visibility == Visibility.Visible)
                {
                    int total = GetTotalQty(dg1);

                    total_qty += total;
                }
                else
                {
                    // Each service quantity starts at 0 and keeps it when its text does not
                    // convert. For example, print 1000, solo 500 and the other four blank or
                    // invalid give a total of 1500.
                    int print_qty1 = 0;
                    int solo_qty1 = 0;
                    int addr_mail_qty1 = 0;
                    int mediad_qty1 = 0;
                    int mobo_qty1 = 0;
                    int fulfillment_qty1 = 0;

                    try
                    {
                        print_qty1 = Convert.ToInt32(textBoxPrintOnly1.Text.Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        solo_qty1 = Convert.ToInt32(textBoxSolo1.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        addr_mail_qty1 = Convert.ToInt32(textBoxAddressedMail1.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mediad_qty1 = Convert.ToInt32(textBoxMediaDistribution1.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mobo_qty1 = Convert.ToInt32(textBoxMOBO1.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        fulfillment_qty1 = Convert.ToInt32(textBoxFulfillment1.Text.Trim());
                    }
                    catch
                    {

                    }

                    total_qty = print_qty1 + solo_qty1 + addr_mail_qty1 + mediad_qty1 + mobo_qty1 + fulfillment_qty1;
                }


                // The EnvelopsOrder carries this block's mailing for the per-block update and is
                // also added to lst_orders for the order-level financial update.
                EnvelopsOrder ord = new EnvelopsOrder();
                ord.ModBy = UserID;

                ord.Weight = m_weight;
                // The block's label Tag holds the mailing id as text. It must be an integer, or
                // Convert.ToInt32 throws.
                ord.Mailing_id = Convert.ToInt32(textBlock1.Tag.ToString());
                EnvSizes snz = (EnvSizes)comboBoxSize1.SelectedItem;
                ord.Stock_id = st.Id;
                // Size comes from the selected size when it has a non-null Size. Otherwise the
                // first entry of the combo's item list is used. If that list is null or empty,
                // Size keeps the EnvelopsOrder default.
                if (snz != null && snz.Size != null)
                {
                    ord.Size = snz.Size;
                }
                else
                {
                    List<EnvSizes> lst_eandeOrder_sz = (List<EnvSizes>)comboBoxSize1.ItemsSource;

                    if (lst_eandeOrder_sz != null && lst_eandeOrder_sz.Count > 0)
                    {
                        ord.Size = lst_eandeOrder_sz[0].Size;
                    }
                }

                ord.CustSize = textBoxCustSize1.Text;

                // Print_only is parsed again here, separately from the total above, and falls back
                // to 0 on bad text.
                try
                {
                    qty = Convert.ToInt32(textBoxPrintOnly1.Text.Trim());
                }
                catch
                {
                    qty = 0;
                }

                ord.Print_only = qty;

                int printQty_int = 0;
                // TryParse sets its out value to 0 when parsing fails, so bad text gives 0 without
                // an exception. It also accepts surrounding whitespace, matching the Trim used
                // elsewhere.
                Int32.TryParse(textBoxSolo1.Text, out printQty_int);
                ord.Solo = printQty_int;

                int addressedmail_qty = 0;
                Int32.TryParse(textBoxAddressedMail1.Text, out addressedmail_qty);
                ord.AddressedMail = addressedmail_qty;

                int MediaDistribution_qty = 0;
                Int32.TryParse(textBoxMediaDistribution1.Text, out MediaDistribution_qty);
                ord.MediaDistribution = MediaDistribution_qty;

                int MOBO_qty = 0;
                Int32.TryParse(textBoxMOBO1.Text, out MOBO_qty);
                ord.MOBO = MOBO_qty;

                int Fulfillment_qty = 0;
                Int32.TryParse(textBoxFulfillment1.Text, out Fulfillment_qty);
                ord.Fulfillment = Fulfillment_qty;

                // Run size is read from one dialog-wide box shared by all blocks. Unreadable text
                // falls back to m_max_def.
                try
                {
                    ord.RunSize = Convert.ToInt32(textBoxRunSize.Text.Trim());
                }
                catch
                {
                    ord.RunSize = m_max_def;
                }
               
                ord.TotalQty = total_qty;
                ord.Header_id = m_header;
                ord.EnteredBy = m_user;

                // IsZones follows the zone grid's visibility. Only zone blocks get circulation
                // totals, computed by GetCirculations from the grid's EnvelopsOrderArea rows.
                // Non-zone blocks store zero for both totals.
                if (dg1.Visibility == Visibility.Visible)
                {
                    ord.IsZones = true;

                    List<EnvelopsOrderArea> lst_areas1 = (List<EnvelopsOrderArea>)dg1.ItemsSource;
                    int t_Circ;
                    int t_TAPTCirculation;
                    GetCirculations(lst_areas1, out t_Circ, out t_TAPTCirculation);
                    ord.TAPTCirculation = t_TAPTCirculation;
                    ord.TCirculation = t_Circ;
                }
                else
                {
                    ord.IsZones = false;
                    ord.TAPTCirculation = 0;
                    ord.TCirculation = 0;
                }

                if (comboBoxModReasons.SelectedItem == null)
                {
                    MessageBox.Show("Please select modification reason");
                    return;
                }

                OrderModificationReason orderModificationReason = (OrderModificationReason)comboBoxModReasons.SelectedItem;

                // Every block gets the same modification reason name from the single dialog-wide
                // combo.
                ord.ModificationReason = orderModificationReason.Name;

                lst_orders.Add(ord);
                // IsChecked.Value throws if the check box is in the indeterminate (null) state.
                lst_invs.Add(checkBoxInv1.IsChecked.Value);
                // The on-safety flag is always false for edited blocks.
                lst_on_safety.Add(false);
                // The banner index goes into both banner lists, so both hold the same value for
                // each block.
                lst_banners.Add(comBoxBanner1.SelectedIndex);
                lst_banners_app.Add(comBoxBanner1.SelectedIndex);
                lst_dp.Add(DPDatePO1);

                int qtyBilled = 0;

                // Billed quantity falls back to 0 when the invoice-quantity text does not convert.
                try
                {
                    qtyBilled = Convert.ToInt32(textBoxInv1.Text.Trim());
                }
                catch
                {
                    qtyBilled = 0;
                }

                lst_qty.Add(qtyBilled);
                // Design and campaign-area combos must have a selection, since their SelectedItem
                // is cast and ID read with no null check.
                lst_design.Add(((DesignOptionDTO)cbDesign1.SelectedItem).ID);

                lst_camp_areas.Add(((SoloCampaignDTO)cbCampArea1.SelectedItem).ID);

                // The first argument is the block's slot number, 1 for this block and 2 to 6 for
                // the others. The billed quantity, banner index, PO date and design and campaign
                // ids passed here match the entries just added to the parallel lists.
                sqlu.UpdateMailings(1, m_order_num, Convert.ToInt32(textBlock1.Tag.ToString()), ord, gr, checkBoxInv1.IsChecked.Value, qtyBilled, false, comBoxBanner1.SelectedIndex, DPDatePO1.SelectedDate, 
                    ((DesignOptionDTO)cbDesign1.SelectedItem).ID, ((SoloCampaignDTO)cbCampArea1.SelectedItem).ID);
            }

            // Block 2 repeats block 1's steps with its own controls and passes slot 2. Its stock,
            // group, size, service quantities, billed quantity, design and campaign area are all
            // read from the controls suffixed 2.
            if (textBlock2.Visibility == Visibility.Visible)
            {
                EnvelopsStocks st = (EnvelopsStocks)cbStock2.SelectedItem;
                if (CheckWeightIfApplicable(st.Id, textBoxWeight2.Text) == false)
                {
                    return;
                }
              
                int gr = Convert.ToInt32(textBoxGr2.Text.Trim());
                int total_qty = 0;

                // Block 2's total comes from dg2 when that grid is visible, and otherwise from its
                // six service boxes.
                if (dg2.Visibility == Visibility.Visible)
                {
                    int total = GetTotalQty(dg2);

                    total_qty += total;
                }
                else
                {
                    int print_qty = 0;
                    int solo_qty = 0;

                    int addr_mail_qty2 = 0;
                    int mediad_qty2 = 0;
                    int mobo_qty2 = 0;
                    int fulfillment_qty2 = 0;

                    try
                    {
                        print_qty = Convert.ToInt32(textBoxPrintOnly2.Text.Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        solo_qty = Convert.ToInt32(textBoxSolo2.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        addr_mail_qty2 = Convert.ToInt32(textBoxAddressedMail2.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mediad_qty2 = Convert.ToInt32(textBoxMediaDistribution2.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mobo_qty2 = Convert.ToInt32(textBoxMOBO2.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        fulfillment_qty2 = Convert.ToInt32(textBoxFulfillment2.Text.Trim());
                    }
                    catch
                    {

                    }

                    // For example, print 2000, solo 0 and addressed mail 300 give a block 2 total
                    // of 2300.
                    total_qty = print_qty + solo_qty + addr_mail_qty2 + mediad_qty2 + mobo_qty2 + fulfillment_qty2;
                }

                EnvelopsOrder ord = new EnvelopsOrder();
                ord.ModBy = UserID;

                ord.Weight = m_weight;
                ord.Mailing_id = Convert.ToInt32(textBlock2.Tag.ToString());
                EnvSizes snz = (EnvSizes)comboBoxSize2.SelectedItem;
                ord.Stock_id = st.Id;
                if (snz != null && snz.Size != null)
                {
                    ord.Size = snz.Size;
                }
                else
                {
                    List<EnvSizes> lst_eandeOrder_sz = (List<EnvSizes>)comboBoxSize2.ItemsSource;

                    if (lst_eandeOrder_sz != null && lst_eandeOrder_sz.Count > 0)
                    {
                        ord.Size = lst_eandeOrder_sz[0].Size;
                    }
                }

                ord.CustSize = textBoxCustSize2.Text;

                try
                {
                    qty = Convert.ToInt32(textBoxPrintOnly2.Text.Trim());
                }
                catch
                {
                    qty = 0;
                }

                ord.Print_only = qty;

               
                int Solo_qty2_int = 0;
                Int32.TryParse(textBoxSolo2.Text, out Solo_qty2_int);
                ord.Solo = Solo_qty2_int;

                int addr_mail_qty2_int = 0;
                Int32.TryParse(textBoxAddressedMail2.Text, out addr_mail_qty2_int);
                ord.AddressedMail = addr_mail_qty2_int;

                int MediaDistribution_qty2_int = 0;
                Int32.TryParse(textBoxMediaDistribution2.Text, out MediaDistribution_qty2_int);
                ord.MediaDistribution = MediaDistribution_qty2_int;

                int MOBO_qty2_int = 0;
                Int32.TryParse(textBoxMOBO2.Text, out MOBO_qty2_int);
                ord.MOBO = MOBO_qty2_int;

                int Fulfillment_qty2_int = 0;
                Int32.TryParse(textBoxFulfillment2.Text, out Fulfillment_qty2_int);
                ord.Fulfillment = Fulfillment_qty2_int;

                try
                {
                    ord.RunSize = Convert.ToInt32(textBoxRunSize.Text.Trim());
                }
                catch
                {
                    ord.RunSize = m_max_def;
                }
              
                ord.TotalQty = total_qty;
                ord.EnteredBy = m_user;
                ord.Header_id = m_header;

                if (dg2.Visibility == Visibility.Visible)
                {
                    ord.IsZones = true;

                    List<EnvelopsOrderArea> lst_areas2 = (List<EnvelopsOrderArea>)dg2.ItemsSource;
                    int Circ;
                    int TAPTCirculation;
                    GetCirculations(lst_areas2, out Circ, out TAPTCirculation);
                    ord.TAPTCirculation = TAPTCirculation;
                    ord.TCirculation = Circ;
                }
                else
                {
                    ord.IsZones = false;
                    ord.TAPTCirculation = 0;
                    ord.TCirculation = 0;
                }

                if (comboBoxModReasons.SelectedItem == null)
                {
                    MessageBox.Show("Please select modification reason");
                    return;
                }

                OrderModificationReason orderModificationReason = (OrderModificationReason)comboBoxModReasons.SelectedItem;

                ord.ModificationReason = orderModificationReason.Name;

                lst_orders.Add(ord);
                lst_invs.Add(checkBoxInv2.IsChecked.Value);
                lst_on_safety.Add(false);
                lst_banners.Add(comBoxBanner2.SelectedIndex);
                lst_banners_app.Add(comBoxBanner2.SelectedIndex);
                lst_dp.Add(DPDatePO2);
                int qtyBilled = 0;

                try
                {
                    qtyBilled = Convert.ToInt32(textBoxInv2.Text.Trim());
                }
                catch
                {
                    qtyBilled = 0;
                }

                lst_qty.Add(qtyBilled);
                lst_design.Add(((DesignOptionDTO)cbDesign2.SelectedItem).ID);
                lst_camp_areas.Add(((SoloCampaignDTO)cbCampArea2.SelectedItem).ID);

                // The update for block 2 runs before block 3 is read, so a failure in block 3
                // leaves block 2's changes stored.
                sqlu.UpdateMailings(2, m_order_num, Convert.ToInt32(textBlock2.Tag.ToString()), ord, gr, checkBoxInv2.IsChecked.Value, qtyBilled, false, comBoxBanner2.SelectedIndex, DPDatePO2.SelectedDate,
                    ((DesignOptionDTO)cbDesign2.SelectedItem).ID, ((SoloCampaignDTO)cbCampArea2.SelectedItem).ID);
            }

            // Block 3 follows the same pattern with its own controls and slot 3.
            if (textBlock3.Visibility == Visibility.Visible)
            {
                EnvelopsStocks st = (EnvelopsStocks)cbStock3.SelectedItem;

                if (CheckWeightIfApplicable(st.Id, textBoxWeight3.Text) == false)
                {
                    return;
                }
           
                int gr = Convert.ToInt32(textBoxGr3.Text.Trim());
                int total_qty = 0;

                if (dg3.Visibility == Visibility.Visible)
                {
                    int total = GetTotalQty(dg3);

                    total_qty += total;
                }
                else
                {
                    int print_qty = 0;
                    int solo_qty = 0;

                    int addr_mail_qty3 = 0;
                    int mediad_qty3 = 0;
                    int mobo_qty3 = 0;
                    int fulfillment_qty3 = 0;

                    try
                    {
                        print_qty = Convert.ToInt32(textBoxPrintOnly3.Text.Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        solo_qty = Convert.ToInt32(textBoxSolo3.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        addr_mail_qty3 = Convert.ToInt32(textBoxAddressedMail3.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mediad_qty3 = Convert.ToInt32(textBoxMediaDistribution3.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mobo_qty3 = Convert.ToInt32(textBoxMOBO3.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        fulfillment_qty3 = Convert.ToInt32(textBoxFulfillment3.Text.Trim());
                    }
                    catch
                    {

                    }

                    // Any unconvertible service box counts as 0 in block 3's total.
                    total_qty = print_qty + solo_qty + addr_mail_qty3 + mediad_qty3 + mobo_qty3 + fulfillment_qty3;
                }

                EnvelopsOrder ord = new EnvelopsOrder();
                ord.ModBy = UserID;

                ord.Weight = m_weight;
                ord.Mailing_id = Convert.ToInt32(textBlock3.Tag.ToString());
                EnvSizes snz = (EnvSizes)comboBoxSize3.SelectedItem;
                ord.Stock_id = st.Id;
                if (snz != null && snz.Size != null)
                {
                    ord.Size = snz.Size;
                }
                else
                {
                    List<EnvSizes> lst_eandeOrder_sz = (List<EnvSizes>)comboBoxSize3.ItemsSource;

                    if (lst_eandeOrder_sz != null && lst_eandeOrder_sz.Count > 0)
                    {
                        ord.Size = lst_eandeOrder_sz[0].Size;
                    }
                }

                ord.CustSize = textBoxCustSize3.Text;

                try
                {
                    qty = Convert.ToInt32(textBoxPrintOnly3.Text.Trim());
                }
                catch
                {
                    qty = 0;
                }

                ord.Print_only = qty;

               
                int Solo_qty3_int = 0;
                Int32.TryParse(textBoxSolo3.Text, out Solo_qty3_int);
                ord.Solo = Solo_qty3_int;

                int addr_mail_qty3_int = 0;
                Int32.TryParse(textBoxAddressedMail3.Text, out addr_mail_qty3_int);
                ord.AddressedMail = addr_mail_qty3_int;

                int MediaDistribution_qty3_int = 0;
                Int32.TryParse(textBoxMediaDistribution3.Text, out MediaDistribution_qty3_int);
                ord.MediaDistribution = MediaDistribution_qty3_int;

                int MOBO_qty3_int = 0;
                Int32.TryParse(textBoxMOBO3.Text, out MOBO_qty3_int);
                ord.MOBO = MOBO_qty3_int;

                int Fulfillment_qty3_int = 0;
                Int32.TryParse(textBoxFulfillment3.Text, out Fulfillment_qty3_int);
                ord.Fulfillment = Fulfillment_qty3_int;

                try
                {
                    ord.RunSize = Convert.ToInt32(textBoxRunSize.Text.Trim());
                }
                catch
                {
                    ord.RunSize = m_max_def;
                }
               
                ord.TotalQty = total_qty;
                ord.EnteredBy = m_user;
                ord.Header_id = m_header;

                if (dg3.Visibility == Visibility.Visible)
                {
                    ord.IsZones = true;

                    List<EnvelopsOrderArea> lst_areas3 = (List<EnvelopsOrderArea>)dg3.ItemsSource;
                    int Circ;
                    int TAPTCirculation;
                    GetCirculations(lst_areas3, out Circ, out TAPTCirculation);
                    ord.TAPTCirculation = TAPTCirculation;
                    ord.TCirculation = Circ;
                }
                else
                {
                    ord.IsZones = false;
                    ord.TAPTCirculation = 0;
                    ord.TCirculation = 0;
                }

                if (comboBoxModReasons.SelectedItem == null)
                {
                    MessageBox.Show("Please select modification reason");
                    return;
                }

                OrderModificationReason orderModificationReason = (OrderModificationReason)comboBoxModReasons.SelectedItem;

                ord.ModificationReason = orderModificationReason.Name;

                lst_orders.Add(ord);
                lst_invs.Add(checkBoxInv3.IsChecked.Value);
                lst_on_safety.Add(false);
                lst_banners.Add(comBoxBanner3.SelectedIndex);
                lst_banners_app.Add(comBoxBanner3.SelectedIndex);
                lst_dp.Add(DPDatePO3);
                int qtyBilled = 0;

                try
                {
                    qtyBilled = Convert.ToInt32(textBoxInv3.Text.Trim());
                }
                catch
                {
                    qtyBilled = 0;
                }

                lst_qty.Add(qtyBilled);
                lst_design.Add(((DesignOptionDTO)cbDesign3.SelectedItem).ID);
                lst_camp_areas.Add(((SoloCampaignDTO)cbCampArea3.SelectedItem).ID);

                // Block 3's update is sent with slot number 3 and the mailing id from
                // textBlock3.Tag.
                sqlu.UpdateMailings(3, m_order_num, Convert.ToInt32(textBlock3.Tag.ToString()), ord, gr, checkBoxInv3.IsChecked.Value, qtyBilled, false, comBoxBanner3.SelectedIndex, DPDatePO3.SelectedDate,
                    ((DesignOptionDTO)cbDesign3.SelectedItem).ID, ((SoloCampaignDTO)cbCampArea3.SelectedItem).ID);
            }

            // Block 4 follows the same pattern with its own controls and slot 4.
            if (textBlock4.Visibility == Visibility.Visible)
            {
                EnvelopsStocks st = (EnvelopsStocks)cbStock4.SelectedItem;
                if (CheckWeightIfApplicable(st.Id, textBoxWeight4.Text) == false)
                {
                    return;
                }

                int gr = Convert.ToInt32(textBoxGr4.Text.Trim());
                int total_qty = 0;

                if (dg4.Visibility == Visibility.Visible)
                {
                    int total = GetTotalQty(dg4);

                    total_qty += total;
                }
                else
                {
                    int print_qty = 0;
                    int solo_qty = 0;

                    int addr_mail_qty4 = 0;
                    int mediad_qty4 = 0;
                    int mobo_qty4 = 0;
                    int fulfillment_qty4 = 0;

                    try
                    {
                        print_qty = Convert.ToInt32(textBoxPrintOnly4.Text.Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        solo_qty = Convert.ToInt32(textBoxSolo4.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        addr_mail_qty4 = Convert.ToInt32(textBoxAddressedMail4.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mediad_qty4 = Convert.ToInt32(textBoxMediaDistribution4.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                       mobo_qty4 = Convert.ToInt32(textBoxMOBO4.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        fulfillment_qty4 = Convert.ToInt32(textBoxFulfillment4.Text.Trim());
                    }
                    catch
                    {

                    }

                    // Block 4's total for the non-zone case.
                    total_qty = print_qty + solo_qty + addr_mail_qty4 + mediad_qty4 + mobo_qty4 + fulfillment_qty4;
                }

                EnvelopsOrder ord = new EnvelopsOrder();
                ord.ModBy = UserID;
                ord.Weight = m_weight;
                ord.Mailing_id = Convert.ToInt32(textBlock4.Tag.ToString());
                EnvSizes snz = (EnvSizes)comboBoxSize4.SelectedItem;
                ord.Stock_id = st.Id;
                if (snz != null && snz.Size != null)
                {
                    ord.Size = snz.Size;
                }
                else
                {
                    List<EnvSizes> lst_eandeOrder_sz = (List<EnvSizes>)comboBoxSize4.ItemsSource;

                    if (lst_eandeOrder_sz != null && lst_eandeOrder_sz.Count > 0)
                    {
                        ord.Size = lst_eandeOrder_sz[0].Size;
                    }
                }

                ord.CustSize = textBoxCustSize4.Text;

                try
                {
                    qty = Convert.ToInt32(textBoxPrintOnly4.Text.Trim());
                }
                catch
                {
                    qty = 0;
                }

                ord.Print_only = qty;

                
                int Solo_qty4_int = 0;
                Int32.TryParse(textBoxSolo4.Text, out Solo_qty4_int);
                ord.Solo = Solo_qty4_int;

                int addr_mail_qty4_int = 0;
                Int32.TryParse(textBoxAddressedMail4.Text, out addr_mail_qty4_int);
                ord.AddressedMail = addr_mail_qty4_int;

                int MediaDistribution_qty4_int = 0;
                Int32.TryParse(textBoxMediaDistribution4.Text, out MediaDistribution_qty4_int);
                ord.MediaDistribution = MediaDistribution_qty4_int;

                int MOBO_qty4_int = 0;
                Int32.TryParse(textBoxMOBO4.Text, out MOBO_qty4_int);
                ord.MOBO = MOBO_qty4_int;

                int Fulfillment_qty4_int = 0;
                Int32.TryParse(textBoxFulfillment4.Text, out Fulfillment_qty4_int);
                ord.Fulfillment = Fulfillment_qty4_int;

                try
                {
                    ord.RunSize = Convert.ToInt32(textBoxRunSize.Text.Trim());
                }
                catch
                {
                    ord.RunSize = m_max_def;
                }
               
                ord.TotalQty = total_qty;
                ord.EnteredBy = m_user;
                ord.Header_id = m_header;

                if (dg4.Visibility == Visibility.Visible)
                {
                    ord.IsZones = true;

                    List<EnvelopsOrderArea> lst_areas4 = (List<EnvelopsOrderArea>)dg4.ItemsSource;
                    int Circ;
                    int TAPTCirculation;
                    GetCirculations(lst_areas4, out Circ, out TAPTCirculation);
                    ord.TAPTCirculation = TAPTCirculation;
                    ord.TCirculation = Circ;
                }
                else
                {
                    ord.IsZones = false;
                    ord.TAPTCirculation = 0;
                    ord.TCirculation = 0;
                }

                if (comboBoxModReasons.SelectedItem == null)
                {
                    MessageBox.Show("Please select modification reason");
                    return;
                }

                OrderModificationReason orderModificationReason = (OrderModificationReason)comboBoxModReasons.SelectedItem;

                ord.ModificationReason = orderModificationReason.Name;

                lst_orders.Add(ord);
                lst_invs.Add(checkBoxInv4.IsChecked.Value);
                lst_on_safety.Add(false);
                lst_banners.Add(comBoxBanner4.SelectedIndex);
                lst_banners_app.Add(comBoxBanner4.SelectedIndex);
                lst_dp.Add(DPDatePO4);
                int qtyBilled = 0;

                try
                {
                    qtyBilled = Convert.ToInt32(textBoxInv4.Text.Trim());
                }
                catch
                {
                    qtyBilled = 0;
                }
                
                lst_qty.Add(qtyBilled);
                lst_design.Add(((DesignOptionDTO)cbDesign4.SelectedItem).ID);
                lst_camp_areas.Add(((SoloCampaignDTO)cbCampArea4.SelectedItem).ID);

                // Block 4's update is sent with slot number 4.
                sqlu.UpdateMailings(4, m_order_num, Convert.ToInt32(textBlock4.Tag.ToString()), ord, gr, checkBoxInv4.IsChecked.Value, qtyBilled, false, comBoxBanner4.SelectedIndex, DPDatePO4.SelectedDate,
                    ((DesignOptionDTO)cbDesign4.SelectedItem).ID, ((SoloCampaignDTO)cbCampArea4.SelectedItem).ID);
            }

            // Block 5 follows the same pattern with its own controls and slot 5.
            if (textBlock5.Visibility == Visibility.Visible)
            {
                EnvelopsStocks st = (EnvelopsStocks)cbStock5.SelectedItem;

                if (CheckWeightIfApplicable(st.Id, textBoxWeight5.Text) == false)
                {
                    return;
                }
              
                int gr = Convert.ToInt32(textBoxGr5.Text.Trim());
                int total_qty = 0;

                if (dg5.Visibility == Visibility.Visible)
                {
                    int total = GetTotalQty(dg5);

                    total_qty += total;
                }
                else
                {
                    int print_qty = 0;
                    int solo_qty = 0;

                    int addr_mail_qty5 = 0;
                    int mediad_qty5 = 0;
                    int mobo_qty5 = 0;
                    int fulfillment_qty5 = 0;

                    try
                    {
                        print_qty = Convert.ToInt32(textBoxPrintOnly5.Text.Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        solo_qty = Convert.ToInt32(textBoxSolo5.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        addr_mail_qty5 = Convert.ToInt32(textBoxAddressedMail5.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mediad_qty5 = Convert.ToInt32(textBoxMediaDistribution5.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mobo_qty5 = Convert.ToInt32(textBoxMOBO5.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        fulfillment_qty5 = Convert.ToInt32(textBoxFulfillment5.Text.Trim());
                    }
                    catch
                    {

                    }

                    // Block 5's total for the non-zone case.
                    total_qty = print_qty + solo_qty + addr_mail_qty5 + mediad_qty5 + mobo_qty5 + fulfillment_qty5;
                }

                EnvelopsOrder ord = new EnvelopsOrder();
                ord.ModBy = UserID;
                ord.Weight = m_weight;
                ord.Mailing_id = Convert.ToInt32(textBlock5.Tag.ToString());
                EnvSizes snz = (EnvSizes)comboBoxSize5.SelectedItem;
                ord.Stock_id = st.Id;
                if (snz != null && snz.Size != null)
                {
                    ord.Size = snz.Size;
                }
                else
                {
                    List<EnvSizes> lst_eandeOrder_sz = (List<EnvSizes>)comboBoxSize5.ItemsSource;

                    if (lst_eandeOrder_sz != null && lst_eandeOrder_sz.Count > 0)
                    {
                        ord.Size = lst_eandeOrder_sz[0].Size;
                    }
                }

                ord.CustSize = textBoxCustSize5.Text;

                try
                {
                    qty = Convert.ToInt32(textBoxPrintOnly5.Text.Trim());
                }
                catch
                {
                    qty = 0;
                }

                ord.Print_only = qty;

                
                int Solo_qty5_int = 0;
                Int32.TryParse(textBoxSolo5.Text, out Solo_qty5_int);
                ord.Solo = Solo_qty5_int;

                int addr_mail_qty5_int = 0;
                Int32.TryParse(textBoxAddressedMail5.Text, out addr_mail_qty5_int);
                ord.AddressedMail = addr_mail_qty5_int;

                int MediaDistribution_qty5_int = 0;
                Int32.TryParse(textBoxMediaDistribution5.Text, out MediaDistribution_qty5_int);
                ord.MediaDistribution = MediaDistribution_qty5_int;

                int MOBO_qty5_int = 0;
                Int32.TryParse(textBoxMOBO5.Text, out MOBO_qty5_int);
                ord.MOBO = MOBO_qty5_int;

                int Fulfillment_qty5_int = 0;
                Int32.TryParse(textBoxFulfillment5.Text, out Fulfillment_qty5_int);
                ord.Fulfillment = Fulfillment_qty5_int;

                try
                {
                    ord.RunSize = Convert.ToInt32(textBoxRunSize.Text.Trim());
                }
                catch
                {
                    ord.RunSize = m_max_def;
                }
               
                ord.TotalQty = total_qty;
                ord.EnteredBy = m_user;
                ord.Header_id = m_header;

                if (dg5.Visibility == Visibility.Visible)
                {
                    ord.IsZones = true;

                    List<EnvelopsOrderArea> lst_areas5 = (List<EnvelopsOrderArea>)dg5.ItemsSource;
                    int Circ;
                    int TAPTCirculation;
                    GetCirculations(lst_areas5, out Circ, out TAPTCirculation);
                    ord.TAPTCirculation = TAPTCirculation;
                    ord.TCirculation = Circ;
                }
                else
                {
                    ord.IsZones = false;
                    ord.TAPTCirculation = 0;
                    ord.TCirculation = 0;
                }

                if (comboBoxModReasons.SelectedItem == null)
                {
                    MessageBox.Show("Please select modification reason");
                    return;
                }

                OrderModificationReason orderModificationReason = (OrderModificationReason)comboBoxModReasons.SelectedItem;

                ord.ModificationReason = orderModificationReason.Name;

                lst_orders.Add(ord);
                lst_invs.Add(checkBoxInv5.IsChecked.Value);
                lst_on_safety.Add(false);
                lst_banners.Add(comBoxBanner5.SelectedIndex);
                lst_banners_app.Add(comBoxBanner5.SelectedIndex);
                lst_dp.Add(DPDatePO5);
                int qtyBilled = 0;

                try
                {
                    qtyBilled = Convert.ToInt32(textBoxInv5.Text.Trim());
                }
                catch
                {
                    qtyBilled = 0;
                }

                lst_qty.Add(qtyBilled);
                lst_design.Add(((DesignOptionDTO)cbDesign5.SelectedItem).ID);
                lst_camp_areas.Add(((SoloCampaignDTO)cbCampArea5.SelectedItem).ID);

                // Block 5's update is sent with slot number 5.
                sqlu.UpdateMailings(5, m_order_num, Convert.ToInt32(textBlock5.Tag.ToString()), ord, gr, checkBoxInv5.IsChecked.Value, qtyBilled, false, comBoxBanner5.SelectedIndex, DPDatePO5.SelectedDate,
                    ((DesignOptionDTO)cbDesign5.SelectedItem).ID, ((SoloCampaignDTO)cbCampArea5.SelectedItem).ID);
            }

            // Block 6 is the last slot, and its update is sent with slot number 6.
            if (textBlock6.Visibility == Visibility.Visible)
            {
                EnvelopsStocks st = (EnvelopsStocks)cbStock6.SelectedItem;

                if (CheckWeightIfApplicable(st.Id, textBoxWeight6.Text) == false)
                {
                    return;
                }
               
                int gr = Convert.ToInt32(textBoxGr6.Text.Trim());
                int total_qty = 0;

                if (dg6.Visibility == Visibility.Visible)
                {
                    int total = GetTotalQty(dg6);

                    total_qty += total;
                }
                else
                {
                    int print_qty = 0;
                    int solo_qty = 0;

                    int addr_mail_qty6 = 0;
                    int mediad_qty6 = 0;
                    int mobo_qty6 = 0;
                    int fulfillment_qty6 = 0;

                    try
                    {
                        print_qty = Convert.ToInt32(textBoxPrintOnly6.Text.Trim());
                    }
                    catch
                    {
                    }

                    try
                    {
                        solo_qty = Convert.ToInt32(textBoxSolo6.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        addr_mail_qty6 = Convert.ToInt32(textBoxAddressedMail6.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mediad_qty6 = Convert.ToInt32(textBoxMediaDistribution6.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        mobo_qty6 = Convert.ToInt32(textBoxMOBO6.Text.Trim());
                    }
                    catch
                    {

                    }

                    try
                    {
                        fulfillment_qty6 = Convert.ToInt32(textBoxFulfillment6.Text.Trim());
                    }
                    catch
                    {

                    }

                    // Block 6's total for the non-zone case.
                    total_qty = print_qty + solo_qty + addr_mail_qty6 + mediad_qty6 + mobo_qty6 + fulfillment_qty6;
                }

                EnvelopsOrder ord = new EnvelopsOrder();
                ord.ModBy = UserID;

                ord.Weight = m_weight;
                ord.Mailing_id = Convert.ToInt32(textBlock6.Tag.ToString());
                EnvSizes snz = (EnvSizes)comboBoxSize6.SelectedItem;
                ord.Stock_id = st.Id;
                if (snz != null && snz.Size != null)
                {
                    ord.Size = snz.Size;
                }
                else
                {
                    List<EnvSizes> lst_eandeOrder_sz = (List<EnvSizes>)comboBoxSize6.ItemsSource;

                    if (lst_eandeOrder_sz != null && lst_eandeOrder_sz.Count > 0)
                    {
                        ord.Size = lst_eandeOrder_sz[0].Size;
                    }
                }

                ord.CustSize = textBoxCustSize6.Text;

                try
                {
                    qty = Convert.ToInt32(textBoxPrintOnly6.Text.Trim());
                }
                catch
                {
                    qty = 0;
                }

                ord.Print_only = qty;

               
                int Solo_qty6_int = 0;
                Int32.TryParse(textBoxSolo6.Text, out Solo_qty6_int);
                ord.Solo = Solo_qty6_int;

                int addr_mail_qty6_int = 0;
                Int32.TryParse(textBoxAddressedMail6.Text, out addr_mail_qty6_int);
                ord.AddressedMail = addr_mail_qty6_int;

                int MediaDistribution_qty6_int = 0;
                Int32.TryParse(textBoxMediaDistribution6.Text, out MediaDistribution_qty6_int);
                ord.MediaDistribution = MediaDistribution_qty6_int;

                int MOBO_qty6_int = 0;
                Int32.TryParse(textBoxMOBO6.Text, out MOBO_qty6_int);
                ord.MOBO = MOBO_qty6_int;

                int Fulfillment_qty6_int = 0;
                Int32.TryParse(textBoxFulfillment6.Text, out Fulfillment_qty6_int);
                ord.Fulfillment = Fulfillment_qty6_int;

                try
                {
                    ord.RunSize = Convert.ToInt32(textBoxRunSize.Text.Trim());
                }
                catch
                {
                    ord.RunSize = m_max_def;
                }
               
                ord.TotalQty = total_qty;
                ord.EnteredBy = m_user;
                ord.Header_id = m_header;

                if (dg6.Visibility == Visibility.Visible)
                {
                    ord.IsZones = true;

                    List<EnvelopsOrderArea> lst_areas6 = (List<EnvelopsOrderArea>)dg6.ItemsSource;
                    int Circ;
                    int TAPTCirculation;
                    GetCirculations(lst_areas6, out Circ, out TAPTCirculation);
                    ord.TAPTCirculation = TAPTCirculation;
                    ord.TCirculation = Circ;
                }
                else
                {
                    ord.IsZones = false;
                    ord.TAPTCirculation = 0;
                    ord.TCirculation = 0;
                }

                if (comboBoxModReasons.SelectedItem == null)
                {
                    MessageBox.Show("Please select modification reason");
                    return;
                }

                OrderModificationReason orderModificationReason = (OrderModificationReason)comboBoxModReasons.SelectedItem;

                ord.ModificationReason = orderModificationReason.Name;

                lst_orders.Add(ord);
                lst_invs.Add(checkBoxInv6.IsChecked.Value);
                lst_on_safety.Add(false);
                lst_banners.Add(comBoxBanner6.SelectedIndex);
                lst_banners_app.Add(comBoxBanner6.SelectedIndex);
                lst_dp.Add(DPDatePO6);
                int qtyBilled = 0;

                try
                {
                    qtyBilled = Convert.ToInt32(textBoxInv6.Text.Trim());
                }
                catch
                {
                    qtyBilled = 0;
                }

                lst_qty.Add(qtyBilled);
                lst_design.Add(((DesignOptionDTO)cbDesign6.SelectedItem).ID);
                lst_camp_areas.Add(((SoloCampaignDTO)cbCampArea6.SelectedItem).ID);

                // After this call every visible block has been written. The rest of the handler
                // deals with order-level data and follow-up updates.
                sqlu.UpdateMailings(6, m_order_num, Convert.ToInt32(textBlock6.Tag.ToString()), ord, gr, checkBoxInv6.IsChecked.Value, qtyBilled, false, comBoxBanner6.SelectedIndex, DPDatePO6.SelectedDate,
                    ((DesignOptionDTO)cbDesign6.SelectedItem).ID, ((SoloCampaignDTO)cbCampArea6.SelectedItem).ID);
            }

            // ord2 holds the order-level financial fields. It is saved together with the per-block
            // lst_orders list.
            EnvelopsOrder ord2 = new EnvelopsOrder();
            
            try
            {
                ord2.Contract_number = textboxContract.Text.Trim();
            }
            catch
            {
                ord2.Contract_number = null;
            }

            // A payment type must be selected, since its PaymentTypeId is read without a null
            // check. Promotion and method are optional and are stored as null when nothing is
            // selected.
            PaymentTypeDto paymentType = (PaymentTypeDto)comboBoxPaymentType.SelectedItem;
            PaymentPromotionDto paymentPromo = (PaymentPromotionDto)comboBoxPaymentPromotion.SelectedItem;
            PaymentMethodsDTO paymentMet = (PaymentMethodsDTO)comboBoxPaymentMethod.SelectedItem;

            ord2.Payment_type_id = paymentType.PaymentTypeId;

            if (paymentPromo == null)
            {
                ord2.Payment_promotion_id = null;
            }
            else
            {
                ord2.Payment_promotion_id = paymentPromo.PaymentPromotionId;
            }

            if (paymentMet == null)
            {
                ord2.PaymentMethodID = null;
            }
            else
            {
                ord2.PaymentMethodID = paymentMet.PaymentMethodID;
            }

            string status = "";

            // Status index 0 maps to an empty string and index 1 to "C". Any other index,
            // including -1 when nothing is selected, maps to "P".
            if (comboBoxStatus.SelectedIndex == 0)
            {
                status = "";
            }
            else if (comboBoxStatus.SelectedIndex == 1)
            {
                status = "C";
            }
            else
            {
                status = "P";
            }

            ord2.Status = status;

            // Each rate, tax, shipping and GIS field falls back to 0 when its text is not a
            // decimal. For example, a blank solo rate is stored as 0.
            try
            {
                ord2.Rate = Convert.ToDecimal(textBoxRate.Text.Trim());
            }
            catch
            {
                ord2.Rate = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Rate_PO = Convert.ToDecimal(textBoxPORate.Text.Trim());
            }
            catch
            {
                ord2.Rate_PO = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Rate_Solo = Convert.ToDecimal(textBoxSoloRate.Text.Trim());
            }
            catch
            {
                ord2.Rate_Solo = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Rate_Addr_Mail = Convert.ToDecimal(textBoxAddressedMailRate.Text.Trim());
            }
            catch
            {
                ord2.Rate_Addr_Mail = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Rate_Media_Dist = Convert.ToDecimal(textBoxMediaDistributionRate.Text.Trim());
            }
            catch
            {
                ord2.Rate_Media_Dist = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Rate_MOBO = Convert.ToDecimal(textBoxMOBORate.Text.Trim());
            }
            catch
            {
                ord2.Rate_MOBO = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Rate_Fulfillment = Convert.ToDecimal(textBoxFulfillmentRate.Text.Trim());
            }
            catch
            {
                ord2.Rate_Fulfillment = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Hst = Convert.ToDecimal(textBoxHST.Text.Trim());
            }
            catch
            {
                ord2.Hst = Convert.ToDecimal(0);
            }

            try
            {
                ord2.Shipping = Convert.ToDecimal(textBoxShipping.Text.Trim());
            }
            catch
            {
                ord2.Shipping = Convert.ToDecimal(0);
            }

            try
            {
                ord2.GIS = Convert.ToDecimal(textBoxGIS.Text.Trim());
            }
            catch
            {
                ord2.GIS = Convert.ToDecimal(0);
            }

            // Subtotal and total come from display text blocks, with no fallback. Text that is not
            // a decimal throws here.
            ord2.SubTotal = Convert.ToDecimal(textBlockSub.Text);
            ord2.Total = Convert.ToDecimal(textBlockTotal.Text);

            try
            {
                // Bill amount and cheque number fall back to null, not 0, when their text does not
                // convert.
                ord2.Bill_amount = Convert.ToDecimal(textBoxBillAmount.Text.Trim());
            }
            catch
            {
                ord2.Bill_amount = null;
            }

            ord2.Bill_date = DatePicBill.SelectedDate;
            ord2.Contract_Date = DatePicContract.SelectedDate;

            try
            {
                ord2.Cheque_number = Convert.ToInt32(textBoxChequeNumber.Text.Trim());
            }
            catch
            {
                ord2.Cheque_number = null;
            }

            ord2.Terms = textBoxTerms.Text;
            ord2.ChangeOrder = textBoxChangeOrder.Text.Trim();

            // Blank tracking text is stored as null. Any other text must be an integer, or
            // Convert.ToInt32 throws.
            if (textBoxTracking.Text.Trim() == string.Empty)
            {
                ord2.Tracking = null;
            }
            else
            {
                ord2.Tracking = Convert.ToInt32(textBoxTracking.Text.Trim());
            }
    
            // Blank commission text is stored as 0. Any other text must parse as a decimal.
            if (textBoxCommission.Text.Trim() == string.Empty)
            {
                ord2.Commission = 0;
            }
            else
            {
                ord2.Commission = Convert.ToDecimal(textBoxCommission.Text.Trim());
            }

            ord2.Notes = textBoxNotes.Text.Trim();

            List<IndividualMailingFinDTO> lst_ind = (List<IndividualMailingFinDTO>)dgIndiv.ItemsSource;

            // Each order's commission comes from the grid row at the same index. This relies on
            // grid rows lining up one-to-one, in order, with the visible blocks. A row whose
            // CommissionRate is null makes .Value throw InvalidOperationException.
            for (int i = 0; i < lst_orders.Count; i++)
            {
                lst_orders[i].Commission = lst_ind[i].CommissionRate.Value;
            }
           
            // The order-level record is saved first, then the per-mailing financial rows from the
            // grid.
            sqlu.UpdateFinOrderData(m_order_num, ord2, lst_orders);
            sqlu.UpdateIndivFin(m_order_num, ord2, lst_orders, (List<IndividualMailingFinDTO>)dgIndiv.ItemsSource);

            // Zones are written only for blocks that are visible and zone-based, keyed by the
            // block's mailing id from its Tag.
            if (textBlock1.Visibility == Visibility.Visible && dg1.Visibility == Visibility.Visible)
            {
                UpdateZones(dg1, Convert.ToInt32(textBlock1.Tag.ToString()));
            }

            if (textBlock2.Visibility == Visibility.Visible && dg2.Visibility == Visibility.Visible)
            {
                UpdateZones(dg2, Convert.ToInt32(textBlock2.Tag.ToString()));
            }

            if (textBlock3.Visibility == Visibility.Visible && dg3.Visibility == Visibility.Visible)
            {
                UpdateZones(dg3, Convert.ToInt32(textBlock3.Tag.ToString()));
            }

            if (textBlock4.Visibility == Visibility.Visible && dg4.Visibility == Visibility.Visible)
            {
                UpdateZones(dg4, Convert.ToInt32(textBlock4.Tag.ToString()));
            }

            if (textBlock5.Visibility == Visibility.Visible && dg5.Visibility == Visibility.Visible)
            {
                UpdateZones(dg5, Convert.ToInt32(textBlock5.Tag.ToString()));
            }

            if (textBlock6.Visibility == Visibility.Visible && dg6.Visibility == Visibility.Visible)
            {
                UpdateZones(dg6, Convert.ToInt32(textBlock6.Tag.ToString()));
            }

            // Each removal list holds area ids taken off the matching block. Each id is deleted
            // under that block's mailing id, so blocks 1 to 6 map to lists l1 to l6.
            if (m_remove_areas_l1.Count > 0)
            {
                foreach (int k in m_remove_areas_l1)
                {
                    sqlu.DeleteAreas(m_order_num, Convert.ToInt32(textBlock1.Tag.ToString()), k);
                }
            }

            if (m_remove_areas_l2.Count > 0)
            {
                foreach (int k in m_remove_areas_l2)
                {
                    sqlu.DeleteAreas(m_order_num, Convert.ToInt32(textBlock2.Tag.ToString()), k);
                }
            }

            if (m_remove_areas_l3.Count > 0)
            {
                foreach (int k in m_remove_areas_l3)
                {
                    sqlu.DeleteAreas(m_order_num, Convert.ToInt32(textBlock3.Tag.ToString()), k);
                }
            }

            if (m_remove_areas_l4.Count > 0)
            {
                foreach (int k in m_remove_areas_l4)
                {
                    sqlu.DeleteAreas(m_order_num, Convert.ToInt32(textBlock4.Tag.ToString()), k);
                }
            }

            if (m_remove_areas_l5.Count > 0)
            {
                foreach (int k in m_remove_areas_l5)
                {
                    sqlu.DeleteAreas(m_order_num, Convert.ToInt32(textBlock5.Tag.ToString()), k);
                }
            }

            // Close does not leave this handler, so the sixth removal loop and every later step
            // still run after the window has started closing.
            Close();

            if (m_remove_areas_l6.Count > 0)
            {
                foreach (int k in m_remove_areas_l6)
                {
                    sqlu.DeleteAreas(m_order_num, Convert.ToInt32(textBlock6.Tag.ToString()), k);
                }
            }

            // This is the deferred cleaning path used when m_ind2 is -1. It runs only if at least
            // one mailing was removed.
            if (m_mailing_list_removed.Count > 0 && m_ind2 == -1)
            {
                sqlu.CleanMailings(m_order_num, m_mailing_list_removed, m_docket_list_removed);
            }

            int? bookingtypeid = null;

            // If no booking type is selected, the id defaults to 1.
            if ((BookingTypeDTO)cbBookingType.SelectedItem == null)
            {
                bookingtypeid = 1;
            }
            else
            {
                bookingtypeid = ((BookingTypeDTO)cbBookingType.SelectedItem).ID;
            }
            // The parallel lists built in the block loop are passed together here. Because each
            // has one entry per visible block, they must stay the same length and order.
            sqlu.UpdateDocketsAfterOrderModifieswithDueDateMoreBanner(m_order_num, lst_orders, lst_invs, lst_qty, lst_on_safety, lst_banners, lst_banners_app, lst_dp,
                lst_design,lst_camp_areas,bookingtypeid);

            // Only grid rows whose mailing_status is "C" are passed to the automatic docket status
            // update.
            List<IndividualMailingFinDTO> lclinv = ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_status == "C").ToList();

            sqlu.AutoUpdateDocketsStatus(m_order_num, lclinv);

            // The order type is saved only when the current type id is non-zero and differs from
            // the new one. For example, current 3 and new 5 saves, current 5 and new 5 does not,
            // and current 0 never saves.
            if (currentOrderTypeid == 0)
            {
                blnSaveOrderTypeid = false;
            }
            else
            {
                if (newOrderTypeId != currentOrderTypeid)
                {
                    blnSaveOrderTypeid = true;
                }
                else
                {
                    blnSaveOrderTypeid = false;
                }
            }

            if (blnSaveOrderTypeid == true)
            {
                sqlu.SaveOrderTypeIdwithOrderNum(newOrderTypeId, currentOrder_Num);
            }

            // This call and SaveOrderTypeIdwithOrderNum are keyed by currentOrder_Num, while the
            // other calls use m_order_num.
            sqlu.UpdateSoloreqdatesTableAftereEditContract(currentOrder_Num);

            // Invoice reconciliation runs only when m_make_synch_status is set and at least one
            // grid row has status "C".
            if (m_make_synch_status)
            {
               List<IndividualMailingFinDTO> lst2 = ((List<IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_status == "C").ToList();

                if (lst2.Count > 0)
                {
                    // ent1 lists the CRM-side entries for the completed mailings. Each entry gives
                    // an order id and a company, and the company picks which connection string to
                    // use.
                    List<SynchronizeInvStatusCRM> ent1 =  sqlu.GetSelectionSynchronizeInvInsCRM(m_order_num,lst2);

                    QBHelper hel = new QBHelper();
                    string con_qb_drm = m_qb_conn_str_drm;
                    hel.CRMConnStr = m_con_str;
                    List<SynchronizeInvStatusQB> invs = new List<SynchronizeInvStatusQB>();

                    for (int i = 0; i < ent1.Count; i++)
                    {
                        string order_num = ent1[i].OrderID;
                        string comp = ent1[i].Company;

                        // The company string "VELNOZO" selects m_qb_conn_str_velnozo. Any other
                        // company uses m_qb_conn_str_drm. QBConnStr is set again before each
                        // lookup because consecutive entries may belong to different companies.
                        if (comp == "VELNOZO")
                        {
                            hel.QBConnStr = m_qb_conn_str_velnozo;
                        }
                        else
                        {
                            hel.QBConnStr = con_qb_drm;
                        }

                        // Several entries can lead to the same invoice. The TxnID test below keeps
                        // one copy of each, so an invoice found for three lines is processed once.
                        SynchronizeInvStatusQB ent = hel.GetInvoiceByLine(order_num, comp, "I");

                        if (ent != null)
                        {
                            if (invs.Count == 0)
                            {
                                invs.Add(ent);
                            }
                            else
                            {
                                if (invs.Where(p => p.TxnID == ent.TxnID).FirstOrDefault() == null)
                                {
                                    invs.Add(ent);
                                }
                            }
                        }
                    }

                    // For each distinct invoice, lines whose Deleted field is "C" are counted
                    // against all its lines. The invoice's own Status then decides whether to
                    // delete the invoice or only drop the flagged lines.
                    for (int j = 0; j < invs.Count; j++)
                    {
                        string rl = invs[j].TxnID;

                        string status_inv = invs[j].Status;

                        if (invs[j].Company == "VELNOZO")
                        {
                            hel.QBConnStr = m_qb_conn_str_velnozo;
                        }
                        else
                        {
                            hel.QBConnStr = con_qb_drm;
                        }

                        // The connection string is reset from the invoice's company before its
                        // lines are read.
                        List<SynchronizeInvStatusLinesQB> lst_current_lines = hel.GetLinesbyInvoiceForEnv(invs[j].TxnID, ent1, "I");

                        int count = lst_current_lines.Where(p => p.Deleted == "C").Count();

                        int count2 = lst_current_lines.Count;

                        // For an invoice with blank status, if every line is flagged the invoice
                        // is marked "DELETE". Otherwise it is marked "UPDATE" and the flagged
                        // lines are removed, but only when at least one is flagged. An invoice
                        // with no lines has 0 equal to 0 and takes the delete path.
                        if (status_inv.Trim() == string.Empty)
                        {
                            if (count == count2)
                            {
                                hel.UpdateInvoiceStatus("DELETE", rl);
                                    
                            }
                            else
                            {
                                List<SynchronizeInvStatusLinesQB> lst_inv_lines_2 = lst_current_lines.Where(p => p.Deleted == "C").ToList();

                                if (lst_inv_lines_2.Count > 0)
                                {
                                    string stitem = "";

                                    hel.UpdateInvoiceStatus("UPDATE", rl);

                                    for(int s=0;s<lst_inv_lines_2.Count;s++)
                                    {
                                        if (s == 0)
                                        {
                                            // Builds a comma-separated list of quoted CRM line ids
                                            // for DeleteLinesForEnv. For example, ids 10 and 11
                                            // give '10','11'. stitem is still empty when s is 0,
                                            // so the first id is simply quoted.
                                            stitem = "'" + stitem + lst_inv_lines_2[s].CRMLineID + "'";
                                        }
                                        else
                                        {
                                            stitem = stitem + "'" + lst_inv_lines_2[s].CRMLineID + "'";
                                        }

                                        if (s < lst_inv_lines_2.Count - 1)
                                        {
                                            stitem = stitem + ",";
                                        }
                                    }

                                    hel.DeleteLinesForEnv(stitem, "I");
                                }
                            }
                        }
                        else if (status_inv.Trim() == "ADD")
                        {
                            List<SynchronizeInvStatusLinesQB> lst_inv_lines_2 = lst_current_lines.Where(p => p.Deleted == "C").ToList();

                            string stitem = "";

                            for (int s = 0; s < lst_inv_lines_2.Count; s++)
                            {
                                if (s == 0)
                                {
                                    stitem = "'" + stitem + lst_inv_lines_2[s].CRMLineID + "'";
                                }
                                else
                                {
                                    stitem = stitem + "'" + lst_inv_lines_2[s].CRMLineID + "'";
                                }

                                if (s < lst_inv_lines_2.Count - 1)
                                {
                                    stitem = stitem + ",";
                                }
                            }

                            if (count == count2)
                            {
                                hel.DeleteInvoice(rl);
                                hel.DeleteLinesForEnv(stitem, "I");
                            }
                            else
                            {
                                hel.DeleteLinesForEnv(stitem, "I");
                            }
                        }
                        else if (status_inv.Trim() == "UPDATE")
                        {
                            if (count == count2)
                            {
                                hel.UpdateInvoiceStatus("DELETE", rl);
                            }
                            else
                            {
                                hel.UpdateInvoiceStatus("UPDATE", rl);

                                List<SynchronizeInvStatusLinesQB> lst_inv_lines_2 = lst_current_lines.Where(p => p.Deleted == "C").ToList();

                                string stitem = "";

                                for (int s = 0; s < lst_inv_lines_2.Count; s++)
                                {
                                    if (s == 0)
                                    {
                                        stitem = "'" + stitem + lst_inv_lines_2[s].CRMLineID + "'";
                                    }
                                    else
                                    {
                                        stitem = stitem + "'" + lst_inv_lines_2[s].CRMLineID + "'";
                                    }

                                    if (s < lst_inv_lines_2.Count - 1)
                                    {
                                        stitem = stitem + ",";
                                    }
                                }

                                hel.DeleteLinesForEnv(stitem, "I");
                            }
                        }
                    }
                }
            }

            // Close is called a second time after the reconciliation work.
            Close();

        }
    }
}
