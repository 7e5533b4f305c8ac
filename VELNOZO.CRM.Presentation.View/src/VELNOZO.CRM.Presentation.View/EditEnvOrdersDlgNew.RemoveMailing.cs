/*
 * Removes one of six fixed mailing slots from the order-editing window, and looks up the envelope
 * size chosen for a docket. Each slot is a numbered set of controls (textBlockN, textBoxGrN,
 * comboBoxSizeN, dgN and others), and their Tag values link the slot to a mailing or docket. All
 * six click handlers run the same sequence. A handler first asks IsCanRemoveMailing whether at
 * least two mailings remain. It then records the mailing id and docket number in the removed
 * lists, drops the id from m_mailings_list, passes the matching visible grids to CleanRumOut, and
 * hides and resets the slot through UnVisibleControls. Finally it deletes the mailing's row from
 * the dgIndiv financial grid, calls RecalculateFinancial, and reruns CalculateInv for each tag
 * from GetListTagsForInv if the slot's inventory box was checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VELNOZO.CRM.Presentation.View {
    
    
    /// <summary>
    /// EditEnvOrdersDlgNew
    /// </summary>
    public partial class EditEnvOrdersDlgNew : System.Windows.Window {
        /// <summary>
        /// Returns the EnvSizes item selected in the first of the six size combo boxes whose Tag
        /// text equals docket_num. Slots are checked in order 1 to 6, so if two combos carry the
        /// same tag the lower-numbered one wins. The result is null when no tag matches. It is also
        /// null when the matching combo has no selection, because SelectedItem is then null and the
        /// cast passes it through. Every Tag from comboBoxSize1 up to the matching one must be
        /// non-null, since ToString is called on each.
        /// </summary>
        private VELNOZO.CRM.Service.Contracts.DTO.EnvSizes GetSize(string docket_num) 
        {
            // Stays null unless one of the branches below finds a match; this is the value
            // returned at the end.
            VELNOZO.CRM.Service.Contracts.DTO.EnvSizes current_size = null;
            
            // The comparison uses the string form of the Tag, so a Tag holding the integer 42
            // matches docket_num "42". docket_num is already a string, so its ToString returns the
            // same text.
            if (comboBoxSize1.Tag.ToString() == docket_num.ToString())
            {
                current_size = (VELNOZO.CRM.Service.Contracts.DTO.EnvSizes)comboBoxSize1.SelectedItem;
                return current_size;
            }
            else if (comboBoxSize2.Tag.ToString() == docket_num.ToString())
            {
                current_size = (VELNOZO.CRM.Service.Contracts.DTO.EnvSizes)comboBoxSize2.SelectedItem;
                return current_size;
            }
            else if(comboBoxSize3.Tag.ToString() == docket_num.ToString())
            {
                current_size = (VELNOZO.CRM.Service.Contracts.DTO.EnvSizes)comboBoxSize3.SelectedItem;
                return current_size;
            }
            else if (comboBoxSize4.Tag.ToString() == docket_num.ToString())
            {
                current_size = (VELNOZO.CRM.Service.Contracts.DTO.EnvSizes)comboBoxSize4.SelectedItem;
                return current_size;
            }
            else if (comboBoxSize5.Tag.ToString() == docket_num.ToString())
            {
                current_size = (VELNOZO.CRM.Service.Contracts.DTO.EnvSizes)comboBoxSize5.SelectedItem;
                return current_size;
            }
            else if(comboBoxSize6.Tag.ToString() == docket_num.ToString())
            {
                current_size = (VELNOZO.CRM.Service.Contracts.DTO.EnvSizes)comboBoxSize6.SelectedItem;
                return current_size;
            }
            // Reached only when none of the six tags matched, so current_size is still null here.
            return current_size;
        }

        /// <summary>
        /// Removes the mailing shown in slot 1; the other five handlers repeat these steps with
        /// their own control suffix. The bookkeeping lists are updated before any control is reset.
        /// UnVisibleControls later overwrites textBlock1.Tag and btnRemoveMailing1.Tag with "-1",
        /// so the id and the grid-matching tag can only be read before that call.
        /// </summary>
        private void btnRemoveMailing1_Click(object sender, System.Windows.RoutedEventArgs e) 
        {
            // Stops with a message when fewer than two mailings remain, so nothing is recorded or
            // hidden for the last mailing of an order.
            if (!IsCanRemoveMailing())
            {
                return;
            }
            // textBlock1.Tag holds the slot's mailing id as text, and Convert.ToInt32 throws if it
            // is not a whole number. For example, a Tag of "101" gives 101, which is then added to
            // m_mailing_list_removed.
            int removed_mailing = Convert.ToInt32(textBlock1.Tag.ToString());
            m_mailing_list_removed.Add(removed_mailing);
            // The docket number comes from the trimmed text of textBoxGr1. Empty or non-numeric
            // text makes Convert.ToInt32 throw here, after the mailing id has already been added
            // to m_mailing_list_removed.
            m_docket_list_removed.Add(Convert.ToInt32(textBoxGr1.Text.Trim()));
            // Only the first occurrence of the id is removed; if the id is absent, IndexOf gives
            // -1 and the list is left as is. Example: with m_mailings_list [101, 205] and id 101,
            // index is 0 and the list becomes [205]; IsCanRemoveMailing then blocks any further
            // removal.
            int index = m_mailings_list.IndexOf(removed_mailing);
            if (index != -1)
            {
                m_mailings_list.RemoveAt(index);
            }

            // Collects the area grids that belong to this slot; the list can end up empty.
            List<System.Windows.Controls.DataGrid> result_grid = new List<System.Windows.Controls.DataGrid>();

            // A grid qualifies only when it is visible and its Tag text equals the Tag text of
            // this slot's remove button. Grids hidden by earlier removals are therefore skipped
            // even if their tags match. Each of the six grids is tested, so more than one can be
            // added.
            if (dg1.Visibility == System.Windows.Visibility.Visible && dg1.Tag.ToString() == btnRemoveMailing1.Tag.ToString())
            {
                result_grid.Add(dg1);
            }
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg2.Tag.ToString() == btnRemoveMailing1.Tag.ToString())
            {
                result_grid.Add(dg2);
            }
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString() == btnRemoveMailing1.Tag.ToString())
            {
                result_grid.Add(dg3);
            }
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString() == btnRemoveMailing1.Tag.ToString())
            {
                result_grid.Add(dg4);
            }
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString() == btnRemoveMailing1.Tag.ToString())
            {
                result_grid.Add(dg5);
            }
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString() == btnRemoveMailing1.Tag.ToString())
            {
                result_grid.Add(dg6);
            }
            // Called while the grids still hold their items and tags, because UnVisibleControls
            // below sets dg1.ItemsSource to null and its Tag to "-1".
            CleanRumOut(result_grid);

            // Captures the inventory check box state before the slot is reset. The explicit cast
            // needs IsChecked to be true or false; a null (indeterminate) value throws here.
            bool is_checked = (bool)checkBoxInv1.IsChecked;

            // Hides the whole slot 1 group and resets its tags to "-1". The arguments must follow
            // the parameter order of UnVisibleControls exactly: many parameters share a type, so a
            // swapped control would compile but be hidden or retagged in the wrong role.
            UnVisibleControls(textBlock1, textBoxGr1, textBoxPrintOnly1, btnAddAreas1, cbStock1, lblGr1, lblProitOnly1, lblStock1, lblSize1, comboBoxSize1, btnRemoveAreas1, btnRemoveMailing1, dg1, lblsolo1, textBoxSolo1, lblAddressedMail1, textBoxAddressedMail1, lblMediaDistribution1, textBoxMediaDistribution1, lblMOBO1, textBoxMOBO1, lblFulfillment1, textBoxFulfillment1, checkBoxInv1, textBoxInv1, lblSt1, comBoxBanner1, lblHost1, DPDatePO1, lblDesign1, cbDesign1, lblCampArea1, cbCampArea1);
            // Drops the slot's entry from m_start_mailing_values, which is keyed by the text
            // block's control name ("textBlock1" here). Once empty, the slot carries no start
            // value.
            if (m_start_mailing_values.ContainsKey(textBlock1.Name))
            {
                m_start_mailing_values.Remove(textBlock1.Name);
            }
            // The custom-size label and text box are not parameters of UnVisibleControls, so they
            // are hidden here separately.
            lblCustSize1.Visibility = Visibility.Hidden;
            textBoxCustSize1.Visibility = Visibility.Hidden;
            
            // Finds the first financial row for the removed mailing in the list behind dgIndiv;
            // ItemsSource must be a List of IndividualMailingFinDTO or the cast throws. If no row
            // has that mailing_id, basic is null and no row for the mailing is removed.
            VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO basic = ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_id == removed_mailing).FirstOrDefault();
            ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Remove(basic);
            // A plain List raises no collection change notifications, so the grid must be told to
            // re-read its items after the removal.
            dgIndiv.Items.Refresh();
            
            // Recomputes the order's financial figures now that both the row and the mailing id
            // are gone.
            RecalculateFinancial();

            // Uses the state captured before the reset. When the removed slot's box was checked,
            // CalculateInv runs once for each tag returned by GetListTagsForInv, in list order; an
            // empty list means no call.
            if (is_checked)
            {
                List<string> checkBoxInvTag = GetListTagsForInv();
                for (int i = 0; i < checkBoxInvTag.Count; i++)
                {
                    CalculateInv(checkBoxInvTag[i]);
                }
            }
        }

        /// <summary>
        /// Same sequence as the slot 1 handler, applied to the slot 2 controls and the mailing id
        /// in textBlock2.Tag.
        /// </summary>
        private void btnRemoveMailing2_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (!IsCanRemoveMailing())
            {
                return;
            }
            int removed_mailing = Convert.ToInt32(textBlock2.Tag.ToString());
            m_mailing_list_removed.Add(removed_mailing);
            m_docket_list_removed.Add(Convert.ToInt32(textBoxGr2.Text.Trim()));
            int index = m_mailings_list.IndexOf(removed_mailing);
            if (index != -1)
            {
                m_mailings_list.RemoveAt(index);
            }

            List<System.Windows.Controls.DataGrid> result_grid = new List<System.Windows.Controls.DataGrid>();


            if (dg1.Visibility == System.Windows.Visibility.Visible && dg1.Tag.ToString() == btnRemoveMailing2.Tag.ToString())
            {
                result_grid.Add(dg1);
            }
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg2.Tag.ToString() == btnRemoveMailing2.Tag.ToString())
            {
                result_grid.Add(dg2);
            }
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString() == btnRemoveMailing2.Tag.ToString())
            {
                result_grid.Add(dg3);
            }
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString() == btnRemoveMailing2.Tag.ToString())
            {
                result_grid.Add(dg4);
            }
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString() == btnRemoveMailing2.Tag.ToString())
            {
                result_grid.Add(dg5);
            }
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString() == btnRemoveMailing2.Tag.ToString())
            {
                result_grid.Add(dg6);
            }

            // In this handler the check box state is read before CleanRumOut rather than after it.
            // Both steps still come before UnVisibleControls resets the slot, so the result is the
            // same.
            bool is_checked = (bool)checkBoxInv2.IsChecked;

            CleanRumOut(result_grid);
            UnVisibleControls(textBlock2, textBoxGr2, textBoxPrintOnly2, btnAddAreas2, cbStock2, lblGr2, lblPrintOnly2, lblStock2, lblSize2, comboBoxSize2, btnRemoveAreas2, btnRemoveMailing2, dg2, lblSolo2, textBoxSolo2, lblAddressedMail2, textBoxAddressedMail2, lblMediaDistribution2, textBoxMediaDistribution2, lblMOBO2, textBoxMOBO2, lblFulfillment2, textBoxFulfillment2, checkBoxInv2, textBoxInv2, lblSt2, comBoxBanner2, lblHost2, DPDatePO2, lblDesign2, cbDesign2, lblCampArea2, cbCampArea2);
            if (m_start_mailing_values.ContainsKey(textBlock2.Name))
            {
                m_start_mailing_values.Remove(textBlock2.Name);
            }
            lblCustSize2.Visibility = Visibility.Hidden;
            textBoxCustSize2.Visibility = Visibility.Hidden;

            VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO basic = ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_id == removed_mailing).FirstOrDefault();
            ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Remove(basic);
            dgIndiv.Items.Refresh();

            RecalculateFinancial();

            if (is_checked)
            {
                List<string> checkBoxInvTag = GetListTagsForInv();
                for (int i = 0; i < checkBoxInvTag.Count; i++)
                {
                    CalculateInv(checkBoxInvTag[i]);
                }
            }
        }

        /// <summary>
        /// Same sequence as the slot 1 handler, applied to the slot 3 controls and the mailing id
        /// in textBlock3.Tag.
        /// </summary>
        private void btnRemoveMailing3_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (!IsCanRemoveMailing())
            {
                return;
            }
            int removed_mailing = Convert.ToInt32(textBlock3.Tag.ToString());
            m_mailing_list_removed.Add(removed_mailing);
            m_docket_list_removed.Add(Convert.ToInt32(textBoxGr3.Text.Trim()));
            int index = m_mailings_list.IndexOf(removed_mailing);
            if (index != -1)
            {
                m_mailings_list.RemoveAt(index);
            }
            
            List<System.Windows.Controls.DataGrid> result_grid = new List<System.Windows.Controls.DataGrid>();


            if (dg1.Visibility == System.Windows.Visibility.Visible && dg1.Tag.ToString() == btnRemoveMailing3.Tag.ToString())
            {
                result_grid.Add(dg1);
            }
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg2.Tag.ToString() == btnRemoveMailing3.Tag.ToString())
            {
                result_grid.Add(dg2);
            }
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString() == btnRemoveMailing3.Tag.ToString())
            {
                result_grid.Add(dg3);
            }
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString() == btnRemoveMailing3.Tag.ToString())
            {
                result_grid.Add(dg4);
            }
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString() == btnRemoveMailing3.Tag.ToString())
            {
                result_grid.Add(dg5);
            }
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString() == btnRemoveMailing3.Tag.ToString())
            {
                result_grid.Add(dg6);
            }

            CleanRumOut(result_grid);


            bool is_checked = (bool)checkBoxInv3.IsChecked;

            UnVisibleControls(textBlock3, textBoxGr3, textBoxPrintOnly3, btnAddAreas3, cbStock3, lblGr3, lblPrintOnly3, lblStock3, lblSize3, comboBoxSize3, btnRemoveAreas3, btnRemoveMailing3, dg3, lblSolo3, textBoxSolo3, lblAddressedMail3, textBoxAddressedMail3, lblMediaDistribution3, textBoxMediaDistribution3, lblMOBO3, textBoxMOBO3, lblFulfillment3, textBoxFulfillment3, checkBoxInv3, textBoxInv3, lblSt3, comBoxBanner3, lblHost3, DPDatePO3, lblDesign3, cbDesign3, lblCampArea3, cbCampArea3);
            if (m_start_mailing_values.ContainsKey(textBlock3.Name))
            {
                m_start_mailing_values.Remove(textBlock3.Name);
            }
            lblCustSize3.Visibility = Visibility.Hidden;
            textBoxCustSize3.Visibility = Visibility.Hidden;

            VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO basic = ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_id == removed_mailing).FirstOrDefault();
            ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Remove(basic);
            dgIndiv.Items.Refresh();

            RecalculateFinancial();

            if (is_checked)
            {
                List<string> checkBoxInvTag = GetListTagsForInv();
                for (int i = 0; i < checkBoxInvTag.Count; i++)
                {
                    CalculateInv(checkBoxInvTag[i]);
                }
            }
        }

        /// <summary>
        /// Same sequence as the slot 1 handler, applied to the slot 4 controls and the mailing id
        /// in textBlock4.Tag.
        /// </summary>
        private void btnRemoveMailing4_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (!IsCanRemoveMailing())
            {
                return;
            }
            int removed_mailing = Convert.ToInt32(textBlock4.Tag.ToString());
            m_mailing_list_removed.Add(removed_mailing);
            m_docket_list_removed.Add(Convert.ToInt32(textBoxGr4.Text.Trim()));
            int index = m_mailings_list.IndexOf(removed_mailing);
            if (index != -1)
            {
                m_mailings_list.RemoveAt(index);
            }

            List<System.Windows.Controls.DataGrid> result_grid = new List<System.Windows.Controls.DataGrid>();


            if (dg1.Visibility == System.Windows.Visibility.Visible && dg1.Tag.ToString() == btnRemoveMailing4.Tag.ToString())
            {
                result_grid.Add(dg1);
            }
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg2.Tag.ToString() == btnRemoveMailing4.Tag.ToString())
            {
                result_grid.Add(dg2);
            }
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString() == btnRemoveMailing4.Tag.ToString())
            {
                result_grid.Add(dg3);
            }
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString() == btnRemoveMailing4.Tag.ToString())
            {
                result_grid.Add(dg4);
            }
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString() == btnRemoveMailing4.Tag.ToString())
            {
                result_grid.Add(dg5);
            }
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString() == btnRemoveMailing4.Tag.ToString())
            {
                result_grid.Add(dg6);
            }

            CleanRumOut(result_grid);

            bool is_checked = (bool)checkBoxInv4.IsChecked;
            
            UnVisibleControls(textBlock4, textBoxGr4, textBoxPrintOnly4, btnAddAreas4, cbStock4, lblGr4, lblPrintOnly4, lblStock4, lblSize4, comboBoxSize4, btnRemoveAreas4, btnRemoveMailing4, dg4, lblSolo4, textBoxSolo4, lblAddressedMail4, textBoxAddressedMail4, lblMediaDistribution4, textBoxMediaDistribution4, lblMOBO4, textBoxMOBO4, lblFulfillment4, textBoxFulfillment4, checkBoxInv4, textBoxInv4, lblSt4, comBoxBanner4, lblHost4, DPDatePO4, lblDesign4, cbDesign4, lblCampArea4, cbCampArea4);
            if (m_start_mailing_values.ContainsKey(textBlock4.Name))
            {
                m_start_mailing_values.Remove(textBlock4.Name);
            }
            lblCustSize4.Visibility = Visibility.Hidden;
            textBoxCustSize4.Visibility = Visibility.Hidden;

            VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO basic = ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_id == removed_mailing).FirstOrDefault();
            ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Remove(basic);
            dgIndiv.Items.Refresh();


            RecalculateFinancial();

            if (is_checked)
            {
                List<string> checkBoxInvTag = GetListTagsForInv();
                for (int i = 0; i < checkBoxInvTag.Count; i++)
                {
                    CalculateInv(checkBoxInvTag[i]);
                }
            }
        }

        /// <summary>
        /// Same sequence as the slot 1 handler, applied to the slot 5 controls and the mailing id
        /// in textBlock5.Tag.
        /// </summary>
        private void btnRemoveMailing5_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (!IsCanRemoveMailing())
            {
                return;
            }
            int removed_mailing = Convert.ToInt32(textBlock5.Tag.ToString());
            m_mailing_list_removed.Add(removed_mailing);
            m_docket_list_removed.Add(Convert.ToInt32(textBoxGr5.Text.Trim()));
            int index = m_mailings_list.IndexOf(removed_mailing);
            if (index != -1)
            {
                m_mailings_list.RemoveAt(index);
            }
            
            List<System.Windows.Controls.DataGrid> result_grid = new List<System.Windows.Controls.DataGrid>();


            if (dg1.Visibility == System.Windows.Visibility.Visible && dg1.Tag.ToString() == btnRemoveMailing5.Tag.ToString())
            {
                result_grid.Add(dg1);
            }
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg2.Tag.ToString() == btnRemoveMailing5.Tag.ToString())
            {
                result_grid.Add(dg2);
            }
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString() == btnRemoveMailing5.Tag.ToString())
            {
                result_grid.Add(dg3);
            }
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString() == btnRemoveMailing5.Tag.ToString())
            {
                result_grid.Add(dg4);
            }
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString() == btnRemoveMailing5.Tag.ToString())
            {
                result_grid.Add(dg5);
            }
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString() == btnRemoveMailing5.Tag.ToString())
            {
                result_grid.Add(dg6);
            }

            CleanRumOut(result_grid);

            bool is_checked = (bool)checkBoxInv5.IsChecked;
            UnVisibleControls(textBlock5, textBoxGr5, textBoxPrintOnly5, btnAddAreas5, cbStock5, lblGr5, lblPrintOnly5, lblStock5, lblSize5, comboBoxSize5, btnRemoveAreas5, btnRemoveMailing5, dg5, lblSolo5, textBoxSolo5, lblAddressedMail5, textBoxAddressedMail5, lblMediaDistribution5, textBoxMediaDistribution5, lblMOBO5, textBoxMOBO5, lblFulfillment5, textBoxFulfillment5, checkBoxInv5, textBoxInv5, lblSt5, comBoxBanner5, lblHost5, DPDatePO5, lblDesign5, cbDesign5, lblCampArea5, cbCampArea5);
            if (m_start_mailing_values.ContainsKey(textBlock5.Name))
            {
                m_start_mailing_values.Remove(textBlock5.Name);
            }
            lblCustSize5.Visibility = Visibility.Hidden;
            textBoxCustSize5.Visibility = Visibility.Hidden;

            VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO basic = ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_id == removed_mailing).FirstOrDefault();
            ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Remove(basic);
            dgIndiv.Items.Refresh();

            RecalculateFinancial();

            if (is_checked)
            {
                List<string> checkBoxInvTag = GetListTagsForInv();
                for (int i = 0; i < checkBoxInvTag.Count; i++)
                {
                    CalculateInv(checkBoxInvTag[i]);
                }
            }
        }

        /// <summary>
        /// Same sequence as the slot 1 handler, applied to the slot 6 controls and the mailing id
        /// in textBlock6.Tag.
        /// </summary>
        private void btnRemoveMailing6_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (!IsCanRemoveMailing())
            {
                return;
            }
            int removed_mailing = Convert.ToInt32(textBlock6.Tag.ToString());
            m_mailing_list_removed.Add(removed_mailing);
            m_docket_list_removed.Add(Convert.ToInt32(textBoxGr6.Text.Trim()));
            int index = m_mailings_list.IndexOf(removed_mailing);
            if (index != -1)
            {
                m_mailings_list.RemoveAt(index);
            }
            
            List<System.Windows.Controls.DataGrid> result_grid = new List<System.Windows.Controls.DataGrid>();

            if (dg1.Visibility == System.Windows.Visibility.Visible && dg1.Tag.ToString() == btnRemoveMailing6.Tag.ToString())
            {
                result_grid.Add(dg1);
            }
            if (dg2.Visibility == System.Windows.Visibility.Visible && dg2.Tag.ToString() == btnRemoveMailing6.Tag.ToString())
            {
                result_grid.Add(dg2);
            }
            if (dg3.Visibility == System.Windows.Visibility.Visible && dg3.Tag.ToString() == btnRemoveMailing6.Tag.ToString())
            {
                result_grid.Add(dg3);
            }
            if (dg4.Visibility == System.Windows.Visibility.Visible && dg4.Tag.ToString() == btnRemoveMailing6.Tag.ToString())
            {
                result_grid.Add(dg4);
            }
            if (dg5.Visibility == System.Windows.Visibility.Visible && dg5.Tag.ToString() == btnRemoveMailing6.Tag.ToString())
            {
                result_grid.Add(dg5);
            }
            if (dg6.Visibility == System.Windows.Visibility.Visible && dg6.Tag.ToString() == btnRemoveMailing6.Tag.ToString())
            {
                result_grid.Add(dg6);
            }
            CleanRumOut(result_grid);

            bool is_checked = (bool)checkBoxInv6.IsChecked;

            UnVisibleControls(textBlock6, textBoxGr6, textBoxPrintOnly6, btnAddAreas6, cbStock6, lblGr6, lblPrintOnly6, lblStock6, lblSize6, comboBoxSize6, btnRemoveAreas6, btnRemoveMailing6, dg6, lblSolo6, textBoxSolo6, lblAddressedMail6, textBoxAddressedMail6, lblMediaDistribution6, textBoxMediaDistribution6, lblMOBO6, textBoxMOBO6, lblFulfillment6, textBoxFulfillment6, checkBoxInv6, textBoxInv6, lblSt6, comBoxBanner6, lblHost6, DPDatePO6, lblDesign6, cbDesign6, lblCampArea6, cbCampArea6);
            if (m_start_mailing_values.ContainsKey(textBlock6.Name))
            {
                m_start_mailing_values.Remove(textBlock6.Name);
            }
            lblCustSize6.Visibility = Visibility.Hidden;
            textBoxCustSize6.Visibility = Visibility.Hidden;

            VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO basic = ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Where(p => p.mailing_id == removed_mailing).FirstOrDefault();
            ((List<VELNOZO.CRM.Service.Contracts.DTO.IndividualMailingFinDTO>)dgIndiv.ItemsSource).Remove(basic);
            dgIndiv.Items.Refresh();

            RecalculateFinancial();

            if (is_checked)
            {
                List<string> checkBoxInvTag = GetListTagsForInv();
                for (int i = 0; i < checkBoxInvTag.Count; i++)
                {
                    CalculateInv(checkBoxInvTag[i]);
                }
            }
        }
        /// <summary>
        /// Hides every control of one mailing slot and sets the slot's link tags back to "-1", so
        /// the slot no longer refers to a mailing. Only Visibility, Tag and ItemsSource are
        /// changed. Text box contents, the banner, design and campaign-area selections, the date
        /// picker value and the check box state are left as they were. Hidden, unlike Collapsed,
        /// keeps each control's layout space.
        /// </summary>
        private void UnVisibleControls(System.Windows.Controls.TextBlock textBlock,
            System.Windows.Controls.TextBox textBox1,
            System.Windows.Controls.TextBox textBox2,
            System.Windows.Controls.Button bt,
            System.Windows.Controls.ComboBox comboBox,
            System.Windows.Controls.Label labelgr,
            System.Windows.Controls.Label label_print_only,
            System.Windows.Controls.Label labelStock,
            System.Windows.Controls.Label lblSize,
            System.Windows.Controls.ComboBox comboBoxSize,
            System.Windows.Controls.Button btra,
            System.Windows.Controls.Button remmailings,
            System.Windows.Controls.DataGrid dgr,
            System.Windows.Controls.Label solo,
            System.Windows.Controls.TextBox textboxsolo,
            System.Windows.Controls.Label addr_mail,
            System.Windows.Controls.TextBox textboxaddr_mail,
            System.Windows.Controls.Label media_dist,
            System.Windows.Controls.TextBox textboxmedia_dist,
            System.Windows.Controls.Label mobo,
            System.Windows.Controls.TextBox textboxmobo,
            System.Windows.Controls.Label fulfillment,
            System.Windows.Controls.TextBox textboxfulfillment,
            System.Windows.Controls.CheckBox checkboxinv,
            System.Windows.Controls.TextBox textboxinv,
            System.Windows.Controls.Label lblSt,
            System.Windows.Controls.ComboBox comboBanner,
            System.Windows.Controls.Label host,
            System.Windows.Controls.DatePicker PODate,
            System.Windows.Controls.Label lblDesign,
            System.Windows.Controls.ComboBox DesignOpt,
            System.Windows.Controls.Label lblSoloCampArea,
            System.Windows.Controls.ComboBox SoloCampArea)
        {
            // All 33 parameters are hidden below, and none is checked for null, so every control
            // passed in must exist.
            textBlock.Visibility = System.Windows.Visibility.Hidden;
            textBox1.Visibility = System.Windows.Visibility.Hidden;
            textBox2.Visibility = System.Windows.Visibility.Hidden;
            solo.Visibility = System.Windows.Visibility.Hidden;
            addr_mail.Visibility = System.Windows.Visibility.Hidden;
            media_dist.Visibility = System.Windows.Visibility.Hidden;
            mobo.Visibility = System.Windows.Visibility.Hidden;
            fulfillment.Visibility = System.Windows.Visibility.Hidden;

            textboxsolo.Visibility = System.Windows.Visibility.Hidden;
            textboxaddr_mail.Visibility = System.Windows.Visibility.Hidden;
            textboxmedia_dist.Visibility = System.Windows.Visibility.Hidden;
            textboxmobo.Visibility = System.Windows.Visibility.Hidden;
            textboxfulfillment.Visibility = System.Windows.Visibility.Hidden;

            // The add-areas button, the stock combo and the slot's remove button are hidden too,
            // so the emptied slot offers no actions.
            bt.Visibility = System.Windows.Visibility.Hidden;
            comboBox.Visibility = System.Windows.Visibility.Hidden;
            labelgr.Visibility = System.Windows.Visibility.Hidden;
            label_print_only.Visibility = System.Windows.Visibility.Hidden;
            labelStock.Visibility = System.Windows.Visibility.Hidden;
            lblSize.Visibility = System.Windows.Visibility.Hidden;
            comboBoxSize.Visibility = System.Windows.Visibility.Hidden;
            btra.Visibility = System.Windows.Visibility.Hidden;
            remmailings.Visibility = System.Windows.Visibility.Hidden;
            dgr.Visibility = System.Windows.Visibility.Hidden;
            checkboxinv.Visibility = System.Windows.Visibility.Hidden;
            textboxinv.Visibility = System.Windows.Visibility.Hidden;
            lblSt.Visibility = System.Windows.Visibility.Hidden;
            comboBanner.Visibility = System.Windows.Visibility.Hidden;
            host.Visibility = System.Windows.Visibility.Hidden;
            PODate.Visibility = System.Windows.Visibility.Hidden;
            lblDesign.Visibility = System.Windows.Visibility.Hidden;
            DesignOpt.Visibility = System.Windows.Visibility.Hidden;
            lblSoloCampArea.Visibility = System.Windows.Visibility.Hidden;
            SoloCampArea.Visibility = System.Windows.Visibility.Hidden;

            // "-1" marks an empty slot. Later ToString comparisons against these tags see "-1",
            // and Convert.ToInt32 on textBlock.Tag would give -1.
            textBlock.Tag = "-1";
            dgr.Tag = "-1";
            // Clearing the area grid's ItemsSource empties it, so no rows from the removed mailing
            // stay bound to the hidden grid.
            dgr.ItemsSource = null;
            textBox2.Tag = "-1";
            // Unlike the other tags, this one is a boxed integer. Its ToString still gives "-1",
            // but an object equality check against the string "-1" does not match it.
            textboxsolo.Tag = -1;
            bt.Tag = "-1";
            comboBox.Tag = "-1";
            // Clearing ItemsSource on the stock and size combos also drops their items. A later
            // GetSize call that matches this slot's size combo would then read a null selection.
            comboBox.ItemsSource = null;
            comboBoxSize.ItemsSource = null;
            btra.Tag = "-1";
            remmailings.Tag = "-1";
            checkboxinv.Tag = "-1";
            textboxinv.Tag = "-1";
            comboBanner.Tag = "-1";

        }
        /// <summary>
        /// Guards every removal handler: it shows a message box and returns false when
        /// m_mailings_list has fewer than two entries, and returns true otherwise. This keeps at
        /// least one mailing on the order through these handlers.
        /// </summary>
        private bool IsCanRemoveMailing()
        {
            // With one mailing left, Count is 1, so the message appears and the calling handler
            // returns before changing any list or control. With two or more, removal goes ahead.
            if (m_mailings_list.Count < 2)
            {
                System.Windows.MessageBox.Show("The order has to contain at least one mailing");
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
