/*
 * Keeps six numbered rows of a WPF dialog in step. Each row has its own grid, quantity text boxes,
 * stock and size combo boxes, and weight fields. The check-box handlers act only when their row's
 * grid is visible: they call RefreshCirc on that grid, then run CalculateMailingQTY for rows 1 to
 * 6 in order, passing each row's eight text boxes and its grid. The stock handler copies the
 * sender's selected index to every visible stock combo box with the same Tag. For each such row it
 * reloads the sizes through LoadSize, then locks the size or shows the weight fields depending on
 * the chosen stock id. Both paths rely on every row having a full numbered set of controls.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using VELNOZO.CRM.Service.Contracts;

using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Service.Contracts.DTO;
namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : Window
    {
        #region EVENTS HANDLERS.

        #region IMBA.
        #region APT2.
        /// <summary>
        /// Acts on row 2. The guard and RefreshCirc both use dg2, while the recalculation below
        /// covers all six rows. Any Visibility other than Visible, whether Hidden or Collapsed,
        /// returns before anything is refreshed.
        /// </summary>
        private void checkBoxAPT2_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg2.Visibility != Visibility.Visible) { return; }

            // RefreshCirc runs before any recalculation, so the six CalculateMailingQTY calls see
            // whatever state it leaves on dg2.
            this.RefreshCirc(this.dg2);
            // Every row is recomputed, not only row 2. Each call takes the row's CustSize,
            // PrintOnly, Solo, AddressedMail, MediaDistribution, MOBO, Fulfillment and Inv boxes
            // plus its grid, in that fixed argument order. Adding a field therefore means editing
            // all six calls in every handler.
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            // The calls run in row order 1 to 6. If a calculation reads another row's results,
            // rows before it are already updated in this click and rows after it are not.
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region H3.
        /// <summary>
        /// The H3 and APT3 handlers have the same body. Both guard on and refresh dg3, so either
        /// check box triggers the same refresh and full recalculation.
        /// </summary>
        private void checkBoxH3_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg3.Visibility != Visibility.Visible) { return; }

            // Reached only past the visibility guard. A click while dg3 is not visible changes the
            // check box state alone and leaves all six quantities as they were until a later click
            // with the grid shown.
            this.RefreshCirc(this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            // Row 6 is recomputed even when only row 3 changed, keeping the call list identical
            // across handlers.
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region APT3.
        /// <summary>
        /// Same steps as checkBoxH3_Click. A change to one of these two must be copied to the
        /// other, or the two row 3 boxes will behave differently.
        /// </summary>
        private void checkBoxAPT3_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg3.Visibility != Visibility.Visible) { return; }

            // Refreshes dg3, the same grid the guard tested, before the full recalculation.
            this.RefreshCirc(this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region H4.
        /// <summary>
        /// Paired with checkBoxApt4_Click below. The guard tests dg4, so row 4 is gated only by its
        /// own grid's visibility.
        /// </summary>
        private void checkBoxH4_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg4.Visibility != Visibility.Visible) { return; }

            // RefreshCirc for dg4 comes first; the six calculations then run in row order.
            this.RefreshCirc(this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region APT4.
        /// <summary>
        /// The name uses the mixed-case Apt4, unlike APT2, APT3, APT5 and APT6, so any hookup must
        /// reference this exact spelling.
        /// </summary>
        private void checkBoxApt4_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg4.Visibility != Visibility.Visible) { return; }

            // Same refresh-then-recalculate order as checkBoxH4_Click, on dg4.
            this.RefreshCirc(this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region H5.
        /// <summary>
        /// Row 5 handler. A click is ignored unless dg5 is visible.
        /// </summary>
        private void checkBoxH5_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg5.Visibility != Visibility.Visible) { return; }

            // dg5 is refreshed before all six rows are recalculated.
            this.RefreshCirc(this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region APT5.
        /// <summary>
        /// Same body as checkBoxH5_Click, so both row 5 boxes lead to the same refresh and
        /// recalculation.
        /// </summary>
        private void checkBoxAPT5_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg5.Visibility != Visibility.Visible) { return; }

            // Refreshes dg5, then recomputes rows 1 to 6.
            this.RefreshCirc(this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region H6.
        /// <summary>
        /// Row 6 handler. The guard and refresh use dg6, the last grid.
        /// </summary>
        private void checkBoxH6_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg6.Visibility != Visibility.Visible) { return; }

            // dg6 is refreshed before the six calculations, matching every other handler.
            this.RefreshCirc(this.dg6);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion

        #region APT6.
        /// <summary>
        /// Same body as checkBoxH6_Click. Edits to either should be mirrored.
        /// </summary>
        private void checkBoxAPT6_Click(object sender, RoutedEventArgs e)
        {
            //Accordion.
            if (this.dg6.Visibility != Visibility.Visible) { return; }

            // Refreshes dg6, then recomputes all rows.
            this.RefreshCirc(this.dg6);
            this.CalculateMailingQTY(this.textBoxCustSize1, this.textBoxPrintOnly1, this.textBoxSolo1, this.textBoxAddressedMail1, this.textBoxMediaDistribution1, this.textBoxMOBO1, this.textBoxFulfillment1, this.textBoxInv1, this.dg1);
            this.CalculateMailingQTY(this.textBoxCustSize2, this.textBoxPrintOnly2, this.textBoxSolo2, this.textBoxAddressedMail2, this.textBoxMediaDistribution2, this.textBoxMOBO2, this.textBoxFulfillment2, this.textBoxInv2, this.dg2);
            this.CalculateMailingQTY(this.textBoxCustSize3, this.textBoxPrintOnly3, this.textBoxSolo3, this.textBoxAddressedMail3, this.textBoxMediaDistribution3, this.textBoxMOBO3, this.textBoxFulfillment3, this.textBoxInv3, this.dg3);
            this.CalculateMailingQTY(this.textBoxCustSize4, this.textBoxPrintOnly4, this.textBoxSolo4, this.textBoxAddressedMail4, this.textBoxMediaDistribution4, this.textBoxMOBO4, this.textBoxFulfillment4, this.textBoxInv4, this.dg4);
            this.CalculateMailingQTY(this.textBoxCustSize5, this.textBoxPrintOnly5, this.textBoxSolo5, this.textBoxAddressedMail5, this.textBoxMediaDistribution5, this.textBoxMOBO5, this.textBoxFulfillment5, this.textBoxInv5, this.dg5);
            // The final call covers row 6, completing the same fixed sequence every handler uses.
            this.CalculateMailingQTY(this.textBoxCustSize6, this.textBoxPrintOnly6, this.textBoxSolo6, this.textBoxAddressedMail6, this.textBoxMediaDistribution6, this.textBoxMOBO6, this.textBoxFulfillment6, this.textBoxInv6, this.dg6);
        }
        #endregion
        #endregion


        /// <summary>
        /// Works from sender rather than from cbStock1 itself, so it behaves the same whichever
        /// combo box raises it. A sender that is not visible causes no change at all.
        /// </summary>
        private void cbStock1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).Visibility != Visibility.Visible)
            {
                return;
            }

            // The Tag groups combo boxes: every cbStock whose Tag has the same string as the
            // sender's is synced to it. Every cbStock needs a non-null Tag, since ToString is
            // called on each one below. Example: if cbStock2 and cbStock5 both carry Tag "A" and
            // cbStock2 fires with index 3, rows 2 and 5 both end on index 3 and both reload sizes.
            string tagValue = (sender as ComboBox).Tag.ToString();

            if (cbStock1.Tag.ToString() == tagValue)
            {
                // Only visible rows take part. A matching but hidden row keeps its old stock, size
                // list and weight fields.
                if (cbStock1.Visibility == Visibility.Visible)
                {
                    // Syncing is by index, not by item. Every combo box in a Tag group must list
                    // the same stocks in the same order, or the rows end up on different stocks.
                    // When the sender is cbStock1, this writes its own index back.
                    cbStock1.SelectedIndex = (sender as ComboBox).SelectedIndex;
                    // Needs a selected item: at SelectedIndex -1, SelectedItem is null and reading
                    // Id fails. The Id is turned into a string, so the tests below compare text.
                    string stockId1 = ((VELNOZO.CRM.Service.Contracts.DTO.EnvelopsStocks)cbStock1.SelectedItem).Id.ToString();

                    // LoadSize runs before the size lookup, so the search for Id 4 uses the list
                    // in place after this call, not the previous stock's list.
                    LoadSize(comboBoxSize1, "", stockId1, true);
                    // For stock ids 12 and 16 the size is fixed: the entry with Id 4 is selected
                    // and the combo box is disabled, so the user cannot pick another size.
                    if (stockId1 == "12" || stockId1 == "16")
                    {
                        // ItemsSource must be a List<EnvSizes>, or the cast throws. If no entry
                        // has Id 4, FirstOrDefault gives null, the selection is cleared, and the
                        // box is still disabled.
                        var envelopeSize = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)comboBoxSize1.ItemsSource).Where(p => p.Id == 4).FirstOrDefault();
                        comboBoxSize1.SelectedItem = envelopeSize;
                        comboBoxSize1.IsEnabled = false;
                    }
                    else
                    {
                        // Any other stock re-enables the size box, undoing a lock left by an
                        // earlier choice of 12 or 16.
                        comboBoxSize1.IsEnabled = true;
                    }
                    // The weight fields are shown only for stock ids 13 and 15. No id appears in
                    // both pairs, so a stock locks the size, shows the weight fields, or does
                    // neither.
                    if (stockId1 == "13" || stockId1 == "15")
                    {
                        lblWeight1.Visibility = Visibility.Visible;
                        textBoxWeight1.Visibility = Visibility.Visible;
                        lblg1.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Hidden keeps the layout space, unlike Collapsed.
                        lblWeight1.Visibility = Visibility.Hidden;
                        textBoxWeight1.Visibility = Visibility.Hidden;
                        lblg1.Visibility = Visibility.Hidden;
                        // Resetting to 0.00 stops a weight typed under stock 13 or 15 from
                        // lingering after another stock is chosen.
                        textBoxWeight1.Text = "0.00";
                    }
                }
            }
            // Row 2 repeats the row 1 steps with its own controls. Each row test is a separate if,
            // not else-if, so several rows can match one Tag in a single call.
            if (cbStock2.Tag.ToString() == tagValue)
            {
                if (cbStock2.Visibility == Visibility.Visible)
                {
                    // Index copy for row 2. It relies on cbStock2 listing stocks in the same order
                    // as the sender.
                    cbStock2.SelectedIndex = (sender as ComboBox).SelectedIndex;
                    string stockId2 = ((VELNOZO.CRM.Service.Contracts.DTO.EnvelopsStocks)cbStock2.SelectedItem).Id.ToString();

                    // Sizes for row 2 are reloaded before the Id 4 lookup, as in row 1.
                    LoadSize(comboBoxSize2, "", stockId2, true);
                    if (stockId2 == "12" || stockId2 == "16")
                    {
                        // Same cast and null case as row 1: a missing Id 4 entry clears the
                        // selection while the box stays locked.
                        var envelopeSize = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)comboBoxSize2.ItemsSource).Where(p => p.Id == 4).FirstOrDefault();
                        comboBoxSize2.SelectedItem = envelopeSize;
                        comboBoxSize2.IsEnabled = false;
                    }
                    else
                    {
                        comboBoxSize2.IsEnabled = true;
                    }
                    if (stockId2 == "13" || stockId2 == "15")
                    {
                        lblWeight2.Visibility = Visibility.Visible;
                        textBoxWeight2.Visibility = Visibility.Visible;
                        lblg2.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblWeight2.Visibility = Visibility.Hidden;
                        textBoxWeight2.Visibility = Visibility.Hidden;
                        lblg2.Visibility = Visibility.Hidden;
                        // Row 2's weight is zeroed whenever its fields are hidden.
                        textBoxWeight2.Text = "0.00";
                    }
                }
            }
            // Row 3 follows the same steps, gated on a matching Tag and a visible cbStock3.
            if (cbStock3.Tag.ToString() == tagValue)
            {
                if (cbStock3.Visibility == Visibility.Visible)
                {
                    cbStock3.SelectedIndex = (sender as ComboBox).SelectedIndex;
                    string stockId3 = ((VELNOZO.CRM.Service.Contracts.DTO.EnvelopsStocks)cbStock3.SelectedItem).Id.ToString();

                    // Row 3's size list is rebuilt for the chosen stock before it is searched.
                    LoadSize(comboBoxSize3, "", stockId3, true);
                    if (stockId3 == "12" || stockId3 == "16")
                    {
                        // A missing Id 4 entry leaves comboBoxSize3 with no selection and
                        // disabled.
                        var envelopeSize = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)comboBoxSize3.ItemsSource).Where(p => p.Id == 4).FirstOrDefault();
                        comboBoxSize3.SelectedItem = envelopeSize;
                        comboBoxSize3.IsEnabled = false;
                    }
                    else
                    {
                        comboBoxSize3.IsEnabled = true;
                    }
                    if (stockId3 == "13" || stockId3 == "15")
                    {
                        lblWeight3.Visibility = Visibility.Visible;
                        textBoxWeight3.Visibility = Visibility.Visible;
                        lblg3.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblWeight3.Visibility = Visibility.Hidden;
                        textBoxWeight3.Visibility = Visibility.Hidden;
                        lblg3.Visibility = Visibility.Hidden;
                        // Clears row 3's weight once it no longer applies.
                        textBoxWeight3.Text = "0.00";
                    }
                }
            }
            // Row 4 follows the same steps with its own controls.
            if (cbStock4.Tag.ToString() == tagValue)
            {
                if (cbStock4.Visibility == Visibility.Visible)
                {
                    cbStock4.SelectedIndex = (sender as ComboBox).SelectedIndex;
                    string stockId4 = ((VELNOZO.CRM.Service.Contracts.DTO.EnvelopsStocks)cbStock4.SelectedItem).Id.ToString();

                    // Sizes for row 4 come from LoadSize with the row 4 stock id.
                    LoadSize(comboBoxSize4, "", stockId4, true);
                    if (stockId4 == "12" || stockId4 == "16")
                    {
                        // Same lookup of the Id 4 size, now in row 4's list.
                        var envelopeSize = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)comboBoxSize4.ItemsSource).Where(p => p.Id == 4).FirstOrDefault();
                        comboBoxSize4.SelectedItem = envelopeSize;
                        comboBoxSize4.IsEnabled = false;
                    }
                    else
                    {
                        comboBoxSize4.IsEnabled = true;
                    }
                    if (stockId4 == "13" || stockId4 == "15")
                    {
                        lblWeight4.Visibility = Visibility.Visible;
                        textBoxWeight4.Visibility = Visibility.Visible;
                        lblg4.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblWeight4.Visibility = Visibility.Hidden;
                        textBoxWeight4.Visibility = Visibility.Hidden;
                        lblg4.Visibility = Visibility.Hidden;
                        // Row 4's weight is reset to 0.00 when hidden.
                        textBoxWeight4.Text = "0.00";
                    }
                }
            }
            // Row 5 follows the same steps with its own controls.
            if (cbStock5.Tag.ToString() == tagValue)
            {
                if (cbStock5.Visibility == Visibility.Visible)
                {
                    cbStock5.SelectedIndex = (sender as ComboBox).SelectedIndex;
                    string stockId5 = ((VELNOZO.CRM.Service.Contracts.DTO.EnvelopsStocks)cbStock5.SelectedItem).Id.ToString();

                    // Reloads row 5's sizes before the fixed-size check.
                    LoadSize(comboBoxSize5, "", stockId5, true);
                    if (stockId5 == "12" || stockId5 == "16")
                    {
                        // Selects the Id 4 size for stock 12 or 16. A null result clears the
                        // selection.
                        var envelopeSize = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)comboBoxSize5.ItemsSource).Where(p => p.Id == 4).FirstOrDefault();
                        comboBoxSize5.SelectedItem = envelopeSize;
                        comboBoxSize5.IsEnabled = false;
                    }
                    else
                    {
                        comboBoxSize5.IsEnabled = true;
                    }
                    if (stockId5 == "13" || stockId5 == "15")
                    {
                        lblWeight5.Visibility = Visibility.Visible;
                        textBoxWeight5.Visibility = Visibility.Visible;
                        lblg5.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblWeight5.Visibility = Visibility.Hidden;
                        textBoxWeight5.Visibility = Visibility.Hidden;
                        lblg5.Visibility = Visibility.Hidden;
                        // Zeroes row 5's weight for stocks other than 13 and 15.
                        textBoxWeight5.Text = "0.00";
                    }
                }
            }
            // Row 6 is the last row checked. If no cbStock Tag matches the sender's, or every
            // match is hidden, the handler changes nothing.
            if (cbStock6.Tag.ToString() == tagValue)
            {

                if (cbStock6.Visibility == Visibility.Visible)
                {
                    // Index copy for row 6, with the same ordering requirement as the other rows.
                    cbStock6.SelectedIndex = (sender as ComboBox).SelectedIndex;

                    string stockId6 = ((VELNOZO.CRM.Service.Contracts.DTO.EnvelopsStocks)cbStock6.SelectedItem).Id.ToString();

                    // LoadSize for row 6 runs before its size lookup.
                    LoadSize(comboBoxSize6, "", stockId6, true);
                    if (stockId6 == "12" || stockId6 == "16")
                    {
                        // The same cast of ItemsSource to List<EnvSizes>, which must hold for row
                        // 6 too.
                        var envelopeSize = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)comboBoxSize6.ItemsSource).Where(p => p.Id == 4).FirstOrDefault();
                        comboBoxSize6.SelectedItem = envelopeSize;
                        comboBoxSize6.IsEnabled = false;
                    }
                    else
                    {
                        comboBoxSize6.IsEnabled = true;
                    }
                    if (stockId6 == "13" || stockId6 == "15")
                    {
                        lblWeight6.Visibility = Visibility.Visible;
                        textBoxWeight6.Visibility = Visibility.Visible;
                        lblg6.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        lblWeight6.Visibility = Visibility.Hidden;
                        textBoxWeight6.Visibility = Visibility.Hidden;
                        lblg6.Visibility = Visibility.Hidden;
                        // Resets row 6's weight, the final step of the last row.
                        textBoxWeight6.Text = "0.00";
                    }
                }
            }

        }

        #endregion
    }
}
