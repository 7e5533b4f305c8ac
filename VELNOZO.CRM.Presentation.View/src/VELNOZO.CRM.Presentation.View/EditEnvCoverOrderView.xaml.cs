/*
 * Edits an existing envelope cover order in a WPF window. LoadData reads the order's rows and
 * per-zone lines through SQLUtils, fills two grids that start out sharing one list, and restores
 * the header fields and combo selections from the first row. The Populate methods must run before
 * LoadData, because LoadData and later handlers cast each combo box's ItemsSource back to the list
 * it was given. Zones are added through the controller's zones dialog (btnAddZones_Click, then
 * BuildPreview1, then BuildFinPreview). Removing mailings, covers or zones also ends in
 * BuildFinPreview, which copies quantities into the second grid and refreshes the totals.
 * btnOK_Click validates the header, fills dockets and artwork charges, and stops on exception
 * zones or an out-of-range rate; it then overwrites the order through Save and synchronises
 * through QBHelper, including cancel handling when the status dialog asked for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
 

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvCoverOrderView.xaml
    /// </summary>
    public partial class EditEnvCoverOrderView : Window
    {
        #region Properties

        /// <summary>
        /// Supplies the zones, cover type and artwork package dialogs opened by btnAddZones_Click,
        /// ItemEditCoverType_Click and ItemEditArtworkPackage_Click.
        /// </summary>
        public IClientListController Controller { get; set; }
        /// <summary>
        /// Written into HeaderID of every preview row created in this window and passed to
        /// OverwriteCoverOrder by Save.
        /// </summary>
        public int Header { get; set; }
        /// <summary>
        /// Becomes the REP of every preview row created here, in both the first and the second
        /// grid.
        /// </summary>
        public string DefUser { get; set; }
        /// <summary>
        /// Passed to OverwriteCoverOrder as the modifying user, while m_entby keeps the entering
        /// user read from the stored order.
        /// </summary>
        public int ModBy { get; set; }
        public string UName { get; set; }
        /// <summary>
        /// Tax percentage given to new second-grid rows, and to existing rows whose TAX is zero
        /// when BuildFinPreview recalculates them.
        /// </summary>
        public decimal MTax { get; set; }   // Manufacturing Tax may be changed
        /// <summary>
        /// Used by every SQLUtils created in this window and handed to QBHelper as its CRM
        /// connection, so it must be set before LoadData runs.
        /// </summary>
        public string ConnStr { get; set; }


        /// <summary>
        /// Becomes QBHelper.QBConnStr in btnOK_Click before the orders are synchronised.
        /// </summary>
        public string m_qb_conn_str_velnozo;
        public string m_qb_conn_str_lormeto;

        /// <summary>
        /// Reset at the start of each ItemChangeStatus_Click. It becomes true only when that dialog
        /// picks the cancel status with MakeSynch equal to 1, and btnOK_Click then runs the cancel
        /// synchronisation block.
        /// </summary>
        private bool m_make_synch_status;
        #endregion

        // private variables
        private List<EnvCoverDTO> m_covers_list = new List<EnvCoverDTO>();
        /// <summary>
        /// Holds the last result of the cover type dialog; ItemEditCoverType_Click replaces it and
        /// stops when the dialog returns null.
        /// </summary>
        private EnvCoverTypeDTO m_coverType = new EnvCoverTypeDTO();
        /// <summary>
        /// Holds the last result of the artwork package dialog, replaced in
        /// ItemEditArtworkPackage_Click.
        /// </summary>
        private DesignOptionDTO m_designOpt = new DesignOptionDTO();
        /// <summary>
        /// Zone list shared between btnAddZones_Click, which prunes exception zones from it and
        /// then replaces it with the zones dialog result, and BuildPreview1, which turns each entry
        /// into per-zone lines.
        /// </summary>
        private List<EnvZonesCoverDTO> m_zones_cover_list = new List<EnvZonesCoverDTO>();
        /// <summary>
        /// Becomes the first grid's source only when that grid has no ItemsSource at the moment
        /// zones are added; after LoadData the grid already has one.
        /// </summary>
        private List<EnvCoverOrderPreview1> m_preview_list1 = new List<EnvCoverOrderPreview1>();
        /// <summary>
        /// Becomes the second grid's source only when BuildFinPreview finds that grid without an
        /// ItemsSource.
        /// </summary>
        private List<EnvCoverOrderPreview1> m_preview_list_fin = new List<EnvCoverOrderPreview1>();
        /// <summary>
        /// Stays -1 until the zones dialog returns a flag through its ref argument. Save replaces
        /// -1 with m_flag_def, while ItemRemoveZone_Click passes the value unchanged to
        /// GetCoversZonesByZone.
        /// </summary>
        private int m_flag = -1;        // exceptional flag

        /// <summary>
        /// Holds one entry per zone for each mailing and cover pair, both loaded and newly added.
        /// MakePrevQty1 sums its Circ values into row quantities, btnOK_Click looks up dockets from
        /// it, and Save passes the whole list to OverwriteCoverOrder.
        /// </summary>
        private List<EnvZonesCoverIndivDTO> m_indiv_zones_list = new List<EnvZonesCoverIndivDTO>();
        // added only
        private List<EnvZonesCoverIndivDTO> m_indiv_zones_list_added = new List<EnvZonesCoverIndivDTO>();

        /// <summary>
        /// Creation date of the stored order, taken from the first row and passed back unchanged to
        /// OverwriteCoverOrder.
        /// </summary>
        private DateTime? m_created;
        /// <summary>
        /// Order number set by LoadData. It scopes the exception-zone queries to this order and is
        /// the order that Save overwrites.
        /// </summary>
        private int m_order_num;
        /// <summary>
        /// Entering user read in LoadData; every row assigns it again, so the last row read wins.
        /// </summary>
        private int m_entby;
        /// <summary>
        /// Flag read from the first row of the order. It is used as the zones dialog context and as
        /// Save's fallback when no dialog flag was returned.
        /// </summary>
        private int m_flag_def;

        /// <summary>
        /// Reloaded from GetEnvAreasQty each time the year selection changes.
        /// </summary>
        private List<EnvAreasQTY> m_env_areas_qty_list;

        public EditPaymentProps paymentProp_dlg;

        /// <summary>
        /// Creates the window with cover and zone adding switched off; the selection handlers below
        /// switch them back on as the user narrows the choice.
        /// </summary>
        public EditEnvCoverOrderView()
        {
            InitializeComponent();

            // Choosing a mailing enables the covers combo, and choosing a cover enables the
            // add-zones button, so zones can only be requested once both are set.
            btnAddCover.IsEnabled = false;
            comboBoxCovers.IsEnabled = false;
            btnAddZones.IsEnabled = false ;

            m_make_synch_status = false;
             
        }

        /// <summary>
        /// Binds the payment types and preselects type 1. When the list has no such entry,
        /// FirstOrDefault gives null and nothing is selected.
        /// </summary>
        public void PopulatePayment(List<PaymentTypeDto> l)
        {
            // BuildPreview1, BuildFinPreview and btnOK_Click later cast this ItemsSource back to
            // List<PaymentTypeDto>, so it must be given that list type.
            comboBoxPayment.ItemsSource = l;

           var t = l.Where(p => p.PaymentTypeId == 1).FirstOrDefault();
            comboBoxPayment.SelectedItem = t;
            
        }

        /// <summary>
        /// Binds the payment methods without a preselection; LoadData then selects the method
        /// stored on the first row, or clears the selection when that row has none.
        /// </summary>
        public void PopulatePaymentMethod(List<PaymentMethodsDTO> l)
        {
            comboBoxPaymentMethod.ItemsSource = l;
             

        }

        /// <summary>
        /// Binds the promotions and preselects promotion 1, which LoadData later replaces with the
        /// promotion stored on the order.
        /// </summary>
        public void PopulatePaymentPromotion(List<PaymentPromotionDto> l)
        {
            int search_id = 1;
            comboBoxPaymentPromotion.ItemsSource = l;
            var t = l.Where(p => p.PaymentPromotionId == search_id).FirstOrDefault();
            comboBoxPaymentPromotion.SelectedItem = t;
        }

        /// <summary>
        /// Binds the modification reasons with ID 11 preselected; LoadData then selects the stored
        /// reason by matching its name.
        /// </summary>
        public void PopulateModificationReason(List<OrderModificationReason> l)
        {
            comboBoxModReasons.ItemsSource = l;
            int search_id = 11;     // Other
            var t = l.Where(p => p.ID == search_id).FirstOrDefault();
            comboBoxModReasons.SelectedItem = t;
        }

        /// <summary>
        /// Must be bound before LoadData, which casts this source back to
        /// List&lt;DesignOptionDTO&gt; to select the stored package.
        /// </summary>
        public void PopulateArtworkPackage(List<DesignOptionDTO> l)
        {
            cbDesign.ItemsSource = l;
        }

        /// <summary>
        /// Must be bound before LoadData, which casts this source back to
        /// List&lt;BookingTypeDTO&gt; to select the stored booking type.
        /// </summary>
        public void PopulateBookingType(List<BookingTypeDTO> l)
        {
            cbBookingType.ItemsSource = l;
        }

        /// <summary>
        /// Fills the window from the stored order. It turns each database row into an
        /// EnvCoverOrderPreview1, sets header controls and combos from the first row, totals
        /// quantity and money, and loads the active and inactive per-zone lines into
        /// m_indiv_zones_list; year_str must parse as an integer.
        /// </summary>
        public void LoadData(int order_num, string year_str)
        {
            m_order_num = order_num;

            // Index order matters because Save maps indexes back to status codes: 0 is ""
            // (Active), 1 is "P" and 2 is "C". The items are added on every call, so LoadData runs
            // once per window.
            comboBoxStatus.Items.Add("Active");
            comboBoxStatus.Items.Add("Pending");
            comboBoxStatus.Items.Add("Cancel");


            SQLUtils sql_utils = new SQLUtils(ConnStr);
            // The first row of this table supplies the flag and the header values, so the order
            // needs at least one row.
            DataTable dt = sql_utils.GetCoverOrder(order_num);

            List<EnvCoverOrderPreview1> data_list = new List<EnvCoverOrderPreview1>();




            // These sums collect each row's rounded SubTotal and Total and are shown in the header
            // text blocks once all rows are read.
            Decimal fl_sub_total;
            Decimal fl_total;

            fl_sub_total = Decimal.Zero;
            fl_total = Decimal.Zero;

            int QTY = 0;

            // The first row's Flag becomes the default context for the zones dialog and the value
            // Save keeps when no new flag was returned.
            m_flag_def = Convert.ToInt32(dt.Rows[0]["Flag"].ToString() );   // default flag for use
            
            EnvCoverOrderPreview1 info;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                info = new EnvCoverOrderPreview1();

                // A null column turns into "" through ToString, so an empty payment method becomes
                // a null ID; btnOK_Click refuses to save while any row still has one.
                string pay_method = dt.Rows[i]["PaymentMethodID"].ToString();

                if (pay_method.Trim() == string.Empty)
                {
                    info.PaymentMethodID = null;
                    info.PaymentMethod = "";
                }
                else
                {
                    info.PaymentMethodID = Convert.ToInt32(pay_method.Trim());
                    info.PaymentMethod = dt.Rows[i]["PaymentMethod"].ToString();
                }

                info.ContractNum = dt.Rows[i]["ContractNum"].ToString();

                // An empty franchise rate stays null rather than zero, which leaves the rate unset
                // on the row.
                if (dt.Rows[i]["franchise_rate"].ToString().Trim() == string.Empty)
                {
                    info.franchise_rate = null;
                }
                else
                {
                    info.franchise_rate = Convert.ToDecimal((dt.Rows[i]["franchise_rate"].ToString()).Trim());
                }
                info.ChangeOrder = dt.Rows[i]["ChangeOrder"].ToString();

                info.HeaderID = Convert.ToInt32(dt.Rows[i]["Header"].ToString());
                info.REP = dt.Rows[i]["REP"].ToString();
                string str = "";
                str = dt.Rows[i]["Tracking"].ToString();
                // An empty tracking value is stored as the -99 marker, which leaves
                // textBoxTracking blank further down.
                if (str.Trim() != string.Empty)
                {
                    info.Tracking = Convert.ToInt32(str);
                }
                else
                {
                    info.Tracking = -99;
                }

                string dt_str = dt.Rows[i]["ContractDate"].ToString();
                if (dt_str.Trim() == string.Empty)
                {
                    info.ContractDate = null;
                }
                else
                {
                    info.ContractDate = Convert.ToDateTime(dt_str.Trim());
                }
                // An empty commission counts as zero, and that zero is shown in textBoxCommission.
                string comm_str = dt.Rows[i]["Commission"].ToString();
                if (comm_str.Trim() != string.Empty)
                {
                    info.Commission = Convert.ToDecimal(comm_str);
                }
                else
                {
                    info.Commission = Decimal.Zero;
                }
                info.Notes = dt.Rows[i]["Notes"].ToString();

                 
                
                info.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                info.OrderNum = Convert.ToInt32(dt.Rows[i]["OrderNum"].ToString());

                // QTYs
                int QTY_item = 0;
                // A quantity that does not parse counts as 0, so it adds nothing to the QTY total
                // shown at the bottom.
                try
                {
                    QTY_item = Convert.ToInt32(dt.Rows[i]["QTY"].ToString());
                }
                catch (Exception ex)
                {
                    QTY_item = 0;
                }
                
               
                info.QTY = QTY_item;
                QTY = QTY + QTY_item;
                
                // DATA
                info.Mailing = dt.Rows[i]["Mailing"].ToString();
                info.Covers = dt.Rows[i]["Cover"].ToString();
                info.MailingID = Convert.ToInt32(dt.Rows[i]["MailingID"].ToString());
                info.CoverID = dt.Rows[i]["CoverID"].ToString();
                info.CoverType = dt.Rows[i]["CoverType"].ToString();
                info.CoverTypeID = Convert.ToInt32(dt.Rows[i]["CoverTypeID"].ToString());
                info.DesignOpt = dt.Rows[i]["ArtworkPack"].ToString();
                info.DesignOptID = Convert.ToInt32(dt.Rows[i]["designOpt_id"].ToString());

                info.BookingType = dt.Rows[i]["BookingType"].ToString();
                info.BookingTypeID = Convert.ToInt32(dt.Rows[i]["bookingType_id"].ToString());



                info.Zone = dt.Rows[i]["Zones"].ToString();
                // Each money column is parsed in its own try block, so one bad value zeroes only
                // that field and leaves the rest of the row intact.
                Decimal TAX = 0;
                try
                {
                    TAX = Convert.ToDecimal(dt.Rows[i]["Tax"].ToString());
                }
                catch (Exception e)
                {
                    TAX = 0;
                }
                info.TAX = TAX;

                Decimal HST = 0;
                try
                {
                    HST = Convert.ToDecimal(dt.Rows[i]["HST"].ToString());
                }
                catch (Exception e)
                {
                    HST = 0;
                }

                // HST is kept to cents, while Rate below keeps ten decimal places so that
                // per-piece rates such as 0.0375 are not cut before SubTotal = Rate * QTY is
                // recalculated.
                HST = Decimal.Round(HST, 2);
                info.HST = HST;

                Decimal Rate = 0;
                try
                {
                    Rate = Convert.ToDecimal(dt.Rows[i]["Rate"].ToString());
                }
                catch (Exception e)
                {
                    Rate = 0;
                }

                Rate = Decimal.Round(Rate, 10);
                info.Rate = Rate;

                Decimal SubTotal = 0;
                try
                {
                    SubTotal = Convert.ToDecimal(dt.Rows[i]["SubTotal"].ToString());
                }
                catch (Exception e)
                {
                    SubTotal = 0;
                }

                // The stored SubTotal is rounded to cents before it is added to the running sum;
                // for example 1234.567 is shown as 1234.57.
                SubTotal = Decimal.Round(SubTotal, 2);
                info.SubTotal = SubTotal;
                fl_sub_total += SubTotal;
                Decimal Total = 0;
                try
                {
                    Total = Convert.ToDecimal(dt.Rows[i]["Total"].ToString());
                }
                catch (Exception e)
                {
                    Total = 0;
                }
               
                Total = Decimal.Round(Total, 2);
                info.Total = Total;
                fl_total += Total;
                info.Status = dt.Rows[i]["Status"].ToString();

                // An unreadable creation or modification date becomes null instead of stopping the
                // load.
                DateTime? order_dt;
                order_dt = null;
                try
                {
                    order_dt = Convert.ToDateTime(dt.Rows[i]["DateCreated"].ToString());
                }
                catch (Exception e)
                {
                    order_dt = null;
                }
                info.OrderDate = order_dt;

                DateTime? mod_dt;
                mod_dt = null;
                try
                {
                    mod_dt = Convert.ToDateTime(dt.Rows[i]["DateMod"].ToString());
                }
                catch (Exception e)
                {
                    mod_dt = null;
                }
                info.ModDate = mod_dt;

                // Every row overwrites m_entby, so the value kept is the one on the last row.
                m_entby = Convert.ToInt32(dt.Rows[i]["EntBy"].ToString());
                info.Approval = dt.Rows[i]["Approval"].ToString();

                // Payment ID and name are read together, so a bad ID also blanks the name and
                // leaves payment 0, which matches no list entry later.
                try
                {
                    info.Payment = Convert.ToInt32(dt.Rows[i]["Payment"].ToString());
                    info.PaymentName = dt.Rows[i]["PaymentName"].ToString();
                }
                catch (Exception exP)
                {
                    info.Payment = 0;
                    info.PaymentName = "";
                }

                try
                {
                    info.PaymentPromotionID = Convert.ToInt32(dt.Rows[i]["PaymentPromotionID"].ToString());
                    info.PaymentPromotionName = dt.Rows[i]["PaymentPromotionName"].ToString();
                }
                catch (Exception exPP)
                {
                    info.PaymentPromotionID = 0;
                    info.PaymentPromotionName = "";
                }
                
                info.ModificationReason = dt.Rows[i]["ModificationReason"].ToString();
                
                data_list.Add(info);
            }

            // artwork package
            List<DesignOptionDTO> l;
            // The stored artwork package and booking type are matched by ID against the bound
            // lists; a missing match leaves the combo with no selection.
            l = (List<DesignOptionDTO>)cbDesign.ItemsSource;
            cbDesign.SelectedItem = l.Where(p => p.ID == data_list[0].DesignOptID).FirstOrDefault();
            // booking type
            List<BookingTypeDTO> l1;
            l1 = (List<BookingTypeDTO>)cbBookingType.ItemsSource;
            cbBookingType.SelectedItem = l1.Where(p => p.ID == data_list[0].BookingTypeID).FirstOrDefault();
           

            // populate because bind doesn't work
            List<PaymentTypeDto> lp;
            lp = (List<PaymentTypeDto>)comboBoxPayment.ItemsSource;
            // Payment type and promotion are taken from the first row and override the defaults
            // chosen by the Populate methods.
            comboBoxPayment.SelectedItem = lp.Where(p => p.PaymentTypeId == data_list[0].Payment).FirstOrDefault();

            List<PaymentPromotionDto> lpp;
            lpp = (List<PaymentPromotionDto>)comboBoxPaymentPromotion.ItemsSource;
            comboBoxPaymentPromotion.SelectedItem = lpp.Where(p => p.PaymentPromotionId == data_list[0].PaymentPromotionID).FirstOrDefault();

            // A null method ID clears the combo, while any other ID is looked up in the bound
            // method list.
            if (data_list[0].PaymentMethodID == null)
            {
                comboBoxPaymentMethod.SelectedItem = null;
            }
            else
            {
                List<PaymentMethodsDTO> lpm;
                lpm = (List<PaymentMethodsDTO>)comboBoxPaymentMethod.ItemsSource;
                comboBoxPaymentMethod.SelectedItem = lpm.Where(p => p.PaymentMethodID == data_list[0].PaymentMethodID).FirstOrDefault();
            }

            if (data_list[0].ModificationReason == null)
            {
                comboBoxModReasons.SelectedItem = null;
            }
            else
            {
                List<OrderModificationReason> lmr;
                lmr = (List<OrderModificationReason>)comboBoxModReasons.ItemsSource;
                // The reason is matched by its name, because the order row stores the reason's
                // name rather than its ID.
                comboBoxModReasons.SelectedItem = lmr.Where(p => p.Name == data_list[0].ModificationReason).FirstOrDefault();
            }




         

            // Header text fields all come from the first row, so the rows of an order are expected
            // to share these values.
            textBoxContractNum.Text = data_list[0].ContractNum;
            ContractdatePicker.SelectedDate = data_list[0].ContractDate;

            // The -99 marker set above means that no tracking number is stored.
            if (data_list[0].Tracking != -99)
            {
                textBoxTracking.Text = data_list[0].Tracking.ToString();
            }

            textBoxNotes.Text = data_list[0].Notes;

            textBoxChangeOrder.Text = data_list[0].ChangeOrder;

            textBoxCommission.Text = data_list[0].Commission.ToString();

          
            // Kept so that Save can pass the original creation date back to OverwriteCoverOrder.
            m_created = data_list[0].OrderDate;

            // The stored status maps to a combo index: "" gives Active (0), "P" gives Pending (1),
            // and anything else, such as "C", gives Cancel (2).
            string str_status = data_list[0].Status;
            if (str_status.Trim() == string.Empty)
            {
                comboBoxStatus.SelectedIndex = 0;
            }
            else if (str_status.Trim() == "P")
            {
                comboBoxStatus.SelectedIndex = 1;
            }
            else
            {
                comboBoxStatus.SelectedIndex = 2;
            }

           
            // Both grids receive the same list object here. Until a handler assigns a new
            // ItemsSource, a row added to or edited in one grid shows in the other, and
            // BuildFinPreview finds each first-grid row in the second grid by ID.
            dataGridPreview1.ItemsSource = data_list;
            dataGridPreview2.ItemsSource = data_list;

            // Header totals show the sums built while reading the rows.
            textBlockQTY.Text = QTY.ToString();
            textBlockSubTotal.Text = fl_sub_total.ToString();
            textBlockTotal.Text = fl_total.ToString();

            // INDIV PARTS!!

            int year_str_int = Convert.ToInt32(year_str);


            // fix existing zones!!!

            dt = sql_utils.GetIndivCoversDataActive(m_order_num);
          

    
            // Active zone lines are numbered 1, 2, 3 and so on in read order, and their ZonesID is
            // looked up by year and zone name through GetZonesIds.
            for (int i1 = 0; i1 < dt.Rows.Count; i1++)
            {
                EnvZonesCoverIndivDTO item = new EnvZonesCoverIndivDTO();

                string zones_str = dt.Rows[i1]["zone"].ToString();

                string zones_ids_str = sql_utils.GetZonesIds(year_str_int, zones_str);

                item.ZonesID = zones_ids_str;

                // These sequential IDs are local to this window and may overlap the IDs given to
                // inactive lines below.
                item.ID = i1 + 1;
                item.MailingID = Convert.ToInt32(dt.Rows[i1]["mailing_id"].ToString());
                item.CoverID = Convert.ToInt32(dt.Rows[i1]["cover_id"].ToString());
                item.CoverTypeID = Convert.ToInt32(dt.Rows[i1]["coverType_id"].ToString());
                item.DesignOptID = Convert.ToInt32(dt.Rows[i1]["designOpt_id"].ToString());
                item.Active = dt.Rows[i1]["Active"].ToString();
                item.Circ = Convert.ToInt32(dt.Rows[i1]["QTY"].ToString());
                    
                item.Name = zones_str;
                // New zone lines start unchecked, so no zone appears selected in the zone grid.
                item.IsChecked = false;

                m_indiv_zones_list.Add(item);
            }

            // Inactive zone lines take both ID and ZonesID from their own id column instead of
            // being looked up by name.
            dt = sql_utils.GetIndivCoversDataInActive(m_order_num);
           
            for (int i1 = 0; i1 < dt.Rows.Count; i1++)
            {
                EnvZonesCoverIndivDTO item = new EnvZonesCoverIndivDTO();

                string zones_str = dt.Rows[i1]["zone"].ToString();

                string zones_ids_str = dt.Rows[i1]["id"].ToString();

                item.ZonesID = zones_ids_str;

                item.ID = Convert.ToInt32(zones_ids_str);
                item.MailingID = Convert.ToInt32(dt.Rows[i1]["mailing_id"].ToString());
                item.CoverID = Convert.ToInt32(dt.Rows[i1]["cover_id"].ToString());
                item.CoverTypeID = Convert.ToInt32(dt.Rows[i1]["coverType_id"].ToString());
                item.DesignOptID = Convert.ToInt32(dt.Rows[i1]["designOpt_id"].ToString());
                item.Active = dt.Rows[i1]["Active"].ToString();
                item.Circ = Convert.ToInt32(dt.Rows[i1]["QTY"].ToString());

                item.Name = zones_str;
                item.IsChecked = false;

                m_indiv_zones_list.Add(item);
            }

            // select last 
            dataGridPreview1.SelectedItem = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count - 1];
            // Selecting the last row fires dataGridPreview1_SelectionChanged, which fills the zone
            // grid for that row's mailing and cover.
            dataGridPreview1.Items.Refresh();


        }

        /// <summary>
        /// Enables the covers combo once any mailing is selected; clearing the selection leaves it
        /// as it was.
        /// </summary>
        private void cbMailings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbMailings.SelectedItem == null)
            {
                return;
            }

            comboBoxCovers.IsEnabled = true;
        }

        /// <summary>
        /// Enables adding zones once a cover is chosen; clearing the cover does not disable the
        /// button again.
        /// </summary>
        private void comboBoxCovers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxCovers.SelectedItem != null)
            {
                btnAddZones.IsEnabled = true;
            }
        }

        /// <summary>
        /// Collects the zones already booked for the selected mailing and cover, removes them from
        /// the zone choices, and opens the zones dialog. When it returns zones, it rebuilds both
        /// preview grids from them.
        /// </summary>
        private void btnAddZones_Click(object sender, RoutedEventArgs e)
        {
            // prepare exclusions
            if (cbMailings.SelectedItem == null)
            {
                // Without a mailing there is no ID to query exception zones with, so the handler
                // stops before any database call.
                MessageBox.Show("Please select mailing(s)");
                return;
            }

            // This is the same list object as m_zones_cover_list, so removing exception zones
            // below changes the field itself before the dialog sees it.
            List<EnvZonesCoverDTO> zones_cover_list = m_zones_cover_list;

            SQLUtils sql_utils = new SQLUtils(ConnStr);

            // Only the selected mailing is passed to the dialog, although BuildPreview1 later
            // applies the chosen zones to every checked mailing.
            int mailing_id = ((EnvelopsMailing)cbMailings.SelectedItem).Id;

            List<EnvelopsMailing> list_mail_checked = ((List<EnvelopsMailing>)cbMailings.ItemsSource).Where(p => p.Id == mailing_id).ToList();

            int cover_id = ((EnvCoverDTO)comboBoxCovers.SelectedItem).ID;

            // Gets the zone names already taken for this mailing and cover; passing m_order_num
            // scopes the query to this order.
            List<string> exception_zones = sql_utils.GetExceptionCoverZones(mailing_id, cover_id, m_order_num);

            string ExceptionZones = "";
            // Builds a quoted, comma-separated list for the dialog; exceptions ["A","B"] give
            // "'A','B'", and an empty result gives "".
            for ( int i = 0; i < exception_zones.Count; i++ )
            {
                ExceptionZones = ExceptionZones + "'" + exception_zones[i] + "'";

                EnvZonesCoverDTO item = zones_cover_list.Where ( p=>p.Name == exception_zones[i]).FirstOrDefault();

                if ( item != null )
                {
                    zones_cover_list.Remove(item);
                }

                if (i < exception_zones.Count - 1)
                {
                    ExceptionZones = ExceptionZones + ",";
                }
            }

           
            int ret_flag = -1;

            int context = m_flag_def;       // here we should use default value from DB!!! Not Test ever


   

            int area_total = 0;
           
            // The dialog receives the pruned zone list, the exception string and mode 2, and
            // returns the chosen zones. Its ref flag replaces m_flag, which Save then stores.
            m_zones_cover_list = Controller.ShowZonesCoverDlg ( context, ExceptionZones, zones_cover_list, ref ret_flag, list_mail_checked, 2, ref area_total );
            m_flag = ret_flag;      // exceptional flag

           

            // An empty result from the dialog leaves both grids and the per-zone lists as they
            // were.
            if (m_zones_cover_list.Count > 0)
            {
                // After LoadData the first grid already has a source, so m_preview_list1 is used
                // only when it has none.
                if (dataGridPreview1.ItemsSource == null)
                {
                    dataGridPreview1.ItemsSource = m_preview_list1;
                }
                BuildPreview1();

                        BuildFinPreview();

            }
        }
  


        /// <summary>
        /// Adds a first-grid row for each checked mailing and cover pair that has none yet. It then
        /// adds a per-zone line for every chosen zone not already recorded for that pair, re-sorts
        /// the rows, recomputes their quantities from the zone lines and refreshes the zone grid.
        /// </summary>
        private void BuildPreview1()
        {
            int zones_tot = m_zones_cover_list.Count;


            // The checked mailings and covers decide which pairs are built; when none are checked,
            // the selected mailing or cover is used alone.
            List<EnvelopsMailing> m_checked = ((List<EnvelopsMailing>)cbMailings.ItemsSource).Where(p => p.IsChecked == true).ToList();
            List<EnvCoverDTO> covers_checked = ((List<EnvCoverDTO>)comboBoxCovers.ItemsSource).Where(p => p.IsChecked == true).ToList();

            // The cover type, artwork package and booking type combos need a selection, because
            // their items are cast and read directly.
            int cover_id2 = ((EnvCoverTypeDTO)comboBoxCoverType.SelectedItem).ID;
            string cover_name = ((EnvCoverTypeDTO)comboBoxCoverType.SelectedItem).Name;

            int design_id2 = ((DesignOptionDTO)cbDesign.SelectedItem).ID;
            string design_name = ((DesignOptionDTO)cbDesign.SelectedItem).Name;
                         
                        int booking_type_id = ((BookingTypeDTO)cbBookingType.SelectedItem).ID;
                        string booking_type_name = ((BookingTypeDTO)cbBookingType.SelectedItem).Name;
                       

            if (m_checked.Count == 0)
            {
                m_checked.Add((EnvelopsMailing)cbMailings.SelectedItem);
            }

            if ( covers_checked.Count == 0 )
            {
                covers_checked.Add((EnvCoverDTO)comboBoxCovers.SelectedItem);
            }
           
            for (int i = 0; i < m_checked.Count; i++)
            {
                int mailing_id = m_checked[i].Id;
                string mailing_code = m_checked[i].Code;

                for ( int i1 = 0; i1 < covers_checked.Count; i1++)
                {
                    string cover_name1 = "";

                    string cover_ids = "";
                    int cover_id = covers_checked[i1].ID;
                    cover_ids = cover_id.ToString();
                    cover_name1 = covers_checked[i1].Name;

                    int preview_id;

                    // A pair already in the grid is matched by mailing ID and by cover ID, which
                    // the row stores as text.
                    EnvCoverOrderPreview1 item = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Where(p => p.MailingID == mailing_id &&
                                                                                                                    p.CoverID == cover_ids).FirstOrDefault();

               


                    if (item == null)
                    {
                        EnvCoverOrderPreview1 info = new EnvCoverOrderPreview1();
                        // New row IDs continue from the highest ID in the grid: with IDs 1, 2 and
                        // 5 present the new row gets 6, and in an empty grid it gets 1.
                        if (((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count == 0)
                        {
                            preview_id = 1;
                        }
                        else
                        {
                            preview_id = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Max(p => p.ID) + 1;
                        }

                        info.ID = preview_id;

                        info.MailingID = mailing_id;
                        info.Mailing = mailing_code;

                        info.CoverID = cover_ids;
                        info.Covers = cover_name1;

                        // booking type
                        info.BookingTypeID = booking_type_id;
                        info.BookingType = booking_type_name;

                        // check for Poly Cover
                        if ( (cover_name1 == "Poly Cover Back") || (cover_name1 == "Poly Cover Front"))
                        {
                            info.CoverTypeID = cover_id2;
                            info.CoverType = cover_name;
                        }
                        else
                        {
                            info.CoverTypeID = 5;
                            info.CoverType = "N/A";
                        }

                        info.DesignOpt = design_name;
                        info.DesignOptID = design_id2;

                        // Header and REP come from the window's properties, not from the loaded
                        // rows.
                        info.HeaderID = Header;
                        info.REP = DefUser;


                        // payment!!
                var payment = ((List<PaymentTypeDto>)comboBoxPayment.ItemsSource).Where(p => p.PaymentTypeId == 1).FirstOrDefault();
                        // New rows default to payment type 1, promotion 1 and method 1. Each bound
                        // list needs an entry with ID 1, since the results are read without a null
                        // check.
                        var pr = ((List<PaymentPromotionDto>)comboBoxPaymentPromotion.ItemsSource).Where(p => p.PaymentPromotionId == 1).FirstOrDefault();

                var pm = ((List<PaymentMethodsDTO>)comboBoxPaymentMethod.ItemsSource).Where(p => p.PaymentMethodID == 1).FirstOrDefault();

                info.Payment = payment.PaymentTypeId;
                        info.PaymentPromotionID = pr.PaymentPromotionId;
                        info.PaymentName = payment.Displaytext;
                        info.PaymentPromotionName = pr.Name;
                        info.PaymentMethodID = pm.PaymentMethodID;
                        info.PaymentMethod = pm.PaymentMethod;

                        ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Add(info);
                    }

                    // INDIV. ZONES now!!

                    for (int i_z = 0; i_z < m_zones_cover_list.Count; i_z++)
                    {
                        // Active zones are matched to existing lines by name, and inactive zones
                        // by ZonesID, so an active zone already present under another ID is not
                        // added twice.
                        EnvZonesCoverIndivDTO indiv_zone = null;
                        if (m_zones_cover_list[i_z].Active == "Y")
                        {
                            indiv_zone = m_indiv_zones_list.Where(p => p.MailingID == mailing_id &&
                                                                                    p.CoverID.ToString() == cover_ids &&
                                                                                  p.Name == m_zones_cover_list[i_z].Name).FirstOrDefault();
                        }
                        else
                        {
                            indiv_zone = m_indiv_zones_list.Where(p => p.MailingID == mailing_id &&
                                                                                    p.CoverID.ToString() == cover_ids &&
                                                                                  p.ZonesID == m_zones_cover_list[i_z].ZonesID).FirstOrDefault();
                        }



                        // Zones new to this mailing and cover go into both lists. The added list
                        // is what btnOK_Click checks for exception zones before saving.
                        if (indiv_zone == null)
                        {
                            EnvZonesCoverIndivDTO info123 = new EnvZonesCoverIndivDTO();
                            info123.MailingID = mailing_id;
                            info123.CoverID = Convert.ToInt32(cover_ids);
                            info123.Name = m_zones_cover_list[i_z].Name;
                            info123.TAG = m_zones_cover_list[i_z].TAG;
                            info123.Camp = m_zones_cover_list[i_z].Camp;
                            info123.Circ = m_zones_cover_list[i_z].Circ;
                            info123.Active = m_zones_cover_list[i_z].Active;
                            info123.ZonesID = m_zones_cover_list[i_z].ZonesID;

                            // The line keeps the ID from the zone dialog's item rather than
                            // numbering it locally.
                            info123.ID = m_zones_cover_list[i_z].ID;

                            m_indiv_zones_list.Add(info123);
                            m_indiv_zones_list_added.Add(info123);
                        }
                    }

                }


            }

            // Sorting by MailingID builds a new list, so from here on the first grid no longer
            // shares its list with the second grid.
            dataGridPreview1.ItemsSource = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).OrderBy(p => p.MailingID).ToList();
            // Quantities are recomputed from the zone lines, so each row's QTY equals the
            // circulation of its zones.
            MakePrevQty1();

            


            dataGridPreview1.Items.Refresh();

            // select last

            dataGridPreview1.SelectedItem = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count - 1];
            // Selecting the last row again keeps the zone grid on a row that still exists after
            // the re-sort.
            dataGridPreview1.Items.Refresh();


            // Shows the zone lines of the selected row, including any zones added above.
            UpdateIndivZones();

        }

        /// <summary>
        /// Brings the second grid in line with the first. Rows missing from it are added with
        /// default payment and MTax, while existing rows take the first grid's data and are
        /// repriced. It then sets the OK button and the header totals.
        /// </summary>
        private void BuildFinPreview()
        {
            // The second grid falls back to m_preview_list_fin only when it has no source, which
            // is not the case after LoadData.
            if (dataGridPreview2.ItemsSource == null)
            {
                dataGridPreview2.ItemsSource = m_preview_list_fin;
            }

            Decimal fl_total;
            Decimal fl_sub_total;

            fl_total = Decimal.Zero;
            fl_sub_total = Decimal.Zero;

            int QTY = 0;

            
            // Rows are paired between the grids by ID, so both grids must keep the same IDs for a
            // row to be repriced instead of duplicated.
            for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count; i++)
            {
                int prev_id = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[i].ID;
                EnvCoverOrderPreview1 item1 = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[i];

                EnvCoverOrderPreview1 item = ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Where(p => p.ID == prev_id).FirstOrDefault();

                // A row new to the second grid adds its quantity to QTY but nothing to the money
                // totals, since no rate or subtotal is set on it here.
                if (item == null)
                {
                    item = new EnvCoverOrderPreview1();
                    // element is new!!

                    // Payment?!
        
                    var payment = ((List<PaymentTypeDto>)comboBoxPayment.ItemsSource).Where(p => p.PaymentTypeId == 1).FirstOrDefault();
                    var pr = ((List<PaymentPromotionDto>)comboBoxPaymentPromotion.ItemsSource).Where(p => p.PaymentPromotionId == 1).FirstOrDefault();
                    var pm = ((List<PaymentMethodsDTO>)comboBoxPaymentMethod.ItemsSource).Where(p => p.PaymentMethodID == 1).FirstOrDefault();

                    item.Payment = payment.PaymentTypeId;
                    item.PaymentPromotionID = pr.PaymentPromotionId;
                    item.PaymentName = payment.Displaytext;
                    item.PaymentPromotionName = pr.Name;
                    item.PaymentMethodID = pm.PaymentMethodID;
                    item.PaymentMethod = pm.PaymentMethod;


                    item.ID = prev_id;
                    item.MailingID = item1.MailingID;
                    item.Mailing = item1.Mailing;
                    item.Zone = item1.Zone;
                    item.CoverID = item1.CoverID;
                    item.Covers = item1.Covers;
                    item.CoverType = item1.CoverType;
                    item.CoverTypeID = item1.CoverTypeID;
                    item.DesignOptID = item1.DesignOptID;
                    item.DesignOpt = item1.DesignOpt;
                    item.BookingTypeID = item1.BookingTypeID;
                    item.BookingType = item1.BookingType;
                    item.QTY = item1.QTY;
                    item.REP = DefUser;
                    item.HeaderID = Header;


                    QTY = QTY + item.QTY;

                    // New rows get the current MTax percentage and no franchise rate until a price
                    // dialog sets one.
                    item.TAX = MTax;
                    item.franchise_rate = null;

                    
                    ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Add(item);
                }
                else
                {
                     
                    // Existing rows copy mailing, zone, cover, design and quantity from the first
                    // grid, so zone removals and quantity changes made there reach the second grid
                    // here.
                    item.MailingID = item1.MailingID;
                    item.Mailing = item1.Mailing;
                    item.Zone = item1.Zone;

                    item.CoverID = item1.CoverID;
                    item.Covers = item1.Covers;
                    item.CoverType = item1.CoverType;
                    item.CoverTypeID = item1.CoverTypeID;

                    item.DesignOptID = item1.DesignOptID;
                    item.DesignOpt = item1.DesignOpt;

                    // Booking type is not copied for rows already in the second grid.
                    item.QTY = item1.QTY;

                    // recalc!!

                    item.SubTotal = item.Rate * item.QTY;
                    item.SubTotal = Decimal.Round(item.SubTotal, 2);

                    // A row with TAX 0 gets MTax before HST is calculated, so a zero-tax row
                    // cannot stay at zero through this recalculation.
                    if (item.TAX == 0)
                    {
                        // apply MTax
                        item.TAX = MTax;
                    }

                    // Example: Rate 0.04 and QTY 10000 give SubTotal 400.00; with TAX 13, HST is
                    // 52 and Total is 452.00. HST itself is not rounded here, only the Total.
                    item.HST = item.SubTotal * item.TAX / 100;
                    item.Total = item.SubTotal + item.HST;
                    item.Total = Decimal.Round(item.Total, 2);

                    item.franchise_rate = item1.franchise_rate;

                    QTY = QTY + item.QTY;

                    fl_sub_total = fl_sub_total + item.SubTotal;
                    fl_total = fl_total + item.Total;

                    
                }

               


                
                // The refresh runs for each row, so the grid shows every change as soon as the
                // loop ends.
                dataGridPreview2.Items.Refresh();
            }
 // We must have element befor OK
            if (dataGridPreview1.Items.Count == 0)
            {
                // OK stays disabled while the first grid is empty, so an order cannot be saved
                // without at least one row.
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }



            // update TotalInfo!!
            textBlockQTY.Text = QTY.ToString();
            textBlockTotal.Text = fl_total.ToString();
            textBlockSubTotal.Text = fl_sub_total.ToString();
        }

        /// <summary>
        /// Removes every row belonging to the mailings of the selected rows from both grids,
        /// together with all of their zone lines, and then rebuilds the totals.
        /// </summary>
        private void ItemremoveMailing_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }

            List<EnvCoverOrderPreview1> selected_list = dataGridPreview1.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();
            
            List<EnvCoverOrderPreview1> orders_list1 = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            List<EnvCoverOrderPreview1> orders_list2 = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;

            foreach (EnvCoverOrderPreview1 item in selected_list)
            {
                int mailing_id = item.MailingID;

                // Both lists are cleared by mailing ID, so other covers of the same mailing are
                // removed as well. When both grids share one list, the second call finds nothing
                // left.
                orders_list1.RemoveAll(p => p.MailingID == mailing_id);
                orders_list2.RemoveAll(p => p.MailingID == mailing_id);

                // also remove from m_indiv_zones_list
                m_indiv_zones_list.RemoveAll(p => p.MailingID == mailing_id);
                

               // added + active only


                if (m_indiv_zones_list_added.Where(p => p.MailingID == mailing_id).FirstOrDefault() != null)
                {
                    m_indiv_zones_list_added.RemoveAll(p => p.MailingID == mailing_id);
                }

            }
            // Setting the sources to null and back forces both grids to rebind to the changed
            // lists.
            dataGridPreview1.ItemsSource = null;
            dataGridPreview2.ItemsSource = null;

            dataGridPreview1.ItemsSource = orders_list1;
            dataGridPreview2.ItemsSource = orders_list2;
            dataGridPreview1.Items.Refresh();
            dataGridPreview2.Items.Refresh();


            // The zone grid is refreshed before BuildFinPreview recalculates the quantities and
            // totals of the remaining rows.
            UpdateIndivZones();


            BuildFinPreview();
        }

        /// <summary>
        /// Removes only the selected mailing and cover rows, together with their zone lines, then
        /// refreshes the zone grid and the totals.
        /// </summary>
        private void ItemRemoveCover_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }

            List<EnvCoverOrderPreview1> selected_list = dataGridPreview1.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            List<EnvCoverOrderPreview1> orders_list1 = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;
            List<EnvCoverOrderPreview1> orders_list2 = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;


            foreach (EnvCoverOrderPreview1 item in selected_list)
            {

                 // The matching second-grid row is found by ID; when none exists, Remove has
                 // nothing to take out.
                 EnvCoverOrderPreview1 item1 = ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Where(p => p.ID == item.ID).FirstOrDefault();

                int cover_id = Convert.ToInt32(item.CoverID);
                 int mailing_id = item.MailingID;

                orders_list1.Remove(item);
                orders_list2.Remove(item1);

                // Zone lines are removed only for this mailing and cover pair, so the mailing's
                // other covers keep theirs.
                m_indiv_zones_list.RemoveAll(p => p.CoverID == cover_id && p.MailingID == mailing_id);

                // added + active only
                 if (m_indiv_zones_list_added.Where(p => p.CoverID == cover_id && p.MailingID == mailing_id).FirstOrDefault() != null)
                {
                    m_indiv_zones_list_added.RemoveAll(p => p.CoverID == cover_id && p.MailingID == mailing_id);

}

            }
            dataGridPreview1.ItemsSource = null;
            dataGridPreview2.ItemsSource = null;

            dataGridPreview1.ItemsSource = orders_list1;
            dataGridPreview2.ItemsSource = orders_list2;
            dataGridPreview1.Items.Refresh();
            dataGridPreview2.Items.Refresh();

            UpdateIndivZones();

            BuildFinPreview();
        }

        /// <summary>
        /// Lets the user drop zones from the selected row's comma-separated zone text. It removes
        /// them from that text and subtracts their circulation from the row's QTY.
        /// </summary>
        private void ItemRemoveZone_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }
            // Needs a year selected in cbYears; the year and the current m_flag decide which zone
            // details are loaded.
            string year_str = ((EnvelopsYears)cbYears.SelectedItem).Year;

            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            string str_zones = item.Zone;
            int str_circ = item.QTY;

            char[] c = { ',' };
            // The zone field is split on commas into one name per zone, and each name is looked up
            // on its own.
            List<string> l_zones = str_zones.Split(c).ToList();

            SQLUtils sql_utils = new SQLUtils(ConnStr);
            List<EnvZonesCoverDTO> l = new List<EnvZonesCoverDTO>();

            for (int i = 0; i < l_zones.Count; i++)
            {
                EnvZonesCoverDTO z = sql_utils.GetCoversZonesByZone(l_zones[i], Convert.ToInt32(year_str), m_flag);
                l.Add(z);
            }

            RemoveCoverZonesView removeZDlg = new RemoveCoverZonesView();
            removeZDlg.Excecute(l);

            // Changes are applied only when the removal dialog returns button code 1.
            if (removeZDlg.button_code == 1)
            {
                string last_zone = l_zones[l_zones.Count - 1];

                int circ_cover_removed = 0;

                // remove only selected from List
                foreach (EnvZonesCoverDTO item1 in removeZDlg.SelectedList)
                {
                    // The last zone is removed with its leading comma and any other zone with its
                    // trailing comma: from "A,B,C", removing C gives "A,B" and removing A gives
                    // "B,C".
                    if (last_zone == item1.Name)
                    {
                        item.Zone = item.Zone.Replace("," + item1.Name, "");
                    }
                    else
                    {
                        item.Zone = item.Zone.Replace(item1.Name + ",", "");
                    }

                    // calculate circ to remove
                    circ_cover_removed = circ_cover_removed + item1.Circ;
                }

                // Example: QTY 5000, removing zones with circulation 1200 and 800, leaves 3000.
                // BuildFinPreview then copies the new QTY into the second grid and reprices the
                // row.
                item.QTY = item.QTY - circ_cover_removed;

                dataGridPreview1.Items.Refresh();


                BuildFinPreview();
            }
        }

        /// <summary>
        /// Validates the order, sets dockets and artwork charges on the second grid's rows, and
        /// checks newly added zones and out-of-range rates. Each failed check shows a message and
        /// returns before anything is saved.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            List<EnvCoverOrderPreview1> items = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;

            // make quick checks
            bool flag_payment_method;
            // Every row needs a payment method, and rows loaded with an empty method start with a
            // null ID.
            flag_payment_method = true;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].PaymentMethodID == null)
                {
                    flag_payment_method = false;
                    break;
                }
            }

            if (!flag_payment_method)
            {
                MessageBox.Show("Please select Payment Method for all mailings");
                return;
            }



            string mod_reason;
            mod_reason = "";
            // The selected reason's name, not its ID, is what gets saved.
            if (comboBoxModReasons.SelectedItem == null)
            {
                MessageBox.Show("Please select modification reason");
                return;
            }
            else
            {
                mod_reason = ((OrderModificationReason)comboBoxModReasons.SelectedItem).Name;
            }


             
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            Decimal commission;
            commission = Decimal.Zero;
            // Empty commission means 0; otherwise it must parse as a decimal and lie from 0 up to
            // but not including 100, so 99.5 passes and 100 is rejected.
            if (textBoxCommission.Text.Trim() != string.Empty)
            {
                try
                {
                    commission = Convert.ToDecimal(textBoxCommission.Text.Trim());

                }
                catch
                {
                    MessageBox.Show("Commission must be numeric or empty");
                    return;
                }

                if (commission < Decimal.Zero || commission >= 100)
                {
                    MessageBox.Show("Commission must be less or equal 100");
                    return;
                }
            }

            string notes = textBoxNotes.Text.Trim();
            string cont_num = "";
            // Contract number and tracking only need to parse as integers; they are passed on as
            // the trimmed text.
            if (textBoxContractNum.Text != null)
            {
                cont_num = textBoxContractNum.Text.Trim();

                if (cont_num != string.Empty)
                {
                    try
                    {
                        Convert.ToInt32(cont_num);
                    }
                    catch
                    {
                        MessageBox.Show("Contract Number must be numeric ot empty");
                        return;
                    }
                }
            }

            string tracking;

            tracking = "";

            if (textBoxTracking.Text != null)
            {
                tracking = textBoxTracking.Text.Trim();

                if (tracking != string.Empty)
                {
                    try
                    {
                        Convert.ToInt32(tracking);
                    }
                    catch
                    {
                        MessageBox.Show("Tracking Number must be numeric ot empty");
                        return;
                    }
                }
            }

            char[] c1 = { ',' };

            List<EnvCoverOrderPreview1> live = (List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource;

            int year = Convert.ToInt32(((EnvelopsYears)cbYears.SelectedItem).Year);

            // Dockets for the selected year, looked up below by mailing ID and zone name.
            List<CoverDockets> l_docket = sql_utils.GetCoverDockets(year);
            List<CoverExcDetails> l_additional = new List<CoverExcDetails>();


            // The lowest mailing ID on the order never gets a stamp artwork charge in the loop
            // below.
            int index_min = 0;
            List<int> l_mail_ids = new List<int>();
            l_mail_ids = live.Select(m => m.MailingID).ToList();
            if (l_mail_ids != null)
                index_min = l_mail_ids.Min();

            // Stamping


            List<int> l_stamp = new List<int>();

            // Artwork charge used for stamp rows, converted to a whole number.
            int stamp_art_price = Convert.ToInt32(ViewModel.Common.ArtworkRate.StampProofPrice);

            // check dockets
            string docket_str;
            // Each row needs a docket for every distinct zone name of its mailing. Zones are
            // gathered across all covers of that mailing, so rows sharing a mailing get the same
            // docket string.
            for (int i = 0; i < live.Count; i++)
            {
                int mail_id = live[i].MailingID;

                docket_str = "";
                List<EnvZonesCoverIndivDTO> l_indiv_zones = m_indiv_zones_list.Where(p => p.MailingID == mail_id).ToList();
                List<string> zones_str_l = new List<string>();

                for (int j = 0; j < l_indiv_zones.Count; j++)
                {
                    string z_str = l_indiv_zones[j].Name;

                    if (!zones_str_l.Contains(z_str))
                    {
                        zones_str_l.Add(z_str);
                    }

                }

                for ( int u = 0 ; u < zones_str_l.Count ; u++ )
                {
                    // A missing docket stops the save with a message naming the mailing and zone.
                    CoverDockets cd = l_docket.Where(p => p.MailingID == mail_id && p.Zone == zones_str_l[u]).FirstOrDefault();

                    if (cd != null)
                    {
                        docket_str = docket_str + cd.Docket.ToString() + ",";
                    }                    
                    else
                    {
                        MessageBox.Show("Please generate docket for mailing " + live[i].Mailing+" and zone "+ zones_str_l[u] );
                        return;
                    }

                }    

                if (docket_str.LastIndexOf(",") != -1)
                {
                    // Drops the trailing comma: "101,102," has its last comma at index 7, and
                    // Substring(0, 7) gives "101,102".
                    docket_str = docket_str.Substring(0, docket_str.Length - (docket_str.Length - docket_str.LastIndexOf(",")));
                }
                live[i].Dockets = docket_str;

                // A stamp charge applies only to rows with artwork package 4, outside the lowest
                // mailing, and once per mailing. For mailings 3, 5, 5 and 7 in that order, the
                // first 5 and the 7 get the price, while 3 and the second 5 get zero.
                if (mail_id != index_min)
                {
                    if (live[i].DesignOptID == 4)
                    {

                        if (l_stamp != null)
                        {
                            if (!l_stamp.Contains(mail_id))
                            {
                                live[i].ArtworkRate = stamp_art_price;
                            l_stamp.Add(mail_id);

                            continue ;

                            }
                        }
                    }
               
             
                }
 // Every row that did not take the stamp price above is reset to zero, so charges from an earlier
 // attempt do not remain.
 live[i].ArtworkRate = Decimal.Zero;

            }



            // If there are added only zones we need to check it for exceptions!!!
            if (m_indiv_zones_list_added.Count > 0)
            {
                // Zones added in this session are checked for exceptions again. If any are found,
                // they are listed in a dialog and the save is abandoned, so the user has to remove
                // them first.
                l_additional = sql_utils.GetExceptionCoverZonesDetailsNew2(m_indiv_zones_list_added);

                // we have some!!
                if (l_additional.Count > 0)
                {
                    CoverExceptionZonesDlg dlg = new CoverExceptionZonesDlg();

                    

                    // Execute
                    dlg.Excecute(l_additional);
                    return;
                } 
            }
            // MF Rate!!
       
                for ( int i = 0 ; i < live.Count ; i++ )
                {
                    // Rates from 0.035 to 0.05, both ends included, count as normal; 0.034 or
                    // 0.051 sets is_rate_ok to false.
                    if ( live[i].Rate >= 0.035M && live[i].Rate <= 0.05M)
                    {
                            live[i].is_rate_ok = true;
                    }
                    else
                    {
                        live[i].is_rate_ok = false;
                }
            }
         

          
                // Only a warning: the user can accept out-of-range rates with OK, and only Cancel
                // returns to the order.
                List<EnvCoverOrderPreview1> mf_bad = live.Where(p => p.is_rate_ok == false).ToList();

            // Ask!!

            if (mf_bad.Count > 0)
            {
                MessageBoxResult dlgResult = MessageBox.Show("Rate entered is outside of normal range. Press OK to continue or Cancel to return to the order","",
                                                            MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);

                if (dlgResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            
               
            // Writes the order; Save also closes the window, but this handler keeps running the
            // synchronisation below.
            Save(live, cont_num, tracking, commission, notes, mod_reason);

            // There are some issue with fuckin QuickBooks. We need to synchronize with them!
            QBHelper qbh = new QBHelper();
            // QBHelper reads the rows from the CRM connection and writes through its own
            // connection string.
            qbh.QBConnStr = m_qb_conn_str_velnozo;
            qbh.CRMConnStr = ConnStr;

            // Runs for every save, before the optional cancel handling below.
            qbh.SynchroniseOrdersIDCoversCRMAndQB(live);

            #region Start Synchronize with QB. That means that Orders with Status "Cancel" are cancel in LORMETO database      

            // Runs only after the status dialog chose cancel with synchronisation in this session.
            if (m_make_synch_status)
            {
                //---------ADD new data to List<SynchronizeInvStatusCRM>------------//

                var SynchronizeStatuses = live.Where(x => x.Status == "C").ToList();
                // Each cancelled row becomes a request keyed by the row's ID as text, with a fixed
                // company code and type "C".
                List<SynchronizeInvStatusCRM> CrmSynchronizeStatus = new List<SynchronizeInvStatusCRM>();

                foreach (var SynchronizeStatus in SynchronizeStatuses)
                {
                    SynchronizeInvStatusCRM AdditionalElement = new SynchronizeInvStatusCRM();
                    AdditionalElement.OrderID = SynchronizeStatus.ID.ToString();
                    AdditionalElement.Company = "VELNOZO";
                    AdditionalElement.Type = "C";
                    CrmSynchronizeStatus.Add(AdditionalElement);
                }

                //-----------Get Orderss from QB that is in CRM database--------------------//
                //-----------Eliminate QB invoices with multiple items---------------//

                var SynchronizeStatusQB = new List<SynchronizeInvStatusQB>();

                for (int j = 0; j < CrmSynchronizeStatus.Count; j++)
                {

                    string CRMid = CrmSynchronizeStatus[j].OrderID;
                    string CRMcompany = CrmSynchronizeStatus[j].Company;

                    // Looks up the invoice holding each cancelled line, and keeps an invoice only
                    // the first time its TxnID appears, so one invoice covering several cancelled
                    // lines is processed once.
                    var QbData = qbh.GetInvoiceByLine(CRMid, CRMcompany, "C");

                    if (QbData != null)
                    {
                        if (SynchronizeStatusQB.Count == 0)
                        {
                            SynchronizeStatusQB.Add(QbData);
                        }
                        else if ((SynchronizeStatusQB.Where(x => x.TxnID == QbData.TxnID).FirstOrDefault()) == null)
                        {
                            SynchronizeStatusQB.Add(QbData);
                        }
                    }
                }

                //-----------------------check ORDERS is DELETED, or Identical------------------------//        


                for (int i = 0; i < SynchronizeStatusQB.Count; i++)
                {
                    // Each invoice's status decides the action: empty and UPDATE are treated
                    // alike, while ADD deletes the invoice or its lines directly.
                    var TxnID = SynchronizeStatusQB[i].TxnID;
                    var Status = SynchronizeStatusQB[i].Status;
                    var company = SynchronizeStatusQB[i].Company;

                    // Returns the invoice's lines relevant to the cancelled rows; lines marked
                    // Deleted "C" are the ones being cancelled.
                    List<SynchronizeInvStatusLinesQB> ListOnlyWithClientData = qbh.GetLinesbyInvoiceForEnv(SynchronizeStatusQB[i].TxnID, CrmSynchronizeStatus, "C");

                    // If at least one LineItem is deleted - DeleteCount > 0
                    int DeleteCount = ListOnlyWithClientData.Where(x => x.Deleted == "C").Count();

                    // When DeleteCount equals InQbCount, every returned line is cancelled and the
                    // whole invoice is treated as deleted.
                    int InQbCount = ListOnlyWithClientData.Count;

                  


                    // An invoice with no status is marked DELETE when all its lines are cancelled;
                    // otherwise it is marked UPDATE and only its cancelled lines are deleted.
                    if (Status.Trim() == string.Empty)
                    {
                        if (DeleteCount == InQbCount)
                        {
                            qbh.UpdateInvoiceStatus("DELETE", TxnID);
                        }
                        else
                        {
                            var DeleteLinesForThisOrder = ListOnlyWithClientData.Where(x => x.Deleted == "C").ToList();

                            if (DeleteLinesForThisOrder.Count > 0)
                            {
                                string DeletedLineVend = "";
                                qbh.UpdateInvoiceStatus("UPDATE", TxnID);

                                for (int x = 0; x < DeleteLinesForThisOrder.Count; x++)
                                {
                                    if (x == 0)
                                    {
                                        DeletedLineVend = "'" + DeletedLineVend + DeleteLinesForThisOrder[x].CRMLineID + "'";
                                    }
                                    else
                                    {
                                        DeletedLineVend = DeletedLineVend + "'" + DeleteLinesForThisOrder[x].CRMLineID + "'";
                                    }

                                    if (x < DeleteLinesForThisOrder.Count - 1)
                                    {
                                        DeletedLineVend = DeletedLineVend + ",";
                                    }
                                }
                                int t = qbh.DeleteLinesForEnv(DeletedLineVend, "C");
                            }
                        }
                    }
                    else if (Status.Trim() == "ADD")
                    {
                        // For an ADD invoice the cancelled lines are always deleted, and the
                        // invoice itself is deleted as well when every line is cancelled.
                        var DeleteLinesForThisOrder = ListOnlyWithClientData.Where(x => x.Deleted == "C").ToList();
                        string DeletedLineVend = "";

                        for (int x = 0; x < DeleteLinesForThisOrder.Count; x++)
                        {
                            if (x == 0)
                            {
                                DeletedLineVend = "'" + DeletedLineVend + DeleteLinesForThisOrder[x].CRMLineID + "'";
                            }
                            else
                            {
                                DeletedLineVend = DeletedLineVend + "'" + DeleteLinesForThisOrder[x].CRMLineID + "'";
                            }

                            if (x < DeleteLinesForThisOrder.Count - 1)
                            {
                                DeletedLineVend = DeletedLineVend + ",";
                            }
                        }

                        if (DeleteCount == InQbCount)
                        {
                            qbh.DeleteInvoice(TxnID);
                            qbh.DeleteLinesForEnv(DeletedLineVend, "C");
                        }
                        else
                        {
                            qbh.DeleteLinesForEnv(DeletedLineVend, "C");
                        }
                    }
                    else if (Status.Trim() == "UPDATE")
                    {
                        // An UPDATE invoice becomes DELETE when every line is cancelled; otherwise
                        // it stays UPDATE and its cancelled lines are deleted.
                        if (DeleteCount == InQbCount)
                        {
                            qbh.UpdateInvoiceStatus("DELETE", TxnID);
                        }
                        else
                        {
                            qbh.UpdateInvoiceStatus("UPDATE", TxnID);

                            var DeleteLinesForThisOrder = ListOnlyWithClientData.Where(x => x.Deleted == "C").ToList();
                            string DeletedLineVend = "";

                            for (int x = 0; x < DeleteLinesForThisOrder.Count; x++)
                            {
                                if (x == 0)
                                {
                                    DeletedLineVend = "'" + DeletedLineVend + DeleteLinesForThisOrder[x].CRMLineID + "'";
                                }
                                else
                                {
                                    DeletedLineVend = DeletedLineVend + "'" + DeleteLinesForThisOrder[x].CRMLineID + "'";
                                }

                                if (x < DeleteLinesForThisOrder.Count - 1)
                                {
                                    DeletedLineVend = DeletedLineVend + ",";
                                }
                            }
                            int q = qbh.DeleteLinesForEnv(DeletedLineVend, "C");

                        }
                    }

                }
            }

            #endregion

            this.Close();
        }

       

        /// <summary>
        /// Closes without saving, so all edits made in the grids are discarded.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Maps the header status combo back to a code and overwrites the stored order through
        /// OverwriteCoverOrder. It passes the rows, header fields, payment settings, zone lines and
        /// flag, then closes the window.
        /// </summary>
        private void Save(List<EnvCoverOrderPreview1> l, string contract_num, string tracking, decimal commission, string notes, string
            mod_reason)
        {
           
            SQLUtils sql_utils = new SQLUtils(ConnStr);

            string status;
            status = "";

            // Index 0 saves "" (Active), 1 saves "P" and 2 saves "C", the reverse of the mapping
            // in LoadData.
            if (comboBoxStatus.SelectedIndex == 0)
            {
                status = "";
            }
            else if (comboBoxStatus.SelectedIndex == 1)
            {
                status = "P";
            }
            else
            {
                status = "C";
            }

            // Without a zones dialog result in this session, the order keeps the flag it was
            // loaded with.
            if (m_flag == -1)
            {
                m_flag = m_flag_def; // it doesn't change
            }

            // Header payment type and promotion come from the combos, which must hold selections
            // because they are read without a null check.
            var payment = (PaymentTypeDto)comboBoxPayment.SelectedItem;
            int PaymentId = payment.PaymentTypeId;

            var pprom = (PaymentPromotionDto)comboBoxPaymentPromotion.SelectedItem;
            int PaymentPromotionID = pprom.PaymentPromotionId;

            // booking type
            int booking_type_id = ((BookingTypeDTO)cbBookingType.SelectedItem).ID;

            // The change-order text is saved trimmed, and the envelope category is fixed at 1.
            string postEnvOrder = textBoxChangeOrder.Text.Trim();
            int EnvelopeCategory = 1;
            var dt =ContractdatePicker.SelectedDate;

            // The full m_indiv_zones_list is passed along, so zone lines removed in this window
            // are simply absent from it.
            sql_utils.OverwriteCoverOrder(l, m_order_num, Header, status, m_created, m_entby, ModBy, mod_reason,
                    contract_num, tracking, m_flag, UName, commission, notes, PaymentId, PaymentPromotionID, postEnvOrder, EnvelopeCategory,
                    m_indiv_zones_list, dt, booking_type_id);

            this.Close();
        }

        /// <summary>
        /// Opens the subtotal calculator for the selected second-grid row. On OK with several rows
        /// selected, the rate and tax can be copied to every selected row and each one repriced; on
        /// cancel, the row's saved values are restored.
        /// </summary>
        private void ItemCalcSubTotal_Click(object sender, RoutedEventArgs e)
        {
            // Snapshot of the fields the dialog may change, used to undo its edits when it is not
            // confirmed.
            EnvCoverOrderPreview1 preview_struct_old = new EnvCoverOrderPreview1();

            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItem;

            List<EnvCoverOrderPreview1> current_docket_list = dataGridPreview2.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            if (selected_item == null)
            {
                MessageBox.Show("Please select item for edit");
                return;
            }

            preview_struct_old.HST = selected_item.HST;
            preview_struct_old.ID = selected_item.ID;
            preview_struct_old.Mailing = selected_item.Mailing;
            preview_struct_old.MailingID = selected_item.MailingID;
            preview_struct_old.QTY = selected_item.QTY;
            preview_struct_old.Rate = selected_item.Rate;
            preview_struct_old.SubTotal = selected_item.SubTotal;
            preview_struct_old.TAX = selected_item.TAX;
            preview_struct_old.Total = selected_item.Total;
            preview_struct_old.Zone = selected_item.Zone;
            preview_struct_old.franchise_rate = selected_item.franchise_rate;

            // The dialog works on the selected row itself; with several rows selected it also
            // receives the whole selection.
            CalculateCoverSubTotalDlg c = new CalculateCoverSubTotalDlg(selected_item);

            if (current_docket_list.Count > 1)
            {
                c.MultiRecord = true;
                c.Items = current_docket_list;
            }
            else
            {
                c.MultiRecord = false;
            }

            c.Load();
            c.ShowDialog();

            // Only button code 1 keeps the changes; any other code falls through to the restore
            // branch.
            if (c.but_code == 1)
            {

                // Multi operation
                if (current_docket_list.Count > 1)
                {
                    // With one row selected nothing is copied; only the row the dialog edited
                    // changes.
                    if (c.MakeCalc)
                    {

                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];

                            item.TAX = selected_item.TAX;
                            item.Rate = selected_item.Rate;
                            // Example: Rate 0.045 and QTY 3000 give SubTotal 135.00; TAX 13 gives
                            // HST 17.55 and Total 152.55, each rounded to cents.
                            item.SubTotal = Decimal.Round(item.Rate * item.QTY, 2);

                            Decimal t1 = item.SubTotal * item.TAX / 100;

                            t1 = Decimal.Round(t1, 2);
                            item.HST = t1;
                            Decimal t2 = item.SubTotal + t1;

                            t2 = Decimal.Round(t2, 2);
                            item.Total = t2;
                            item.franchise_rate = selected_item.franchise_rate;
                        }

                    }
                    // A non-empty franchise rate box copies the selected row's franchise rate to
                    // every selected row, even when no price calculation was requested.
                    if (c.textBoxFrRate.Text.Trim() != null && c.textBoxFrRate.Text.Trim() != string.Empty)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];

                            item.franchise_rate = selected_item.franchise_rate;
                        }

                    }
                }

                dataGridPreview2.Items.Refresh();


                // We change data!!
                Decimal fl_sub_total;
                Decimal fl_total;

                // Header totals are summed again over all second-grid rows, so rows outside the
                // selection still count.
                fl_sub_total = Decimal.Zero;
                fl_total = Decimal.Zero;
                for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Count; i++)
                {
                   
                    fl_sub_total = fl_sub_total + ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].SubTotal;
                    fl_total = fl_total + ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].Total;
                }

                textBlockSubTotal.Text = fl_sub_total.ToString();
                textBlockTotal.Text = fl_total.ToString();

            }

            else
                {
                    // restore old vaules
                    selected_item.HST = preview_struct_old.HST;
                    // Every field from the snapshot is written back, so a cancelled dialog leaves
                    // the row as it was.
                    selected_item.ID = preview_struct_old.ID;
                    selected_item.Mailing = preview_struct_old.Mailing;
                    selected_item.MailingID = preview_struct_old.MailingID;
                    selected_item.QTY = preview_struct_old.QTY;
                    selected_item.Rate = preview_struct_old.Rate;
                    selected_item.SubTotal = preview_struct_old.SubTotal;
                    selected_item.TAX = preview_struct_old.TAX;
                    selected_item.Total = preview_struct_old.Total;
                    selected_item.Zone = preview_struct_old.Zone;
                    selected_item.franchise_rate = preview_struct_old.franchise_rate;

                    dataGridPreview2.Items.Refresh();
                }
            }

        /// <summary>
        /// Works like ItemCalcSubTotal_Click in the other direction: the dialog fixes a subtotal
        /// and the rate is derived from it. Commission is copied and restored as well.
        /// </summary>
        private void ItemCalcRate_Click(object sender, RoutedEventArgs e)
        {
            EnvCoverOrderPreview1 preview_struct_old = new EnvCoverOrderPreview1();

            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItem;

            List<EnvCoverOrderPreview1> current_docket_list = dataGridPreview2.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            if (selected_item == null)
            {
                MessageBox.Show("Please select item for edit");
                return;
            }

            preview_struct_old.HST = selected_item.HST;
            preview_struct_old.ID = selected_item.ID;
            preview_struct_old.Mailing = selected_item.Mailing;
            preview_struct_old.MailingID = selected_item.MailingID;
            preview_struct_old.QTY = selected_item.QTY;
            preview_struct_old.Rate = selected_item.Rate;
            preview_struct_old.SubTotal = selected_item.SubTotal;
            preview_struct_old.TAX = selected_item.TAX;
            preview_struct_old.Total = selected_item.Total;
            preview_struct_old.Zone = selected_item.Zone;
            preview_struct_old.franchise_rate = selected_item.franchise_rate;
            preview_struct_old.Commission = selected_item.Commission;

            CalculateCoverRateDlg c = new CalculateCoverRateDlg(selected_item);

            if (current_docket_list.Count > 1)
            {
                c.MultiRecord = true;
                c.Items = current_docket_list;
            }
            else
            {
                c.MultiRecord = false;
            }

            c.Load();
            c.ShowDialog();
            
            if (c.but_code == 1)
            {

                
                // Multi operation
                if (current_docket_list.Count > 1)
                {
                    if (c.MakeCalc)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];

                            item.TAX = selected_item.TAX;

                            // Each selected row takes the same subtotal, and its rate is that
                            // subtotal divided by its own QTY: 150.00 over 4000 pieces gives
                            // 0.0375.
                            item.SubTotal = selected_item.SubTotal;
                            Decimal t99 = Decimal.Round(item.SubTotal, 2);
                            Decimal t = t99 / (decimal)item.QTY;
                            item.Rate = t;

                            // HST and Total are derived from the rounded subtotal; with TAX 13,
                            // 150.00 gives HST 19.50 and Total 169.50.
                            var t1 = t99 * selected_item.TAX / 100;

                            

                            t1 = Decimal.Round(t1, 2);
                            item.HST = t1;
                            var t2 = t99 + t1;

                            t2 = Decimal.Round(t2, 2);
                            item.Total = t2;
                            item.franchise_rate = selected_item.franchise_rate;
                            item.Commission = selected_item.Commission;
                        }

                    }
                    // As in the subtotal dialog, a non-empty franchise rate box spreads the
                    // selected row's franchise rate over the whole selection.
                    if (c.textBoxFrRate.Text.Trim() != null && c.textBoxFrRate.Text.Trim() != string.Empty)
                    {
                        for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                        {
                            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];

                            item.franchise_rate = selected_item.franchise_rate;
                        }

                    }
                }

                dataGridPreview2.Items.Refresh();


                // We change data!!
                Decimal fl_sub_total;
                Decimal fl_total;

                fl_sub_total = Decimal.Zero;
                fl_total = Decimal.Zero;
                // Totals cover every row in the second grid, not just the edited ones.
                for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource).Count; i++)
                {

                    fl_sub_total = fl_sub_total + ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].SubTotal;
                    fl_total = fl_total + ((List<EnvCoverOrderPreview1>)dataGridPreview2.ItemsSource)[i].Total;
                }

                textBlockSubTotal.Text = fl_sub_total.ToString();
                textBlockTotal.Text = fl_total.ToString();

            }

            else
            {
                // restore old vaules
                selected_item.HST = preview_struct_old.HST;
                // Restores the snapshot, including commission, when the dialog is not confirmed.
                selected_item.ID = preview_struct_old.ID;
                selected_item.Mailing = preview_struct_old.Mailing;
                selected_item.MailingID = preview_struct_old.MailingID;
                selected_item.QTY = preview_struct_old.QTY;
                selected_item.Rate = preview_struct_old.Rate;
                selected_item.SubTotal = preview_struct_old.SubTotal;
                selected_item.TAX = preview_struct_old.TAX;
                selected_item.Total = preview_struct_old.Total;
                selected_item.Zone = preview_struct_old.Zone;
                selected_item.franchise_rate = preview_struct_old.franchise_rate;
                selected_item.Commission = preview_struct_old.Commission;

                dataGridPreview2.Items.Refresh();
            }
        }

        /// <summary>
        /// Toggles approval on each selected first-grid row: "N" becomes "Y", and any other value,
        /// including "Y" or empty, becomes "N".
        /// </summary>
        private void ItemApproval_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }

            List<EnvCoverOrderPreview1> current_docket_list = dataGridPreview1.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            for (int i = 0; i < current_docket_list.Count; i++)
            {
                EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)current_docket_list[i];

                if (item.Approval == "N")
                {
                    item.Approval = "Y";
                }
                else
                {
                    item.Approval = "N";
                }
            }

            dataGridPreview1.Items.Refresh();

        }

        /// <summary>
        /// Reloads the area quantities for the newly selected year; cbYears must hold a selection
        /// whose Year parses as an integer.
        /// </summary>
        private void cbYears_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int year = Convert.ToInt32(((EnvelopsYears)cbYears.SelectedItem).Year);
            SQLUtils sql_utils = new SQLUtils(ConnStr);
            m_env_areas_qty_list = sql_utils.GetEnvAreasQty(year);

        }

        /// <summary>
        /// Keeps the zone grid on the zone lines of whichever first-grid row is selected.
        /// </summary>
        private void dataGridPreview1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateIndivZones();
        }

        /// <summary>
        /// Shows the zone lines of the selected first-grid row's mailing and cover pair in
        /// dataGridZoneIndiv1, or does nothing when no row is selected.
        /// </summary>
        private void UpdateIndivZones()
        {
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;

            if (selected_item == null)
            {
                return;
            }

            int indiv_mail_id = selected_item.MailingID;
            int indiv_cover_id = Convert.ToInt32(selected_item.CoverID);

            // The row's cover ID is stored as text and converted to an integer to match the zone
            // lines.
            List<EnvZonesCoverIndivDTO> indiv_zones_list = m_indiv_zones_list.Where(p => p.MailingID == indiv_mail_id &&
                                                                                            p.CoverID == indiv_cover_id).ToList();

            // Clearing the source first makes the grid rebind to the freshly filtered list.
            dataGridZoneIndiv1.ItemsSource = null;

               
                dataGridZoneIndiv1.ItemsSource = indiv_zones_list;
            dataGridZoneIndiv1.Items.Refresh();
        }

        /// <summary>
        /// Sets each first-grid row's QTY to the total circulation of its mailing and cover zone
        /// lines: lines of 1200 and 800 give QTY 2000, and a pair with no lines gets 0.
        /// </summary>
        private void MakePrevQty1()
        {
            for (int i = 0; i < ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource).Count; i++)
            {
                EnvCoverOrderPreview1 item = ((List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource)[i];

                int mailing_id = item.MailingID;
                int cover_id = Convert.ToInt32(item.CoverID);
           
                List<EnvZonesCoverIndivDTO> l = m_indiv_zones_list.Where(p => p.MailingID == mailing_id &&
                                                                                p.CoverID == cover_id ).ToList();

                int circ = 0;
                for ( int i1 = 0 ; i1 < l.Count; i1++)
                {
                    circ = circ + l[i1].Circ;
                }

                item.QTY = circ;
            }

        }

        /// <summary>
        /// Removes the selected zone lines of the current mailing and cover, keeping at least one.
        /// It then recomputes row quantities and reprices the second grid.
        /// </summary>
        private void ItemRemoveZone11_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridZoneIndiv1.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select zone.");
                return;
            }

           

            // Removing every zone shown would leave the pair empty, so at least one zone line must
            // remain.
            if (dataGridZoneIndiv1.SelectedItems.Count == dataGridZoneIndiv1.Items.Count)
            {
                MessageBox.Show("Order must have minimum one zone.");
                return;
            }

            // All validations are OK!!
            for ( int i = 0 ; i < dataGridZoneIndiv1.SelectedItems.Count ; i++ )
            {
                // Each line is removed from the main list and, when it was added in this session,
                // from the added list as well, matched by mailing, cover and ZonesID.
                EnvZonesCoverIndivDTO item = (EnvZonesCoverIndivDTO)dataGridZoneIndiv1.SelectedItems[i];

                m_indiv_zones_list.Remove(item);

                // added + active
                EnvZonesCoverIndivDTO item123 = m_indiv_zones_list_added.Where(p => p.MailingID == item.MailingID &&
                                                                                     p.CoverID == item.CoverID &&
                                                                                     p.ZonesID == item.ZonesID ).FirstOrDefault();

                if (item123 != null)
                {
                    m_indiv_zones_list_added.Remove(item123);
                }


            }
          

            // The source is cleared before UpdateIndivZones rebuilds the list without the removed
            // lines.
            dataGridZoneIndiv1.ItemsSource = null;
            UpdateIndivZones();

            dataGridZoneIndiv1.Items.Refresh();

            // Quantities are recomputed from the remaining zone lines before BuildFinPreview
            // copies them into the second grid and reprices it.
            MakePrevQty1();

            dataGridPreview1.Items.Refresh();

            BuildFinPreview();
        }

        /// <summary>
        /// Sets a new status on the selected second-grid rows through a dialog. Rows with a zone
        /// already taken elsewhere cannot be switched back to active; they keep their status and
        /// are named in a message.
        /// </summary>
        private void ItemChangeStatus_Click(object sender, RoutedEventArgs e)
        {
            
           

            // indivs
            SQLUtils sql_utils = new SQLUtils(ConnStr);

            
            EnvCoverOrderPreview1 selected_item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItem;

            List<EnvCoverOrderPreview1> current_list = dataGridPreview2.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            if (selected_item == null)
            {
                MessageBox.Show("Please select item for edit");
                return;
            }

            // Reset before the dialog, so only the latest status change decides whether
            // btnOK_Click runs the cancel synchronisation.
            m_make_synch_status = false;

            // Dialog
            ChangeCoverOrderStatus c = new ChangeCoverOrderStatus();
            c.ShowDialog();

            if (c.BtnCode == 1)
            {
                // perform evaluation
                string status = "";

                // Dialog choice 0 means "" (active), 1 means "P", and any other value means "C".
                if (c.SelectedStatus == 0)
                {
                    status = "";
                }
                else if (c.SelectedStatus == 1)
                {
                    status = "P";
                }
                else
                {
                    status = "C";

                    if (c.MakeSynch == 1)
                    {
                        m_make_synch_status = true;
                    }
                }

                string failed_activation = "";

                // activation from cancel
                for (int i = 0; i < dataGridPreview2.SelectedItems.Count; i++)
                {
                    EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItems[i];
                    // Only activation is checked against exception zones; pending and cancel are
                    // applied directly.
                    if (status == "")
                    {
                        // check indivs first!

                        List<EnvZonesCoverIndivDTO> indivs = m_indiv_zones_list.Where(p => p.CoverID.ToString() == item.CoverID && p.MailingID == item.MailingID).ToList();
                        // Exception zones are fetched for each row's mailing and cover, scoped to
                        // this order.
                        List<string> exception_zones = sql_utils.GetExceptionCoverZones(item.MailingID, Convert.ToInt32(item.CoverID), m_order_num);

                        int j;
                        for ( j = 0 ; j < indivs.Count ; j++)
                        {
                            if (exception_zones.Contains(indivs[j].Name))
                            {
                                failed_activation = failed_activation + item.Mailing + " " + item.Covers +" ";
                                break;
                            }
                        }
                        // j reaches indivs.Count only when the loop ended without a break, that
                        // is, when no zone line clashed. For zones A and B with B taken, the row
                        // is skipped and listed instead.
                        if (j == indivs.Count)
                        {
                            item.Status = status;
                        }
                       
                    }
                    else
                    {
                        item.Status = status;
                    }
                }
                // The listed rows are reported after the loop, while the rows that passed already
                // carry the new status.
                if (failed_activation.Trim() != string.Empty)
                {
                    MessageBox.Show("The orders "+failed_activation + "contain unavailable zones and cannot be switched to active");
                }
                dataGridPreview2.Items.Refresh();
            }
        }

        /// <summary>
        /// Applies a cover type chosen in the controller's dialog to every first-grid row sharing
        /// the selected row's mailing and cover.
        /// </summary>
        private void ItemEditCoverType_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }

            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;
            List<EnvCoverOrderPreview1> preview_list = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;

            // A null result from the dialog ends the handler without changing any row.
            m_coverType = null;
            m_coverType = Controller.ShowCoverTypeDlg();
            if (m_coverType == null)
            {
                return;
            }

                foreach (EnvCoverOrderPreview1 item1 in preview_list)
                {
                    // Cover IDs are compared as text, which is how the rows store them.
                    if (item1.MailingID == item.MailingID && item1.CoverID == item.CoverID )
                    {
                        item1.CoverTypeID = m_coverType.ID;
                        item1.CoverType = m_coverType.Name;
                    }
                }

            dataGridPreview1.Items.Refresh();
        }

        /// <summary>
        /// Applies an artwork package chosen in the controller's dialog to first-grid rows; the
        /// package decides how far the change reaches.
        /// </summary>
        private void ItemEditArtworkPackage_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridPreview1.SelectedItems.Count == 0)
            {
                return;
            }

            EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)dataGridPreview1.SelectedItem;

            List<EnvCoverOrderPreview1> preview_list = (List<EnvCoverOrderPreview1>)dataGridPreview1.ItemsSource;

            m_designOpt = null;
            m_designOpt = Controller.ShowArtworkPackageDlg();
            if (m_designOpt == null)
            {
                return;
            }

            // Package 4 is applied to every row of the order; any other package only to rows of
            // the selected row's mailing.
            if (m_designOpt.ID == 4)
            {
                foreach (EnvCoverOrderPreview1 item1 in preview_list)
                {
                    item1.DesignOptID = m_designOpt.ID;
                    item1.DesignOpt = m_designOpt.Name;
                }
            }
            else
            {
                // edit artwork package only on current selection
                 
                foreach (EnvCoverOrderPreview1 item1 in preview_list)
                {
                    if (item1.MailingID == item.MailingID)
                    {
                        item1.DesignOptID = m_designOpt.ID;
                        item1.DesignOpt = m_designOpt.Name;
                    }
                }
            }

            dataGridPreview1.Items.Refresh();
        }

        /// <summary>
        /// Applies the payment type, promotion and method picked in EditPaymentProps to every
        /// selected second-grid row.
        /// </summary>
        private void PPropItem_Click(object sender, RoutedEventArgs e)
        {
            EnvCoverOrderPreview1 item11 = (EnvCoverOrderPreview1)dataGridPreview2.SelectedItem;

            if (item11 == null)
            {
                MessageBox.Show("Please select mailing");
                return;
            }

            List<EnvCoverOrderPreview1> current_order_list = dataGridPreview2.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();

            List<PaymentTypeDto> type_l = (List<PaymentTypeDto>)comboBoxPayment.ItemsSource;
            List<PaymentPromotionDto> prom_l = (List<PaymentPromotionDto>)comboBoxPaymentPromotion.ItemsSource;
            List<PaymentMethodsDTO> pm_l = (List<PaymentMethodsDTO>)comboBoxPaymentMethod.ItemsSource;

            EditPaymentProps dlg = new EditPaymentProps();

            // The dialog is given the same three lists bound to the header combos, so its choices
            // match those lists' IDs.
            dlg.Execute(type_l, prom_l, pm_l);
            // save changes!!
            if (dlg.ButtonCode != 0 )
            {
                if (dlg.PaymentProps != null)
                {
                    for (int i = 0; i < current_order_list.Count; i++)
                    {
                        // Only values the dialog actually set are copied, so a null type,
                        // promotion or method leaves that field unchanged on the rows.
                        if (dlg.PaymentProps.ptype_id != null)
                        {
                            current_order_list[i].Payment = (int)dlg.PaymentProps.ptype_id;
                            current_order_list[i].PaymentName = dlg.PaymentProps.ptype_str;
                        }

                        if (dlg.PaymentProps.pptype_id != null)
                        {
                            current_order_list[i].PaymentPromotionName = dlg.PaymentProps.pptype_str;
                            current_order_list[i].PaymentPromotionID = (int)dlg.PaymentProps.pptype_id;
                        }

                        if (dlg.PaymentProps.pmethod_id != null)
                        {
                            current_order_list[i].PaymentMethodID = dlg.PaymentProps.pmethod_id;
                            current_order_list[i].PaymentMethod = dlg.PaymentProps.pmethod_str;
                        }
                    }

                    dataGridPreview2.Items.Refresh();
                }
                
            }
        }

        private void cbDesign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void comboBoxCoverType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
