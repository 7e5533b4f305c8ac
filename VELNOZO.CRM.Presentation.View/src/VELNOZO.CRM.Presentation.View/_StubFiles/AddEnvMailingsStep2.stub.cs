/*
 * Recomputes run-out figures on a mailing form that holds six parallel rows, each made of a
 * DataGrid dgN and a set of quantity text boxes. Each checkBoxRunOutN_Click handler collects every
 * visible grid whose Tag matches row N's grid. It also collects every visible row whose print-only
 * box Tag equals row N's textBoxGrN text. It then passes them through GetPrintOnlyByGroup,
 * GetSumQty, CalculateRunOut and RefreshData in that order, each step feeding the next, and reruns
 * CalculateMailingQTY on all six rows. UpdateRunOutCheck clears the run-out flag across a set of
 * grids and sets it on the rows of one grid that match a zone.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using WcfClient = VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class AddEnvMailingsStep2 : UserControl
    {
        /// <summary>
        /// Handles a click on row 3's run-out check box. The group is built with dg3 first,
        /// followed by any other visible grid whose Tag text equals dg3's once both are
        /// upper-cased, so one run-out value is computed for all grids of that group. The row 4, 5
        /// and 6 handlers below follow the same steps with a different anchor row.
        /// </summary>
        void checkBoxRunOut3_Click(object sender, RoutedEventArgs e)
        {
            // The sender is stored before the visibility test, so m_sender3 holds the latest
            // clicker even when the handler returns early.
            m_sender3 = sender;
            // Only Hidden stops the handler; a Collapsed dg3 is not caught by this test and is
            // processed like a visible one.
            if(dg3.Visibility == System.Windows.Visibility.Hidden)
                return;
            // Called before any quantities are read, so whatever it changes is already in place
            // when the group is totalled below. dg3.Tag must be non-null here, because ToString is
            // called on it without a check.
            SynchroniseCheckInv(dg3.Tag.ToString(), false);

            // dg3 goes in first and is left out of the checks that follow, so it appears in the
            // list exactly once.
            List<System.Windows.Controls.DataGrid> grids = new List<System.Windows.Controls.DataGrid>();
            grids.Add(dg3);

            // Both Tags are upper-cased before comparing, so tags 'abc' and 'ABC' group together.
            // A grid that is Hidden or Collapsed is skipped even with a matching Tag, and because
            // && short-circuits its Tag is then never read.
            if (dg1.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                grids.Add(dg1);
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                grids.Add(dg2);
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
                grids.Add(dg4);
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                grids.Add(dg5);
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                grids.Add(dg6);

            // A blank or non-numeric print-only entry makes Convert.ToInt32 throw, and the catch
            // turns that into 0 instead of letting the click fail.
            int printOnly = 0;
            try
            {
                printOnly = Convert.ToInt32(this.textBoxPrintOnly3.Text.Trim());
            }
            catch { printOnly = 0; }
            try
            { Convert.ToInt32(this.textBoxSolo3.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxAddressedMail3.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMediaDistribution3.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMOBO3.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxFulfillment3.Text.Trim()); }
            catch { }

            // These six lists are filled together, so index i in every list points to the boxes of
            // the same form row.
            List<System.Windows.Controls.TextBox> printOnlys = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> solos = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> addressedMails = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mediaDistribution = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mobo = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> fulfillment = new List<System.Windows.Controls.TextBox>();

            // A row joins when its print-only box is Visible and that box's Tag string exactly
            // equals textBoxGr3's text. Unlike the grid test above, this comparison is
            // case-sensitive, so Tag 'abc' does not match text 'ABC'. Row 3 itself is added only
            // if it passes the same test.
            if (this.textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly1.Tag.ToString() == textBoxGr3.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly1);
                solos.Add(this.textBoxSolo1);
                addressedMails.Add(this.textBoxAddressedMail1);
                mediaDistribution.Add(this.textBoxMediaDistribution1);
                mobo.Add(this.textBoxMOBO1);
                fulfillment.Add(this.textBoxFulfillment1);
            }
            if (this.textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly2.Tag.ToString() == textBoxGr3.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly2);
                solos.Add(this.textBoxSolo2);
                addressedMails.Add(this.textBoxAddressedMail2);
                mediaDistribution.Add(this.textBoxMediaDistribution2);
                mobo.Add(this.textBoxMOBO2);
                fulfillment.Add(this.textBoxFulfillment2);
            }
            if (this.textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly3.Tag.ToString() == textBoxGr3.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly3);
                solos.Add(this.textBoxSolo3);
                addressedMails.Add(this.textBoxAddressedMail3);
                mediaDistribution.Add(this.textBoxMediaDistribution3);
                mobo.Add(this.textBoxMOBO3);
                fulfillment.Add(this.textBoxFulfillment3);
            }
            if (this.textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly4.Tag.ToString() == textBoxGr3.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly4);
                solos.Add(this.textBoxSolo4);
                addressedMails.Add(this.textBoxAddressedMail4);
                mediaDistribution.Add(this.textBoxMediaDistribution4);
                mobo.Add(this.textBoxMOBO4);
                fulfillment.Add(this.textBoxFulfillment4);
            }
            if (this.textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly5.Tag.ToString() == textBoxGr3.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly5);
                solos.Add(this.textBoxSolo5);
                addressedMails.Add(this.textBoxAddressedMail5);
                mediaDistribution.Add(this.textBoxMediaDistribution5);
                mobo.Add(this.textBoxMOBO5);
                fulfillment.Add(this.textBoxFulfillment5);
            }
            if (this.textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly6.Tag.ToString() == textBoxGr3.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly6);
                solos.Add(this.textBoxSolo6);
                addressedMails.Add(this.textBoxAddressedMail6);
                mediaDistribution.Add(this.textBoxMediaDistribution6);
                mobo.Add(this.textBoxMOBO6);
                fulfillment.Add(this.textBoxFulfillment6);
            }

            // The group's print-only value returned here is the one passed to GetSumQty and
            // RefreshData below.
            printOnly = GetPrintOnlyByGroup(printOnlys, solos, addressedMails, mediaDistribution,
                mobo, fulfillment);

            // The three steps depend on each other's results: the group's grids are totalled
            // together with the print-only figure, the total becomes a run-out value, and both
            // values are written back to the same grids. With grids [dg3, dg1], both grids are
            // summed and both are refreshed with one shared run_out.
            int qty = this.GetSumQty(grids, printOnly);
            int run_out = this.CalculateRunOut(qty);
            this.RefreshData(grids, run_out, printOnly);

            // Every row is recalculated, not only the rows in the group. Because this comes after
            // RefreshData, each call receives its grid as RefreshData left it. Rows are handled in
            // order 1 to 6.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Counterpart of the row 3 handler, anchored on dg4, textBoxGr4 and the row 4 boxes. It
        /// runs the same sequence: sync, gather the group, total, compute run-out, refresh, then
        /// recalculate all rows.
        /// </summary>
        void checkBoxRunOut4_Click(object sender, RoutedEventArgs e)
        {
            // Recorded even when the Hidden check below returns early.
            m_sender4 = sender;
            // A Collapsed dg4 is not stopped here; only Hidden is.
            if (dg4.Visibility == System.Windows.Visibility.Hidden)
                return;
            // Runs before the group is gathered and totalled. dg4.Tag must be set, since ToString
            // is called on it directly.
            SynchroniseCheckInv(dg4.Tag.ToString(), false);

            // dg4 leads the list, and it is excluded from the checks below so it is not added
            // twice.
            List<System.Windows.Controls.DataGrid> grids = new List<System.Windows.Controls.DataGrid>();
            grids.Add(dg4);

            // Suppose dg4.Tag is 'north'. If dg2 is Visible with Tag 'North', dg2 joins the group.
            // If dg5 also has 'North' but is Hidden, it stays out.
            if (dg1.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                grids.Add(dg1);
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                grids.Add(dg2);
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
                grids.Add(dg3);
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                grids.Add(dg5);
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                grids.Add(dg6);

            // Falls back to 0 when the row 4 print-only text cannot be parsed, for example when it
            // is empty or reads '12a'.
            int printOnly = 0;
            try
            {
                printOnly = Convert.ToInt32(this.textBoxPrintOnly4.Text.Trim());
            }
            catch { printOnly = 0; }
            try
            { Convert.ToInt32(this.textBoxSolo4.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxAddressedMail4.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMediaDistribution4.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMOBO4.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxFulfillment4.Text.Trim()); }
            catch { }

            // Parallel lists: position i in each holds the boxes of the same row.
            List<System.Windows.Controls.TextBox> printOnlys = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> solos = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> addressedMails = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mediaDistribution = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mobo = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> fulfillment = new List<System.Windows.Controls.TextBox>();

            // Row 1 is tested first, so the gathered rows keep form order 1 to 6 in every list. If
            // textBoxGr4 reads 'G2' and only rows 2 and 4 have a visible print-only box tagged
            // 'G2', each list ends with two entries: row 2 first, then row 4. A visible box with a
            // null Tag would throw on ToString.
            if (this.textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly1.Tag.ToString() == textBoxGr4.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly1);
                solos.Add(this.textBoxSolo1);
                addressedMails.Add(this.textBoxAddressedMail1);
                mediaDistribution.Add(this.textBoxMediaDistribution1);
                mobo.Add(this.textBoxMOBO1);
                fulfillment.Add(this.textBoxFulfillment1);
            }
            if (this.textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly2.Tag.ToString() == textBoxGr4.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly2);
                solos.Add(this.textBoxSolo2);
                addressedMails.Add(this.textBoxAddressedMail2);
                mediaDistribution.Add(this.textBoxMediaDistribution2);
                mobo.Add(this.textBoxMOBO2);
                fulfillment.Add(this.textBoxFulfillment2);
            }
            if (this.textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly3.Tag.ToString() == textBoxGr4.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly3);
                solos.Add(this.textBoxSolo3);
                addressedMails.Add(this.textBoxAddressedMail3);
                mediaDistribution.Add(this.textBoxMediaDistribution3);
                mobo.Add(this.textBoxMOBO3);
                fulfillment.Add(this.textBoxFulfillment3);
            }
            if (this.textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly4.Tag.ToString() == textBoxGr4.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly4);
                solos.Add(this.textBoxSolo4);
                addressedMails.Add(this.textBoxAddressedMail4);
                mediaDistribution.Add(this.textBoxMediaDistribution4);
                mobo.Add(this.textBoxMOBO4);
                fulfillment.Add(this.textBoxFulfillment4);
            }
            if (this.textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly5.Tag.ToString() == textBoxGr4.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly5);
                solos.Add(this.textBoxSolo5);
                addressedMails.Add(this.textBoxAddressedMail5);
                mediaDistribution.Add(this.textBoxMediaDistribution5);
                mobo.Add(this.textBoxMOBO5);
                fulfillment.Add(this.textBoxFulfillment5);
            }
            if (this.textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly6.Tag.ToString() == textBoxGr4.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly6);
                solos.Add(this.textBoxSolo6);
                addressedMails.Add(this.textBoxAddressedMail6);
                mediaDistribution.Add(this.textBoxMediaDistribution6);
                mobo.Add(this.textBoxMOBO6);
                fulfillment.Add(this.textBoxFulfillment6);
            }

            // The grouped rows produce the print-only figure used for the rest of this handler.
            printOnly = GetPrintOnlyByGroup(printOnlys, solos, addressedMails, mediaDistribution,
                mobo, fulfillment);

            // Total, run-out and refresh apply to every grid in the group, so grids that share
            // dg4's Tag all receive the same run_out.
            int qty = this.GetSumQty(grids, printOnly);
            int run_out = this.CalculateRunOut(qty);
            this.RefreshData(grids, run_out, printOnly);

            // All six rows are recalculated after the grids are refreshed, whether or not they
            // belong to the group.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Row 5 version of the same handler. It uses dg5 and textBoxGr5 as the anchor, stores the
        /// sender in m_sender5, and differs from the row 3 and 4 handlers only in those references.
        /// </summary>
        void checkBoxRunOut5_Click(object sender, RoutedEventArgs e)
        {
            // Stored before the early-exit test, just as in the other handlers.
            m_sender5 = sender;
            // Hidden is the only state that ends the handler here.
            if (dg5.Visibility == System.Windows.Visibility.Hidden)
                return;
            // dg5.Tag is read unconditionally, so it must be non-null whenever this handler runs.
            SynchroniseCheckInv(dg5.Tag.ToString(), false);

            // Own grid first; the following tests cover only dg1 to dg4 and dg6.
            List<System.Windows.Controls.DataGrid> grids = new List<System.Windows.Controls.DataGrid>();
            grids.Add(dg5);

            // The comparison ignores letter case because both sides are upper-cased; an invisible
            // grid never joins, whatever its Tag.
            if (dg1.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                grids.Add(dg1);
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                grids.Add(dg2);
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
                grids.Add(dg3);
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
                grids.Add(dg4);
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString().ToUpper() == dg6.Tag.ToString().ToUpper())
                grids.Add(dg6);

            // Any parse failure, including a value above Int32.MaxValue, leaves 0.
            int printOnly = 0;
            try
            {
                printOnly = Convert.ToInt32(this.textBoxPrintOnly5.Text.Trim());
            }
            catch { printOnly = 0; }
            try
            { Convert.ToInt32(this.textBoxSolo5.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxAddressedMail5.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMediaDistribution5.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMOBO5.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxFulfillment5.Text.Trim()); }
            catch { }

            // Filled in step so that each index names one row across all six lists.
            List<System.Windows.Controls.TextBox> printOnlys = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> solos = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> addressedMails = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mediaDistribution = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mobo = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> fulfillment = new List<System.Windows.Controls.TextBox>();

            // Matching here is an exact, case-sensitive string comparison against textBoxGr5's
            // text, whereas the grid grouping above ignores case. If no row matches, all six lists
            // stay empty when passed on.
            if (this.textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly1.Tag.ToString() == textBoxGr5.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly1);
                solos.Add(this.textBoxSolo1);
                addressedMails.Add(this.textBoxAddressedMail1);
                mediaDistribution.Add(this.textBoxMediaDistribution1);
                mobo.Add(this.textBoxMOBO1);
                fulfillment.Add(this.textBoxFulfillment1);
            }
            if (this.textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly2.Tag.ToString() == textBoxGr5.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly2);
                solos.Add(this.textBoxSolo2);
                addressedMails.Add(this.textBoxAddressedMail2);
                mediaDistribution.Add(this.textBoxMediaDistribution2);
                mobo.Add(this.textBoxMOBO2);
                fulfillment.Add(this.textBoxFulfillment2);
            }
            if (this.textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly3.Tag.ToString() == textBoxGr5.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly3);
                solos.Add(this.textBoxSolo3);
                addressedMails.Add(this.textBoxAddressedMail3);
                mediaDistribution.Add(this.textBoxMediaDistribution3);
                mobo.Add(this.textBoxMOBO3);
                fulfillment.Add(this.textBoxFulfillment3);
            }
            if (this.textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly4.Tag.ToString() == textBoxGr5.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly4);
                solos.Add(this.textBoxSolo4);
                addressedMails.Add(this.textBoxAddressedMail4);
                mediaDistribution.Add(this.textBoxMediaDistribution4);
                mobo.Add(this.textBoxMOBO4);
                fulfillment.Add(this.textBoxFulfillment4);
            }
            if (this.textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly5.Tag.ToString() == textBoxGr5.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly5);
                solos.Add(this.textBoxSolo5);
                addressedMails.Add(this.textBoxAddressedMail5);
                mediaDistribution.Add(this.textBoxMediaDistribution5);
                mobo.Add(this.textBoxMOBO5);
                fulfillment.Add(this.textBoxFulfillment5);
            }
            if (this.textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly6.Tag.ToString() == textBoxGr5.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly6);
                solos.Add(this.textBoxSolo6);
                addressedMails.Add(this.textBoxAddressedMail6);
                mediaDistribution.Add(this.textBoxMediaDistribution6);
                mobo.Add(this.textBoxMOBO6);
                fulfillment.Add(this.textBoxFulfillment6);
            }

            // The print-only figure for row 5's group, passed on to the total and refresh steps.
            printOnly = GetPrintOnlyByGroup(printOnlys, solos, addressedMails, mediaDistribution,
                mobo, fulfillment);

            // Order matters: CalculateRunOut needs the sum, and RefreshData needs both the run-out
            // and the print-only figure.
            int qty = this.GetSumQty(grids, printOnly);
            int run_out = this.CalculateRunOut(qty);
            this.RefreshData(grids, run_out, printOnly);

            // Recalculates rows 1 to 6 after the refresh, so rows outside row 5's group are also
            // brought up to date.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
        
        /// <summary>
        /// Row 6 version of the handler. It uses dg6, textBoxGr6 and the row 6 boxes, and saves the
        /// sender in m_sender6.
        /// </summary>
        void checkBoxRunOut6_Click(object sender, RoutedEventArgs e)
        {
            // Saved first, so even a click on a hidden row's check box updates m_sender6.
            m_sender6 = sender;
            // A Collapsed dg6 passes this check and goes on to be processed.
            if (dg6.Visibility == System.Windows.Visibility.Hidden)
                return;
            // Called with dg6's Tag before anything is totalled; a null Tag would throw at
            // ToString.
            SynchroniseCheckInv(dg6.Tag.ToString(), false);

            // dg6 is added first, so it heads the group list passed to GetSumQty and RefreshData.
            List<System.Windows.Controls.DataGrid> grids = new List<System.Windows.Controls.DataGrid>();
            grids.Add(dg6);

            // Each of dg1 to dg5 joins only when it is Visible and its Tag equals dg6's Tag
            // without regard to case. For example, 'Zone A' and 'ZONE A' group together, while
            // 'ZoneA' does not.
            if (dg1.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg1.Tag.ToString().ToUpper())
                grids.Add(dg1);
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg2.Tag.ToString().ToUpper())
                grids.Add(dg2);
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg3.Tag.ToString().ToUpper())
                grids.Add(dg3);
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg4.Tag.ToString().ToUpper())
                grids.Add(dg4);
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString().ToUpper() == dg5.Tag.ToString().ToUpper())
                grids.Add(dg5);

            // Defaults to 0 when the row 6 print-only text is not a valid integer.
            int printOnly = 0;
            try
            {
                printOnly = Convert.ToInt32(this.textBoxPrintOnly6.Text.Trim());
            }
            catch { printOnly = 0; }
            try
            { Convert.ToInt32(this.textBoxSolo6.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxAddressedMail6.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMediaDistribution6.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxMOBO6.Text.Trim()); }
            catch { }
            try
            { Convert.ToInt32(this.textBoxFulfillment6.Text.Trim()); }
            catch { }

            // Six aligned lists, one entry per matching row, in form order.
            List<System.Windows.Controls.TextBox> printOnlys = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> solos = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> addressedMails = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mediaDistribution = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> mobo = new List<System.Windows.Controls.TextBox>();
            List<System.Windows.Controls.TextBox> fulfillment = new List<System.Windows.Controls.TextBox>();

            // Rows are gathered when their print-only box is Visible and its Tag string exactly
            // equals textBoxGr6's text. Row 6 is included only when it passes this same test.
            if (this.textBoxPrintOnly1.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly1.Tag.ToString() == textBoxGr6.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly1);
                solos.Add(this.textBoxSolo1);
                addressedMails.Add(this.textBoxAddressedMail1);
                mediaDistribution.Add(this.textBoxMediaDistribution1);
                mobo.Add(this.textBoxMOBO1);
                fulfillment.Add(this.textBoxFulfillment1);
            }
            if (this.textBoxPrintOnly2.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly2.Tag.ToString() == textBoxGr6.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly2);
                solos.Add(this.textBoxSolo2);
                addressedMails.Add(this.textBoxAddressedMail2);
                mediaDistribution.Add(this.textBoxMediaDistribution2);
                mobo.Add(this.textBoxMOBO2);
                fulfillment.Add(this.textBoxFulfillment2);
            }
            if (this.textBoxPrintOnly3.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly3.Tag.ToString() == textBoxGr6.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly3);
                solos.Add(this.textBoxSolo3);
                addressedMails.Add(this.textBoxAddressedMail3);
                mediaDistribution.Add(this.textBoxMediaDistribution3);
                mobo.Add(this.textBoxMOBO3);
                fulfillment.Add(this.textBoxFulfillment3);
            }
            if (this.textBoxPrintOnly4.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly4.Tag.ToString() == textBoxGr6.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly4);
                solos.Add(this.textBoxSolo4);
                addressedMails.Add(this.textBoxAddressedMail4);
                mediaDistribution.Add(this.textBoxMediaDistribution4);
                mobo.Add(this.textBoxMOBO4);
                fulfillment.Add(this.textBoxFulfillment4);
            }
            if (this.textBoxPrintOnly5.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly5.Tag.ToString() == textBoxGr6.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly5);
                solos.Add(this.textBoxSolo5);
                addressedMails.Add(this.textBoxAddressedMail5);
                mediaDistribution.Add(this.textBoxMediaDistribution5);
                mobo.Add(this.textBoxMOBO5);
                fulfillment.Add(this.textBoxFulfillment5);
            }
            if (this.textBoxPrintOnly6.Visibility == System.Windows.Visibility.Visible && this.textBoxPrintOnly6.Tag.ToString() == textBoxGr6.Text)
            {
                printOnlys.Add(this.textBoxPrintOnly6);
                solos.Add(this.textBoxSolo6);
                addressedMails.Add(this.textBoxAddressedMail6);
                mediaDistribution.Add(this.textBoxMediaDistribution6);
                mobo.Add(this.textBoxMOBO6);
                fulfillment.Add(this.textBoxFulfillment6);
            }

            // Group-level print-only value, computed from the rows gathered above.
            printOnly = GetPrintOnlyByGroup(printOnlys, solos, addressedMails, mediaDistribution,
                mobo, fulfillment);

            // The total covers every grid in dg6's group, and RefreshData pushes the resulting
            // run-out back into each of those grids.
            int qty = this.GetSumQty(grids, printOnly);
            int run_out = this.CalculateRunOut(qty);
            this.RefreshData(grids, run_out, printOnly);

            // Each of the six rows is recalculated against its own grid once the group's grids
            // have been refreshed.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
        
        /// <summary>
        /// Marks the rows of grid whose Area_id equals zone_id as run-out rows and clears the flag
        /// on every row of the grids in grids. Each ItemsSource must be a
        /// List&lt;WcfClient.EnvelopsOrderArea&gt;: the cast throws InvalidCastException for
        /// another collection type, and a null ItemsSource yields a null list whose Count access
        /// throws.
        /// </summary>
        private void UpdateRunOutCheck(List<System.Windows.Controls.DataGrid> grids, System.Windows.Controls.DataGrid grid, int zone_id)
        {
            // First pass: every row of every listed grid has IsRunOut set to false.
            foreach (System.Windows.Controls.DataGrid dg in grids)
            {
                List<WcfClient.EnvelopsOrderArea> eoAreas = (List<WcfClient.EnvelopsOrderArea>)dg.ItemsSource;

                for (int i = 0; i < eoAreas.Count; i++)
                {
                    eoAreas[i].IsRunOut = false;
                }

                // Setting ItemsSource to null and then back to the same list makes the grid
                // rebuild its rows from the current item values. Assigning the same reference
                // alone is not seen as a change, and List<T> raises no collection notifications.
                dg.ItemsSource = null;
                dg.ItemsSource = eoAreas;
            }

            // If grid is also in grids, its flags were just cleared, so only the zone rows end up
            // set. If it is not, its other rows keep their earlier IsRunOut values. Example: with
            // grids [dg3, dg1], grid dg1 and zone_id 7, every row in dg3 and dg1 is cleared, then
            // each dg1 row with Area_id 7 is set, which can be more than one row if several share
            // that id.
            List<WcfClient.EnvelopsOrderArea> eoAreas1 = (List<WcfClient.EnvelopsOrderArea>)grid.ItemsSource;

            for (int i = 0; i < eoAreas1.Count; i++)
                if (eoAreas1[i].Area_id == zone_id)
                    eoAreas1[i].IsRunOut = true;

            // Rebound the same way, so the grid shows the flags that were just set.
            grid.ItemsSource = null;
            grid.ItemsSource = eoAreas1;
        }
    }
}
