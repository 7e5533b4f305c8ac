/*
 * Handles check-box clicks on a form step that lays out six numbered rows, each pairing a DataGrid
 * of EnvelopsOrderArea records (dg1 to dg6) with a set of quantity text boxes. The circulation
 * handlers reset one grid's record quantities through RefreshCirc, recompute all six rows with
 * CalculateMailingQTY and then write m_general's total into its text block. The run-out handlers
 * collect the visible grids that share the clicked grid's Tag and the rows whose text box Tag
 * matches that row's group text, then feed them through GetPrintOnlyByGroup, GetSumQty,
 * CalculateRunOut and RefreshData in that order before recomputing all six rows. The grids, text
 * boxes, m_general and the m_sender fields are shared state of the partial class. Every handler
 * shown returns early when its own grid is Hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace VELNOZO.CRM.Presentation.View
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using VELNOZO.CRM.Service.Contracts.DTO;

    /// <summary>
    /// Interaction logic for AddEnvMailingsStep2.xaml
    /// </summary>
    public partial class AddEnvMailingsStep2 : UserControl
    {

        /// <summary>
        /// Click handler for row 3's circulation check box: rewrites dg3's record quantities from
        /// their circulation figures, then recomputes every row and the overall total, so a change
        /// in one grid is reflected in all displayed figures.
        /// </summary>
        private void checkBoxAPT3_Click(object sender, RoutedEventArgs e)
        {
            // Only Visibility.Hidden stops the handler; a Collapsed or Visible grid carries on, so
            // a collapsed row still gets its records rewritten.
            if (dg3.Visibility == System.Windows.Visibility.Hidden)
                return;

            // The grid is refreshed first because the six CalculateMailingQTY calls below take the
            // grids as arguments and must see the quantities RefreshCirc has just set.
            RefreshCirc(dg3);

            // All six rows are recomputed, not just row 3, each with its own numbered text boxes
            // and grid in the same argument order; rows 1 to 6 run in sequence.
            CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5,this.textBoxInv5, this.dg5);
            CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);


            // The general total is read from m_general only after every row has been recomputed,
            // and is shown as a plain integer string.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }
        
            /// <summary>
            /// Row 4 counterpart of the row 3 handler; it and checkBoxApt4_Click both act on dg4
            /// and run the same steps.
            /// </summary>
            private void checkBoxH4_Click(object sender, RoutedEventArgs e)
        {
            // A Hidden grid 4 leaves all rows and the total untouched.
            if (dg4.Visibility == System.Windows.Visibility.Hidden)
                return;

            // RefreshCirc looks at both circulation flags of each record, so this handler and the
            // other row 4 handler give the same result whichever box was clicked.
            RefreshCirc(dg4);

            // The recompute covers every row, since a grid change can affect figures shown outside
            // row 4.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, this.textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, this.textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, this.textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, this.textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, this.textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, this.textBoxInv6, dg6);


            // The total is refreshed last, after the row figures it depends on.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }

        /// <summary>
        /// Second row 4 handler with the same body as checkBoxH4_Click; a change to one of them
        /// needs the same change in the other to keep both boxes behaving alike.
        /// </summary>
        private void checkBoxApt4_Click(object sender, RoutedEventArgs e)
        {
            // Returns only on Hidden, matching the other circulation handlers.
            if (dg4.Visibility == System.Windows.Visibility.Hidden)
                return;

            // Record quantities in dg4 are recalculated from both circulation flags before the
            // rows are summed.
            RefreshCirc(dg4);

            // Same six-row recompute as the other circulation handlers.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, this.textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, this.textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, this.textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, this.textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, this.textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, this.textBoxInv6, dg6);


            // Writes m_general's recalculated total after the rows.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }
        
        /// <summary>
        /// Row 5 circulation handler; it and checkBoxAPT5_Click share dg5 and the same steps.
        /// </summary>
        private void checkBoxH5_Click(object sender, RoutedEventArgs e)
        {
            // Stops only when dg5 is Hidden.
            if (dg5.Visibility == System.Windows.Visibility.Hidden)
                return;

            // Resets dg5's records before any row is recomputed.
            RefreshCirc(dg5);

            // Recomputes rows 1 to 6 in order.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, this.textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, this.textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, this.textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, this.textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, this.textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, this.textBoxInv6, dg6);


            // The overall total comes from m_general after the row updates.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }

        /// <summary>
        /// Second row 5 handler, identical to checkBoxH5_Click.
        /// </summary>
        private void checkBoxAPT5_Click(object sender, RoutedEventArgs e)
        {
            // Early return on a Hidden grid 5.
            if (dg5.Visibility == System.Windows.Visibility.Hidden)
                return;

            // RefreshCirc picks the quantity from the record's flags, not from which box raised
            // the click.
            RefreshCirc(dg5);

            // Six-row recompute.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, this.textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, this.textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, this.textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, this.textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, this.textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, this.textBoxInv6, dg6);


            // Total refreshed last.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }

        /// <summary>
        /// Row 6 circulation handler; shares dg6 and its body with checkBoxAPT6_Click.
        /// </summary>
        private void checkBoxH6_Click(object sender, RoutedEventArgs e)
        {
            // Stops only when dg6 is Hidden.
            if (dg6.Visibility == System.Windows.Visibility.Hidden)
                return;

            // dg6's records are rewritten before the rows are summed.
            RefreshCirc(dg6);

            // Recomputes rows 1 to 6.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, this.textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, this.textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, this.textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, this.textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, this.textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, this.textBoxInv6, dg6);


            // Shows m_general's total once all rows are current.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }

        /// <summary>
        /// Second row 6 handler, identical to checkBoxH6_Click.
        /// </summary>
        private void checkBoxAPT6_Click(object sender, RoutedEventArgs e)
        {
            // Early return on a Hidden grid 6.
            if (dg6.Visibility == System.Windows.Visibility.Hidden)
                return;

            // Same grid reset as the other row 6 handler.
            RefreshCirc(dg6);

            // Six-row recompute in order.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, this.textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, this.textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, this.textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, this.textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, this.textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, this.textBoxInv6, dg6);

            // Total refreshed after the rows.
            int qtyGeneral = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyGeneral.ToString();
        }

        /// <summary>
        /// Rewrites each record's Quantity, ReassignQuantity and ReassignQuantityA from its
        /// Circulation and CirculationApt values according to its two circulation flags, then
        /// rebinds the grid so the new values appear.
        /// </summary>
        private void RefreshCirc(DataGrid grid)
        {
            // Requires the grid's ItemsSource to hold a List<EnvelopsOrderArea>; the records in it
            // are changed in place, so any other holder of that list sees the new values.
            List<EnvelopsOrderArea> mailings = (List<EnvelopsOrderArea>)grid.ItemsSource;

            // Each record falls into exactly one of the four flag combinations below.
            for (int i = 0; i < mailings.Count; i++)
            {
                EnvelopsOrderArea mailing = mailings[i];
                // Circulation only: with Circulation 1200, Quantity and ReassignQuantity become
                // 1200, ReassignQuantityA becomes 0 and IsRunOutA is cleared, while IsRunOut keeps
                // its value.
                if (mailing.IsCirculation && !mailing.IsCirculationAPT)
                {
                    mailing.Quantity = mailing.Circulation;
                    mailing.ReassignQuantity = mailing.Circulation;
                    mailing.ReassignQuantityA = 0;
                    mailing.IsRunOutA = false;
                }
                else if (!mailing.IsCirculation && mailing.IsCirculationAPT)
                {
                    // CirculationApt only: with CirculationApt 300, Quantity and ReassignQuantityA
                    // become 300, ReassignQuantity becomes 0 and IsRunOut is cleared, while
                    // IsRunOutA keeps its value.
                    mailing.Quantity = mailing.CirculationApt;
                    mailing.ReassignQuantity = 0;
                    mailing.ReassignQuantityA = mailing.CirculationApt;
                    mailing.IsRunOut = false;
                }
                else if (mailing.IsCirculation && mailing.IsCirculationAPT)
                {
                    // Both flags set: with Circulation 1200 and CirculationApt 300, Quantity
                    // becomes 1500, ReassignQuantity 1200 and ReassignQuantityA 300; neither
                    // run-out flag is touched in this branch.
                    mailing.Quantity = mailing.Circulation + mailing.CirculationApt;
                    mailing.ReassignQuantityA = mailing.CirculationApt;
                    mailing.ReassignQuantity = mailing.Circulation;
                }
                else
                {
                    // Neither flag set: all three quantities drop to 0 and both run-out flags are
                    // cleared.
                    mailing.Quantity = 0;
                    mailing.ReassignQuantity = 0;
                    mailing.ReassignQuantityA = 0;
                    mailing.IsRunOutA = false;
                    mailing.IsRunOut = false;
                }
            }
            // Setting ItemsSource to null first is needed because assigning the same list
            // reference again would not count as a change to the dependency property, so the grid
            // would not rebuild its rows.
            grid.ItemsSource = null;
            grid.ItemsSource = mailings;
        }

        /// <summary>
        /// Run-out click handler for row 1: gathers every grid and text-box row in row 1's group,
        /// works out the group's run-out quantity, pushes it into those grids and recomputes all
        /// six rows.
        /// </summary>
        private void checkBoxRunOut1_Click(object sender, RoutedEventArgs e)
        {
            // The sender is stored in m_sender1 before the visibility check, so it is recorded
            // even when the handler then returns.
            m_sender1 = sender;
            // As with the circulation handlers, only Hidden stops the handler.
            if (dg1.Visibility == System.Windows.Visibility.Hidden)
                return;

            // dg1's Tag is used as the group key here and below; it must be non-null, since
            // ToString is called on it.
            SynchroniseCheckInv(this.dg1.Tag.ToString(), false);

            string group = this.dg1.Tag.ToString();
            List<DataGrid> listDG = new List<DataGrid>();
            listDG.Add(dg1);
            // Grids join the group when Visible and their Tag matches dg1's ignoring case; for dg1
            // "North", dg3 "NORTH" visible and dg5 "north" Hidden, listDG ends as [dg1, dg3], with
            // dg1 always first.
            if (this.dg2.Visibility == System.Windows.Visibility.Visible && this.dg1.Tag.ToString().ToUpper() == this.dg2.Tag.ToString().ToUpper())
                listDG.Add(dg2);

            if (this.dg3.Visibility == System.Windows.Visibility.Visible && this.dg1.Tag.ToString().ToUpper() == this.dg3.Tag.ToString().ToUpper())
                listDG.Add(dg3);

            if (this.dg4.Visibility == System.Windows.Visibility.Visible && this.dg1.Tag.ToString().ToUpper() == this.dg4.Tag.ToString().ToUpper())
                listDG.Add(dg4);

            if (this.dg5.Visibility == System.Windows.Visibility.Visible && this.dg1.Tag.ToString().ToUpper() == this.dg5.Tag.ToString().ToUpper())
                listDG.Add(dg5);

            if (this.dg6.Visibility == System.Windows.Visibility.Visible && this.dg1.Tag.ToString().ToUpper() == this.dg6.Tag.ToString().ToUpper())
                listDG.Add(dg6);

            // printOnly starts from row 1's own print-only box, with 0 for empty or non-numeric
            // text; the value is replaced by GetPrintOnlyByGroup further down.
            int printOnly = 0;
            try
            {
                printOnly = Convert.ToInt32(textBoxPrintOnly1.Text.Trim());
            }
            catch { printOnly = 0; }
            try { Convert.ToInt32(textBoxSolo1.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxAddressedMail1.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxMediaDistribution1.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxMOBO1.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxFulfillment1.Text.Trim()); }
            catch { }

            // These six lists are filled in step, so the same index in each refers to the same
            // row's boxes.
            List<TextBox> listPrintOnly = new List<TextBox>();
            List<TextBox> listSolo = new List<TextBox>();
            List<TextBox> listAddressedMail = new List<TextBox>();
            List<TextBox> listMediaDistribution = new List<TextBox>();
            List<TextBox> listMOBO = new List<TextBox>();
            List<TextBox> listFulfillment = new List<TextBox>();


            // Row text boxes join the group when the print-only box is Visible and its Tag equals
            // textBoxGr1.Text exactly, case included, unlike the grid comparison above; with
            // textBoxGr1.Text "A", a visible row with Tag "A" is added and one with Tag "a" is
            // not.
            if (this.textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly1.Tag.ToString() == this.textBoxGr1.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly1);
                listSolo .Add(textBoxSolo1);
                listAddressedMail.Add(textBoxAddressedMail1);
                listMediaDistribution.Add(textBoxMediaDistribution1);
                listMOBO.Add(textBoxMOBO1);
                listFulfillment.Add(textBoxFulfillment1);
            }
            // Row 2 is tested the same way; row 1 is not added unconditionally, so it may be
            // absent if its own box is hidden or tagged differently.
            if (this.textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly2.Tag.ToString() == this.textBoxGr1.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly2);
                listSolo.Add(textBoxSolo2);
                listAddressedMail.Add(textBoxAddressedMail2);
                listMediaDistribution.Add(textBoxMediaDistribution2);
                listMOBO.Add(textBoxMOBO2);
                listFulfillment.Add(textBoxFulfillment2);
            }
            // Rows 3 to 6 follow the same test against row 1's group text.
            if (this.textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly3.Tag.ToString() == this.textBoxGr1.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly3);
                listSolo.Add(textBoxSolo3);
                listAddressedMail.Add(textBoxAddressedMail3);
                listMediaDistribution.Add(textBoxMediaDistribution3);
                listMOBO.Add(textBoxMOBO3);
                listFulfillment.Add(textBoxFulfillment3);
            }
            if (this.textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly4.Tag.ToString() == this.textBoxGr1.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly4);
                listSolo.Add(textBoxSolo4);
                listAddressedMail.Add(textBoxAddressedMail4);
                listMediaDistribution.Add(textBoxMediaDistribution4);
                listMOBO.Add(textBoxMOBO4);
                listFulfillment.Add(textBoxFulfillment4);
            }
            if (this.textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly5.Tag.ToString() == this.textBoxGr1.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly5);
                listSolo.Add(textBoxSolo5);
                listAddressedMail.Add(textBoxAddressedMail5);
                listMediaDistribution.Add(textBoxMediaDistribution5);
                listMOBO.Add(textBoxMOBO5);
                listFulfillment.Add(textBoxFulfillment5);
            }
            if (this.textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly6.Tag.ToString() == this.textBoxGr1.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly6);
                listSolo.Add(textBoxSolo6);
                listAddressedMail.Add(textBoxAddressedMail6);
                listMediaDistribution.Add(textBoxMediaDistribution6);
                listMOBO.Add(textBoxMOBO6);
                listFulfillment.Add(textBoxFulfillment6);
            }
            // The group's print-only figure comes from all matched rows' boxes together, not from
            // row 1 alone.
            printOnly = GetPrintOnlyByGroup(listPrintOnly, listSolo, listAddressedMail, listMediaDistribution, listMOBO, listFulfillment);
            // GetSumQty combines the grouped grids with that print-only figure; its result is the
            // input for the run-out calculation.
            int sumQty = GetSumQty(listDG, printOnly);
            // CalculateRunOut turns the summed quantity into the figure that RefreshData applies.
            int votedQty = CalculateRunOut(sumQty);

            // RefreshData receives both the run-out figure and the print-only figure and applies
            // them to every grid in the group.
            RefreshData(listDG, votedQty, printOnly);

            // All six rows are recomputed after RefreshData, so rows outside the group also show
            // current figures.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Row 2 counterpart of checkBoxRunOut1_Click, with dg2, textBoxGr2 and row 2's boxes as
        /// the reference.
        /// </summary>
        private void checkBoxRunOut2_Click(object sender, RoutedEventArgs e)
        {
            // Stored in m_sender2 before the visibility check, as in the row 1 handler.
            m_sender2 = sender;
            // Stops only on a Hidden grid 2.
            if (dg2.Visibility == System.Windows.Visibility.Hidden)
                return;

            // dg2's Tag is the group key and must be non-null.
            SynchroniseCheckInv(dg2.Tag.ToString(), false);

            string group = this.dg2.Tag.ToString();
            List<DataGrid> listDG = new List<DataGrid>();
            listDG.Add(dg2);
            // dg2 is placed first in listDG; dg1 and dg3 to dg6 follow when Visible and tagged
            // like dg2, ignoring case.
            if (this.dg1.Visibility == System.Windows.Visibility.Visible && this.dg2.Tag.ToString().ToUpper() == this.dg1.Tag.ToString().ToUpper())
                listDG.Add(dg1);

            if (this.dg3.Visibility == System.Windows.Visibility.Visible && this.dg2.Tag.ToString().ToUpper() == this.dg3.Tag.ToString().ToUpper())
                listDG.Add(dg3);

            if (this.dg4.Visibility == System.Windows.Visibility.Visible && this.dg2.Tag.ToString().ToUpper() == this.dg4.Tag.ToString().ToUpper())
                listDG.Add(dg4);

            if (this.dg5.Visibility == System.Windows.Visibility.Visible && this.dg2.Tag.ToString().ToUpper() == this.dg5.Tag.ToString().ToUpper())
                listDG.Add(dg5);

            if (this.dg6.Visibility == System.Windows.Visibility.Visible && this.dg2.Tag.ToString().ToUpper() == this.dg6.Tag.ToString().ToUpper())
                listDG.Add(dg6);

            // Falls back to 0 on unparsable text; overwritten by the group result below.
            int printOnly = 0;
            try
            {
                printOnly = Convert.ToInt32(textBoxPrintOnly2.Text.Trim());
            }
            catch { printOnly = 0; }
            try { Convert.ToInt32(textBoxSolo2.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxAddressedMail2.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxMediaDistribution2.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxMOBO2.Text.Trim()); }
            catch { }
            try { Convert.ToInt32(textBoxFulfillment2.Text.Trim()); }
            catch { }

            // Parallel lists indexed by row, as in the row 1 handler.
            List<TextBox> listPrintOnly = new List<TextBox>();
            List<TextBox> listSolo = new List<TextBox>();
            List<TextBox> listAddressedMail = new List<TextBox>();
            List<TextBox> listMediaDistribution = new List<TextBox>();
            List<TextBox> listMOBO = new List<TextBox>();
            List<TextBox> listFulfillment = new List<TextBox>();


            // Each of the six rows is matched against textBoxGr2.Text with an exact,
            // case-sensitive comparison on the print-only box's Tag.
            if (this.textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly1.Tag.ToString() == this.textBoxGr2.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly1);
                listSolo.Add(textBoxSolo1);
                listAddressedMail.Add(textBoxAddressedMail1);
                listMediaDistribution.Add(textBoxMediaDistribution1);
                listMOBO.Add(textBoxMOBO1);
                listFulfillment.Add(textBoxFulfillment1);
            }
            if (this.textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly2.Tag.ToString() == this.textBoxGr2.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly2);
                listSolo.Add(textBoxSolo2);
                listAddressedMail.Add(textBoxAddressedMail2);
                listMediaDistribution.Add(textBoxMediaDistribution2);
                listMOBO.Add(textBoxMOBO2);
                listFulfillment.Add(textBoxFulfillment2);
            }
            if (this.textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly3.Tag.ToString() == this.textBoxGr2.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly3);
                listSolo.Add(textBoxSolo3);
                listAddressedMail.Add(textBoxAddressedMail3);
                listMediaDistribution.Add(textBoxMediaDistribution3);
                listMOBO.Add(textBoxMOBO3);
                listFulfillment.Add(textBoxFulfillment3);
            }
            if (this.textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly4.Tag.ToString() == this.textBoxGr2.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly4);
                listSolo.Add(textBoxSolo4);
                listAddressedMail.Add(textBoxAddressedMail4);
                listMediaDistribution.Add(textBoxMediaDistribution4);
                listMOBO.Add(textBoxMOBO4);
                listFulfillment.Add(textBoxFulfillment4);
            }
            if (this.textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly5.Tag.ToString() == this.textBoxGr2.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly5);
                listSolo.Add(textBoxSolo5);
                listAddressedMail.Add(textBoxAddressedMail5);
                listMediaDistribution.Add(textBoxMediaDistribution5);
                listMOBO.Add(textBoxMOBO5);
                listFulfillment.Add(textBoxFulfillment5);
            }
            if (this.textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly6.Tag.ToString() == this.textBoxGr2.Text)
            {
                listPrintOnly.Add(textBoxPrintOnly6);
                listSolo.Add(textBoxSolo6);
                listAddressedMail.Add(textBoxAddressedMail6);
                listMediaDistribution.Add(textBoxMediaDistribution6);
                listMOBO.Add(textBoxMOBO6);
                listFulfillment.Add(textBoxFulfillment6);
            }
            // Group print-only figure, sum, run-out and refresh run in the same order as for row
            // 1; RefreshData depends on the results of the three calls before it.
            printOnly = GetPrintOnlyByGroup(listPrintOnly, listSolo, listAddressedMail, listMediaDistribution, listMOBO, listFulfillment);
            int sumQty = GetSumQty(listDG, printOnly);
            int votedQty = CalculateRunOut(sumQty);

            RefreshData(listDG, votedQty, printOnly);
            // Recomputes all six rows after the group grids were updated.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
     
    }
}
