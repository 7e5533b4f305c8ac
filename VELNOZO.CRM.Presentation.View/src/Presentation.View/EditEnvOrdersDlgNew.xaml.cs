/*
 * Sets up and recalculates a dialog that lays out the same group of controls six times, once per
 * slot numbered 1 to 6. InitControls must run before the other code: it gives many of these
 * controls the Tag string "-1" in all six slots, hides most controls of slots 2 to 6, and hides
 * all six data grids. The data helpers each open a new SQLUtils on the m_con_str connection string
 * and return area rows, a docket number or a docket for an order and a mailing. RefreshCirc
 * rewrites the quantity fields of a grid's rows from their two circulation flags and then rebinds
 * the grid. The checkbox click handlers do nothing while their slot's grid is hidden; otherwise
 * they refresh that grid and then call CalculateMailingQTY once for each of the six slots, passing
 * that slot's controls.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using VELNOZO.CRM.Service.Contracts.DTO;

using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Common;
using Telerik.Windows.Controls;


namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Логика взаимодействия для EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        #region Methods

        /// <summary>
        /// Инициализация свойств отображения контроллов.
        /// </summary>
        private void InitControls()
        {

            #region Доп свойства элемента управления.
            
            // Пообластное кол-во.
            textBlock1.Tag = "-1";
            // Every group below is handled the same way across its six numbered copies, so the Tag
            // string "-1" starts out identical in each slot; code elsewhere that reads a Tag sees
            // this marker until it is replaced.
            textBlock2.Tag = "-1";
            textBlock3.Tag = "-1";
            textBlock4.Tag = "-1";
            textBlock5.Tag = "-1";
            textBlock6.Tag = "-1";

            // The grids get the same "-1" Tag even though all six, dg1 included, are hidden
            // further down.
            dg1.Tag = "-1";
            dg2.Tag = "-1";
            dg3.Tag = "-1";
            dg4.Tag = "-1";
            dg5.Tag = "-1";
            dg6.Tag = "-1";

            // The quantity text boxes of each channel get the marker in all six slots, including
            // slot 1, which stays visible.
            textBoxPrintOnly1.Tag = "-1";
            textBoxPrintOnly2.Tag = "-1";
            textBoxPrintOnly3.Tag = "-1";
            textBoxPrintOnly4.Tag = "-1";
            textBoxPrintOnly5.Tag = "-1";
            textBoxPrintOnly6.Tag = "-1";

            textBoxSolo1.Tag = "-1";
            textBoxSolo2.Tag = "-1";
            textBoxSolo3.Tag = "-1";
            textBoxSolo4.Tag = "-1";
            textBoxSolo5.Tag = "-1";
            textBoxSolo6.Tag = "-1";

            textBoxAddressedMail1.Tag = "-1";
            textBoxAddressedMail2.Tag = "-1";
            textBoxAddressedMail3.Tag = "-1";
            textBoxAddressedMail4.Tag = "-1";
            textBoxAddressedMail5.Tag = "-1";
            textBoxAddressedMail6.Tag = "-1";

            textBoxMediaDistribution1.Tag = "-1";
            textBoxMediaDistribution2.Tag = "-1";
            textBoxMediaDistribution3.Tag = "-1";
            textBoxMediaDistribution4.Tag = "-1";
            textBoxMediaDistribution5.Tag = "-1";
            textBoxMediaDistribution6.Tag = "-1";

            textBoxMOBO1.Tag = "-1";
            textBoxMOBO2.Tag = "-1";
            textBoxMOBO3.Tag = "-1";
            textBoxMOBO4.Tag = "-1";
            textBoxMOBO5.Tag = "-1";
            textBoxMOBO6.Tag = "-1";

            textBoxFulfillment1.Tag = "-1";
            textBoxFulfillment2.Tag = "-1";
            textBoxFulfillment3.Tag = "-1";
            textBoxFulfillment4.Tag = "-1";
            textBoxFulfillment5.Tag = "-1";
            textBoxFulfillment6.Tag = "-1";

            // The Inv text boxes are tagged here; the checkBoxInv and cbStock groups that follow
            // get the same marker.
            textBoxInv1.Tag = "-1";
            textBoxInv2.Tag = "-1";
            textBoxInv3.Tag = "-1";
            textBoxInv4.Tag = "-1";
            textBoxInv5.Tag = "-1";
            textBoxInv6.Tag = "-1";

            // CheckBoxInv.
            checkBoxInv1.Tag = "-1";
            checkBoxInv2.Tag = "-1";
            checkBoxInv3.Tag = "-1";
            checkBoxInv4.Tag = "-1";
            checkBoxInv5.Tag = "-1";
            checkBoxInv6.Tag = "-1";

            // Комбо Кол-во на складе инв.
            cbStock1.Tag = "-1";
            cbStock2.Tag = "-1";
            cbStock3.Tag = "-1";
            cbStock4.Tag = "-1";
            cbStock5.Tag = "-1";
            cbStock6.Tag = "-1";

            // Only lblHost2 to lblHost6 are hidden; lblHost1 keeps whatever visibility the XAML
            // gives it.
            lblHost2.Visibility = Visibility.Hidden;
            lblHost3.Visibility = Visibility.Hidden;
            lblHost4.Visibility = Visibility.Hidden;
            lblHost5.Visibility = Visibility.Hidden;
            lblHost6.Visibility = Visibility.Hidden;

            #region Оставляем в памяти.
            // Hidden, unlike Collapsed, keeps each control in the visual tree and still reserves
            // its layout space, so the slot 2 to 6 controls keep their values and positions while
            // unseen.
            textBlock2.Visibility = Visibility.Hidden;
            textBlock3.Visibility = Visibility.Hidden;
            textBlock4.Visibility = Visibility.Hidden;
            textBlock5.Visibility = Visibility.Hidden;
            textBlock6.Visibility = Visibility.Hidden;

            textBoxPrintOnly2.Visibility = Visibility.Hidden;
            textBoxPrintOnly3.Visibility = Visibility.Hidden;
            textBoxPrintOnly4.Visibility = Visibility.Hidden;
            textBoxPrintOnly5.Visibility = Visibility.Hidden;
            textBoxPrintOnly6.Visibility = Visibility.Hidden;

            textBoxSolo2.Visibility = Visibility.Hidden;
            textBoxSolo3.Visibility = Visibility.Hidden;
            textBoxSolo4.Visibility = Visibility.Hidden;
            textBoxSolo5.Visibility = Visibility.Hidden;
            textBoxSolo6.Visibility = Visibility.Hidden;

            textBoxAddressedMail2.Visibility = Visibility.Hidden;
            textBoxAddressedMail3.Visibility = Visibility.Hidden;
            textBoxAddressedMail4.Visibility = Visibility.Hidden;
            textBoxAddressedMail5.Visibility = Visibility.Hidden;
            textBoxAddressedMail6.Visibility = Visibility.Hidden;

            textBoxMediaDistribution2.Visibility = Visibility.Hidden;
            textBoxMediaDistribution3.Visibility = Visibility.Hidden;
            textBoxMediaDistribution4.Visibility = Visibility.Hidden;
            textBoxMediaDistribution5.Visibility = Visibility.Hidden;
            textBoxMediaDistribution6.Visibility = Visibility.Hidden;

            textBoxMOBO2.Visibility = Visibility.Hidden;
            textBoxMOBO3.Visibility = Visibility.Hidden;
            textBoxMOBO4.Visibility = Visibility.Hidden;
            textBoxMOBO5.Visibility = Visibility.Hidden;
            textBoxMOBO6.Visibility = Visibility.Hidden;

            textBoxFulfillment2.Visibility = Visibility.Hidden;
            textBoxFulfillment3.Visibility = Visibility.Hidden;
            textBoxFulfillment4.Visibility = Visibility.Hidden;
            textBoxFulfillment5.Visibility = Visibility.Hidden;
            textBoxFulfillment6.Visibility = Visibility.Hidden;

            // The Gr text boxes of slots 2 to 6 are hidden here, but unlike most groups they never
            // receive a "-1" Tag; they are cleared and disabled later.
            textBoxGr2.Visibility = Visibility.Hidden;
            textBoxGr3.Visibility = Visibility.Hidden;
            textBoxGr4.Visibility = Visibility.Hidden;
            textBoxGr5.Visibility = Visibility.Hidden;
            textBoxGr6.Visibility = Visibility.Hidden;

            textBoxInv2.Visibility = Visibility.Hidden;
            textBoxInv3.Visibility = Visibility.Hidden;
            textBoxInv4.Visibility = Visibility.Hidden;
            textBoxInv5.Visibility = Visibility.Hidden;
            textBoxInv6.Visibility = Visibility.Hidden;

            // Галка в невидимого состояния.
            checkBoxInv2.Visibility = Visibility.Hidden;
            // Only the Inv checkboxes of slots 2 to 6 are hidden; checkBoxInv1 stays visible, like
            // the other slot 1 inputs.
            checkBoxInv3.Visibility = Visibility.Hidden;
            checkBoxInv4.Visibility = Visibility.Hidden;
            checkBoxInv5.Visibility = Visibility.Hidden;
            checkBoxInv6.Visibility = Visibility.Hidden;

            // DataGrid
            dg1.Visibility = Visibility.Hidden;
            // All six grids are hidden, dg1 included. The checkbox click handlers return at once
            // while their grid is not Visible, so before other code shows a grid, clicking them
            // neither refreshes rows nor recalculates.
            dg2.Visibility = Visibility.Hidden;
            dg3.Visibility = Visibility.Hidden;
            dg4.Visibility = Visibility.Hidden;
            dg5.Visibility = Visibility.Hidden;
            dg6.Visibility = Visibility.Hidden;
            #endregion

            // Таги.
            btnAddAreas1.Tag = "-1";
            // The add-area buttons of all six slots carry the marker; the remove-area and
            // remove-mailing buttons are tagged the same way below.
            btnAddAreas2.Tag = "-1";
            btnAddAreas3.Tag = "-1";
            btnAddAreas4.Tag = "-1";
            btnAddAreas5.Tag = "-1";
            btnAddAreas6.Tag = "-1";

            // Видимость кнопок добавления областей.
            btnAddAreas2.Visibility = Visibility.Hidden;
            // Only the add button of slot 1 stays visible at start; the same applies to the
            // remove-area and remove-mailing buttons that follow.
            btnAddAreas3.Visibility = Visibility.Hidden;
            btnAddAreas4.Visibility = Visibility.Hidden;
            btnAddAreas5.Visibility = Visibility.Hidden;
            btnAddAreas6.Visibility = Visibility.Hidden;

            // Видимость кнопок удаления областей.
            btnRemoveAreas2.Visibility = Visibility.Hidden;
            btnRemoveAreas3.Visibility = Visibility.Hidden;
            btnRemoveAreas4.Visibility = Visibility.Hidden;
            btnRemoveAreas5.Visibility = Visibility.Hidden;
            btnRemoveAreas6.Visibility = Visibility.Hidden;

            // Таги.
            btnRemoveAreas1.Tag = "-1";
            btnRemoveAreas2.Tag = "-1";
            btnRemoveAreas3.Tag = "-1";
            btnRemoveAreas4.Tag = "-1";
            btnRemoveAreas5.Tag = "-1";
            btnRemoveAreas6.Tag = "-1";

            // The remove-mailing buttons of slots 2 to 6 are hidden; their Tag is set just after,
            // so the hide and tag steps for a group do not depend on each other's order.
            btnRemoveMailing2.Visibility = Visibility.Hidden;
            btnRemoveMailing3.Visibility = Visibility.Hidden;
            btnRemoveMailing4.Visibility = Visibility.Hidden;
            btnRemoveMailing5.Visibility = Visibility.Hidden;
            btnRemoveMailing6.Visibility = Visibility.Hidden;

            btnRemoveMailing1.Tag = "-1";
            btnRemoveMailing2.Tag = "-1";
            btnRemoveMailing3.Tag = "-1";
            btnRemoveMailing4.Tag = "-1";
            btnRemoveMailing5.Tag = "-1";
            btnRemoveMailing6.Tag = "-1";


            // Видимость ComboBox
            cbStock2.Visibility = Visibility.Hidden;
            // The stock combos of slots 2 to 6 are hidden, leaving only cbStock1 visible alongside
            // its Tag set earlier.
            cbStock3.Visibility = Visibility.Hidden;
            cbStock4.Visibility = Visibility.Hidden;
            cbStock5.Visibility = Visibility.Hidden;
            cbStock6.Visibility = Visibility.Hidden;


            // Видимость лейблы.
            lblGr2.Visibility = Visibility.Hidden;
            // The Gr, weight and g labels and the weight boxes of slots 2 to 6 are hidden together
            // so that a hidden slot shows none of its weight line.
            lblGr3.Visibility = Visibility.Hidden;
            lblGr4.Visibility = Visibility.Hidden;
            lblGr5.Visibility = Visibility.Hidden;
            lblGr6.Visibility = Visibility.Hidden;

            lblWeight2.Visibility = Visibility.Hidden;
            lblWeight3.Visibility = Visibility.Hidden;
            lblWeight4.Visibility = Visibility.Hidden;
            lblWeight5.Visibility = Visibility.Hidden;
            lblWeight6.Visibility = Visibility.Hidden;

            // The weight text boxes are hidden in slots 2 to 6 but, like the Gr boxes, receive no
            // "-1" Tag.
            textBoxWeight2.Visibility = Visibility.Hidden;
            textBoxWeight3.Visibility = Visibility.Hidden;
            textBoxWeight4.Visibility = Visibility.Hidden;
            textBoxWeight5.Visibility = Visibility.Hidden;
            textBoxWeight6.Visibility = Visibility.Hidden;

            lblg2.Visibility = Visibility.Hidden;
            lblg3.Visibility = Visibility.Hidden;
            lblg4.Visibility = Visibility.Hidden;
            lblg5.Visibility = Visibility.Hidden;
            lblg6.Visibility = Visibility.Hidden;

            // Поля видимости полей
            lblPrintOnly2.Visibility = Visibility.Hidden;
            // The labels of each channel quantity box are hidden in slots 2 to 6, matching the
            // boxes hidden in the region above.
            lblPrintOnly3.Visibility = Visibility.Hidden;
            lblPrintOnly4.Visibility = Visibility.Hidden;
            lblPrintOnly5.Visibility = Visibility.Hidden;
            lblPrintOnly6.Visibility = Visibility.Hidden;

            lblSolo2.Visibility = Visibility.Hidden;
            lblSolo3.Visibility = Visibility.Hidden;
            lblSolo4.Visibility = Visibility.Hidden;
            lblSolo5.Visibility = Visibility.Hidden;
            lblSolo6.Visibility = Visibility.Hidden;

            lblAddressedMail2.Visibility = Visibility.Hidden;
            lblAddressedMail3.Visibility = Visibility.Hidden;
            lblAddressedMail4.Visibility = Visibility.Hidden;
            lblAddressedMail5.Visibility = Visibility.Hidden;
            lblAddressedMail6.Visibility = Visibility.Hidden;

            lblMediaDistribution2.Visibility = Visibility.Hidden;
            lblMediaDistribution3.Visibility = Visibility.Hidden;
            lblMediaDistribution4.Visibility = Visibility.Hidden;
            lblMediaDistribution5.Visibility = Visibility.Hidden;
            lblMediaDistribution6.Visibility = Visibility.Hidden;

            lblMOBO2.Visibility = Visibility.Hidden;
            lblMOBO3.Visibility = Visibility.Hidden;
            lblMOBO4.Visibility = Visibility.Hidden;
            lblMOBO5.Visibility = Visibility.Hidden;
            lblMOBO6.Visibility = Visibility.Hidden;

            lblFulfillment2.Visibility = Visibility.Hidden;
            lblFulfillment3.Visibility = Visibility.Hidden;
            lblFulfillment4.Visibility = Visibility.Hidden;
            lblFulfillment5.Visibility = Visibility.Hidden;
            lblFulfillment6.Visibility = Visibility.Hidden;

            lblStock2.Visibility = Visibility.Hidden;
            lblStock3.Visibility = Visibility.Hidden;
            lblStock4.Visibility = Visibility.Hidden;
            lblStock5.Visibility = Visibility.Hidden;
            lblStock6.Visibility = Visibility.Hidden;

            lblDesign2.Visibility = Visibility.Hidden;
            lblDesign3.Visibility = Visibility.Hidden;
            lblDesign4.Visibility = Visibility.Hidden;
            lblDesign5.Visibility = Visibility.Hidden;
            lblDesign6.Visibility = Visibility.Hidden;

            // Видимость комбо в дизнге.
            cbDesign2.Visibility = Visibility.Hidden;
            cbDesign3.Visibility = Visibility.Hidden;
            cbDesign4.Visibility = Visibility.Hidden;
            cbDesign5.Visibility = Visibility.Hidden;
            cbDesign6.Visibility = Visibility.Hidden;

            // Таги комбо в дизнге.
            cbDesign1.Tag = "-1";
            // The design combos and design labels of all six slots carry the marker, including
            // slot 1.
            cbDesign2.Tag = "-1";
            cbDesign3.Tag = "-1";
            cbDesign4.Tag = "-1";
            cbDesign5.Tag = "-1";
            cbDesign6.Tag = "-1";

            //Таги лаблы в дизнге                
            lblDesign1.Tag = "-1";
            lblDesign2.Tag = "-1";
            lblDesign3.Tag = "-1";
            lblDesign4.Tag = "-1";
            lblDesign5.Tag = "-1";
            lblDesign6.Tag = "-1";

            // Видимость название списка рассылок.
            lblCampArea2.Visibility = Visibility.Hidden;
            lblCampArea3.Visibility = Visibility.Hidden;
            lblCampArea4.Visibility = Visibility.Hidden;
            lblCampArea5.Visibility = Visibility.Hidden;
            lblCampArea6.Visibility = Visibility.Hidden;

            // The campaign area combos of slots 2 to 6 are hidden; combos and labels in all six
            // slots get the marker below.
            cbCampArea2.Visibility = Visibility.Hidden;
            cbCampArea3.Visibility = Visibility.Hidden;
            cbCampArea4.Visibility = Visibility.Hidden;
            cbCampArea5.Visibility = Visibility.Hidden;
            cbCampArea6.Visibility = Visibility.Hidden;

            // Таги комбо списка.
            cbCampArea1.Tag = "-1";
            cbCampArea2.Tag = "-1";
            cbCampArea3.Tag = "-1";
            cbCampArea4.Tag = "-1";
            cbCampArea5.Tag = "-1";
            cbCampArea6.Tag = "-1";

            lblCampArea1.Tag = "-1";
            lblCampArea2.Tag = "-1";
            lblCampArea3.Tag = "-1";
            lblCampArea4.Tag = "-1";
            lblCampArea5.Tag = "-1";
            lblCampArea6.Tag = "-1";

            // The Gr boxes are emptied and disabled in every slot, slot 1 included, so the user
            // cannot type into them at start.
            textBoxGr1.Text = "";
            textBoxGr2.Text = "";
            textBoxGr3.Text = "";
            textBoxGr4.Text = "";
            textBoxGr5.Text = "";
            textBoxGr6.Text = "";
            textBoxGr1.IsEnabled = false;
            textBoxGr2.IsEnabled = false;
            textBoxGr3.IsEnabled = false;
            textBoxGr4.IsEnabled = false;
            textBoxGr5.IsEnabled = false;
            textBoxGr6.IsEnabled = false;

            // Видимость лейбла размера
            lblSize2.Visibility = Visibility.Hidden;
            lblSize3.Visibility = Visibility.Hidden;
            lblSize4.Visibility = Visibility.Hidden;
            lblSize5.Visibility = Visibility.Hidden;
            lblSize6.Visibility = Visibility.Hidden;

            comboBoxSize1.Tag = "-1";
            comboBoxSize2.Tag = "-1";
            comboBoxSize3.Tag = "-1";
            comboBoxSize4.Tag = "-1";
            comboBoxSize5.Tag = "-1";
            comboBoxSize6.Tag = "-1";

            comboBoxSize2.Visibility = Visibility.Hidden;
            comboBoxSize3.Visibility = Visibility.Hidden;
            comboBoxSize4.Visibility = Visibility.Hidden;
            comboBoxSize5.Visibility = Visibility.Hidden;
            comboBoxSize6.Visibility = Visibility.Hidden;

            // The custom size label and box are hidden in all six slots, slot 1 included, unlike
            // most groups where slot 1 stays visible.
            lblCustSize1.Visibility = Visibility.Hidden;
            lblCustSize2.Visibility = Visibility.Hidden;
            lblCustSize3.Visibility = Visibility.Hidden;
            lblCustSize4.Visibility = Visibility.Hidden;
            lblCustSize5.Visibility = Visibility.Hidden;
            lblCustSize6.Visibility = Visibility.Hidden;

            textBoxCustSize1.Visibility = Visibility.Hidden;
            textBoxCustSize2.Visibility = Visibility.Hidden;
            textBoxCustSize3.Visibility = Visibility.Hidden;
            textBoxCustSize4.Visibility = Visibility.Hidden;
            textBoxCustSize5.Visibility = Visibility.Hidden;
            textBoxCustSize6.Visibility = Visibility.Hidden;


            // The St labels are likewise hidden in every slot, slot 1 included.
            lblSt1.Visibility = Visibility.Hidden;
            lblSt2.Visibility = Visibility.Hidden;
            lblSt3.Visibility = Visibility.Hidden;
            lblSt4.Visibility = Visibility.Hidden;
            lblSt5.Visibility = Visibility.Hidden;
            lblSt6.Visibility = Visibility.Hidden;

            // The banner combos of slots 2 to 6 are hidden and all six carry the marker.
            comBoxBanner2.Visibility = Visibility.Hidden;
            comBoxBanner3.Visibility = Visibility.Hidden;
            comBoxBanner4.Visibility = Visibility.Hidden;
            comBoxBanner5.Visibility = Visibility.Hidden;
            comBoxBanner6.Visibility = Visibility.Hidden;

            comBoxBanner1.Tag = "-1";
            comBoxBanner2.Tag = "-1";
            comBoxBanner3.Tag = "-1";
            comBoxBanner4.Tag = "-1";
            comBoxBanner5.Tag = "-1";
            comBoxBanner6.Tag = "-1";

            // Видимость дат ПО
            DPDatePO2.Visibility = Visibility.Hidden;
            // The date pickers of slots 2 to 6 are hidden; all six get the marker after, closing
            // the set of tagged groups.
            DPDatePO3.Visibility = Visibility.Hidden;
            DPDatePO4.Visibility = Visibility.Hidden;
            DPDatePO5.Visibility = Visibility.Hidden;
            DPDatePO6.Visibility = Visibility.Hidden;
            // Таги. 
            DPDatePO1.Tag = "-1";
            DPDatePO2.Tag = "-1";
            DPDatePO3.Tag = "-1";
            DPDatePO4.Tag = "-1";
            DPDatePO5.Tag = "-1";
            DPDatePO6.Tag = "-1";

            #endregion
        }

        /// <summary>
        /// Returns the area rows for one order and one mailing, passing the ids to the helper in
        /// the order order_id, mailing_id.
        /// </summary>
        private List<EnvelopsOrderArea> GetOrderAreas(int order_id, int mailing_id)
        {
            // Each call builds a fresh SQLUtils from the dialog's connection string; no helper
            // instance is kept between calls.
            SQLUtils m_sqlUtils = new SQLUtils(m_con_str);
            return m_sqlUtils.GetAreasByOrderAndMailing(order_id, mailing_id);
        }

        /// <summary>
        /// Returns the docket number for the order and mailing, passing order_id first and
        /// mailing_id second, exactly as received.
        /// </summary>
        private int GetDockNum(int order_id, int mailing_id)
        {
            SQLUtils m_sqlUtils = new SQLUtils(m_con_str);
            return m_sqlUtils.GetDocketNumBymailingAndOrder(order_id, mailing_id);
        }

        /// <summary>
        /// Same pattern as the two helpers above, written in one expression: a new SQLUtils is
        /// created, asked for the docket and then dropped.
        /// </summary>
        private DocksDTO GetDock(int order_id, int mailing_id)
        {
            return new SQLUtils(m_con_str).GetDocksByMailingandOrder(order_id, mailing_id);
        }

        /// <summary>
        /// Recomputes the quantities of each area row in a grid from its IsCirculation and
        /// IsCirculationAPT flags, then rebinds the grid. Each row is changed in place, so later
        /// reads of the same list see the new values.
        /// </summary>
        private void RefreshCirc(DataGrid grid)
        {
            // The grid's ItemsSource must be a List of EnvelopsOrderArea; the cast and the loop
            // rely on that.
            List<EnvelopsOrderArea> list = (List<EnvelopsOrderArea>)grid.ItemsSource;

            for (int i = 0; i < list.Count; i++)
            {
                // Only the first flag set: the whole quantity comes from Circulation. For example,
                // with Circulation 500, Quantity and ReassignQuantity become 500,
                // ReassignQuantityA becomes 0 and IsRunOutA is cleared.
                if (list[i].IsCirculation == true && list[i].IsCirculationAPT == false)
                {
                    list[i].Quantity = list[i].Circulation;
                    list[i].ReassignQuantity = list[i].Circulation;
                    list[i].ReassignQuantityA = 0;
                    list[i].IsRunOutA = false;
                }
                else if (list[i].IsCirculation == false && list[i].IsCirculationAPT == true)
                {
                    // Only the APT flag set: the mirror of the branch above. With CirculationApt
                    // 200, Quantity and ReassignQuantityA become 200, ReassignQuantity becomes 0
                    // and IsRunOut is cleared.
                    list[i].Quantity = list[i].CirculationApt;
                    list[i].ReassignQuantity = 0;
                    list[i].ReassignQuantityA = list[i].CirculationApt;
                    list[i].IsRunOut = false;
                }
                else if (list[i].IsCirculation == true && list[i].IsCirculationAPT == true)
                {
                    // Both flags set: the two circulations add up. With Circulation 500 and
                    // CirculationApt 200, Quantity is 700, ReassignQuantity 500 and
                    // ReassignQuantityA 200. Neither run-out flag is changed in this branch.
                    list[i].Quantity = list[i].Circulation + list[i].CirculationApt;
                    list[i].ReassignQuantityA = list[i].CirculationApt;
                    list[i].ReassignQuantity = list[i].Circulation;
                }
                else
                {
                    // Neither flag set: every quantity becomes 0 and both run-out flags are
                    // cleared.
                    list[i].Quantity = 0;
                    list[i].ReassignQuantity = 0;
                    list[i].ReassignQuantityA = 0;
                    list[i].IsRunOutA = false;
                    list[i].IsRunOut = false;
                }
            }
            // Assigning the same list instance again would not count as a property change, so the
            // grid would not re-read its rows. Setting null first forces the grid to rebuild from
            // the updated list.
            grid.ItemsSource = null;
            grid.ItemsSource = list;
        }

        #endregion

        /// <summary>
        /// Click handler for the H checkbox of slot 1: recomputes dg1's rows and then the mailing
        /// quantities of all six slots.
        /// </summary>
        private void checkBoxH1_Click(object sender, RoutedEventArgs e)
        {
            // dg1 starts hidden after InitControls, so this guard makes the click do nothing until
            // dg1 is shown.
            if (dg1.Visibility != Visibility.Visible)
                return;
            // The rows are refreshed before any CalculateMailingQTY call, so each calculation sees
            // the updated Quantity values of dg1.
            RefreshCirc(dg1);
            // Each call gets one slot's custom size, channel quantity and Inv boxes plus that
            // slot's grid; all six slots are recalculated, not just slot 1.
            CalculateMailingQTY(textBoxCustSize1,textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                               textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                               textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                               textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                               textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                               textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                               textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Click handler for the APT checkbox of slot 1; its body is the same as checkBoxH1_Click:
        /// guard on dg1, refresh dg1, then recalculate slots 1 to 6.
        /// </summary>
        private void checkBoxAPT1_Click(object sender, RoutedEventArgs e)
        {
            // Returns without changes while dg1 is hidden, as in the H handler.
            if (dg1.Visibility != Visibility.Visible)
                return;
            RefreshCirc(dg1);
            // The recalculation runs in slot order, 1 to 6, after dg1 has been refreshed.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                               textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                               textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                               textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                               textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                               textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                               textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Click handler for the H checkbox of slot 2: the same steps as the slot 1 handlers, but
        /// it checks and refreshes dg2 instead of dg1.
        /// </summary>
        private void checkBoxH2_Click(object sender, RoutedEventArgs e)
        {
            // dg2 is hidden by InitControls like the other grids, so the handler has no effect
            // until other code makes dg2 Visible.
            if (dg2.Visibility != Visibility.Visible)
                return;
            // Only dg2's rows are refreshed; the rows of the other grids keep their current
            // quantities.
            RefreshCirc(dg2);
            // All six slots are still recalculated, beginning with slot 1, even though only dg2
            // changed.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1,
                               textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2,
                               textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3,
                               textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4,
                               textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5,
                               textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6,
                               textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
    }
}
