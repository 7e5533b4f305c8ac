/*
 * These handlers recompute quantities when the run-out checkbox of one of several order panels is
 * clicked. Each panel pairs a data grid dg1 to dg6 with a row of textboxes. A handler stores its
 * sender, skips a hidden grid, calls SynchroniseCheckInv for the grid's Tag, and gathers the
 * visible grids sharing that Tag and the visible textbox rows sharing the panel's group text. It
 * then runs GetPrintOnlyByGroup, GetSumQty, CalculateRunOut and RefreshData in that order, each
 * feeding the next, over that group. Last, it runs CalculateMailingQTY for panels 1 to 6,
 * whichever panel was clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using VELNOZO.CRM.Services;
using System.Collections.Generic;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Handles the run-out checkbox of panel 1: the grids in dg1's Tag group get one shared
        /// run-out figure, then every panel's mailing quantity is recomputed.
        /// </summary>
        private void checkBoxRunOut1_Click(object sender, RoutedEventArgs e)
        {
            // The sender is stored before the visibility check, so m_sender1 is updated even when
            // the handler returns early.
            m_sender1 = sender;
            // Only Visibility.Hidden ends the handler here; a grid in any other state goes on to
            // the recalculation.
            if (dg1.Visibility == Visibility.Hidden)
                return;

            // Passes dg1's Tag as text with false; a null Tag makes ToString throw a
            // NullReferenceException before any recalculation happens.
            SynchroniseCheckInv(dg1.Tag.ToString(), false);

            // The clicked grid is added first, so it is always at index 0 of the group; other
            // grids follow in number order.
            List<DataGrid> dataGridList = new List<DataGrid>();
            dataGridList.Add(dg1);

            // Grids join the group only when visible and when their Tag matches dg1's ignoring
            // case, so Tags "abc" on dg1 and "ABC" on dg3 give the list [dg1, dg3], while a hidden
            // dg3 would be left out.
            if (dg2.Visibility == Visibility.Visible && dg1.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                dataGridList.Add(dg2);
            if (dg3.Visibility == Visibility.Visible && dg1.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
                dataGridList.Add(dg3);
            if (dg4.Visibility == Visibility.Visible && dg1.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
                dataGridList.Add(dg4);
            if (dg5.Visibility == Visibility.Visible && dg1.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                dataGridList.Add(dg5);
            if (dg6.Visibility == Visibility.Visible && dg1.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                dataGridList.Add(dg6);

            // The panel's print-only text is parsed as a whole number, falling back to 0.
            int printonly = 0;
            try
            {
                // Trim lets input such as " 500 " parse as 500.
                printonly = Convert.ToInt32(textBoxPrintOnly1.Text.Trim());
            }
            catch
            {
                // Any failed conversion, such as empty text, "12a" or a number past the int range,
                // is caught here and gives 0 instead of an exception.
                printonly = 0;
            }

            // Six parallel lists, one per quantity column; the same index in each list always
            // refers to the same panel's textboxes.
            List<TextBox> listPO = new List<TextBox>();
            List<TextBox> listSolo = new List<TextBox>();
            List<TextBox> listAM = new List<TextBox>();
            List<TextBox> listMD = new List<TextBox>();
            List<TextBox> listMOBO = new List<TextBox>();
            List<TextBox> listFulfillment = new List<TextBox>();


            // A row joins only when its print-only box is visible and its Tag text equals
            // textBoxGr1.Text exactly; unlike the grid check above, this comparison is
            // case-sensitive. Example: with textBoxGr1.Text "7" and Tags "7" on rows 1 and 4, each
            // list gets two entries, row 1 then row 4.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString() == textBoxGr1.Text)
            {
                listPO.Add(textBoxPrintOnly1);
                listSolo.Add(textBoxSolo1);
                listAM.Add(textBoxAddressedMail1);
                listMD.Add(textBoxMediaDistribution1);
                listMOBO.Add(textBoxMOBO1);
                listFulfillment.Add(textBoxFulfillment1);
            }
            // The same test is repeated for each of rows 2 to 6, so the lists keep panel order and
            // may stay empty when no row matches the group text.
            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString() == textBoxGr1.Text)
            {
                listPO.Add(textBoxPrintOnly2);
                listSolo.Add(textBoxSolo2);
                listAM.Add(textBoxAddressedMail2);
                listMD.Add(textBoxMediaDistribution2);
                listMOBO.Add(textBoxMOBO2);
                listFulfillment.Add(textBoxFulfillment2);
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString() == textBoxGr1.Text)
            {
                listPO.Add(textBoxPrintOnly3);
                listSolo.Add(textBoxSolo3);
                listAM.Add(textBoxAddressedMail3);
                listMD.Add(textBoxMediaDistribution3);
                listMOBO.Add(textBoxMOBO3);
                listFulfillment.Add(textBoxFulfillment3);
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString() == textBoxGr1.Text)
            {
                listPO.Add(textBoxPrintOnly4);
                listSolo.Add(textBoxSolo4);
                listAM.Add(textBoxAddressedMail4);
                listMD.Add(textBoxMediaDistribution4);
                listMOBO.Add(textBoxMOBO4);
                listFulfillment.Add(textBoxFulfillment4);
            }
            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString() == textBoxGr1.Text)
            {
                listPO.Add(textBoxPrintOnly5);
                listSolo.Add(textBoxSolo5);
                listAM.Add(textBoxAddressedMail5);
                listMD.Add(textBoxMediaDistribution5);
                listMOBO.Add(textBoxMOBO5);
                listFulfillment.Add(textBoxFulfillment5);
            }
            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString() == textBoxGr1.Text)
            {
                listPO.Add(textBoxPrintOnly6);
                listSolo.Add(textBoxSolo6);
                listAM.Add(textBoxAddressedMail6);
                listMD.Add(textBoxMediaDistribution6);
                listMOBO.Add(textBoxMOBO6);
                listFulfillment.Add(textBoxFulfillment6);
            }

            // The print-only figure handed on comes from GetPrintOnlyByGroup, which receives the
            // matched rows as six parallel lists.
            printonly = GetPrintOnlyByGroup(listPO, listSolo, listAM, listMD, listMOBO, listFulfillment);
            
            // The order matters: the summed quantity takes the group print-only figure, the
            // run-out is derived from that sum, and RefreshData applies both to every grid in the
            // group.
            int sumQTY = GetSumQty(dataGridList, printonly);
            // The run-out figure depends only on the summed quantity of the grouped grids.
            int runout = CalculateRunOut(sumQTY);
            // The refresh covers only the grids collected above, so grids with another Tag keep
            // their current values.
            RefreshData(dataGridList, runout, printonly);

            // Mailing quantities are recomputed for panels 1 to 6 after the refresh, including
            // panels outside the clicked group, each call getting that panel's boxes and grid in
            // the same argument order.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);




        }

        /// <summary>
        /// Same steps as the panel 1 handler, keyed on dg2, textBoxPrintOnly2 and textBoxGr2
        /// instead.
        /// </summary>
        private void checkBoxRunOut2_Click(object sender, RoutedEventArgs e)
        {
            // Stored ahead of the early exit, as in the panel 1 handler.
            m_sender2 = sender;
            if (dg2.Visibility == Visibility.Hidden)
                return;

            // Uses dg2's Tag; a null Tag throws here.
            SynchroniseCheckInv(dg2.Tag.ToString(), false);

            // dg2 comes first in the group; dg1 is checked next, then dg3 to dg6.
            List<DataGrid> dataGridList = new List<DataGrid>();
            dataGridList.Add(dg2);

            // Case-insensitive Tag match against dg2, limited to visible grids.
            if (dg1.Visibility == Visibility.Visible && dg2.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                dataGridList.Add(dg1);
            if (dg3.Visibility == Visibility.Visible && dg2.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
                dataGridList.Add(dg3);
            if (dg4.Visibility == Visibility.Visible && dg2.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
                dataGridList.Add(dg4);
            if (dg5.Visibility == Visibility.Visible && dg2.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                dataGridList.Add(dg5);
            if (dg6.Visibility == Visibility.Visible && dg2.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                dataGridList.Add(dg6);

            int printonly = 0;
            try
            {
                // Parsing panel 2's print-only text falls back to 0 on any conversion failure.
                printonly = Convert.ToInt32(textBoxPrintOnly2.Text.Trim());
            }
            catch
            {
                printonly = 0;
            }

            List<TextBox> listPO = new List<TextBox>();
            List<TextBox> listSolo = new List<TextBox>();
            List<TextBox> listAM = new List<TextBox>();
            List<TextBox> listMD = new List<TextBox>();
            List<TextBox> listMOBO = new List<TextBox>();
            List<TextBox> listFulfillment = new List<TextBox>();


            // Rows are matched against textBoxGr2.Text with an exact, case-sensitive string
            // comparison, and the six lists stay aligned by index.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString() == textBoxGr2.Text)
            {
                listPO.Add(textBoxPrintOnly1);
                listSolo.Add(textBoxSolo1);
                listAM.Add(textBoxAddressedMail1);
                listMD.Add(textBoxMediaDistribution1);
                listMOBO.Add(textBoxMOBO1);
                listFulfillment.Add(textBoxFulfillment1);
            }
            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString() == textBoxGr2.Text)
            {
                listPO.Add(textBoxPrintOnly2);
                listSolo.Add(textBoxSolo2);
                listAM.Add(textBoxAddressedMail2);
                listMD.Add(textBoxMediaDistribution2);
                listMOBO.Add(textBoxMOBO2);
                listFulfillment.Add(textBoxFulfillment2);
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString() == textBoxGr2.Text)
            {
                listPO.Add(textBoxPrintOnly3);
                listSolo.Add(textBoxSolo3);
                listAM.Add(textBoxAddressedMail3);
                listMD.Add(textBoxMediaDistribution3);
                listMOBO.Add(textBoxMOBO3);
                listFulfillment.Add(textBoxFulfillment3);
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString() == textBoxGr2.Text)
            {
                listPO.Add(textBoxPrintOnly4);
                listSolo.Add(textBoxSolo4);
                listAM.Add(textBoxAddressedMail4);
                listMD.Add(textBoxMediaDistribution4);
                listMOBO.Add(textBoxMOBO4);
                listFulfillment.Add(textBoxFulfillment4);
            }
            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString() == textBoxGr2.Text)
            {
                listPO.Add(textBoxPrintOnly5);
                listSolo.Add(textBoxSolo5);
                listAM.Add(textBoxAddressedMail5);
                listMD.Add(textBoxMediaDistribution5);
                listMOBO.Add(textBoxMOBO5);
                listFulfillment.Add(textBoxFulfillment5);
            }
            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString() == textBoxGr2.Text)
            {
                listPO.Add(textBoxPrintOnly6);
                listSolo.Add(textBoxSolo6);
                listAM.Add(textBoxAddressedMail6);
                listMD.Add(textBoxMediaDistribution6);
                listMOBO.Add(textBoxMOBO6);
                listFulfillment.Add(textBoxFulfillment6);
            }

            // The group print-only value is derived from the rows that matched panel 2's group
            // text.
            printonly = GetPrintOnlyByGroup(listPO, listSolo, listAM, listMD, listMOBO, listFulfillment);
            
            // Sum, then run-out, then refresh, as in the panel 1 handler.
            int sumQTY = GetSumQty(dataGridList, printonly);
            int runout = CalculateRunOut(sumQTY);
            RefreshData(dataGridList, runout, printonly);

            // Every panel's mailing quantity is recomputed, not only those grouped with dg2.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);




        }

        /// <summary>
        /// Panel 3 version of the same flow, keyed on dg3, textBoxPrintOnly3 and textBoxGr3.
        /// </summary>
        private void checkBoxRunOut3_Click(object sender, RoutedEventArgs e)
        {
            // m_sender3 is set even if dg3 turns out to be hidden.
            m_sender3 = sender;
            if (dg3.Visibility == Visibility.Hidden)
                return;

            // dg3's Tag drives SynchroniseCheckInv; a null Tag throws before any list is built.
            SynchroniseCheckInv(dg3.Tag.ToString(), false);

            List<DataGrid> dataGridList = new List<DataGrid>();
            dataGridList.Add(dg3);

            // With dg3 first, the remaining grids are tested in the order dg1, dg2, dg4, dg5, dg6;
            // only visible ones with a matching Tag, ignoring case, are added.
            if (dg1.Visibility == Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                dataGridList.Add(dg1);
            if (dg2.Visibility == Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                dataGridList.Add(dg2);
            if (dg4.Visibility == Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
                dataGridList.Add(dg4);
            if (dg5.Visibility == Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                dataGridList.Add(dg5);
            if (dg6.Visibility == Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                dataGridList.Add(dg6);

            int printonly = 0;
            try
            {
                printonly = Convert.ToInt32(textBoxPrintOnly3.Text.Trim());
            }
            catch
            {
                printonly = 0;
            }

            List<TextBox> listPO = new List<TextBox>();
            List<TextBox> listSolo = new List<TextBox>();
            List<TextBox> listAM = new List<TextBox>();
            List<TextBox> listMD = new List<TextBox>();
            List<TextBox> listMOBO = new List<TextBox>();
            List<TextBox> listFulfillment = new List<TextBox>();


            // Group membership for the textbox rows is decided by exact equality with
            // textBoxGr3.Text.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString() == textBoxGr3.Text)
            {
                listPO.Add(textBoxPrintOnly1);
                listSolo.Add(textBoxSolo1);
                listAM.Add(textBoxAddressedMail1);
                listMD.Add(textBoxMediaDistribution1);
                listMOBO.Add(textBoxMOBO1);
                listFulfillment.Add(textBoxFulfillment1);
            }
            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString() == textBoxGr3.Text)
            {
                listPO.Add(textBoxPrintOnly2);
                listSolo.Add(textBoxSolo2);
                listAM.Add(textBoxAddressedMail2);
                listMD.Add(textBoxMediaDistribution2);
                listMOBO.Add(textBoxMOBO2);
                listFulfillment.Add(textBoxFulfillment2);
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString() == textBoxGr3.Text)
            {
                listPO.Add(textBoxPrintOnly3);
                listSolo.Add(textBoxSolo3);
                listAM.Add(textBoxAddressedMail3);
                listMD.Add(textBoxMediaDistribution3);
                listMOBO.Add(textBoxMOBO3);
                listFulfillment.Add(textBoxFulfillment3);
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString() == textBoxGr3.Text)
            {
                listPO.Add(textBoxPrintOnly4);
                listSolo.Add(textBoxSolo4);
                listAM.Add(textBoxAddressedMail4);
                listMD.Add(textBoxMediaDistribution4);
                listMOBO.Add(textBoxMOBO4);
                listFulfillment.Add(textBoxFulfillment4);
            }
            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString() == textBoxGr3.Text)
            {
                listPO.Add(textBoxPrintOnly5);
                listSolo.Add(textBoxSolo5);
                listAM.Add(textBoxAddressedMail5);
                listMD.Add(textBoxMediaDistribution5);
                listMOBO.Add(textBoxMOBO5);
                listFulfillment.Add(textBoxFulfillment5);
            }
            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString() == textBoxGr3.Text)
            {
                listPO.Add(textBoxPrintOnly6);
                listSolo.Add(textBoxSolo6);
                listAM.Add(textBoxAddressedMail6);
                listMD.Add(textBoxMediaDistribution6);
                listMOBO.Add(textBoxMOBO6);
                listFulfillment.Add(textBoxFulfillment6);
            }

            // The matched rows feed GetPrintOnlyByGroup; its result is the print-only value used
            // below.
            printonly = GetPrintOnlyByGroup(listPO, listSolo, listAM, listMD, listMOBO, listFulfillment);
            
            int sumQTY = GetSumQty(dataGridList, printonly);
            int runout = CalculateRunOut(sumQTY);
            RefreshData(dataGridList, runout, printonly);

            // Recalculation covers panels 1 to 6 whatever the grouping was.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);




        }

        /// <summary>
        /// Changing the tab selection runs no recalculation here.
        /// </summary>
        private void TabControl_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Panel 4 version of the flow, keyed on dg4, textBoxPrintOnly4 and textBoxGr4.
        /// </summary>
        private void checkBoxRunOut4_Click(object sender, RoutedEventArgs e)
        {
            // The sender is kept in m_sender4 before the hidden check.
            m_sender4 = sender;
            if (dg4.Visibility == Visibility.Hidden)
                return;

            SynchroniseCheckInv(dg4.Tag.ToString(), false);

            List<DataGrid> dataGridList = new List<DataGrid>();
            dataGridList.Add(dg4);

            // dg4 heads the group; dg1, dg2, dg3, dg5 and dg6 follow if visible and their Tag
            // equals dg4's ignoring case.
            if (dg1.Visibility == Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                dataGridList.Add(dg1);
            if (dg2.Visibility == Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                dataGridList.Add(dg2);
            if (dg3.Visibility == Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
                dataGridList.Add(dg3);
            if (dg5.Visibility == Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                dataGridList.Add(dg5);
            if (dg6.Visibility == Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                dataGridList.Add(dg6);

            int printonly = 0;
            try
            {
                // Trimmed text is parsed; any failure leaves 0.
                printonly = Convert.ToInt32(textBoxPrintOnly4.Text.Trim());
            }
            catch
            {
                printonly = 0;
            }

            List<TextBox> listPO = new List<TextBox>();
            List<TextBox> listSolo = new List<TextBox>();
            List<TextBox> listAM = new List<TextBox>();
            List<TextBox> listMD = new List<TextBox>();
            List<TextBox> listMOBO = new List<TextBox>();
            List<TextBox> listFulfillment = new List<TextBox>();


            // Rows whose print-only Tag equals textBoxGr4.Text exactly are collected,
            // index-aligned across the six lists.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible && textBoxPrintOnly1.Tag.ToString() == textBoxGr4.Text)
            {
                listPO.Add(textBoxPrintOnly1);
                listSolo.Add(textBoxSolo1);
                listAM.Add(textBoxAddressedMail1);
                listMD.Add(textBoxMediaDistribution1);
                listMOBO.Add(textBoxMOBO1);
                listFulfillment.Add(textBoxFulfillment1);
            }
            if (textBoxPrintOnly2.Visibility == Visibility.Visible && textBoxPrintOnly2.Tag.ToString() == textBoxGr4.Text)
            {
                listPO.Add(textBoxPrintOnly2);
                listSolo.Add(textBoxSolo2);
                listAM.Add(textBoxAddressedMail2);
                listMD.Add(textBoxMediaDistribution2);
                listMOBO.Add(textBoxMOBO2);
                listFulfillment.Add(textBoxFulfillment2);
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible && textBoxPrintOnly3.Tag.ToString() == textBoxGr4.Text)
            {
                listPO.Add(textBoxPrintOnly3);
                listSolo.Add(textBoxSolo3);
                listAM.Add(textBoxAddressedMail3);
                listMD.Add(textBoxMediaDistribution3);
                listMOBO.Add(textBoxMOBO3);
                listFulfillment.Add(textBoxFulfillment3);
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible && textBoxPrintOnly4.Tag.ToString() == textBoxGr4.Text)
            {
                listPO.Add(textBoxPrintOnly4);
                listSolo.Add(textBoxSolo4);
                listAM.Add(textBoxAddressedMail4);
                listMD.Add(textBoxMediaDistribution4);
                listMOBO.Add(textBoxMOBO4);
                listFulfillment.Add(textBoxFulfillment4);
            }
            if (textBoxPrintOnly5.Visibility == Visibility.Visible && textBoxPrintOnly5.Tag.ToString() == textBoxGr4.Text)
            {
                listPO.Add(textBoxPrintOnly5);
                listSolo.Add(textBoxSolo5);
                listAM.Add(textBoxAddressedMail5);
                listMD.Add(textBoxMediaDistribution5);
                listMOBO.Add(textBoxMOBO5);
                listFulfillment.Add(textBoxFulfillment5);
            }
            if (textBoxPrintOnly6.Visibility == Visibility.Visible && textBoxPrintOnly6.Tag.ToString() == textBoxGr4.Text)
            {
                listPO.Add(textBoxPrintOnly6);
                listSolo.Add(textBoxSolo6);
                listAM.Add(textBoxAddressedMail6);
                listMD.Add(textBoxMediaDistribution6);
                listMOBO.Add(textBoxMOBO6);
                listFulfillment.Add(textBoxFulfillment6);
            }

            // The group print-only value comes from the rows that matched panel 4's group text.
            printonly = GetPrintOnlyByGroup(listPO, listSolo, listAM, listMD, listMOBO, listFulfillment);
            
            int sumQTY = GetSumQty(dataGridList, printonly);
            int runout = CalculateRunOut(sumQTY);
            RefreshData(dataGridList, runout, printonly);

            // All panels' mailing quantities are refreshed last, after the grouped grids already
            // hold the new run-out.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

        }
    }
}
