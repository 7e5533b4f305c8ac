/*
 * Dialog that edits the rates, HST percentage, shipping, GIS, franchise rate and commission rate
 * of one or more individual mailing finance records, and recomputes their subtotals and taxed
 * totals. Execute fills the controls while make_calc is off, then shows the window modally. After
 * that, each edit to a rate, HST, shipping or GIS box runs Calculate, which for a single selected
 * record refreshes the figures on screen and writes them straight into m_item. On OK, MultiCalc
 * copies the box contents into every record in Selectedlist and sets ButtonCode to 1, while Cancel
 * leaves it 0. Callers must set Selectedlist before Execute and read ButtonCode and the edited
 * records after it returns.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditIndivMailingRate.xaml
    /// </summary>
    public partial class EditIndivMailingRate : Window
    {
        /// <summary>
        /// The record passed to Execute. Calculate and the franchise-rate handler write edits into
        /// it while the dialog is open, so it changes even if the user later cancels.
        /// </summary>
        public IndividualMailingFinDTO m_item;

        /// <summary>
        /// Records being edited. It must hold at least one item before Execute: a count of one
        /// shows the full per-channel view, and any larger count shows only the shared HST,
        /// franchise and commission boxes.
        /// </summary>
        public List<IndividualMailingFinDTO> Selectedlist { get; set; }
        /// <summary>
        /// Gate for the TextChanged handlers. It is cleared while Execute writes into the boxes so
        /// that Calculate cannot run on half-filled controls.
        /// </summary>
        private bool make_calc = true;
        public EditIndivMailingRate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the controls from item or from the first selected record, re-enables
        /// recalculation, and blocks in ShowDialog until OK or Cancel closes the window.
        /// </summary>
        public void Execute(IndividualMailingFinDTO item)
        {
            m_item = item;
            // Without this, setting textBoxHST below would run Calculate while TextBoxZRate still
            // held its earlier text. Calculate would then parse that text into m_item.ratez (or
            // 0), and the next line would display the clobbered value.
            make_calc = false;
            // Single selection: quantities, rates, subtotals and totals are all shown. The
            // quantity text blocks filled here are what Calculate later parses back with
            // Convert.ToInt32.
            if(Selectedlist.Count == 1)
            {
                textBlockMailing.Text = item.mailing_name;
                textBlockZQTY.Text = item.zqty.ToString();
                textBlockPOQTY.Text = item.po_qty.ToString();
                textBlockSOQTY.Text = item.solo_qty.ToString();

                textBlockAddr_MailQTY.Text = item.addr_mail_qty.ToString();
                textBlockMedia_DistQTY.Text = item.media_dist_qty.ToString();
                textBlockMOBOQTY.Text = item.mobo_qty.ToString();
                textBlockFulfillmentQTY.Text = item.fulfillment_qty.ToString();

                // Total quantity across all seven channels. It is shown only and is not recomputed
                // by Calculate.
                textBlockTQTY.Text = (item.zqty + item.po_qty + item.solo_qty + item.addr_mail_qty
                    + item.media_dist_qty + item.mobo_qty + item.fulfillment_qty).ToString();
                textBoxHST.Text = item.hst.ToString();
                TextBoxZRate.Text = item.ratez.ToString();
                TextBoxPORate.Text = item.rate_po.ToString();
                TextBoxSoloRate.Text = item.rate_solo.ToString();

                TextBoxAddr_MailRate.Text = item.rate_addr_mail.ToString();
                TextBoxMedia_DistRate.Text = item.rate_media_dist.ToString();
                TextBoxMOBORate.Text = item.rate_mobo.ToString();
                TextBoxFulfillmentRate.Text = item.rate_fulfillment.ToString();


                textBlockZSubT.Text = item.zsubtotal.ToString("N2");
                textBlockPOSubT.Text = item.po_subtotal.ToString("N2");
                textBlockSOSubT.Text = item.so_subtotal.ToString("N2");

                textBlockAddr_MailSubT.Text = item.addr_mail_subtotal.ToString("N2");
                textBlockMedia_DistSubT.Text = item.media_dist_subtotal.ToString("N2");
                textBlockMOBOSubT.Text = item.mobo_subtotal.ToString("N2");
                textBlockFulfillmentSubT.Text = item.fulfillment_subtotal.ToString("N2");



                // Tax is the HST percentage applied to each stored subtotal. For example, hst 13
                // on a subtotal of 50 gives 6.5, so the total shows 56.50.
                decimal taxz = item.hst * item.zsubtotal / 100;
                decimal taxp = item.hst * item.po_subtotal / 100;
                decimal taxs = item.hst * item.so_subtotal / 100;

                decimal taxam = item.hst * item.addr_mail_subtotal / 100;
                decimal taxmd = item.hst * item.media_dist_subtotal / 100;
                decimal taxmb = item.hst * item.mobo_subtotal / 100;
                decimal taxff = item.hst * item.fulfillment_subtotal / 100;
                textBlockZT.Text = (item.zsubtotal + taxz).ToString("N2");
                textBlockPOT.Text = (item.po_subtotal + taxp).ToString("N2");
                textBlockSOT.Text = (item.so_subtotal + taxs).ToString("N2");

                textBlockAddr_MailT.Text = (item.addr_mail_subtotal + taxam).ToString("N2");
                textBlockMedia_DistT.Text = (item.media_dist_subtotal + taxmd).ToString("N2");
                textBlockMOBOT.Text = (item.mobo_subtotal + taxmb).ToString("N2");
                textBlockFulfillmentT.Text = (item.fulfillment_subtotal + taxff).ToString("N2");


                TextBoxShipping.Text = item.shipping.ToString("N2");
                TextBoxGIS.Text = item.GIS.ToString("N2");


                // No franchise rate shows as an empty box, which the franchise handler and
                // MultiCalc turn back into null. A value is shown to ten decimals, so it
                // round-trips without visible loss.
                if (!item.FranchiseRate.HasValue)
                {
                    textBoxFrRate.Text = "";
                }
                else
                {
                    textBoxFrRate.Text = item.FranchiseRate.Value.ToString("N10");
                }

                // A missing commission rate is shown as 0.0. Because of this, saving writes 0
                // rather than leaving it null.
                if (item.CommissionRate.HasValue)
                {
                    textBoxCommisionRate.Text = item.CommissionRate.Value.ToString("N2");
                }
                else
                {
                    textBoxCommisionRate.Text = "0.0";
                }
            }
            else
            {
                // Multiple selection: only the shared boxes are seeded, from the first record.
                // Rate, shipping and GIS boxes are left untouched, so MultiCalc keeps each
                // record's own value when the box text cannot be parsed.
                textBoxHST.Text = Selectedlist[0].hst.ToString();
                if (!Selectedlist[0].FranchiseRate.HasValue)
                {
                    textBoxFrRate.Text = "";
                }
                else
                {
                    textBoxFrRate.Text = Selectedlist[0].FranchiseRate.Value.ToString("N10");
                }
                if (Selectedlist[0].CommissionRate.HasValue)
                {
                    textBoxCommisionRate.Text = Selectedlist[0].CommissionRate.Value.ToString("N2");
                }
                else
                {
                    textBoxCommisionRate.Text = "0.0";
                }
            }

            // Reset before showing, so closing the window by any means other than OK reports 0.
            ButtonCode = 0;
            make_calc = true;
            // Modal: Execute returns only after the window closes, by which point the records hold
            // the edits.
            ShowDialog();
        }


        /// <summary>
        /// Result of the dialog: 1 after OK, 0 after Cancel or any other close.
        /// </summary>
        public int ButtonCode { get; set; }

        /// <summary>
        /// Each of the following handlers recalculates on every keystroke once Execute has finished
        /// populating the controls.
        /// </summary>
        private void textBoxHST_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxZRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxPORate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxSoloRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxAddr_MailRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxMedia_DistRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxMOBORate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxFulfillmentRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }




        /// <summary>
        /// Recomputes every channel from the on-screen quantities and the current box values. It
        /// updates the text blocks and writes the inputs and results into m_item. It does nothing
        /// unless exactly one record is selected.
        /// </summary>
        private void Calculate()
        {
            if(Selectedlist.Count == 1)
            {
                decimal szu = 0;
                // Each input box is parsed independently. Text that cannot be converted, including
                // an empty box, counts as 0 rather than aborting the calculation.
                try
                {
                    szu = Convert.ToDecimal(TextBoxShipping.Text.Trim());
                }
                catch
                {
                    szu = 0;
                }

                decimal gis = 0;
                try
                {
                    gis = Convert.ToDecimal(TextBoxGIS.Text.Trim());
                }
                catch
                {
                    gis = 0;
                }

                decimal hstu = 0;
                try
                {
                    hstu = Convert.ToDecimal(textBoxHST.Text.Trim());
                }
                catch
                {
                    hstu = 0;
                }




                decimal zu = 0;
                try
                {
                    zu = Convert.ToDecimal(TextBoxZRate.Text.Trim());
                }
                catch
                {
                    zu = 0;
                }
                decimal pou = 0;
                try
                {
                    pou = Convert.ToDecimal(TextBoxPORate.Text.Trim());
                }
                catch
                {
                    pou = 0;
                }

                decimal solu = 0;
                try
                {
                    solu = Convert.ToDecimal(TextBoxSoloRate.Text.Trim());
                }
                catch
                {
                    solu = 0;
                }
                decimal amu = 0;
                try
                {
                    amu = Convert.ToDecimal(TextBoxAddr_MailRate.Text.Trim());
                }
                catch
                {
                    amu = 0;
                }

                decimal mdu = 0;
                try
                {
                    mdu = Convert.ToDecimal(TextBoxMedia_DistRate.Text.Trim());
                }
                catch
                {
                    mdu = 0;
                }

                decimal mbu = 0;
                try
                {
                    mbu = Convert.ToDecimal(TextBoxMOBORate.Text.Trim());
                }
                catch
                {
                    mbu = 0;
                }

                decimal ffu = 0;
                try
                {
                    ffu = Convert.ToDecimal(TextBoxFulfillmentRate.Text.Trim());
                }
                catch
                {
                    ffu = 0;
                }


                // Quantities come from the text blocks Execute filled and are not wrapped in try
                // blocks. Text that is not a whole number throws here.
                int zq = Convert.ToInt32(textBlockZQTY.Text.Trim());
                int poq = Convert.ToInt32(textBlockPOQTY.Text.Trim());
                int soq = Convert.ToInt32(textBlockSOQTY.Text.Trim());
                int amq = Convert.ToInt32(textBlockAddr_MailQTY.Text.Trim());
                int mdq = Convert.ToInt32(textBlockMedia_DistQTY.Text.Trim());
                int mbq = Convert.ToInt32(textBlockMOBOQTY.Text.Trim());
                int ffq = Convert.ToInt32(textBlockFulfillmentQTY.Text.Trim());

                decimal rate = 0;
                try
                {
                    rate = Convert.ToDecimal(textBoxCommisionRate.Text.Trim());
                }
                catch
                {
                    rate = 0;
                }


                // Subtotal is quantity times unit rate. For example, 1000 at 0.05 gives 50.00.
                decimal zSubT = zq * zu;
                decimal poSubT = poq * pou;
                decimal soSubT = solu * soq;

                decimal amSubT = amq * amu;
                decimal mdSubT = mdq * mdu;
                decimal mbSubT = mbq * mbu;
                decimal ffSubT = ffq * ffu;


                // Tax uses the HST percentage from the box, not the stored one. For example, 13 on
                // 50.00 gives 6.5, so the total is 56.50.
                decimal taxz = hstu * zSubT / 100;
                decimal taxp = hstu * poSubT / 100;
                decimal taxs = hstu * soSubT / 100;

                decimal taxam = hstu * amSubT / 100;
                decimal taxmd = hstu * mdSubT / 100;
                decimal taxmb = hstu * mbSubT / 100;
                decimal taxff = hstu * ffSubT / 100;
                decimal Tz = zSubT + taxz;
                decimal Tp = poSubT + taxp;
                decimal Ts = soSubT + taxs;

                decimal Tam = amSubT + taxam;
                decimal Tmd = mdSubT + taxmd;
                decimal Tmb = mbSubT + taxmb;
                decimal Tff = ffSubT + taxff;

                // Unlike Execute, these values are written without N2 formatting. 1000 at 0.055
                // therefore shows as 55.000.
                textBlockZSubT.Text = zSubT.ToString();
                textBlockPOSubT.Text = poSubT.ToString();
                textBlockSOSubT.Text = soSubT.ToString();


                textBlockAddr_MailSubT.Text = amSubT.ToString();
                textBlockMedia_DistSubT.Text = mdSubT.ToString();
                textBlockMOBOSubT.Text = mbSubT.ToString();
                textBlockFulfillmentSubT.Text = ffSubT.ToString();

                textBlockZT.Text = Tz.ToString();
                textBlockPOT.Text = Tp.ToString();
                textBlockSOT.Text = Ts.ToString();

                textBlockAddr_MailT.Text = Tam.ToString();
                textBlockMedia_DistT.Text = Tmd.ToString();
                textBlockMOBOT.Text = Tmb.ToString();
                textBlockFulfillmentT.Text = Tff.ToString();



                // Edits are pushed into m_item immediately, before the user confirms with OK.
                m_item.shipping = szu;
                m_item.hst = hstu;
                m_item.ratez = zu;
                m_item.rate_po = pou;
                m_item.rate_solo = solu;
                m_item.GIS = gis;


                m_item.rate_addr_mail = amu;
                m_item.rate_media_dist = mdu;
                m_item.rate_mobo = mbu;
                m_item.rate_fulfillment = ffu;

                m_item.CommissionRate = rate;


                m_item.zsubtotal = zSubT;
                m_item.po_subtotal = poSubT;
                m_item.so_subtotal = soSubT;


                m_item.addr_mail_subtotal = amSubT;
                m_item.media_dist_subtotal = mdSubT;
                m_item.mobo_subtotal = mbSubT;
                m_item.fulfillment_subtotal = ffSubT;
                // Untaxed mailing subtotal: the seven channel subtotals plus shipping and GIS,
                // with no tax on any part.
                m_item.maling_subtotal = m_item.zsubtotal + m_item.po_subtotal + m_item.so_subtotal + m_item.shipping + m_item.GIS
                    + m_item.addr_mail_subtotal + m_item.media_dist_subtotal + m_item.mobo_subtotal + m_item.fulfillment_subtotal;

                m_item.ztotal = Tz;
                m_item.ptotal = Tp;
                m_item.stotal = Ts;

                m_item.amtotal = Tam;
                m_item.mdtotal = Tmd;
                m_item.mbtotal = Tmb;
                m_item.fftotal = Tff;
                // Shipping and GIS are taxed at the same HST percentage, but only inside
                // mailing_total. For example, shipping 20 at 13 adds 2.6.
                decimal taxshi = szu * (hstu / 100);
                decimal Tship = szu + taxshi;


                decimal taxgis = gis * (hstu / 100);
                decimal Tgis = gis + taxgis;

                // Grand total: the seven taxed channel totals plus taxed shipping and taxed GIS.
                m_item.mailing_total = m_item.ztotal + m_item.ptotal + m_item.stotal + 
                    Tship + Tgis + m_item.amtotal + m_item.mdtotal + m_item.mbtotal + m_item.fftotal;
            }
        }

        /// <summary>
        /// Runs on OK and applies the box contents to every selected record, using each record's
        /// own stored quantities. Where a rate, shipping or GIS box cannot be parsed, that record
        /// keeps its current value, so blank boxes leave per-record rates alone.
        /// </summary>
        private void MultiCalc()
        {
            for (int i = 0; i < Selectedlist.Count; i++)
            {
                var item = Selectedlist[i];
                decimal szu = 0;
                try
                {
                    szu = Convert.ToDecimal(TextBoxShipping.Text.Trim());
                }
                catch
                {
                    szu = item.shipping;
                }

                decimal gis = 0;
                try
                {
                    gis = Convert.ToDecimal(TextBoxGIS.Text.Trim());
                }
                catch
                {
                    gis = item.GIS;
                }

                // Unlike the other inputs, unparsable HST text does not fall back to the record's
                // value. It becomes 0, which zeroes every tax for every record.
                decimal hstu = 0;
                try
                {
                    hstu = Convert.ToDecimal(textBoxHST.Text.Trim());
                }
                catch
                {
                    hstu = 0;
                }




                decimal zu = 0;
                try
                {
                    zu = Convert.ToDecimal(TextBoxZRate.Text.Trim());
                }
                catch
                {
                    zu = item.ratez;
                }
                decimal pou = 0;
                try
                {
                    pou = Convert.ToDecimal(TextBoxPORate.Text.Trim());
                }
                catch
                {
                    pou = item.rate_po;
                }

                decimal solu = 0;
                try
                {
                    solu = Convert.ToDecimal(TextBoxSoloRate.Text.Trim());
                }
                catch
                {
                    solu = item.rate_solo;
                }

                decimal amu = 0;
                try
                {
                    amu = Convert.ToDecimal(TextBoxAddr_MailRate.Text.Trim());
                }
                catch
                {
                    
                    amu = item.rate_addr_mail;
                }

                decimal mdu = 0;
                try
                {
                    mdu = Convert.ToDecimal(TextBoxMedia_DistRate.Text.Trim());
                }
                catch
                {
                    mdu = item.rate_media_dist;
                }

                decimal mbu = 0;
                try
                {
                    mbu = Convert.ToDecimal(TextBoxMOBORate.Text.Trim());
                }
                catch
                {
                    mbu = item.rate_mobo;

                }

                decimal ffu = 0;
                try
                {
                    ffu = Convert.ToDecimal(TextBoxFulfillmentRate.Text.Trim());
                }
                catch
                {
                    ffu = item.rate_fulfillment;
                }



                // Quantities come from the record rather than from the text blocks, because the
                // text blocks are filled only for a single selection.
                int zq = item.zqty;
                int poq = item.po_qty;
                int soq = item.solo_qty;

                int amq = item.addr_mail_qty;
                int mdq = item.media_dist_qty;
                int mbq = item.mobo_qty;
                int ffq = item.fulfillment_qty;


                decimal zSubT = zq * zu;
                decimal poSubT = poq * pou;
                decimal soSubT = solu * soq;

                decimal amSubT = amq * amu;
                decimal mdSubT = mdq * mdu;
                decimal mbSubT = mbq * mbu;
                decimal ffSubT = ffq * ffu;


                decimal taxz = hstu * zSubT / 100;
                decimal taxp = hstu * poSubT / 100;
                decimal taxs = hstu * soSubT / 100;

                decimal taxam = hstu * amSubT / 100;
                decimal taxmd = hstu * mdSubT / 100;
                decimal taxmb = hstu * mbSubT / 100;
                decimal taxff = hstu * ffSubT / 100;
                decimal Tz = zSubT + taxz;
                decimal Tp = poSubT + taxp;
                decimal Ts = soSubT + taxs;

                decimal Tam = amSubT + taxam;
                decimal Tmd = mdSubT + taxmd;
                decimal Tmb = mbSubT + taxmb;
                decimal Tff = ffSubT + taxff;





                item.shipping = szu;
                item.GIS = gis;
                item.hst = hstu;
                item.ratez = zu;
                item.rate_po = pou;
                item.rate_solo = solu;

                item.rate_addr_mail = amu;
                item.rate_media_dist = mdu;
                item.rate_mobo = mbu;
                item.rate_fulfillment = ffu;



                item.zsubtotal = zSubT;
                item.po_subtotal = poSubT;
                item.so_subtotal = soSubT;


                item.addr_mail_subtotal = amSubT;
                item.media_dist_subtotal = mdSubT;
                item.mobo_subtotal = mbSubT;
                item.fulfillment_subtotal = ffSubT;
                item.maling_subtotal = item.zsubtotal + item.po_subtotal + item.so_subtotal + item.shipping + item.GIS
                    + item.addr_mail_subtotal + item.media_dist_subtotal + item.mobo_subtotal + item.fulfillment_subtotal;

                item.ztotal = Tz;
                item.ptotal = Tp;
                item.stotal = Ts;

                item.amtotal = Tam;
                item.mdtotal = Tmd;
                item.mbtotal = Tmb;
                item.fftotal = Tff;
                decimal taxshi = szu * (hstu / 100);
                decimal Tship = szu + taxshi;


                decimal taxgis = gis * (hstu / 100);
                decimal Tgis = gis + taxgis;

                item.mailing_total = item.ztotal + item.ptotal + item.stotal + 
                    Tship+ Tgis + item.amtotal + item.mdtotal + item.mbtotal + item.fftotal;

                // An empty franchise box or unparsable text both clear the rate to null for every
                // selected record.
                string tb = textBoxFrRate.Text.Trim();
                if (tb.Trim() == String.Empty)
                {
                    item.FranchiseRate = null;
                }
                else
                {
                    decimal frr = 0;
                    try
                    {
                        frr = Convert.ToDecimal(tb.Trim());
                        item.FranchiseRate = frr;
                        
                    }
                    catch
                    {
                        item.FranchiseRate = null;
                    }
                }


                // Unparsable commission text becomes 0 rather than null or the record's existing
                // value.
                decimal rate = 0;
                try
                {
                    rate = Convert.ToDecimal(textBoxCommisionRate.Text.Trim());
                    
                }
                catch
                {
                    rate = 0;
                }


                item.CommissionRate = rate;
            }
        }


        /// <summary>
        /// Applies the edits to all selected records before reporting success. With one record, the
        /// values Calculate already wrote into m_item are recomputed from the same boxes.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // An empty list skips the recalculation, but ButtonCode still becomes 1.
            if (Selectedlist.Count > 0)
            {
                MultiCalc();
            }
            ButtonCode = 1;
            Close();
        }

        /// <summary>
        /// Only sets the result code. Values that Calculate or the franchise handler already wrote
        /// into m_item stay changed.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            Close();
        }

        /// <summary>
        /// Shipping and GIS edits feed only the mailing subtotal and grand total, since neither
        /// appears in any channel total.
        /// </summary>
        private void TextBoxShipping_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        private void TextBoxGIS_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
            {
                return;
            }
            Calculate();
        }

        /// <summary>
        /// Not gated by make_calc, so it also runs when Execute writes a different value into the
        /// box. It updates only m_item, even when several records are selected.
        /// </summary>
        private void textBoxFrRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace-only text counts as empty and clears the rate.
            string tb = textBoxFrRate.Text.Trim();
            if (tb.Trim() == String.Empty)
            {
                m_item.FranchiseRate = null;
                return;
            }

            decimal frr = 0;
            try
            {
                frr = Convert.ToDecimal(tb.Trim());
                m_item.FranchiseRate = frr;
            }
            catch
            {
                // Text that is not a number clears the franchise rate instead of keeping the
                // previous value.
                m_item.FranchiseRate = null;
            }

        }
    }
}
