/*
 * Opens an existing envelope order for editing in a modal dialog. Execute reads the order's type
 * from the database using m_con_str, so that field must be set before Execute is called. The
 * type's name is mapped to an allowed-quantity flag value, and that value decides whether the
 * order-type combo is shown or "None" is displayed with changes disabled. Execute then fills six
 * banner combos and the booking-type list, and calls LoadMailings. It runs a quantity calculation
 * for each of the six numbered control groups, sizes the window to the primary screen and blocks
 * in ShowDialog. GetOrderTypefromOrderNum fills the shared env_orderType field, which
 * LoadOrderTypes and Execute read afterwards.
 */
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        public IClientListController Controller { get; set; }
        public event RunSelectedAreas OnRunSelectedAreas;
        public event RunMailings OnRunMailings;
        private List<DocketPOXMLData> m_docket_xml_data = new List<DocketPOXMLData>();

        /// <summary>
        /// Execute shows the print-order warning if this list is non-empty once LoadMailings has
        /// returned.
        /// </summary>
        private List<string> m_existed_po_dockets = new List<string>();

        List<ValidateDocketData> m_val_dock_data_list;

        public bool MakePrint { get; set; }

        bool m_make_calc = true;
        public SelectEnvAreasDlg m_selected_areas_dlg;
        public SelectedMailingsDlg m_selected_mailing_dlg;
        public AddEnvMailingsStep0 m_run_mailings;
        public EditPaymentProps payment_pro_dlg;
        private Dictionary<string, string> m_start_mailing_values = new Dictionary<string, string>(); 

        private int m_prev_total;

        public int MMOrderNum
        {
            get;
            set;
        }
        public string m_user;
        public string m_con_str;
        public string m_qb_conn_str_velnozo;
        public string m_qb_conn_str_drm;

        public int UserID { get; set; }
        public string RHost { get; set; }

        private int m_order_num;
        private int m_max;
        private int m_header;
        private decimal m_weight;

        private List<ReplacedMailings> m_repl_list = new List<ReplacedMailings>();

        int m_max_def = 25000;
        List<int> m_mailing_list_removed = new List<int>();
        List<int> m_docket_list_removed = new List<int>();
        bool m_is_dock_in_po = false;
        List<int> m_mailings_list;
        bool m_make_synch_status;
        private bool is_err = false;
        bool m_just_loaded;

        System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
        System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);

        public List<PaymentTypeDto> m_p_l = new List<PaymentTypeDto>();
        public List<PaymentPromotionDto> m_pp_l = new List<PaymentPromotionDto>();
        public List<PaymentMethodsDTO> m_p_m = new List<PaymentMethodsDTO>();
        public List<OrderModificationReason> m_modReason = new List<OrderModificationReason>();
        public List<BookingTypeDTO> m_bookingType = new List<BookingTypeDTO>();
        public VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType env_orderType = new VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType();
        public VELNOZO.CRM.Service.Contracts.DTO.EnvOrderTypeAllowedQtyEnum env_orderType_enum;
        public List<VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType> env_order_Types = new List<VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType>();
        private VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType selectedOrderType = new VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType();
        /// <summary>
        /// Stays true while Execute sets the dialog up and is cleared just before ShowDialog.
        /// </summary>
        private bool loading = true;
        /// <summary>
        /// Starts equal to env_orderType_enum when Execute loads the order.
        /// </summary>
        private VELNOZO.CRM.Service.Contracts.DTO.EnvOrderTypeAllowedQtyEnum selected_env_orderType_enum;
        private int currentOrder_Num;
        /// <summary>
        /// When the order type is None, this and newOrderTypeId are both set to 0; otherwise both
        /// start as the loaded type's Id.
        /// </summary>
        private int currentOrderTypeid;
        private int newOrderTypeId;
        private bool blnSaveOrderTypeid;
        private List<IndividualMailingFinDTO> m_indiv_list;

        /// <summary>
        /// Six fields of each kind, matching the suffixes 1 to 6 of the banner combos, quantity
        /// text boxes and grids dg1 to dg6.
        /// </summary>
        private object m_sender1;
        private object m_sender2;
        private object m_sender3;
        private object m_sender4;
        private object m_sender5;
        private object m_sender6;
        private bool m_is_zone;

        private string m_selected_size1 = "";
        private string m_selected_size2 = "";
        private string m_selected_size3 = "";
        private string m_selected_size4 = "";
        private string m_selected_size5 = "";
        private string m_selected_size6 = "";

        private List<int> m_remove_areas_l1 = new List<int>();
        private List<int> m_remove_areas_l2 = new List<int>();
        private List<int> m_remove_areas_l3 = new List<int>();
        private List<int> m_remove_areas_l4 = new List<int>();
        private List<int> m_remove_areas_l5 = new List<int>();
        private List<int> m_remove_areas_l6 = new List<int>();

        /// <summary>
        /// -1 is the starting value of these indexes, before anything is selected.
        /// </summary>
        private int m_ind2 = -1;
        private int prevSelectedIndex = -1;
        private int newIndex = -1;

        public EditEnvOrdersDlgNew()
        {
            InitializeComponent();

            m_make_synch_status = false;
            m_val_dock_data_list = new List<ValidateDocketData>();
        }

        /// <summary>
        /// Blocks until the dialog closes, because it ends in ShowDialog. The order type must be
        /// read before LoadOrderTypes, since that method selects the entry whose Id matches
        /// env_orderType.
        /// </summary>
        public void Execute(int order_num, int header, string status)
        {
            InitControls();

            currentOrder_Num = order_num;
            // GetEnv_OrderType also writes env_orderType_enum itself, so this assignment stores
            // the same value again.
            env_orderType_enum = GetOrderTypefromOrderNum(order_num);
            selectedOrderType = env_orderType;

            selected_env_orderType_enum = env_orderType_enum;

            // Any type other than None gets a visible but disabled combo, and btnChange is
            // enabled.
            if (env_orderType_enum != VELNOZO.CRM.Service.Contracts.DTO.EnvOrderTypeAllowedQtyEnum.None)
            {
                env_order_Types = GetOrderTypeList();
                LoadOrderTypes(env_order_Types);
                currentOrderTypeid = env_orderType.Id;
                newOrderTypeId = currentOrderTypeid;
                cbOrderType.Visibility = Visibility.Visible;
                lblOrderType.Visibility = Visibility.Visible;
                cbOrderType.IsEnabled = false;
                btnChange.IsEnabled = true;
                
            }
            else
            {
                // For None, both type ids are 0, blnSaveOrderTypeid is false, the label reads
                // "None" and the combo and btnChange are unavailable.
                currentOrderTypeid = 0;
                newOrderTypeId = 0;
                blnSaveOrderTypeid = false;
                lblOrderType.Visibility = Visibility.Visible;
                lblOrderType.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                lblOrderType.Content = "None";
                cbOrderType.Visibility = Visibility.Collapsed;
                cbOrderType.IsEnabled = false;
                btnChange.IsEnabled = false;
            }

            
            // Runs after both branches, once selected_env_orderType_enum holds the loaded order's
            // type.
            RestrictInitialQuantityInputByOrderTypes();
            MakePrint = false;
            is_err = false;
            // The order number is kept in m_order_num and MMOrderNum as well as in
            // currentOrder_Num, which was set earlier.
            m_header = header;
            m_order_num = order_num;
            MMOrderNum = order_num;

            LoadBannersfromListofDTO(comBoxBanner1);
            LoadBannersfromListofDTO(comBoxBanner2);
            LoadBannersfromListofDTO(comBoxBanner3);
            LoadBannersfromListofDTO(comBoxBanner4);
            LoadBannersfromListofDTO(comBoxBanner5);
            LoadBannersfromListofDTO(comBoxBanner6);

            cbBookingType.ItemsSource = m_bookingType;

            LoadMailings(order_num, status);

            // Checked only after LoadMailings; an empty list leaves lblWarning's content
            // unchanged.
            if(m_existed_po_dockets.Count > 0)
            {
                lblWarning.Content = "Warning! One or more dockets exist in print orders";
            }
            // Cleared before the quantity calculations below run.
            m_just_loaded = false;
            
            // One call per numbered group, each with the same argument order: customer size, the
            // six type text boxes, inventory, then the group's grid. CalcPrevTotal runs after all
            // six.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
            CalcPrevTotal();

            // Uses the Windows Forms Screen class, so the size comes from the primary monitor even
            // if the dialog opens on another one.
            int W = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int H = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            // Multiplies before dividing so integer division loses little. For a 1920x1080 screen
            // this gives 1820x886. For 1366x768 it gives 1366*1720/1920 = 1223, plus 100 = 1323,
            // and 768*836/1080 = 594, plus 50 = 644.
            this.Width = W * 1720 / 1920 + 100;
            this.Height = H * 836 / 1080 + 50;
            loading = false;
            this.ShowDialog();
        }

        /// <summary>
        /// FirstOrDefault yields null when no entry has env_orderType's Id, which leaves the combo
        /// with no selection. The label shows the Notes of the loaded type, not the Notes of the
        /// selected item.
        /// </summary>
        public void LoadOrderTypes(List<VELNOZO.CRM.Service.Contracts.DTO.EnvOrderType> l)
        {
            this.cbOrderType.ItemsSource = l;
            this.cbOrderType.SelectedItem = l.Where(o => o.Id == env_orderType.Id).FirstOrDefault();
            this.lblOrderType.Content = env_orderType.Notes;
        }

        /// <summary>
        /// Reads only the first row of the result. If the table has no rows, Rows[0] throws, and a
        /// non-numeric id makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        private VELNOZO.CRM.Service.Contracts.DTO.EnvOrderTypeAllowedQtyEnum GetOrderTypefromOrderNum(int order_num)
        {
            SQLUtils sql_utils = new SQLUtils(m_con_str);
           DataTable dt = sql_utils.GetOrderTypeByOrderNum(order_num);

            int Id = Convert.ToInt32(dt.Rows[0]["id"].ToString());
            string Name = dt.Rows[0]["Name"].ToString();
            string Notes = dt.Rows[0]["Notes"].ToString();

            // Overwrites the shared env_orderType field, which Execute and LoadOrderTypes read
            // afterwards.
            this.env_orderType.Id = Id;
            this.env_orderType.Name = Name;
            this.env_orderType.Notes = Notes;

            return GetEnv_OrderType(this.env_orderType);
        }

        /// <summary>
        /// Matches the exact, case-sensitive type name, so "none" in lower case falls to the
        /// default branch and becomes Insertion. The parameter hides the field of the same name,
        /// but the result is also stored in the env_orderType_enum field as a side effect.
        /// </summary>
        private EnvOrderTypeAllowedQtyEnum GetEnv_OrderType(EnvOrderType env_orderType)
        {
            switch (env_orderType.Name)
            {
                case "None":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.None;
                    break;
                case "Insertion":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.Insertion;
                    break;
                case "Print Only":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.PrintOnly;
                    break;
                case "Solo":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.Solo;
                    break;
                // Both addressed names map to Addressed, so "Addressed MOBO" does not get the MOBO
                // flag.
                case "Addressed Print & Mail":
                case "Addressed MOBO":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.Addressed;
                    break;
                case "Media Distribution":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.MediaDistribution;
                    break;
                case "MOBO":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.MOBO;
                    break;
                case "Fulfillment":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.Fulfillment;
                    break;
                case "MOBOCPC":
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.MOBO;
                    break;
                case "POBO":
                    // The enum is used as flags: POBO allows both PrintOnly and MOBO quantities at
                    // once.
                    env_orderType_enum = (EnvOrderTypeAllowedQtyEnum.PrintOnly | EnvOrderTypeAllowedQtyEnum.MOBO);
                    break;
                // Any name not listed here, including an empty one, is treated as Insertion.
                default:
                    env_orderType_enum = EnvOrderTypeAllowedQtyEnum.Insertion;
                    break;
            }

            return env_orderType_enum;
        }

    }
}
