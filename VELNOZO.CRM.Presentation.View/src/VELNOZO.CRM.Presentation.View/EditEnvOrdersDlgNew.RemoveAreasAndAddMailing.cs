/*
 * Removes selected areas from up to six envelope-area grids, adds a mailing to the order, and
 * looks up per-group banner and inventory settings by tag. Each numbered remove handler strips the
 * selected rows from its own grid through RemoveAreasOperation and records the removed area ids in
 * that slot's list. It then cleans the run-out for every visible grid in the same tag group,
 * optionally recomputes inventory, and recalculates mailing quantities for all six slots.
 * btnAddMailing_Click gathers the distinct docket numbers from the visible group boxes and opens
 * the shared mailing-selection dialog with them. On confirmation it updates the mailing,
 * replacement and removed-item lists together and appends a row to the individual financial grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Service.Contracts.DTO;
using Microsoft.Win32;


namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : Window
    {
        #region " START - ENVELOPES "
        /// <summary>
        /// Remove handler for slot 1; the other five handlers repeat these steps for their own
        /// grid, button, checkbox and removed-id list. The order matters: rows are removed and
        /// financials recalculated first, then the run-out is cleaned and inventory recomputed, and
        /// quantities are refreshed for all slots last.
        /// </summary>
        private void btnRemoveAreas1_Click(object sender, RoutedEventArgs e)
        {
            // A grid emptied by an earlier removal is hidden, so this guard also makes further
            // clicks on an emptied slot do nothing.
            if (dg1.Visibility != Visibility.Visible)
                return;

            // Without a selection there is nothing to remove, and returning here avoids a needless
            // rebind and financial recalculation.
            if (dg1.SelectedItems.Count == 0)
                return;

            // The call mutates dg1's bound list in place and returns the Area_id of every selected
            // row, even if one id appears in several rows.
            List<int> ints = RemoveAreasOperation(dg1);
            for (int i = 0; i < ints.Count; i++)
            {
                // m_remove_areas_l1 grows across clicks; nothing here clears it or removes
                // duplicate ids.
                m_remove_areas_l1.Add(ints[i]);
            }

            #region CLEAN RUNOUT
            // Grids belong to the same group when their Tag text equals the button's Tag. If dg1
            // was just emptied, it is now hidden and is left out of the list passed to
            // CleanRumOut.
            List<DataGrid> list = new List<DataGrid>();
            if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == btnRemoveAreas1.Tag.ToString())
            {
                list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == btnRemoveAreas1.Tag.ToString())
            {
                list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == btnRemoveAreas1.Tag.ToString())
            {
                list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == btnRemoveAreas1.Tag.ToString())
            {
                list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == btnRemoveAreas1.Tag.ToString())
            {
                list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == btnRemoveAreas1.Tag.ToString())
            {
                list.Add(dg6);
            }
            // CleanRumOut receives only visible, same-group grids; the list can be empty when the
            // removal hid the only grid in the group.
            CleanRumOut(list);
            // IsChecked is a nullable bool, and .Value throws if it is null, so this checkbox is
            // expected to hold only true or false.
            if (checkBoxInv1.IsChecked.Value == true)
            {
                // The button's Tag is trimmed before CalculateInv, whereas the grid comparisons
                // above use the untrimmed text.
                CalculateInv(btnRemoveAreas1.Tag.ToString().Trim());
            }
            #endregion

            // All six slots are recalculated, not just slot 1, so totals also refresh for a grid
            // that was just hidden and for other grids in the same group.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
        /// <summary>
        /// Removes every row whose Area_id was selected and returns those ids. For example, with
        /// rows 10, 11 and 12 and row 11 selected, it returns [11] and the grid is rebound to rows
        /// 10 and 12. If no rows remain, the grid is retagged "-1", unbound and hidden.
        /// RecalculateFinancial runs in both cases, before the caller does its own follow-up work.
        /// </summary>
        private List<int> RemoveAreasOperation(DataGrid dg)
        {
            List<int> ints = new List<int>();

            // The ids are collected before anything is removed, because removing items from the
            // source can change SelectedItems while it is being read.
            for (int i = 0; i < dg.SelectedItems.Count; i++)
            {
                EnvelopsOrderArea area = (EnvelopsOrderArea)dg.SelectedItems[i];
                ints.Add(area.Area_id);
            }

            // The cast requires ItemsSource to be a List<EnvelopsOrderArea>. The list is mutated
            // in place, so any other reference to the same list sees the removals.
            List<EnvelopsOrderArea> items = (List<EnvelopsOrderArea>)dg.ItemsSource;
            // Walking backwards keeps the remaining indexes valid after each removal. Every row
            // whose Area_id is in the set is dropped, including unselected rows that share an id
            // with a selected one.
            for (int i = items.Count - 1; i > -1; i--)
            {
                int ID = items[i].Area_id;
                if (ints.Contains(ID))
                {
                    items.Remove(items[i]);
                }
            }

            #region PUT -1
            // An emptied grid gets Tag "-1", so it no longer matches any button tag in the group
            // comparisons made by the handlers.
            if (items.Count == 0)
            {
                dg.Tag = "-1";
                dg.ItemsSource = null;
                dg.Visibility = Visibility.Hidden;
            }
            #endregion
            else
            {
                // A plain List<T> raises no change notifications, so the source is set to null and
                // then assigned again to make the DataGrid rebuild its rows from the mutated list.
                dg.ItemsSource = null;
                dg.ItemsSource = items;
            }
            // Financials are recalculated on both paths, so the totals already reflect the removal
            // when the caller cleans the run-out.
            RecalculateFinancial();
            return ints;
        }


        /// <summary>
        /// Same steps as the slot 1 handler, applied to dg2, btnRemoveAreas2, checkBoxInv2 and
        /// m_remove_areas_l2.
        /// </summary>
        private void btnRemoveAreas2_Click(object sender, RoutedEventArgs e)
        {
            if (dg2.Visibility != Visibility.Visible)
                return;

            if (dg2.SelectedItems.Count == 0)
                return;


            // Removes the selected rows from dg2 and returns their ids for the slot 2 removed-id
            // list.
            List<int> ints = RemoveAreasOperation(dg2);
            for (int i = 0; i < ints.Count; i++)
            {
                m_remove_areas_l2.Add(ints[i]);
            }

            #region CLEAN RUNOUT
            // Collects the visible grids whose Tag equals btnRemoveAreas2's Tag, which may include
            // grids of other slots.
            List<DataGrid> list = new List<DataGrid>();
            if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == btnRemoveAreas2.Tag.ToString())
            {
                list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == btnRemoveAreas2.Tag.ToString())
            {
                list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == btnRemoveAreas2.Tag.ToString())
            {
                list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == btnRemoveAreas2.Tag.ToString())
            {
                list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == btnRemoveAreas2.Tag.ToString())
            {
                list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == btnRemoveAreas2.Tag.ToString())
            {
                list.Add(dg6);
            }
            CleanRumOut(list);
            // Inventory is recomputed for the group only when slot 2's checkbox is ticked; as in
            // slot 1, .Value expects a non-null state.
            if (checkBoxInv2.IsChecked.Value == true)
            {
                CalculateInv(btnRemoveAreas2.Tag.ToString().Trim());
            }
            #endregion

            // Quantities are refreshed for every slot, not just slot 2.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }


        /// <summary>
        /// Same steps as the slot 1 handler, applied to dg3, btnRemoveAreas3, checkBoxInv3 and
        /// m_remove_areas_l3.
        /// </summary>
        private void btnRemoveAreas3_Click(object sender, RoutedEventArgs e)
        {
            if (dg3.Visibility != Visibility.Visible)
                return;

            if (dg3.SelectedItems.Count == 0)
                return;

            List<int> ints = RemoveAreasOperation(dg3);
            for (int i = 0; i < ints.Count; i++)
            {
                m_remove_areas_l3.Add(ints[i]);
            }

            #region CLEAN RUNOUT
            // Grids in the same group as btnRemoveAreas3, matched by Tag text, are passed to
            // CleanRumOut.
            List<DataGrid> list = new List<DataGrid>();
            if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == btnRemoveAreas3.Tag.ToString())
            {
                list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == btnRemoveAreas3.Tag.ToString())
            {
                list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == btnRemoveAreas3.Tag.ToString())
            {
                list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == btnRemoveAreas3.Tag.ToString())
            {
                list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == btnRemoveAreas3.Tag.ToString())
            {
                list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == btnRemoveAreas3.Tag.ToString())
            {
                list.Add(dg6);
            }
            CleanRumOut(list);
            if (checkBoxInv3.IsChecked.Value == true)
            {
                CalculateInv(btnRemoveAreas3.Tag.ToString().Trim());
            }
            #endregion

            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }


        /// <summary>
        /// Same steps as the slot 1 handler, applied to dg4, btnRemoveAreas4, checkBoxInv4 and
        /// m_remove_areas_l4.
        /// </summary>
        private void btnRemoveAreas4_Click(object sender, RoutedEventArgs e)
        {
            if (dg4.Visibility != Visibility.Visible)
                return;

            if (dg4.SelectedItems.Count == 0)
                return;

            List<int> ints = RemoveAreasOperation(dg4);
            for (int i = 0; i < ints.Count; i++)
            {
                m_remove_areas_l4.Add(ints[i]);
            }

            #region CLEAN RUNOUT
            // Grids in the same group as btnRemoveAreas4, matched by Tag text, are passed to
            // CleanRumOut.
            List<DataGrid> list = new List<DataGrid>();
            if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == btnRemoveAreas4.Tag.ToString())
            {
                list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == btnRemoveAreas4.Tag.ToString())
            {
                list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == btnRemoveAreas4.Tag.ToString())
            {
                list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == btnRemoveAreas4.Tag.ToString())
            {
                list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == btnRemoveAreas4.Tag.ToString())
            {
                list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == btnRemoveAreas4.Tag.ToString())
            {
                list.Add(dg6);
            }
            CleanRumOut(list);
            if (checkBoxInv4.IsChecked.Value == true)
            {
                CalculateInv(btnRemoveAreas4.Tag.ToString().Trim());
            }
            #endregion

            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }


        /// <summary>
        /// Same steps as the slot 1 handler, applied to dg5, btnRemoveAreas5, checkBoxInv5 and
        /// m_remove_areas_l5.
        /// </summary>
        private void btnRemoveAreas5_Click(object sender, RoutedEventArgs e)
        {
            if (dg5.Visibility != Visibility.Visible)
                return;

            if (dg5.SelectedItems.Count == 0)
                return;

            List<int> ints = RemoveAreasOperation(dg5);
            for (int i = 0; i < ints.Count; i++)
            {
                m_remove_areas_l5.Add(ints[i]);
            }

            #region CLEAN RUNOUT
            // Grids in the same group as btnRemoveAreas5, matched by Tag text, are passed to
            // CleanRumOut.
            List<DataGrid> list = new List<DataGrid>();
            if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == btnRemoveAreas5.Tag.ToString())
            {
                list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == btnRemoveAreas5.Tag.ToString())
            {
                list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == btnRemoveAreas5.Tag.ToString())
            {
                list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == btnRemoveAreas5.Tag.ToString())
            {
                list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == btnRemoveAreas5.Tag.ToString())
            {
                list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == btnRemoveAreas5.Tag.ToString())
            {
                list.Add(dg6);
            }
            CleanRumOut(list);
            if (checkBoxInv5.IsChecked.Value == true)
            {
                CalculateInv(btnRemoveAreas5.Tag.ToString().Trim());
            }
            #endregion

            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

        }


        /// <summary>
        /// Same steps as the slot 1 handler, applied to dg6, btnRemoveAreas6, checkBoxInv6 and
        /// m_remove_areas_l6.
        /// </summary>
        private void btnRemoveAreas6_Click(object sender, RoutedEventArgs e)
        {
            if (dg6.Visibility != Visibility.Visible)
                return;

            if (dg6.SelectedItems.Count == 0)
                return;

            List<int> ints = RemoveAreasOperation(dg6);
            for (int i = 0; i < ints.Count; i++)
            {
                m_remove_areas_l6.Add(ints[i]);
            }

            #region CLEAN RUNOUT
            // Grids in the same group as btnRemoveAreas6, matched by Tag text, are passed to
            // CleanRumOut.
            List<DataGrid> list = new List<DataGrid>();
            if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == btnRemoveAreas6.Tag.ToString())
            {
                list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == btnRemoveAreas6.Tag.ToString())
            {
                list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == btnRemoveAreas6.Tag.ToString())
            {
                list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == btnRemoveAreas6.Tag.ToString())
            {
                list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == btnRemoveAreas6.Tag.ToString())
            {
                list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == btnRemoveAreas6.Tag.ToString())
            {
                list.Add(dg6);
            }
            CleanRumOut(list);
            if (checkBoxInv6.IsChecked.Value == true)
            {
                CalculateInv(btnRemoveAreas6.Tag.ToString().Trim());
            }
            #endregion

            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Lets the user pick one more mailing from the docket numbers currently shown and adds it
        /// to the order. It keeps m_mailings_list, m_repl_list, the removed-mailing and
        /// removed-docket lists, and the individual financial grid in step with each other.
        /// </summary>
        private void btnAddMailing_Click(object sender, RoutedEventArgs e)
        {
            // The cap of six mailings matches the six slots; the check uses an exact count of 6,
            // so the list is expected never to exceed it.
            if (m_mailings_list.Count == 6)
            {
                MessageBox.Show("This version supports maximum 6 selected mailings.");
                return;
            }

            // Subscribers to OnRunMailings are notified with this window before the selection
            // dialog is prepared.
            if (OnRunMailings != null)
            {
                OnRunMailings(this);
            }

            // The dialog is limited to the distinct docket numbers typed into the visible group
            // boxes.
            List<int> ints = GetDocketsList();

            // The same dialog instance is reused for every add, so LoadDockets must run before
            // each ShowDialog.
            m_selected_mailing_dlg.LoadDockets(ints);
            m_selected_mailing_dlg.ShowDialog();

            // Only ButtonCode 1 adds a mailing; any other code, or a null selection, leaves all
            // lists unchanged.
            if (m_selected_mailing_dlg.ButtonCode == 1)
            {
                EnvelopsMailing mailing = ((EnvelopsMailing)m_selected_mailing_dlg.DataGridEnvMailings.SelectedItem);
                if (mailing != null)
                {
                    // Duplicates are detected by mailing Id alone; a repeat only shows a message
                    // and changes nothing.
                    if (m_mailings_list.Contains(mailing.Id))
                    {
                        MessageBox.Show("The Mailing is already exist");
                    }
                    else
                    {
                        // GetAvailable is called with the docket chosen in the dialog before the
                        // mailing id is recorded in m_mailings_list.
                        GetAvailable(m_selected_mailing_dlg.SelectedDocket, mailing);
                        m_mailings_list.Add(mailing.Id);
                        #region add to repl list
                        // The new mailing is recorded in the replacement list as its own original,
                        // with Newmailing -99, KeyID -1, KeyID2 empty and KeyID3 -1.
                        ReplacedMailings m = new ReplacedMailings();
                        m.Origmailing = mailing.Id;
                        m.Newmailing = -99;
                        m.KeyID = -1;
                        m.KeyID2 = "";
                        m.KeyID3 = -1;
                        m_repl_list.Add(m);

                        // If this mailing was removed earlier, its entry is taken off the removed
                        // list so it is not treated as removed. Only the first occurrence is
                        // dropped.
                        int del_index = m_mailing_list_removed.IndexOf(mailing.Id);
                        if (del_index != -1)
                        {
                            m_mailing_list_removed.RemoveAt(del_index);
                        }

                        // The chosen docket likewise leaves the removed-docket list; again only
                        // its first occurrence is dropped.
                        int del_dockets = m_docket_list_removed.IndexOf(m_selected_mailing_dlg.SelectedDocket);
                        if (del_dockets != -1)
                        {
                            m_docket_list_removed.RemoveAt(del_dockets);
                        }
                        #endregion

                        #region add to indiv
                        // The individual grid's source is a List<IndividualMailingFinDTO>.
                        // grid_data[0] below requires at least one existing row, whose payment
                        // type and method fields the new row copies.
                        List<IndividualMailingFinDTO> grid_data = (List<IndividualMailingFinDTO>)dgIndiv.ItemsSource;
                        IndividualMailingFinDTO temp = new IndividualMailingFinDTO();
                        temp.mailing_id = mailing.Id;
                        temp.mailing_name = mailing.Code;
                        decimal iHST = 0;
                        // Empty or non-numeric HST text, judged by the current culture's number
                        // format, falls back to 0 instead of aborting the add.
                        try { iHST = Convert.ToDecimal(textBoxHST.Text.Trim()); }
                        catch { iHST = 0; }
                        temp.hst = iHST;
                        temp.ptype = grid_data[0].ptype;
                        temp.pptype = grid_data[0].pptype;
                        temp.ptype_str = grid_data[0].ptype_str;
                        temp.pptype_str = grid_data[0].pptype_str;
                        temp.pmethod = grid_data[0].pmethod;
                        temp.pmethod_str = grid_data[0].pmethod_str;
                        grid_data.Add(temp);
                        // The list was changed directly and raises no notification, so the items
                        // view is refreshed to show the new row.
                        dgIndiv.Items.Refresh();
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct docket numbers from the visible group text boxes, in slot order.
        /// For example, visible boxes holding "12", " 12 " and "15" give [12, 15]. Each visible box
        /// must hold an integer after trimming, or Convert.ToInt32 throws FormatException.
        /// </summary>
        private List<int> GetDocketsList()
        {
            List<int> ints = new List<int>();

            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                textBoxGr1.Text.Trim();
                // IndexOf returning -1 means the number is not in the list yet, which is what
                // keeps each docket only once.
                if (ints.IndexOf(Convert.ToInt32(textBoxGr1.Text.Trim())) == -1)
                {
                    ints.Add(Convert.ToInt32(textBoxGr1.Text.Trim()));
                }
            }

            // Slot 2's docket is added only if an earlier slot did not already supply it.
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                textBoxGr2.Text.Trim();
                if (ints.IndexOf(Convert.ToInt32(textBoxGr2.Text.Trim())) == -1)
                {
                    ints.Add(Convert.ToInt32(textBoxGr2.Text.Trim()));
                }
            }

            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                textBoxGr3.Text.Trim();
                if (ints.IndexOf(Convert.ToInt32(textBoxGr3.Text.Trim())) == -1)
                {
                    ints.Add(Convert.ToInt32(textBoxGr3.Text.Trim()));
                }
            }

            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                textBoxGr4.Text.Trim();
                if (ints.IndexOf(Convert.ToInt32(textBoxGr4.Text.Trim())) == -1)
                {
                    ints.Add(Convert.ToInt32(textBoxGr4.Text.Trim()));
                }
            }

            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                textBoxGr5.Text.Trim();
                if (ints.IndexOf(Convert.ToInt32(textBoxGr5.Text.Trim())) == -1)
                {
                    ints.Add(Convert.ToInt32(textBoxGr5.Text.Trim()));
                }
            }

            // Hidden group boxes are skipped, so an unused slot never contributes a docket.
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                textBoxGr6.Text.Trim();
                if (ints.IndexOf(Convert.ToInt32(textBoxGr6.Text.Trim())) == -1)
                {
                    ints.Add(Convert.ToInt32(textBoxGr6.Text.Trim()));
                }
            }
            return ints;
        }

        /// <summary>
        /// Returns the SelectedIndex of the first visible banner combo box whose Tag text equals
        /// tag, or 0 when no visible combo matches. A matching combo with no selection yields -1.
        /// The tag is compared exactly, without trimming.
        /// </summary>
        private int IsBannerAfterAddMailingINT(string tag)
        {
            List<ComboBox> combo = new List<ComboBox>();
            if (comBoxBanner1.Visibility == Visibility.Visible)
                combo.Add(comBoxBanner1);
            if (comBoxBanner2.Visibility == Visibility.Visible)
                combo.Add(comBoxBanner2);
            if (comBoxBanner3.Visibility == Visibility.Visible)
                combo.Add(comBoxBanner3);
            if (comBoxBanner4.Visibility == Visibility.Visible)
                combo.Add(comBoxBanner4);
            if (comBoxBanner5.Visibility == Visibility.Visible)
                combo.Add(comBoxBanner5);
            if (comBoxBanner6.Visibility == Visibility.Visible)
                combo.Add(comBoxBanner6);

            // If more than one visible combo shares the tag, the lowest-numbered one decides the
            // result.
            ComboBox res = combo.Where(p => p.Tag.ToString() == tag).FirstOrDefault();
            if (res == null)
                return 0;
            else return res.SelectedIndex;
        }

        /// <summary>
        /// Returns true when at least one visible inventory checkbox whose Tag text equals tag is
        /// checked. Comparing IsChecked with true counts an unset (null) state as unchecked, unlike
        /// the .Value reads in the remove handlers.
        /// </summary>
        private bool IsEnvetoryAfterAddMailing(string tag)
        {
            List<CheckBox> check = new List<CheckBox>();
            if (checkBoxInv1.Visibility == Visibility.Visible)
                check.Add(checkBoxInv1);
            if (checkBoxInv2.Visibility == Visibility.Visible)
                check.Add(checkBoxInv2);
            if (checkBoxInv3.Visibility == Visibility.Visible)
                check.Add(checkBoxInv3);
            if (checkBoxInv4.Visibility == Visibility.Visible)
                check.Add(checkBoxInv4);
            if (checkBoxInv5.Visibility == Visibility.Visible)
                check.Add(checkBoxInv5);
            if (checkBoxInv6.Visibility == Visibility.Visible)
                check.Add(checkBoxInv6);


            // A hidden checkbox is ignored even if it is checked, because only visible boxes were
            // added to the list above.
            CheckBox res = check.Where(p => p.Tag.ToString() == tag && p.IsChecked == true).FirstOrDefault();
            if (res == null)
                return false;
            else return true;
        }
        #endregion
    }
}
