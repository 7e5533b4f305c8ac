/*
 * Keeps up to six mailing columns on this step in step with each other whenever they share the
 * same Tag value, and recomputes their quantities afterwards. Only columns whose controls are
 * currently Visible take part in the checkbox sync. Ticking or unticking an inventory checkbox
 * updates the matching checkboxes and their text boxes, clears the matching grids when ticked,
 * runs CalculateInv for that tag, and then calls CalculateMailingQTY for all six columns. Editing
 * an inventory text box copies its text to every other text box with the same tag, recalculates
 * all six columns, and shows m_general's total quantity in its total text block.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep2.xaml
    /// </summary>
    public partial class AddEnvMailingsStep2 : UserControl
    {
        /// <summary>
        /// Sets IsChecked to b on every visible banner checkbox whose Tag, once trimmed, equals
        /// tag_str trimmed. Hidden or collapsed banners keep their state even if their tag matches.
        /// For example, with cbBanner2 and cbBanner5 both tagged "X", calling this with "X" and
        /// true ticks both. The match is case-sensitive.
        /// </summary>
        private void SybchronizeBanner(String tag_str, Boolean b)
        {
            // Visibility is checked before filtering, so a banner for a column that is not shown
            // is never touched.
            List<CheckBox> lstbanner = new List<CheckBox>();
            if (cbBanner1.Visibility == Visibility.Visible) lstbanner.Add(cbBanner1);
            if (cbBanner2.Visibility == Visibility.Visible) lstbanner.Add(cbBanner2);
            if (cbBanner3.Visibility == Visibility.Visible) lstbanner.Add(cbBanner3);
            if (cbBanner4.Visibility == Visibility.Visible) lstbanner.Add(cbBanner4);
            if (cbBanner5.Visibility == Visibility.Visible) lstbanner.Add(cbBanner5);
            if (cbBanner6.Visibility == Visibility.Visible) lstbanner.Add(cbBanner6);

            // Tag.ToString() is called on each visible banner, so each visible banner needs a
            // non-null Tag or this line throws.
            List<CheckBox> lstbanner2 = lstbanner.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();

            // Setting IsChecked here may raise the target checkbox's own checked handlers, if any
            // are attached.
            for (int i = 0; i < lstbanner2.Count; i++)
            {   
                lstbanner2[i].IsChecked = b;
            }
        }
        /// <summary>
        /// Applies one inventory on/off choice to every visible column with the same trimmed,
        /// case-sensitive tag. Ticking enables the matching inventory text boxes and clears the
        /// matching grids. Unticking also resets those text boxes to "0". Example: columns 1 and 3
        /// are tagged "X" and column 2 is tagged "Y". SynchroniseCheckInv("X", false) unticks boxes
        /// 1 and 3 and sets textBoxInv1 and textBoxInv3 to "0", disabled. Column 2 is left alone.
        /// </summary>
        private void SynchroniseCheckInv(String tag_str, Boolean b)
        {
            // The checkbox list and the text box list are filled in the same order, one pair per
            // visible column, so position i in one list belongs to the same column as position i
            // in the other.
            List<CheckBox> lstCheckInv = new List<CheckBox>();
            List<TextBox> lstTextBoxInv = new List<TextBox>();

            // A column's text box is added only when its checkbox is visible, so the text box's
            // own visibility is not consulted here.
            if (checkBoxInv1.Visibility == Visibility.Visible) {
                lstCheckInv.Add(checkBoxInv1);
                lstTextBoxInv.Add(textBoxInv1);
            }
            if (checkBoxInv2.Visibility == Visibility.Visible) {
                lstCheckInv.Add(checkBoxInv2);
                lstTextBoxInv.Add(textBoxInv2);
            }
            if (checkBoxInv3.Visibility == Visibility.Visible) {
                lstCheckInv.Add(checkBoxInv3);
                lstTextBoxInv.Add(textBoxInv3);
            }
            if (checkBoxInv4.Visibility == Visibility.Visible){
                lstCheckInv.Add(checkBoxInv4);
                lstTextBoxInv.Add(textBoxInv4);
            }
            if (checkBoxInv5.Visibility == Visibility.Visible){
                lstCheckInv.Add(checkBoxInv5);
                lstTextBoxInv.Add(textBoxInv5);
            }
            if (checkBoxInv6.Visibility == Visibility.Visible) {
                lstCheckInv.Add(checkBoxInv6);
                lstTextBoxInv.Add(textBoxInv6);
            }

            // The two lists are filtered separately by their own Tag values. The loop below pairs
            // them by index, so each checkbox and its text box must carry the same tag. Otherwise
            // the lists can differ in length or order.
            List<CheckBox> lstCheckInv2 = lstCheckInv.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            List<TextBox> lstTextBoxInv2 = lstTextBoxInv.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();

            // The loop count comes from the checkbox list, and lstTextBoxInv2 is indexed with the
            // same i.
            for (int i = 0; i < lstCheckInv2.Count; i++)
            {
                lstCheckInv2[i].IsChecked = b;
                // Writing "0" to a text box raises its TextChanged handler. That handler copies
                // "0" to same-tag boxes and recomputes every column's quantity.
                if (b == false) lstTextBoxInv2[i].Text = "0";
                // The text box is editable only while inventory is ticked, so a count can't be
                // typed for an unticked column.
                lstTextBoxInv2[i].IsEnabled = b;
            }

            
            // Grids are cleared only when inventory is turned on. Turning it off leaves the grid
            // contents as they are.
            if (b == true)
            {
                // Same visibility-then-tag filter as the checkboxes, so only displayed grids of
                // the matching group are passed to CleanAll.
                List<DataGrid> lst = new List<DataGrid>();

                if (dg1.Visibility == Visibility.Visible)
                    lst.Add(dg1);

                if (dg2.Visibility == Visibility.Visible)
                    lst.Add(dg2);

                if (dg3.Visibility == Visibility.Visible)
                    lst.Add(dg3);

                if (dg4.Visibility == Visibility.Visible)
                    lst.Add(dg4);

                if (dg5.Visibility == Visibility.Visible)
                    lst.Add(dg5);

                if (dg6.Visibility == Visibility.Visible)
                    lst.Add(dg6);

                // Each visible grid needs a non-null Tag, because ToString() is called on every
                // one before comparing.
                List<DataGrid> lst2 = lst.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();

                for (int i = 0; i < lst2.Count; i++)
                {
                    // CleanAll runs once per matching grid, in column order 1 to 6.
                    this.CleanAll(lst2[i]);
                }
            }
        }
        /// <summary>
        /// Runs CalculateMailingQTY for all six columns in order, each with the nine controls of
        /// its own column. No column is skipped for being hidden.
        /// </summary>
        private void RecalculateAllMailingQTY()
        {
            // The argument order is fixed: customer size, print only, solo, addressed mail, media
            // distribution, MOBO, fulfillment, inventory text box, then the grid. Every call below
            // keeps that order for its own column number.
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        /// <summary>
        /// Click handler for the first inventory checkbox. It syncs same-tag columns first, then
        /// runs CalculateInv only when ticked, and finally recomputes all column quantities, so the
        /// quantities reflect the state after sync and inventory calculation.
        /// </summary>
        private void checkBoxInv1_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens for a click when this checkbox is not visible. The handlers for
            // columns 2 to 6 do not make this check.
            if (this.checkBoxInv1.Visibility != Visibility.Visible) return;

            // The (bool) cast turns IsChecked from bool? into bool. A null value, which a
            // three-state checkbox can give, would throw here.
            SynchroniseCheckInv(this.checkBoxInv1.Tag.ToString(), (bool)checkBoxInv1.IsChecked);
            // CalculateInv gets the untrimmed tag string, while SynchroniseCheckInv trims it
            // before comparing.
            if ((bool)this.checkBoxInv1.IsChecked) this.CalculateInv(this.checkBoxInv1.Tag.ToString());
            // This runs whether the box was ticked or unticked, so unticking still refreshes every
            // column's quantity after its inventory text was reset to "0".
            this.RecalculateAllMailingQTY();
        }
        /// <summary>
        /// Same sequence as the first column's click handler, driven by checkBoxInv2 and without
        /// the visibility guard.
        /// </summary>
        private void checkBoxInv2_Click(object sender, RoutedEventArgs e)
        {
            // Syncing happens before CalculateInv, so the matching text boxes are already enabled
            // and the grids already cleared when CalculateInv runs.
            SynchroniseCheckInv(this.checkBoxInv2.Tag.ToString(), (bool)checkBoxInv2.IsChecked);
            if ((bool)this.checkBoxInv2.IsChecked) this.CalculateInv(this.checkBoxInv2.Tag.ToString());
            this.RecalculateAllMailingQTY();
        }
        /// <summary>
        /// Same sequence for column 3: sync by tag, run CalculateInv if ticked, then recompute all
        /// quantities.
        /// </summary>
        private void checkBoxInv3_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(this.checkBoxInv3.Tag.ToString(), (bool)checkBoxInv3.IsChecked);
            if ((bool)this.checkBoxInv3.IsChecked) this.CalculateInv(this.checkBoxInv3.Tag.ToString());
            this.RecalculateAllMailingQTY();
        }
        /// <summary>
        /// Same sequence for column 4, using checkBoxInv4's tag and checked state.
        /// </summary>
        private void checkBoxInv4_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(this.checkBoxInv4.Tag.ToString(), (bool)checkBoxInv4.IsChecked);
            if ((bool)this.checkBoxInv4.IsChecked) this.CalculateInv(this.checkBoxInv4.Tag.ToString());
            this.RecalculateAllMailingQTY();
        }
        /// <summary>
        /// Same sequence for column 5, using checkBoxInv5's tag and checked state.
        /// </summary>
        private void checkBoxInv5_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(this.checkBoxInv5.Tag.ToString(), (bool)checkBoxInv5.IsChecked);
            if ((bool)this.checkBoxInv5.IsChecked) this.CalculateInv(this.checkBoxInv5.Tag.ToString());
            this.RecalculateAllMailingQTY();
        }
        /// <summary>
        /// Same sequence for column 6, using checkBoxInv6's tag and checked state.
        /// </summary>
        private void checkBoxInv6_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(this.checkBoxInv6.Tag.ToString(), (bool)checkBoxInv6.IsChecked);
            if ((bool)this.checkBoxInv6.IsChecked) this.CalculateInv(this.checkBoxInv6.Tag.ToString());
            this.RecalculateAllMailingQTY();
        }
        /// <summary>
        /// Mirrors textBoxInv1's text into the other inventory text boxes with the same tag,
        /// compared case-insensitively. It then recomputes every column and refreshes the total
        /// shown in m_general. Example: if textBoxInv1 and textBoxInv4 are both tagged "x" and the
        /// user types 250 into box 1, box 4 becomes 250 too, all six columns are recalculated, and
        /// the total text block shows m_general.GetQTY().
        /// </summary>
        private void textBoxInv1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only Hidden returns early. A Collapsed box still runs the rest of this handler.
            if (this.textBoxInv1.Visibility == Visibility.Hidden) return;

            // This guard covers only this box's own Tag. Each other box's Tag is dereferenced
            // below, so it must not be null.
            if(this.textBoxInv1.Tag == null) return;
            // Each other box is compared with ToUpper, so tags that differ only in case count as
            // one group here, unlike in SynchroniseCheckInv. A box's visibility plays no part in
            // this copy. Setting Text on a matching box may raise that box's own handler, which
            // copies the same text back.
            if (this.textBoxInv2 != null && this.textBoxInv2.Tag.ToString().ToUpper() == this.textBoxInv1.Tag.ToString().ToUpper()) this.textBoxInv2.Text = this.textBoxInv1.Text;
            if (this.textBoxInv3 != null && this.textBoxInv3.Tag.ToString().ToUpper() == this.textBoxInv1.Tag.ToString().ToUpper()) this.textBoxInv3.Text = this.textBoxInv1.Text;
            if (this.textBoxInv4 != null && this.textBoxInv4.Tag.ToString().ToUpper() == this.textBoxInv1.Tag.ToString().ToUpper()) this.textBoxInv4.Text = this.textBoxInv1.Text;
            if (this.textBoxInv5 != null && this.textBoxInv5.Tag.ToString().ToUpper() == this.textBoxInv1.Tag.ToString().ToUpper()) this.textBoxInv5.Text = this.textBoxInv1.Text;
            if (this.textBoxInv6 != null && this.textBoxInv6.Tag.ToString().ToUpper() == this.textBoxInv1.Tag.ToString().ToUpper()) this.textBoxInv6.Text = this.textBoxInv1.Text;
            // All six columns are recomputed, not just the edited one, because the copies above
            // may have changed the inventory text of any of them.
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
            // The total is read only after all six per-column calculations, so it includes this
            // edit and every copied value.
            Int32 totalqty= m_general.GetQTY();
            // The total is written as plain integer text into m_general's text block.
            m_general.textBlockTotalQTY.Text = totalqty.ToString();
        }
        /// <summary>
        /// Same mirror, recompute and total steps as the first text box's handler, with textBoxInv2
        /// as the source and the other five boxes as targets.
        /// </summary>
        private void textBoxInv2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Returns early only when this box is Hidden, the same rule as the other inventory
            // text boxes.
            if (this.textBoxInv2.Visibility == Visibility.Hidden) return;

            if (this.textBoxInv2.Tag == null) return;
            // Here textBoxInv1 is a target: it receives textBoxInv2's text when their upper-cased
            // tags are equal.
            if (this.textBoxInv1 != null && this.textBoxInv1.Tag.ToString().ToUpper() == this.textBoxInv2.Tag.ToString().ToUpper()) this.textBoxInv1.Text = this.textBoxInv2.Text;
            if (this.textBoxInv3 != null && this.textBoxInv3.Tag.ToString().ToUpper() == this.textBoxInv2.Tag.ToString().ToUpper()) this.textBoxInv3.Text = this.textBoxInv2.Text;
            if (this.textBoxInv4 != null && this.textBoxInv4.Tag.ToString().ToUpper() == this.textBoxInv2.Tag.ToString().ToUpper()) this.textBoxInv4.Text = this.textBoxInv2.Text;
            if (this.textBoxInv5 != null && this.textBoxInv5.Tag.ToString().ToUpper() == this.textBoxInv2.Tag.ToString().ToUpper()) this.textBoxInv5.Text = this.textBoxInv2.Text;
            if (this.textBoxInv6 != null && this.textBoxInv6.Tag.ToString().ToUpper() == this.textBoxInv2.Tag.ToString().ToUpper()) this.textBoxInv6.Text = this.textBoxInv2.Text;
            // Recomputes columns 1 to 6 in order after mirroring, so each column's quantity uses
            // the text it has after copying.
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
            // After recalculating, the total is fetched from m_general and displayed, exactly as
            // in the other text-box handlers.
            Int32 totalqty = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = totalqty.ToString();
        }
        /// <summary>
        /// Same pattern with textBoxInv3 as the source: skip if Hidden or untagged, copy its text
        /// to same-tag boxes, recompute all six columns and refresh the total.
        /// </summary>
        private void textBoxInv3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.textBoxInv3.Visibility == Visibility.Hidden) return;

            if (this.textBoxInv3.Tag == null) return;
            if (this.textBoxInv1 != null && this.textBoxInv1.Tag.ToString().ToUpper() == this.textBoxInv3.Tag.ToString().ToUpper()) this.textBoxInv1.Text = this.textBoxInv3.Text;
            if (this.textBoxInv2 != null && this.textBoxInv2.Tag.ToString().ToUpper() == this.textBoxInv3.Tag.ToString().ToUpper()) this.textBoxInv2.Text = this.textBoxInv3.Text;
            if (this.textBoxInv4 != null && this.textBoxInv4.Tag.ToString().ToUpper() == this.textBoxInv3.Tag.ToString().ToUpper()) this.textBoxInv4.Text = this.textBoxInv3.Text;
            if (this.textBoxInv5 != null && this.textBoxInv5.Tag.ToString().ToUpper() == this.textBoxInv3.Tag.ToString().ToUpper()) this.textBoxInv5.Text = this.textBoxInv3.Text;
            if (this.textBoxInv6 != null && this.textBoxInv6.Tag.ToString().ToUpper() == this.textBoxInv3.Tag.ToString().ToUpper()) this.textBoxInv6.Text = this.textBoxInv3.Text;
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);          
            Int32 totalqty = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = totalqty.ToString();
        }
        /// <summary>
        /// Same pattern with textBoxInv4 as the source and boxes 1, 2, 3, 5 and 6 as possible
        /// targets.
        /// </summary>
        private void textBoxInv4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.textBoxInv4.Visibility == Visibility.Hidden) return;

            if (this.textBoxInv4.Tag == null) return;
            if (this.textBoxInv1 != null && this.textBoxInv1.Tag.ToString().ToUpper() == this.textBoxInv4.Tag.ToString().ToUpper()) this.textBoxInv1.Text = this.textBoxInv4.Text;
            if (this.textBoxInv2 != null && this.textBoxInv2.Tag.ToString().ToUpper() == this.textBoxInv4.Tag.ToString().ToUpper()) this.textBoxInv2.Text = this.textBoxInv4.Text;
            if (this.textBoxInv3 != null && this.textBoxInv3.Tag.ToString().ToUpper() == this.textBoxInv4.Tag.ToString().ToUpper()) this.textBoxInv3.Text = this.textBoxInv4.Text;
            if (this.textBoxInv5 != null && this.textBoxInv5.Tag.ToString().ToUpper() == this.textBoxInv4.Tag.ToString().ToUpper()) this.textBoxInv5.Text = this.textBoxInv4.Text;
            if (this.textBoxInv6 != null && this.textBoxInv6.Tag.ToString().ToUpper() == this.textBoxInv4.Tag.ToString().ToUpper()) this.textBoxInv6.Text = this.textBoxInv4.Text;
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
            Int32 totalqty = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = totalqty.ToString();
        }
        /// <summary>
        /// Same pattern with textBoxInv5 as the source and boxes 1, 2, 3, 4 and 6 as possible
        /// targets.
        /// </summary>
        private void textBoxInv5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.textBoxInv5.Visibility == Visibility.Hidden) return;

            if (this.textBoxInv5.Tag == null) return;
            // The tag comparison upper-cases both sides and does not trim, so a trailing space
            // makes two tags different here even though SynchroniseCheckInv would treat them as
            // equal.
            if (this.textBoxInv1 != null && this.textBoxInv1.Tag.ToString().ToUpper() == this.textBoxInv5.Tag.ToString().ToUpper()) this.textBoxInv1.Text = this.textBoxInv5.Text;
            if (this.textBoxInv2 != null && this.textBoxInv2.Tag.ToString().ToUpper() == this.textBoxInv5.Tag.ToString().ToUpper()) this.textBoxInv2.Text = this.textBoxInv5.Text;
            if (this.textBoxInv3 != null && this.textBoxInv3.Tag.ToString().ToUpper() == this.textBoxInv5.Tag.ToString().ToUpper()) this.textBoxInv3.Text = this.textBoxInv5.Text;
            if (this.textBoxInv4 != null && this.textBoxInv4.Tag.ToString().ToUpper() == this.textBoxInv5.Tag.ToString().ToUpper()) this.textBoxInv4.Text = this.textBoxInv5.Text;
            if (this.textBoxInv6 != null && this.textBoxInv6.Tag.ToString().ToUpper() == this.textBoxInv5.Tag.ToString().ToUpper()) this.textBoxInv6.Text = this.textBoxInv5.Text;
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
            // As in every inventory text handler, the total is read only after all six columns
            // have been recalculated.
            Int32 totalqty = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = totalqty.ToString();
        }
    }
}
