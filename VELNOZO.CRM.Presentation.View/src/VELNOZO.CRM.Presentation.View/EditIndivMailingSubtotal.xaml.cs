/*
 * A modal WPF dialog for editing the per-service subtotals, HST percentage, shipping, GIS and
 * franchise rate of mailing finance records. Execute fills the form and then blocks in ShowDialog
 * until OK or Cancel closes the window, leaving ButtonCode set to 1 or 0. With exactly one record
 * selected, each edit to a price box runs Calculate, which reparses the whole form and writes
 * per-unit rates, taxed totals and grand totals straight into m_item as the user types. With
 * several records selected, Calculate does nothing and the OK button runs MultiCalc, which applies
 * the entered values to every record in Selectedlist. The make_calc flag is shared by all the
 * TextChanged handlers and stops them from recalculating while Execute is still filling the boxes.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditIndivMailingSubtotal.xaml
    /// </summary>
    public partial class EditIndivMailingSubtotal : Window
    {
        /// <summary>
        /// The record being edited, set by Execute; Calculate and textBoxFrRate_TextChanged write
        /// their results into this object rather than into a copy.
        /// </summary>
        public IndividualMailingFinDTO m_item;
        /// <summary>
        /// Must be assigned before Execute is called: a Count of exactly 1 selects single-record
        /// mode, and any other count takes the multi-record path, which reads Selectedlist[0], so
        /// an empty list throws there.
        /// </summary>
        public List<IndividualMailingFinDTO> Selectedlist { get; set; }
        public EditIndivMailingSubtotal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// make_calc is cleared first because every assignment to a text box raises TextChanged;
        /// without it, setting textBoxHST would run Calculate while TextBoxZRate and the other
        /// boxes are still unfilled, parse them as 0 and overwrite the stored subtotals in m_item.
        /// </summary>
        public void Execute(IndividualMailingFinDTO item)
        {
            m_item = item;
            make_calc = false;
            if (Selectedlist.Count == 1)
            {
                textBlockMailing.Text = item.mailing_name;
                textBlockZQTY.Text = item.zqty.ToString();
                textBlockPOQTY.Text = item.po_qty.ToString();
                textBlockSOQTY.Text = item.solo_qty.ToString();

                // 日期 5/21/2018：增加QTY项目
                textBlockAddr_MailQTY.Text = item.addr_mail_qty.ToString();
                textBlockMedia_DistQTY.Text = item.media_dist_qty.ToString();
                textBlockMOBOQTY.Text = item.mobo_qty.ToString();
                textBlockFulfillmentQTY.Text = item.fulfillment_qty.ToString();
                

                // Total quantity is the sum of all seven service quantities, e.g. 1000 + 500 + 0 +
                // 200 + 0 + 0 + 300 = 2000.
                textBlockTQTY.Text = (item.zqty + item.po_qty + item.solo_qty + item.addr_mail_qty + item.media_dist_qty + item.mobo_qty + item.fulfillment_qty).ToString();

                // Subtotals use the N2 format (e.g. "1,234.50"); Calculate reads them back with
                // Convert.ToDecimal, whose number style accepts the group separators.
                textBoxHST.Text = item.hst.ToString();
                TextBoxZRate.Text = item.zsubtotal.ToString("N2");
                TextBoxPORate.Text = item.po_subtotal.ToString("N2");
                TextBoxSoloRate.Text = item.so_subtotal.ToString("N2");

                // 日期 5/25/2018：增加subtotal项目
                TextBoxAddr_MailRate.Text = item.addr_mail_subtotal.ToString("N2");
                TextBoxMedia_DistRate.Text = item.media_dist_subtotal.ToString("N2");
                TextBoxMOBORate.Text = item.mobo_subtotal.ToString("N2");
                TextBoxFulfillmentRate.Text = item.fulfillment_subtotal.ToString("N2");

                //Cost Rates
                textBlockZSubT.Text = item.ratez.ToString();
                textBlockPOSubT.Text = item.rate_po.ToString();
                textBlockSOSubT.Text = item.rate_solo.ToString();

                // 日期 5/21/2018：增加rate项目
                textBlockAddr_MailSubT.Text = item.rate_addr_mail.ToString();
                textBlockMedia_DistSubT.Text = item.rate_media_dist.ToString();
                textBlockMOBOSubT.Text = item.rate_mobo.ToString();
                textBlockFulfillmentSubT.Text = item.rate_fulfillment.ToString();


                //Taxs
                decimal taxz = (item.hst * item.zsubtotal) / 100;
                decimal taxpo = (item.hst * item.po_subtotal) / 100;
                decimal taxso = (item.hst * item.so_subtotal) / 100;

                // 日期 5/22/2018：增加Tax项目
                decimal taxaddr_mail = (item.hst * item.addr_mail_subtotal) / 100;
                decimal taxmedia_dist = (item.hst * item.media_dist_subtotal) / 100;
                decimal taxmobo = (item.hst * item.mobo_subtotal) / 100;
                decimal taxfulfillment = (item.hst * item.fulfillment_subtotal) / 100;

                textBlockZT.Text = (item.zsubtotal + taxz).ToString("N2");
                textBlockPOT.Text = (item.po_subtotal + taxpo).ToString("N2");
                textBlockSOT.Text = (item.so_subtotal + taxso).ToString("N2");

                // 日期 5/22/2018：增加Total项目
                textBlockAddr_MailT.Text = (item.addr_mail_subtotal + taxaddr_mail).ToString("N2");
                textBlockMedia_DistT.Text = (item.media_dist_subtotal + taxmedia_dist).ToString("N2");
                textBlockMOBOT.Text = (item.mobo_subtotal + taxmobo).ToString("N2");
                textBlockFulfillmentT.Text = (item.fulfillment_subtotal + taxfulfillment).ToString("N2");

                TextBoxShipping.Text = item.shipping.ToString("N2");
                TextBoxGIS.Text = item.GIS.ToString("N2");

                // FranchiseRate is nullable and null is shown as an empty box; N10 rounds to ten
                // decimals, and because textBoxFrRate_TextChanged is not gated by make_calc, this
                // assignment immediately writes the parsed (possibly rounded) value back into
                // m_item.FranchiseRate.
                if (item.FranchiseRate == null)
                {
                    textBoxFrRate.Text = "";
                }
                else
                {
                    textBoxFrRate.Text = ((decimal)item.FranchiseRate).ToString("N10");
                }

            }
            else
            {
                // In multi-record mode only the franchise rate and HST are prefilled, from the
                // first selected record; quantities and prices are not shown because they differ
                // per record and MultiCalc uses each record's own values.
                if (Selectedlist[0].FranchiseRate == null)
                {
                    textBoxFrRate.Text = "";
                }
                else
                {
                    textBoxFrRate.Text = ((decimal)Selectedlist[0].FranchiseRate).ToString("N10");
                }
                textBoxHST.Text = Selectedlist[0].hst.ToString();
            }
            // ButtonCode is reset so that closing the window any way other than OK reports 0;
            // recalculation is re-enabled just before ShowDialog so that only user edits trigger
            // it, and ShowDialog does not return until the window closes.
            ButtonCode = 0;
            make_calc = true;
            this.ShowDialog();
        }

        /// <summary>
        /// 1 after OK, 0 after Cancel or any other close; read by the caller after Execute returns.
        /// </summary>
        public int ButtonCode { get; set; }

        /// <summary>
        /// False only while Execute is filling the form; every price, HST, shipping and GIS
        /// TextChanged handler returns early while it is false.
        /// </summary>
        private bool make_calc = true;
        /// <summary>
        /// This and the other price, shipping and GIS handlers all share one pattern: when not
        /// suppressed they run Calculate, which reparses the whole form rather than only the box
        /// that changed.
        /// </summary>
        private void textBoxHST_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }
       
        private void TextBoxZRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        private void TextBoxPORate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        private void TextBoxSoloRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        // 日期 5/25/2018：添加Dirty Bit检查
        private void TextBoxAddr_MailRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        private void TextBoxMedia_DistRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        private void TextBoxMOBORate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        private void TextBoxFulfillmentRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        /// <summary>
        /// Runs only in single-record mode; in multi-record mode typing changes nothing until OK
        /// runs MultiCalc. It reads every editable box, derives rate = subtotal / quantity per
        /// service, tax = hst * subtotal / 100 and total = subtotal + tax, then shows the rates and
        /// totals and stores every input and result in m_item.
        /// </summary>
        private void Calculate()
        {
            if (Selectedlist.Count == 1)
            {
                decimal shipping;//无责任1
                // Empty or half-typed text such as "" or "-" makes Convert.ToDecimal throw, so
                // each input falls back to 0 instead of stopping the recalculation mid-edit.
                try
                {
                    shipping = Convert.ToDecimal(TextBoxShipping.Text.Trim());
                }
                catch
                {
                    shipping = 0;
                }

                decimal gis;//无责任1
                try
                {
                    gis = Convert.ToDecimal(TextBoxGIS.Text.Trim());
                }
                catch
                {
                    gis = 0;
                }

                decimal hst;//无责任1
                try
                {
                    hst = Convert.ToDecimal(textBoxHST.Text.Trim());
                }
                catch
                {
                    hst = 0;
                }

                decimal zsubtotal;
                try
                {
                    zsubtotal = Convert.ToDecimal(TextBoxZRate.Text.Trim());
                }
                catch
                {
                    zsubtotal = 0;
                }

                decimal po_subtotal;
                try
                {
                    po_subtotal = Convert.ToDecimal(TextBoxPORate.Text.Trim());
                }
                catch
                {
                    po_subtotal = 0;
                }

                decimal so_subtotal;
                try
                {
                    so_subtotal = Convert.ToDecimal(TextBoxSoloRate.Text.Trim());
                }
                catch
                {
                    so_subtotal = 0;
                }

                // 日期 12/4/2018：增加Addr->Addr_Mail
                decimal addr_mail_subtotal;
                try
                {
                    addr_mail_subtotal = Convert.ToDecimal(TextBoxAddr_MailRate.Text.Trim());
                }
                catch
                {
                    addr_mail_subtotal = 0;
                }

                // 日期 12/4/2018：增加Media->Media_Dist
                decimal media_dist_subtotal;
                try
                {
                    media_dist_subtotal = Convert.ToDecimal(TextBoxMedia_DistRate.Text.Trim());
                }
                catch
                {
                    media_dist_subtotal = 0;
                }

                // 日期 12/4/2018：增加Mobo
                decimal mobo_subtotal;
                try
                {
                    mobo_subtotal = Convert.ToDecimal(TextBoxMOBORate.Text.Trim());
                }
                catch
                {
                    mobo_subtotal = 0;
                }

                // 日期 12/4/2018：增加Fulfillment
                decimal fulfillment_subtotal;
                try
                {
                    fulfillment_subtotal = Convert.ToDecimal(TextBoxFulfillmentRate.Text.Trim());
                }
                catch
                {
                    fulfillment_subtotal = 0;
                }

                //QTT
                int zqtt = Convert.ToInt32(textBlockZQTY.Text.Trim());
                int poqtt = Convert.ToInt32(textBlockPOQTY.Text.Trim());
                int sotqq = Convert.ToInt32(textBlockSOQTY.Text.Trim());

                // 日期 12/12/2018：增加TQTT
                int addr_mailqtt = Convert.ToInt32(textBlockAddr_MailQTY.Text.Trim());
                int media_distqtt = Convert.ToInt32(textBlockMedia_DistQTY.Text.Trim());

                int moboqtt = Convert.ToInt32(textBlockMOBOQTY.Text.Trim());
                int fulfillmentqtt = Convert.ToInt32(textBlockFulfillmentQTY.Text.Trim());

                //获得电子倍率 电子价格除以电子数量 
                decimal ratez;
                // A zero quantity gives a rate of 0 instead of dividing by zero; otherwise, e.g.
                // zsubtotal 250 over zqtt 1000 gives ratez 0.25.
                if (zqtt == 0)
                    ratez = 0;
                else
                    ratez = zsubtotal / (decimal)zqtt;

                decimal rate_po;
                if (poqtt == 0)
                    rate_po = 0;
                else
                    rate_po = po_subtotal / (decimal)poqtt;

                decimal rate_solo;
                if (sotqq == 0)
                    rate_solo = 0;
                else
                    rate_solo = so_subtotal / (decimal)sotqq;

                // 日期 12/12/2018：增加rate计算逻辑
                decimal rate_addr_mail;
                if (addr_mailqtt == 0)
                    rate_addr_mail = 0;
                else
                    rate_addr_mail = addr_mail_subtotal / (decimal)addr_mailqtt;

                decimal rate_media_dist;
                if (media_distqtt == 0)
                    rate_media_dist = 0;
                else
                    rate_media_dist = media_dist_subtotal / (decimal)media_distqtt;

                decimal rate_mobo;
                if (moboqtt == 0)
                    rate_mobo = 0;
                else
                    rate_mobo = mobo_subtotal / (decimal)moboqtt;

                decimal rate_fulfillment;
                if (fulfillmentqtt == 0)
                    rate_fulfillment = 0;
                else
                    rate_fulfillment = fulfillment_subtotal / (decimal)fulfillmentqtt;

                //Taxs//计算tax数量

                decimal taxz = (hst * zsubtotal) / 100;
                decimal taxpo = (hst * po_subtotal) / 100;
                decimal taxso = (hst * so_subtotal) / 100;

                // 日期 12/4/2018：增加Addr->Tax, Media->Tax
                decimal taxaddr_mail = (hst * addr_mail_subtotal) / 100;
                decimal taxmedia_dist = (hst * media_dist_subtotal) / 100;
                decimal taxmobo = (hst * mobo_subtotal) / 100;
                decimal taxfulfillment = (hst * fulfillment_subtotal) / 100;

                //Total 得数量和

                decimal ztotal = zsubtotal + taxz;
                decimal ptotal = po_subtotal + taxpo;
                decimal stotal = so_subtotal + taxso;

                // 日期 12/4/2018：增加addr->addrTotal, media->mediaTotal
                decimal addr_mailTotal = addr_mail_subtotal + taxaddr_mail;
                decimal media_distTotal = media_dist_subtotal + taxmedia_dist;
                decimal moboTotal = mobo_subtotal + taxmobo;
                decimal fulfillmentTotal = fulfillment_subtotal + taxfulfillment;

                // Rates use default decimal formatting, so an uneven division such as 100 / 3
                // shows all its digits (33.333...), while totals are rounded to two places for
                // display only.
                textBlockZSubT.Text = ratez.ToString();
                textBlockPOSubT.Text = rate_po.ToString();
                textBlockSOSubT.Text = rate_solo.ToString();

                // 日期 12/4/2018：增加Addr->Addr_Mail, Media->Media_Dist
                textBlockAddr_MailSubT.Text = rate_addr_mail.ToString();
                textBlockMedia_DistSubT.Text = rate_media_dist.ToString();
                textBlockMOBOSubT.Text = rate_mobo.ToString();
                textBlockFulfillmentSubT.Text = rate_fulfillment.ToString();

                textBlockZT.Text = ztotal.ToString("N2");
                textBlockPOT.Text = ptotal.ToString("N2");
                textBlockSOT.Text = stotal.ToString("N2");

                // 日期 12/4/2018：增加Addr->Addr_Mail, Media->Media_Dist
                textBlockAddr_MailT.Text = addr_mailTotal.ToString("N2");
                textBlockMedia_DistT.Text = media_distTotal.ToString("N2");
                textBlockMOBOT.Text = moboTotal.ToString("N2");
                textBlockFulfillmentT.Text = fulfillmentTotal.ToString("N2");

                //后台使用的字段
                m_item.shipping = shipping;
                m_item.GIS = gis;
                m_item.hst = hst;
                m_item.ratez = ratez;
                m_item.rate_po = rate_po;
                m_item.rate_solo = rate_solo;

                // 日期 12/4/2018：增加Addr->Addr_Mail, Media->Media_Dist
                m_item.rate_addr_mail = rate_addr_mail;
                m_item.rate_media_dist = rate_media_dist;
                m_item.rate_mobo = rate_mobo;
                m_item.rate_fulfillment = rate_fulfillment;


                m_item.zsubtotal = zsubtotal;
                m_item.po_subtotal = po_subtotal;
                m_item.so_subtotal = so_subtotal;

                // 日期 12/4/2018：增加Addr->Addr_Mail, Media->Media_Dist
                m_item.addr_mail_subtotal = addr_mail_subtotal;
                m_item.media_dist_subtotal = media_dist_subtotal;
                m_item.mobo_subtotal = mobo_subtotal;
                m_item.fulfillment_subtotal = fulfillment_subtotal;

                // maling_subtotal is the pre-tax sum of the seven service subtotals plus shipping
                // and GIS, e.g. 200 + 100 + 0 + 50 + 0 + 0 + 50 + 10 + 5 = 415.
                m_item.maling_subtotal = m_item.zsubtotal + m_item.po_subtotal + m_item.so_subtotal + m_item.shipping + m_item.GIS + m_item.addr_mail_subtotal + m_item.media_dist_subtotal + m_item.mobo_subtotal + m_item.fulfillment_subtotal;
                m_item.ztotal = ztotal;
                m_item.ptotal = ptotal;
                m_item.stotal = stotal;

                // 日期 12/4/2018：增加amtotal, mdtotal, mbtotal, fftotal
                m_item.amtotal = addr_mailTotal;
                m_item.mdtotal = media_distTotal;
                m_item.mbtotal = moboTotal;
                m_item.fftotal = fulfillmentTotal;

                // Shipping and GIS are taxed at the same HST rate as the services, e.g. shipping
                // 10 at hst 13 gives x1 = 1.3 and y1 = 11.3.
                decimal x1 = (shipping * (hst / 100));
                decimal y1 = shipping + x1;

                // The grand total adds the taxed shipping and GIS to the seven taxed service
                // totals, so it equals maling_subtotal * (1 + hst / 100); e.g. 415 at 13% gives
                // 468.95.
                decimal x2 = (gis * (hst / 100));
                decimal y2 = gis + x2;

                // 日期 12/4/2018：增加amtotal, mdtotal, mbtotal, fftotal
                m_item.mailing_total = m_item.ztotal + m_item.ptotal + m_item.stotal + y1 + y2 + m_item.amtotal + m_item.mdtotal + m_item.mbtotal + m_item.fftotal;
            }
        }

        /// <summary>
        /// Called only from btnOk_Click when more than one record is selected; it applies the
        /// dialog's values to every record in Selectedlist using the same formulas as Calculate,
        /// but each record keeps its own quantities, so the same subtotal yields different per-unit
        /// rates on different records.
        /// </summary>
        private void MultiCalc()//不止一个选择的时候进行统一配置
        {
            for (int i = 0; i < Selectedlist.Count; i++)
            {
                var obj = Selectedlist[i];
                
                decimal shipping;//无责任1
                try
                {
                    shipping = Convert.ToDecimal(TextBoxShipping.Text.Trim());
                }
                catch
                {
                    // A box that does not parse, including one left empty, keeps this record's
                    // existing value, so only the fields the user fills in overwrite every
                    // selected record.
                    shipping = obj.shipping;
                }

                decimal gis;//无责任1
                try
                {
                    gis = Convert.ToDecimal(TextBoxGIS.Text.Trim());
                }
                catch
                {
                    gis = obj.GIS;
                }

                decimal hst;//无责任1
                try
                {
                    hst = Convert.ToDecimal(textBoxHST.Text.Trim());
                }
                catch
                {
                    // Unlike the other inputs, an unparsable HST falls back to 0 and not to
                    // obj.hst; Execute prefills HST from the first record, so the box is only
                    // empty if the user clears it.
                    hst = 0;
                }

                decimal zsubtotal;
                try
                {
                    zsubtotal = Convert.ToDecimal(TextBoxZRate.Text.Trim());
                }
                catch
                {
                    zsubtotal = obj.zsubtotal;
                }

                decimal po_subtotal;
                try
                {
                    po_subtotal = Convert.ToDecimal(TextBoxPORate.Text.Trim());
                }
                catch
                {
                    po_subtotal = obj.po_subtotal;
                }

                decimal so_subtotal;
                try
                {
                    so_subtotal = Convert.ToDecimal(TextBoxSoloRate.Text.Trim());
                }
                catch
                {
                    so_subtotal = obj.so_subtotal;
                }

                // 日期 12/4/2018：增加Addr->Addr_Mail
                decimal addr_mail_subtotal;
                try
                {
                    addr_mail_subtotal = Convert.ToDecimal(TextBoxAddr_MailRate.Text.Trim());
                }
                catch
                {
                    addr_mail_subtotal = obj.addr_mail_subtotal;
                }

                // 日期 12/4/2018：增加Media->Media_Dist
                decimal media_dist_subtotal;
                try
                {
                    media_dist_subtotal = Convert.ToDecimal(TextBoxMedia_DistRate.Text.Trim());
                }
                catch
                {
                    media_dist_subtotal = obj.media_dist_subtotal;
                }

                // 日期 12/4/2018：增加Mobo
                decimal mobo_subtotal;
                try
                {
                    mobo_subtotal = Convert.ToDecimal(TextBoxMOBORate.Text.Trim());
                }
                catch
                {
                    mobo_subtotal = obj.mobo_subtotal;
                }

                // 日期 12/4/2018：增加Fulfillment
                decimal fulfillment_subtotal;
                try
                {
                    fulfillment_subtotal = Convert.ToDecimal(TextBoxFulfillmentRate.Text.Trim());
                }
                catch
                {
                    fulfillment_subtotal = obj.fulfillment_subtotal;
                }

                //QTT
                int zqtt = obj.zqty;
                int poqtt = obj.po_qty;
                int sotqq = obj.solo_qty;


                // 日期 12/12/2018：增加TQTT
                int addr_mailqtt = obj.addr_mail_qty;
                int media_distqtt = obj.media_dist_qty;
                int moboqtt = obj.mobo_qty;
                int fulfillmentqtt = obj.fulfillment_qty;

                //获得电子倍率 电子价格除以电子数量 
                decimal ratez;
                if (zqtt == 0)
                    ratez = 0;
                else
                    ratez = zsubtotal / (decimal)zqtt;

                decimal rate_po;
                if (poqtt == 0)
                    rate_po = 0;
                else
                    rate_po = po_subtotal / (decimal)poqtt;

                decimal rate_solo;
                if (sotqq == 0)
                    rate_solo = 0;
                else
                    rate_solo = so_subtotal / (decimal)sotqq;

                // 日期 12/12/2018：增加rate计算逻辑
                decimal rate_addr_mail;
                if (addr_mailqtt == 0)
                    rate_addr_mail = 0;
                else
                    rate_addr_mail = addr_mail_subtotal / (decimal)addr_mailqtt;

                decimal rate_media_dist;
                if (media_distqtt == 0)
                    rate_media_dist = 0;
                else
                    rate_media_dist = media_dist_subtotal / (decimal)media_distqtt;

                decimal rate_mobo;
                if (moboqtt == 0)
                    rate_mobo = 0;
                else
                    rate_mobo = mobo_subtotal / (decimal)moboqtt;

                decimal rate_fulfillment;
                if (fulfillmentqtt == 0)
                    rate_fulfillment = 0;
                else
                    rate_fulfillment = fulfillment_subtotal / (decimal)fulfillmentqtt;

                //Taxs//计算tax数量

                decimal taxz = (hst * zsubtotal) / 100;
                decimal taxpo = (hst * po_subtotal) / 100;
                decimal taxso = (hst * so_subtotal) / 100;

                // 日期 12/4/2018：增加Addr->Tax, Media->Tax
                decimal taxaddr_mail = (hst * addr_mail_subtotal) / 100;
                decimal taxmedia_dist = (hst * media_dist_subtotal) / 100;
                decimal taxmobo = (hst * mobo_subtotal) / 100;
                decimal taxfulfillment = (hst * fulfillment_subtotal) / 100;


                //Total 得数量和

                decimal ztotal = zsubtotal + taxz;
                decimal ptotal = po_subtotal + taxpo;
                decimal stotal = so_subtotal + taxso;

                // 日期 12/4/2018：增加addr->addrTotal, media->mediaTotal
                decimal addr_mailTotal = addr_mail_subtotal + taxaddr_mail;
                decimal media_distTotal = media_dist_subtotal + taxmedia_dist;
                decimal moboTotal = mobo_subtotal + taxmobo;
                decimal fulfillmentTotal = fulfillment_subtotal + taxfulfillment;

                //赋值后台对象。

                //后台使用的字段
                obj.shipping = shipping;
                obj.GIS = gis;
                obj.hst = hst;
                obj.ratez = ratez;
                obj.rate_po = rate_po;
                obj.rate_solo = rate_solo;

                // 日期 12/10/2018：增加Addr->Addr_Mail, Media->Media_Dist
                obj.rate_addr_mail = rate_addr_mail;
                obj.rate_media_dist = rate_media_dist;
                obj.rate_mobo = rate_mobo;
                obj.rate_fulfillment = rate_fulfillment;

                obj.zsubtotal = zsubtotal;
                obj.po_subtotal = po_subtotal;
                obj.so_subtotal = so_subtotal;

                // 日期 12/10/2018：增加Addr->Addr_Mail, Media->Media_Dist
                obj.addr_mail_subtotal = addr_mail_subtotal;
                obj.media_dist_subtotal = media_dist_subtotal;
                obj.mobo_subtotal = mobo_subtotal;
                obj.fulfillment_subtotal = fulfillment_subtotal;

                // Same pre-tax sum as maling_subtotal in Calculate, built from this record's
                // updated fields.
                obj.maling_subtotal = obj.zsubtotal + obj.po_subtotal + obj.so_subtotal + obj.shipping + obj.GIS + obj.addr_mail_subtotal + obj.media_dist_subtotal + obj.mobo_subtotal + obj.fulfillment_subtotal;
                obj.ztotal = ztotal;
                obj.ptotal = ptotal;
                obj.stotal = stotal;

                // 日期 12/10/2018：增加amtotal, mdtotal, mbtotal, fftotal
                obj.amtotal = addr_mailTotal;
                obj.mdtotal = media_distTotal;
                obj.mbtotal = moboTotal;
                obj.fftotal = fulfillmentTotal;

                decimal x1 = (shipping * (hst / 100));
                decimal y1 = shipping + x1;

                decimal x2 = (gis * (hst / 100));
                decimal y2 = gis + x2;

                // 日期 12/10/2018：增加amtotal, mdtotal, mbtotal, fftotal
                obj.mailing_total = obj.ztotal + obj.ptotal + obj.stotal + y1 + y2 + obj.amtotal + obj.mdtotal + obj.mbtotal + obj.fftotal;

                // The franchise rate is applied to every record: an empty or unparsable box sets
                // FranchiseRate to null on all of them, rather than keeping each record's own
                // value.
                string Rate = textBoxFrRate.Text.Trim();
                if (Rate.Trim() == string.Empty)
                {
                    obj.FranchiseRate = null;
                }
                else
                {
                    decimal FrRate;
                    try
                    {
                        FrRate = Convert.ToDecimal(Rate.Trim());
                        obj.FranchiseRate = FrRate;
                    }
                    catch
                    {
                        obj.FranchiseRate = null;
                    }
                }
            }

        }
        /// <summary>
        /// In single-record mode m_item has already been updated by Calculate, so OK only records
        /// ButtonCode; in multi-record mode the records are written here, before Close lets
        /// ShowDialog in Execute return.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 1;
            if (Selectedlist.Count > 1)
            {
                MultiCalc();
            }

            this.Close();
        }

        /// <summary>
        /// Only sets ButtonCode to 0; values that Calculate or textBoxFrRate_TextChanged have
        /// already written into m_item stay there.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            this.Close();
        }

        /// <summary>
        /// Shipping and GIS edits recompute the totals in the same way as the price boxes.
        /// </summary>
        private void TextBoxShipping_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        private void TextBoxGIS_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!make_calc)
                return;
            Calculate();
        }

        /// <summary>
        /// Not gated by make_calc, so it also runs when Execute prefills the box, and it writes
        /// into m_item in both modes; an empty or unparsable entry sets FranchiseRate to null, e.g.
        /// "0.05" stores 0.05 and "abc" stores null.
        /// </summary>
        private void textBoxFrRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            string Rate = textBoxFrRate.Text.Trim();
            if (Rate.Trim() == string.Empty)
            {
                m_item.FranchiseRate = null;
                return;
            }

            decimal FrRate;
            try
            {
                FrRate = Convert.ToDecimal(Rate.Trim());
                m_item.FranchiseRate = FrRate;
                return;
            }
            catch
            {
                m_item.FranchiseRate = null;
                return;
            }
        }
    }
}
