/*
 * Recalculates quantities on an order dialog laid out as six numbered rows, each with several text
 * boxes, a checkBoxInv and a data grid. Three TextChanged handlers follow one path. Each groups
 * every visible row whose print-only box carries the same Tag as the edited box and adds up the
 * six quantity boxes of those rows. It then passes the total through GetSumQty and
 * CalculateRunOut. The edited row's checkBoxInv then chooses between CalculateInv plus
 * RecalculateFinancial and RefreshData, and the handler ends by calling CalculateMailingQTY on all
 * six rows. CleanAll resets the reassign quantities and run-out flags of the EnvelopsOrderArea
 * rows bound to a grid and then rebinds it.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : System.Windows.Window
    {
        /// <summary>
        /// Handles a text change in a media distribution box. Rows are linked through Tag rather
        /// than by position. The edited box's Tag decides which of the six rows count toward one
        /// shared total, so an edit in row 2 can also pull rows 1 and 5 into the sum when they
        /// carry the same Tag.
        /// </summary>
        private void textBoxMediaDistribution1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Returns early for senders that are not text boxes, are hidden or collapsed, or have
            // no Tag. The Tag is required below because it is compared against every row's
            // print-only box.
            if (sender as TextBox == null) return;
            if ((sender as TextBox).Visibility != Visibility.Visible) return;
            if ((sender as TextBox).Tag == null) return;

            // The name is kept only to pick the matching checkBoxInv later; grouping itself uses
            // the Tag, not the row number.
            string objName = (sender as TextBox).Name;

            // These are parallel lists. Index i in each of the six text-box lists refers to the
            // same row, because each matching row below adds one box to every list at once. The
            // grid list can be shorter, since a row's grid joins only while that grid is visible.
            List<DataGrid> targetDataGrids = new List<DataGrid>();
            List<TextBox> targetTextBoxPrintOnly = new List<TextBox>();
            List<TextBox> targetTextBoxSolo = new List<TextBox>();
            List<TextBox> targetTextBoxAddressedMail = new List<TextBox>();
            List<TextBox> targetTextBoxMediaDistribution = new List<TextBox>();
            List<TextBox> targetTextBoxMOBO = new List<TextBox>();
            List<TextBox> targetTextBoxTextBoxFulfillment = new List<TextBox>();

            // Tags are compared as strings, so tags of different types with equal text still
            // match. Example: Tag "A" on the sender selects every visible row whose
            // textBoxPrintOnly Tag is also "A".
            var tag = (sender as TextBox).Tag.ToString();

            // Row 1 joins the group only when its print-only box both carries the matching Tag and
            // is visible. That one box stands for the whole row; the visibility of the row's other
            // boxes is not checked.
            if (textBoxPrintOnly1.Tag.ToString() == tag && textBoxPrintOnly1.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly1);
                targetTextBoxSolo.Add(this.textBoxSolo1);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail1);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution1);
                targetTextBoxMOBO.Add(this.textBoxMOBO1);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment1);

                // A hidden or collapsed grid leaves the row's quantities in the sum but keeps that
                // grid out of the list handed to GetSumQty and RefreshData.
                if (dg1.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg1);
                }
            }


            // Rows 2 to 6 repeat the row 1 test with their own controls. The group is therefore
            // built in row order 1 to 6 and can hold anywhere from zero to six rows.
            if (textBoxPrintOnly2.Tag.ToString() == tag && textBoxPrintOnly2.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly2);
                targetTextBoxSolo.Add(this.textBoxSolo2);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail2);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution2);
                targetTextBoxMOBO.Add(this.textBoxMOBO2);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment2);

                if (dg2.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg2);
                }
            }

            if (textBoxPrintOnly3.Tag.ToString() == tag && textBoxPrintOnly3.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly3);
                targetTextBoxSolo.Add(this.textBoxSolo3);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail3);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution3);
                targetTextBoxMOBO.Add(this.textBoxMOBO3);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment3);

                if (dg3.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg3);
                }
            }

            if (textBoxPrintOnly4.Tag.ToString() == tag && textBoxPrintOnly4.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly4);
                targetTextBoxSolo.Add(this.textBoxSolo4);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail4);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution4);
                targetTextBoxMOBO.Add(this.textBoxMOBO4);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment4);

                if (dg4.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Tag.ToString() == tag && textBoxPrintOnly5.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly5);
                targetTextBoxSolo.Add(this.textBoxSolo5);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail5);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution5);
                targetTextBoxMOBO.Add(this.textBoxMOBO5);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment5);

                if (dg5.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Tag.ToString() == tag && textBoxPrintOnly6.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly6);
                targetTextBoxSolo.Add(this.textBoxSolo6);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail6);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution6);
                targetTextBoxMOBO.Add(this.textBoxMOBO6);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment6);

                if (dg6.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg6);
                }
            }

            // circulationSum2 collects the running total; circulationSum1 receives it after the
            // loop and is the value passed on.
            int circulationSum1 = 0;
            int circulationSum2 = 0;

            // Sums all six quantity boxes of every grouped row. Example: row 1 holds 100, 0, 50,
            // an empty box, 20 and 0, giving 170; row 3 holds 10 in each box, giving 60; the total
            // is 230. With no matching row the loop does not run and the total stays 0.
            for (int i = 0; i < targetTextBoxPrintOnly.Count; i++)
            {
                int temp_payAmount_PrintOnly = 0;
                try
                {
                    // Text is trimmed first, so padded input such as " 40 " still parses.
                    // Convert.ToInt32 throws on empty text, on text such as "12a", and on values
                    // outside the int range. Each of those is caught and counted as 0, so the
                    // recalculation does not stop.
                    temp_payAmount_PrintOnly = Convert.ToInt32(targetTextBoxPrintOnly[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_PrintOnly = 0;
                }

                int temp_payAmount_Solo = 0;
                try
                {
                    temp_payAmount_Solo = Convert.ToInt32(targetTextBoxSolo[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_Solo = 0;
                }

                int temp_payAmount_AddressedMail = 0;
                try
                {
                    temp_payAmount_AddressedMail = Convert.ToInt32(targetTextBoxAddressedMail[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_AddressedMail = 0;
                }

                int temp_payAmount_MediaDistribution = 0;
                try
                {
                    temp_payAmount_MediaDistribution = Convert.ToInt32(targetTextBoxMediaDistribution[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_MediaDistribution = 0;
                }

                int temp_payAmount_MOBO = 0;
                try
                {
                    temp_payAmount_MOBO = Convert.ToInt32(targetTextBoxMOBO[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_MOBO = 0;
                }

                int temp_payAmount_Fulfillment = 0;
                try
                {
                    // The fulfillment value is read at the same index i, so it belongs to the same
                    // row as the other five values read above.
                    temp_payAmount_Fulfillment = Convert.ToInt32(targetTextBoxTextBoxFulfillment[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_Fulfillment = 0;
                }
                // Negative entries parse and lower the total, since only parse failures are mapped
                // to 0.
                circulationSum2 = circulationSum2 + temp_payAmount_PrintOnly + temp_payAmount_Solo + temp_payAmount_AddressedMail + temp_payAmount_MediaDistribution + temp_payAmount_MOBO + temp_payAmount_Fulfillment;
            }

            circulationSum1 = circulationSum2;

            // GetSumQty receives only the visible grids of the group together with the box total.
            // Its result feeds CalculateRunOut, whose value is used only on the RefreshData branch
            // below.
            int AddQuant = GetSumQty(targetDataGrids, circulationSum1);

            int runOutInd = CalculateRunOut(AddQuant);

            // The edited box is mapped to its row's check box by control name, so this handler
            // expects to be attached to boxes named textBoxMediaDistribution1 through
            // textBoxMediaDistribution6.
            CheckBox ch = null;

            if (objName == "textBoxMediaDistribution1")
                ch = checkBoxInv1;
            if (objName == "textBoxMediaDistribution2")
                ch = checkBoxInv2;
            if (objName == "textBoxMediaDistribution3")
                ch = checkBoxInv3;
            if (objName == "textBoxMediaDistribution4")
                ch = checkBoxInv4;
            if (objName == "textBoxMediaDistribution5")
                ch = checkBoxInv5;
            if (objName == "textBoxMediaDistribution6")
                ch = checkBoxInv6;

            // When checked, CalculateInv receives the trimmed Tag, so it works on the whole Tag
            // group, and RecalculateFinancial runs after it. When unchecked, RefreshData receives
            // the visible grids, the run-out value and the box total. Only the edited row's check
            // box decides, even when other rows of the same group are set differently.
            if (ch.IsChecked.Value)
            {
                this.CalculateInv(tag.Trim());
                this.RecalculateFinancial();
            }
            else
                RefreshData(targetDataGrids, runOutInd, circulationSum1);

            // Runs for all six rows regardless of Tag or visibility, and after either branch, so
            // each row is recomputed from the values just written. Each call receives one row's
            // textBoxCustSize, its six quantity boxes, textBoxInv and grid, in that order.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Follows the same steps as the media distribution handler, starting from a MOBO box. Only
        /// the names compared when picking checkBoxInv differ, so an edit here reaches the same
        /// grouping, total and branch.
        /// </summary>
        private void textBoxMOBO1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender as TextBox == null) return;
            if ((sender as TextBox).Visibility != Visibility.Visible) return;
            if ((sender as TextBox).Tag == null) return;

            string objName = (sender as TextBox).Name;

            List<DataGrid> targetDataGrids = new List<DataGrid>();
            List<TextBox> targetTextBoxPrintOnly = new List<TextBox>();
            List<TextBox> targetTextBoxSolo = new List<TextBox>();
            List<TextBox> targetTextBoxAddressedMail = new List<TextBox>();
            List<TextBox> targetTextBoxMediaDistribution = new List<TextBox>();
            List<TextBox> targetTextBoxMOBO = new List<TextBox>();
            List<TextBox> targetTextBoxTextBoxFulfillment = new List<TextBox>();

            // Grouping again uses the Tag, so a MOBO edit in one row updates the total for every
            // visible row that shares that Tag.
            var tag = (sender as TextBox).Tag.ToString();

            if (textBoxPrintOnly1.Tag.ToString() == tag && textBoxPrintOnly1.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly1);
                targetTextBoxSolo.Add(this.textBoxSolo1);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail1);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution1);
                targetTextBoxMOBO.Add(this.textBoxMOBO1);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment1);

                if (dg1.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg1);
                }
            }

            if (textBoxPrintOnly2.Tag.ToString() == tag && textBoxPrintOnly2.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly2);
                targetTextBoxSolo.Add(this.textBoxSolo2);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail2);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution2);
                targetTextBoxMOBO.Add(this.textBoxMOBO2);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment2);

                if (dg2.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg2);
                }
            }

            if (textBoxPrintOnly3.Tag.ToString() == tag && textBoxPrintOnly3.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly3);
                targetTextBoxSolo.Add(this.textBoxSolo3);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail3);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution3);
                targetTextBoxMOBO.Add(this.textBoxMOBO3);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment3);

                if (dg3.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg3);
                }
            }

            if (textBoxPrintOnly4.Tag.ToString() == tag && textBoxPrintOnly4.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly4);
                targetTextBoxSolo.Add(this.textBoxSolo4);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail4);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution4);
                targetTextBoxMOBO.Add(this.textBoxMOBO4);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment4);

                if (dg4.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Tag.ToString() == tag && textBoxPrintOnly5.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly5);
                targetTextBoxSolo.Add(this.textBoxSolo5);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail5);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution5);
                targetTextBoxMOBO.Add(this.textBoxMOBO5);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment5);

                if (dg5.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Tag.ToString() == tag && textBoxPrintOnly6.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly6);
                targetTextBoxSolo.Add(this.textBoxSolo6);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail6);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution6);
                targetTextBoxMOBO.Add(this.textBoxMOBO6);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment6);

                if (dg6.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg6);
                }
            }

            int circulationSum1 = 0;
            int circulationSum2 = 0;

            // Each box uses the same trim, parse or zero rule. The total covers all six columns,
            // not only MOBO, so for one group it comes out the same whichever box was edited.
            for (int i = 0; i < targetTextBoxPrintOnly.Count; i++)
            {
                int temp_payAmount_PrintOnly = 0;
                try
                {
                    temp_payAmount_PrintOnly = Convert.ToInt32(targetTextBoxPrintOnly[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_PrintOnly = 0;
                }

                int temp_payAmount_Solo = 0;
                try
                {
                    temp_payAmount_Solo = Convert.ToInt32(targetTextBoxSolo[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_Solo = 0;
                }

                int temp_payAmount_AddressedMail = 0;
                try
                {
                    temp_payAmount_AddressedMail = Convert.ToInt32(targetTextBoxAddressedMail[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_AddressedMail = 0;
                }

                int temp_payAmount_MediaDistribution = 0;
                try
                {
                    temp_payAmount_MediaDistribution = Convert.ToInt32(targetTextBoxMediaDistribution[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_MediaDistribution = 0;
                }

                int temp_payAmount_MOBO = 0;
                try
                {
                    temp_payAmount_MOBO = Convert.ToInt32(targetTextBoxMOBO[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_MOBO = 0;
                }

                int temp_payAmount_Fulfillment = 0;
                try
                {
                    temp_payAmount_Fulfillment = Convert.ToInt32(targetTextBoxTextBoxFulfillment[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_Fulfillment = 0;
                }
                circulationSum2 = circulationSum2 + temp_payAmount_PrintOnly + temp_payAmount_Solo + temp_payAmount_AddressedMail + temp_payAmount_MediaDistribution + temp_payAmount_MOBO + temp_payAmount_Fulfillment;
            }

            circulationSum1 = circulationSum2;

            // The grid list and the total come from the same group, so GetSumQty sees exactly the
            // rows whose boxes were summed, minus any with hidden grids.
            int AddQuant = GetSumQty(targetDataGrids, circulationSum1);

            int runOutInd = CalculateRunOut(AddQuant);

            CheckBox ch = null;

            // The names checked here are textBoxMOBO1 to textBoxMOBO6; the digit in the name
            // decides which checkBoxInv controls the branch.
            if (objName == "textBoxMOBO1")
                ch = checkBoxInv1;
            if (objName == "textBoxMOBO2")
                ch = checkBoxInv2;
            if (objName == "textBoxMOBO3")
                ch = checkBoxInv3;
            if (objName == "textBoxMOBO4")
                ch = checkBoxInv4;
            if (objName == "textBoxMOBO5")
                ch = checkBoxInv5;
            if (objName == "textBoxMOBO6")
                ch = checkBoxInv6;

            // Branches as in the media distribution handler: CalculateInv and RecalculateFinancial
            // when checked, RefreshData with the run-out value otherwise.
            if (ch.IsChecked.Value)
            {
                this.CalculateInv(tag.Trim());
                this.RecalculateFinancial();
            }
            else
                RefreshData(targetDataGrids, runOutInd, circulationSum1);

            // All six rows are recomputed after the branch, in row order, whether or not they
            // belong to the edited Tag group.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Follows the same steps as the other two handlers, starting from a fulfillment box. Only
        /// the sender names matched against checkBoxInv1 to checkBoxInv6 differ.
        /// </summary>
        private void textBoxFulfillment1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender as TextBox == null) return;
            if ((sender as TextBox).Visibility != Visibility.Visible) return;
            if ((sender as TextBox).Tag == null) return;

            string objName = (sender as TextBox).Name;

            List<DataGrid> targetDataGrids = new List<DataGrid>();
            List<TextBox> targetTextBoxPrintOnly = new List<TextBox>();
            List<TextBox> targetTextBoxSolo = new List<TextBox>();
            List<TextBox> targetTextBoxAddressedMail = new List<TextBox>();
            List<TextBox> targetTextBoxMediaDistribution = new List<TextBox>();
            List<TextBox> targetTextBoxMOBO = new List<TextBox>();
            List<TextBox> targetTextBoxTextBoxFulfillment = new List<TextBox>();

            // The edited box's Tag again selects which rows are summed. A fulfillment edit in row
            // 4 with Tag "B" sums every visible row tagged "B".
            var tag = (sender as TextBox).Tag.ToString();

            if (textBoxPrintOnly1.Tag.ToString() == tag && textBoxPrintOnly1.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly1);
                targetTextBoxSolo.Add(this.textBoxSolo1);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail1);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution1);
                targetTextBoxMOBO.Add(this.textBoxMOBO1);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment1);

                if (dg1.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg1);
                }
            }


            if (textBoxPrintOnly2.Tag.ToString() == tag && textBoxPrintOnly2.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly2);
                targetTextBoxSolo.Add(this.textBoxSolo2);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail2);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution2);
                targetTextBoxMOBO.Add(this.textBoxMOBO2);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment2);

                if (dg2.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg2);
                }
            }

            if (textBoxPrintOnly3.Tag.ToString() == tag && textBoxPrintOnly3.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly3);
                targetTextBoxSolo.Add(this.textBoxSolo3);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail3);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution3);
                targetTextBoxMOBO.Add(this.textBoxMOBO3);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment3);

                if (dg3.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg3);
                }
            }

            if (textBoxPrintOnly4.Tag.ToString() == tag && textBoxPrintOnly4.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly4);
                targetTextBoxSolo.Add(this.textBoxSolo4);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail4);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution4);
                targetTextBoxMOBO.Add(this.textBoxMOBO4);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment4);

                if (dg4.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Tag.ToString() == tag && textBoxPrintOnly5.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly5);
                targetTextBoxSolo.Add(this.textBoxSolo5);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail5);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution5);
                targetTextBoxMOBO.Add(this.textBoxMOBO5);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment5);

                if (dg5.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Tag.ToString() == tag && textBoxPrintOnly6.Visibility == Visibility.Visible)
            {
                targetTextBoxPrintOnly.Add(this.textBoxPrintOnly6);
                targetTextBoxSolo.Add(this.textBoxSolo6);
                targetTextBoxAddressedMail.Add(this.textBoxAddressedMail6);
                targetTextBoxMediaDistribution.Add(this.textBoxMediaDistribution6);
                targetTextBoxMOBO.Add(this.textBoxMOBO6);
                targetTextBoxTextBoxFulfillment.Add(this.textBoxFulfillment6);

                if (dg6.Visibility == Visibility.Visible)
                {
                    targetDataGrids.Add(dg6);
                }
            }

            int circulationSum1 = 0;
            int circulationSum2 = 0;

            // Same per-box rule: trimmed text is parsed, and a parse failure counts as 0, so one
            // bad box does not zero the rest of the row.
            for (int i = 0; i < targetTextBoxPrintOnly.Count; i++)
            {
                int temp_payAmount_PrintOnly = 0;
                try
                {
                    temp_payAmount_PrintOnly = Convert.ToInt32(targetTextBoxPrintOnly[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_PrintOnly = 0;
                }

                int temp_payAmount_Solo = 0;
                try
                {
                    temp_payAmount_Solo = Convert.ToInt32(targetTextBoxSolo[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_Solo = 0;
                }

                int temp_payAmount_AddressedMail = 0;
                try
                {
                    temp_payAmount_AddressedMail = Convert.ToInt32(targetTextBoxAddressedMail[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_AddressedMail = 0;
                }

                int temp_payAmount_MediaDistribution = 0;
                try
                {
                    temp_payAmount_MediaDistribution = Convert.ToInt32(targetTextBoxMediaDistribution[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_MediaDistribution = 0;
                }

                int temp_payAmount_MOBO = 0;
                try
                {
                    temp_payAmount_MOBO = Convert.ToInt32(targetTextBoxMOBO[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_MOBO = 0;
                }

                int temp_payAmount_Fulfillment = 0;
                try
                {
                    temp_payAmount_Fulfillment = Convert.ToInt32(targetTextBoxTextBoxFulfillment[i].Text.Trim());
                }
                catch
                {
                    temp_payAmount_Fulfillment = 0;
                }
                circulationSum2 = circulationSum2 + temp_payAmount_PrintOnly + temp_payAmount_Solo + temp_payAmount_AddressedMail + temp_payAmount_MediaDistribution + temp_payAmount_MOBO + temp_payAmount_Fulfillment;
            }

            circulationSum1 = circulationSum2;

            // The run-out value is derived from the combined quantity before the branch, but only
            // the unchecked path consumes it.
            int AddQuant = GetSumQty(targetDataGrids, circulationSum1);

            int runOutInd = CalculateRunOut(AddQuant);

            CheckBox ch = null;

            // The names checked here are textBoxFulfillment1 to textBoxFulfillment6, one per row,
            // each paired with the checkBoxInv of the same number.
            if (objName == "textBoxFulfillment1")
                ch = checkBoxInv1;
            if (objName == "textBoxFulfillment2")
                ch = checkBoxInv2;
            if (objName == "textBoxFulfillment3")
                ch = checkBoxInv3;
            if (objName == "textBoxFulfillment4")
                ch = checkBoxInv4;
            if (objName == "textBoxFulfillment5")
                ch = checkBoxInv5;
            if (objName == "textBoxFulfillment6")
                ch = checkBoxInv6;

            // The check box state picks the recalculation path. CalculateInv works from the Tag,
            // while RefreshData works from the grids and totals gathered above.
            if (ch.IsChecked.Value)
            {
                this.CalculateInv(tag.Trim());
                this.RecalculateFinancial();
            }
            else
                RefreshData(targetDataGrids, runOutInd, circulationSum1);

            // Every row's mailing quantity is refreshed last, so it reflects whatever either
            // branch changed.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Recalculates through CalculateMoney on every click. It reads nothing from the sender or
        /// the event arguments, so checking and unchecking trigger the same call.
        /// </summary>
        private void checkBoxRate_Click(object sender, RoutedEventArgs e)
        {
            CalculateMoney();
        }

        /// <summary>
        /// Resets every EnvelopsOrderArea row bound to the grid. It clears both run-out flags, sets
        /// the reassign quantities from the circulation values that the row's flags select, and
        /// then rebinds the grid so the reset shows.
        /// </summary>
        private void CleanAll(DataGrid grid)
        {
            // This is a direct cast, so ItemsSource must be a List<EnvelopsOrderArea> or null; any
            // other collection type throws InvalidCastException. The list is edited in place, so
            // the reset applies to the same objects the grid holds.
            var temp = (List<EnvelopsOrderArea>)grid.ItemsSource;

            // A grid with no items source is left as it is, binding included.
            if (temp == null)
                return;

            for (int i = 0; i < temp.Count; i++)
            {
                // Both run-out flags are cleared for every row before the circulation flags are
                // considered.
                temp[i].IsRunOut = false;
                temp[i].IsRunOutA = false;
                // When only IsCirculation is set, ReassignQuantity copies Circulation and
                // ReassignQuantityA is zeroed. Example: Circulation 500 and CirculationApt 120
                // give 500 and 0.
                if (temp[i].IsCirculation == true && temp[i].IsCirculationAPT == false)
                {
                    // A missing Circulation value becomes 0 rather than being copied.
                    if (temp[i].Circulation != null)
                    {
                        temp[i].ReassignQuantity = temp[i].Circulation;
                    }
                    else
                    {
                        temp[i].ReassignQuantity = 0;
                    }
                    temp[i].ReassignQuantityA = 0;
                }
                else if (temp[i].IsCirculation == false && temp[i].IsCirculationAPT == true)
                {
                    // When only IsCirculationAPT is set, this mirrors the case above:
                    // ReassignQuantityA copies CirculationApt (120 in the example) and
                    // ReassignQuantity is zeroed.
                    if (temp[i].CirculationApt != null)
                    {
                        temp[i].ReassignQuantityA = temp[i].CirculationApt;
                    }
                    else
                    {
                        temp[i].ReassignQuantityA = 0;
                    }
                    temp[i].ReassignQuantity = 0;
                }
                else if (temp[i].IsCirculation == true && temp[i].IsCirculationAPT == true)
                {
                    // When both flags are set, each quantity copies its own circulation value,
                    // giving 500 and 120 in the example. Each falls back to 0 when its value is
                    // missing.
                    if (temp[i].Circulation != null)
                    {
                        temp[i].ReassignQuantity = temp[i].Circulation;
                    }
                    else
                    {
                        temp[i].ReassignQuantity = 0;
                    }
                    if (temp[i].CirculationApt != null)
                    {
                        temp[i].ReassignQuantityA = temp[i].CirculationApt;
                    }
                    else
                    {
                        temp[i].ReassignQuantityA = 0;
                    }
                }
                else
                {
                    // Any other combination of flags, including neither set, zeroes both
                    // quantities.
                    temp[i].ReassignQuantityA = 0;
                    temp[i].ReassignQuantity = 0;
                }
            }

            // Clearing ItemsSource before assigning the same list again makes the grid drop and
            // rebuild its rows. Assigning the identical reference alone would leave the property
            // unchanged, and the edited values would not be shown.
            grid.ItemsSource = null;
            grid.ItemsSource = temp;
        }
    }
}
