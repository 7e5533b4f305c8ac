/*
 * Modal dialog that turns a subtotal typed for each envelope order type into a per-unit rate.
 * Execute receives seven quantities, shows them, zeroes Result and the rate and subtotal
 * properties it lists, disables the boxes of any order type whose flag is absent from
 * orderTypeEnum, and then blocks in ShowDialog. Each subtotal box's TextChanged handler divides
 * the typed amount by the stored quantity, displays the rate, and stores the pair in properties
 * such as SZ and RZ. When Execute returns, the caller reads Result and those properties.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for CalcSubTotalEnvDlg.xaml
    /// </summary>
    public partial class CalcSubTotalEnvDlg : Window
    {
        public CalcSubTotalEnvDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Quantities passed to Execute; each TextChanged handler divides by its own one and does
        /// nothing when it is zero or negative.
        /// </summary>
        private int m_zqty;
        private int m_poqty;
        private int m_soqty;
        private int m_addr_mailqty;
        private int m_media_distqty;
        private int m_moboqty;
        private int m_fulfillmentqty;

        /// <summary>
        /// Starts true so every handler ignores TextChanged events raised before Execute finishes,
        /// such as those during InitializeComponent; Execute clears it once the quantity boxes are
        /// filled.
        /// </summary>
        bool m_just_loaded = true;

        public void Execute(int zqty, int poqty, int soqty, int addr_mailqty, int media_distqty, int moboqty, int fulfillmentqty, EnvOrderTypeAllowedQtyEnum orderTypeEnum)
        {
            m_just_loaded = true;
            m_zqty = zqty;
            m_poqty = poqty;
            m_soqty = soqty;
            m_addr_mailqty = addr_mailqty;
            m_media_distqty = media_distqty;
            m_moboqty = moboqty;
            m_fulfillmentqty = fulfillmentqty;

            // Written while m_just_loaded is still true, so any handler these writes trigger
            // returns at once.
            tbqtyZones.Text = zqty.ToString();
            tbqtyPO.Text = poqty.ToString();
            tbqtySO.Text = soqty.ToString();
            tbqtyAddr_Mail.Text = addr_mailqty.ToString();
            tbqtyMedia_Dist.Text = media_distqty.ToString();
            tbqtyMOBO.Text = moboqty.ToString();
            tbqtyFulfillment.Text = fulfillmentqty.ToString();

            m_just_loaded = false;

            //reset
            Result = 0;
            RZ = 0.0M;
            RP = 0.0M;
            RS = 0.0M;
            RA = 0.0M;
            RM = 0.0M;
            RMB = 0.0M;
            SZ = 0.0M;
            SP = 0.0M;
            SS = 0.0M;
            SA = 0.0M;
            SM = 0.0M;
            SMB = 0.0M;

            //Disable some  text boxes if order type not applicable to the document that this dialog service  
            if(((int) orderTypeEnum & (int) EnvOrderTypeAllowedQtyEnum.Insertion) != (int) EnvOrderTypeAllowedQtyEnum.Insertion)
            {
                // The Insertion bit is tested by mask; when it is missing, both the subtotal box
                // and its rate box are disabled. For example, an orderTypeEnum holding only the
                // Insertion and Solo flags leaves the Z and SO pairs enabled and disables the
                // other five.
                this.textBoxZ.IsEnabled = false;
                this.tbRateZ.IsEnabled = false;
            }

            // The same mask test repeats for each remaining order type, one box pair per flag.
            if (((int)orderTypeEnum & (int)EnvOrderTypeAllowedQtyEnum.PrintOnly) != (int)EnvOrderTypeAllowedQtyEnum.PrintOnly)
            {
                this.textBoxPO.IsEnabled = false;
                this.tbRatePO.IsEnabled = false;
            }

            if (((int)orderTypeEnum & (int)EnvOrderTypeAllowedQtyEnum.Solo) != (int)EnvOrderTypeAllowedQtyEnum.Solo)
            {
                this.textBoxSO.IsEnabled = false;
                this.tbRateSO.IsEnabled = false;
            }

            if (((int)orderTypeEnum & (int)EnvOrderTypeAllowedQtyEnum.Addressed) != (int)EnvOrderTypeAllowedQtyEnum.Addressed)
            {
                this.textBoxAddr_Mail.IsEnabled = false;
                this.tbRateAddr_Mail.IsEnabled = false;
            }

            if (((int)orderTypeEnum & (int)EnvOrderTypeAllowedQtyEnum.MediaDistribution) != (int)EnvOrderTypeAllowedQtyEnum.MediaDistribution)
            {
                this.textBoxMedia_Dist.IsEnabled = false;
                this.tbRateMedia_Dist.IsEnabled = false;
            }

            if (((int)orderTypeEnum & (int)EnvOrderTypeAllowedQtyEnum.MOBO) != (int)EnvOrderTypeAllowedQtyEnum.MOBO)
            {
                this.textBoxMOBO.IsEnabled = false;
                this.tbRateMOBO.IsEnabled = false;
            }

            if (((int)orderTypeEnum & (int)EnvOrderTypeAllowedQtyEnum.Fulfillment) != (int)EnvOrderTypeAllowedQtyEnum.Fulfillment)
            {
                this.textBoxFulfillment.IsEnabled = false;
                this.tbRateFulfillment.IsEnabled = false;
            }

            // Blocks until the window closes; the properties then hold the last values the
            // handlers stored.
            ShowDialog();
        }

        /// <summary>
        /// Per-unit rates, one per order type, each set to that type's subtotal divided by its
        /// quantity.
        /// </summary>
        public decimal RZ { get; set; }
        public decimal RP { get; set; }
        public decimal RS { get; set; }
        public decimal RA { get; set; }
        public decimal RM { get; set; }
        public decimal RMB { get; set; }
        public decimal RFF { get; set; }
        /// <summary>
        /// Subtotals as entered and parsed to decimal; 0 when the text could not be parsed.
        /// </summary>
        public decimal SZ { get; set; }
        public decimal SP { get; set; }
        public decimal SS { get; set; }
        public decimal SA { get; set; }
        public decimal SM { get; set; }
        public decimal SMB { get; set; }
        public decimal SFF { get; set; }

        /// <summary>
        /// 1 after OK and 0 after Cancel or any other close, because Execute sets it to 0 before
        /// showing the dialog.
        /// </summary>
        public int Result { get; set; }


        private void textBoxZ_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            // With a zero quantity the division would throw, so the rate box and both properties
            // keep their previous values instead.
            if (m_zqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    // Convert.ToDecimal uses the current culture; empty or non-numeric text throws
                    // and is taken as 0, which makes the rate 0.00000.
                    zs = Convert.ToDecimal(textBoxZ.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // Example: subtotal 250 over a quantity of 1000 gives 0.25, shown with N5 as
                // 0.25000; larger values also get group separators.
                decimal r = zs / m_zqty;
                this.tbRateZ.Text = r.ToString("N5");

                this.RZ = r;
                this.SZ = zs;
            }
            
        }

        private void textBoxPO_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            if (m_poqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    zs = Convert.ToDecimal(textBoxPO.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // Same rule as the Z box: 90 over a quantity of 300 gives 0.30000, stored in RP
                // with 90 in SP.
                decimal r = zs / m_poqty;
                this.tbRatePO.Text = r.ToString("N5");

                this.RP = r;
                this.SP = zs;
            }
        }

        private void textBoxSO_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            if (m_soqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    zs = Convert.ToDecimal(textBoxSO.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // Solo rate: typing 40 against 160 pieces gives 0.25000, kept in RS with the
                // subtotal in SS.
                decimal r = zs / m_soqty;
                this.tbRateSO.Text = r.ToString("N5");

                this.RS = r;
                this.SS = zs;
            }
        }

        private void textBoxAddr_Mail_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            if (m_addr_mailqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    zs = Convert.ToDecimal(textBoxAddr_Mail.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // Addressed-mail rate goes to RA and the typed amount to SA.
                decimal r = zs / m_addr_mailqty;
                this.tbRateAddr_Mail.Text = r.ToString("N5");

                this.RA = r;
                this.SA = zs;
            }

        }

        private void textBoxMedia_Dist_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            if (m_media_distqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    zs = Convert.ToDecimal(textBoxMedia_Dist.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // Media-distribution rate is stored in RM, its subtotal in SM.
                decimal r = zs / m_media_distqty;
                this.tbRateMedia_Dist.Text = r.ToString("N5");

                this.RM = r;
                this.SM = zs;
            }
        }

        private void textBoxMOBO_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            if (m_moboqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    zs = Convert.ToDecimal(textBoxMOBO.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // MOBO rate and subtotal land in RMB and SMB.
                decimal r = zs / m_moboqty;
                this.tbRateMOBO.Text = r.ToString("N5");

                this.RMB = r;
                this.SMB = zs;
            }
        }

        //Fulfillment
        private void textBoxFulfillment_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_just_loaded)
                return;

            if (m_fulfillmentqty > 0)
            {
                decimal zs = 0.0M;

                try
                {
                    zs = Convert.ToDecimal(textBoxFulfillment.Text.Trim().ToString());
                }
                catch
                {
                    zs = 0.0M;
                }

                // Fulfillment uses the RFF and SFF pair, computed the same way as the others.
                decimal r = zs / m_fulfillmentqty;
                this.tbRateFulfillment.Text = r.ToString("N5");

                this.RFF = r;
                this.SFF = zs;
            }
        }



        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Marks the dialog as accepted; Close ends ShowDialog so Execute returns to its
            // caller.
            Result = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaves Result at 0, the same value a close by any other means produces.
            Result = 0;
            this.Close();
        }
    }
}
