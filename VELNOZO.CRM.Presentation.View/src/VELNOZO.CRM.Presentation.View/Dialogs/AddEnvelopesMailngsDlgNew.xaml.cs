/*
 * Runs a three-step wizard that builds a new envelope order. Step 0 picks the year, publication,
 * mailings, stock, size and finishing; step 2 holds up to six mailing lanes with areas and
 * quantities; step 3 holds payment and rates. Execute fills the step lists and shows the dialog.
 * Moving to a later step, or Finish, runs SyncLanes and then Totals, so the lanes follow the
 * mailings selected in step 0 and step 3 prices current quantities. m_lane_mailings is the shared
 * state: slot i holds the mailing id shown in lane i+1, or 0 when the lane is free. Finish takes
 * docket and order numbers from global counters and saves everything in one SaveEnvelopesOrderNew
 * call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The add envelope order wizard of a sales header: the order (step 0), the mailings (step 2) and the payment (step 3);
    /// step 2 shows its total quantity here. Finish saves the order, its areas, dockets and docket statuses (SQLUtils.SaveEnvelopesOrderNew).
    /// </summary>
    public partial class AddEnvelopesMailngsDlgNew : Window
    {
        /// <summary>
        /// This must be set before Execute, which builds the SQLUtils from it and hands it to the
        /// steps.
        /// </summary>
        public string m_conn;
        public int Header { get; set; }
        public string EnteredBy { get; set; }

        /// <summary>
        /// Created in Execute. Every loader and Finish go through it, so none of them may run
        /// before Execute.
        /// </summary>
        private SQLUtils m_su;
        /// <summary>
        /// A slot of 0 marks a free lane. Ids stay distinct because SyncLanes only places mailings
        /// that have no slot yet.
        /// </summary>
        private readonly int[] m_lane_mailings = new int[6];

        public AddEnvelopesMailngsDlgNew()
        {
            InitializeComponent();
            // Step 2 keeps this window so its quantity and inventory code can write step 3's
            // totals and read textBoxRunSize.
            step2.SetGeneral(this);
        }

        /// <summary>
        /// The steps' connection and lists, then the wizard.
        /// </summary>
        public void Execute(List<int> years, int curr_year, List<EnvelopsPublication> publications, List<BookingTypeDTO> booking_types,
            List<DesignOptionDTO> designs, List<PaymentTypeDto> payments, List<PaymentPromotionDto> promotions, List<PaymentMethodsDTO> methods)
        {
            m_su = new SQLUtils(m_conn);
            step0.m_conn = m_conn;
            step0.su = m_su;
            step2.m_str_conn = m_conn;

            step0.cbPubl.DisplayMemberPath = "Name";
            step0.cbBookingType.DisplayMemberPath = "Name";
            step0.cbCampType.DisplayMemberPath = "Type";
            step0.cbSubscriptionMailingSchedule.DisplayMemberPath = "Name";
            step0.cbStock.DisplayMemberPath = "Description";
            // The lists and selections are set before the SelectionChanged handlers are attached,
            // so only the explicit LoadMailings call below loads the first time. Later user
            // changes reload through the handlers.
            step0.cbYears.ItemsSource = years;
            step0.cbYears.SelectedItem = curr_year;
            step0.cbPubl.ItemsSource = publications;
            step0.cbPubl.SelectedIndex = 0;
            step0.cbYears.SelectionChanged += (s, e) => LoadMailings();
            step0.cbPubl.SelectionChanged += (s, e) => LoadMailings();
            LoadMailings();
            // Each DataTable row becomes a typed item. Ids go through ToString and Convert, so a
            // non-numeric id throws.
            step0.cbOrderType.ItemsSource = m_su.GetOrderTypes().AsEnumerable()
                .Select(r => new EnvOrderType { Id = Convert.ToInt32(r["id"].ToString()), Name = r["Name"].ToString(), Notes = r["Notes"].ToString() }).ToList();
            step0.cbOrderType.SelectedIndex = 0;
            // The stock shows as "description(size)". Its Id drives which envelope sizes LoadSizes
            // offers.
            step0.cbStock.ItemsSource = m_su.GetStocks().AsEnumerable()
                .Select(r => new EnvelopsStocks { Id = Convert.ToInt32(r["id"].ToString()), Size = r["size"].ToString(), Description = r["description"] + "(" + r["size"] + ")" }).ToList();
            step0.cbStock.SelectedIndex = 0;
            step0.comboBoxSize.DisplayMemberPath = "Size";
            step0.cbStock.SelectionChanged += (s, e) => LoadSizes();
            LoadSizes();
            step0.cbFolding.DisplayMemberPath = step0.cbPerf.DisplayMemberPath = step0.cbScoring.DisplayMemberPath = "Name";
            step0.cbFolding.ItemsSource = m_su.GetFoldings();
            step0.cbFolding.SelectedIndex = 0;
            step0.cbPerf.ItemsSource = m_su.GetPerf();
            step0.cbPerf.SelectedIndex = 0;
            step0.cbScoring.ItemsSource = m_su.GetScoring();
            step0.cbScoring.SelectedIndex = 0;
            step0.LoadBookingType(booking_types);
            step0.LoadCampType();
            step0.LoadSubscriptionMailingSchedule();

            step2.LoadDesignOpt(designs);
            step2.LoadStocks();
            // the drop areas, as the order editor's LoadSoloCampArea reads them
            List<SoloCampaignDTO> camp = m_su.GetSoloCampaign().AsEnumerable()
                .Select(r => new SoloCampaignDTO { ID = Convert.ToInt32(r["id"].ToString()), Area = r["Area"].ToString() }).ToList();
            step2.LoadSoloCampaign(camp, camp, camp, camp, camp, camp);
            step3.comboBoxPaymentType.DisplayMemberPath = "Displaytext";
            step3.comboBoxPaymentPromotion.DisplayMemberPath = "Name";
            step3.comboBoxPaymentMethod.DisplayMemberPath = "PaymentMethod";
            // ClearLane hides all six lane tabs and marks their headers "-1", so every lane starts
            // free.
            for (int i = 0; i < 6; i++)
            {
                Lane<ComboBox>("cbDesign", i).DisplayMemberPath = Lane<ComboBox>("comboBoxBanner", i).DisplayMemberPath = "Name";
                Lane<ComboBox>("cbCampArea", i).DisplayMemberPath = "Area";
                ClearLane(i);
                // The for-loop variable is a single variable shared by every lambda. Copying it
                // gives each lane's handler its own index; without the copy, every handler would
                // see the final value 6.
                int lane = i;
                Lane<TextBox>("textBoxGr", lane).TextChanged += (s, e) => GroupTags(lane);
            }

            step3.PopulatePayment(payments);
            step3.PopulatePaymentPromotion(promotions);
            step3.PopulatePaymentMethods(methods);
            // The order of these items matters: Finish saves the selected index as the mailing
            // status, so Active is "0", Pending "1" and Cancel "2".
            step3.comboBoxStatus.Items.Add("Active");
            step3.comboBoxStatus.Items.Add("Pending");
            step3.comboBoxStatus.Items.Add("Cancel");
            step3.comboBoxStatus.SelectedIndex = 0;

            // This blocks until Finish calls Close or the user closes the window.
            ShowDialog();
        }

        /// <summary>
        /// The quantity of the order: the areas of every mailing shown in step 2.
        /// </summary>
        public int GetQTY()
        {
            int qty = 0;
            // Only grids that are visible and hold an area list count. An area with no quantity
            // adds 0. Example: lanes with 3000+2500 and 1200 give 6700.
            foreach (DataGrid dg in new[] { step2.dg1, step2.dg2, step2.dg3, step2.dg4, step2.dg5, step2.dg6 })
            {
                var areas = dg.ItemsSource as List<EnvelopsOrderArea>;
                if (dg.Visibility != Visibility.Visible || areas == null)
                {
                    continue;
                }
                foreach (EnvelopsOrderArea area in areas)
                {
                    qty += area.Quantity ?? 0;
                }
            }
            return qty;
        }

        // the mailings of the year and publication chosen in step 0
        private void LoadMailings()
        {
            // Either combo can lack a selection while its items are being set, and the query needs
            // both.
            if (step0.cbYears.SelectedItem == null || step0.cbPubl.SelectedItem == null)
            {
                return;
            }
            DataTable dt = m_su.GetEnvelopsMailingsByYear((int)step0.cbYears.SelectedItem, ((EnvelopsPublication)step0.cbPubl.SelectedItem).Id, "");
            step0.DataGridEnvMailings.ItemsSource = dt.AsEnumerable()
                .Select(r => new EnvelopsMailing { Id = Convert.ToInt32(r["id"].ToString()), Code = r["code"].ToString(), MailingYear = Convert.ToInt32(r["mailingyear"].ToString()) })
                .ToList();
        }

        // the envelope sizes of the stock chosen in step 0 (as EditEnvOrdersDlgNew.LoadSize)
        private void LoadSizes()
        {
            var stock = (EnvelopsStocks)step0.cbStock.SelectedItem;
            // A size applies when the stock's id is one element of its comma-separated "Stocks"
            // value. "1,3,12" matches stock 3, but "13" does not.
            step0.comboBoxSize.ItemsSource = stock == null ? null : m_su.GetEnvSizes().AsEnumerable()
                .Where(r => r["Stocks"].ToString().Split(',').Contains(stock.Id.ToString()))
                .Select(r => new EnvSizes { Id = Convert.ToInt32(r["ID"].ToString()), Size = r["Size"].ToString() }).ToList();
            step0.comboBoxSize.SelectedIndex = 0;
        }

        private void tabSteps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that bubbles up from the combos and grids inside
            // the steps. Without the Source check, any selection there would resync the lanes and
            // could open area dialogs. Returning to step 0 does not sync.
            if (e.Source != tabSteps || tabSteps.SelectedIndex == 0)
            {
                return;
            }
            SyncLanes();
            Totals();
        }

        private T Lane<T>(string name, int i)
        {
            // The index is 0-based while control names end in 1 to 6. A missing name gives null,
            // and a control of another type makes the cast throw.
            return (T)step2.FindName(name + (i + 1));
        }

        // the mailings chosen in step 0 take the lanes of step 2 (at most six), each with the areas picked for it
        private void SyncLanes()
        {
            // Only the first six selected mailings get lanes.
            List<EnvelopsMailing> chosen = step0.DataGridEnvMailings.SelectedItems.Cast<EnvelopsMailing>().Take(6).ToList();
            for (int i = 0; i < 6; i++)
            {
                // Lanes of mailings no longer selected are freed first, so their slots can take
                // the new mailings.
                if (m_lane_mailings[i] != 0 && !chosen.Any(m => m.Id == m_lane_mailings[i]))
                {
                    ClearLane(i);
                }
            }
            // A mailing whose area dialog was cancelled gets no slot, so the next sync asks for
            // its areas again.
            foreach (EnvelopsMailing m in chosen.Where(m => !m_lane_mailings.Contains(m.Id)))
            {
                List<EnvelopsOrderArea> areas = PickAreas(m);
                if (areas == null)
                {
                    continue;
                }
                // Free lanes are cleared above and at most six mailings are chosen, so a 0 slot
                // remains for each new mailing.
                int i = Array.IndexOf(m_lane_mailings, 0);
                m_lane_mailings[i] = m.Id;
                Lane<TextBlock>("textBlock", i).Text = m.Code;
                Lane<TextBlock>("textBlock", i).Tag = m.Id.ToString();
                Lane<DataGrid>("dg", i).ItemsSource = areas;
                ((TabItem)step2.tabControlMailings.Items[i]).Visibility = Visibility.Visible;
            }
            // The total shown beside the steps follows the lanes as they now stand.
            textBlockTotalQTY.Text = GetQTY().ToString();
        }

        // step 2's inventory, banner and quantity handlers act on the lanes tagged with the same docket group: the lane's controls
        // take its group (the textBoxGrN handlers, which would do it, wait for an XML the wizard does not keep)
        private void GroupTags(int i)
        {
            // The group is trimmed and upper-cased to match step 2's tag comparisons. Blank
            // becomes "1", the same default Finish uses for docket groups.
            string group = Lane<TextBox>("textBoxGr", i).Text.Trim().ToUpper();
            foreach (string name in new[] { "checkBoxInv", "textBoxInv", "cbBanner", "comboBoxBanner", "dg", "DpDatePO", "cbCampArea", "cbDesign",
                "textBoxPrintOnly", "textBoxSolo", "textBoxAddressedMail", "textBoxMediaDistribution", "textBoxMOBO", "textBoxFulfillment" })
            {
                Lane<FrameworkElement>(name, i).Tag = group == string.Empty ? "1" : group;
            }
        }

        private void ClearLane(int i)
        {
            // 0 frees the slot for SyncLanes. The "-1" tag marks the header as holding no mailing.
            m_lane_mailings[i] = 0;
            Lane<TextBlock>("textBlock", i).Text = "";
            Lane<TextBlock>("textBlock", i).Tag = "-1";
            Lane<DataGrid>("dg", i).ItemsSource = null;
            ((TabItem)step2.tabControlMailings.Items[i]).Visibility = Visibility.Collapsed;
        }

        // the areas of the mailing (SelectEnvAreasDlg, as "add areas" of the order editor); null on cancel
        private List<EnvelopsOrderArea> PickAreas(EnvelopsMailing m)
        {
            DataTable dt = m_su.GetEnvelopsAreas("", m.MailingYear.ToString(), m.Id, true);
            var dlg = new SelectEnvAreasDlg { Owner = this, Title = "Areas of " + m.Code };
            // Areas are offered for the mailing's year. A null circulation reads as 0.
            dlg.DataGridEnvAreas.ItemsSource = dt.AsEnumerable().Select(r => new EnvelopsArea
            {
                Id = Convert.ToInt32(r["id"].ToString()),
                Code = r["code"].ToString(),
                Name = r["name"].ToString(),
                Zone = r["zone"].ToString(),
                Circulation = r.IsNull("circulation") ? 0 : Convert.ToInt32(r["circulation"].ToString()),
                CirculationApt = r.IsNull("circulationapt") ? 0 : Convert.ToInt32(r["circulationapt"].ToString())
            }).ToList();
            dlg.ShowDialog();
            // ButtonCode 0 is the cancel case. The null tells SyncLanes to leave the mailing
            // without a lane.
            if (dlg.ButtonCode == 0)
            {
                return null;
            }
            // Each area picked in the dialog's selected-areas grid starts with its full
            // circulation as both its quantity and its reassign quantity.
            return dlg.dataGridSelAreas.Items.Cast<EnvelopsArea>().Select(a => new EnvelopsOrderArea
            {
                Area_id = a.Id, Area = a.Name, Code = a.Code, Zone = a.Zone, Circulation = a.Circulation, CirculationApt = a.CirculationApt,
                IsCirculation = true, Quantity = a.Circulation, ReassignQuantity = a.Circulation
            }).ToList();
        }

        private int Qty(string name, int i)
        {
            int qty;
            // Unlike step 2's Qty, this ignores visibility. Its callers only pass lanes that hold
            // a mailing.
            return int.TryParse(Lane<TextBox>(name, i).Text.Trim(), out qty) ? qty : 0;
        }

        private static decimal Money(TextBox textBox)
        {
            decimal value;
            // Parses with the current culture. An empty or non-numeric box gives 0.
            return decimal.TryParse(textBox.Text.Trim(), out value) ? value : 0;
        }

        private int AreasQty(int i)
        {
            var areas = Lane<DataGrid>("dg", i).ItemsSource as List<EnvelopsOrderArea>;
            // Unlike GetQTY, this ignores the grid's visibility and counts any occupied lane's
            // list.
            return areas == null ? 0 : areas.Sum(p => p.Quantity ?? 0);
        }

        // the order's quantities (the mailings' lanes) that step 3 prices
        private void Totals()
        {
            // Sums a per-lane quantity over occupied lanes only, so a cleared lane's leftover text
            // is ignored.
            Func<Func<int, int>, int> sum = q => Enumerable.Range(0, 6).Where(i => m_lane_mailings[i] != 0).Sum(q);
            int zones = sum(AreasQty);
            int po = sum(i => Qty("textBoxPrintOnly", i));
            int solo = sum(i => Qty("textBoxSolo", i));
            int addr = sum(i => Qty("textBoxAddressedMail", i));
            int media = sum(i => Qty("textBoxMediaDistribution", i));
            int mobo = sum(i => Qty("textBoxMOBO", i));
            int fulfillment = sum(i => Qty("textBoxFulfillment", i));
            step3.TextBlockZonesQty.Text = zones.ToString();
            step3.TextBlockPOQty.Text = po.ToString();
            step3.TextBlockSoloQty.Text = solo.ToString();
            step3.TextBlockAddr_MailQty.Text = addr.ToString();
            step3.TextBlockMedia_DistQty.Text = media.ToString();
            step3.TextBlockMOBOQty.Text = mobo.ToString();
            step3.TextBlockFulfillmentQty.Text = fulfillment.ToString();
            step3.textBlockQTY.Text = (zones + po + solo + addr + media + mobo + fulfillment).ToString();
        }

        /// <summary>
        /// The order (the next order number, as the cover orders take it), its mailings with their areas and its dockets
        /// (one a docket group of step 2, numbered from the docket counter) through SQLUtils.SaveEnvelopesOrderNew.
        /// </summary>
        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Finish can be pressed without changing step, so the lanes and step 3's quantities
            // are brought up to date first.
            SyncLanes();
            Totals();
            // An order needs at least one mailing that has a lane.
            if (!m_lane_mailings.Any(m => m != 0))
            {
                MessageBox.Show("Please select mailing(s) and their areas");
                return;
            }
            var payment = (PaymentTypeDto)step3.comboBoxPaymentType.SelectedItem;
            if (payment == null)
            {
                MessageBox.Show("Please select payment type");
                return;
            }
            var promotion = (PaymentPromotionDto)step3.comboBoxPaymentPromotion.SelectedItem;
            var method = (PaymentMethodsDTO)step3.comboBoxPaymentMethod.SelectedItem;
            var stock = (EnvelopsStocks)step0.cbStock.SelectedItem;
            var size = (EnvSizes)step0.comboBoxSize.SelectedItem;
            var booking = (BookingTypeDTO)step0.cbBookingType.SelectedItem;
            int run_size;
            if (!int.TryParse(textBoxRunSize.Text.Trim(), out run_size) || run_size <= 0)
            {
                run_size = 25000; // step 2's default run size
            }

            var mailings = new List<IndividualMailingFinDTO>();
            var areas = new Dictionary<int, List<EnvelopsOrderArea>>();
            var dockets = new List<DocksDTO>();
            var weights = new List<decimal>();
            var groups = new List<string>();
            // Docket numbers come from global value 2. When it returns -1, the last docket number
            // is read instead.
            int last_docket = m_su.GetGlobalValue(2);
            if (last_docket == -1)
            {
                last_docket = m_su.GetLastDocketNum();
            }
            for (int i = 0; i < 6; i++)
            {
                if (m_lane_mailings[i] == 0)
                {
                    continue;
                }
                // the docket group of the lane (step 2 tags every lane "1" until its group is typed)
                string group = Lane<TextBox>("textBoxGr", i).Text.Trim().ToUpper();
                // Blank means group "1", as GroupTags tags the lane.
                group = group == string.Empty ? "1" : group;
                // Groups are kept in first-seen order, so a group's position gives its docket
                // offset.
                if (!groups.Contains(group))
                {
                    groups.Add(group);
                }
                // The weight is read as a decimal, 0 when blank. The weights list stays in the
                // same lane order as mailings and dockets.
                decimal weight = Money(Lane<TextBox>("textBoxWeight", i));
                weights.Add(weight);
                // Keyed by mailing id. The grid's own list is passed, so edits made in step 2 are
                // what gets saved.
                areas[m_lane_mailings[i]] = (List<EnvelopsOrderArea>)Lane<DataGrid>("dg", i).ItemsSource;
                mailings.Add(new IndividualMailingFinDTO
                {
                    mailing_id = m_lane_mailings[i],
                    zqty = AreasQty(i), po_qty = Qty("textBoxPrintOnly", i), solo_qty = Qty("textBoxSolo", i), addr_mail_qty = Qty("textBoxAddressedMail", i),
                    media_dist_qty = Qty("textBoxMediaDistribution", i), mobo_qty = Qty("textBoxMOBO", i), fulfillment_qty = Qty("textBoxFulfillment", i)
                });
                // A combo with no selection, or an item of another type, leaves these null, and
                // the docket takes the fixed fallbacks below.
                var banner = Lane<ComboBox>("comboBoxBanner", i).SelectedItem as SoloBannerTypeDTO;
                var camp_area = Lane<ComboBox>("cbCampArea", i).SelectedItem as SoloCampaignDTO;
                var design = Lane<ComboBox>("cbDesign", i).SelectedItem as DesignOptionDTO;
                // Lanes of one group share a docket number. Example: last docket 100 with lanes in
                // groups "A", "B", "A" gives 101, 102 and 101.
                dockets.Add(new DocksDTO
                {
                    docket_num = (last_docket + groups.IndexOf(group) + 1).ToString(),
                    docket_mailing_id = m_lane_mailings[i],
                    stock_id = stock == null ? 0 : stock.Id,
                    Size = size == null ? "" : size.Size,
                    Description = Lane<TextBox>("textBoxCustSize", i).Text.Trim(),
                    Weight = weight,
                    IsInventory = Lane<CheckBox>("checkBoxInv", i).IsChecked == true,
                    Inventory = Qty("textBoxInv", i),
                    Banner = Lane<CheckBox>("cbBanner", i).IsChecked == true,
                    BannerEnum = banner == null ? 3 : banner.Id,
                    SoloReqDate = Lane<DatePicker>("DpDatePO", i).SelectedDate,
                    SoloCampArea_id = camp_area == null ? 1 : camp_area.ID,
                    DesignOpt_id = design == null ? 5 : design.ID,
                    bookingType_id = booking == null ? 1 : booking.ID,
                    folding_id = step0.cbFolding.SelectedItem == null ? 0 : ((FoldingDTO)step0.cbFolding.SelectedItem).ID,
                    perf_id = step0.cbPerf.SelectedItem == null ? 0 : ((PerfDTO)step0.cbPerf.SelectedItem).ID,
                    scoring_id = step0.cbScoring.SelectedItem == null ? 0 : ((ScoringDTO)step0.cbScoring.SelectedItem).ID,
                    PerfTimes = step0.txtPerfHV.Text.Trim(),
                    ScorefTimes = step0.txtScoringfHV.Text.Trim()
                });
            }
            // The counter advances by the number of distinct groups. In the example above, 100
            // becomes 102.
            m_su.UpdateGlobalValue(2, last_docket + groups.Count);

            // the next order number (global value 1), as AddEnvCoverOrderView.GetOrderNum takes it
            int order_num = m_su.GetGlobalValue(1);
            // Same fallback as the docket counter when the global value reads -1.
            if (order_num == -1)
            {
                order_num = m_su.GetLastOrderNum();
            }
            // The order number is incremented and written back before the order itself is saved.
            order_num++;
            m_su.UpdateGlobalValue(1, order_num);

            decimal sub, total, bill, franchise;
            int cheque, tracking;
            // Optional numbers that are blank or not numeric are saved as null rather than 0.
            var order = new EnvOrderSummaryDTO
            {
                EnteredBy = EnteredBy,
                ContractNumber = step3.textboxContract.Text.Trim(),
                TrackingNumber = int.TryParse(step3.textBoxTracking.Text.Trim(), out tracking) ? tracking : (int?)null,
                ChangeOrderNumber = step3.textBoxChangeOrder.Text.Trim(),
                BillAmount = decimal.TryParse(step3.textBoxBillAmount.Text.Trim(), out bill) ? bill : (decimal?)null,
                BillDate = step3.DatePicBill.SelectedDate,
                ChequeNumber = int.TryParse(step3.textBoxChequeNumber.Text.Trim(), out cheque) ? cheque : (int?)null,
                Commission = Money(step3.textBoxCommission),
                Terms = step3.textBoxTerms.Text.Trim(),
                Notes = step3.textBoxNotes.Text.Trim()
            };
            // One money record covers the whole order at step 3's rates. The subtotal and total
            // are parsed back from their "N2" text, which decimal.TryParse accepts with thousands
            // separators.
            var money = new IndividualMailingFinDTO
            {
                ptype = payment.PaymentTypeId,
                pptype = promotion == null ? 1 : promotion.PaymentPromotionId,
                pmethod = method == null ? (int?)null : method.PaymentMethodID,
                mailing_status = step3.comboBoxStatus.SelectedIndex.ToString(),
                ratez = Money(step3.textBoxRate), rate_po = Money(step3.textBoxPORate), rate_solo = Money(step3.textBoxSoloRate),
                rate_addr_mail = Money(step3.textBoxAddressedMailRate), rate_media_dist = Money(step3.textBoxMediaDistributionRate),
                rate_mobo = Money(step3.textBoxMOBORate), rate_fulfillment = Money(step3.textBoxFulfillmentRate),
                hst = Money(step3.textBoxHST), shipping = Money(step3.textBoxShipping), GIS = Money(step3.textBoxGIS),
                maling_subtotal = decimal.TryParse(step3.textBlockSub.Text.Trim(), out sub) ? sub : 0,
                mailing_total = decimal.TryParse(step3.textBlockTotal.Text.Trim(), out total) ? total : 0,
                FranchiseRate = decimal.TryParse(step3.textBoxFranchise.Text.Trim(), out franchise) ? franchise : (decimal?)null
            };
            var order_type = (EnvOrderType)step0.cbOrderType.SelectedItem;
            var schedule = (SubscriptionMailingScheduleDTO)step0.cbSubscriptionMailingSchedule.SelectedItem;
            var camp_type = (CampTypeDTO)step0.cbCampType.SelectedItem;
            int subscription_length;
            // A blank or non-numeric length leaves 0.
            int.TryParse(step0.textboxSubscriptionLength.Text.Trim(), out subscription_length);
            // The order, mailings, areas and dockets travel as one XML with the per-lane weights,
            // so the save happens in a single call.
            m_su.SaveEnvelopesOrderNew(Header, SQLUtils.EnvelopesOrderXml(order_num, order_type == null ? 0 : order_type.Id, run_size,
                ((EnvelopsPublication)step0.cbPubl.SelectedItem).Id, order, step3.DatePicContract.SelectedDate, money, mailings, areas, dockets,
                subscription_length, camp_type == null ? 0 : camp_type.ID, schedule == null ? 0 : schedule.ID), weights);
            // Closing ends the ShowDialog call in Execute.
            Close();
        }
    }
}
