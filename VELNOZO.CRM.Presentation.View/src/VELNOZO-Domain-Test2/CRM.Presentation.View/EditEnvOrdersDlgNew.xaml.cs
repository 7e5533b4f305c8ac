/*
 * Lets the user add delivery areas to an envelope order and keeps the order's quantities in step
 * afterwards. Each of six slots pairs a text block whose Tag holds a mailing id, an add button, a
 * DataGrid bound to a List<EnvelopsOrderArea>, a remove-list m_remove_areas_lN and a row of
 * quantity text boxes. An add click runs AddZones to collect areas from the shared selection
 * dialog. AddZonesOperation then merges them into that slot's grid. Run-out flags are cleared on
 * every visible grid with a matching Tag, and all six slots' mailing quantities and the financials
 * are recalculated. Grids sharing a Tag form one group, and the size combo handler uses the same
 * Tag grouping to mirror a size choice across combos; UpdateZones writes one grid's rows to the
 * database through SQLUtils.
 */
namespace VELNOZO.CRM.Presentation.View
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using VELNOZO.CRM.Utils;
    using System.Linq;
    using VELNOZO.CRM.Service.Contracts.DTO;

    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {

        /// <summary>
        /// Writes every row of the grid back through SQLUtils.UpdateAreas, keyed by the current
        /// order number, the given mailing id and each row's Area_id. The grid's ItemsSource must
        /// be a List&lt;EnvelopsOrderArea&gt;: another collection type fails the cast, and a null
        /// source fails at lst.Count before any update runs.
        /// </summary>
        private void UpdateZones(DataGrid gr, int mailing_id)
        {
            // One SQLUtils built from the form's connection string serves every row of this call.
            SQLUtils sql = new SQLUtils(m_con_str);

            List<EnvelopsOrderArea> lst = (List<EnvelopsOrderArea>)gr.ItemsSource;

            for (int i = 0; i < lst.Count; i++)
            {
                EnvelopsOrderArea area_1 = lst[i];
              
                // area_1 and lst[i] are the same row, so the id argument always matches the row
                // passed with it.
                sql.UpdateAreas(m_order_num, mailing_id, lst[i].Area_id, area_1);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shared selection handler that mirrors one size choice onto every visible size combo
        /// carrying the same Tag as the sender. It also caches the EnvSizes.Size of each matched
        /// combo as text in the matching m_selected_sizeN field.
        /// </summary>
        private void comboBoxSize1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            // Hidden combos are ignored, so a selection change on a combo of an unused slot
            // neither spreads nor touches the cached sizes.
            if (((ComboBox)sender).Visibility != Visibility.Visible)
                return;

            String tag = ((ComboBox)sender).Tag.ToString();
            // The Tag comparison runs before the visibility check, so even hidden combos need a
            // non-null Tag or ToString throws. Example: a sender tagged "2", with comboBoxSize1
            // and comboBoxSize3 visible and tagged "2", copies its index to both and refreshes
            // m_selected_size1 and m_selected_size3, leaving the other cached sizes unchanged.
            if (comboBoxSize1.Tag.ToString() == tag && comboBoxSize1.Visibility == Visibility.Visible)
            {
                // The index is copied, not the item, so matched combos show the same size only
                // when their item lists are in the same order.
                comboBoxSize1.SelectedIndex= ((ComboBox)sender).SelectedIndex;

                // SelectedValue is null when the index is -1, and the cached size then keeps its
                // previous value.
                if (comboBoxSize1.SelectedValue != null)
                    m_selected_size1 = ((EnvSizes)comboBoxSize1.SelectedValue).Size.ToString();
            }
            if (comboBoxSize2.Tag.ToString() == tag && comboBoxSize2.Visibility == Visibility.Visible)
            {
                comboBoxSize2.SelectedIndex = ((ComboBox)sender).SelectedIndex;
                if (comboBoxSize2.SelectedValue != null)
                    m_selected_size2 = ((EnvSizes)comboBoxSize2.SelectedValue).Size.ToString();
            }
            if (comboBoxSize3.Tag.ToString() == tag && comboBoxSize3.Visibility == Visibility.Visible)
            {
                comboBoxSize3.SelectedIndex = ((ComboBox)sender).SelectedIndex;
                if (comboBoxSize3.SelectedValue != null)
                    m_selected_size3 = ((EnvSizes)comboBoxSize3.SelectedValue).Size.ToString();
            }
            if (comboBoxSize4.Tag.ToString() == tag && comboBoxSize4.Visibility == Visibility.Visible)
            {
                comboBoxSize4.SelectedIndex = ((ComboBox)sender).SelectedIndex;
                if (comboBoxSize4.SelectedValue != null)
                    m_selected_size4 = ((EnvSizes)comboBoxSize4.SelectedValue).Size.ToString();
            }
            if (comboBoxSize5.Tag.ToString() == tag && comboBoxSize5.Visibility == Visibility.Visible)
            {
                comboBoxSize5.SelectedIndex = ((ComboBox)sender).SelectedIndex;
                if (comboBoxSize5.SelectedValue != null)
                    m_selected_size5 = ((EnvSizes)comboBoxSize5.SelectedValue).Size.ToString();
            }
            if (comboBoxSize6.Tag.ToString() == tag && comboBoxSize6.Visibility == Visibility.Visible)
            {
                comboBoxSize6.SelectedIndex = ((ComboBox)sender).SelectedIndex;
                if (comboBoxSize6.SelectedValue != null)
                    m_selected_size6 = ((EnvSizes)comboBoxSize6.SelectedValue).Size.ToString();
            }

        }

        /// <summary>
        /// Adds areas to slot 1. AddZones shows the selection dialog for the mailing id in
        /// textBlock1.Tag, and AddZonesOperation merges the result into dg1. The remaining steps
        /// run only when at least one row was actually added.
        /// </summary>
        private void btnAddAreas1_Click(object sender, RoutedEventArgs e) // <Add Area 1>
        {
            // textBlock1.Tag must hold an integer string; anything else makes Convert.ToInt32
            // throw before the dialog opens.
            int mailing_id = System.Convert.ToInt32(textBlock1.Tag.ToString());
            List<EnvelopsOrderArea> selected_zones = AddZones(mailing_id);

            // null means the dialog closed without being confirmed, so nothing on the form
            // changes.
            if (selected_zones != null)
            {
                // False means dg1 already had rows and every chosen area was already among them,
                // or none were chosen. Returning here skips the remove-list update and every
                // recalculation.
                if (!AddZonesOperation(dg1, selected_zones, btnAddAreas1.Tag.ToString()))
                    return;

                // Every chosen id, including ones dg1 already held, is taken off
                // m_remove_areas_l1. IndexOf plus RemoveAt drops only the first occurrence of each
                // id.
                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int id = selected_zones[i].Area_id;
                    int index = m_remove_areas_l1.IndexOf(id);
                    if (index != -1)
                    {
                        m_remove_areas_l1.RemoveAt(index);
                    }
                }

                // Builds the run-out reset group: dg1 first, then every other visible grid whose
                // Tag equals dg1's. If dg1 was unbound before this click, AddZonesOperation has
                // just set its Tag from btnAddAreas1.Tag. Example: dg3 visible with the same Tag
                // and dg2 hidden gives l = [dg1, dg3].
                List<DataGrid> l = new List<DataGrid>();

                l.Add(dg1);

                if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == dg1.Tag.ToString())
                    l.Add(dg2);

                if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == dg1.Tag.ToString())
                    l.Add(dg3);

                if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == dg1.Tag.ToString())
                    l.Add(dg4);

                if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == dg1.Tag.ToString())
                    l.Add(dg5);

                if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == dg1.Tag.ToString())
                    l.Add(dg6);

                // Run-out flags are cleared across the whole group before any quantity is
                // recomputed, so the calculations below see rows with IsRunOut and IsRunOutA
                // false.
                CleanRumOut(l);

                // IsChecked.Value throws if the checkbox is in the indeterminate (null) state.
                // CalculateInv receives the button's Tag trimmed of surrounding spaces.
                if (checkBoxInv1.IsChecked.Value)
                    CalculateInv(btnAddAreas1.Tag.ToString().Trim());

                // All six slots are recalculated in fixed order 1 to 6, not only the grids in the
                // group. RecalculateFinancial runs only after all six.
                CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1,
                    textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

                CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2,
                    textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

                CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3,
                    textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

                CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4,
                    textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

                CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5,
                    textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

                CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6,
                    textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

                RecalculateFinancial();
            }
        }

        /// <summary>
        /// Same steps as the slot 1 handler, applied to textBlock2, dg2, m_remove_areas_l2,
        /// checkBoxInv2 and btnAddAreas2. Here dg2 leads its group list and dg1 is checked as a
        /// possible member.
        /// </summary>
        private void btnAddAreas2_Click(object sender, RoutedEventArgs e)
        {
            int mailing_id = System.Convert.ToInt32(textBlock2.Tag.ToString());
            List<EnvelopsOrderArea> selected_zones = AddZones(mailing_id);

            if (selected_zones != null)
            {
                if (!AddZonesOperation(dg2, selected_zones, btnAddAreas2.Tag.ToString()))
                    return;

                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int id = selected_zones[i].Area_id;
                    int index = m_remove_areas_l2.IndexOf(id);
                    if (index != -1)
                    {
                        m_remove_areas_l2.RemoveAt(index);
                    }
                }

                List<DataGrid> l = new List<DataGrid>();

                l.Add(dg2);

                if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == dg2.Tag.ToString())
                    l.Add(dg1);

                if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == dg2.Tag.ToString())
                    l.Add(dg3);

                if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == dg2.Tag.ToString())
                    l.Add(dg4);

                if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == dg2.Tag.ToString())
                    l.Add(dg5);

                if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == dg2.Tag.ToString())
                    l.Add(dg6);

                CleanRumOut(l);

                if (checkBoxInv2.IsChecked.Value)
                    CalculateInv(btnAddAreas2.Tag.ToString().Trim());

                CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1,
                    textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

                CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2,
                    textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

                CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3,
                    textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

                CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4,
                    textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

                CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5,
                    textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

                CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6,
                    textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

                RecalculateFinancial();
            }
        }

        /// <summary>
        /// Same steps as the slot 1 handler for slot 3, with dg3 leading the group list and the
        /// other five grids checked for a matching Tag.
        /// </summary>
        private void btnAddAreas3_Click(object sender, RoutedEventArgs e)
        {
            int mailing_id = System.Convert.ToInt32(textBlock3.Tag.ToString());
            List<EnvelopsOrderArea> selected_zones = AddZones(mailing_id);

            if (selected_zones != null)
            {
                if (!AddZonesOperation(dg3, selected_zones, btnAddAreas3.Tag.ToString()))
                    return;

                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int id = selected_zones[i].Area_id;
                    int index = m_remove_areas_l3.IndexOf(id);
                    if (index != -1)
                    {
                        m_remove_areas_l3.RemoveAt(index);
                    }
                }

                List<DataGrid> l = new List<DataGrid>();

                l.Add(dg3);

                if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == dg3.Tag.ToString())
                    l.Add(dg1);

                if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == dg3.Tag.ToString())
                    l.Add(dg2);

                if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == dg3.Tag.ToString())
                    l.Add(dg4);

                if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == dg3.Tag.ToString())
                    l.Add(dg5);

                if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == dg3.Tag.ToString())
                    l.Add(dg6);

                CleanRumOut(l);

                if (checkBoxInv3.IsChecked.Value)
                    CalculateInv(btnAddAreas3.Tag.ToString().Trim());

                CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1,
                    textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

                CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2,
                    textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

                CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3,
                    textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

                CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4,
                    textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

                CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5,
                    textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

                CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6,
                    textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

                RecalculateFinancial();
            }
        }

        /// <summary>
        /// Same steps as the slot 1 handler for slot 4, with dg4 leading the group list and the
        /// other five grids checked for a matching Tag.
        /// </summary>
        private void btnAddAreas4_Click(object sender, RoutedEventArgs e)
        {
            int mailing_id = System.Convert.ToInt32(textBlock4.Tag.ToString());
            List<EnvelopsOrderArea> selected_zones = AddZones(mailing_id);

            if (selected_zones != null)
            {
                if (!AddZonesOperation(dg4, selected_zones, btnAddAreas4.Tag.ToString()))
                    return;

                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int id = selected_zones[i].Area_id;
                    int index = m_remove_areas_l4.IndexOf(id);
                    if (index != -1)
                    {
                        m_remove_areas_l4.RemoveAt(index);
                    }
                }

                List<DataGrid> l = new List<DataGrid>();

                l.Add(dg4);

                if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == dg4.Tag.ToString())
                    l.Add(dg1);

                if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == dg4.Tag.ToString())
                    l.Add(dg2);

                if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == dg4.Tag.ToString())
                    l.Add(dg3);

                if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == dg4.Tag.ToString())
                    l.Add(dg5);

                if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == dg4.Tag.ToString())
                    l.Add(dg6);

                CleanRumOut(l);

                if (checkBoxInv4.IsChecked.Value)
                    CalculateInv(btnAddAreas4.Tag.ToString().Trim());
                
                CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1,
                    textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

                CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2,
                    textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

                CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3,
                    textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

                CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4,
                    textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

                CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5,
                    textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

                CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6,
                    textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

                RecalculateFinancial();
            }
        }

        /// <summary>
        /// Same steps as the slot 1 handler for slot 5, with dg5 leading the group list and the
        /// other five grids checked for a matching Tag.
        /// </summary>
        private void btnAddAreas5_Click(object sender, RoutedEventArgs e)
        {
            int mailing_id = System.Convert.ToInt32(textBlock5.Tag.ToString());
            List<EnvelopsOrderArea> selected_zones = AddZones(mailing_id);

            if (selected_zones != null)
            {
                if (!AddZonesOperation(dg5, selected_zones, btnAddAreas5.Tag.ToString()))
                    return;

                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int id = selected_zones[i].Area_id;
                    int index = m_remove_areas_l5.IndexOf(id);
                    if (index != -1)
                    {
                        m_remove_areas_l5.RemoveAt(index);
                    }
                }

                List<DataGrid> l = new List<DataGrid>();

                l.Add(dg5);

                if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == dg5.Tag.ToString())
                    l.Add(dg1);

                if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == dg5.Tag.ToString())
                    l.Add(dg2);

                if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == dg5.Tag.ToString())
                    l.Add(dg3);

                if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == dg5.Tag.ToString())
                    l.Add(dg4);

                if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == dg5.Tag.ToString())
                    l.Add(dg6);

                CleanRumOut(l);

                if (checkBoxInv5.IsChecked.Value)
                    CalculateInv(btnAddAreas5.Tag.ToString().Trim());

                CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1,
                    textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

                CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2,
                    textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

                CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3,
                    textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

                CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4,
                    textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

                CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5,
                    textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

                CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6,
                    textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
                
                RecalculateFinancial();
            }
        }

        /// <summary>
        /// Same steps as the slot 1 handler for slot 6, with dg6 leading the group list and the
        /// other five grids checked for a matching Tag.
        /// </summary>
        private void btnAddAreas6_Click(object sender, RoutedEventArgs e)
        {
            int mailing_id = System.Convert.ToInt32(textBlock6.Tag.ToString());
            List<EnvelopsOrderArea> selected_zones = AddZones(mailing_id);

            if (selected_zones != null)
            {
                if (!AddZonesOperation(dg6, selected_zones, btnAddAreas6.Tag.ToString()))
                    return;

                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int id = selected_zones[i].Area_id;
                    int index = m_remove_areas_l6.IndexOf(id);
                    if (index != -1)
                    {
                        m_remove_areas_l6.RemoveAt(index);
                    }
                }

                List<DataGrid> l = new List<DataGrid>();

                l.Add(dg6);

                if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == dg6.Tag.ToString())
                    l.Add(dg1);

                if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == dg6.Tag.ToString())
                    l.Add(dg2);

                if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == dg6.Tag.ToString())
                    l.Add(dg3);

                if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == dg6.Tag.ToString())
                    l.Add(dg4);

                if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == dg6.Tag.ToString())
                    l.Add(dg5);

                CleanRumOut(l);

                if (checkBoxInv6.IsChecked.Value)
                    CalculateInv(btnAddAreas6.Tag.ToString().Trim());

                CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1,
                    textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

                CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2,
                    textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

                CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3,
                    textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

                CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4,
                    textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

                CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5,
                    textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);

                CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6,
                    textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);

                RecalculateFinancial();
            }
        }

        /// <summary>
        /// Merges chosen areas into a grid and reports whether any row was added. An unbound grid
        /// takes the chosen list itself as its source, becomes visible and is tagged with the
        /// caller's group key. A bound grid gets only the areas whose Area_id it lacks, appended to
        /// its existing list, and each added row starts with ReassignQuantity equal to its
        /// Quantity.
        /// </summary>
        private bool AddZonesOperation(DataGrid dg, List<EnvelopsOrderArea> selected_zones, String tag)
        {
            bool IsDataChanged = false;
            // This branch returns true even for an empty chosen list, binding and showing an empty
            // grid.
            if (dg.ItemsSource == null)
            {

                for (int i = 0; i < selected_zones.Count; i++)
                    selected_zones[i].ReassignQuantity = selected_zones[i].Quantity;

                // The caller's list object becomes the grid's source, so later changes to that
                // list are changes to this grid's rows.
                dg.ItemsSource = selected_zones;

                dg.Visibility = Visibility.Visible;
                dg.Tag = tag;

                IsDataChanged = true;
            }
            else
            {
                // An existing source must be a List<EnvelopsOrderArea>; new rows are appended to
                // that same list.
                List<EnvelopsOrderArea> dg_l = (List<EnvelopsOrderArea>)dg.ItemsSource;
                List<int> al1 = new List<int>();

                // The id set is built once from the rows present before merging and is not
                // extended inside the loop below. Example: grid ids {10, 12} with chosen {10, 11}
                // adds only 11 and returns true, while chosen {10, 12} adds nothing and returns
                // false.
                foreach (EnvelopsOrderArea ar in dg_l)
                {
                    al1.Add(ar.Area_id);
                }

                for (int i = 0; i < selected_zones.Count; i++)
                {
                    int area_id = selected_zones[i].Area_id;

                    if (!al1.Contains(area_id))
                    {
                        selected_zones[i].ReassignQuantity = selected_zones[i].Quantity;
                        dg_l.Add(selected_zones[i]);

                        IsDataChanged = true;
                    }
                }

                // List<T> raises no change notifications, and assigning the same reference again
                // would not count as a change. Clearing the source first makes the grid rebuild
                // its rows, including the appended ones.
                if (IsDataChanged)
                {
                    dg.ItemsSource = null;
                    dg.ItemsSource = dg_l;
                }
            }

            return IsDataChanged;
        }

        /// <summary>
        /// Raises OnRunSelectedAreas with the mailing id when it has subscribers, then shows
        /// m_selected_areas_dlg modally. A ButtonCode still 0 after the dialog closes means it was
        /// not confirmed, and null is returned. Otherwise every item in dataGridSelAreas, not only
        /// highlighted ones, becomes a new EnvelopsOrderArea for the current order.
        /// </summary>
        private List<EnvelopsOrderArea> AddZones(int mailing_id)
        {
            if (OnRunSelectedAreas != null)
                OnRunSelectedAreas(this, mailing_id);

            // The same dialog instance is shown on every call, so ButtonCode is reset first; a
            // nonzero value left from an earlier confirm would otherwise count as a new confirm.
            m_selected_areas_dlg.ButtonCode = 0;
            m_selected_areas_dlg.ShowDialog();

            if (m_selected_areas_dlg.ButtonCode != 0)
            {
                List<EnvelopsArea> l_e = new List<EnvelopsArea>();

                // Each item is cast to EnvelopsArea, so the dialog grid must hold only those
                // objects.
                for (int i = 0; i < m_selected_areas_dlg.dataGridSelAreas.Items.Count; i++)
                {
                    EnvelopsArea a = (EnvelopsArea)m_selected_areas_dlg.dataGridSelAreas.Items[i];
                    l_e.Add(a);
                }

                List<EnvelopsOrderArea> l_area = new List<EnvelopsOrderArea>();

                foreach (EnvelopsArea a in l_e)
                {
                    // New rows start at full circulation: Quantity copies Circulation,
                    // IsCirculation is true, and apartment circulation and run-out are off.
                    // ReassignQuantity starts at 0 and is set to Quantity only when
                    // AddZonesOperation actually adds the row. Example: Circulation 1500 gives
                    // Quantity 1500 and ReassignQuantity 0, which becomes 1500 once merged.
                    EnvelopsOrderArea area = new EnvelopsOrderArea();

                    area.Area_id = a.Id;
                    area.Area = a.Name;
                    area.Code = a.Code;
                    area.Zone = a.Zone;
                    area.Circulation = a.Circulation;
                    area.CirculationApt = a.CirculationApt;
                    area.IsCirculationAPT = false;
                    area.IsCirculation = true;
                    area.IsRunOut = false;
                    area.Order_Id = m_order_num;
                    area.Quantity = area.Circulation;
                    area.ReassignQuantity = 0;
                    l_area.Add(area);
                }


                return l_area;
            }

            // null lets callers tell a dialog closed without confirming apart from a confirmed one
            // with no rows, which returns an empty list.
            return null;
        }

        /// <summary>
        /// Clears IsRunOut and IsRunOutA on every row of each grid passed, rebinds the grid, then
        /// calls RefreshCirc on it. Every grid passed must be bound to a
        /// List&lt;EnvelopsOrderArea&gt;; a null source throws at l1.Count.
        /// </summary>
        private void CleanRumOut(List<DataGrid> dg_l)
        {
            for (int d = 0; d < dg_l.Count; d++)
            {
                List<EnvelopsOrderArea> l1 = (List<EnvelopsOrderArea>)dg_l[d].ItemsSource;
                for (int i = 0; i < l1.Count; i++)
                {
                    l1[i].IsRunOut = false;
                    l1[i].IsRunOutA = false;
                }
                // As in AddZonesOperation, the source is cleared and set again so the grid
                // rebuilds from the rows changed in place. RefreshCirc then runs on the rebound
                // grid.
                dg_l[d].ItemsSource = null;
                dg_l[d].ItemsSource = l1;
                RefreshCirc(dg_l[d]);
            }
        }

        /// <summary>
        /// Totals six kinds of quantity held in parallel lists of text boxes. For each index of l,
        /// it adds the values at that index in l, solo_l, addr_mail_l, media_dist_l, mobo_l and
        /// fulfillment_l. The count of l sets the number of indexes. Each read has its own
        /// catch-all, so blank, non-numeric or out-of-int-range text, or a companion list shorter
        /// than l, contributes 0 for that box instead of throwing.
        /// </summary>
        private int GetPrintOnlyByGroup(List<TextBox> l, List<TextBox> solo_l, List<TextBox> addr_mail_l, 
            List<TextBox> media_dist_l, List<TextBox> mobo_l, List<TextBox> fulfillment_l)
        {
            int sum = 0;

            for (int i = 0; i < l.Count; i++)
            {
                int val = 0;
                int val1 = 0;
                int val2 = 0;
                int val3 = 0;
                int val4 = 0;
                int val5 = 0;
                
                try { val = Convert.ToInt32(l[i].Text.Trim()); }catch { val = 0; }
                try { val1 = Convert.ToInt32(solo_l[i].Text.Trim()); } catch { val1 = 0; }
                try { val2 = Convert.ToInt32(addr_mail_l[i].Text.Trim()); } catch { val2 = 0; }
                try { val3 = Convert.ToInt32(media_dist_l[i].Text.Trim()); } catch { val3 = 0; }
                try { val4 = Convert.ToInt32(mobo_l[i].Text.Trim()); } catch { val4 = 0; }
                try { val5 = Convert.ToInt32(fulfillment_l[i].Text.Trim()); } catch { val5 = 0; }
                
                // Example: texts "100", "20", "", "x", " 5 " and "0" at one index add 100 + 20 + 0
                // + 0 + 5 + 0 = 125 to the sum.
                sum += (val + val1 + val2 + val3 + val4 + val5);
            }

            // An empty l gives 0.
            return sum;
        }
    }
}
