/*
 * Keeps the quantity figures of up to six mailing rows in step when the print-only text box of row
 * 1, 2, 3 or 4 is edited. Each handler groups its own row with every other visible row whose
 * print-only box carries the same Tag, compared without regard to letter case. It collects that
 * group's text boxes into six parallel lists, plus a list of the group's visible data grids. The
 * lists feed GetPrintOnlyByGroup, whose result goes with the grids into GetSumQty, and that total
 * goes into CalculateRunOut. The edited row's inventory checkbox then picks CalculateInv for the
 * shared Tag or RefreshData for the grouped grids, and last CalculateMailingQTY runs for all six
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep2.xaml
    /// </summary>
    public partial class AddEnvMailingsStep2 : UserControl
    {

        #region Private Methods
        /// <summary>
        /// Runs when row 1's print-only text changes. Rows 2 to 6 join the group only if they pass
        /// the same visibility and Tag test below, so when no other row matches, the group is row 1
        /// alone and each text-box list holds exactly one box.
        /// </summary>
        private void textBoxPrintOnly1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes that arrive while m_doc is null are ignored entirely, so no row, grid
            // or inventory figure is recalculated until it is set.
            if (m_doc == null)
            {
                return;
            }

            // Only Hidden stops the handler here; a Collapsed box still goes on, whereas every
            // other row tested below must be exactly Visible to be grouped.
            if (textBoxPrintOnly1.Visibility == Visibility.Hidden)
            {
                return;
            }

            // The six text-box lists are kept parallel: index 0 of each is the edited row and
            // every later index is one matched row, so position i in any list names the same row.
            List<TextBox> lPrintOnlyTextBox = new List<TextBox>();
            List<TextBox> lSoloTextBox = new List<TextBox>();
            List<TextBox> lAddressedMailingTextBox = new List<TextBox>();
            List<TextBox> lMediaDistributionTextBox = new List<TextBox>();
            List<TextBox> lMOBOTextBox = new List<TextBox>();
            List<TextBox> lFulfillmentTextBox = new List<TextBox>();
            // Grids are collected separately and only when visible, so this list can be shorter
            // than the text-box lists and its indexes need not line up with theirs.
            List<DataGrid> lDG = new List<DataGrid>();

            // The edited row is added first and unconditionally, so every text-box list has at
            // least one entry when it is passed on.
            lPrintOnlyTextBox.Add(textBoxPrintOnly1);
            lSoloTextBox.Add(textBoxSolo1);
            lAddressedMailingTextBox.Add(textBoxAddressedMail1);
            lMediaDistributionTextBox.Add(textBoxMediaDistribution1);
            lMOBOTextBox.Add(textBoxMOBO1);
            lFulfillmentTextBox.Add(textBoxFulfillment1);
            // A grid that is not Visible is left out, so its rows do not count toward the group
            // total or get refreshed, though the row's text boxes still take part.
            if (dg1.Visibility == Visibility.Visible)
            {
                lDG.Add(dg1);
            }


            // Row 2 joins when its box is Visible and its Tag string, upper-cased with the current
            // culture, equals row 1's. For Tags "abc" and "ABC" both rows group, while "abc " with
            // a trailing space does not, since these comparisons do not trim. The Visible test
            // runs first, so a non-visible row's Tag is never read; a visible row needs a non-null
            // Tag for ToString to succeed.
            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString().ToUpper() == textBoxPrintOnly1.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly2);
                lSoloTextBox.Add(textBoxSolo2);
                lAddressedMailingTextBox.Add(textBoxAddressedMail2);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution2);
                lMOBOTextBox.Add(textBoxMOBO2);
                lFulfillmentTextBox.Add(textBoxFulfillment2);
                if (dg2.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg2);
                }
            }

            // Rows 3 to 6 use the same test. For example, with rows 1, 3 and 5 visible and Tags
            // "A", "a" and "B", editing row 1 groups rows 1 and 3, giving two-entry text-box
            // lists.
            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString().ToUpper() == textBoxPrintOnly1.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly3);
                lSoloTextBox.Add(textBoxSolo3);
                lAddressedMailingTextBox.Add(textBoxAddressedMail3);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution3);
                lMOBOTextBox.Add(textBoxMOBO3);
                lFulfillmentTextBox.Add(textBoxFulfillment3);
                if (dg3.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg3);
                }
            }

            // Each test compares only against row 1's Tag, not against rows already added, so
            // membership is decided by equality with the edited row alone.
            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString().ToUpper() == textBoxPrintOnly1.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly4);
                lSoloTextBox.Add(textBoxSolo4);
                lAddressedMailingTextBox.Add(textBoxAddressedMail4);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution4);
                lMOBOTextBox.Add(textBoxMOBO4);
                lFulfillmentTextBox.Add(textBoxFulfillment4);
                if (dg4.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString().ToUpper() == textBoxPrintOnly1.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly5);
                lSoloTextBox.Add(textBoxSolo5);
                lAddressedMailingTextBox.Add(textBoxAddressedMail5);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution5);
                lMOBOTextBox.Add(textBoxMOBO5);
                lFulfillmentTextBox.Add(textBoxFulfillment5);
                if (dg5.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg5);
                }
            }

            // Row 6 is the last candidate; the order in which rows are appended fixes their
            // positions in the lists handed on below.
            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString().ToUpper() == textBoxPrintOnly1.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly6);
                lSoloTextBox.Add(textBoxSolo6);
                lAddressedMailingTextBox.Add(textBoxAddressedMail6);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution6);
                lMOBOTextBox.Add(textBoxMOBO6);
                lFulfillmentTextBox.Add(textBoxFulfillment6);
                if (dg6.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg6);
                }
            }

            int iPrintOnly = 0;
            try
            {
                iPrintOnly = Convert.ToInt32(textBoxPrintOnly1.Text.Trim());
            }
            catch
            {
                iPrintOnly = 0;
            }

            // The group's print-only figure comes from GetPrintOnlyByGroup over all six parallel
            // lists, so it draws on every matched row's boxes and not only the edited one; this
            // value is what GetSumQty and RefreshData receive.
            iPrintOnly = GetPrintOnlyByGroup(lPrintOnlyTextBox, lSoloTextBox, lAddressedMailingTextBox, lMediaDistributionTextBox, lMOBOTextBox, lFulfillmentTextBox);

            // The total is taken over the group's visible grids together with the grouped
            // print-only figure; with no visible grid the list passed is empty and only the
            // print-only value carries information.
            int iTotalQty = GetSumQty(lDG, iPrintOnly);
            // The run-out quantity is derived from that total and is handed on only in the
            // RefreshData branch below.
            int runoutQty = CalculateRunOut(iTotalQty);

            // IsChecked is read through Value, which throws InvalidOperationException if the
            // checkbox is in the null state, so the checkbox must hold true or false here.
            if (checkBoxInv1.IsChecked.Value)
            {
                // With inventory checked, CalculateInv gets row 1's Tag with surrounding spaces
                // trimmed, and the run-out and total computed above are not passed on.
                CalculateInv(textBoxPrintOnly1.Tag.ToString().Trim());
            }
            else
            {
                // Otherwise RefreshData receives only the group's visible grids along with the
                // run-out and print-only figures.
                RefreshData(lDG, runoutQty, iPrintOnly);
            }

            // All six rows are recalculated, grouped or not, and only after the branch above has
            // run, so these calls work on whatever state that branch produced; rows with another
            // Tag are included too.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Mirrors the row 1 handler for row 2: row 2 goes first in every list, then rows 1, 3, 4,
        /// 5 and 6 in that order if they match, so an edit in row 2 of a group with row 1 yields
        /// lists ordered row 2, row 1.
        /// </summary>
        private void textBoxPrintOnly2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_doc == null)
            {
                return;
            }

            // Only Hidden returns early; a Collapsed row 2 still proceeds and can drive a
            // recalculation of the visible rows that share its Tag.
            if (textBoxPrintOnly2.Visibility == Visibility.Hidden)
            {
                return;
            }

            List<TextBox> lPrintOnlyTextBox = new List<TextBox>();
            List<TextBox> lSoloTextBox = new List<TextBox>();
            List<TextBox> lAddressedMailingTextBox = new List<TextBox>();
            List<TextBox> lMediaDistributionTextBox = new List<TextBox>();
            List<TextBox> lMOBOTextBox = new List<TextBox>();
            List<TextBox> lFulfillmentTextBox = new List<TextBox>();
            List<DataGrid> lDG = new List<DataGrid>();

            lPrintOnlyTextBox.Add(textBoxPrintOnly2);
            lSoloTextBox.Add(textBoxSolo2);
            lAddressedMailingTextBox.Add(textBoxAddressedMail2);
            lMediaDistributionTextBox.Add(textBoxMediaDistribution2);
            lMOBOTextBox.Add(textBoxMOBO2);
            lFulfillmentTextBox.Add(textBoxFulfillment2);
            // dg2 joins the grid list only when visible; row 2's text boxes are listed either way.
            if (dg2.Visibility == Visibility.Visible)
            {
                lDG.Add(dg2);
            }


            // Row 1 is tested against row 2's Tag here, the reverse of the row 1 handler, so two
            // visible rows with equal Tags group together whichever of them is edited.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString().ToUpper() == textBoxPrintOnly2.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly1);
                lSoloTextBox.Add(textBoxSolo1);
                lAddressedMailingTextBox.Add(textBoxAddressedMail1);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution1);
                lMOBOTextBox.Add(textBoxMOBO1);
                lFulfillmentTextBox.Add(textBoxFulfillment1);
                if (dg1.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg1);
                }
            }

            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString().ToUpper() == textBoxPrintOnly2.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly3);
                lSoloTextBox.Add(textBoxSolo3);
                lAddressedMailingTextBox.Add(textBoxAddressedMail3);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution3);
                lMOBOTextBox.Add(textBoxMOBO3);
                lFulfillmentTextBox.Add(textBoxFulfillment3);
                if (dg3.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg3);
                }
            }

            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString().ToUpper() == textBoxPrintOnly2.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly4);
                lSoloTextBox.Add(textBoxSolo4);
                lAddressedMailingTextBox.Add(textBoxAddressedMail4);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution4);
                lMOBOTextBox.Add(textBoxMOBO4);
                lFulfillmentTextBox.Add(textBoxFulfillment4);
                if (dg4.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString().ToUpper() == textBoxPrintOnly2.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly5);
                lSoloTextBox.Add(textBoxSolo5);
                lAddressedMailingTextBox.Add(textBoxAddressedMail5);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution5);
                lMOBOTextBox.Add(textBoxMOBO5);
                lFulfillmentTextBox.Add(textBoxFulfillment5);
                if (dg5.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString().ToUpper() == textBoxPrintOnly2.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly6);
                lSoloTextBox.Add(textBoxSolo6);
                lAddressedMailingTextBox.Add(textBoxAddressedMail6);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution6);
                lMOBOTextBox.Add(textBoxMOBO6);
                lFulfillmentTextBox.Add(textBoxFulfillment6);
                if (dg6.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg6);
                }
            }

            int iPrintOnly = 0;
            try
            {
                iPrintOnly = Convert.ToInt32(textBoxPrintOnly2.Text.Trim());
            }
            catch
            {
                iPrintOnly = 0;
            }

            // The group value is computed from the lists built around row 2, so rows with a
            // different Tag never affect it.
            iPrintOnly = GetPrintOnlyByGroup(lPrintOnlyTextBox, lSoloTextBox, lAddressedMailingTextBox, lMediaDistributionTextBox, lMOBOTextBox, lFulfillmentTextBox);

            int iTotalQty = GetSumQty(lDG, iPrintOnly);
            int runoutQty = CalculateRunOut(iTotalQty);


            // checkBoxInv2 alone decides the branch for this edit. If rows 1 and 2 are grouped
            // with only checkBoxInv1 ticked, editing row 1 calls CalculateInv while editing row 2
            // calls RefreshData.
            if (checkBoxInv2.IsChecked.Value)
            {
                CalculateInv(textBoxPrintOnly2.Tag.ToString().Trim());
            }
            else
            {
                RefreshData(lDG, runoutQty, iPrintOnly);
            }

            // The six CalculateMailingQTY calls are the same in every handler and run in row order
            // 1 through 6, each given that row's nine controls.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }


        /// <summary>
        /// Row 3 version: candidates are rows 1, 2, 4, 5 and 6, each appended after row 3 when
        /// Visible with an equal upper-cased Tag.
        /// </summary>
        private void textBoxPrintOnly3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_doc == null)
            {
                return;
            }

            if (textBoxPrintOnly3.Visibility == Visibility.Hidden)
            {
                return;
            }

            List<TextBox> lPrintOnlyTextBox = new List<TextBox>();
            List<TextBox> lSoloTextBox = new List<TextBox>();
            List<TextBox> lAddressedMailingTextBox = new List<TextBox>();
            List<TextBox> lMediaDistributionTextBox = new List<TextBox>();
            List<TextBox> lMOBOTextBox = new List<TextBox>();
            List<TextBox> lFulfillmentTextBox = new List<TextBox>();
            List<DataGrid> lDG = new List<DataGrid>();

            lPrintOnlyTextBox.Add(textBoxPrintOnly3);
            lSoloTextBox.Add(textBoxSolo3);
            lAddressedMailingTextBox.Add(textBoxAddressedMail3);
            lMediaDistributionTextBox.Add(textBoxMediaDistribution3);
            lMOBOTextBox.Add(textBoxMOBO3);
            lFulfillmentTextBox.Add(textBoxFulfillment3);
            // As in the other handlers, a non-visible dg3 keeps its rows out of the total and the
            // refresh while row 3's boxes still count.
            if (dg3.Visibility == Visibility.Visible)
            {
                lDG.Add(dg3);
            }


            // Example: Tags "X", "Y" and "x" on rows 1 to 3, all visible; editing row 3 groups
            // rows 3 and 1, and row 2 is skipped because "Y" differs.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString().ToUpper() == textBoxPrintOnly3.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly1);
                lSoloTextBox.Add(textBoxSolo1);
                lAddressedMailingTextBox.Add(textBoxAddressedMail1);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution1);
                lMOBOTextBox.Add(textBoxMOBO1);
                lFulfillmentTextBox.Add(textBoxFulfillment1);
                if (dg1.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg1);
                }
            }

            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString().ToUpper() == textBoxPrintOnly3.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly2);
                lSoloTextBox.Add(textBoxSolo2);
                lAddressedMailingTextBox.Add(textBoxAddressedMail2);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution2);
                lMOBOTextBox.Add(textBoxMOBO2);
                lFulfillmentTextBox.Add(textBoxFulfillment2);
                if (dg2.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg2);
                }
            }

            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString().ToUpper() == textBoxPrintOnly3.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly4);
                lSoloTextBox.Add(textBoxSolo4);
                lAddressedMailingTextBox.Add(textBoxAddressedMail4);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution4);
                lMOBOTextBox.Add(textBoxMOBO4);
                lFulfillmentTextBox.Add(textBoxFulfillment4);
                if (dg4.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString().ToUpper() == textBoxPrintOnly3.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly5);
                lSoloTextBox.Add(textBoxSolo5);
                lAddressedMailingTextBox.Add(textBoxAddressedMail5);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution5);
                lMOBOTextBox.Add(textBoxMOBO5);
                lFulfillmentTextBox.Add(textBoxFulfillment5);
                if (dg5.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString().ToUpper() == textBoxPrintOnly3.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly6);
                lSoloTextBox.Add(textBoxSolo6);
                lAddressedMailingTextBox.Add(textBoxAddressedMail6);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution6);
                lMOBOTextBox.Add(textBoxMOBO6);
                lFulfillmentTextBox.Add(textBoxFulfillment6);
                if (dg6.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg6);
                }
            }

            int iPrintOnly = 0;
            try
            {
                iPrintOnly = Convert.ToInt32(textBoxPrintOnly3.Text.Trim());
            }
            catch
            {
                iPrintOnly = 0;
            }

            // The lists passed here start with row 3's boxes, and each other row is added only by
            // its own test, so every row appears in them at most once.
            iPrintOnly = GetPrintOnlyByGroup(lPrintOnlyTextBox, lSoloTextBox, lAddressedMailingTextBox, lMediaDistributionTextBox, lMOBOTextBox, lFulfillmentTextBox);

            int iTotalQty = GetSumQty(lDG, iPrintOnly);
            int runoutQty = CalculateRunOut(iTotalQty);

            // The branch follows row 3's own checkbox; the Tag passed to CalculateInv is row 3's,
            // which equals each grouped row's Tag apart from letter case.
            if (checkBoxInv3.IsChecked.Value)
            {
                CalculateInv(textBoxPrintOnly3.Tag.ToString().Trim());
            }
            else
            {
                RefreshData(lDG, runoutQty, iPrintOnly);
            }

            // Every row is recalculated here, including rows with a different Tag that took no
            // part in the grouping above.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Row 4 version; rows 1 to 3 and rows 5 and 6 are all candidates, tested in ascending
        /// order after row 4 itself.
        /// </summary>
        private void textBoxPrintOnly4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_doc == null)
            {
                return;
            }

            if (textBoxPrintOnly4.Visibility == Visibility.Hidden)
            {
                return;
            }

            List<TextBox> lPrintOnlyTextBox = new List<TextBox>();
            List<TextBox> lSoloTextBox = new List<TextBox>();
            List<TextBox> lAddressedMailingTextBox = new List<TextBox>();
            List<TextBox> lMediaDistributionTextBox = new List<TextBox>();
            List<TextBox> lMOBOTextBox = new List<TextBox>();
            List<TextBox> lFulfillmentTextBox = new List<TextBox>();
            List<DataGrid> lDG = new List<DataGrid>();

            // Row 4 is listed first regardless of its grid, so GetPrintOnlyByGroup always sees its
            // boxes even when dg4 is not visible.
            lPrintOnlyTextBox.Add(textBoxPrintOnly4);
            lSoloTextBox.Add(textBoxSolo4);
            lAddressedMailingTextBox.Add(textBoxAddressedMail4);
            lMediaDistributionTextBox.Add(textBoxMediaDistribution4);
            lMOBOTextBox.Add(textBoxMOBO4);
            lFulfillmentTextBox.Add(textBoxFulfillment4);
            if (dg4.Visibility == Visibility.Visible)
            {
                lDG.Add(dg4);
            }


            // Rows 1 to 3 precede rows 5 and 6 in the candidate order, so for a group of rows 2, 4
            // and 5 edited from row 4 the lists run row 4, row 2, row 5.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString().ToUpper() == textBoxPrintOnly4.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly1);
                lSoloTextBox.Add(textBoxSolo1);
                lAddressedMailingTextBox.Add(textBoxAddressedMail1);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution1);
                lMOBOTextBox.Add(textBoxMOBO1);
                lFulfillmentTextBox.Add(textBoxFulfillment1);
                if (dg1.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg1);
                }
            }

            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString().ToUpper() == textBoxPrintOnly4.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly2);
                lSoloTextBox.Add(textBoxSolo2);
                lAddressedMailingTextBox.Add(textBoxAddressedMail2);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution2);
                lMOBOTextBox.Add(textBoxMOBO2);
                lFulfillmentTextBox.Add(textBoxFulfillment2);
                if (dg2.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg2);
                }
            }

            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString().ToUpper() == textBoxPrintOnly4.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly3);
                lSoloTextBox.Add(textBoxSolo3);
                lAddressedMailingTextBox.Add(textBoxAddressedMail3);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution3);
                lMOBOTextBox.Add(textBoxMOBO3);
                lFulfillmentTextBox.Add(textBoxFulfillment3);
                if (dg3.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg3);
                }
            }

            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString().ToUpper() == textBoxPrintOnly4.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly5);
                lSoloTextBox.Add(textBoxSolo5);
                lAddressedMailingTextBox.Add(textBoxAddressedMail5);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution5);
                lMOBOTextBox.Add(textBoxMOBO5);
                lFulfillmentTextBox.Add(textBoxFulfillment5);
                if (dg5.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString().ToUpper() == textBoxPrintOnly4.Tag.ToString().ToUpper())
            {
                lPrintOnlyTextBox.Add(textBoxPrintOnly6);
                lSoloTextBox.Add(textBoxSolo6);
                lAddressedMailingTextBox.Add(textBoxAddressedMail6);
                lMediaDistributionTextBox.Add(textBoxMediaDistribution6);
                lMOBOTextBox.Add(textBoxMOBO6);
                lFulfillmentTextBox.Add(textBoxFulfillment6);
                if (dg6.Visibility == Visibility.Visible)
                {
                    lDG.Add(dg6);
                }
            }

            int iPrintOnly = 0;
            try
            {
                iPrintOnly = Convert.ToInt32(textBoxPrintOnly4.Text.Trim());
            }
            catch
            {
                iPrintOnly = 0;
            }

            // The grouped print-only value here covers row 4 and every visible row whose Tag
            // matches row 4's, and it is passed unchanged to both GetSumQty and RefreshData.
            iPrintOnly = GetPrintOnlyByGroup(lPrintOnlyTextBox, lSoloTextBox, lAddressedMailingTextBox, lMediaDistributionTextBox, lMOBOTextBox, lFulfillmentTextBox);

            int iTotalQty = GetSumQty(lDG, iPrintOnly);
            int runoutQty = CalculateRunOut(iTotalQty);

            // As in the other handlers, checkBoxInv4 must not be null, and its state alone chooses
            // between CalculateInv and RefreshData for the whole group.
            if (checkBoxInv4.IsChecked.Value)
            {
                CalculateInv(textBoxPrintOnly4.Tag.ToString().Trim());
            }
            else
            {
                RefreshData(lDG, runoutQty, iPrintOnly);
            }

            // Recalculation of every row closes the handler, as in the others, so a change to how
            // CalculateMailingQTY computes one row reaches all six rows on every edit to any of
            // rows 1 to 4.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        #endregion Private Methods
    }
}
