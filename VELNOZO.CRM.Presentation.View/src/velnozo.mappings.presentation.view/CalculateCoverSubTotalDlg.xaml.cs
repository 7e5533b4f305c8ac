/*
 * A WPF dialog that is the reverse of the rate dialog: the user types a per-unit rate, and the
 * sub-total, HST and total are derived from it. Callers set Item, or MultiRecord and Items, then
 * call Load to fill the fields. Edits to the tax or rate boxes run Calculate, which shows the
 * results and writes them into Item. When the window closes, but_code records OK (1) or Cancel
 * (0), and MakeCalc records whether a rate was entered for a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VELNOZO.CRM.Service.Contracts.DTO;


namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for CalculateCoverSubTotalDlg.xaml
    /// </summary>
    public partial class CalculateCoverSubTotalDlg : Window
    {
        #region FIELDS

        /// <summary>
        /// Blocks Calculate while Load sets the text boxes, since each assignment raises
        /// TextChanged; it is cleared at the end of Load.
        /// </summary>
        bool just_loaded;
        
        #endregion

        #region PROPERTIES
        public EnvCoverOrderPreview1 Item { get; set; }
        public int but_code { get; set; }
        /// <summary>
        /// When true, Load takes the combined quantity and the first item's tax from Items, which
        /// must not be empty.
        /// </summary>
        public bool MultiRecord { get; set; }
        public List<EnvCoverOrderPreview1> Items { get; set; }
        #endregion


        #region CONSTRUCTORS

        public CalculateCoverSubTotalDlg(EnvCoverOrderPreview1 item)
        {
            InitializeComponent();
            this.Item = item;
            just_loaded = true;
            but_code = 0;
            MakeCalc = true;
            MakeFranch = true;
        }

        public bool MakeCalc { get; set; }
        public bool MakeFranch { get; set; }


        #endregion
     
        #region Event Handlers


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            but_code = 1;
            if (MultiRecord)
            {
                // A selection whose rate is still the "0" set by Load is marked as not to be
                // calculated.
                if(textBoxRate.Text.Trim() == "0")
                {
                    MakeCalc = false;
                }
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            but_code = 0;
            this.Close();
        }
        #endregion
        #region PUBLIC METHODS


        public void Load()
        {
            if (MultiRecord)
            {
                // Only the first item's tax is shown for the whole selection.
                textBoxTax.Text = Items[0].TAX.ToString();
                string mailing = "";
                string covers = "";
                int total_qty = 0;
                foreach (EnvCoverOrderPreview1 item in Items)
                {
                    // A substring check on the text built so far drops repeated mailings and
                    // covers, and drops any value already contained in an earlier one.
                    if (!mailing.Contains(item.Mailing))
                    {
                        mailing += item.Mailing + " ";
                    }
                    if (!covers.Contains(item.Covers))
                    {
                        covers += item.Covers + " ";
                    }
                    total_qty += item.QTY;
                }
                textBlockMailing.Text = mailing;
                textBlockCover.Text = covers;
                textBlockQTY.Text = total_qty.ToString();
                // The rate starts at "0", the marker that keeps Calculate and btnOK_Click from
                // applying a selection until the user types a rate.
                textBoxRate.Text = "0";
                textBlockHST.Text = "0";
                textBlockSubTotal.Text = "0";
                textBlockTotal.Text = "0";
                textBoxFrRate.Text = "";
            }
            else
            {
                // одиночный расчет
                textBlockMailing.Text = Item.Mailing;
                textBlockCover.Text = Item.Covers;
                textBlockQTY.Text = Item.QTY.ToString();
                textBoxTax.Text = Item.TAX.ToString();
                textBoxRate.Text = Item.Rate.ToString();
                textBlockHST.Text = Item.HST.ToString();
                textBlockSubTotal.Text =  Item.SubTotal.ToString();
                textBlockTotal.Text = Item.Total.ToString();
                // A null franchise rate is shown as blank, and the FrRate handler turns blank back
                // into null.
                if (!Item.franchise_rate.HasValue)
                {
                    textBoxFrRate.Text = "";
                }
                else
                {
                    textBoxFrRate.Text = Item.franchise_rate.ToString();
                }
            }

            just_loaded = false;
        }
        #endregion

        /// <summary>
        /// Parses quantity, tax percentage and rate from the screen, then computes sub-total, HST
        /// and total rounded to cents and stores them in Item.
        /// </summary>
        private void Calculate()
        {
            if (just_loaded)
            {
                return;
            }
           
            if (MultiRecord)
            {
                // Only the literal "0" is treated as "not entered"; text such as "0.0" is parsed
                // and gives zero results.
                if (textBoxRate.Text.Trim() == "0")
                {
                    MakeCalc = false;
                    return;
                }
                MakeCalc = true;
            }

            int qty = 0;
            // Any parse failure, including an empty box, falls back to zero.
            try { qty = Convert.ToInt32(textBlockQTY.Text.Trim()); }
            catch { qty = 0; }

            decimal tax_rate;
            tax_rate = 0;
            try { tax_rate = Convert.ToDecimal(textBoxTax.Text.Trim()); }
            catch { tax_rate = 0; }

            decimal rate;
            rate = 0;
            try { rate = Convert.ToDecimal(textBoxRate.Text.Trim()); }
            catch { rate = 0; }

            // Example: a quantity of 400 at a rate of 0.375 gives 150.00, and a tax of 13 then
            // gives an HST of 19.50 and a total of 169.50. Rounding is banker's rounding, to even.
            decimal sub_total = qty * rate;
            sub_total = decimal.Round(sub_total, 2);

            decimal hst = sub_total * tax_rate / 100;
            hst = decimal.Round(hst, 2);

            decimal total = sub_total + hst;
            total = decimal.Round(total, 2);

            // A selection shows placeholders, because the figures do not belong to any single
            // record.
            if (!MultiRecord)
            {
                textBlockHST.Text = hst.ToString();
                textBlockSubTotal.Text = sub_total.ToString();
                textBlockTotal.Text = total.ToString();
            }
            else
            {
                textBlockHST.Text = "Multi Selection";
                textBlockSubTotal.Text = "Multi Selection";
                textBlockTotal.Text = "Multi Selection";
            }


            // The rate is stored as typed, unrounded, while the derived amounts are rounded to two
            // places.
            Item.HST = hst;
            Item.TAX = tax_rate;
            Item.SubTotal = sub_total;
            Item.Total = total;
            Item.Rate = rate;
        }

        private void textBoxTax_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calculate();
        }
               

        private void textBoxRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calculate();
        }

        /// <summary>
        /// Does not recalculate. It writes the parsed franchise rate into Item, and blank or
        /// invalid text becomes null.
        /// </summary>
        private void textBoxFrRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            string txt = textBoxFrRate.Text.Trim();

            if (txt.Trim() == String.Empty)
            {
                Item.franchise_rate = null;
                return;
            }

            decimal val;
            val = 0;
            try { val = Convert.ToDecimal(txt.Trim());
            Item.franchise_rate = val;
            }
            catch { Item.franchise_rate = null; }
            
        }
    }
}
