/*
 * Declares the controls of an order-editing WPF window as internal fields and subscribes them to
 * their event handlers in AttachEventHandlers. Most controls come in groups numbered 1 to 6, and
 * the same number across groups marks the same slot. Within a group, some events go to one shared
 * handler that has to read sender to learn the slot. Add Areas, Remove Areas, Remove Mailing and
 * the Inv check and text boxes instead get one handler per slot. AttachEventHandlers reads every
 * field it wires, so those fields must already hold their controls, and it should run once because
 * each += adds another subscription.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Presentation.ViewModels;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Логика взаимодействия для EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Switching tabs runs TabControl_SelectionChanged_1. In WPF, SelectionChanged is a
        /// bubbling routed event, so a selection change in any ComboBox or DataGrid placed inside a
        /// tab also reaches this handler unless something marks it handled. e.OriginalSource tells
        /// those cases apart from a real tab switch.
        /// </summary>
        internal System.Windows.Controls.TabControl tabControlMailings;
        /// <summary>
        /// btnAction1 runs Button_Click_1 and btnAction2 runs Button_Click_2, so each handler's
        /// number matches its button's.
        /// </summary>
        internal System.Windows.Controls.Button btnAction1;
        internal System.Windows.Controls.Button btnAction2;

        /// <summary>
        /// The fields are declared without initializers, so each stays null until a control is
        /// assigned to it. textBlock1 to textBlock6 get no subscription in AttachEventHandlers.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock1;
        internal System.Windows.Controls.TextBlock textBlock2;
        internal System.Windows.Controls.TextBlock textBlock3;
        internal System.Windows.Controls.TextBlock textBlock4;
        internal System.Windows.Controls.TextBlock textBlock5;
        internal System.Windows.Controls.TextBlock textBlock6;

        internal System.Windows.Controls.Label lblStock1;
        internal System.Windows.Controls.Label lblStock2;
        internal System.Windows.Controls.Label lblStock3;
        internal System.Windows.Controls.Label lblStock4;
        internal System.Windows.Controls.Label lblStock5;
        internal System.Windows.Controls.Label lblStock6;

        /// <summary>
        /// All six stock combo boxes share cbStock1_SelectionChanged despite its slot-1 name.
        /// Changing cbStock5, for example, still runs cbStock1_SelectionChanged with sender set to
        /// cbStock5, so that handler has to work out the slot from sender.
        /// </summary>
        internal System.Windows.Controls.ComboBox cbStock1;
        internal System.Windows.Controls.ComboBox cbStock2;
        internal System.Windows.Controls.ComboBox cbStock3;
        internal System.Windows.Controls.ComboBox cbStock4;
        internal System.Windows.Controls.ComboBox cbStock5;
        internal System.Windows.Controls.ComboBox cbStock6;

        /// <summary>
        /// dg1 to dg6 get no handler in AttachEventHandlers; of the data grids, only dgIndiv is
        /// given a LoadingRow subscription.
        /// </summary>
        internal System.Windows.Controls.DataGrid dg1;
        internal System.Windows.Controls.DataGrid dg2;
        internal System.Windows.Controls.DataGrid dg3;
        internal System.Windows.Controls.DataGrid dg4;
        internal System.Windows.Controls.DataGrid dg5;
        internal System.Windows.Controls.DataGrid dg6;

        internal System.Windows.Controls.Label lblGr1;
        internal System.Windows.Controls.Label lblGr2;
        internal System.Windows.Controls.Label lblGr3;
        internal System.Windows.Controls.Label lblGr4;
        internal System.Windows.Controls.Label lblGr5;
        internal System.Windows.Controls.Label lblGr6;

        /// <summary>
        /// Unlike the weight boxes, textBoxGr1 to textBoxGr6 get no TextChanged subscription, so
        /// editing them runs no handler wired by AttachEventHandlers.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxGr1;
        internal System.Windows.Controls.TextBox textBoxGr2;
        internal System.Windows.Controls.TextBox textBoxGr3;
        internal System.Windows.Controls.TextBox textBoxGr4;
        internal System.Windows.Controls.TextBox textBoxGr5;
        internal System.Windows.Controls.TextBox textBoxGr6;

        internal System.Windows.Controls.Label lblWeight1;
        internal System.Windows.Controls.Label lblWeight2;
        internal System.Windows.Controls.Label lblWeight3;
        internal System.Windows.Controls.Label lblWeight4;
        internal System.Windows.Controls.Label lblWeight5;
        internal System.Windows.Controls.Label lblWeight6;

        /// <summary>
        /// All six share textBoxWeight_TextChanged, the one shared text handler whose name carries
        /// no slot number. TextChanged fires on every keystroke and also when code assigns Text.
        /// Filling these boxes from code after AttachEventHandlers has run therefore runs the
        /// handler as well.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxWeight1;
        internal System.Windows.Controls.TextBox textBoxWeight2;
        internal System.Windows.Controls.TextBox textBoxWeight3;
        internal System.Windows.Controls.TextBox textBoxWeight4;
        internal System.Windows.Controls.TextBox textBoxWeight5;
        internal System.Windows.Controls.TextBox textBoxWeight6;

        internal System.Windows.Controls.Label lblg1;
        internal System.Windows.Controls.Label lblg2;
        internal System.Windows.Controls.Label lblg3;
        internal System.Windows.Controls.Label lblg4;
        internal System.Windows.Controls.Label lblg5;
        internal System.Windows.Controls.Label lblg6;

        internal System.Windows.Controls.Label lblProitOnly1;
        internal System.Windows.Controls.Label lblPrintOnly2;
        internal System.Windows.Controls.Label lblPrintOnly3;
        internal System.Windows.Controls.Label lblPrintOnly4;
        internal System.Windows.Controls.Label lblPrintOnly5;
        internal System.Windows.Controls.Label lblPrintOnly6;

        /// <summary>
        /// All six run textBoxPrintOnly1_TextChanged. Typing 1000 one character at a time runs it
        /// four times, with text 1, 10, 100 and 1000, so the handler sees every partial value along
        /// the way.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxPrintOnly1;
        internal System.Windows.Controls.TextBox textBoxPrintOnly2;
        internal System.Windows.Controls.TextBox textBoxPrintOnly3;
        internal System.Windows.Controls.TextBox textBoxPrintOnly4;
        internal System.Windows.Controls.TextBox textBoxPrintOnly5;
        internal System.Windows.Controls.TextBox textBoxPrintOnly6;

        internal System.Windows.Controls.Label lblAddressedMail1;
        internal System.Windows.Controls.Label lblAddressedMail2;
        internal System.Windows.Controls.Label lblAddressedMail3;
        internal System.Windows.Controls.Label lblAddressedMail4;
        internal System.Windows.Controls.Label lblAddressedMail5;
        internal System.Windows.Controls.Label lblAddressedMail6;

        /// <summary>
        /// textBoxAddressedMail1_TextChanged handles all six addressed-mail boxes and must take the
        /// slot from sender, not from its own name.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxAddressedMail1;
        internal System.Windows.Controls.TextBox textBoxAddressedMail2;
        internal System.Windows.Controls.TextBox textBoxAddressedMail3;
        internal System.Windows.Controls.TextBox textBoxAddressedMail4;
        internal System.Windows.Controls.TextBox textBoxAddressedMail5;
        internal System.Windows.Controls.TextBox textBoxAddressedMail6;

        internal System.Windows.Controls.Label lblMediaDistribution1;
        internal System.Windows.Controls.Label lblMediaDistribution2;
        internal System.Windows.Controls.Label lblMediaDistribution3;
        internal System.Windows.Controls.Label lblMediaDistribution4;
        internal System.Windows.Controls.Label lblMediaDistribution5;
        internal System.Windows.Controls.Label lblMediaDistribution6;

        /// <summary>
        /// The six media-distribution boxes share textBoxMediaDistribution1_TextChanged, in the
        /// same way as the print-only and addressed-mail groups.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxMediaDistribution1;
        internal System.Windows.Controls.TextBox textBoxMediaDistribution2;
        internal System.Windows.Controls.TextBox textBoxMediaDistribution3;
        internal System.Windows.Controls.TextBox textBoxMediaDistribution4;
        internal System.Windows.Controls.TextBox textBoxMediaDistribution5;
        internal System.Windows.Controls.TextBox textBoxMediaDistribution6;

        internal System.Windows.Controls.Label lblMOBO1;
        internal System.Windows.Controls.Label lblMOBO2;
        internal System.Windows.Controls.Label lblMOBO3;
        internal System.Windows.Controls.Label lblMOBO4;
        internal System.Windows.Controls.Label lblMOBO5;
        internal System.Windows.Controls.Label lblMOBO6;

        /// <summary>
        /// All six MOBO boxes feed textBoxMOBO1_TextChanged, which also runs when code writes Text,
        /// not only on user input.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxMOBO1;
        internal System.Windows.Controls.TextBox textBoxMOBO2;
        internal System.Windows.Controls.TextBox textBoxMOBO3;
        internal System.Windows.Controls.TextBox textBoxMOBO4;
        internal System.Windows.Controls.TextBox textBoxMOBO5;
        internal System.Windows.Controls.TextBox textBoxMOBO6;

        internal System.Windows.Controls.Label lblFulfillment1;
        internal System.Windows.Controls.Label lblFulfillment2;
        internal System.Windows.Controls.Label lblFulfillment3;
        internal System.Windows.Controls.Label lblFulfillment4;
        internal System.Windows.Controls.Label lblFulfillment5;
        internal System.Windows.Controls.Label lblFulfillment6;

        /// <summary>
        /// The six fulfillment boxes share textBoxFulfillment1_TextChanged, so a change in
        /// textBoxFulfillment6 runs the same code as one in textBoxFulfillment1.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxFulfillment1;
        internal System.Windows.Controls.TextBox textBoxFulfillment2;
        internal System.Windows.Controls.TextBox textBoxFulfillment3;
        internal System.Windows.Controls.TextBox textBoxFulfillment4;
        internal System.Windows.Controls.TextBox textBoxFulfillment5;
        internal System.Windows.Controls.TextBox textBoxFulfillment6;

        internal System.Windows.Controls.Button btnAddAreas1;
        internal System.Windows.Controls.Button btnAddAreas2;
        internal System.Windows.Controls.Button btnAddAreas3;
        internal System.Windows.Controls.Button btnAddAreas4;
        internal System.Windows.Controls.Button btnAddAreas5;
        internal System.Windows.Controls.Button btnAddAreas6;

        internal System.Windows.Controls.Label lblSize1;
        internal System.Windows.Controls.Label lblSize2;
        internal System.Windows.Controls.Label lblSize3;
        internal System.Windows.Controls.Label lblSize4;
        internal System.Windows.Controls.Label lblSize5;
        internal System.Windows.Controls.Label lblSize6;

        /// <summary>
        /// comboBoxSize1_SelectionChanged serves all six size combo boxes. Setting SelectedItem or
        /// SelectedIndex from code also raises SelectionChanged and reaches it.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxSize1;
        internal System.Windows.Controls.ComboBox comboBoxSize2;
        internal System.Windows.Controls.ComboBox comboBoxSize3;
        internal System.Windows.Controls.ComboBox comboBoxSize4;
        internal System.Windows.Controls.ComboBox comboBoxSize5;
        internal System.Windows.Controls.ComboBox comboBoxSize6;

        internal System.Windows.Controls.Button btnRemoveAreas1;
        internal System.Windows.Controls.Button btnRemoveAreas2;
        internal System.Windows.Controls.Button btnRemoveAreas3;
        internal System.Windows.Controls.Button btnRemoveAreas4;
        internal System.Windows.Controls.Button btnRemoveAreas5;
        internal System.Windows.Controls.Button btnRemoveAreas6;

        internal System.Windows.Controls.Button btnRemoveMailing1;
        internal System.Windows.Controls.Button btnRemoveMailing2;
        internal System.Windows.Controls.Button btnRemoveMailing3;
        internal System.Windows.Controls.Button btnRemoveMailing4;
        internal System.Windows.Controls.Button btnRemoveMailing5;
        internal System.Windows.Controls.Button btnRemoveMailing6;

        internal System.Windows.Controls.Label lblsolo1;
        internal System.Windows.Controls.Label lblSolo2;
        internal System.Windows.Controls.Label lblSolo3;
        internal System.Windows.Controls.Label lblSolo4;
        internal System.Windows.Controls.Label lblSolo5;
        internal System.Windows.Controls.Label lblSolo6;

        /// <summary>
        /// textBoxSolo1_TextChanged is shared by all six solo boxes, with the slot known only
        /// through sender.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxSolo1;
        internal System.Windows.Controls.TextBox textBoxSolo2;
        internal System.Windows.Controls.TextBox textBoxSolo3;
        internal System.Windows.Controls.TextBox textBoxSolo4;
        internal System.Windows.Controls.TextBox textBoxSolo5;
        internal System.Windows.Controls.TextBox textBoxSolo6;

        internal System.Windows.Controls.Label lblCustSize1;
        internal System.Windows.Controls.Label lblCustSize2;
        internal System.Windows.Controls.Label lblCustSize3;
        internal System.Windows.Controls.Label lblCustSize4;
        internal System.Windows.Controls.Label lblCustSize5;
        internal System.Windows.Controls.Label lblCustSize6;

        /// <summary>
        /// textBoxCustSize1 to textBoxCustSize6 get no TextChanged subscription in
        /// AttachEventHandlers.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxCustSize1;
        internal System.Windows.Controls.TextBox textBoxCustSize2;
        internal System.Windows.Controls.TextBox textBoxCustSize3;
        internal System.Windows.Controls.TextBox textBoxCustSize4;
        internal System.Windows.Controls.TextBox textBoxCustSize5;
        internal System.Windows.Controls.TextBox textBoxCustSize6;

        /// <summary>
        /// These check boxes are wired through Click, not Checked or Unchecked. Click is raised
        /// when the user toggles the box, not when code sets IsChecked, so checkBoxInv1_Click to
        /// checkBoxInv6_Click do not run after a programmatic change.
        /// </summary>
        internal System.Windows.Controls.CheckBox checkBoxInv1;
        internal System.Windows.Controls.CheckBox checkBoxInv2;
        internal System.Windows.Controls.CheckBox checkBoxInv3;
        internal System.Windows.Controls.CheckBox checkBoxInv4;
        internal System.Windows.Controls.CheckBox checkBoxInv5;
        internal System.Windows.Controls.CheckBox checkBoxInv6;

        /// <summary>
        /// Each Inv text box has its own numbered handler, textBoxInv1_TextChanged to
        /// textBoxInv6_TextChanged, rather than one shared method.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxInv1;
        internal System.Windows.Controls.TextBox textBoxInv2;
        internal System.Windows.Controls.TextBox textBoxInv3;
        internal System.Windows.Controls.TextBox textBoxInv4;
        internal System.Windows.Controls.TextBox textBoxInv5;
        internal System.Windows.Controls.TextBox textBoxInv6;

        internal System.Windows.Controls.Label lblSt1;
        internal System.Windows.Controls.Label lblSt2;
        internal System.Windows.Controls.Label lblSt3;
        internal System.Windows.Controls.Label lblSt4;
        internal System.Windows.Controls.Label lblSt5;
        internal System.Windows.Controls.Label lblSt6;

        /// <summary>
        /// All six banner combo boxes share comBoxBanner1_SelectionChanged, which has to identify
        /// the slot from sender.
        /// </summary>
        internal System.Windows.Controls.ComboBox comBoxBanner1;
        internal System.Windows.Controls.ComboBox comBoxBanner2;
        internal System.Windows.Controls.ComboBox comBoxBanner3;
        internal System.Windows.Controls.ComboBox comBoxBanner4;
        internal System.Windows.Controls.ComboBox comBoxBanner5;
        internal System.Windows.Controls.ComboBox comBoxBanner6;

        internal System.Windows.Controls.Label lblHost1;
        internal System.Windows.Controls.Label lblHost2;
        internal System.Windows.Controls.Label lblHost3;
        internal System.Windows.Controls.Label lblHost4;
        internal System.Windows.Controls.Label lblHost5;
        internal System.Windows.Controls.Label lblHost6;

        /// <summary>
        /// The DPDatePO date pickers, like the cbDesign and cbCampArea combo boxes below, get no
        /// subscription in AttachEventHandlers.
        /// </summary>
        internal System.Windows.Controls.DatePicker DPDatePO1;
        internal System.Windows.Controls.DatePicker DPDatePO2;
        internal System.Windows.Controls.DatePicker DPDatePO3;
        internal System.Windows.Controls.DatePicker DPDatePO4;
        internal System.Windows.Controls.DatePicker DPDatePO5;
        internal System.Windows.Controls.DatePicker DPDatePO6;

        internal System.Windows.Controls.Label lblDesign1;
        internal System.Windows.Controls.Label lblDesign2;
        internal System.Windows.Controls.Label lblDesign3;
        internal System.Windows.Controls.Label lblDesign4;
        internal System.Windows.Controls.Label lblDesign5;
        internal System.Windows.Controls.Label lblDesign6;

        internal System.Windows.Controls.ComboBox cbDesign1;
        internal System.Windows.Controls.ComboBox cbDesign2;
        internal System.Windows.Controls.ComboBox cbDesign3;
        internal System.Windows.Controls.ComboBox cbDesign4;
        internal System.Windows.Controls.ComboBox cbDesign5;
        internal System.Windows.Controls.ComboBox cbDesign6;

        internal System.Windows.Controls.Label lblCampArea1;
        internal System.Windows.Controls.Label lblCampArea2;
        internal System.Windows.Controls.Label lblCampArea3;
        internal System.Windows.Controls.Label lblCampArea4;
        internal System.Windows.Controls.Label lblCampArea5;
        internal System.Windows.Controls.Label lblCampArea6;

        internal System.Windows.Controls.ComboBox cbCampArea1;
        internal System.Windows.Controls.ComboBox cbCampArea2;
        internal System.Windows.Controls.ComboBox cbCampArea3;
        internal System.Windows.Controls.ComboBox cbCampArea4;
        internal System.Windows.Controls.ComboBox cbCampArea5;
        internal System.Windows.Controls.ComboBox cbCampArea6;

        /// <summary>
        /// From here on the controls are single, not one per slot.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxPaymentType;
        internal System.Windows.Controls.ComboBox comboBoxPaymentPromotion;
        internal System.Windows.Controls.TextBox textboxContract;
        internal System.Windows.Controls.TextBlock textBlockQTY;
        internal System.Windows.Controls.ComboBox comboBoxStatus;
        /// <summary>
        /// textBoxRate_TextChanged, wired to this box, is also wired to the six per-category rate
        /// boxes further down, so the handler reacts to seven different boxes.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxRate;
        /// <summary>
        /// textBoxHST, textBoxShipping and textBoxGIS each have their own TextChanged handler.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxHST;
        internal System.Windows.Controls.TextBox textBoxShipping;
        internal System.Windows.Controls.TextBox textBoxGIS;
        internal System.Windows.Controls.TextBlock textBlockSub;
        internal System.Windows.Controls.TextBlock textBlockTotal;
        internal System.Windows.Controls.TextBox textBoxBillAmount;
        internal System.Windows.Controls.DatePicker DatePicBill;
        internal System.Windows.Controls.TextBox textBoxChequeNumber;
        internal System.Windows.Controls.TextBox textBoxTerms;
        /// <summary>
        /// checkBoxRate is wired through Click, so setting its IsChecked from code does not run
        /// checkBoxRate_Click.
        /// </summary>
        internal System.Windows.Controls.CheckBox checkBoxRate;
        internal System.Windows.Controls.TextBlock textBlockZonesQty;
        internal System.Windows.Controls.TextBlock textBlockPOQty;
        internal System.Windows.Controls.TextBlock textBlockSoloQty;
        internal System.Windows.Controls.TextBlock textBlockAddr_MailQty;
        internal System.Windows.Controls.TextBlock textBlockMedia_DistQty;
        internal System.Windows.Controls.TextBlock textBlockMOBOQty;
        internal System.Windows.Controls.TextBlock textBlockFulfillmentQty;
        /// <summary>
        /// These six rate boxes all run textBoxRate_TextChanged, the same handler as textBoxRate,
        /// so sender is the only way to tell which rate changed.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxSoloRate;
        internal System.Windows.Controls.TextBox textBoxPORate;
        internal System.Windows.Controls.TextBox textBoxAddressedMailRate;
        internal System.Windows.Controls.TextBox textBoxMediaDistributionRate;
        internal System.Windows.Controls.TextBox textBoxMOBORate;
        internal System.Windows.Controls.TextBox textBoxFulfillmentRate;
        internal System.Windows.Controls.Button btnCalc;
        internal System.Windows.Controls.ComboBox comboBoxModReasons;
        internal System.Windows.Controls.ComboBox cbBookingType;
        /// <summary>
        /// dgIndiv runs dgIndiv_LoadingRow as each row is prepared. With row virtualization on,
        /// which is the DataGrid default, row containers are reused while scrolling, so the handler
        /// runs again whenever a reused row is loaded with other data.
        /// </summary>
        internal System.Windows.Controls.DataGrid dgIndiv;
        /// <summary>
        /// The four menu items each run their own Click handler, named after the item.
        /// </summary>
        internal System.Windows.Controls.MenuItem RateItem;
        internal System.Windows.Controls.MenuItem SubTotalItem;
        internal System.Windows.Controls.MenuItem StatusItem;
        internal System.Windows.Controls.MenuItem PPropItem;
        internal System.Windows.Controls.TextBox textBoxTracking;
        internal System.Windows.Controls.TextBox textBoxCommission;
        internal System.Windows.Controls.TextBox textBoxNotes;
        internal System.Windows.Controls.TextBox textBoxChangeOrder;
        internal System.Windows.Controls.ComboBox comboBoxPaymentMethod;
        internal System.Windows.Controls.DatePicker DatePicContract;
        /// <summary>
        /// btnOk, btnCancel and btnChange each run a separate Click handler.
        /// </summary>
        internal System.Windows.Controls.Button btnOk;
        internal System.Windows.Controls.Button btnCancel;
        internal System.Windows.Controls.Button btnChange;
        internal System.Windows.Controls.Label lblOrderType;
        /// <summary>
        /// Picking an order type runs cbOrderType_SelectionChanged, which also fires when code
        /// changes the selection.
        /// </summary>
        internal System.Windows.Controls.ComboBox cbOrderType;
        /// <summary>
        /// btnAddMailing and btnReplMailing each have their own Click handler.
        /// </summary>
        internal System.Windows.Controls.Button btnAddMailing;
        internal System.Windows.Controls.TextBlock textBlockQty0;
        internal System.Windows.Controls.TextBox textBoxRunSize;
        internal System.Windows.Controls.Button btnReplMailing;
        /// <summary>
        /// lblWarning and the other labels take no events in AttachEventHandlers.
        /// </summary>
        internal System.Windows.Controls.Label lblWarning;

        /// <summary>
        /// Connects the dialog's controls to their event handlers
        /// </summary>
        private void AttachEventHandlers()
        {
            // Every field used below must already hold a control. If one is still null, its +=
            // throws NullReferenceException: the subscriptions before it stay in place and all
            // those after it are never made.
            tabControlMailings.SelectionChanged += TabControl_SelectionChanged_1;

            // Each += adds one more subscription. Calling this method a second time would make
            // every handler here run twice per event.
            cbStock1.SelectionChanged += cbStock1_SelectionChanged;
            cbStock2.SelectionChanged += cbStock1_SelectionChanged;
            cbStock3.SelectionChanged += cbStock1_SelectionChanged;
            cbStock4.SelectionChanged += cbStock1_SelectionChanged;
            cbStock5.SelectionChanged += cbStock1_SelectionChanged;
            cbStock6.SelectionChanged += cbStock1_SelectionChanged;

            // Here and in the next five groups, all six boxes of a group go to one handler, so a
            // seventh slot would need only another += line.
            textBoxWeight1.TextChanged += textBoxWeight_TextChanged;
            textBoxWeight2.TextChanged += textBoxWeight_TextChanged;
            textBoxWeight3.TextChanged += textBoxWeight_TextChanged;
            textBoxWeight4.TextChanged += textBoxWeight_TextChanged;
            textBoxWeight5.TextChanged += textBoxWeight_TextChanged;
            textBoxWeight6.TextChanged += textBoxWeight_TextChanged;

            textBoxPrintOnly1.TextChanged += textBoxPrintOnly1_TextChanged;
            textBoxPrintOnly2.TextChanged += textBoxPrintOnly1_TextChanged;
            textBoxPrintOnly3.TextChanged += textBoxPrintOnly1_TextChanged;
            textBoxPrintOnly4.TextChanged += textBoxPrintOnly1_TextChanged;
            textBoxPrintOnly5.TextChanged += textBoxPrintOnly1_TextChanged;
            textBoxPrintOnly6.TextChanged += textBoxPrintOnly1_TextChanged;

            textBoxAddressedMail1.TextChanged += textBoxAddressedMail1_TextChanged;
            textBoxAddressedMail2.TextChanged += textBoxAddressedMail1_TextChanged;
            textBoxAddressedMail3.TextChanged += textBoxAddressedMail1_TextChanged;
            textBoxAddressedMail4.TextChanged += textBoxAddressedMail1_TextChanged;
            textBoxAddressedMail5.TextChanged += textBoxAddressedMail1_TextChanged;
            textBoxAddressedMail6.TextChanged += textBoxAddressedMail1_TextChanged;

            textBoxMediaDistribution1.TextChanged += textBoxMediaDistribution1_TextChanged;
            textBoxMediaDistribution2.TextChanged += textBoxMediaDistribution1_TextChanged;
            textBoxMediaDistribution3.TextChanged += textBoxMediaDistribution1_TextChanged;
            textBoxMediaDistribution4.TextChanged += textBoxMediaDistribution1_TextChanged;
            textBoxMediaDistribution5.TextChanged += textBoxMediaDistribution1_TextChanged;
            textBoxMediaDistribution6.TextChanged += textBoxMediaDistribution1_TextChanged;

            textBoxMOBO1.TextChanged += textBoxMOBO1_TextChanged;
            textBoxMOBO2.TextChanged += textBoxMOBO1_TextChanged;
            textBoxMOBO3.TextChanged += textBoxMOBO1_TextChanged;
            textBoxMOBO4.TextChanged += textBoxMOBO1_TextChanged;
            textBoxMOBO5.TextChanged += textBoxMOBO1_TextChanged;
            textBoxMOBO6.TextChanged += textBoxMOBO1_TextChanged;

            textBoxFulfillment1.TextChanged += textBoxFulfillment1_TextChanged;
            textBoxFulfillment2.TextChanged += textBoxFulfillment1_TextChanged;
            textBoxFulfillment3.TextChanged += textBoxFulfillment1_TextChanged;
            textBoxFulfillment4.TextChanged += textBoxFulfillment1_TextChanged;
            textBoxFulfillment5.TextChanged += textBoxFulfillment1_TextChanged;
            textBoxFulfillment6.TextChanged += textBoxFulfillment1_TextChanged;

            // For Add Areas, Remove Areas and Remove Mailing the wiring switches to one handler
            // per button. The handler that runs fixes the slot, and a seventh slot would need a
            // new method, not just a new line.
            btnAddAreas1.Click += btnAddAreas1_Click;
            btnAddAreas2.Click += btnAddAreas2_Click;
            btnAddAreas3.Click += btnAddAreas3_Click;
            btnAddAreas4.Click += btnAddAreas4_Click;
            btnAddAreas5.Click += btnAddAreas5_Click;
            btnAddAreas6.Click += btnAddAreas6_Click;

            // The size combo boxes go back to the shared pattern, all six pointing at
            // comboBoxSize1_SelectionChanged.
            comboBoxSize1.SelectionChanged += comboBoxSize1_SelectionChanged;
            comboBoxSize2.SelectionChanged += comboBoxSize1_SelectionChanged;
            comboBoxSize3.SelectionChanged += comboBoxSize1_SelectionChanged;
            comboBoxSize4.SelectionChanged += comboBoxSize1_SelectionChanged;
            comboBoxSize5.SelectionChanged += comboBoxSize1_SelectionChanged;
            comboBoxSize6.SelectionChanged += comboBoxSize1_SelectionChanged;

            btnRemoveAreas1.Click += btnRemoveAreas1_Click;
            btnRemoveAreas2.Click += btnRemoveAreas2_Click;
            btnRemoveAreas3.Click += btnRemoveAreas3_Click;
            btnRemoveAreas4.Click += btnRemoveAreas4_Click;
            btnRemoveAreas5.Click += btnRemoveAreas5_Click;
            btnRemoveAreas6.Click += btnRemoveAreas6_Click;

            btnRemoveMailing1.Click += btnRemoveMailing1_Click;
            btnRemoveMailing2.Click += btnRemoveMailing2_Click;
            btnRemoveMailing3.Click += btnRemoveMailing3_Click;
            btnRemoveMailing4.Click += btnRemoveMailing4_Click;
            btnRemoveMailing5.Click += btnRemoveMailing5_Click;
            btnRemoveMailing6.Click += btnRemoveMailing6_Click;

            textBoxSolo1.TextChanged += textBoxSolo1_TextChanged;
            textBoxSolo2.TextChanged += textBoxSolo1_TextChanged;
            textBoxSolo3.TextChanged += textBoxSolo1_TextChanged;
            textBoxSolo4.TextChanged += textBoxSolo1_TextChanged;
            textBoxSolo5.TextChanged += textBoxSolo1_TextChanged;
            textBoxSolo6.TextChanged += textBoxSolo1_TextChanged;

            // Inv controls are wired in pairs per slot, check box then text box. The interleaved
            // order does not matter, because each event here gets only the one subscriber this
            // method adds.
            checkBoxInv1.Click += checkBoxInv1_Click;
            textBoxInv1.TextChanged += textBoxInv1_TextChanged;
            checkBoxInv2.Click += checkBoxInv2_Click;
            textBoxInv2.TextChanged += textBoxInv2_TextChanged;
            checkBoxInv3.Click += checkBoxInv3_Click;
            textBoxInv3.TextChanged += textBoxInv3_TextChanged;
            checkBoxInv4.Click += checkBoxInv4_Click;
            textBoxInv4.TextChanged += textBoxInv4_TextChanged;
            checkBoxInv5.Click += checkBoxInv5_Click;
            textBoxInv5.TextChanged += textBoxInv5_TextChanged;
            checkBoxInv6.Click += checkBoxInv6_Click;
            textBoxInv6.TextChanged += textBoxInv6_TextChanged;

            comBoxBanner1.SelectionChanged += comBoxBanner1_SelectionChanged;
            comBoxBanner2.SelectionChanged += comBoxBanner1_SelectionChanged;
            comBoxBanner3.SelectionChanged += comBoxBanner1_SelectionChanged;
            comBoxBanner4.SelectionChanged += comBoxBanner1_SelectionChanged;
            comBoxBanner5.SelectionChanged += comBoxBanner1_SelectionChanged;
            comBoxBanner6.SelectionChanged += comBoxBanner1_SelectionChanged;

            // The main rate and the HST, shipping and GIS boxes are wired first. The per-category
            // rates then reuse textBoxRate_TextChanged.
            textBoxRate.TextChanged += textBoxRate_TextChanged;
            textBoxHST.TextChanged += textBoxHST_TextChanged;
            textBoxShipping.TextChanged += textBoxShipping_TextChanged;
            textBoxGIS.TextChanged += textBoxGIS_TextChanged;
            checkBoxRate.Click += checkBoxRate_Click;

            // Reusing textBoxRate_TextChanged means a change in, for example, textBoxMOBORate runs
            // the same code as a change in textBoxRate.
            textBoxSoloRate.TextChanged += textBoxRate_TextChanged;
            textBoxPORate.TextChanged += textBoxRate_TextChanged;
            textBoxAddressedMailRate.TextChanged += textBoxRate_TextChanged;
            textBoxMediaDistributionRate.TextChanged += textBoxRate_TextChanged;
            textBoxMOBORate.TextChanged += textBoxRate_TextChanged;
            textBoxFulfillmentRate.TextChanged += textBoxRate_TextChanged;

            // btnCalc_Click runs only when the button is pressed. None of the TextChanged handlers
            // above is wired to it.
            btnCalc.Click += btnCalc_Click;
            dgIndiv.LoadingRow += dgIndiv_LoadingRow;

            // Menu items raise Click when chosen, whether by mouse, keyboard or access key.
            RateItem.Click += RateItem_Click;
            SubTotalItem.Click += SubTotalItem_Click;
            StatusItem.Click += StatusItem_Click;
            PPropItem.Click += PPropItem_Click;

            // The dialog's OK, Cancel and Change buttons are wired here, alongside the order-type
            // selector and the mailing buttons.
            btnOk.Click += btnOk_Click;
            btnCancel.Click += btnCancel_Click;
            btnChange.Click += btnChange_Click;
            cbOrderType.SelectionChanged += cbOrderType_SelectionChanged;
            btnAddMailing.Click += btnAddMailing_Click;
            // btnAction1 and btnAction2 are wired at the end, with btnReplMailing between them.
            // Their order has no effect, since each control gets only one subscription from this
            // method.
            btnAction1.Click += Button_Click_1;
            btnReplMailing.Click += btnReplMailing_Click;
            btnAction2.Click += Button_Click_2;
        }
    }
}
