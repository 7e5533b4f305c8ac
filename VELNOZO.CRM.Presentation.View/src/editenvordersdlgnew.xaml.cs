/*
 * Keeps the inventory figures of an envelope order dialog consistent across up to six side-by-side
 * columns, where columns are grouped by the string in each control's Tag. A checkbox click first
 * runs SynchroniseCheckInv, which ticks, enables or zeroes the group's inventory boxes. When the
 * box is ticked, CalculateInv then totals the group's quantities and writes into those boxes the
 * surplus needed to reach the next multiple of the run size. Text changes in inventory boxes one
 * to four are handled by copying the value into the other boxes with the same Tag and then passing
 * all six columns to CalculateMailingQTY. The fields m_max and m_max_def, and the run-size box,
 * are shared state that CalculateInv reads and rewrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Common;
using System.Linq.Expressions;
using System.Windows.Controls.Primitives;
namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : Window
    {
        #region Contols check
     
        /// <summary>
        /// Recomputes the inventory surplus for one Tag group. It sums the area row quantities from
        /// the group's visible grids plus six typed quantity categories, rounds that total up to a
        /// multiple of the run size, and writes the difference into each visible inventory box of
        /// the group. Tags are compared after trimming and with case intact. Every visible control
        /// gathered here must have a non-null Tag, or Tag.ToString() throws.
        /// </summary>
        void CalculateInv(string tag_str)
        {
          
            // There is one list per quantity category, and each gathers the visible member of each
            // of the six columns. A column left out of the layout therefore adds nothing to any
            // total below.
            List<TextBox> inv_textBox_list = new List<TextBox>();
            List<TextBox> print_only_QTY_textBox_list = new List<TextBox>();
            List<TextBox> solo_enclosure_textBox_list = new List<TextBox>();
            List<TextBox> addressed_mail_textBox_list = new List<TextBox>();
            List<TextBox> media_distribution_textBox_list = new List<TextBox>();
            List<TextBox> mobo_for_fulfillment_textBox_list = new List<TextBox>();
            List<TextBox> fulfillment_textBox_list = new List<TextBox>();
            List<DataGrid> Area_DataGrid_list = new List<DataGrid>();
            // Visibility must be exactly Visible, so both Hidden and Collapsed controls are left
            // out.
            if (textBoxInv1.Visibility == Visibility.Visible)
            {
                inv_textBox_list.Add(textBoxInv1);
            }
            if (textBoxInv2.Visibility == Visibility.Visible)
            {
                inv_textBox_list.Add(textBoxInv2);
            }
            if (textBoxInv3.Visibility == Visibility.Visible)
            {
                inv_textBox_list.Add(textBoxInv3);
            }
            if (textBoxInv4.Visibility == Visibility.Visible)
            {
                inv_textBox_list.Add(textBoxInv4);
            }
            if (textBoxInv5.Visibility == Visibility.Visible)
            {
                inv_textBox_list.Add(textBoxInv5);
            }
            if (textBoxInv6.Visibility == Visibility.Visible)
            {
                inv_textBox_list.Add(textBoxInv6);
            }


            // Print-only boxes are kept as controls here; their text is parsed only after the tag
            // filter below.
            if (textBoxPrintOnly1.Visibility == Visibility.Visible)
            {
                print_only_QTY_textBox_list.Add(textBoxPrintOnly1);
            }
            if (textBoxPrintOnly2.Visibility == Visibility.Visible)
            {
                print_only_QTY_textBox_list.Add(textBoxPrintOnly2);
            }
            if (textBoxPrintOnly3.Visibility == Visibility.Visible)
            {
                print_only_QTY_textBox_list.Add(textBoxPrintOnly3);
            }
            if (textBoxPrintOnly4.Visibility == Visibility.Visible)
            {
                print_only_QTY_textBox_list.Add(textBoxPrintOnly4);
            }
            if (textBoxPrintOnly5.Visibility == Visibility.Visible)
            {
                print_only_QTY_textBox_list.Add(textBoxPrintOnly5);
            }
            if (textBoxPrintOnly6.Visibility == Visibility.Visible)
            {
                print_only_QTY_textBox_list.Add(textBoxPrintOnly6);
            }
           

            if (textBoxSolo1.Visibility == Visibility.Visible)
            {
                solo_enclosure_textBox_list.Add(textBoxSolo1);
            }
            if (textBoxSolo2.Visibility == Visibility.Visible)
            {
                solo_enclosure_textBox_list.Add(textBoxSolo2);
            }
            if (textBoxSolo3.Visibility == Visibility.Visible)
            {
                solo_enclosure_textBox_list.Add(textBoxSolo3);
            }
            if (textBoxSolo4.Visibility == Visibility.Visible)
            {
                solo_enclosure_textBox_list.Add(textBoxSolo4);
            }
            if (textBoxSolo5.Visibility == Visibility.Visible)
            {
                solo_enclosure_textBox_list.Add(textBoxSolo5);
            }
            if (textBoxSolo6.Visibility == Visibility.Visible)
            {
                solo_enclosure_textBox_list.Add(textBoxSolo6);
            }
         

            if (textBoxAddressedMail1.Visibility == Visibility.Visible)
            {
                addressed_mail_textBox_list.Add(textBoxAddressedMail1);
            }
            if (textBoxAddressedMail2.Visibility == Visibility.Visible)
            {
                addressed_mail_textBox_list.Add(textBoxAddressedMail2);
            }
            if (textBoxAddressedMail3.Visibility == Visibility.Visible)
            {
                addressed_mail_textBox_list.Add(textBoxAddressedMail3);
            }
            if (textBoxAddressedMail4.Visibility == Visibility.Visible)
            {
                addressed_mail_textBox_list.Add(textBoxAddressedMail4);
            }
            if (textBoxAddressedMail5.Visibility == Visibility.Visible)
            {
                addressed_mail_textBox_list.Add(textBoxAddressedMail5);
            }
            if (textBoxAddressedMail6.Visibility == Visibility.Visible)
            {
                addressed_mail_textBox_list.Add(textBoxAddressedMail6);
            }
           

            if (textBoxMediaDistribution1.Visibility == Visibility.Visible)
            {
                media_distribution_textBox_list.Add(textBoxMediaDistribution1);
            }
            if (textBoxMediaDistribution2.Visibility == Visibility.Visible)
            {
                media_distribution_textBox_list.Add(textBoxMediaDistribution2);
            }
            if (textBoxMediaDistribution3.Visibility == Visibility.Visible)
            {
                media_distribution_textBox_list.Add(textBoxMediaDistribution3);
            }
            if (textBoxMediaDistribution4.Visibility == Visibility.Visible)
            {
                media_distribution_textBox_list.Add(textBoxMediaDistribution4);
            }
            if (textBoxMediaDistribution5.Visibility == Visibility.Visible)
            {
                media_distribution_textBox_list.Add(textBoxMediaDistribution5);
            }
            if (textBoxMediaDistribution6.Visibility == Visibility.Visible)
            {
                media_distribution_textBox_list.Add(textBoxMediaDistribution6);
            }
          

            // The MOBO boxes follow the same rule: visible ones are collected first, and the Tag
            // decides later which of them count.
            if (textBoxMOBO1.Visibility == Visibility.Visible)
            {
                mobo_for_fulfillment_textBox_list.Add(textBoxMOBO1);
            }
            if (textBoxMOBO2.Visibility == Visibility.Visible)
            {
                mobo_for_fulfillment_textBox_list.Add(textBoxMOBO2);
            }
            if (textBoxMOBO3.Visibility == Visibility.Visible)
            {
                mobo_for_fulfillment_textBox_list.Add(textBoxMOBO3);
            }
            if (textBoxMOBO4.Visibility == Visibility.Visible)
            {
                mobo_for_fulfillment_textBox_list.Add(textBoxMOBO4);
            }
            if (textBoxMOBO5.Visibility == Visibility.Visible)
            {
                mobo_for_fulfillment_textBox_list.Add(textBoxMOBO5);
            }
            if (textBoxMOBO6.Visibility == Visibility.Visible)
            {
                mobo_for_fulfillment_textBox_list.Add(textBoxMOBO6);
            }
          

            if (textBoxFulfillment1.Visibility == Visibility.Visible)
            {
                fulfillment_textBox_list.Add(textBoxFulfillment1);
            }
            if (textBoxFulfillment2.Visibility == Visibility.Visible)
            {
                fulfillment_textBox_list.Add(textBoxFulfillment2);
            }
            if (textBoxFulfillment3.Visibility == Visibility.Visible)
            {
                fulfillment_textBox_list.Add(textBoxFulfillment3);
            }
            if (textBoxFulfillment4.Visibility == Visibility.Visible)
            {
                fulfillment_textBox_list.Add(textBoxFulfillment4);
            }
            if (textBoxFulfillment5.Visibility == Visibility.Visible)
            {
                fulfillment_textBox_list.Add(textBoxFulfillment5);
            }
            if (textBoxFulfillment6.Visibility == Visibility.Visible)
            {
                fulfillment_textBox_list.Add(textBoxFulfillment6);
            }
          

            // Area grids are filtered the same way, but their rows rather than typed text supply
            // the area part of the total.
            if (dg1.Visibility == Visibility.Visible)
            {
                Area_DataGrid_list.Add(dg1);
            }
            if (dg2.Visibility == Visibility.Visible)
            {
                Area_DataGrid_list.Add(dg2);
            }
            if (dg3.Visibility == Visibility.Visible)
            {
                Area_DataGrid_list.Add(dg3);
            }
            if (dg4.Visibility == Visibility.Visible)
            {
                Area_DataGrid_list.Add(dg4);
            }
            if (dg5.Visibility == Visibility.Visible)
            {
                Area_DataGrid_list.Add(dg5);
            }
            if (dg6.Visibility == Visibility.Visible)
            {
                Area_DataGrid_list.Add(dg6);
            }
            // Only grids whose trimmed Tag equals the trimmed tag_str count, so several columns
            // sharing one Tag pool their rows into a single total.
            List<DataGrid> cur_DataGrid = Area_DataGrid_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            // The total starts at 0, so a group with no visible grid adds nothing for areas.
            int area_QTY = 0;
            for (int i = 0; i < cur_DataGrid.Count; i++)
            {
                // ItemsSource must be a List<EnvelopsOrderArea>, because the explicit cast throws
                // for any other collection type. A null source passes the cast, but the Count
                // access below then throws.
                List<EnvelopsOrderArea> cur_order_area_list = (List<EnvelopsOrderArea>)cur_DataGrid[i].ItemsSource;
                for (int j = 0; j < cur_order_area_list.Count; j++)
                {
                    // Each row's Quantity is cast to int before it is added. For example, rows of
                    // 500 and 750 give an area_QTY of 1250.
                    int Quantity = (int)cur_order_area_list[j].Quantity;
                    area_QTY = area_QTY + Quantity;
                }

            }
            // Print-only boxes are matched by the same trimmed, case-sensitive Tag test used for
            // the grids.
            List<TextBox> cur_print_only_QTY_textBox = print_only_QTY_textBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            int print_OnlyQTY = 0;
            for (int i = 0; i < cur_print_only_QTY_textBox.Count; i++)
            {
                int Quantity=0;
                try
                {
                     // Surrounding spaces are trimmed before parsing. An empty, non-numeric or
                     // out-of-range entry throws, and the catch turns it into 0 instead of
                     // stopping the calculation.
                     Quantity = Convert.ToInt32(cur_print_only_QTY_textBox[i].Text.Trim());
                }
                catch
                {
                    Quantity = 0;
                }
                    
                   
                print_OnlyQTY = print_OnlyQTY + Quantity;
            }

            // Solo enclosure, addressed mail, media distribution, MOBO and fulfillment repeat the
            // same filter, parse and sum steps, each into its own subtotal.
            List<TextBox> cur_solo_enclosure_textBox = solo_enclosure_textBox_list.Where(p => p.Tag.ToString().Trim() ==      tag_str.Trim()).ToList();
            int solo_enclosure = 0;
            for (int i = 0; i < cur_solo_enclosure_textBox.Count; i++)
            {
                int Quantity = 0;
                try
                {
                    Quantity = Convert.ToInt32(cur_solo_enclosure_textBox[i].Text.Trim());
                }
                catch
                {
                    Quantity = 0;
                }
                solo_enclosure = solo_enclosure + Quantity;
            }

            List<TextBox>cur_addressed_mail_textBox = addressed_mail_textBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            int addressed_mail = 0;
            for (int i = 0; i < cur_addressed_mail_textBox.Count; i++)
            {
                int Quantity = 0;
                try
                {
                    Quantity = Convert.ToInt32(cur_addressed_mail_textBox[i].Text.Trim());
                }
                catch
                {
                    Quantity = 0;
                }
                addressed_mail = addressed_mail + Quantity;
            }

            // Convert.ToInt32 accepts a leading minus sign, so a negative entry lowers the group
            // total rather than being rejected.
            List<TextBox> cur_media_distribution_textBox = media_distribution_textBox_list.Where(p => p.Tag.ToString().Trim() ==      tag_str.Trim()).ToList();
            int media_distribution = 0;
            for (int i = 0; i < cur_media_distribution_textBox.Count; i++)
            {
                int Quantity = 0;
                try
                {
                    Quantity = Convert.ToInt32(cur_media_distribution_textBox[i].Text.Trim());
                }
                catch
                {
                    Quantity = 0;
                }
                media_distribution = media_distribution + Quantity;
            }

            List<TextBox>cur_mobo_for_fulfillment_textBox = mobo_for_fulfillment_textBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            int mobo_for_fulfillment = 0;
            for (int i = 0; i < cur_mobo_for_fulfillment_textBox.Count; i++)
            {
                int Quantity = 0;
                try
                {
                    Quantity = Convert.ToInt32( cur_mobo_for_fulfillment_textBox[i].Text.Trim());
                }
                catch
                {
                    Quantity = 0;
                }
                mobo_for_fulfillment = mobo_for_fulfillment + Quantity;
            }

            // Fulfillment is the last subtotal; all seven are added with equal weight below.
            List<TextBox> cur_fulfillment_textBox = fulfillment_textBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            int fulfillment = 0;
            for (int i = 0; i < cur_fulfillment_textBox.Count; i++)
            {
                int Quantity = 0;
                try
                {
                    Quantity = Convert.ToInt32(cur_fulfillment_textBox[i].Text.Trim());
                }
                catch
                {
                    Quantity = 0;
                }
                fulfillment = fulfillment + Quantity;
            }
            
            // This is the group's grand total: the grid rows plus the six typed categories. For
            // example, 1250 + 400 + 0 + 300 + 0 + 0 + 400 = 2350.
            int cusomer_size_line_QTY = area_QTY + print_OnlyQTY + solo_enclosure + addressed_mail + media_distribution + mobo_for_fulfillment + fulfillment;
            // versions holds the surplus written to the inventory boxes, and one of the two
            // branches below sets it.
            int versions = 0;
            try
            {
                // The run size is read from textBoxRunSize into the shared field m_max on every
                // call. The value used is therefore whatever the box holds at the moment of the
                // click.
                m_max = Convert.ToInt32( textBoxRunSize.Text.Trim());
            }
            catch
            {
                // If the run size cannot be parsed, m_max falls back to m_max_def. The box is also
                // rewritten with the default, so the next read finds a valid number.
                m_max = (int)m_max_def;
                textBoxRunSize.Text = m_max_def.ToString();
            }
            // Zero or negative run sizes are replaced by the default as well. This keeps the
            // modulo and division below from dividing by zero, provided m_max_def is itself
            // positive.
            if (m_max <= 0)
            {
                m_max = (int)m_max_def;
                textBoxRunSize.Text = m_max_def.ToString();
            }
            // An exact multiple needs no surplus. A total of 0 also lands here, giving versions 0.
            if (cusomer_size_line_QTY % m_max == 0)
            {
                versions = 0;
            }
            else
            {
                // Otherwise the total is rounded up to the next multiple. With a total of 2350 and
                // a run size of 1000, temp = 2 + 1 = 3 and versions = 3000 - 2350 = 650. A
                // negative total such as -300 gives temp 1 and versions 1300, because C# integer
                // division truncates toward zero.
                int temp = cusomer_size_line_QTY / m_max + 1;
                versions = versions = m_max * temp - cusomer_size_line_QTY;
                
            }
         
            // The surplus goes to every visible inventory box whose trimmed Tag matches, and each
            // box is enabled before its text is set.
            List<TextBox>cur_inv_textBox = inv_textBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
         
            for (int i = 0; i < cur_inv_textBox.Count; i++)
            {
                cur_inv_textBox[i].IsEnabled = true;
                // Each Text assignment raises TextChanged. For boxes wired to the handlers below,
                // this copies the value across the group and reruns CalculateMailingQTY.
                cur_inv_textBox[i].Text = versions.ToString();
            }
            
        }
        /// <summary>
        /// Sets the ticked state of one Tag group. Each matching visible inventory checkbox gets
        /// state b, and its paired inventory box is enabled to match, or zeroed and disabled when b
        /// is false. When b is true, each visible area grid of the group is then passed to
        /// CleanAll.
        /// </summary>
        void SynchroniseCheckInv(string tag_str, bool b)
        {
            List<CheckBox> checkBox_list = new List<CheckBox>();
            List<TextBox> inv_textBox_list = new List<TextBox>();
            // The checkbox's visibility alone decides whether both it and its inventory box are
            // taken, which keeps the two lists aligned by column.
            if (checkBoxInv1.Visibility == Visibility.Visible)
            {
                checkBox_list.Add(checkBoxInv1);
                inv_textBox_list.Add(textBoxInv1);
            }
            if (checkBoxInv2.Visibility == Visibility.Visible)
            {
                checkBox_list.Add(checkBoxInv2);
                inv_textBox_list.Add(textBoxInv2);
            }
            if (checkBoxInv3.Visibility == Visibility.Visible)
            {
                checkBox_list.Add(checkBoxInv3);
                inv_textBox_list.Add(textBoxInv3);
            }
            if (checkBoxInv4.Visibility == Visibility.Visible)
            {
                checkBox_list.Add(checkBoxInv4);
                inv_textBox_list.Add(textBoxInv4);
            }
            if (checkBoxInv5.Visibility == Visibility.Visible)
            {
                checkBox_list.Add(checkBoxInv5);
                inv_textBox_list.Add(textBoxInv5);
            }
            if (checkBoxInv6.Visibility == Visibility.Visible)
            {
                checkBox_list.Add(checkBoxInv6);
                inv_textBox_list.Add(textBoxInv6);
            }
            // Both lists pass the same tag test, so index i pairs a checkbox with the inventory
            // box of its own column. This holds only while each checkbox and its inventory box
            // carry equal Tags; otherwise the lists can fall out of step or differ in length.
            List<CheckBox> cur_boxes = checkBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            List<TextBox> cur_textboxes = inv_textBox_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
            for (int i = 0; i < cur_boxes.Count; i++)
            {               
                // Setting IsChecked from code does not raise Click, so the other checkboxes of the
                // group do not re-enter this method.
                cur_boxes[i].IsChecked = b;
                if (b==false)
                {
                    // The box is zeroed before it is disabled. The text change raises TextChanged,
                    // so for wired boxes the 0 is copied across the group and the mailing figures
                    // are recomputed.
                    cur_textboxes[i].Text = "0";
                }
                cur_textboxes[i].IsEnabled = b;
            }
            // Only a tick clears the group's grids; unticking leaves the grid rows as they are.
            if (b)
            {
                List<DataGrid> Area_DataGrid_list = new List<DataGrid>();
                if (dg1.Visibility == Visibility.Visible)
                {
                    Area_DataGrid_list.Add(dg1);
                }
                if (dg2.Visibility == Visibility.Visible)
                {
                    Area_DataGrid_list.Add(dg2);
                }
                if (dg3.Visibility == Visibility.Visible)
                {
                    Area_DataGrid_list.Add(dg3);
                }
                if (dg4.Visibility == Visibility.Visible)
                {
                    Area_DataGrid_list.Add(dg4);
                }
                if (dg5.Visibility == Visibility.Visible)
                {
                    Area_DataGrid_list.Add(dg5);
                }
                if (dg6.Visibility == Visibility.Visible)
                {
                    Area_DataGrid_list.Add(dg6);
                }
                // Grids are matched by trimmed Tag, the same test that was used for the
                // checkboxes.
                List<DataGrid> cur_DataGrid = Area_DataGrid_list.Where(p => p.Tag.ToString().Trim() == tag_str.Trim()).ToList();
                for (int i = 0; i < cur_DataGrid.Count; i++)
                {
                    // CleanAll runs here, before the click handler calls CalculateInv, so
                    // CalculateInv sums the grid rows as they stand after CleanAll.
                    CleanAll(cur_DataGrid[i]);

                }
 
            }          
        }
        /// <summary>
        /// Handles a click on the first inventory checkbox. The five handlers that follow run the
        /// same sequence for their own column.
        /// </summary>
        private void checkBoxInv1_Click(object sender, RoutedEventArgs e)
        {
            // Among these handlers, only this first one ignores calls while its checkbox is not
            // Visible.
            if (checkBoxInv1.Visibility != Visibility.Visible)
            {
                return;
            }
            // The (bool) cast needs IsChecked to hold a value, so a null from a three-state
            // checkbox would throw. Synchronising must come first: it enables the group's boxes
            // and passes its grids to CleanAll before the totals are taken.
            SynchroniseCheckInv(checkBoxInv1.Tag.ToString(), (bool)checkBoxInv1.IsChecked);
            // Unticking stops after synchronising, which leaves the group's boxes at 0 and
            // disabled.
            if ((bool)checkBoxInv1.IsChecked)
            {
                CalculateInv(checkBoxInv1.Tag.ToString());
            }
        }
        /// <summary>
        /// This is the column 2 version, and it has no visibility guard before synchronising.
        /// </summary>
        private void checkBoxInv2_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(checkBoxInv2.Tag.ToString(), (bool)checkBoxInv2.IsChecked);
            if ((bool)checkBoxInv2.IsChecked)
            {
                CalculateInv(checkBoxInv2.Tag.ToString());
            }
        }

        /// <summary>
        /// Column 3 version, keyed by checkBoxInv3.Tag.
        /// </summary>
        private void checkBoxInv3_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(checkBoxInv3.Tag.ToString(), (bool)checkBoxInv3.IsChecked);
            if ((bool)checkBoxInv3.IsChecked)
            {
                CalculateInv(checkBoxInv3.Tag.ToString());
            }
        }

        /// <summary>
        /// Column 4 version, keyed by checkBoxInv4.Tag.
        /// </summary>
        private void checkBoxInv4_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(checkBoxInv4.Tag.ToString(), (bool)checkBoxInv4.IsChecked);
            if ((bool)checkBoxInv4.IsChecked)
            {
                CalculateInv(checkBoxInv4.Tag.ToString());
            }
        }

        /// <summary>
        /// Column 5 version, keyed by checkBoxInv5.Tag.
        /// </summary>
        private void checkBoxInv5_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(checkBoxInv5.Tag.ToString(), (bool)checkBoxInv5.IsChecked);
            if ((bool)checkBoxInv5.IsChecked)
            {
                CalculateInv(checkBoxInv5.Tag.ToString());
            }
        }

        /// <summary>
        /// Column 6 version. Because the group is chosen by Tag, a click here also recomputes any
        /// other column that shares this Tag.
        /// </summary>
        private void checkBoxInv6_Click(object sender, RoutedEventArgs e)
        {
            SynchroniseCheckInv(checkBoxInv6.Tag.ToString(), (bool)checkBoxInv6.IsChecked);
            if ((bool)checkBoxInv6.IsChecked)
            {
                CalculateInv(checkBoxInv6.Tag.ToString());
            }
        }
        #endregion Contols check
        #region Area Inv textbox changes

        /// <summary>
        /// Copies an edit of the first inventory box into every other inventory box whose Tag
        /// matches, then reruns CalculateMailingQTY for all six columns. Tags are compared here
        /// without case, via ToUpper, and without trimming. CalculateInv and SynchroniseCheckInv
        /// instead trim and keep case.
        /// </summary>
        private void textBoxInv1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only Hidden returns early; a Collapsed box still copies its text and triggers the
            // recalculation.
            if (textBoxInv1.Visibility == Visibility.Hidden)
            {
                return;
            }
            // A box without a Tag belongs to no group, so nothing is copied or recomputed.
            if (textBoxInv1.Tag == null)
            {
                return;
            }
            // The null check skips a partner field that has not been assigned yet. The partner's
            // own Tag must still be non-null, or ToString() throws.
            if ((TextBox)textBoxInv2 != null)
            {
                if (textBoxInv2.Tag.ToString().ToUpper() == textBoxInv1.Tag.ToString().ToUpper())
                {
                    // This assignment raises textBoxInv2's own TextChanged where wired, which
                    // writes the same text back into this box and the rest of the group.
                    textBoxInv2.Text = textBoxInv1.Text;
                }
            }
            if ((TextBox)textBoxInv3 != null)
            {
                if (textBoxInv3.Tag.ToString().ToUpper() == textBoxInv1.Tag.ToString().ToUpper())
                {
                    textBoxInv3.Text = textBoxInv1.Text;
                }
            }
            if ((TextBox)textBoxInv4 != null)
            {
                if (textBoxInv4.Tag.ToString().ToUpper() == textBoxInv1.Tag.ToString().ToUpper())
                {
                    textBoxInv4.Text = textBoxInv1.Text;
                }
            }
            if ((TextBox)textBoxInv5 != null)
            {
                if (textBoxInv5.Tag.ToString().ToUpper() == textBoxInv1.Tag.ToString().ToUpper())
                {
                    textBoxInv5.Text = textBoxInv1.Text;
                }
            }
            if ((TextBox)textBoxInv6 != null)
            {
                if (textBoxInv6.Tag.ToString().ToUpper() == textBoxInv1.Tag.ToString().ToUpper())
                {
                    textBoxInv6.Text = textBoxInv1.Text;
                }
            }
            // Every column is recomputed, whatever its Tag or visibility, each with its own eight
            // boxes and grid. These calls come after the copying above, so they see the group's
            // updated inventory values.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Same copying for the second inventory box, checked against columns 1, 3, 4, 5 and 6.
        /// </summary>
        private void textBoxInv2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // As in the first handler, a Hidden box stops here while a Collapsed one continues.
            if (textBoxInv2.Visibility == Visibility.Hidden)
            {
                return;
            }
            if (textBoxInv2.Tag == null)
            {
                return;
            }

            // Copying back into column 1 also raises textBoxInv1_TextChanged where wired. One edit
            // can therefore set off the handlers of several group members, each ending in the six
            // CalculateMailingQTY calls.
            if ((TextBox)textBoxInv1 != null)
            {
                if (textBoxInv1.Tag.ToString().ToUpper() == textBoxInv2.Tag.ToString().ToUpper())
                {
                    textBoxInv1.Text = textBoxInv2.Text;
                }
            }
            if ((TextBox)textBoxInv3 != null)
            {
                if (textBoxInv3.Tag.ToString().ToUpper() == textBoxInv2.Tag.ToString().ToUpper())
                {
                    textBoxInv3.Text = textBoxInv2.Text;
                }
            }
            if ((TextBox)textBoxInv4 != null)
            {
                if (textBoxInv4.Tag.ToString().ToUpper() == textBoxInv2.Tag.ToString().ToUpper())
                {
                    textBoxInv4.Text = textBoxInv2.Text;
                }
            }
            if ((TextBox)textBoxInv5 != null)
            {
                if (textBoxInv5.Tag.ToString().ToUpper() == textBoxInv2.Tag.ToString().ToUpper())
                {
                    textBoxInv5.Text = textBoxInv2.Text;
                }
            }
            if ((TextBox)textBoxInv6 != null)
            {
                if (textBoxInv6.Tag.ToString().ToUpper() == textBoxInv2.Tag.ToString().ToUpper())
                {
                    textBoxInv6.Text = textBoxInv2.Text;
                }
            }
            // This is the same full six-column pass as in the first handler, whichever group was
            // edited.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Third inventory box version; its partners are columns 1, 2, 4, 5 and 6.
        /// </summary>
        private void textBoxInv3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textBoxInv3.Visibility == Visibility.Hidden)
            {
                return;
            }
            if (textBoxInv3.Tag == null)
            {
                return;
            }
            // Tag matching ignores case but not surrounding spaces, so "A" and "a " fall into
            // different groups here.
            if ((TextBox)textBoxInv1 != null)
            {
                if (textBoxInv1.Tag.ToString().ToUpper() == textBoxInv3.Tag.ToString().ToUpper())
                {
                    textBoxInv1.Text = textBoxInv3.Text;
                }
            }
            if ((TextBox)textBoxInv2 != null)
            {
                if (textBoxInv2.Tag.ToString().ToUpper() == textBoxInv3.Tag.ToString().ToUpper())
                {
                    textBoxInv2.Text = textBoxInv3.Text;
                }
            }
            if ((TextBox)textBoxInv4 != null)
            {
                if (textBoxInv4.Tag.ToString().ToUpper() == textBoxInv3.Tag.ToString().ToUpper())
                {
                    textBoxInv4.Text = textBoxInv3.Text;
                }
            }
            if ((TextBox)textBoxInv5 != null)
            {
                if (textBoxInv5.Tag.ToString().ToUpper() == textBoxInv3.Tag.ToString().ToUpper())
                {
                    textBoxInv5.Text = textBoxInv3.Text;
                }
            }
            if ((TextBox)textBoxInv6 != null)
            {
                if (textBoxInv6.Tag.ToString().ToUpper() == textBoxInv3.Tag.ToString().ToUpper())
                {
                    textBoxInv6.Text = textBoxInv3.Text;
                }
            }
            // All columns are recomputed after copying, in column order 1 to 6.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Fourth inventory box version; its partners are columns 1, 2, 3, 5 and 6.
        /// </summary>
        private void textBoxInv4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textBoxInv4.Visibility == Visibility.Hidden)
            {
                return;
            }
            if (textBoxInv4.Tag == null)
            {
                return;
            }
            // A partner with the same Tag but different case still receives the text here,
            // although CalculateInv would not count it in the group.
            if ((TextBox)textBoxInv1 != null)
            {
                if (textBoxInv1.Tag.ToString().ToUpper() == textBoxInv4.Tag.ToString().ToUpper())
                {
                    textBoxInv1.Text = textBoxInv4.Text;
                }
            }
            if ((TextBox)textBoxInv2 != null)
            {
                if (textBoxInv2.Tag.ToString().ToUpper() == textBoxInv4.Tag.ToString().ToUpper())
                {
                    textBoxInv2.Text = textBoxInv4.Text;
                }
            }
            if ((TextBox)textBoxInv3 != null)
            {
                if (textBoxInv3.Tag.ToString().ToUpper() == textBoxInv4.Tag.ToString().ToUpper())
                {
                    textBoxInv3.Text = textBoxInv4.Text;
                }
            }
            if ((TextBox)textBoxInv5 != null)
            {
                if (textBoxInv5.Tag.ToString().ToUpper() == textBoxInv4.Tag.ToString().ToUpper())
                {
                    textBoxInv5.Text = textBoxInv4.Text;
                }
            }
            if ((TextBox)textBoxInv6 != null)
            {
                if (textBoxInv6.Tag.ToString().ToUpper() == textBoxInv4.Tag.ToString().ToUpper())
                {
                    textBoxInv6.Text = textBoxInv4.Text;
                }
            }
            // Like the other handlers, this reruns all six columns even when only one group
            // changed.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
        #endregion Area Inv textbox changes
    }
}
