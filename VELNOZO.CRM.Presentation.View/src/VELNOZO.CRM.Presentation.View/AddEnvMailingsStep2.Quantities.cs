/*
 * Keeps the per-lane quantities of step 2 of the add envelope order wizard and pushes the order
 * totals into step 3 through m_general, the wizard window step 2 is given. CalculateMailingQTY
 * stores one row of seven quantities per lane grid and re-sums all rows each time. CalculateInv
 * works out the extra envelopes a docket needs to fill its last run and writes that number to the
 * docket's inventory boxes. The banner handlers keep the lanes of one docket on the same banner.
 * Lanes share a docket when their controls carry the same tag, compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The members of AddEnvMailingsStep2 that its pieces call and none of them holds: the quantities of a lane (they
    /// make the order's quantities that step 3 of the wizard prices), the inventory of a docket, the banner of a docket.
    /// </summary>
    public partial class AddEnvMailingsStep2
    {
        /// <summary>
        /// Keyed by the lane grid's name and holding quantities in a fixed order: areas, print
        /// only, solo, addressed mail, media distribution, MOBO, fulfillment. The total lambda in
        /// CalculateMailingQTY relies on that index order.
        /// </summary>
        private readonly Dictionary<string, int[]> m_lane_qty = new Dictionary<string, int[]>();

        private static int Qty(TextBox textBox)
        {
            int qty;
            // A hidden box counts as 0, as does an empty or non-numeric one, so a removed lane's
            // leftover text never reaches the totals.
            return textBox.Visibility == Visibility.Visible && int.TryParse(textBox.Text.Trim(), out qty) ? qty : 0;
        }

        private static int AreasQty(DataGrid dg)
        {
            var areas = dg.ItemsSource as List<EnvelopsOrderArea>;
            // A hidden grid counts 0 even if it still holds areas, and an area with no quantity
            // adds 0.
            return dg.Visibility != Visibility.Visible || areas == null ? 0 : areas.Sum(p => p.Quantity ?? 0);
        }

        /// <summary>
        /// The quantities of one lane; the order's totals go to step 3 of the wizard.
        /// </summary>
        private void CalculateMailingQTY(TextBox custSize, TextBox printOnly, TextBox solo, TextBox addressedMail, TextBox mediaDistribution,
            TextBox mobo, TextBox fulfillment, TextBox inv, DataGrid dg)
        {
            // The lane's entry is replaced as a whole, so recalculating one lane never double
            // counts it.
            m_lane_qty[dg.Name] = new[] { AreasQty(dg), Qty(printOnly), Qty(solo), Qty(addressedMail), Qty(mediaDistribution), Qty(mobo), Qty(fulfillment) };
            // Until the wizard window has been set, the lane's numbers are only stored, and the
            // next call pushes them.
            if (m_general == null)
            {
                return;
            }
            // Sums column i over every stored lane. Example: lanes with solo 500 and 1200 give
            // step 3 a solo total of 1700.
            Func<int, string> total = i => m_lane_qty.Values.Sum(q => q[i]).ToString();
            m_general.step3.TextBlockZonesQty.Text = total(0);
            m_general.step3.TextBlockPOQty.Text = total(1);
            m_general.step3.TextBlockSoloQty.Text = total(2);
            m_general.step3.TextBlockAddr_MailQty.Text = total(3);
            m_general.step3.TextBlockMedia_DistQty.Text = total(4);
            m_general.step3.TextBlockMOBOQty.Text = total(5);
            m_general.step3.TextBlockFulfillmentQty.Text = total(6);
            // The overall quantity is the sum of all seven columns of every lane.
            m_general.step3.textBlockQTY.Text = m_lane_qty.Values.Sum(q => q.Sum()).ToString();
        }

        /// <summary>
        /// As EditEnvOrdersDlgNew.CalculateInv: the envelopes a docket prints beyond its quantity to fill the last run
        /// (run size of the wizard) are its inventory.
        /// </summary>
        private void CalculateInv(string tag_str)
        {
            string tag = tag_str.Trim().ToUpper();
            // A control belongs to the docket when it is visible and its trimmed, upper-cased tag
            // equals the docket tag, so "a " and "A" match.
            Func<FrameworkElement, bool> ofDocket = c => c.Visibility == Visibility.Visible && c.Tag != null && c.Tag.ToString().Trim().ToUpper() == tag;
            // The docket's quantity is its visible lanes' area totals plus every product box of
            // those lanes.
            int qty = new[] { dg1, dg2, dg3, dg4, dg5, dg6 }.Where(ofDocket).Cast<DataGrid>().Sum(AreasQty)
                + new[] { textBoxPrintOnly1, textBoxPrintOnly2, textBoxPrintOnly3, textBoxPrintOnly4, textBoxPrintOnly5, textBoxPrintOnly6,
                          textBoxSolo1, textBoxSolo2, textBoxSolo3, textBoxSolo4, textBoxSolo5, textBoxSolo6,
                          textBoxAddressedMail1, textBoxAddressedMail2, textBoxAddressedMail3, textBoxAddressedMail4, textBoxAddressedMail5, textBoxAddressedMail6,
                          textBoxMediaDistribution1, textBoxMediaDistribution2, textBoxMediaDistribution3, textBoxMediaDistribution4, textBoxMediaDistribution5, textBoxMediaDistribution6,
                          textBoxMOBO1, textBoxMOBO2, textBoxMOBO3, textBoxMOBO4, textBoxMOBO5, textBoxMOBO6,
                          textBoxFulfillment1, textBoxFulfillment2, textBoxFulfillment3, textBoxFulfillment4, textBoxFulfillment5, textBoxFulfillment6 }
                    .Where(ofDocket).Cast<TextBox>().Sum(Qty);

            int run_size;
            // The wizard's run size is used when it parses as a positive number. Otherwise, or
            // before the wizard is set, m_max_def applies.
            if (m_general == null || !int.TryParse(m_general.textBoxRunSize.Text.Trim(), out run_size) || run_size <= 0)
            {
                run_size = m_max_def;
            }
            // This is the shortfall to the next whole run. Example: 60000 at run 25000 leaves
            // remainder 10000, so 25000*3-60000 = 15000. An exact multiple, including 0, gives 0.
            int versions = qty % run_size == 0 ? 0 : run_size * (qty / run_size + 1) - qty;

            foreach (TextBox inv in new[] { textBoxInv1, textBoxInv2, textBoxInv3, textBoxInv4, textBoxInv5, textBoxInv6 }.Where(ofDocket))
            {
                // Every inventory box of the docket is enabled and gets the same number.
                inv.IsEnabled = true;
                inv.Text = versions.ToString();
            }
        }

        /// <summary>
        /// A lane's banner follows the banner already set for the same docket in another lane.
        /// </summary>
        private void SynchronizeBanner(ComboBox banner)
        {
            // An untagged banner has no docket to follow.
            if (banner.Tag == null)
            {
                return;
            }
            // This takes the first other visible lane of the same docket (scanning lanes 1 to 6)
            // that already has a banner. A new choice in this lane is then replaced by that lane's
            // banner.
            ComboBox other = new[] { comboBoxBanner1, comboBoxBanner2, comboBoxBanner3, comboBoxBanner4, comboBoxBanner5, comboBoxBanner6 }
                .FirstOrDefault(p => p != banner && p.Visibility == Visibility.Visible && p.Tag != null && p.SelectedIndex != -1
                                     && p.Tag.ToString().ToUpper() == banner.Tag.ToString().ToUpper());
            if (other != null)
            {
                // Setting the index raises this combo's handler again, which copies back the same
                // index. An unchanged index raises nothing, so the sync stops.
                banner.SelectedIndex = other.SelectedIndex;
            }
        }

        private void comboBoxBanner1_SelectionChanged(object sender, SelectionChangedEventArgs e) { SynchronizeBanner(comboBoxBanner1); }

        private void comboBoxBanner2_SelectionChanged(object sender, SelectionChangedEventArgs e) { SynchronizeBanner(comboBoxBanner2); }

        private void comboBoxBanner3_SelectionChanged(object sender, SelectionChangedEventArgs e) { SynchronizeBanner(comboBoxBanner3); }

        private void comboBoxBanner4_SelectionChanged(object sender, SelectionChangedEventArgs e) { SynchronizeBanner(comboBoxBanner4); }

        private void comboBoxBanner5_SelectionChanged(object sender, SelectionChangedEventArgs e) { SynchronizeBanner(comboBoxBanner5); }

        private void comboBoxBanner6_SelectionChanged(object sender, SelectionChangedEventArgs e) { SynchronizeBanner(comboBoxBanner6); }
    }
}
