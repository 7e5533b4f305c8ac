using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The members of EditEnvOrdersDlgNew that its pieces call and none of them holds: loading the order's mailings into
    /// the six lanes, the quantities of a lane, the order totals, and the handlers its XAML wires.
    /// </summary>
    public partial class EditEnvOrdersDlgNew
    {
        /// <summary>
        /// Each mailing of the order takes a free lane (GetAvailable) with its docket, areas and quantities; the mailing's
        /// money goes to the financial grid; the order's payment / status fields are filled from the first mailing.
        /// </summary>
        private void LoadMailings(int order_num, string status)
        {
            SQLUtils sql_utils = new SQLUtils(m_con_str);
            List<EnvelopsOrder> orders = sql_utils.GetMailingdByOrderNUm(order_num);
            // Each load starts from empty lists, so the mailings of an earlier load do not carry
            // over.
            m_mailings_list = new List<int>();
            m_indiv_list = new List<IndividualMailingFinDTO>();
            // The grid is bound to this same list before the loop, because CalculateMailingQTY
            // finds the rows through dgIndiv.ItemsSource and returns without it.
            dgIndiv.ItemsSource = m_indiv_list;
            m_just_loaded = true; // the loaded quantities and money stay as saved until Execute ends the load

            // There are only six lanes, so mailings past the sixth get no lane and no financial
            // row.
            foreach (EnvelopsOrder eo in orders.Take(6))
            {
                int docket_num = GetDockNum(order_num, eo.Mailing_id);
                // Several mailings can share a docket; the IndexOf check keeps each docket once in
                // m_existed_po_dockets.
                if (sql_utils.GetExistingPrintOrder(order_num, docket_num.ToString()).Count > 0 && m_existed_po_dockets.IndexOf(docket_num.ToString()) == -1)
                {
                    m_existed_po_dockets.Add(docket_num.ToString());
                }

                // GetAvailable reads the docket's stock, design (and size) from the lane's combos tagged with it: the free lane
                // gets them first
                string lane = Lane(-1);
                // Lane(-1) is the first lane whose header tag is "-1"; with no free lane it falls
                // back to lane 1.
                ComboBox cb_stock = (ComboBox)FindName("cbStock" + lane), cb_design = (ComboBox)FindName("cbDesign" + lane);
                ComboBox cb_size = (ComboBox)FindName("comboBoxSize" + lane);
                cb_stock.Tag = docket_num.ToString();
                cb_design.Tag = docket_num.ToString();
                LoadStocks(cb_stock, eo.Stock_id);
                DocksDTO dock = GetDock(order_num, eo.Mailing_id);
                LoadArtworkPackage(cb_design, dock.DesignOpt_id > 0 ? dock.DesignOpt_id : 5); // 5 for none, as the docket queries' IsNull(designOpt_id, 5)
                LoadSize(cb_size, eo.Size, eo.Stock_id.ToString(), false);

                // GetAvailable loads the stock and design combos again, which clears their selection on the way: their
                // handlers (which read the selection) wait until it is done, then the lane takes its stock's sizes and the
                // order's size
                cb_stock.SelectionChanged -= cbStock1_SelectionChanged;
                cbDesign1.SelectionChanged -= cbDesign1_SelectionChanged;
                GetAvailable(docket_num, new EnvelopsMailing { Id = eo.Mailing_id, Code = eo.Code });
                cb_stock.SelectionChanged += cbStock1_SelectionChanged;
                cbDesign1.SelectionChanged += cbDesign1_SelectionChanged;
                m_mailings_list.Add(eo.Mailing_id);
                cbStock1_SelectionChanged(cb_stock, null);
                LoadSize(cb_size, eo.Size, eo.Stock_id.ToString(), false);
                // the docket's banner, PO date, drop area and inventory (GetAvailable takes them from another lane of the docket
                // or defaults), which Ok writes back (UpdateMailings, UpdateDocketsAfterOrderModifieswithDueDateMoreBanner); the
                // inventory box is checked once all lanes are in (GetAvailable would clear a checked docket's run-outs)
                ((ComboBox)FindName("comBoxBanner" + lane)).SelectedIndex = dock.BannerEnum;
                ((DatePicker)FindName("DPDatePO" + lane)).SelectedDate = dock.SoloReqDate;
                // A campaign area id of 0 or less falls back to 1.
                LoadSoloCampArea((ComboBox)FindName("cbCampArea" + lane), dock.SoloCampArea_id > 0 ? dock.SoloCampArea_id : 1);
                ((TextBox)FindName("textBoxInv" + lane)).Text = dock.Inventory.ToString();

                List<EnvelopsOrderArea> areas = GetOrderAreas(order_num, eo.Mailing_id);
                ((DataGrid)FindName("dg" + lane)).ItemsSource = areas.Count > 0 ? areas : null; // null, as a lane holds before its first areas (AddZonesOperation)
                ((DataGrid)FindName("dg" + lane)).Visibility = areas.Count > 0 ? Visibility.Visible : Visibility.Hidden;
                ((DataGrid)FindName("dg" + lane)).Tag = docket_num.ToString();
                ((TextBox)FindName("textBoxPrintOnly" + lane)).Text = (eo.Print_only ?? 0).ToString();
                ((TextBox)FindName("textBoxSolo" + lane)).Text = (eo.Solo ?? 0).ToString();
                ((TextBox)FindName("textBoxAddressedMail" + lane)).Text = (eo.AddressedMail ?? 0).ToString();
                ((TextBox)FindName("textBoxMediaDistribution" + lane)).Text = (eo.MediaDistribution ?? 0).ToString();
                ((TextBox)FindName("textBoxMOBO" + lane)).Text = (eo.MOBO ?? 0).ToString();
                ((TextBox)FindName("textBoxFulfillment" + lane)).Text = (eo.Fulfillment ?? 0).ToString();
                ((TextBox)FindName("textBoxCustSize" + lane)).Text = eo.CustSize;
                ((TextBox)FindName("textBoxWeight" + lane)).Text = dock.Weight.ToString(); // the docket's (the order rows hold no weight)

                // The row must be in the list before CalculateMailingQTY looks it up by the lane
                // header's mailing id, or the lane is skipped. Null rates become 0, so a product
                // without a rate adds nothing to the subtotal.
                m_indiv_list.Add(new IndividualMailingFinDTO
                {
                    mailing_id = eo.Mailing_id,
                    mailing_name = eo.Code,
                    mailing_status = eo.Status,
                    Reason = eo.Reason,
                    ratez = eo.Rate ?? 0,
                    rate_po = eo.Rate_PO ?? 0,
                    rate_solo = eo.Rate_Solo ?? 0,
                    rate_addr_mail = eo.Rate_Addr_Mail ?? 0,
                    rate_media_dist = eo.Rate_Media_Dist ?? 0,
                    rate_mobo = eo.Rate_MOBO ?? 0,
                    rate_fulfillment = eo.Rate_Fulfillment ?? 0,
                    hst = eo.Hst ?? 0,
                    shipping = eo.Shipping ?? 0,
                    GIS = eo.GIS ?? 0,
                    FranchiseRate = eo.FranchiseRate,
                    ptype = eo.Payment_type_id,
                    ptype_str = eo.payment_type,
                    pptype = eo.Payment_promotion_id,
                    pptype_str = eo.paymentpromotion_type,
                    pmethod = eo.PaymentMethodID,
                    pmethod_str = eo.PaymentMethod,
                    maling_subtotal = eo.SubTotal ?? 0,
                    mailing_total = eo.Total ?? 0,
                    CommissionRate = eo.Commission
                });
                // This recomputes the row's quantities and subtotals from the boxes just filled.
                CalculateMailingQTY((TextBox)FindName("textBoxCustSize" + lane), (TextBox)FindName("textBoxPrintOnly" + lane), (TextBox)FindName("textBoxSolo" + lane),
                    (TextBox)FindName("textBoxAddressedMail" + lane), (TextBox)FindName("textBoxMediaDistribution" + lane), (TextBox)FindName("textBoxMOBO" + lane),
                    (TextBox)FindName("textBoxFulfillment" + lane), (TextBox)FindName("textBoxInv" + lane), (DataGrid)FindName("dg" + lane));
            }

            // This is a second pass, run after every lane holds its docket; Lane(mailing id) finds
            // the lane the first pass gave the mailing.
            foreach (EnvelopsOrder eo in orders.Take(6))
            {
                ((CheckBox)FindName("checkBoxInv" + Lane(eo.Mailing_id))).IsChecked = GetDock(order_num, eo.Mailing_id).IsInventory;
            }

            // The order-level fields come from the first mailing only; with no mailings they keep
            // their current values.
            EnvelopsOrder first = orders.FirstOrDefault();
            if (first != null)
            {
                m_weight = first.Weight;
                // A run size of 0 or less shows m_max_def instead.
                textBoxRunSize.Text = (first.RunSize > 0 ? first.RunSize : m_max_def).ToString();
                LoadPayments(first.Payment_type_id);
                LoadPaymentPromotion(first.Payment_promotion_id ?? 0);
                LoadPaymentMethods(first.PaymentMethodID);
                LoadModificationReason(first.ModificationReason);
                LoadContractStatus(status);
                textboxContract.Text = first.Contract_number;
                DatePicContract.SelectedDate = first.Contract_Date;
                textBoxTerms.Text = first.Terms;
                textBoxNotes.Text = first.Notes;
                textBoxChangeOrder.Text = first.ChangeOrder;
                textBoxCommission.Text = first.Commission.ToString();
                // A null tracking, bill amount or cheque number shows as an empty box rather than
                // 0.
                textBoxTracking.Text = first.Tracking.HasValue ? first.Tracking.Value.ToString() : string.Empty;
                textBoxBillAmount.Text = first.Bill_amount.HasValue ? first.Bill_amount.Value.ToString() : string.Empty;
                DatePicBill.SelectedDate = first.Bill_date;
                textBoxChequeNumber.Text = first.Cheque_number.HasValue ? first.Cheque_number.Value.ToString() : string.Empty;
                // the order rows hold no booking type: the dockets' (Ok writes it to all of them)
                cbBookingType.SelectedItem = m_bookingType.FirstOrDefault(p => p.ID == GetDock(order_num, first.Mailing_id).bookingType_id);
            }

            // FillRates runs last, so after the load the rate boxes and the sub and total blocks
            // show what it derives from the saved rows.
            RecalculateFinancial();
            FillRates();
        }

        /// <summary>
        /// The order's rate, HST, shipping and GIS boxes and its totals from the mailings' rows, as RateItem_Click fills them.
        /// </summary>
        private void FillRates()
        {
            // Returning on an empty list keeps n above 0 for the divisions below.
            if (m_indiv_list.Count == 0)
            {
                return;
            }
            m_make_calc = false;
            // Rates and HST are averaged over the mailings, while subtotals, shipping and GIS are
            // summed. For example, rates of 0.10 and 0.20 show as 0.15.
            int n = m_indiv_list.Count;
            decimal sub_t = m_indiv_list.Sum(p => p.maling_subtotal);
            decimal hst_t = m_indiv_list.Sum(p => p.hst) / n;
            textBoxShipping.Text = m_indiv_list.Sum(p => p.shipping).ToString();
            textBoxGIS.Text = m_indiv_list.Sum(p => p.GIS).ToString();
            textBoxHST.Text = hst_t.ToString();
            textBoxRate.Text = (m_indiv_list.Sum(p => p.ratez) / n).ToString();
            textBoxPORate.Text = (m_indiv_list.Sum(p => p.rate_po) / n).ToString();
            textBoxSoloRate.Text = (m_indiv_list.Sum(p => p.rate_solo) / n).ToString();
            textBoxAddressedMailRate.Text = (m_indiv_list.Sum(p => p.rate_addr_mail) / n).ToString();
            textBoxMediaDistributionRate.Text = (m_indiv_list.Sum(p => p.rate_media_dist) / n).ToString();
            textBoxMOBORate.Text = (m_indiv_list.Sum(p => p.rate_mobo) / n).ToString();
            textBoxFulfillmentRate.Text = (m_indiv_list.Sum(p => p.rate_fulfillment) / n).ToString();
            textBlockSub.Text = sub_t.ToString("N2");
            // HST is a percent applied to the summed subtotal, which already holds shipping and
            // GIS. Subtotals of 100 and 200 at 13 give 300 and 339.00.
            textBlockTotal.Text = (sub_t + sub_t * hst_t / 100).ToString("N2");
            m_make_calc = true;
        }

        /// <summary>
        /// The lane (1..6) that shows a mailing: its header text block holds the mailing id (-1: the first free lane).
        /// </summary>
        private string Lane(int mailing_id)
        {
            // Lanes are tried in order 1..6 and the first matching tag wins, so -1 gives the
            // lowest free lane.
            for (int i = 1; i <= 6; i++)
            {
                if (Convert.ToString(((TextBlock)FindName("textBlock" + i)).Tag) == mailing_id.ToString())
                {
                    return i.ToString();
                }
            }
            // When no header matches, lane 1 is returned.
            return "1";
        }

        /// <summary>
        /// The areas' quantity of a lane.
        /// </summary>
        private int GetTotalQty(DataGrid dg)
        {
            // A lane without areas has a null ItemsSource and counts 0; an area with a null
            // quantity also counts 0.
            var areas = dg.ItemsSource as List<EnvelopsOrderArea>;
            return areas == null ? 0 : areas.Sum(p => p.Quantity ?? 0);
        }

        /// <summary>
        /// The dockets whose inventory box is checked.
        /// </summary>
        private List<string> GetListTagsForInv()
        {
            // Hidden, unchecked or untagged boxes and free lanes (tag "-1") are left out. Distinct
            // lists a docket once even when several of its lanes are checked.
            return new[] { checkBoxInv1, checkBoxInv2, checkBoxInv3, checkBoxInv4, checkBoxInv5, checkBoxInv6 }
                .Where(p => p.Visibility == Visibility.Visible && p.IsChecked == true && p.Tag != null && p.Tag.ToString() != "-1")
                .Select(p => p.Tag.ToString())
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// A docket already in a print order: its mailing can no longer be removed, nor its size or stock changed.
        /// </summary>
        private void MakeControlsIfDocketInPrint(Button btnRemoveMailing, ComboBox comboBoxSize, ComboBox cbStock)
        {
            btnRemoveMailing.Visibility = Visibility.Hidden;
            comboBoxSize.IsEnabled = false;
            cbStock.IsEnabled = false;
        }

        private static int Qty(TextBox textBox)
        {
            int qty;
            // A hidden box, or text that is not a whole number, counts 0: empty, "12.5", "1,000"
            // or a value past int.MaxValue all give 0.
            return textBox.Visibility == Visibility.Visible && int.TryParse(textBox.Text.Trim(), out qty) ? qty : 0;
        }

        /// <summary>
        /// The quantities of one lane into its mailing's row of the financial grid, with the subtotals at the row's rates.
        /// </summary>
        private void CalculateMailingQTY(TextBox custSize, TextBox printOnly, TextBox solo, TextBox addressedMail, TextBox mediaDistribution,
            TextBox mobo, TextBox fulfillment, TextBox inv, DataGrid dg)
        {
            var list = dgIndiv.ItemsSource as List<IndividualMailingFinDTO>;
            // a removed lane hides its custom-size box (UnVisibleControls); GetAvailable shows it again
            if (list == null || custSize.Visibility != Visibility.Visible)
            {
                return;
            }
            // The grid is named "dg" plus the lane digit, so dg3 leads to the header textBlock3.
            TextBlock header = (TextBlock)FindName("textBlock" + dg.Name.Substring(2));
            // Rows are matched by the header's tag, which holds the lane's mailing id.
            IndividualMailingFinDTO row = list.FirstOrDefault(p => p.mailing_id.ToString() == Convert.ToString(header.Tag));
            if (row == null)
            {
                return;
            }

            row.zqty = dg.Visibility == Visibility.Visible ? GetTotalQty(dg) : 0; // as Ok: areas only while the grid shows
            row.po_qty = Qty(printOnly);
            row.solo_qty = Qty(solo);
            row.addr_mail_qty = Qty(addressedMail);
            row.media_dist_qty = Qty(mediaDistribution);
            row.mobo_qty = Qty(mobo);
            row.fulfillment_qty = Qty(fulfillment);

            // For example, 1000 area pieces at a rate of 0.05 give a zone subtotal of 50.
            row.zsubtotal = row.zqty * row.ratez;
            row.po_subtotal = row.po_qty * row.rate_po;
            row.so_subtotal = row.solo_qty * row.rate_solo;
            row.addr_mail_subtotal = row.addr_mail_qty * row.rate_addr_mail;
            row.media_dist_subtotal = row.media_dist_qty * row.rate_media_dist;
            row.mobo_subtotal = row.mobo_qty * row.rate_mobo;
            row.fulfillment_subtotal = row.fulfillment_qty * row.rate_fulfillment;
            // as EditIndivMailingRate (Rate Item) and UpdateFinOrderData take it: solo at the solo rate, the row's
            // subtotal holding its shipping and GIS (UpdateIndivFin saves it as the subtotal and taxes it for the total)
            row.maling_subtotal = row.zsubtotal + row.po_subtotal + row.so_subtotal + row.shipping + row.GIS + row.addr_mail_subtotal
                + row.media_dist_subtotal + row.mobo_subtotal + row.fulfillment_subtotal;
            // HST is a percent. A subtotal of 65 (50 plus shipping 10 and GIS 5) at 13 gives 65 ×
            // 113 / 100 = 73.45.
            row.mailing_total = row.maling_subtotal * (100 + row.hst) / 100;
            // The grid is refreshed by hand so that the changed rows show.
            dgIndiv.Items.Refresh();
        }

        /// <summary>
        /// The order's quantities (the sum of the mailings' rows) and its money (CalculateMoney).
        /// </summary>
        private void RecalculateFinancial()
        {
            var list = dgIndiv.ItemsSource as List<IndividualMailingFinDTO>;
            if (list == null)
            {
                return;
            }
            textBlockZonesQty.Text = list.Sum(p => p.zqty).ToString();
            textBlockPOQty.Text = list.Sum(p => p.po_qty).ToString();
            textBlockSoloQty.Text = list.Sum(p => p.solo_qty).ToString();
            textBlockAddr_MailQty.Text = list.Sum(p => p.addr_mail_qty).ToString();
            textBlockMedia_DistQty.Text = list.Sum(p => p.media_dist_qty).ToString();
            textBlockMOBOQty.Text = list.Sum(p => p.mobo_qty).ToString();
            textBlockFulfillmentQty.Text = list.Sum(p => p.fulfillment_qty).ToString();
            // The order quantity is the sum of all seven products over all rows.
            textBlockQTY.Text = list.Sum(p => p.zqty + p.po_qty + p.solo_qty + p.addr_mail_qty + p.media_dist_qty + p.mobo_qty + p.fulfillment_qty).ToString();
            CalculateMoney();
        }

        private void textBoxInv5_TextChanged(object sender, TextChangedEventArgs e)
        {
            SynchronizeInvText(textBoxInv5);
        }

        private void textBoxInv6_TextChanged(object sender, TextChangedEventArgs e)
        {
            SynchronizeInvText(textBoxInv6);
        }

        /// <summary>
        /// As textBoxInv1..4_TextChanged: the other lanes of the same docket show the same inventory.
        /// </summary>
        private void SynchronizeInvText(TextBox source)
        {
            // A hidden or untagged box does not push its text to the other lanes.
            if (source.Visibility == Visibility.Hidden || source.Tag == null)
            {
                return;
            }
            foreach (TextBox other in new[] { textBoxInv1, textBoxInv2, textBoxInv3, textBoxInv4, textBoxInv5, textBoxInv6 })
            {
                // Tags are compared ignoring case. The Text check ends the echo: setting another
                // box raises its TextChanged, which finds the texts already equal and writes
                // nothing back.
                if (other != source && other.Tag != null && other.Tag.ToString().ToUpper() == source.Tag.ToString().ToUpper() && other.Text != source.Text)
                {
                    other.Text = source.Text;
                }
            }
        }

        /// <summary>
        /// Subtotals by product: the dialog turns them into rates, which go to the rate boxes.
        /// </summary>
        private void btnCalc_Click(object sender, RoutedEventArgs e)
        {
            // Recalculating first makes the quantity blocks current before they are parsed below.
            RecalculateFinancial();
            CalcSubTotalEnvDlg dlg = new CalcSubTotalEnvDlg();
            dlg.Execute(Convert.ToInt32(textBlockZonesQty.Text), Convert.ToInt32(textBlockPOQty.Text), Convert.ToInt32(textBlockSoloQty.Text),
                Convert.ToInt32(textBlockAddr_MailQty.Text), Convert.ToInt32(textBlockMedia_DistQty.Text), Convert.ToInt32(textBlockMOBOQty.Text),
                Convert.ToInt32(textBlockFulfillmentQty.Text), selected_env_orderType_enum);
            // With any other result the rate boxes keep their values.
            if (dlg.Result == 1)
            {
                textBoxRate.Text = dlg.RZ.ToString();
                textBoxPORate.Text = dlg.RP.ToString();
                textBoxSoloRate.Text = dlg.RS.ToString();
                textBoxAddressedMailRate.Text = dlg.RA.ToString();
                textBoxMediaDistributionRate.Text = dlg.RM.ToString();
                textBoxMOBORate.Text = dlg.RMB.ToString();
                textBoxFulfillmentRate.Text = dlg.RFF.ToString();
                CalculateMoney();
            }
        }

        /// <summary>
        /// Status (and reason) of the selected mailings of the financial grid.
        /// </summary>
        private void StatusItem_Click(object sender, RoutedEventArgs e)
        {
            if (dgIndiv.SelectedItem == null)
            {
                MessageBox.Show("Please select mailing");
                return;
            }
            EnvMailingStatusDlg dlg = new EnvMailingStatusDlg { ConnStr = m_con_str };
            dlg.Execute();
            if (dlg.ButtonCode == 1)
            {
                // Every selected row gets the same status and reason, not only SelectedItem.
                foreach (IndividualMailingFinDTO item in dgIndiv.SelectedItems.Cast<IndividualMailingFinDTO>())
                {
                    item.mailing_status = dlg.getSelectedStatus();
                    item.Reason = dlg.getSelectedReason();
                }
                // This is overwritten on each accepted change, so the last choice holds.
                m_make_synch_status = dlg.MakeSynchr == 1;
                dgIndiv.Items.Refresh();
            }
        }

        /// <summary>
        /// Replaces the mailing of the shown lane by another one (ReplaceMailings on save).
        /// </summary>
        private void btnReplMailing_Click(object sender, RoutedEventArgs e)
        {
            // Tab index 0 is lane 1.
            string lane = (tabControlMailings.SelectedIndex + 1).ToString();
            TextBlock header = (TextBlock)FindName("textBlock" + lane);
            // A hidden header, or a tag of "-1", marks a free lane that has no mailing to replace.
            if (header.Visibility != Visibility.Visible || Convert.ToString(header.Tag) == "-1")
            {
                MessageBox.Show("Please select mailing");
                return;
            }
            if (OnRunMailings != null)
            {
                OnRunMailings(this);
            }
            m_selected_mailing_dlg.LoadDockets(GetDocketsList());
            m_selected_mailing_dlg.ShowDialog();
            EnvelopsMailing mailing = m_selected_mailing_dlg.ButtonCode == 1 ? (EnvelopsMailing)m_selected_mailing_dlg.DataGridEnvMailings.SelectedItem : null;
            // A ButtonCode other than 1 gives no mailing. A mailing already in the order is
            // ignored, so no mailing shows in two lanes.
            if (mailing == null || m_mailings_list.Contains(mailing.Id))
            {
                return;
            }
            int orig = Convert.ToInt32(header.Tag.ToString());
            m_repl_list.Add(new ReplacedMailings { Origmailing = orig, Newmailing = mailing.Id, KeyID = -1, KeyID2 = "", KeyID3 = -1 });
            // The new id takes the old one's place, so m_mailings_list keeps its lane order.
            m_mailings_list[m_mailings_list.IndexOf(orig)] = mailing.Id;
            header.Text = mailing.Code;
            header.Tag = mailing.Id.ToString();
            // The row's id follows the header's tag, because CalculateMailingQTY matches rows to
            // lanes by that id.
            IndividualMailingFinDTO row = m_indiv_list == null ? null : m_indiv_list.FirstOrDefault(p => p.mailing_id == orig);
            if (row != null)
            {
                row.mailing_id = mailing.Id;
                row.mailing_name = mailing.Code;
                dgIndiv.Items.Refresh();
            }
        }
    }

    /// <summary>
    /// Messages of the envelope order dialog.
    /// </summary>
    public static class ErrorMsg
    {
        public const string WeightError = "Please enter the weight (a number greater than 0).";
    }
}
