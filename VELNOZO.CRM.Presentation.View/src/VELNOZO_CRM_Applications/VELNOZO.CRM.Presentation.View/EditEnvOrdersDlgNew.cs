/*
 * Partial WPF dialog logic for six numbered order rows, each with a group text box, quantity text
 * boxes, an inventory check box and a data grid of EnvelopsOrderArea rows. CheckRunOut and
 * ValidateFinPart return false when the rows or the financial fields are not acceptable;
 * ValidateFinPart also shows a message box. The Solo and AddressedMail text-changed handlers share
 * one pipeline. They find every row whose print-only box carries the same Tag as the edited box
 * and total that group's quantities. They then either recompute inventory and financials or pass
 * the totals to RefreshData, and finally recompute the mailing quantity of all six rows.
 * Button_Click_1 replays the run-out check-box handlers for each stored sender that is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Utils;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Win32;
using Telerik.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Returns true when every visible group slot passes, and a hidden slot always passes. A
        /// visible slot passes if its group has no grid rows, has at least one row flagged IsRunOut
        /// or IsRunOutA, or has its checkBoxInvN checked. Example: textBoxGr1 and textBoxGr2 both
        /// read "A", dg1 is tagged "A" with two rows whose flags are all false, and both inventory
        /// boxes are unchecked. Both slots fail and the method returns false.
        /// </summary>
        private bool CheckRunOut(int flag)
        {
            // Holds the distinct trimmed group names of the visible slots. Two slots with the same
            // text share one entry, so their grids are pooled under one key.
            List<string> ghList = new List<string>();
            // Maps each group name to one bool per grid row, true when the row is run out by
            // either flag. Rows from every visible grid tagged with that name are appended in grid
            // order 1 to 6.
            Dictionary<string, List<bool>> ghListRunOut = new Dictionary<string, List<bool>>();

            // The Contains check keeps the names unique; without it the later Dictionary.Add would
            // throw ArgumentException when two slots hold the same text.
            if (textBoxGr1.Visibility == Visibility.Visible && !ghList.Contains(textBoxGr1.Text.Trim()))
            {
                ghList.Add(textBoxGr1.Text.Trim());
            }

            if (textBoxGr2.Visibility == Visibility.Visible && !ghList.Contains(textBoxGr2.Text.Trim()))
            {
                ghList.Add(textBoxGr2.Text.Trim());
            }

            if (textBoxGr3.Visibility == Visibility.Visible && !ghList.Contains(textBoxGr3.Text.Trim()))
            {
                ghList.Add(textBoxGr3.Text.Trim());
            }

            if (textBoxGr4.Visibility == Visibility.Visible && !ghList.Contains(textBoxGr4.Text.Trim()))
            {
                ghList.Add(textBoxGr4.Text.Trim());
            }

            if (textBoxGr5.Visibility == Visibility.Visible && !ghList.Contains(textBoxGr5.Text.Trim()))
            {
                ghList.Add(textBoxGr5.Text.Trim());
            }

            if (textBoxGr6.Visibility == Visibility.Visible && !ghList.Contains(textBoxGr6.Text.Trim()))
            {
                ghList.Add(textBoxGr6.Text.Trim());
            }

            // The inner blocks scan all six grids for each group, so a group can collect rows from
            // several grids.
            for (int ghIndex = 0; ghIndex < ghList.Count; ghIndex++)
            {
                List<bool> envList = new List<bool>();
                string ghIx = ghList[ghIndex];

                // Grids are matched to groups by Tag text, not by slot number, so dg1 can feed a
                // group typed into textBoxGr3. A hidden grid contributes nothing. Every visible
                // grid needs a non-null Tag for the ToString comparison.
                if (dg1.Visibility == Visibility.Visible && dg1.Tag.ToString() == ghIx)
                {
                    // ItemsSource is cast straight to List<EnvelopsOrderArea>, so the grid must be
                    // bound to that list type or the cast throws InvalidCastException.
                    List<EnvelopsOrderArea> envDataList = (List<EnvelopsOrderArea>)dg1.ItemsSource;

                    for (int envIx = 0; envIx < envDataList.Count; envIx++)
                    {
                        // A row counts as run out if either IsRunOut or IsRunOutA is set; one bool
                        // is recorded per row either way.
                        if (envDataList[envIx].IsRunOut || envDataList[envIx].IsRunOutA)
                        {
                            envList.Add(true);
                        }
                        else
                        {
                            envList.Add(false);
                        }
                    }
                }

                if (dg2.Visibility == Visibility.Visible && dg2.Tag.ToString() == ghIx)
                {
                    List<EnvelopsOrderArea> envDataList = (List<EnvelopsOrderArea>)dg2.ItemsSource;

                    for (int envIx = 0; envIx < envDataList.Count; envIx++)
                    {
                        if (envDataList[envIx].IsRunOut || envDataList[envIx].IsRunOutA)
                        {
                            envList.Add(true);
                        }
                        else
                        {
                            envList.Add(false);
                        }
                    }
                }

                if (dg3.Visibility == Visibility.Visible && dg3.Tag.ToString() == ghIx)
                {
                    List<EnvelopsOrderArea> envDataList = (List<EnvelopsOrderArea>)dg3.ItemsSource;

                    for (int envIx = 0; envIx < envDataList.Count; envIx++)
                    {
                        if (envDataList[envIx].IsRunOut || envDataList[envIx].IsRunOutA)
                        {
                            envList.Add(true);
                        }
                        else
                        {
                            envList.Add(false);
                        }
                    }
                }

                if (dg4.Visibility == Visibility.Visible && dg4.Tag.ToString() == ghIx)
                {
                    List<EnvelopsOrderArea> envDataList = (List<EnvelopsOrderArea>)dg4.ItemsSource;

                    for (int envIx = 0; envIx < envDataList.Count; envIx++)
                    {
                        if (envDataList[envIx].IsRunOut || envDataList[envIx].IsRunOutA)
                        {
                            envList.Add(true);
                        }
                        else
                        {
                            envList.Add(false);
                        }
                    }
                }

                if (dg5.Visibility == Visibility.Visible && dg5.Tag.ToString() == ghIx)
                {
                    List<EnvelopsOrderArea> envDataList = (List<EnvelopsOrderArea>)dg5.ItemsSource;

                    for (int envIx = 0; envIx < envDataList.Count; envIx++)
                    {
                        if (envDataList[envIx].IsRunOut || envDataList[envIx].IsRunOutA)
                        {
                            envList.Add(true);
                        }
                        else
                        {
                            envList.Add(false);
                        }
                    }
                }

                if (dg6.Visibility == Visibility.Visible && dg6.Tag.ToString() == ghIx)
                {
                    List<EnvelopsOrderArea> envDataList = (List<EnvelopsOrderArea>)dg6.ItemsSource;

                    for (int envIx = 0; envIx < envDataList.Count; envIx++)
                    {
                        if (envDataList[envIx].IsRunOut || envDataList[envIx].IsRunOutA)
                        {
                            envList.Add(true);
                        }
                        else
                        {
                            envList.Add(false);
                        }
                    }
                }

                // An empty envList is stored when no visible grid carries this group's tag, and
                // the second pass treats that as passing.
                ghListRunOut.Add(ghList[ghIndex], envList);
            }

            // No visible group text box means nothing to check, so the method returns true at
            // once.
            if (ghListRunOut.Count == 0)
            {
                return true;
            }

            // objName is reused by all six slot checks below, and each check reassigns it before
            // reading the dictionary.
            string objName = "";
            // These are the pass flags for the six slots. Each starts false and is set to true by
            // its block when that slot is acceptable.
            bool gr1 = false;
            bool gr2 = false;
            bool gr3 = false;
            bool gr4 = false;
            bool gr5 = false;
            bool gr6 = false;

            // Slot 1 passes if it is hidden, if its group has zero rows or any run-out row, or if
            // checkBoxInv1 is checked. The blocks for slots 2 to 6 repeat the same rule with their
            // own controls.
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                objName = textBoxGr1.Text.Trim();

                // The key is normally present because the dictionary was built from the same
                // trimmed texts. The else branch treats a missing key as passing.
                if (ghListRunOut.ContainsKey(objName))
                {
                    List<bool> booList = ghListRunOut[objName];

                    // A group with zero rows passes; otherwise the loop stops at the first run-out
                    // row, so one flagged row is enough.
                    if (booList.Count == 0)
                    {
                        gr1 = true;
                    }

                    for (int idx = 0; idx < booList.Count; idx++)
                    {
                        if (booList[idx])
                        {
                            gr1 = true;

                            break;
                        }
                    }
                }
                else
                {
                    gr1 = true;
                }

                // A checked inventory box overrides the run-out result. IsChecked.Value requires
                // IsChecked to hold a value, so a three-state check box left in the null state
                // would throw InvalidOperationException.
                if (checkBoxInv1.IsChecked.Value)
                {
                    gr1 = true;
                }
            }
            else
            {
                // Hidden slots are neutral, so the final AND depends only on the visible ones.
                gr1 = true;
            }

            // Slot 2: same rule, using textBoxGr2 and checkBoxInv2.
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                objName = textBoxGr2.Text.Trim();

                if (ghListRunOut.ContainsKey(objName))
                {
                    List<bool> booList = ghListRunOut[objName];

                    if (booList.Count == 0)
                    {
                        gr2 = true;
                    }

                    for (int idx = 0; idx < booList.Count; idx++)
                    {
                        if (booList[idx])
                        {
                            gr2 = true;

                            break;
                        }
                    }
                }
                else
                {
                    gr2 = true;
                }

                if (checkBoxInv2.IsChecked.Value)
                {
                    gr2 = true;
                }
            }
            else
            {
                gr2 = true;
            }

            // Slot 3: same rule, using textBoxGr3 and checkBoxInv3.
            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                objName = textBoxGr3.Text.Trim();

                if (ghListRunOut.ContainsKey(objName))
                {
                    List<bool> booList = ghListRunOut[objName];

                    if (booList.Count == 0)
                    {
                        gr3 = true;
                    }

                    for (int idx = 0; idx < booList.Count; idx++)
                    {
                        if (booList[idx])
                        {
                            gr3 = true;

                            break;
                        }
                    }
                }
                else
                {
                    gr3 = true;
                }

                if (checkBoxInv3.IsChecked.Value)
                {
                    gr3 = true;
                }
            }
            else
            {
                gr3 = true;
            }

            // Slot 4: same rule, using textBoxGr4 and checkBoxInv4.
            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                objName = textBoxGr4.Text.Trim();

                if (ghListRunOut.ContainsKey(objName))
                {
                    List<bool> booList = ghListRunOut[objName];

                    if (booList.Count == 0)
                    {
                        gr4 = true;
                    }

                    for (int idx = 0; idx < booList.Count; idx++)
                    {
                        if (booList[idx])
                        {
                            gr4 = true;

                            break;
                        }
                    }
                }
                else
                {
                    gr4 = true;
                }

                if (checkBoxInv4.IsChecked.Value)
                {
                    gr4 = true;
                }
            }
            else
            {
                gr4 = true;
            }

            // Slot 5: same rule, using textBoxGr5 and checkBoxInv5.
            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                objName = textBoxGr5.Text.Trim();

                if (ghListRunOut.ContainsKey(objName))
                {
                    List<bool> booList = ghListRunOut[objName];

                    if (booList.Count == 0)
                    {
                        gr5 = true;
                    }

                    for (int idx = 0; idx < booList.Count; idx++)
                    {
                        if (booList[idx])
                        {
                            gr5 = true;

                            break;
                        }
                    }
                }
                else
                {
                    gr5 = true;
                }

                if (checkBoxInv5.IsChecked.Value)
                {
                    gr5 = true;
                }
            }
            else
            {
                gr5 = true;
            }

            // Slot 6: same rule, using textBoxGr6 and checkBoxInv6.
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                objName = textBoxGr6.Text.Trim();

                if (ghListRunOut.ContainsKey(objName))
                {
                    List<bool> booList = ghListRunOut[objName];

                    if (booList.Count == 0)
                    {
                        gr6 = true;
                    }

                    for (int idx = 0; idx < booList.Count; idx++)
                    {
                        if (booList[idx])
                        {
                            gr6 = true;

                            break;
                        }
                    }
                }
                else
                {
                    gr6 = true;
                }

                if (checkBoxInv6.IsChecked.Value)
                {
                    gr6 = true;
                }
            }
            else
            {
                gr6 = true;
            }

            // All six flags must be true; a single failing visible slot makes the whole check
            // false.
            if (gr1 && gr2 && gr3 && gr4 && gr5 && gr6)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the financial text boxes in a fixed order and stops at the first bad one, showing
        /// a message box and returning false. Tracking, Shipping, GIS and Bill Amount may be left
        /// blank. The three rates and HST must parse, and a blank value there fails because Convert
        /// throws FormatException on an empty string.
        /// </summary>
        private bool ValidateFinPart()
        {
            if (textBoxTracking.Text.Trim() != string.Empty)
            {
                try
                {
                    // The parsed value is discarded; the call only tests the text. Values outside
                    // the Int32 range throw OverflowException, which the bare catch also reports
                    // as invalid. For example, "12345678901" fails.
                    Convert.ToInt32(textBoxTracking.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("The Tracking number must have empty or numeric value");

                    return false;
                }
            }

            try
            {
                // Decimal parsing follows the current culture's separators. textBoxRate,
                // textBoxPORate and textBoxSoloRate all show the same message on failure.
                Convert.ToDecimal(textBoxRate.Text.Trim());
            }
            catch
            {
                MessageBox.Show("The Rate is invalid.");

                return false;
            }

            try
            {
                // The PO rate is required, like the base rate.
                Convert.ToDecimal(textBoxPORate.Text.Trim());
            }
            catch
            {
                MessageBox.Show("The Rate is invalid.");

                return false;
            }

            try
            {
                // The solo rate is required, like the other two rates.
                Convert.ToDecimal(textBoxSoloRate.Text.Trim());
            }
            catch
            {
                MessageBox.Show("The Rate is invalid.");

                return false;
            }

            // Shipping is optional: it is parsed only when non-blank.
            if (textBoxShipping.Text.Trim() != string.Empty)
            {
                try
                {
                    Convert.ToDecimal(textBoxShipping.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("The Shipping value is invalid.");

                    return false;
                }
            }

            // GIS is optional: it is parsed only when non-blank.
            if (textBoxGIS.Text.Trim() != string.Empty)
            {
                try
                {
                    Convert.ToDecimal(textBoxGIS.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("The GIS value is invalid.");

                    return false;
                }
            }

            // HST has no blank check, so, unlike Shipping and GIS, it must hold a number.
            try
            {
                Convert.ToDecimal(textBoxHST.Text.Trim());
            }
            catch
            {
                MessageBox.Show("The HST value is invalid.");

                return false;
            }

            // Bill Amount is optional: it is parsed only when non-blank.
            if (textBoxBillAmount.Text.Trim() != string.Empty)
            {
                try
                {
                    Convert.ToDecimal(textBoxBillAmount.Text.Trim());
                }
                catch
                {
                    MessageBox.Show("The Bill Amount value is invalid.");

                    return false;
                }
            }

            // Reaching this point means every required value parsed and every optional value was
            // blank or parsed.
            return true;
        }

        /// <summary>
        /// Re-runs the run-out check-box click handlers, in slot order 1 to 6, for each slot whose
        /// stored sender field is set. Each handler receives that stored sender and null event
        /// args.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (m_sender1 != null)
            {
                checkBoxRunOut1_Click(m_sender1, null);
            }

            if (m_sender2 != null)
            {
                checkBoxRunOut2_Click(m_sender2, null);
            }

            if (m_sender3 != null)
            {
                checkBoxRunOut3_Click(m_sender3, null);
            }

            if (m_sender4 != null)
            {
                checkBoxRunOut4_Click(m_sender4, null);
            }

            if (m_sender5 != null)
            {
                checkBoxRunOut5_Click(m_sender5, null);
            }

            if (m_sender6 != null)
            {
                checkBoxRunOut6_Click(m_sender6, null);
            }
        }

        /// <summary>
        /// Recomputes a group's totals when a solo quantity changes. The edited box's Tag selects
        /// the group, and the six quantity boxes of every row in that group are summed. The
        /// inventory check box tied to the edited box then decides between inventory and financial
        /// recalculation or a grid refresh. Every row's mailing quantity is recomputed afterward.
        /// </summary>
        private void textBoxSolo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null sender, a hidden box or an untagged box ends the handler before any
            // recalculation, since the Tag is the group key.
            if (sender == null)
            {
                return;
            }

            if (((TextBox)sender).Visibility != Visibility.Visible)
            {
                return;
            }

            if (((TextBox)sender).Tag == null)
            {
                return;
            }

            // The sender's Name later picks the inventory check box. It must be one of
            // textBoxSolo1 to textBoxSolo6 for objectChkb to be assigned.
            string ctrl = ((TextBox)sender).Name;
            // The quantity lists are parallel: entry i of each belongs to the same row, which the
            // summing loop relies on. dgList is kept apart because only visible grids are added,
            // so it can be shorter.
            List<DataGrid> dgList = new List<DataGrid>();
            List<TextBox> priList = new List<TextBox>();
            List<TextBox> soloList = new List<TextBox>();
            List<TextBox> amList = new List<TextBox>();
            List<TextBox> mdList = new List<TextBox>();
            List<TextBox> moboList = new List<TextBox>();
            List<TextBox> fList = new List<TextBox>();
            // Rows whose textBoxPrintOnlyN Tag text equals this value are totalled together, so
            // several rows can form one group.
            string indexS = ((TextBox)sender).Tag.ToString();

            // Membership tests the print-only box's Tag and visibility, not the sender's own row.
            // Each textBoxPrintOnlyN therefore needs a Tag for ToString to succeed.
            if (textBoxPrintOnly1.Tag.ToString() == indexS && textBoxPrintOnly1.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly1);
                soloList.Add(textBoxSolo1);
                amList.Add(textBoxAddressedMail1);
                mdList.Add(textBoxMediaDistribution1);
                moboList.Add(textBoxMOBO1);
                fList.Add(textBoxFulfillment1);

                // A hidden grid is left out of dgList, but that row's quantities are still added
                // to the total.
                if (dg1.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg1);
                }
            }

            if (textBoxPrintOnly2.Tag.ToString() == indexS && textBoxPrintOnly2.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly2);
                soloList.Add(textBoxSolo2);
                amList.Add(textBoxAddressedMail2);
                mdList.Add(textBoxMediaDistribution2);
                moboList.Add(textBoxMOBO2);
                fList.Add(textBoxFulfillment2);

                if (dg2.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg2);
                }
            }

            if (textBoxPrintOnly3.Tag.ToString() == indexS && textBoxPrintOnly3.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly3);
                soloList.Add(textBoxSolo3);
                amList.Add(textBoxAddressedMail3);
                mdList.Add(textBoxMediaDistribution3);
                moboList.Add(textBoxMOBO3);
                fList.Add(textBoxFulfillment3);

                if (dg3.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg3);
                }
            }

            if (textBoxPrintOnly4.Tag.ToString() == indexS && textBoxPrintOnly4.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly4);
                soloList.Add(textBoxSolo4);
                amList.Add(textBoxAddressedMail4);
                mdList.Add(textBoxMediaDistribution4);
                moboList.Add(textBoxMOBO4);
                fList.Add(textBoxFulfillment4);

                if (dg4.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Tag.ToString() == indexS && textBoxPrintOnly5.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly5);
                soloList.Add(textBoxSolo5);
                amList.Add(textBoxAddressedMail5);
                mdList.Add(textBoxMediaDistribution5);
                moboList.Add(textBoxMOBO5);
                fList.Add(textBoxFulfillment5);

                if (dg5.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Tag.ToString() == indexS && textBoxPrintOnly6.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly6);
                soloList.Add(textBoxSolo6);
                amList.Add(textBoxAddressedMail6);
                mdList.Add(textBoxMediaDistribution6);
                moboList.Add(textBoxMOBO6);
                fList.Add(textBoxFulfillment6);

                if (dg6.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg6);
                }
            }

            // invQty ends up equal to the summed quantities of every row in the group.
            int invQty = 0;
            int qtySum = 0;

            for (int index = 0; index < priList.Count; index++)
            {
                int pri = 0;

                try
                {
                    // Blank or non-numeric text, or a value outside the Int32 range, counts as 0
                    // instead of stopping the sum.
                    pri = Convert.ToInt32(priList[index].Text.Trim());
                }
                catch
                {
                    pri = 0;
                }

                int solo = 0;

                try
                {
                    solo = Convert.ToInt32(soloList[index].Text.Trim());
                }
                catch
                {
                    solo = 0;
                }

                int amail = 0;

                try
                {
                    amail = Convert.ToInt32(amList[index].Text.Trim());
                }
                catch
                {
                    amail = 0;
                }

                int media = 0;

                try
                {
                    media = Convert.ToInt32(mdList[index].Text.Trim());
                }
                catch
                {
                    media = 0;
                }

                int mobo = 0;

                try
                {
                    mobo = Convert.ToInt32(moboList[index].Text.Trim());
                }
                catch
                {
                    mobo = 0;
                }

                int ful = 0;

                try
                {
                    ful = Convert.ToInt32(fList[index].Text.Trim());
                }
                catch
                {
                    ful = 0;
                }

                // Adds the row's six quantities. For example, row 1 with print-only "100", solo
                // "50" and the rest blank gives 150. Row 3 in the same group with print-only "200"
                // and solo "abc" gives 200, so qtySum becomes 350.
                qtySum = qtySum + pri + solo + amail + media + mobo + ful;
            }

            invQty = qtySum;

            // GetSumQty receives the group's visible grids and the quantity total, and its result
            // feeds CalculateRunOut. runOut is computed even when the checked branch below does
            // not use it.
            int dgSumQty = GetSumQty(dgList, invQty);
            int runOut = CalculateRunOut(dgSumQty);

            // objectChkb stays null unless the sender's name matches one of the six names below.
            CheckBox objectChkb = null;

            if (ctrl == "textBoxSolo1")
            {
                objectChkb = checkBoxInv1;
            }

            if (ctrl == "textBoxSolo2")
            {
                objectChkb = checkBoxInv2;
            }

            if (ctrl == "textBoxSolo3")
            {
                objectChkb = checkBoxInv3;
            }

            if (ctrl == "textBoxSolo4")
            {
                objectChkb = checkBoxInv4;
            }

            if (ctrl == "textBoxSolo5")
            {
                objectChkb = checkBoxInv5;
            }

            if (ctrl == "textBoxSolo6")
            {
                objectChkb = checkBoxInv6;
            }

            // When the inventory box is checked, CalculateInv runs with the trimmed group tag and
            // then RecalculateFinancial runs, in that order. Otherwise the group's grids, runOut
            // and the total go to RefreshData.
            if (objectChkb.IsChecked.Value)
            {
                CalculateInv(indexS.Trim());

                RecalculateFinancial();
            }
            else
            {
                RefreshData(dgList, runOut, invQty);
            }

            // The mailing quantity is recomputed for all six rows, not just this group's, on every
            // text change of a solo box. Each call gets the full set of boxes and the grid for its
            // own row.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }

        /// <summary>
        /// Runs the same pipeline as textBoxSolo1_TextChanged, wired to the addressed-mail boxes.
        /// Only the names compared when picking the inventory check box differ, so changes to the
        /// grouping or summing rules belong in both handlers to keep them consistent.
        /// </summary>
        private void textBoxAddressedMail1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            // A hidden box takes no part, matching the visibility test used when collecting group
            // rows.
            if (((TextBox)sender).Visibility != Visibility.Visible)
            {
                return;
            }

            if (((TextBox)sender).Tag == null)
            {
                return;
            }

            // The sender must be one of textBoxAddressedMail1 to textBoxAddressedMail6 for the
            // inventory check box lookup below to find a match.
            string ctrl = ((TextBox)sender).Name;
            List<DataGrid> dgList = new List<DataGrid>();
            List<TextBox> priList = new List<TextBox>();
            List<TextBox> soloList = new List<TextBox>();
            List<TextBox> amList = new List<TextBox>();
            List<TextBox> mdList = new List<TextBox>();
            List<TextBox> moboList = new List<TextBox>();
            List<TextBox> fList = new List<TextBox>();
            // The Tag text is the group key, matched against each textBoxPrintOnlyN Tag exactly as
            // in the solo handler.
            string indexS = ((TextBox)sender).Tag.ToString();

            if (textBoxPrintOnly1.Tag.ToString() == indexS && textBoxPrintOnly1.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly1);
                soloList.Add(textBoxSolo1);
                amList.Add(textBoxAddressedMail1);
                mdList.Add(textBoxMediaDistribution1);
                moboList.Add(textBoxMOBO1);
                fList.Add(textBoxFulfillment1);

                // Only visible grids are refreshed, but the row's quantities still count toward
                // the group total.
                if (dg1.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg1);
                }
            }

            if (textBoxPrintOnly2.Tag.ToString() == indexS && textBoxPrintOnly2.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly2);
                soloList.Add(textBoxSolo2);
                amList.Add(textBoxAddressedMail2);
                mdList.Add(textBoxMediaDistribution2);
                moboList.Add(textBoxMOBO2);
                fList.Add(textBoxFulfillment2);

                if (dg2.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg2);
                }
            }

            if (textBoxPrintOnly3.Tag.ToString() == indexS && textBoxPrintOnly3.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly3);
                soloList.Add(textBoxSolo3);
                amList.Add(textBoxAddressedMail3);
                mdList.Add(textBoxMediaDistribution3);
                moboList.Add(textBoxMOBO3);
                fList.Add(textBoxFulfillment3);

                if (dg3.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg3);
                }
            }

            if (textBoxPrintOnly4.Tag.ToString() == indexS && textBoxPrintOnly4.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly4);
                soloList.Add(textBoxSolo4);
                amList.Add(textBoxAddressedMail4);
                mdList.Add(textBoxMediaDistribution4);
                moboList.Add(textBoxMOBO4);
                fList.Add(textBoxFulfillment4);

                if (dg4.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg4);
                }
            }

            if (textBoxPrintOnly5.Tag.ToString() == indexS && textBoxPrintOnly5.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly5);
                soloList.Add(textBoxSolo5);
                amList.Add(textBoxAddressedMail5);
                mdList.Add(textBoxMediaDistribution5);
                moboList.Add(textBoxMOBO5);
                fList.Add(textBoxFulfillment5);

                if (dg5.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg5);
                }
            }

            if (textBoxPrintOnly6.Tag.ToString() == indexS && textBoxPrintOnly6.Visibility == Visibility.Visible)
            {
                priList.Add(textBoxPrintOnly6);
                soloList.Add(textBoxSolo6);
                amList.Add(textBoxAddressedMail6);
                mdList.Add(textBoxMediaDistribution6);
                moboList.Add(textBoxMOBO6);
                fList.Add(textBoxFulfillment6);

                if (dg6.Visibility == Visibility.Visible)
                {
                    dgList.Add(dg6);
                }
            }

            int invQty = 0;
            int qtySum = 0;

            // Sums every row in the group. For example, a group holding only row 2 with addressed
            // mail "300", MOBO "25" and the other boxes blank gives 325.
            for (int index = 0; index < priList.Count; index++)
            {
                int pri = 0;

                try
                {
                    // Each field parses independently, and any failure contributes 0, so one bad
                    // box does not discard the rest of the row.
                    pri = Convert.ToInt32(priList[index].Text.Trim());
                }
                catch
                {
                    pri = 0;
                }

                int solo = 0;

                try
                {
                    solo = Convert.ToInt32(soloList[index].Text.Trim());
                }
                catch
                {
                    solo = 0;
                }

                int amail = 0;

                try
                {
                    amail = Convert.ToInt32(amList[index].Text.Trim());
                }
                catch
                {
                    amail = 0;
                }

                int media = 0;

                try
                {
                    media = Convert.ToInt32(mdList[index].Text.Trim());
                }
                catch
                {
                    media = 0;
                }

                int mobo = 0;

                try
                {
                    mobo = Convert.ToInt32(moboList[index].Text.Trim());
                }
                catch
                {
                    mobo = 0;
                }

                int ful = 0;

                try
                {
                    ful = Convert.ToInt32(fList[index].Text.Trim());
                }
                catch
                {
                    ful = 0;
                }

                qtySum = qtySum + pri + solo + amail + media + mobo + ful;
            }

            invQty = qtySum;

            // The visible grids and the group total feed GetSumQty, whose result goes to
            // CalculateRunOut, as in the solo handler.
            int dgSumQty = GetSumQty(dgList, invQty);
            int runOut = CalculateRunOut(dgSumQty);

            CheckBox objectChkb = null;

            if (ctrl == "textBoxAddressedMail1")
            {
                objectChkb = checkBoxInv1;
            }

            if (ctrl == "textBoxAddressedMail2")
            {
                objectChkb = checkBoxInv2;
            }

            if (ctrl == "textBoxAddressedMail3")
            {
                objectChkb = checkBoxInv3;
            }

            if (ctrl == "textBoxAddressedMail4")
            {
                objectChkb = checkBoxInv4;
            }

            if (ctrl == "textBoxAddressedMail5")
            {
                objectChkb = checkBoxInv5;
            }

            if (ctrl == "textBoxAddressedMail6")
            {
                objectChkb = checkBoxInv6;
            }

            // A checked inventory box takes the inventory and financial path, while an unchecked
            // one hands the grids, runOut and total to RefreshData.
            if (objectChkb.IsChecked.Value)
            {
                CalculateInv(indexS.Trim());

                RecalculateFinancial();
            }
            else
            {
                RefreshData(dgList, runOut, invQty);
            }

            // The mailing quantity is recomputed for all six rows after every addressed-mail
            // change, whichever group was edited.
            CalculateMailingQTY(textBoxCustSize1, textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);
            CalculateMailingQTY(textBoxCustSize2, textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);
            CalculateMailingQTY(textBoxCustSize3, textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);
            CalculateMailingQTY(textBoxCustSize4, textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);
            CalculateMailingQTY(textBoxCustSize5, textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6, textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
        }
    }
}
