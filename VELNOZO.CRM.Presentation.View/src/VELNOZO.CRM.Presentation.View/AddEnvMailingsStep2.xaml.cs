/*
 * Recomputes how the leftover of a print run (the run-out) is spread across a group of rows when a
 * row's print-only quantity is edited. The screen has six numbered rows, each with quantity text
 * boxes, an inventory checkbox and a DataGrid of EnvelopsOrderArea items; rows whose print-only
 * boxes share a Tag form one group. The handlers gather the group's boxes and grids and total the
 * typed quantities with GetPrintOnlyByGroup, then add the grid quantities with GetSumQty.
 * CalculateRunOut takes the remainder against the run size held by m_general, and either
 * CalculateInv or RefreshData handles it, after which every row is recalculated with
 * CalculateMailingQTY. CleanAll resets one grid's run-out marks, and CheclInvMark checks that each
 * visible group has a ticked inventory box.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep2.xaml
    /// </summary>
    public partial class AddEnvMailingsStep2 : UserControl
    {
        /// <summary>
        /// Handles edits to row 5's print-only box: row 5 is added first, then each visible row
        /// whose print-only Tag matches row 5's Tag, ignoring case, so index 0 of every list is
        /// always row 5.
        /// </summary>
        private void textBoxPrintOnly5_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing is computed while m_doc is null; every later step runs only once it is set.
            if (m_doc == null)
                return;

            // Only the Hidden state stops the handler here; a Collapsed box would still go on to
            // the calculation.
            if (textBoxPrintOnly5.Visibility == Visibility.Hidden)
                return;

            // These are six parallel lists, one per quantity kind. GetPrintOnlyByGroup reads them
            // by the same index, so each row must be added to all six together or the sums would
            // mix fields from different rows.
            List<TextBox> print_only_list = new List<TextBox>();
            List<TextBox> solo_list = new List<TextBox>();
            List<TextBox> addr_mail_list = new List<TextBox>();
            List<TextBox> media_dist_list = new List<TextBox>();
            List<TextBox> mobo_list = new List<TextBox>();
            List<TextBox> fulfillment_list = new List<TextBox>();
            // Grids are collected only when visible, so this list can be shorter than the text box
            // lists and is never read by index against them.
            List<DataGrid> dg_list = new List<DataGrid>();

            print_only_list.Add(textBoxPrintOnly5);
            solo_list.Add(textBoxSolo5);
            addr_mail_list.Add(textBoxAddressedMail5);
            media_dist_list.Add(textBoxMediaDistribution5);
            mobo_list.Add(textBoxMOBO5);
            fulfillment_list.Add(textBoxFulfillment5);

            // Row 5's grid contributes its area quantities only while it is shown.
            if (dg5.Visibility == Visibility.Visible)
            {
                dg_list.Add(dg5);
            }

            // Row 1 joins the group when it is visible and its Tag equals row 5's after
            // upper-casing, so Tags "a" and "A" match. Both Tags must be non-null, since ToString
            // is called on them.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible &&
                textBoxPrintOnly1.Tag.ToString().ToUpper() == textBoxPrintOnly5.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly1);
                solo_list.Add(textBoxSolo1);
                addr_mail_list.Add(textBoxAddressedMail1);
                media_dist_list.Add(textBoxMediaDistribution1);
                mobo_list.Add(textBoxMOBO1);
                fulfillment_list.Add(textBoxFulfillment1);
                if (dg1.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg1);
                }
            }
            // Same membership test for row 2. Rows are checked in the order 1, 2, 3, 4, 6, so the
            // lists hold row 5 followed by whichever of those match, in that order.
            if (textBoxPrintOnly2.Visibility == Visibility.Visible &&
                textBoxPrintOnly2.Tag.ToString().ToUpper() == textBoxPrintOnly5.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly2);
                solo_list.Add(textBoxSolo2);
                addr_mail_list.Add(textBoxAddressedMail2);
                media_dist_list.Add(textBoxMediaDistribution2);
                mobo_list.Add(textBoxMOBO2);
                fulfillment_list.Add(textBoxFulfillment2);
                if (dg2.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg2);
                }
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible &&
                textBoxPrintOnly3.Tag.ToString().ToUpper() == textBoxPrintOnly5.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly3);
                solo_list.Add(textBoxSolo3);
                addr_mail_list.Add(textBoxAddressedMail3);
                media_dist_list.Add(textBoxMediaDistribution3);
                mobo_list.Add(textBoxMOBO3);
                fulfillment_list.Add(textBoxFulfillment3);
                if (dg3.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg3);
                }
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible && 
                textBoxPrintOnly4.Tag.ToString().ToUpper() == textBoxPrintOnly5.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly4);
                solo_list.Add(textBoxSolo4);
                addr_mail_list.Add(textBoxAddressedMail4);
                media_dist_list.Add(textBoxMediaDistribution4);
                mobo_list.Add(textBoxMOBO4);
                fulfillment_list.Add(textBoxFulfillment4);
                if (dg4.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg4);
                }
            }
            if (textBoxPrintOnly6.Visibility == Visibility.Visible && 
                textBoxPrintOnly6.Tag.ToString().ToUpper() == textBoxPrintOnly5.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly6);
                solo_list.Add(textBoxSolo6);
                addr_mail_list.Add(textBoxAddressedMail6);
                media_dist_list.Add(textBoxMediaDistribution6);
                mobo_list.Add(textBoxMOBO6);
                fulfillment_list.Add(textBoxFulfillment6);
                if (dg6.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg6);
                }
            }
            int print_only = 0;
            try
            {
                print_only = Convert.ToInt32(textBoxPrintOnly5.Text.Trim());
            }
            catch
            {
                print_only = 0;
            }

            //count differents quantity (print only + Solo + Addressed Mail + Media Distribution + Mobo + Fulfillment)
            print_only = GetPrintOnlyByGroup(print_only_list, solo_list, addr_mail_list, media_dist_list, mobo_list, fulfillment_list);
            //sum up quantities from DataGrids
            int sum_qty = GetSumQty(dg_list, print_only);

            //run outs
            int run_out = CalculateRunOut(sum_qty);
            //determine columns with run outs
            if (checkBoxInv5.IsChecked.Value)
            {
                // When row 5's inventory box is ticked, the run-out is not spread here;
                // CalculateInv receives the trimmed group Tag instead.
                CalculateInv(textBoxPrintOnly5.Tag.ToString().Trim());
            }
            else
            {
                //refresh DataGrid quantity
                RefreshData(dg_list, run_out, print_only);
            }
            // All six rows are recalculated after the group update, whichever rows were in the
            // group.
            CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }

        /// <summary>
        /// Mirrors the row 5 handler with row 6 as the edited row: row 6 goes first in every list,
        /// then the matching visible rows 1 to 5, and row 6's inventory checkbox chooses between
        /// CalculateInv and RefreshData.
        /// </summary>
        private void textBoxPrintOnly6_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same m_doc guard as the row 5 handler.
            if (m_doc == null)
                return;

            if (textBoxPrintOnly6.Visibility == Visibility.Hidden)
                return;

            List<TextBox> print_only_list = new List<TextBox>();
            List<TextBox> solo_list = new List<TextBox>();
            List<TextBox> addr_mail_list = new List<TextBox>();
            List<TextBox> media_dist_list = new List<TextBox>();
            List<TextBox> mobo_list = new List<TextBox>();
            List<TextBox> fulfillment_list = new List<TextBox>();
            List<DataGrid> dg_list = new List<DataGrid>();

            print_only_list.Add(textBoxPrintOnly6);
            solo_list.Add(textBoxSolo6);
            addr_mail_list.Add(textBoxAddressedMail6);
            media_dist_list.Add(textBoxMediaDistribution6);
            mobo_list.Add(textBoxMOBO6);
            fulfillment_list.Add(textBoxFulfillment6);

            // Row 6's grid is added only if visible.
            if (dg6.Visibility == Visibility.Visible)
            {
                dg_list.Add(dg6);
            }

            if (textBoxPrintOnly1.Visibility == Visibility.Visible &&
                textBoxPrintOnly1.Tag.ToString().ToUpper() == textBoxPrintOnly6.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly1);
                solo_list.Add(textBoxSolo1);
                addr_mail_list.Add(textBoxAddressedMail1);
                media_dist_list.Add(textBoxMediaDistribution1);
                mobo_list.Add(textBoxMOBO1);
                fulfillment_list.Add(textBoxFulfillment1);
                if (dg1.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg1);
                }
            }
            if (textBoxPrintOnly2.Visibility == Visibility.Visible &&
                textBoxPrintOnly2.Tag.ToString().ToUpper() == textBoxPrintOnly6.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly2);
                solo_list.Add(textBoxSolo2);
                addr_mail_list.Add(textBoxAddressedMail2);
                media_dist_list.Add(textBoxMediaDistribution2);
                mobo_list.Add(textBoxMOBO2);
                fulfillment_list.Add(textBoxFulfillment2);
                if (dg2.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg2);
                }
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible &&
                textBoxPrintOnly3.Tag.ToString().ToUpper() == textBoxPrintOnly6.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly3);
                solo_list.Add(textBoxSolo3);
                addr_mail_list.Add(textBoxAddressedMail3);
                media_dist_list.Add(textBoxMediaDistribution3);
                mobo_list.Add(textBoxMOBO3);
                fulfillment_list.Add(textBoxFulfillment3);
                if (dg3.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg3);
                }
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible &&
                textBoxPrintOnly4.Tag.ToString().ToUpper() == textBoxPrintOnly6.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly4);
                solo_list.Add(textBoxSolo4);
                addr_mail_list.Add(textBoxAddressedMail4);
                media_dist_list.Add(textBoxMediaDistribution4);
                mobo_list.Add(textBoxMOBO4);
                fulfillment_list.Add(textBoxFulfillment4);
                if (dg4.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg4);
                }
            }
            // Row 5 is tested against row 6's Tag, so editing either box of a shared group gathers
            // the same set of rows, only in a different order, which does not change the sums.
            if (textBoxPrintOnly5.Visibility == Visibility.Visible &&
                textBoxPrintOnly5.Tag.ToString().ToUpper() == textBoxPrintOnly6.Tag.ToString().ToUpper())
            {
                print_only_list.Add(textBoxPrintOnly5);
                solo_list.Add(textBoxSolo5);
                addr_mail_list.Add(textBoxAddressedMail5);
                media_dist_list.Add(textBoxMediaDistribution5);
                mobo_list.Add(textBoxMOBO5);
                fulfillment_list.Add(textBoxFulfillment5);
                if (dg5.Visibility == Visibility.Visible)
                {
                    dg_list.Add(dg5);
                }
            }
            int print_only = 0;
            try
            {
                print_only = Convert.ToInt32(textBoxPrintOnly6.Text.Trim());
            }
            catch
            {
                print_only = 0;
            }

            //count differents quantity (print only + Solo + Addressed Mail + Media Distribution + Mobo + Fulfillment)
            print_only = GetPrintOnlyByGroup(print_only_list, solo_list, addr_mail_list, media_dist_list, mobo_list, fulfillment_list);

            //sum up quantities from DataGrids
            int sum_qty = GetSumQty(dg_list, print_only);

            //run outs
            int run_out = CalculateRunOut(sum_qty);

            //determine columns with run outs
            if (checkBoxInv6.IsChecked.Value)
            {
                // The trimmed Tag of row 6 names the group passed to CalculateInv.
                CalculateInv(textBoxPrintOnly6.Tag.ToString().Trim());
            }
            else
            {
                //refresh DataGrid quantity
                RefreshData(dg_list, run_out, print_only);
            }
            // Every row's mailing quantity is recalculated once the group's grids have been
            // updated.
            CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }

        /// <summary>
        /// Writes the same text into each box in the list. In WPF, assigning TextBox.Text raises
        /// TextChanged when the text actually changes, so handlers such as the two above can run
        /// for each box in turn.
        /// </summary>
        private void SynchronizePrintOnly(List<TextBox> l, string print_only)
        {
            foreach (TextBox tb in l)
            {
                tb.Text = print_only;
            }
        }

        /// <summary>
        /// Adds the six quantity fields of every row in the group. The lists are read by a shared
        /// index, so each must hold at least l.Count boxes; for example, two rows with print-only
        /// 1000 and 500, solo 200 on the first and the other fields blank give 1000 + 200 + 500 =
        /// 1700.
        /// </summary>
        private int GetPrintOnlyByGroup(List<TextBox> l, List<TextBox> solo_l, List<TextBox> addr_mail_l, List<TextBox> media_dist_l, List<TextBox> mobo_l, List<TextBox> fulfillment_l)
        {
            int sum_qty = 0;
            for (int i = 0; i < l.Count; i++)
            {
                int print_only = 0;
                int solo = 0;
                int addr_mail = 0;
                int media_dist = 0;
                int mobo = 0;
                int fulfillment = 0;
                // Each field is parsed on its own. An empty, non-numeric or out-of-range entry
                // makes Convert.ToInt32 throw and counts as 0, so one bad box does not zero the
                // rest of the row.
                try
                {
                    print_only = Convert.ToInt32(l[i].Text.Trim());
                }
                catch
                {
                    print_only = 0;
                }
                try
                {
                    solo = Convert.ToInt32(solo_l[i].Text.Trim());
                }
                catch
                {
                    solo = 0;
                }
                try
                {
                    addr_mail = Convert.ToInt32(addr_mail_l[i].Text.Trim());
                }
                catch
                {
                    addr_mail = 0;
                }
                try
                {
                    media_dist = Convert.ToInt32(media_dist_l[i].Text.Trim());
                }
                catch
                {
                    media_dist = 0;
                }
                try
                {
                    mobo = Convert.ToInt32(mobo_l[i].Text.Trim());
                }
                catch
                {
                    mobo = 0;
                }
                try
                {
                    fulfillment = Convert.ToInt32(fulfillment_l[i].Text.Trim());
                }
                catch
                {
                    fulfillment = 0;
                }
                // The row's six values go into the running group total, so the result counts every
                // quantity kind of every grouped row.
                sum_qty += print_only + solo + addr_mail + media_dist + mobo + fulfillment;
            }

            return sum_qty;
        }

        /// <summary>
        /// Adds each area's Quantity in the given grids to the typed total. Each ItemsSource must
        /// be a List&lt;EnvelopsOrderArea&gt;, because the cast throws otherwise, and each Quantity
        /// must have a value, because .Value on an empty nullable throws. For example, grid
        /// quantities 3000 and 4500 plus a typed 1700 give 9200.
        /// </summary>
        private int GetSumQty(List<DataGrid> grids, int print_only)
        {
            int sum_qty = 0;
            foreach (DataGrid dg in grids)
            {
                List<EnvelopsOrderArea> l = (List<EnvelopsOrderArea>)dg.ItemsSource;
                for (int j = 0; j < l.Count; j++)
                {
                    sum_qty += l[j].Quantity.Value;
                }
            }

            // The typed total is added once, after the grid loop, so it still counts when no grid
            // is visible.
            sum_qty += print_only;

            return sum_qty;
        }

        /// <summary>
        /// Returns what is left of sumqty after whole runs of size m_max, read from m_general's run
        /// size box. For example, sumqty 9200 with run size 2500 gives 3 full runs and a run-out of
        /// 9200 - 7500 = 1700.
        /// </summary>
        private int CalculateRunOut(int sumqty)
        {
            int run_out = 0;

            try
            {
                // m_max is a field, so the run size read here stays set for any other member that
                // reads it.
                m_max = Convert.ToInt32(m_general.textBoxRunSize.Text.Trim());
            }
            catch
            {
                // An unparsable run size falls back to m_max_def and is written back into the box,
                // so the screen shows the value actually used.
                m_max = m_max_def;
                m_general.textBoxRunSize.Text = m_max_def.ToString();
            }

            // A run size of zero would make the modulo below divide by zero, so it is replaced by
            // the default in the same way.
            if (m_max == 0)
            {
                m_max = m_max_def;
                m_general.textBoxRunSize.Text = m_max_def.ToString();
            }

            // An exact multiple leaves no run-out; for example, 10000 with run size 2500.
            if (sumqty % m_max == 0)
            {
                //no run out
                run_out = 0;
            }
            else
            {
                // Integer division truncates, so num_env * m_max is the largest multiple of the
                // run size not above a non-negative sumqty, and the difference equals sumqty %
                // m_max.
                int num_env = sumqty / m_max;
                run_out = sumqty - (num_env * m_max);
            }

            return run_out;
        }

        /// <summary>
        /// Counts run-out marks across the grids, one for IsRunOut and one for IsRunOutA, so an
        /// area with both flags counts twice. RefreshData divides the run-out by this count.
        /// </summary>
        private int RunOutInGroups(List<DataGrid> grids)
        {
            int total = 0;
            foreach (DataGrid dg in grids)
            {
                List<EnvelopsOrderArea> l = (List<EnvelopsOrderArea>)dg.ItemsSource;
                for (int j = 0; j < l.Count; j++)
                {
                    if (l[j].IsRunOut) total++;
                    if (l[j].IsRunOutA) total++;
                }
            }
            // Returning 1 when nothing is marked avoids a division by zero in RefreshData. With no
            // marks no area enters a run-out branch, so the share is not used.
            if (total == 0) return 1;
            return total;
        }

        /// <summary>
        /// Divides run_out evenly over every run-out mark in the group and rewrites each area's
        /// ReassignQuantity and ReassignQuantityA, then refreshes the total label on m_general.
        /// </summary>
        private void RefreshData(List<DataGrid> grids, int run_out, int print_only)
        {
            int total = RunOutInGroups(grids);
            // decimal.Round with no mode rounds half to even. 1700 over 3 marks is 566.67, rounded
            // to 567; 5 over 2 is 2.5, rounded to 2. The shares may therefore not add back to
            // exactly run_out.
            run_out = (int)decimal.Round((decimal)run_out / total, 0);
            foreach (DataGrid dg in grids)
            {
                List<EnvelopsOrderArea> l = (List<EnvelopsOrderArea>)dg.ItemsSource;
                for (int j = 0; j < l.Count; j++)
                {
                    // Only IsRunOut is set: ReassignQuantity is reduced by the share, and
                    // ReassignQuantityA goes back to CirculationApt when IsCirculationAPT is set,
                    // or to 0 otherwise.
                    if (l[j].IsRunOut && !l[j].IsRunOutA)
                    {
                        int qty = 0;
                        try
                        {
                            // Starts from Circulation when it equals Quantity, otherwise from
                            // Quantity; Circulation 4000, Quantity 4000 and a share of 567 give
                            // 3433. If the chosen nullable has no value, including both being
                            // null, .Value throws and the catch stores the negative share, such as
                            // -567.
                            qty = l[j].Circulation == l[j].Quantity ? l[j].Circulation.Value - run_out : l[j].Quantity.Value - run_out;
                        }
                        catch
                        {
                            qty = 0 - run_out;
                        }
                        l[j].ReassignQuantity = qty;
                        if (l[j].IsCirculationAPT)
                        {
                            l[j].ReassignQuantityA = l[j].CirculationApt;
                        } else
                        {
                            l[j].ReassignQuantityA = 0;
                        }
                    } else if (!l[j].IsRunOut && l[j].IsRunOutA)
                    {
                        // Only IsRunOutA is set: ReassignQuantityA is reduced from CirculationApt
                        // or Quantity by the same rule, and ReassignQuantity goes back to
                        // Circulation when IsCirculation is set, or to 0 otherwise.
                        int qty = 0;
                        try
                        {
                            qty = l[j].CirculationApt == l[j].Quantity ? l[j].CirculationApt.Value - run_out : l[j].Quantity.Value - run_out;
                        }
                        catch
                        {
                            qty = 0 - run_out;
                        }
                        l[j].ReassignQuantityA = qty;
                        if (l[j].IsCirculation)
                        {
                            l[j].ReassignQuantity = l[j].Circulation;
                        }
                        else
                        {
                            l[j].ReassignQuantity = 0;
                        }
                    } else if (l[j].IsRunOut && l[j].IsRunOutA)
                    {
                        // Both flags are set: each side is reduced by one share, matching the two
                        // marks RunOutInGroups counted for this area, and both sides are compared
                        // against the same Quantity.
                        int qty = 0;
                        try
                        {
                            qty = l[j].Circulation == l[j].Quantity ? l[j].Circulation.Value - run_out : l[j].Quantity.Value - run_out;
                        }
                        catch
                        {
                            qty = 0 - run_out;
                        }
                        l[j].ReassignQuantity = qty;

                        try
                        {
                            qty = l[j].CirculationApt == l[j].Quantity ? l[j].CirculationApt.Value - run_out : l[j].Quantity.Value - run_out;
                        }
                        catch
                        {
                            qty = 0 - run_out;
                        }
                        l[j].ReassignQuantityA = qty;
                    }
                    else
                    {
                        // No mark: both sides return to their circulation values, or to 0 when the
                        // matching circulation flag is off, which undoes any earlier reduction.
                        if (l[j].IsCirculation)
                        {
                            l[j].ReassignQuantity = l[j].Circulation;
                        }
                        else
                        {
                            l[j].ReassignQuantity = 0;
                        }
                        if (l[j].IsCirculationAPT)
                        {
                            l[j].ReassignQuantityA = l[j].CirculationApt;
                        }
                        else
                        {
                            l[j].ReassignQuantityA = 0;
                        }
                    }
                }
                // Setting ItemsSource to null and back to the same list makes the DataGrid rebuild
                // its rows from the updated items; assigning the same instance without the null
                // step would not refresh the view.
                dg.ItemsSource = null;
                dg.ItemsSource = l;
            }
            // The total label is refreshed once, after every grid in the group has been rewritten.
            int qty_res = m_general.GetQTY();

            m_general.textBlockTotalQTY.Text = qty_res.ToString();
        }

        /// <summary>
        /// Resets one grid by clearing both run-out flags on every area and setting each reassigned
        /// quantity back to its circulation value. A side gets 0 when its circulation flag is off
        /// or its value is null. A null ItemsSource is ignored, but any source that is not a
        /// List&lt;EnvelopsOrderArea&gt; makes the cast throw.
        /// </summary>
        private void CleanAll(DataGrid grid)
        {
            List<EnvelopsOrderArea> l = (List<EnvelopsOrderArea>)grid.ItemsSource;
            if (l == null)
                return;

            for (int i = 0; i < l.Count; i++)
            {
                l[i].IsRunOut = false;
                l[i].IsRunOutA = false;
                // The four branches cover each combination of IsCirculation and IsCirculationAPT,
                // and the side whose flag is off always ends at 0.
                if (l[i].IsCirculation && !l[i].IsCirculationAPT)
                {
                    if (l[i].Circulation.HasValue)
                    {
                        l[i].ReassignQuantity = l[i].Circulation;
                    }
                    else
                    {
                        l[i].ReassignQuantity = 0;
                    }
                    l[i].ReassignQuantityA = 0;
                } else if (!l[i].IsCirculation && l[i].IsCirculationAPT)
                {
                    if (l[i].CirculationApt.HasValue)
                    {
                        l[i].ReassignQuantityA = l[i].CirculationApt;
                    }
                    else
                    {
                        l[i].ReassignQuantityA = 0;
                    }
                    l[i].ReassignQuantity = 0;
                } else if (l[i].IsCirculation && l[i].IsCirculationAPT)
                {
                    if (l[i].Circulation.HasValue)
                    {
                        l[i].ReassignQuantity = l[i].Circulation;
                    }
                    else
                    {
                        l[i].ReassignQuantity = 0;
                    }
                    if (l[i].CirculationApt.HasValue)
                    {
                        l[i].ReassignQuantityA = l[i].CirculationApt;
                    }
                    else
                    {
                        l[i].ReassignQuantityA = 0;
                    }
                } else
                {
                    l[i].ReassignQuantityA = 0;
                    l[i].ReassignQuantity = 0;
                }
            }
            // Same null-then-reassign step as in RefreshData, so the grid shows the reset values.
            grid.ItemsSource = null;
            grid.ItemsSource = l;
        }

        /// <summary>
        /// Returns true only if every group name found among the visible rows has at least one of
        /// those rows' inventory checkboxes ticked with a Tag equal to that name. With no visible
        /// rows there are no groups, so the result is true. For example, rows 1 and 2 in group "A"
        /// and row 3 in "B" return false when only box 1 is ticked, because "B" has none.
        /// </summary>
        public bool CheclInvMark()
        {
            // Distinct group names, trimmed and upper-cased, so " a" and "A" count as one group.
            List<string> lgr = new List<string>();

            // Holds the inventory checkboxes of visible rows only; a row counts as visible when
            // its group text box is visible.
            List<CheckBox> l = new List<CheckBox>();
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                l.Add(this.checkBoxInv1);
                if (!lgr.Contains(textBoxGr1.Text.Trim().ToUpper()))
                {
                    lgr.Add(this.textBoxGr1.Text.Trim().ToUpper());
                }
            }
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                l.Add(this.checkBoxInv2);
                if (!lgr.Contains(textBoxGr2.Text.Trim().ToUpper()))
                {
                    lgr.Add(this.textBoxGr2.Text.Trim().ToUpper());
                }
            }
            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                l.Add(this.checkBoxInv3);
                if (!lgr.Contains(textBoxGr3.Text.Trim().ToUpper()))
                {
                    lgr.Add(this.textBoxGr3.Text.Trim().ToUpper());
                }
            }
            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                l.Add(this.checkBoxInv4);
                if (!lgr.Contains(textBoxGr4.Text.Trim().ToUpper()))
                {
                    lgr.Add(this.textBoxGr4.Text.Trim().ToUpper());
                }
            }
            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                l.Add(this.checkBoxInv5);
                if (!lgr.Contains(textBoxGr5.Text.Trim().ToUpper()))
                {
                    lgr.Add(this.textBoxGr5.Text.Trim().ToUpper());
                }
            }
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                l.Add(this.checkBoxInv6);
                if (!lgr.Contains(textBoxGr6.Text.Trim().ToUpper()))
                {
                    lgr.Add(this.textBoxGr6.Text.Trim().ToUpper());
                }
            }

            for (int i = 0; i < lgr.Count; i++)
            {
                // Compares each checkbox's trimmed, upper-cased Tag with the group name. Each Tag
                // must be non-null, and IsChecked.Value throws if a box is in the indeterminate
                // state.
                List<CheckBox> l1 = l.Where(p => p.Tag.ToString().Trim().ToUpper() == lgr[i] && p.IsChecked.Value).ToList();
                if (l1.Count == 0)
                {
                    // Stops at the first group that has no ticked box.
                    return false;
                }
            }

            return true;
        }
    }
}
