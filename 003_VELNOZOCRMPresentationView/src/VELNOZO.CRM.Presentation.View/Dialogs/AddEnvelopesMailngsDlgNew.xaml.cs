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
    /// step 2 shows its total quantity here. Finish saves one envelope order row a mailing (SQLUtils.SaveEnvContracts).
    /// </summary>
    public partial class AddEnvelopesMailngsDlgNew : Window
    {
        public string m_conn;
        public int Header { get; set; }
        public string EnteredBy { get; set; }

        private SQLUtils m_su;
        private readonly int[] m_lane_mailings = new int[6];

        public AddEnvelopesMailngsDlgNew()
        {
            InitializeComponent();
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
            step0.cbYears.ItemsSource = years;
            step0.cbYears.SelectedItem = curr_year;
            step0.cbPubl.ItemsSource = publications;
            step0.cbPubl.SelectedIndex = 0;
            step0.cbYears.SelectionChanged += (s, e) => LoadMailings();
            step0.cbPubl.SelectionChanged += (s, e) => LoadMailings();
            LoadMailings();
            step0.cbOrderType.ItemsSource = m_su.GetOrderTypes().AsEnumerable()
                .Select(r => new EnvOrderType { Id = Convert.ToInt32(r["id"].ToString()), Name = r["Name"].ToString(), Notes = r["Notes"].ToString() }).ToList();
            step0.cbOrderType.SelectedIndex = 0;
            step0.cbStock.ItemsSource = m_su.GetStocks().AsEnumerable()
                .Select(r => new EnvelopsStocks { Id = Convert.ToInt32(r["id"].ToString()), Size = r["size"].ToString(), Description = r["description"] + "(" + r["size"] + ")" }).ToList();
            step0.cbStock.SelectedIndex = 0;
            step0.LoadBookingType(booking_types);
            step0.LoadCampType();
            step0.LoadSubscriptionMailingSchedule();

            step2.LoadDesignOpt(designs);
            step2.LoadStocks();
            for (int i = 0; i < 6; i++)
            {
                ClearLane(i);
            }

            step3.PopulatePayment(payments);
            step3.PopulatePaymentPromotion(promotions);
            step3.PopulatePaymentMethods(methods);
            step3.comboBoxStatus.Items.Add("Active");
            step3.comboBoxStatus.Items.Add("Pending");
            step3.comboBoxStatus.Items.Add("Cancel");
            step3.comboBoxStatus.SelectedIndex = 0;

            ShowDialog();
        }

        /// <summary>
        /// The quantity of the order: the areas of every mailing shown in step 2.
        /// </summary>
        public int GetQTY()
        {
            int qty = 0;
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
            if (step0.cbYears.SelectedItem == null || step0.cbPubl.SelectedItem == null)
            {
                return;
            }
            DataTable dt = m_su.GetEnvelopsMailingsByYear((int)step0.cbYears.SelectedItem, ((EnvelopsPublication)step0.cbPubl.SelectedItem).Id, "");
            step0.DataGridEnvMailings.ItemsSource = dt.AsEnumerable()
                .Select(r => new EnvelopsMailing { Id = Convert.ToInt32(r["id"].ToString()), Code = r["code"].ToString(), MailingYear = Convert.ToInt32(r["mailingyear"].ToString()) })
                .ToList();
        }

        private void tabSteps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source != tabSteps || tabSteps.SelectedIndex == 0)
            {
                return;
            }
            SyncLanes();
            Totals();
        }

        private T Lane<T>(string name, int i)
        {
            return (T)step2.FindName(name + (i + 1));
        }

        // the mailings chosen in step 0 take the lanes of step 2 (at most six), each with the areas picked for it
        private void SyncLanes()
        {
            List<EnvelopsMailing> chosen = step0.DataGridEnvMailings.SelectedItems.Cast<EnvelopsMailing>().Take(6).ToList();
            for (int i = 0; i < 6; i++)
            {
                if (m_lane_mailings[i] != 0 && !chosen.Any(m => m.Id == m_lane_mailings[i]))
                {
                    ClearLane(i);
                }
            }
            foreach (EnvelopsMailing m in chosen.Where(m => !m_lane_mailings.Contains(m.Id)))
            {
                List<EnvelopsOrderArea> areas = PickAreas(m);
                if (areas == null)
                {
                    continue;
                }
                int i = Array.IndexOf(m_lane_mailings, 0);
                m_lane_mailings[i] = m.Id;
                Lane<TextBlock>("textBlock", i).Text = m.Code;
                Lane<TextBlock>("textBlock", i).Tag = m.Id.ToString();
                Lane<DataGrid>("dg", i).ItemsSource = areas;
                ((TabItem)step2.tabControlMailings.Items[i]).Visibility = Visibility.Visible;
            }
            textBlockTotalQTY.Text = GetQTY().ToString();
        }

        private void ClearLane(int i)
        {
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
            if (dlg.ButtonCode == 0)
            {
                return null;
            }
            return dlg.dataGridSelAreas.Items.Cast<EnvelopsArea>().Select(a => new EnvelopsOrderArea
            {
                Area_id = a.Id, Area = a.Name, Code = a.Code, Zone = a.Zone, Circulation = a.Circulation, CirculationApt = a.CirculationApt,
                IsCirculation = true, Quantity = a.Circulation, ReassignQuantity = a.Circulation
            }).ToList();
        }

        private int Qty(string name, int i)
        {
            int qty;
            return int.TryParse(Lane<TextBox>(name, i).Text.Trim(), out qty) ? qty : 0;
        }

        private static decimal Money(TextBox textBox)
        {
            decimal value;
            return decimal.TryParse(textBox.Text.Trim(), out value) ? value : 0;
        }

        private int AreasQty(int i)
        {
            var areas = Lane<DataGrid>("dg", i).ItemsSource as List<EnvelopsOrderArea>;
            return areas == null ? 0 : areas.Sum(p => p.Quantity ?? 0);
        }

        // the order's quantities (the mailings' lanes) that step 3 prices
        private void Totals()
        {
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
        /// One envelope order row a mailing, priced at step 3's rates (shipping and postal sort on the first mailing), with
        /// its areas.
        /// </summary>
        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            SyncLanes();
            Totals();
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
            var stock = (EnvelopsStocks)step0.cbStock.SelectedItem;
            decimal rate = Money(step3.textBoxRate), po_rate = Money(step3.textBoxPORate), solo_rate = Money(step3.textBoxSoloRate);
            decimal addr_rate = Money(step3.textBoxAddressedMailRate), media_rate = Money(step3.textBoxMediaDistributionRate);
            decimal mobo_rate = Money(step3.textBoxMOBORate), fulfillment_rate = Money(step3.textBoxFulfillmentRate);
            decimal hst = Money(step3.textBoxHST), shipping = Money(step3.textBoxShipping), gis = Money(step3.textBoxGIS);
            decimal bill;
            int cheque;
            string contract = step3.textboxContract.Text.Trim();
            bool first = true;
            for (int i = 0; i < 6; i++)
            {
                if (m_lane_mailings[i] == 0)
                {
                    continue;
                }
                var areas = (List<EnvelopsOrderArea>)Lane<DataGrid>("dg", i).ItemsSource;
                int zones = AreasQty(i), po = Qty("textBoxPrintOnly", i), solo = Qty("textBoxSolo", i), addr = Qty("textBoxAddressedMail", i);
                int media = Qty("textBoxMediaDistribution", i), mobo = Qty("textBoxMOBO", i), fulfillment = Qty("textBoxFulfillment", i);
                decimal sub = zones * rate + po * po_rate + solo * (po_rate + solo_rate) + addr * addr_rate + media * media_rate
                    + mobo * mobo_rate + fulfillment * fulfillment_rate;
                decimal extra = first ? shipping + gis : 0;
                var order = new EnvelopsOrder
                {
                    Header_id = Header,
                    Mailing_id = m_lane_mailings[i],
                    Contract_number = contract == string.Empty ? null : contract,
                    Status = step3.comboBoxStatus.SelectedIndex.ToString(),
                    Stock_id = stock == null ? 0 : stock.Id,
                    Print_only = po,
                    Rate = rate,
                    Cheque_number = int.TryParse(step3.textBoxChequeNumber.Text.Trim(), out cheque) ? cheque : (int?)null,
                    Shipping = first ? shipping : 0,
                    Hst = hst,
                    SubTotal = decimal.Round(sub, 2),
                    Total = decimal.Round((sub + extra) * (100 + hst) / 100, 2),
                    Bill_date = step3.DatePicBill.SelectedDate,
                    Bill_amount = decimal.TryParse(step3.textBoxBillAmount.Text.Trim(), out bill) ? bill : (decimal?)null,
                    Quantity = zones + po + solo + addr + media + mobo + fulfillment,
                    TCirculation = areas.Sum(p => p.Circulation ?? 0),
                    TAPTCirculation = areas.Sum(p => p.CirculationApt ?? 0),
                    Terms = step3.textBoxTerms.Text.Trim(),
                    Date_created = DateTime.Now,
                    Payment_details_id = payment.PaymentTypeId,
                    Payment_promotion_id = promotion == null ? (int?)null : promotion.PaymentPromotionId,
                    Custom_stock = Lane<TextBox>("textBoxCustSize", i).Text.Trim(),
                    EnteredBy = EnteredBy
                };
                m_su.SaveEnvContracts(new List<EnvelopsOrder> { order }, new List<EnvelopsArea>(),
                    new List<EnvelopsMailing> { new EnvelopsMailing { Id = order.Mailing_id, Code = Lane<TextBlock>("textBlock", i).Text } }, areas);
                first = false;
            }
            Close();
        }
    }
}
