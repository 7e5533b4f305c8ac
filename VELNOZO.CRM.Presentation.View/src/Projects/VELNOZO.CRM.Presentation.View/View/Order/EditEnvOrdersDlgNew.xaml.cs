/*
 * Recalculates quantities and money for an order dialog that shows up to six parallel slots, each
 * made of a grid (dg1 to dg6) and a row of numbered text boxes. The run-out click handlers for
 * slots 5 and 6 group the clicked slot with every other visible grid that shares its Tag. They
 * also group the text-box rows whose Tag equals that slot's group box. The handlers then pass
 * these groups through GetPrintOnlyByGroup, GetSumQty, CalculateRunOut and RefreshData in that
 * order, and finally rerun CalculateMailingQTY for each of the six slots. CalculateMoney turns the
 * rate and quantity fields into a subtotal and a taxed total, and several TextChanged handlers
 * call it. The remaining helpers validate reassign quantities, sum circulations, check required
 * custom sizes and test numeric text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System.Text.RegularExpressions;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Handles the run-out click for slot 5. The sender is stored in m_sender5 before the
        /// visibility test, so it is recorded even when the handler returns early. Only
        /// Visibility.Hidden stops the work here; a Collapsed grid goes on through the calculation.
        /// </summary>
        private void checkBoxRunOut5_Click(object sender, RoutedEventArgs e)
        {
            m_sender5 = sender;
            if (dg5.Visibility == Visibility.Hidden)
            {
                return;
            }

            // SynchroniseCheckInv runs with the slot's Tag before any grids are gathered or
            // quantities computed. Every grid compared below needs a non-null Tag because ToString
            // is called on it directly.
            SynchroniseCheckInv(dg5.Tag.ToString(), false);
            string eoa_grp_code = dg5.Tag.ToString();
            // dg5 is always the first entry. Other visible grids whose Tag matches dg5's Tag,
            // ignoring case, are appended in the order 1, 2, 3, 4, 6. For example, if dg5.Tag is
            // "ab" and only dg2 is visible with Tag "AB", the list is [dg5, dg2].
            List<DataGrid> list = new List<DataGrid>();
            list.Add(dg5);
            if (dg1.Visibility == Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
            {
                list.Add(dg1);
            }

            if (dg2.Visibility == Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
            {
                list.Add(dg2);
            }

            if (dg3.Visibility == Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
            {
                list.Add(dg3);
            }

            if (dg4.Visibility == Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
            {
                list.Add(dg4);
            }

            if (dg6.Visibility == Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
            {
                list.Add(dg6);
            }

            int result = 0;
            try
            {
                result = Convert.ToInt32(textBoxPrintOnly5.Text.Trim());
            }
            catch
            {
                result = 0;
            }

            // Six parallel lists: print-only, solo, addressed mail, media distribution, MOBO and
            // fulfillment. A slot's six boxes are added together or not at all, so index k means
            // the same slot in every list. Membership depends on the print-only box being visible
            // and on its Tag equalling textBoxGr5.Text exactly. Unlike the grid test above, this
            // comparison is case-sensitive and untrimmed, and slot 5 itself is included only if
            // its own Tag passes it.
            List<TextBox> list2 = new List<TextBox>();
            List<TextBox> list3 = new List<TextBox>();
            List<TextBox> list4 = new List<TextBox>();
            List<TextBox> list5 = new List<TextBox>();
            List<TextBox> list6 = new List<TextBox>();
            List<TextBox> list7 = new List<TextBox>();
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString() == textBoxGr5.Text)
            {
                list2.Add(textBoxPrintOnly1);
                list3.Add(textBoxSolo1);
                list4.Add(textBoxAddressedMail1);
                list5.Add(textBoxMediaDistribution1);
                list6.Add(textBoxMOBO1);
                list7.Add(textBoxFulfillment1);
            }

            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString() == textBoxGr5.Text)
            {
                list2.Add(textBoxPrintOnly2);
                list3.Add(textBoxSolo2);
                list4.Add(textBoxAddressedMail2);
                list5.Add(textBoxMediaDistribution2);
                list6.Add(textBoxMOBO2);
                list7.Add(textBoxFulfillment2);
            }

            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString() == textBoxGr5.Text)
            {
                list2.Add(textBoxPrintOnly3);
                list3.Add(textBoxSolo3);
                list4.Add(textBoxAddressedMail3);
                list5.Add(textBoxMediaDistribution3);
                list6.Add(textBoxMOBO3);
                list7.Add(textBoxFulfillment3);
            }

            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString() == textBoxGr5.Text)
            {
                list2.Add(textBoxPrintOnly4);
                list3.Add(textBoxSolo4);
                list4.Add(textBoxAddressedMail4);
                list5.Add(textBoxMediaDistribution4);
                list6.Add(textBoxMOBO4);
                list7.Add(textBoxFulfillment4);
            }

            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString() == textBoxGr5.Text)
            {
                list2.Add(textBoxPrintOnly5);
                list3.Add(textBoxSolo5);
                list4.Add(textBoxAddressedMail5);
                list5.Add(textBoxMediaDistribution5);
                list6.Add(textBoxMOBO5);
                list7.Add(textBoxFulfillment5);
            }

            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString() == textBoxGr5.Text)
            {
                list2.Add(textBoxPrintOnly6);
                list3.Add(textBoxSolo6);
                list4.Add(textBoxAddressedMail6);
                list5.Add(textBoxMediaDistribution6);
                list6.Add(textBoxMOBO6);
                list7.Add(textBoxFulfillment6);
            }

            // The order matters here. The grouped print-only value feeds both GetSumQty and
            // RefreshData, and CalculateRunOut works on the sum that GetSumQty returns. Reordering
            // these calls would hand stale or zero values to the later steps.
            result = GetPrintOnlyByGroup(list2, list3, list4, list5, list6, list7);
            int sumQty = GetSumQty(list, result);
            int num = CalculateRunOut(sumQty);
            RefreshData(list, num, result);
            // Mailing quantities are recomputed for every slot, including slots outside the group
            // and hidden ones. Placing these calls after RefreshData means they work on whatever
            // RefreshData has just updated.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Handles the run-out click for slot 6 in the same way as slot 5. The differences are that
        /// the grid group is built from dg1 to dg5 around dg6, and the text-box rows are matched
        /// against textBoxGr6.Text. The same rules apply: Hidden stops the handler, Tags must be
        /// set, and grid Tags are compared ignoring case while text-box Tags are compared exactly.
        /// </summary>
        private void checkBoxRunOut6_Click(object sender, RoutedEventArgs e)
        {
            m_sender6 = sender;
            if (dg6.Visibility == Visibility.Hidden)
            {
                return;
            }

            _ = dg6.Tag.ToString();
            SynchroniseCheckInv(dg6.Tag.ToString(), false);
            List<DataGrid> list = new List<DataGrid>();
            list.Add(dg6);
            if (dg1.Visibility == Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
            {
                list.Add(dg1);
            }

            if (dg2.Visibility == Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
            {
                list.Add(dg2);
            }

            if (dg3.Visibility == Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
            {
                list.Add(dg3);
            }

            if (dg4.Visibility == Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
            {
                list.Add(dg4);
            }

            if (dg5.Visibility == Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
            {
                list.Add(dg5);
            }

            int result = 0;
            try
            {
                result = Convert.ToInt32(textBoxPrintOnly6.Text.Trim());
            }
            catch
            {
                result = 0;
            }

            List<TextBox> list2 = new List<TextBox>();
            List<TextBox> list3 = new List<TextBox>();
            List<TextBox> list4 = new List<TextBox>();
            List<TextBox> list5 = new List<TextBox>();
            List<TextBox> list6 = new List<TextBox>();
            List<TextBox> list7 = new List<TextBox>();
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString() == textBoxGr6.Text)
            {
                list2.Add(textBoxPrintOnly1);
                list3.Add(textBoxSolo1);
                list4.Add(textBoxAddressedMail1);
                list5.Add(textBoxMediaDistribution1);
                list6.Add(textBoxMOBO1);
                list7.Add(textBoxFulfillment1);
            }

            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString() == textBoxGr6.Text)
            {
                list2.Add(textBoxPrintOnly2);
                list3.Add(textBoxSolo2);
                list4.Add(textBoxAddressedMail2);
                list5.Add(textBoxMediaDistribution2);
                list6.Add(textBoxMOBO2);
                list7.Add(textBoxFulfillment2);
            }

            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString() == textBoxGr6.Text)
            {
                list2.Add(textBoxPrintOnly3);
                list3.Add(textBoxSolo3);
                list4.Add(textBoxAddressedMail3);
                list5.Add(textBoxMediaDistribution3);
                list6.Add(textBoxMOBO3);
                list7.Add(textBoxFulfillment3);
            }

            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString() == textBoxGr6.Text)
            {
                list2.Add(textBoxPrintOnly4);
                list3.Add(textBoxSolo4);
                list4.Add(textBoxAddressedMail4);
                list5.Add(textBoxMediaDistribution4);
                list6.Add(textBoxMOBO4);
                list7.Add(textBoxFulfillment4);
            }

            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString() == textBoxGr6.Text)
            {
                list2.Add(textBoxPrintOnly5);
                list3.Add(textBoxSolo5);
                list4.Add(textBoxAddressedMail5);
                list5.Add(textBoxMediaDistribution5);
                list6.Add(textBoxMOBO5);
                list7.Add(textBoxFulfillment5);
            }

            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString() == textBoxGr6.Text)
            {
                list2.Add(textBoxPrintOnly6);
                list3.Add(textBoxSolo6);
                list4.Add(textBoxAddressedMail6);
                list5.Add(textBoxMediaDistribution6);
                list6.Add(textBoxMOBO6);
                list7.Add(textBoxFulfillment6);
            }

            result = GetPrintOnlyByGroup(list2, list3, list4, list5, list6, list7);
            int sumQty = GetSumQty(list, result);
            int num = CalculateRunOut(sumQty);
            RefreshData(list, num, result);
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Recomputes the subtotal and total shown in textBlockSub and textBlockTotal. It returns
        /// without touching anything when m_make_calc is false or m_just_loaded is true. The null
        /// check on textBlockSub lets it bail out when it is called before that element is
        /// assigned, for example by a TextChanged event raised while the window is still being
        /// built.
        /// </summary>
        private void CalculateMoney()
        {
            if (!m_make_calc || m_just_loaded || textBlockSub == null)
            {
                return;
            }

            decimal result = 0m;
            decimal result2 = 0m;
            decimal num = 0m;
            decimal result3 = 0m;
            decimal result4 = 0m;
            decimal result5 = 0m;
            decimal result6 = 0m;
            decimal result7 = 0m;
            decimal result8 = 0m;
            decimal result9 = 0m;
            decimal result10 = 0m;
            decimal result11 = 0m;
            decimal result12 = 0m;
            decimal result13 = 0m;
            // Each input below is trimmed and converted, and any exception falls back to zero. An
            // empty or non-numeric field therefore counts as 0 instead of stopping the
            // calculation. Convert.ToDecimal uses the current culture, so the decimal separator
            // follows the user's settings.
            int result16 = 0;
            try
            {
                result16 = Convert.ToInt32(textBlockQTY.Text.Trim());
            }
            catch
            {
                result16 = 0;
            }

            decimal result17 = 0m;
            try
            {
                result17 = Convert.ToDecimal(textBoxShipping.Text.Trim());
            }
            catch
            {
                result17 = 0m;
            }

            decimal result18 = 0m;
            try
            {
                result18 = Convert.ToDecimal(textBoxGIS.Text.Trim());
            }
            catch
            {
                result18 = 0m;
            }

            decimal result19 = 0m;
            try
            {
                result19 = Convert.ToDecimal(textBoxHST.Text.Trim());
            }
            catch
            {
                result19 = 0m;
            }

            // When checkBoxRate is checked, the subtotal is itemised as each rate times its
            // matching quantity block. Otherwise textBoxRate holds a flat total for the whole
            // order.
            if (checkBoxRate.IsChecked.Value)
            {
                try
                {
                    result2 = Convert.ToDecimal(textBoxRate.Text.Trim());
                }
                catch
                {
                    result2 = 0m;
                }

                try
                {
                    result5 = Convert.ToDecimal(textBoxSoloRate.Text.Trim());
                }
                catch
                {
                    result5 = 0m;
                }

                try
                {
                    num = Convert.ToDecimal(textBoxPORate.Text.Trim());
                }
                catch
                {
                    num = 0m;
                }

                try
                {
                    result3 = Convert.ToDecimal(textBoxAddressedMailRate.Text.Trim());
                }
                catch
                {
                    result3 = 0m;
                }

                try
                {
                    result4 = Convert.ToDecimal(textBoxMediaDistributionRate.Text.Trim());
                }
                catch
                {
                    result4 = 0m;
                }

                try
                {
                    result6 = Convert.ToDecimal(textBoxMOBORate.Text.Trim());
                }
                catch
                {
                    result6 = 0m;
                }

                try
                {
                    result7 = Convert.ToDecimal(textBoxFulfillmentRate.Text.Trim());
                }
                catch
                {
                    result7 = 0m;
                }

                int result20 = 0;
                try
                {
                    result20 = Convert.ToInt32(textBlockZonesQty.Text.Trim());
                }
                catch
                {
                    result20 = 0;
                }

                int result21 = 0;
                try
                {
                    result21 = Convert.ToInt32(textBlockPOQty.Text.Trim());
                }
                catch
                {
                    result21 = 0;
                }

                int result22 = 0;
                try
                {
                    result22 = Convert.ToInt32(textBlockSoloQty.Text.Trim());
                }
                catch
                {
                    result22 = 0;
                }

                int result23 = 0;
                try
                {
                    result23 = Convert.ToInt32(textBlockAddr_MailQty.Text.Trim());
                }
                catch
                {
                    result23 = 0;
                }

                int result24 = 0;
                try
                {
                    result24 = Convert.ToInt32(textBlockMedia_DistQty.Text.Trim());
                }
                catch
                {
                    result24 = 0;
                }

                int result25 = 0;
                try
                {
                    result25 = Convert.ToInt32(textBlockMOBOQty.Text.Trim());
                }
                catch
                {
                    result25 = 0;
                }

                int result26 = 0;
                try
                {
                    result26 = Convert.ToInt32(textBlockFulfillmentQty.Text.Trim());
                }
                catch
                {
                    result26 = 0;
                }

                // Each product below is one line of the itemised subtotal. Solo pieces are charged
                // the print-only rate plus the solo rate. For example, a rate of 0.10 on 1000 zone
                // pieces gives 100. A print-only rate of 0.05 on 200 pieces gives 10. A solo rate
                // of 0.03 on 100 pieces gives 100 × (0.05 + 0.03) = 8. With every other rate at
                // zero, the subtotal is 118.
                decimal num2 = result2 * (decimal)result20;
                result8 = num * (decimal)result21;
                result9 = (decimal)result22 * (num + result5);
                result10 = result3 * (decimal)result23;
                result11 = result4 * (decimal)result24;
                result12 = result6 * (decimal)result25;
                result13 = result7 * (decimal)result26;
                result = num2 + result8 + result9 + result10 + result11 + result12 + result13;
            }
            else
            {
                // In flat mode the entered rate is the subtotal itself. result2 becomes the cost
                // per piece, that rate divided by textBlockQTY. A quantity of 0, including one
                // that failed to parse, yields 0 and avoids a division by zero. For example, 250
                // over 10000 pieces gives 0.025.
                try
                {
                    result = Convert.ToDecimal(textBoxRate.Text.Trim());
                }
                catch
                {
                    result = 0m;
                }

                result2 = result16 != 0 ? result / (decimal)result16 : 0m;
            }

            // Tax is the HST percentage applied to the subtotal plus shipping plus GIS. For
            // example, 118 + 10 + 2 = 130, and at an HST of 13 the tax is 16.9, so the total is
            // 146.90.
            decimal result27 = (result + result17 + result18) * result19 / 100m;
            decimal d = result + result17 + result18 + result27;
            // In itemised mode textBlockSub shows the subtotal with two decimals. In flat mode it
            // shows the per-piece cost with seven decimals, because that value is usually a small
            // fraction. The "N" formats also insert group separators, so these strings are not
            // plain numbers.
            if (checkBoxRate.IsChecked.Value)
            {
                textBlockSub.Text = result.ToString("N2");
            }
            else
            {
                textBlockSub.Text = result2.ToString("N7");
            }

            textBlockTotal.Text = d.ToString("N2");
        }

        /// <summary>
        /// Each of these handlers recomputes the money figures whenever its field changes. Any
        /// guard in CalculateMoney also applies to them.
        /// </summary>
        private void textBoxRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            CalculateMoney();
        }

        private void textBoxHST_TextChanged(object sender, TextChangedEventArgs e)
        {
            CalculateMoney();
        }

        private void textBoxShipping_TextChanged(object sender, TextChangedEventArgs e)
        {
            CalculateMoney();
        }

        private void textBoxGIS_TextChanged(object sender, TextChangedEventArgs e)
        {
            CalculateMoney();
        }

        /// <summary>
        /// Checks the visible grids in the order 1 to 6 and stops at the first one that fails. With
        /// no visible grid it returns true. Each visible grid's ItemsSource must be a
        /// List&lt;EnvelopsOrderArea&gt;; any other type makes the cast throw.
        /// </summary>
        private bool ValidateReassignQuantity()
        {
            bool result = true;
            if (dg1.Visibility == Visibility.Visible)
            {
                List<EnvelopsOrderArea> envelopsOrderAreas = (List<EnvelopsOrderArea>)dg1.ItemsSource;
                result = ValidateReassignQuantity(envelopsOrderAreas);
                if (!result)
                {
                    return result;
                }
            }

            if (dg2.Visibility == Visibility.Visible)
            {
                List<EnvelopsOrderArea> envelopsOrderAreas2 = (List<EnvelopsOrderArea>)dg2.ItemsSource;
                result = ValidateReassignQuantity(envelopsOrderAreas2);
                if (!result)
                {
                    return result;
                }
            }

            if (dg3.Visibility == Visibility.Visible)
            {
                List<EnvelopsOrderArea> envelopsOrderAreas3 = (List<EnvelopsOrderArea>)dg3.ItemsSource;
                result = ValidateReassignQuantity(envelopsOrderAreas3);
                if (!result)
                {
                    return result;
                }
            }

            if (dg4.Visibility == Visibility.Visible)
            {
                List<EnvelopsOrderArea> envelopsOrderAreas4 = (List<EnvelopsOrderArea>)dg4.ItemsSource;
                result = ValidateReassignQuantity(envelopsOrderAreas4);
                if (!result)
                {
                    return result;
                }
            }

            if (dg5.Visibility == Visibility.Visible)
            {
                List<EnvelopsOrderArea> envelopsOrderAreas5 = (List<EnvelopsOrderArea>)dg5.ItemsSource;
                result = ValidateReassignQuantity(envelopsOrderAreas5);
                if (!result)
                {
                    return result;
                }
            }

            if (dg6.Visibility == Visibility.Visible)
            {
                List<EnvelopsOrderArea> envelopsOrderAreas6 = (List<EnvelopsOrderArea>)dg6.ItemsSource;
                result = ValidateReassignQuantity(envelopsOrderAreas6);
                return result;
            }

            return result;
        }

        /// <summary>
        /// Returns false as soon as a row has ReassignQuantity or ReassignQuantityA set to a
        /// negative value. Null values and zero pass. An empty list returns true. For example, a
        /// row with ReassignQuantity null and ReassignQuantityA -5 fails.
        /// </summary>
        private bool ValidateReassignQuantity(List<EnvelopsOrderArea> lstEnvelopsOrderArea)
        {
            bool result = true;
            for (int i = 0; i < lstEnvelopsOrderArea.Count; i++)
            {
                int? reassignQuantity = lstEnvelopsOrderArea[i].ReassignQuantity;
                int num = 0;
                // GetValueOrDefault turns null into 0, and the HasValue test ensures a null value
                // never counts as negative. Only a value that is present and below zero reaches
                // the return false.
                if (!(reassignQuantity.GetValueOrDefault() < num && reassignQuantity.HasValue))
                {
                    reassignQuantity = lstEnvelopsOrderArea[i].ReassignQuantityA;
                    num = 0;
                    if (!(reassignQuantity.GetValueOrDefault() < num && reassignQuantity.HasValue))
                    {
                        continue;
                    }
                }

                return false;
            }

            return result;
        }

        /// <summary>
        /// Sums Circulation into HCirc and CirculationApt into APTCirc over every row, skipping
        /// null values. An empty list leaves both sums at 0. For example, rows with (100, null) and
        /// (50, 20) give HCirc 150 and APTCirc 20.
        /// </summary>
        private void GetCirculations(List<EnvelopsOrderArea> lstEnvelopsOrderArea, out int HCirc, out int APTCirc)
        {
            HCirc = 0;
            APTCirc = 0;
            for (int i = 0; i < lstEnvelopsOrderArea.Count; i++)
            {
                if (lstEnvelopsOrderArea[i].Circulation.HasValue)
                {
                    HCirc += lstEnvelopsOrderArea[i].Circulation.Value;
                }

                if (lstEnvelopsOrderArea[i].CirculationApt.HasValue)
                {
                    APTCirc += lstEnvelopsOrderArea[i].CirculationApt.Value;
                }
            }
        }

        /// <summary>
        /// Returns false when any slot shows its custom-size label and the matching text box is
        /// empty or only whitespace. The label's visibility, not the text box's, decides whether
        /// the field is required. When no label is visible the method returns true.
        /// </summary>
        private bool CheckCustSize()
        {
            if ((lblCustSize1.Visibility == Visibility.Visible && textBoxCustSize1.Text.Trim() == string.Empty) || (lblCustSize2.Visibility == Visibility.Visible && textBoxCustSize2.Text.Trim() == string.Empty) || (lblCustSize3.Visibility == Visibility.Visible && textBoxCustSize3.Text.Trim() == string.Empty) || (lblCustSize4.Visibility == Visibility.Visible && textBoxCustSize4.Text.Trim() == string.Empty) || (lblCustSize5.Visibility == Visibility.Visible && textBoxCustSize5.Text.Trim() == string.Empty) || (lblCustSize6.Visibility == Visibility.Visible && textBoxCustSize6.Text.Trim() == string.Empty))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The pattern allows an optional sign, optional leading digits, at most one dot, and then
        /// at least one digit. "12", "-3.5" and ".5" match, while "5.", "1,000", "1e3" and the
        /// empty string do not. A new Regex is built on every call.
        /// </summary>
        private bool IsNumber(string text)
        {
            Regex regex = new Regex("^[-+]?[0-9]*\\.?[0-9]+$");
            return regex.IsMatch(text);
        }
    }
}
