/*
 * Recomputes quantities when a print-only count changes in a dialog with six parallel slots, each
 * made of six count text boxes, an inventory check box and a grid of EnvelopsOrderArea rows. The
 * handler pools every visible slot whose print-only box shares the sender's Tag, adds their typed
 * counts to their grids' row quantities, and takes the remainder of that total over the run size
 * in textBoxRunSize as the run-out. When the sender's inventory box is checked, the inventory path
 * runs instead. Otherwise RefreshData splits the run-out among the rows flagged as run-out and
 * subtracts each share. Either way, mailing quantities for all six slots are recalculated last.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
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
        /// The sender's Tag decides which slots are pooled into one total, so the sum below covers
        /// every visible slot with the same Tag text, not only the edited one; the sender's Name,
        /// not its Tag, later picks the inventory check box.
        /// </summary>
        private void textBoxPrintOnly1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null) return;
            // A text change on a hidden box does no recalculation.
            if ((sender as TextBox).Visibility != System.Windows.Visibility.Visible)
            {
                return;
            }
            // Without a Tag there is no group to match, so nothing is recalculated.
            if ((sender as TextBox).Tag == null) return;
            string vst = (sender as TextBox).Name;
            // The six count lists are filled in step, one entry per matched slot, so index i means
            // the same slot in each of them; lstdg gets a slot's grid only when that grid is
            // visible, so it can be shorter.
            List<DataGrid> lstdg = new List<DataGrid>();
            List<TextBox> lstprintonly = new List<TextBox>();
            List<TextBox> lstsolo = new List<TextBox>();
            List<TextBox> lstaddresmail = new List<TextBox>();
            List<TextBox> lstdistrod = new List<TextBox>();
            List<TextBox> lstmobo = new List<TextBox>();
            List<TextBox> lstficultments = new List<TextBox>();
            string sgtag = (sender as TextBox).Tag.ToString();
            // A slot joins the pool only if its own print-only box is visible and its Tag text
            // equals the sender's; for example, with slots 1 and 3 sharing a Tag, editing slot 3
            // adds both slots.
            if (textBoxPrintOnly1.Tag.ToString() == sgtag && textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible)
            {
                lstprintonly.Add(textBoxPrintOnly1);
                lstsolo.Add(textBoxSolo1);
                lstaddresmail.Add(textBoxAddressedMail1);
                lstdistrod.Add(textBoxMediaDistribution1);
                lstmobo.Add(textBoxMOBO1);
                lstficultments.Add(textBoxFulfillment1);
                if (dg1.Visibility == System.Windows.Visibility.Visible)
                {
                    lstdg.Add(dg1);
                }
            }
            if (textBoxPrintOnly2.Tag.ToString() == sgtag && textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible)
            {
                lstprintonly.Add(textBoxPrintOnly2);
                lstsolo.Add(textBoxSolo2);
                lstaddresmail.Add(textBoxAddressedMail2);
                lstdistrod.Add(textBoxMediaDistribution2);
                lstmobo.Add(textBoxMOBO2);
                lstficultments.Add(textBoxFulfillment2);
                if (dg2.Visibility == System.Windows.Visibility.Visible)
                {
                    lstdg.Add(dg2);
                }
            }
            if (textBoxPrintOnly3.Tag.ToString() == sgtag && textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible)
            {
                lstprintonly.Add(textBoxPrintOnly3);
                lstsolo.Add(textBoxSolo3);
                lstaddresmail.Add(textBoxAddressedMail3);
                lstdistrod.Add(textBoxMediaDistribution3);
                lstmobo.Add(textBoxMOBO3);
                lstficultments.Add(textBoxFulfillment3);
                if (dg3.Visibility == System.Windows.Visibility.Visible)
                {
                    lstdg.Add(dg3);
                }
            }
            if (textBoxPrintOnly4.Tag.ToString() == sgtag && textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible)
            {
                lstprintonly.Add(textBoxPrintOnly4);
                lstsolo.Add(textBoxSolo4);
                lstaddresmail.Add(textBoxAddressedMail4);
                lstdistrod.Add(textBoxMediaDistribution4);
                lstmobo.Add(textBoxMOBO4);
                lstficultments.Add(textBoxFulfillment4);
                if (dg4.Visibility == System.Windows.Visibility.Visible)
                {
                    lstdg.Add(dg4);
                }
            }
            if (textBoxPrintOnly5.Tag.ToString() == sgtag && textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible)
            {
                lstprintonly.Add(textBoxPrintOnly5);
                lstsolo.Add(textBoxSolo5);
                lstaddresmail.Add(textBoxAddressedMail5);
                lstdistrod.Add(textBoxMediaDistribution5);
                lstmobo.Add(textBoxMOBO5);
                lstficultments.Add(textBoxFulfillment5);
                if (dg5.Visibility == System.Windows.Visibility.Visible)
                {
                    lstdg.Add(dg5);
                }
            }
            if (textBoxPrintOnly6.Tag.ToString() == sgtag && textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible)
            {
                lstprintonly.Add(textBoxPrintOnly6);
                lstsolo.Add(textBoxSolo6);
                lstaddresmail.Add(textBoxAddressedMail6);
                lstdistrod.Add(textBoxMediaDistribution6);
                lstmobo.Add(textBoxMOBO6);
                lstficultments.Add(textBoxFulfillment6);
                if (dg6.Visibility == System.Windows.Visibility.Visible)
                {
                    lstdg.Add(dg6);
                }
            }
            // usu receives the typed total of all matched slots once the loop has accumulated it
            // in suust.
            int usu = 0;
            int suust = 0;
            for (int i = 0; i < lstprintonly.Count; i++)
            {
                int print = 0;
                // Each box is parsed on its own: Convert.ToInt32 throws on empty, non-numeric or
                // out-of-range text, and the catch turns any of these into 0, so one bad box does
                // not spoil the rest.
                try
                {
                    print = Convert.ToInt32(lstprintonly[i].Text.Trim());
                }
                catch
                {
                    print = 0;
                }
                int istd = 0;
                try
                {
                    istd = Convert.ToInt32(lstsolo[i].Text.Trim());
                }
                catch
                {
                    istd = 0;
                }
                int adr = 0;
                try
                {
                    adr = Convert.ToInt32(lstaddresmail[i].Text.Trim());
                }
                catch
                {
                    adr = 0;
                }
                int md = 0;
                try
                {
                    md = Convert.ToInt32(lstdistrod[i].Text.Trim());
                }
                catch
                {
                    md = 0;
                }
                int mb = 0;
                try
                {
                    mb = Convert.ToInt32(lstmobo[i].Text.Trim());
                }
                catch
                {
                    mb = 0;
                }
                int fil = 0;
                try
                {
                    fil = Convert.ToInt32(lstficultments[i].Text.Trim());
                }
                catch
                {
                    fil = 0;
                }
                // Example: a slot with boxes reading 100, 0, 50, blank, 0 and 25 adds 175.
                suust = suust + print + istd + adr + md + mb + fil;
            }
            usu = suust;

            // The typed total is added to the row quantities of the visible matched grids; for
            // example, 175 typed plus 12,170 in grid rows gives 12,345, and ren is then the part
            // left over after whole runs.
            int sum = GetSumQty(lstdg, usu);
            int ren = CalculateRunOut(sum);
            CheckBox cb = null;
            // The check box is selected by the sender's Name, each name mapping to the checkBoxInv
            // with the same number.
            if (vst == "textBoxPrintOnly1")
            {
                cb = checkBoxInv1;
            }
            if (vst == "textBoxPrintOnly2")
            {
                cb = checkBoxInv2;
            }
            if (vst == "textBoxPrintOnly3")
            {
                cb = checkBoxInv3;
            }
            if (vst == "textBoxPrintOnly4")
            {
                cb = checkBoxInv4;
            }
            if (vst == "textBoxPrintOnly5")
            {
                cb = checkBoxInv5;
            }
            if (vst == "textBoxPrintOnly6")
            {
                cb = checkBoxInv6;
            }
            // When checked, inventory is recalculated for the Tag group and ren is not used;
            // otherwise RefreshData applies the run-out and also ends with RecalculateFinancial.
            if (cb.IsChecked.Value)
            {
                CalculateInv(sgtag.Trim());
                RecalculateFinancial();
            }
            else
            {
                RefreshData(lstdg, ren, usu);
            }

            // CalculateMailingQTY runs for all six slots, matched or not, after the grid rows have
            // been changed above.
            CalculateMailingQTY(
                textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1,
                textBoxAddressedMail1, textBoxMediaDistribution1,
                textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(
                textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2,
                textBoxAddressedMail2, textBoxMediaDistribution2,
                textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(
                textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3,
                textBoxAddressedMail3, textBoxMediaDistribution3,
                textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(
                textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4,
                textBoxAddressedMail4, textBoxMediaDistribution4,
                textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(
                textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5,
                textBoxAddressedMail5, textBoxMediaDistribution5,
                textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(
                textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6,
                textBoxAddressedMail6, textBoxMediaDistribution6,
                textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
        /// <summary>
        /// Adds each non-null Quantity over the rows of the given grids, then adds print_only; null
        /// rows and null quantities contribute nothing. Each grid's ItemsSource must be a
        /// List&lt;EnvelopsOrderArea&gt; for the cast. Example: rows of 100, null and 250 with
        /// print_only 50 give 400.
        /// </summary>
        private int GetSumQty(List<DataGrid> grids, int print_only)
        {
            int ret = 0;
            foreach (DataGrid dg in grids)
            {
                List<EnvelopsOrderArea> list = (List<EnvelopsOrderArea>)dg.ItemsSource;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        if (list[i].Quantity != null)
                            ret += list[i].Quantity.Value;
                    }
                }
            }
            ret = ret + print_only;
            return ret;

        }
        /// <summary>
        /// Returns the part of sumqty that does not fill a whole run; the run size is read from
        /// textBoxRunSize and kept in the m_max field.
        /// </summary>
        private int CalculateRunOut(int sumqty)
        {
            int ret = 0;
            try
            {
                m_max = Convert.ToInt32(textBoxRunSize.Text.Trim());
            }
            catch
            {
                // An unreadable run size falls back to m_max_def, and the default is written back
                // so the box shows the value actually used.
                m_max = m_max_def;
                textBoxRunSize.Text = m_max_def.ToString();
            }
            // A zero from the box is replaced the same way, so the modulo below does not divide by
            // that zero.
            if (m_max == 0)
            {
                m_max = m_max_def;
                textBoxRunSize.Text = m_max_def.ToString();
            }
            if (sumqty % m_max == 0)
            {
                ret = 0;
            }
            else
            {
                // n whole runs are removed, leaving the remainder: 12,345 with a run size of 5,000
                // gives n = 2 and 2,345, while exact multiples return 0 above. Integer division
                // truncates toward zero, so a negative total gives a negative remainder.
                int n = sumqty / m_max;
                ret = sumqty - m_max * n;
            }

            return ret;
        }
        /// <summary>
        /// Counts run-out flags over all rows, one for IsRunOut and one for IsRunOutA, so a row
        /// with both counts twice; the result is at least 1 so RefreshData can divide by it.
        /// </summary>
        private int RunOutInGroups(List<DataGrid> grids)
        {
            int ret = 0;
            foreach (DataGrid dg in grids)
            {
                List<EnvelopsOrderArea> list = (List<EnvelopsOrderArea>)dg.ItemsSource;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].IsRunOut)
                    {
                        ret = ret + 1;
                    }
                    if (list[i].IsRunOutA)
                    {
                        ret = ret + 1;
                    }
                }
            }
            if (ret == 0)
                ret = 1;
            return ret;
        }
        /// <summary>
        /// Splits run_out evenly over the run-out flags and writes the reduced values into
        /// ReassignQuantity and ReassignQuantityA of each row, resetting unflagged sides to their
        /// circulation, then recalculates financials.
        /// </summary>
        private void RefreshData(List<DataGrid> grids, int run_out, int print_only)
        {
            // While m_just_loaded is set, neither the rows nor the financials change.
            if (m_just_loaded)
                return;
            int groups = RunOutInGroups(grids);
            // decimal.Round rounds halves to even, so 2,345 over 2 groups is 1,172.5 and becomes
            // 1,172, while 2,347 over 2 is 1,173.5 and becomes 1,174; the shares need not add back
            // to run_out exactly.
            run_out = (int)decimal.Round((decimal)run_out / (decimal)groups, 0);
            foreach (DataGrid dg in grids)
            {
                List<EnvelopsOrderArea> list = (List<EnvelopsOrderArea>)dg.ItemsSource;
                for (int i = 0; i < list.Count; i++)
                {
                    // Only the standard side is a run-out: it loses one share, and the A side is
                    // reset to CirculationApt when IsCirculationAPT holds, else 0.
                    if (list[i].IsRunOut && !list[i].IsRunOutA)
                    {
                        int rt = 0;
                        try
                        {
                            // Both branches subtract from the same number, Quantity's value, since
                            // the first runs only when Circulation equals it; a null there makes
                            // .Value throw, and the catch counts it as 0, so a share of 1,172
                            // yields -1,172.
                            if (list[i].Circulation == list[i].Quantity)
                                rt = list[i].Circulation.Value - run_out;
                            else
                                rt = list[i].Quantity.Value - run_out;
                        }
                        catch
                        {
                            rt = 0 - run_out;
                        }
                        list[i].ReassignQuantity = rt;
                        if (list[i].IsCirculationAPT)
                        {
                            list[i].ReassignQuantityA = list[i].CirculationApt;
                        }
                        else
                        {
                            list[i].ReassignQuantityA = 0;
                        }
                    }
                    else if (!list[i].IsRunOut && list[i].IsRunOutA)
                    {
                        // Mirror of the case above: ReassignQuantityA loses one share and
                        // ReassignQuantity is reset from Circulation when IsCirculation holds,
                        // else 0.
                        int rt = 0;
                        try
                        {
                            if (list[i].CirculationApt == list[i].Quantity)
                                rt = list[i].CirculationApt.Value - run_out;
                            else
                                rt = list[i].Quantity.Value - run_out;
                        }
                        catch
                        {
                            rt = 0 - run_out;
                        }
                        list[i].ReassignQuantityA = rt;
                        if (list[i].IsCirculation)
                        {
                            list[i].ReassignQuantity = list[i].Circulation;
                        }
                        else
                        {
                            list[i].ReassignQuantity = 0;
                        }
                    }
                    else if (list[i].IsRunOut && list[i].IsRunOutA)
                    {
                        // A row flagged on both sides was counted twice in groups, so each side
                        // loses one share; rt is reused for the second value.
                        int rt = 0;
                        try
                        {
                            if (list[i].Circulation == list[i].Quantity)
                                rt = list[i].Circulation.Value - run_out;
                            else
                                rt = list[i].Quantity.Value - run_out;
                        }
                        catch
                        {
                            rt = 0 - run_out;
                        }
                        list[i].ReassignQuantity = rt;
                        try
                        {
                            if (list[i].CirculationApt == list[i].Quantity)
                                rt = list[i].CirculationApt.Value - run_out;
                            else
                                rt = list[i].Quantity.Value - run_out;
                        }
                        catch
                        {
                            rt = 0 - run_out;
                        }
                        list[i].ReassignQuantityA = rt;
                    }
                    else
                    {
                        // Rows with no run-out flag get their circulation values back, or 0 where
                        // the matching flag is off, which overwrites any earlier reduction.
                        if (list[i].IsCirculation)
                        {
                            list[i].ReassignQuantity = list[i].Circulation;
                        }
                        else
                        {
                            list[i].ReassignQuantity = 0;
                        }
                        if (list[i].IsCirculationAPT)
                        {
                            list[i].ReassignQuantityA = list[i].CirculationApt;
                        }
                        else
                        {
                            list[i].ReassignQuantityA = 0;
                        }
                    }
                }
                // Setting ItemsSource to null and back makes the grid regenerate its rows from the
                // same list object, so the changed values are displayed.
                dg.ItemsSource = null;
                dg.ItemsSource = list;
            }
            // Financials are recalculated once, after every grid has been updated.
            RecalculateFinancial();
        }
    }
}
