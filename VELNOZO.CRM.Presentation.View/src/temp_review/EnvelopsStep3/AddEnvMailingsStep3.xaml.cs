/*
 * Prices the step of an envelope mailing order. The Populate methods fill the payment type,
 * promotion and method combo boxes. Edits to the rate, HST, shipping and postal sort boxes each
 * recompute the subtotal and total through CalculateMoney. CalculateMoney reads every figure from
 * control text. It either multiplies per-category rates by per-category quantities or, when
 * checkBoxRate is clear, takes the rate box as a lump sum. The subtotal button passes the
 * quantities and orderTypeEum to CalcSubTotalEnvDlg and writes the dialog's rates back into the
 * boxes, muting CalculateMoney through m_make_calc while it does so.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep3.xaml
    /// </summary>
    public partial class AddEnvMailingsStep3 : UserControl
    {
        /// <summary>
        /// Read here only as the last argument to CalcSubTotalEnvDlg.Execute, so it must be set
        /// before the subtotal button is clicked.
        /// </summary>
        public EnvOrderTypeAllowedQtyEnum orderTypeEum;
        public int artworkCost;
        private bool m_b = true;

        /// <summary>
        /// Binds the list and preselects the entry whose PaymentTypeId is 1. FirstOrDefault yields
        /// null when there is no such entry, which leaves nothing selected. The list must not be
        /// null, because Where is called on it.
        /// </summary>
        public void PopulatePayment(List<PaymentTypeDto> l)
        {
            this.comboBoxPaymentType.ItemsSource = l;
            PaymentTypeDto pdefault = l.Where(p => p.PaymentTypeId == 1).FirstOrDefault();
            this.comboBoxPaymentType.SelectedItem = pdefault;
        }

        /// <summary>
        /// Same pattern as PopulatePayment: the promotion with PaymentPromotionId 1 is preselected,
        /// or nothing if the list has none.
        /// </summary>
        public void PopulatePaymentPromotion(List<PaymentPromotionDto> l)
        {
            this.comboBoxPaymentPromotion.ItemsSource = l;
            PaymentPromotionDto pdefault = l.Where(p => p.PaymentPromotionId == 1).FirstOrDefault();
            this.comboBoxPaymentPromotion.SelectedItem = pdefault;
        }

        /// <summary>
        /// Unlike the other two lists, no default is chosen here; the selection is cleared, so the
        /// user has to pick a method.
        /// </summary>
        public void PopulatePaymentMethods(List<PaymentMethodsDTO> l)
        {
            this.comboBoxPaymentMethod.ItemsSource = l;
            this.comboBoxPaymentMethod.SelectedItem = null;
        }

        public AddEnvMailingsStep3()
        {
            InitializeComponent();
        }

        private bool m_b1 = true;

        /// <summary>
        /// Each of the four text-change handlers only recomputes the money fields and ignores the
        /// event arguments.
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
        /// When false, CalculateMoney returns at once. btnCalcSubtotal_Click clears it while it
        /// rewrites the rate boxes and sets it back afterwards.
        /// </summary>
        private bool m_make_calc = true;
        private void CalculateMoney()
        {
            if (!m_make_calc)
                return;
            // TextChanged can fire while InitializeComponent is still building the control, before
            // textBlockSub is assigned, so the calculation is skipped at that point.
            if (this.textBlockSub == null)
                return;

            decimal rate = 0;
            decimal soloRate = 0;
            decimal poRate = 0;
            decimal addMailRate = 0;
            decimal mediaDistRate = 0;
            decimal moboRate = 0;
            decimal fulfillRate = 0;

            decimal total = 0;
            decimal poTotal = 0;
            decimal soloTotal = 0;
            decimal addrTotal = 0;
            decimal mediaTotal = 0;
            decimal moboTotal = 0;
            decimal fulFillTotal = 0;

            int qty = 0;
            // Every parse falls back to 0 on blank or malformed text, because Convert throws and
            // the catch resets the value. A bad field then adds nothing instead of stopping the
            // recomputation. Parsing follows the current culture's number format.
            try
            {
                // qty is used only in the lump-sum branch, to derive a per-unit rate.
                qty = Convert.ToInt32(this.textBlockQTY.Text.Trim());
            }
            catch
            {
                qty = 0;
            }

            decimal shippingCost = 0;
            try
            {
                shippingCost = Convert.ToDecimal(this.textBoxShipping.Text.Trim());
            }
            catch
            {
                shippingCost = 0;
            }

            decimal postalSortCost = 0;
            try
            {
                postalSortCost = Convert.ToDecimal(this.textBoxGIS.Text.Trim());
            }
            catch
            {
                postalSortCost = 0;
            }
            decimal hst = 0;
            try
            {
                hst = Convert.ToDecimal(this.textBoxHST.Text.Trim());
            }
            catch
            {
                hst = 0;
            }
            // Checked means per-category pricing: each rate box is multiplied by the quantity
            // shown in its matching text block.
            if (this.checkBoxRate.IsChecked.Value)
            {
                try
                {
                    rate = Convert.ToDecimal(this.textBoxRate.Text.Trim());
                }
                catch
                {
                    rate = 0;
                }
                try
                {
                    soloRate = Convert.ToDecimal(this.textBoxSoloRate.Text.Trim());
                }
                catch
                {
                    soloRate = 0;
                }
                try
                {
                    poRate = Convert.ToDecimal(this.textBoxPORate.Text.Trim());
                }
                catch
                {
                    poRate = 0;
                }
                try
                {
                    addMailRate = Convert.ToDecimal(this.textBoxAddressedMailRate.Text.Trim());
                }
                catch
                {
                    addMailRate = 0;
                }
                try
                {
                    mediaDistRate = Convert.ToDecimal(this.textBoxMediaDistributionRate.Text.Trim());
                }
                catch
                {
                    mediaDistRate = 0;
                }
                try
                {
                    moboRate = Convert.ToDecimal(this.textBoxMOBORate.Text.Trim());
                }
                catch
                {
                    moboRate = 0;
                }
                try
                {
                    fulfillRate = Convert.ToDecimal(this.textBoxFulfillmentRate.Text.Trim());
                }
                catch
                {
                    fulfillRate = 0;
                }

                int zoneQty = 0;
                try
                {
                    zoneQty = Convert.ToInt32(this.TextBlockZonesQty.Text.Trim());
                }
                catch
                {
                    zoneQty = 0;
                }
                int poQty = 0;
                try
                {
                    poQty = Convert.ToInt32(this.TextBlockPOQty.Text.Trim());
                }
                catch
                {
                    poQty = 0;
                }
                int soloQty = 0;
                try
                {
                    soloQty = Convert.ToInt32(this.TextBlockSoloQty.Text.Trim());
                }
                catch
                {
                    soloQty = 0;
                }
                int addrMailQty = 0;
                try
                {
                    addrMailQty = Convert.ToInt32(this.TextBlockAddr_MailQty.Text.Trim());
                }
                catch
                {
                    addrMailQty = 0;
                }
                int mediaQty = 0;
                try
                {
                    mediaQty = Convert.ToInt32(this.TextBlockMedia_DistQty.Text.Trim());
                }
                catch
                {
                    mediaQty = 0;
                }
                int moboQty = 0;
                try
                {
                    moboQty = Convert.ToInt32(this.TextBlockMOBOQty.Text.Trim());
                }
                catch
                {
                    moboQty = 0;
                }
                int fulfillQty = 0;
                try
                {
                    fulfillQty = Convert.ToInt32(this.TextBlockFulfillmentQty.Text.Trim());
                }
                catch
                {
                    fulfillQty = 0;
                }

                // Example: 1000 zone pieces at 0.05 give 50. With every other category at zero,
                // shipping 10 and postal sort 5, total is 65.
                decimal zoneTotal = rate * zoneQty;
                poTotal = poRate * poQty;
                soloTotal = soloRate * soloQty;
                addrTotal = addrMailQty * addMailRate;
                mediaTotal = mediaQty * mediaDistRate;
                moboTotal = moboQty * moboRate;
                fulFillTotal = fulfillQty * fulfillRate;
                total = zoneTotal + poTotal + soloTotal + addrTotal + mediaTotal + moboTotal + fulFillTotal + shippingCost + postalSortCost;


            }
            else
            {
                // Unchecked means textBoxRate holds the whole pre-tax amount, and shipping and
                // postal sort are not added to it.
                try
                {
                    total = Convert.ToDecimal(this.textBoxRate.Text.Trim());
                }
                catch
                {
                    total = 0;
                }
                // Per-unit rate derived from the lump sum, with a zero quantity giving 0 instead
                // of dividing. For example, 500 over a quantity of 2000 gives 0.25.
                rate = qty != 0 ? total / qty : 0;
            }

            // hst is a percentage. Continuing the first example, 65 at 13 gives 8.45 of tax and a
            // total of 73.45.
            decimal hstValue = (total * hst) / 100;
            decimal tt = total + hstValue;
            if (this.checkBoxRate.IsChecked.Value)
            {
                // The sub block shows the money subtotal when checked, but when unchecked it shows
                // the derived per-unit rate to seven decimals, such as 0.2500000.
                this.textBlockSub.Text = total.ToString("N2");
            }
            else
            {
                this.textBlockSub.Text = rate.ToString("N7");
            }
            this.textBlockTotal.Text = tt.ToString("N2");
        }

        private void textBoxSubTotal_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void checkBoxRate_Checked(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void checkBoxRate_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reads the same seven quantities as CalculateMoney, with the same fallback to 0, and
        /// passes them with orderTypeEum to the dialog.
        /// </summary>
        private void btnCalcSubtotal_Click(object sender, RoutedEventArgs e)
        {
            CalcSubTotalEnvDlg dlg = new CalcSubTotalEnvDlg();
            int zoneQty = 0;
            try
            {
                zoneQty = Convert.ToInt32(this.TextBlockZonesQty.Text.Trim());
            }
            catch
            {
                zoneQty = 0;
            }
            int poQty = 0;
            try
            {
                poQty = Convert.ToInt32(this.TextBlockPOQty.Text.Trim());
            }
            catch
            {
                poQty = 0;
            }
            int soloQty = 0;
            try
            {
                soloQty = Convert.ToInt32(this.TextBlockSoloQty.Text.Trim());
            }
            catch
            {
                soloQty = 0;
            }
            int addrMailQty = 0;
            try
            {
                addrMailQty = Convert.ToInt32(this.TextBlockAddr_MailQty.Text.Trim());
            }
            catch
            {
                addrMailQty = 0;
            }
            int mediaQty = 0;
            try
            {
                mediaQty = Convert.ToInt32(this.TextBlockMedia_DistQty.Text.Trim());
            }
            catch
            {
                mediaQty = 0;
            }
            int moboQty = 0;
            try
            {
                moboQty = Convert.ToInt32(this.TextBlockMOBOQty.Text.Trim());
            }
            catch
            {
                moboQty = 0;
            }
            int fulfillQty = 0;
            try
            {
                fulfillQty = Convert.ToInt32(this.TextBlockFulfillmentQty.Text.Trim());
            }
            catch
            {
                fulfillQty = 0;
            }

            dlg.Execute(zoneQty, poQty, soloQty, addrMailQty, mediaQty, moboQty, fulfillQty, orderTypeEum);
            // Only a Result of 1 applies the dialog's figures; any other result leaves every field
            // as it was.
            if (dlg.Result == 1)
            {
                // Writing textBoxRate below raises its TextChanged handler. With the flag off,
                // CalculateMoney returns early instead of overwriting the sub and total blocks set
                // here.
                m_make_calc = false;
                decimal shippingCost = 0;
                try
                {
                    shippingCost = Convert.ToDecimal(this.textBoxShipping.Text.Trim());
                }
                catch
                {
                    shippingCost = 0;
                }

                decimal postalSortCost = 0;
                try
                {
                    postalSortCost = Convert.ToDecimal(this.textBoxGIS.Text.Trim());
                }
                catch
                {
                    postalSortCost = 0;
                }
                decimal hst = 0;
                try
                {
                    hst = Convert.ToDecimal(this.textBoxHST.Text.Trim());
                }
                catch
                {
                    hst = 0;
                }
                // The subtotal is the sum of seven amounts read from the dialog plus shipping and
                // postal sort, whichever state checkBoxRate is in.
                decimal totalAmt = dlg.SZ + dlg.SP + dlg.SS + dlg.SA + dlg.SM + dlg.SMB + dlg.SFF + shippingCost + postalSortCost;
                this.textBlockSub.Text = totalAmt.ToString("N2");
                this.textBoxRate.Text = dlg.RZ.ToString();
                this.textBoxPORate.Text = dlg.RP.ToString();
                this.textBoxSoloRate.Text = dlg.RS.ToString();
                this.textBoxAddressedMailRate.Text = dlg.RA.ToString();
                this.textBoxMediaDistributionRate.Text = dlg.RM.ToString();
                this.textBoxMOBORate.Text = dlg.RMB.ToString();
                this.textBoxFulfillmentRate.Text = dlg.RFF.ToString();
                // Tax is applied as in CalculateMoney, as a percentage of the subtotal, and the
                // total is shown to two decimals.
                decimal hstValue = (totalAmt * hst) / 100;
                decimal tt = totalAmt + hstValue;
                this.textBlockTotal.Text = tt.ToString("N2");
            }

            // Runs after both outcomes of the dialog, so typing in the boxes recalculates again.
            m_make_calc = true;
        }
    }
}
