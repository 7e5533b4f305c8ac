/*
 * Checks the quantities, dates and weights typed into the EditEnvOrdersDlgNew window, where the
 * same set of controls repeats for six envelope rows numbered 1 to 6. Every check shows a
 * MessageBox and returns false at the first problem it finds, so the user sees one message at a
 * time. CheckSolo reads only control state. ValidateQTYIfDockInPrint adds up each row's
 * quantities, passes each total to LoadValidateDocketData, and then compares the entries in
 * m_val_dock_data_list against m_docket_xml_data, so those fields must be filled before it runs.
 * CheckWeightIfApplicable also stores the parsed weight in m_weight for the caller to read
 * afterwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System.Net.Http;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Walks the six rows in order and skips any row whose cbStock combo box is not Visible. In
        /// each visible row it first requires every quantity text box to pass IsNumber. It then
        /// applies the row's banner and print-date rules, and returns true only if no row fails.
        /// </summary>
        private bool CheckSolo()
        {
            // A row counts as active only when its stock combo box is Visible. Hidden or Collapsed
            // rows skip all quantity, banner and date checks.
            if (cbStock1.Visibility == Visibility.Visible)
            {
                int temp = ((EnvelopsStocks)cbStock1.SelectedItem).Id;
                // The six quantity fields are tested in a fixed order: solo, print only, addressed
                // mail, media distribution, fulfillment, MOBO. Only the first field that fails
                // produces a message.
                if (!IsNumber(textBoxSolo1.Text.Trim()))
                {
                    MessageBox.Show("Solo quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxPrintOnly1.Text.Trim()))
                {
                    MessageBox.Show("Print only quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxAddressedMail1.Text.Trim()))
                {
                    MessageBox.Show("Addressed mail oquantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMediaDistribution1.Text.Trim()))
                {
                    MessageBox.Show("Media distribution quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxFulfillment1.Text.Trim()))
                {
                    MessageBox.Show("Fullfillment quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMOBO1.Text.Trim()))
                {
                    MessageBox.Show("MOBO quantity has to be a number!");
                    return false;
                }

                int solo = 0;
                int.TryParse(textBoxSolo1.Text, out solo);

                // The print-date rule applies only when the row's grid is exactly Hidden. A
                // Visible or Collapsed dg1 skips it.
                if (dg1.Visibility == Visibility.Hidden)
                {
                    // Each quantity is re-parsed on its own here so that an empty or unparsable
                    // field counts as zero rather than blocking the date rule.
                    int po = 0, so = 0, am = 0, md = 0, mo = 0, ff = 0;

                    // After Trim, an empty box means zero. Otherwise Convert.ToInt32 parses the
                    // text, and a FormatException or OverflowException (for example "3000000000",
                    // which is above int.MaxValue) is caught and also yields zero.
                    if (textBoxPrintOnly1.Text.Trim() == string.Empty) { po = 0; }
                    else
                    {
                        try { po = Convert.ToInt32(textBoxPrintOnly1.Text.Trim()); }
                        catch { po = 0; }
                    }
                    if (textBoxSolo1.Text.Trim() == string.Empty) { so = 0; }
                    else
                    {
                        try { so = Convert.ToInt32(textBoxSolo1.Text.Trim()); }
                        catch { so = 0; }
                    }
                    if (textBoxAddressedMail1.Text.Trim() == string.Empty) { am = 0; }
                    else
                    {
                        try { am = Convert.ToInt32(textBoxAddressedMail1.Text.Trim()); }
                        catch { am = 0; }
                    }
                    if (textBoxMediaDistribution1.Text.Trim() == string.Empty) { md = 0; }
                    else
                    {
                        try { md = Convert.ToInt32(textBoxMediaDistribution1.Text.Trim()); }
                        catch { md = 0; }
                    }
                    if (textBoxMOBO1.Text.Trim() == string.Empty) { mo = 0; }
                    else
                    {
                        try { mo = Convert.ToInt32(textBoxMOBO1.Text.Trim()); }
                        catch { mo = 0; }
                    }
                    if (textBoxFulfillment1.Text.Trim() == string.Empty) { ff = 0; }
                    else
                    {
                        try { ff = Convert.ToInt32(textBoxFulfillment1.Text.Trim()); }
                        catch { ff = 0; }
                    }

                    // Any single positive quantity makes the row need a print date. For example po
                    // = 0, so = 500 and the rest 0 still requires DPDatePO1, while all zeros or
                    // all empty boxes skip the date check.
                    if (so > 0 || po > 0 || am > 0 || md > 0 || mo > 0 || ff > 0)
                    {
                        // The date requirement is skipped when lblSt1.Content compares equal to
                        // "C" under the object != operator. Any other content, including null,
                        // keeps the requirement.
                        if (lblSt1.Content != "C")
                        {
                            // Only the presence of a selected date is tested. Its value is not
                            // compared with any other date.
                            if (!DPDatePO1.SelectedDate.HasValue)
                            {
                                MessageBox.Show("Please select Print Required Date");
                                return false;
                            }
                        }
                    }
                }
            }

            // Row 2 repeats row 1's number checks and print-date rule against its own controls,
            // and adds a banner rule for solo quantities.
            if (cbStock2.Visibility == Visibility.Visible)
            {
                int temp = ((EnvelopsStocks)cbStock2.SelectedItem).Id;
                if (!IsNumber(textBoxSolo2.Text.Trim()))
                {
                    MessageBox.Show("Solo quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxPrintOnly2.Text.Trim()))
                {
                    MessageBox.Show("Print only quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxAddressedMail2.Text.Trim()))
                {
                    MessageBox.Show("Addressed mail oquantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMediaDistribution2.Text.Trim()))
                {
                    MessageBox.Show("Media distribution quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxFulfillment2.Text.Trim()))
                {
                    MessageBox.Show("Fullfillment quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMOBO2.Text.Trim()))
                {
                    MessageBox.Show("MOBO quantity has to be a number!");
                    return false;
                }

                // int.TryParse with the default integer style accepts surrounding whitespace, so
                // the untrimmed text parses the same as the trimmed text. A failed parse leaves
                // solo at 0, which turns off the banner rule below.
                int solo = 0;
                int.TryParse(textBoxSolo2.Text, out solo);

                // A positive solo quantity is rejected when the banner combo box has its fourth
                // entry (index 3) selected. With solo = 0 or any other index, the row passes this
                // rule.
                if (solo > 0 && (comBoxBanner2.SelectedIndex == 3))
                {
                    MessageBox.Show("For solo card banner must be selected (Value/Premium/Value Transition)");
                    return false;
                }

                // The same Hidden-only condition as row 1 decides whether this row's print date is
                // checked.
                if (dg2.Visibility == Visibility.Hidden)
                {
                    // These are parsed separately from solo above. Convert.ToInt32 does not accept
                    // surrounding spaces the way TryParse does, so the text is trimmed first and
                    // any failure becomes zero.
                    int po = 0, so = 0, am = 0, md = 0, mo = 0, ff = 0;

                    if (textBoxPrintOnly2.Text.Trim() == string.Empty) { po = 0; }
                    else
                    {
                        try { po = Convert.ToInt32(textBoxPrintOnly2.Text.Trim()); }
                        catch { po = 0; }
                    }
                    if (textBoxSolo2.Text.Trim() == string.Empty) { so = 0; }
                    else
                    {
                        try { so = Convert.ToInt32(textBoxSolo2.Text.Trim()); }
                        catch { so = 0; }
                    }
                    if (textBoxAddressedMail2.Text.Trim() == string.Empty) { am = 0; }
                    else
                    {
                        try { am = Convert.ToInt32(textBoxAddressedMail2.Text.Trim()); }
                        catch { am = 0; }
                    }
                    if (textBoxMediaDistribution2.Text.Trim() == string.Empty) { md = 0; }
                    else
                    {
                        try { md = Convert.ToInt32(textBoxMediaDistribution2.Text.Trim()); }
                        catch { md = 0; }
                    }
                    if (textBoxMOBO2.Text.Trim() == string.Empty) { mo = 0; }
                    else
                    {
                        try { mo = Convert.ToInt32(textBoxMOBO2.Text.Trim()); }
                        catch { mo = 0; }
                    }
                    if (textBoxFulfillment2.Text.Trim() == string.Empty) { ff = 0; }
                    else
                    {
                        try { ff = Convert.ToInt32(textBoxFulfillment2.Text.Trim()); }
                        catch { ff = 0; }
                    }

                    // Any positive quantity in row 2 makes DPDatePO2 mandatory, unless lblSt2
                    // passes the "C" comparison below.
                    if (so > 0 || po > 0 || am > 0 || md > 0 || mo > 0 || ff > 0)
                    {
                        // The same object-level comparison with "C" as in row 1, applied to row
                        // 2's status label.
                        if (lblSt2.Content != "C")
                        {
                            if (!DPDatePO2.SelectedDate.HasValue)
                            {
                                MessageBox.Show("Please select Print Required Date");
                                return false;
                            }
                        }
                    }
                }
            }

            // Row 3 follows row 2 exactly, using the controls that end in 3.
            if (cbStock3.Visibility == Visibility.Visible)
            {
                int temp = ((EnvelopsStocks)cbStock3.SelectedItem).Id;
                if (!IsNumber(textBoxSolo3.Text.Trim()))
                {
                    MessageBox.Show("Solo quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxPrintOnly3.Text.Trim()))
                {
                    MessageBox.Show("Print only quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxAddressedMail3.Text.Trim()))
                {
                    MessageBox.Show("Addressed mail oquantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMediaDistribution3.Text.Trim()))
                {
                    MessageBox.Show("Media distribution quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxFulfillment3.Text.Trim()))
                {
                    MessageBox.Show("Fullfillment quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMOBO3.Text.Trim()))
                {
                    MessageBox.Show("MOBO quantity has to be a number!");
                    return false;
                }

                int solo = 0;
                int.TryParse(textBoxSolo3.Text, out solo);

                // Row 3's banner rule: a positive solo with comBoxBanner3 at index 3 stops
                // validation.
                if (solo > 0 && (comBoxBanner3.SelectedIndex == 3))
                {
                    MessageBox.Show("For solo card banner must be selected (Value/Premium/Value Transition)");
                    return false;
                }

                // Date checking for row 3 happens only while dg3 is Hidden.
                if (dg3.Visibility == Visibility.Hidden)
                {
                    int po = 0, so = 0, am = 0, md = 0, mo = 0, ff = 0;

                    if (textBoxPrintOnly3.Text.Trim() == string.Empty) { po = 0; }
                    else
                    {
                        try { po = Convert.ToInt32(textBoxPrintOnly3.Text.Trim()); }
                        catch { po = 0; }
                    }
                    if (textBoxSolo3.Text.Trim() == string.Empty) { so = 0; }
                    else
                    {
                        try { so = Convert.ToInt32(textBoxSolo3.Text.Trim()); }
                        catch { so = 0; }
                    }
                    if (textBoxAddressedMail3.Text.Trim() == string.Empty) { am = 0; }
                    else
                    {
                        try { am = Convert.ToInt32(textBoxAddressedMail3.Text.Trim()); }
                        catch { am = 0; }
                    }
                    if (textBoxMediaDistribution3.Text.Trim() == string.Empty) { md = 0; }
                    else
                    {
                        try { md = Convert.ToInt32(textBoxMediaDistribution3.Text.Trim()); }
                        catch { md = 0; }
                    }
                    if (textBoxMOBO3.Text.Trim() == string.Empty) { mo = 0; }
                    else
                    {
                        try { mo = Convert.ToInt32(textBoxMOBO3.Text.Trim()); }
                        catch { mo = 0; }
                    }
                    if (textBoxFulfillment3.Text.Trim() == string.Empty) { ff = 0; }
                    else
                    {
                        try { ff = Convert.ToInt32(textBoxFulfillment3.Text.Trim()); }
                        catch { ff = 0; }
                    }

                    // Any positive row 3 quantity, together with lblSt3 not matching "C", requires
                    // DPDatePO3.
                    if (so > 0 || po > 0 || am > 0 || md > 0 || mo > 0 || ff > 0)
                    {
                        if (lblSt3.Content != "C")
                        {
                            if (!DPDatePO3.SelectedDate.HasValue)
                            {
                                MessageBox.Show("Please select Print Required Date");
                                return false;
                            }
                        }
                    }
                }
            }

            // Row 4 follows the same sequence: number checks, banner rule, then the conditional
            // print date.
            if (cbStock4.Visibility == Visibility.Visible)
            {
                int temp = ((EnvelopsStocks)cbStock4.SelectedItem).Id;
                if (!IsNumber(textBoxSolo4.Text.Trim()))
                {
                    MessageBox.Show("Solo quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxPrintOnly4.Text.Trim()))
                {
                    MessageBox.Show("Print only quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxAddressedMail4.Text.Trim()))
                {
                    MessageBox.Show("Addressed mail oquantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMediaDistribution4.Text.Trim()))
                {
                    MessageBox.Show("Media distribution quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxFulfillment4.Text.Trim()))
                {
                    MessageBox.Show("Fullfillment quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMOBO4.Text.Trim()))
                {
                    MessageBox.Show("MOBO quantity has to be a number!");
                    return false;
                }

                int solo = 0;
                int.TryParse(textBoxSolo4.Text, out solo);

                // A positive solo in row 4 with banner index 3 returns false before any date is
                // examined.
                if (solo > 0 && (comBoxBanner4.SelectedIndex == 3))
                {
                    MessageBox.Show("For solo card banner must be selected (Value/Premium/Value Transition)");
                    return false;
                }

                // While dg4 is Visible or Collapsed, row 4's print date is never required.
                if (dg4.Visibility == Visibility.Hidden)
                {
                    int po = 0, so = 0, am = 0, md = 0, mo = 0, ff = 0;

                    if (textBoxPrintOnly4.Text.Trim() == string.Empty) { po = 0; }
                    else
                    {
                        try { po = Convert.ToInt32(textBoxPrintOnly4.Text.Trim()); }
                        catch { po = 0; }
                    }
                    if (textBoxSolo4.Text.Trim() == string.Empty) { so = 0; }
                    else
                    {
                        try { so = Convert.ToInt32(textBoxSolo4.Text.Trim()); }
                        catch { so = 0; }
                    }
                    if (textBoxAddressedMail4.Text.Trim() == string.Empty) { am = 0; }
                    else
                    {
                        try { am = Convert.ToInt32(textBoxAddressedMail4.Text.Trim()); }
                        catch { am = 0; }
                    }
                    if (textBoxMediaDistribution4.Text.Trim() == string.Empty) { md = 0; }
                    else
                    {
                        try { md = Convert.ToInt32(textBoxMediaDistribution4.Text.Trim()); }
                        catch { md = 0; }
                    }
                    if (textBoxMOBO4.Text.Trim() == string.Empty) { mo = 0; }
                    else
                    {
                        try { mo = Convert.ToInt32(textBoxMOBO4.Text.Trim()); }
                        catch { mo = 0; }
                    }
                    if (textBoxFulfillment4.Text.Trim() == string.Empty) { ff = 0; }
                    else
                    {
                        try { ff = Convert.ToInt32(textBoxFulfillment4.Text.Trim()); }
                        catch { ff = 0; }
                    }

                    // Row 4 needs DPDatePO4 as soon as any of its six quantities is above zero and
                    // lblSt4 does not match "C".
                    if (so > 0 || po > 0 || am > 0 || md > 0 || mo > 0 || ff > 0)
                    {
                        if (lblSt4.Content != "C")
                        {
                            if (!DPDatePO4.SelectedDate.HasValue)
                            {
                                MessageBox.Show("Please select Print Required Date");
                                return false;
                            }
                        }
                    }
                }
            }

            // Row 5 uses the same sequence with the controls that end in 5.
            if (cbStock5.Visibility == Visibility.Visible)
            {
                int temp = ((EnvelopsStocks)cbStock5.SelectedItem).Id;
                if (!IsNumber(textBoxSolo5.Text.Trim()))
                {
                    MessageBox.Show("Solo quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxPrintOnly5.Text.Trim()))
                {
                    MessageBox.Show("Print only quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxAddressedMail5.Text.Trim()))
                {
                    MessageBox.Show("Addressed mail oquantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMediaDistribution5.Text.Trim()))
                {
                    MessageBox.Show("Media distribution quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxFulfillment5.Text.Trim()))
                {
                    MessageBox.Show("Fullfillment quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMOBO5.Text.Trim()))
                {
                    MessageBox.Show("MOBO quantity has to be a number!");
                    return false;
                }

                int solo = 0;
                int.TryParse(textBoxSolo5.Text, out solo);

                // Banner rule for row 5. A failed TryParse leaves solo at zero, so non-numeric
                // solo text cannot trigger it here.
                if (solo > 0 && (comBoxBanner5.SelectedIndex == 3))
                {
                    MessageBox.Show("For solo card banner must be selected (Value/Premium/Value Transition)");
                    return false;
                }

                // Row 5's print-date rule is tied to dg5 being exactly Hidden.
                if (dg5.Visibility == Visibility.Hidden)
                {
                    int po = 0, so = 0, am = 0, md = 0, mo = 0, ff = 0;

                    if (textBoxPrintOnly5.Text.Trim() == string.Empty) { po = 0; }
                    else
                    {
                        try { po = Convert.ToInt32(textBoxPrintOnly5.Text.Trim()); }
                        catch { po = 0; }
                    }
                    if (textBoxSolo5.Text.Trim() == string.Empty) { so = 0; }
                    else
                    {
                        try { so = Convert.ToInt32(textBoxSolo5.Text.Trim()); }
                        catch { so = 0; }
                    }
                    if (textBoxAddressedMail5.Text.Trim() == string.Empty) { am = 0; }
                    else
                    {
                        try { am = Convert.ToInt32(textBoxAddressedMail5.Text.Trim()); }
                        catch { am = 0; }
                    }
                    if (textBoxMediaDistribution5.Text.Trim() == string.Empty) { md = 0; }
                    else
                    {
                        try { md = Convert.ToInt32(textBoxMediaDistribution5.Text.Trim()); }
                        catch { md = 0; }
                    }
                    if (textBoxMOBO5.Text.Trim() == string.Empty) { mo = 0; }
                    else
                    {
                        try { mo = Convert.ToInt32(textBoxMOBO5.Text.Trim()); }
                        catch { mo = 0; }
                    }
                    if (textBoxFulfillment5.Text.Trim() == string.Empty) { ff = 0; }
                    else
                    {
                        try { ff = Convert.ToInt32(textBoxFulfillment5.Text.Trim()); }
                        catch { ff = 0; }
                    }

                    // A positive quantity in row 5 makes DPDatePO5 mandatory unless lblSt5 matches
                    // "C".
                    if (so > 0 || po > 0 || am > 0 || md > 0 || mo > 0 || ff > 0)
                    {
                        if (lblSt5.Content != "C")
                        {
                            if (!DPDatePO5.SelectedDate.HasValue)
                            {
                                MessageBox.Show("Please select Print Required Date");
                                return false;
                            }
                        }
                    }
                }
            }

            // Row 6 is the last row checked. A failure here returns false the same way as in
            // earlier rows.
            if (cbStock6.Visibility == Visibility.Visible)
            {
                int temp = ((EnvelopsStocks)cbStock6.SelectedItem).Id;
                if (!IsNumber(textBoxSolo6.Text.Trim()))
                {
                    MessageBox.Show("Solo quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxPrintOnly6.Text.Trim()))
                {
                    MessageBox.Show("Print only quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxAddressedMail6.Text.Trim()))
                {
                    MessageBox.Show("Addressed mail oquantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMediaDistribution6.Text.Trim()))
                {
                    MessageBox.Show("Media distribution quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxFulfillment6.Text.Trim()))
                {
                    MessageBox.Show("Fullfillment quantity has to be a number!");
                    return false;
                }
                if (!IsNumber(textBoxMOBO6.Text.Trim()))
                {
                    MessageBox.Show("MOBO quantity has to be a number!");
                    return false;
                }

                int solo = 0;
                int.TryParse(textBoxSolo6.Text, out solo);

                // Banner rule for row 6, identical to rows 2 to 5.
                if (solo > 0 && (comBoxBanner6.SelectedIndex == 3))
                {
                    MessageBox.Show("For solo card banner must be selected (Value/Premium/Value Transition)");
                    return false;
                }

                // Row 6's print date is checked only while dg6 is Hidden.
                if (dg6.Visibility == Visibility.Hidden)
                {
                    int po = 0, so = 0, am = 0, md = 0, mo = 0, ff = 0;

                    if (textBoxPrintOnly6.Text.Trim() == string.Empty) { po = 0; }
                    else
                    {
                        try { po = Convert.ToInt32(textBoxPrintOnly6.Text.Trim()); }
                        catch { po = 0; }
                    }
                    if (textBoxSolo6.Text.Trim() == string.Empty) { so = 0; }
                    else
                    {
                        try { so = Convert.ToInt32(textBoxSolo6.Text.Trim()); }
                        catch { so = 0; }
                    }
                    if (textBoxAddressedMail6.Text.Trim() == string.Empty) { am = 0; }
                    else
                    {
                        try { am = Convert.ToInt32(textBoxAddressedMail6.Text.Trim()); }
                        catch { am = 0; }
                    }
                    if (textBoxMediaDistribution6.Text.Trim() == string.Empty) { md = 0; }
                    else
                    {
                        try { md = Convert.ToInt32(textBoxMediaDistribution6.Text.Trim()); }
                        catch { md = 0; }
                    }
                    if (textBoxMOBO6.Text.Trim() == string.Empty) { mo = 0; }
                    else
                    {
                        try { mo = Convert.ToInt32(textBoxMOBO6.Text.Trim()); }
                        catch { mo = 0; }
                    }
                    if (textBoxFulfillment6.Text.Trim() == string.Empty) { ff = 0; }
                    else
                    {
                        try { ff = Convert.ToInt32(textBoxFulfillment6.Text.Trim()); }
                        catch { ff = 0; }
                    }

                    // Any positive row 6 quantity, with lblSt6 not matching "C", requires
                    // DPDatePO6.
                    if (so > 0 || po > 0 || am > 0 || md > 0 || mo > 0 || ff > 0)
                    {
                        if (lblSt6.Content != "C")
                        {
                            if (!DPDatePO6.SelectedDate.HasValue)
                            {
                                MessageBox.Show("Please select Print Required Date");
                                return false;
                            }
                        }
                    }
                }
            }
            // Reached only when every visible row passed, including when no row is visible at all.
            return true;
        }

        /// <summary>
        /// For each visible row whose docket number appears in m_existed_po_dockets, it totals the
        /// grid quantity and the six text-box quantities and passes that total to
        /// LoadValidateDocketData. It then compares each entry of m_val_dock_data_list with the
        /// printed quantity found in m_docket_xml_data.
        /// </summary>
        private bool ValidateQTYIfDockInPrint()
        {
            // A row is considered only when its docket text box is Visible and its trimmed text is
            // found in m_existed_po_dockets. Other rows add nothing here.
            if (textBoxGr1.Visibility == Visibility.Visible && m_existed_po_dockets.IndexOf(textBoxGr1.Text.Trim()) != -1)
            {
                int newQTY1 = 0;
                int originalQTY1 = 0;
                // The grid's existing total counts only while dg1 exists and is Visible. Otherwise
                // the original part of the sum is 0.
                if ((dg1 != null) && (dg1.Visibility == Visibility.Visible))
                {
                    originalQTY1 = GetTotalQty(dg1);
                }
                int ff1 = 0;
                int po1 = 0;
                int so1 = 0;
                int am1 = 0;
                int md1 = 0;
                int mo1 = 0;
                // Each text-box quantity that TryParse rejects, including an empty box, counts as
                // zero, so a bad field lowers the total instead of stopping the check.
                if (!int.TryParse(textBoxPrintOnly1.Text.Trim(), out po1)) { po1 = 0; }
                if (!int.TryParse(textBoxSolo1.Text.Trim(), out so1)) { so1 = 0; }
                if (!int.TryParse(textBoxAddressedMail1.Text.Trim(), out am1)) { am1 = 0; }
                if (!int.TryParse(textBoxMediaDistribution1.Text.Trim(), out md1)) { md1 = 0; }
                if (!int.TryParse(textBoxMOBO1.Text.Trim(), out mo1)) { mo1 = 0; }
                if (!int.TryParse(textBoxFulfillment1.Text.Trim(), out ff1)) { ff1 = 0; }

                // Example: grid total 2000, print only 500, solo 300, all others empty gives 2000
                // + 500 + 300 = 2800.
                newQTY1 = originalQTY1 + po1 + so1 + am1 + md1 + mo1 + ff1;
                // The docket text is converted with Convert.ToInt32, which throws rather than
                // returning false if the text is not an integer. The true flag is passed for every
                // row in this method.
                LoadValidateDocketData(Convert.ToInt32(textBoxGr1.Text.Trim()), newQTY1, true);
            }

            // Row 2 is summed the same way as row 1, using dg2 and the text boxes that end in 2.
            if (textBoxGr2.Visibility == Visibility.Visible && m_existed_po_dockets.IndexOf(textBoxGr2.Text.Trim()) != -1)
            {
                int newQTY2 = 0;
                int originalQTY2 = 0;
                if ((dg2 != null) && (dg2.Visibility == Visibility.Visible))
                {
                    originalQTY2 = GetTotalQty(dg2);
                }
                int po2 = 0;
                int so2 = 0;
                int am2 = 0;
                int md2 = 0;
                int mo2 = 0;
                int ff2 = 0;
                if (!int.TryParse(textBoxPrintOnly2.Text.Trim(), out po2)) { po2 = 0; }
                if (!int.TryParse(textBoxSolo2.Text.Trim(), out so2)) { so2 = 0; }
                if (!int.TryParse(textBoxAddressedMail2.Text.Trim(), out am2)) { am2 = 0; }
                if (!int.TryParse(textBoxMediaDistribution2.Text.Trim(), out md2)) { md2 = 0; }
                if (!int.TryParse(textBoxMOBO2.Text.Trim(), out mo2)) { mo2 = 0; }
                if (!int.TryParse(textBoxFulfillment2.Text.Trim(), out ff2)) { ff2 = 0; }
                // The grid total plus the six parsed quantities is handed to
                // LoadValidateDocketData together with row 2's docket number.
                newQTY2 = originalQTY2 + po2 + so2 + am2 + md2 + mo2 + ff2;
                LoadValidateDocketData(Convert.ToInt32(textBoxGr2.Text.Trim()), newQTY2, true);
            }

            // Row 3 is summed and passed on the same way, using its own docket text box and grid.
            if (textBoxGr3.Visibility == Visibility.Visible && m_existed_po_dockets.IndexOf(textBoxGr3.Text.Trim()) != -1)
            {
                int newQTY3 = 0;
                int originalQTY3 = 0;
                if ((dg3 != null) && (dg3.Visibility == Visibility.Visible))
                {
                    originalQTY3 = GetTotalQty(dg3);
                }
                int po3 = 0;
                int so3 = 0;
                int am3 = 0;
                int md3 = 0;
                int mo3 = 0;
                int ff3 = 0;
                if (!int.TryParse(textBoxPrintOnly3.Text.Trim(), out po3)) { po3 = 0; }
                if (!int.TryParse(textBoxSolo3.Text.Trim(), out so3)) { so3 = 0; }
                if (!int.TryParse(textBoxAddressedMail3.Text.Trim(), out am3)) { am3 = 0; }
                if (!int.TryParse(textBoxMediaDistribution3.Text.Trim(), out md3)) { md3 = 0; }
                if (!int.TryParse(textBoxMOBO3.Text.Trim(), out mo3)) { mo3 = 0; }
                if (!int.TryParse(textBoxFulfillment3.Text.Trim(), out ff3)) { ff3 = 0; }
                newQTY3 = originalQTY3 + po3 + so3 + am3 + md3 + mo3 + ff3;
                LoadValidateDocketData(Convert.ToInt32(textBoxGr3.Text.Trim()), newQTY3, true);
            }

            // Row 4 follows the same pattern, and contributes only when its docket number is known
            // in m_existed_po_dockets.
            if (textBoxGr4.Visibility == Visibility.Visible && m_existed_po_dockets.IndexOf(textBoxGr4.Text.Trim()) != -1)
            {
                int newQTY4 = 0;
                int originalQTY4 = 0;
                if ((dg4 != null) && (dg4.Visibility == Visibility.Visible))
                {
                    originalQTY4 = GetTotalQty(dg4);
                }
                int po4 = 0;
                int so4 = 0;
                int am4 = 0;
                int md4 = 0;
                int mo4 = 0;
                int ff4 = 0;
                if (!int.TryParse(textBoxPrintOnly4.Text.Trim(), out po4)) { po4 = 0; }
                if (!int.TryParse(textBoxSolo4.Text.Trim(), out so4)) { so4 = 0; }
                if (!int.TryParse(textBoxAddressedMail4.Text.Trim(), out am4)) { am4 = 0; }
                if (!int.TryParse(textBoxMediaDistribution4.Text.Trim(), out md4)) { md4 = 0; }
                if (!int.TryParse(textBoxMOBO4.Text.Trim(), out mo4)) { mo4 = 0; }
                if (!int.TryParse(textBoxFulfillment4.Text.Trim(), out ff4)) { ff4 = 0; }
                newQTY4 = originalQTY4 + po4 + so4 + am4 + md4 + mo4 + ff4;
                LoadValidateDocketData(Convert.ToInt32(textBoxGr4.Text.Trim()), newQTY4, true);
            }

            // Row 5 follows the same pattern, with dg5 supplying the original quantity while it is
            // Visible.
            if (textBoxGr5.Visibility == Visibility.Visible && m_existed_po_dockets.IndexOf(textBoxGr5.Text.Trim()) != -1)
            {
                int newQTY5 = 0;
                int originalQTY5 = 0;
                if ((dg5 != null) && (dg5.Visibility == Visibility.Visible))
                {
                    originalQTY5 = GetTotalQty(dg5);
                }
                int po5 = 0;
                int so5 = 0;
                int am5 = 0;
                int md5 = 0;
                int mo5 = 0;
                int ff5 = 0;
                if (!int.TryParse(textBoxPrintOnly5.Text.Trim(), out po5)) { po5 = 0; }
                if (!int.TryParse(textBoxSolo5.Text.Trim(), out so5)) { so5 = 0; }
                if (!int.TryParse(textBoxAddressedMail5.Text.Trim(), out am5)) { am5 = 0; }
                if (!int.TryParse(textBoxMediaDistribution5.Text.Trim(), out md5)) { md5 = 0; }
                if (!int.TryParse(textBoxMOBO5.Text.Trim(), out mo5)) { mo5 = 0; }
                if (!int.TryParse(textBoxFulfillment5.Text.Trim(), out ff5)) { ff5 = 0; }
                newQTY5 = originalQTY5 + po5 + so5 + am5 + md5 + mo5 + ff5;
                LoadValidateDocketData(Convert.ToInt32(textBoxGr5.Text.Trim()), newQTY5, true);
            }

            // Row 6 is the last row summed before the list comparison starts.
            if (textBoxGr6.Visibility == Visibility.Visible && m_existed_po_dockets.IndexOf(textBoxGr6.Text.Trim()) != -1)
            {
                int newQTY6 = 0;
                int originalQTY6 = 0;
                if ((dg6 != null) && (dg6.Visibility == Visibility.Visible))
                {
                    originalQTY6 = GetTotalQty(dg6);
                }
                int po6 = 0;
                int so6 = 0;
                int am6 = 0;
                int md6 = 0;
                int mo6 = 0;
                int ff6 = 0;
                if (!int.TryParse(textBoxPrintOnly6.Text.Trim(), out po6)) { po6 = 0; }
                if (!int.TryParse(textBoxSolo6.Text.Trim(), out so6)) { so6 = 0; }
                if (!int.TryParse(textBoxAddressedMail6.Text.Trim(), out am6)) { am6 = 0; }
                if (!int.TryParse(textBoxMediaDistribution6.Text.Trim(), out md6)) { md6 = 0; }
                if (!int.TryParse(textBoxMOBO6.Text.Trim(), out mo6)) { mo6 = 0; }
                if (!int.TryParse(textBoxFulfillment6.Text.Trim(), out ff6)) { ff6 = 0; }
                newQTY6 = originalQTY6 + po6 + so6 + am6 + md6 + mo6 + ff6;
                LoadValidateDocketData(Convert.ToInt32(textBoxGr6.Text.Trim()), newQTY6, true);
            }

            // This loop reads m_val_dock_data_list rather than the sums computed above, so those
            // sums reach the comparison only through whatever LoadValidateDocketData has recorded.
            foreach (var item in m_val_dock_data_list)
            {
                // The matching docket record is looked up by comparing its Docket string with the
                // entry's DocketNum converted to text. The first match wins.
                DocketPOXMLData docket = m_docket_xml_data.Where(p => p.Docket == item.DocketNum.ToString()).FirstOrDefault();
                // If an entry has no matching docket record, the whole method returns true at
                // once, so any later entries in the list are not examined.
                if (docket == null) return true;
                // Entries whose quantity has not changed are accepted even if they are below the
                // printed quantity.
                if (item.newQTY != item.OrigQTY)
                {
                    // Example: printed 5000, original 6000, new 4500 fails, while a new quantity
                    // of 5000 or more passes. Lowering to exactly the printed amount is allowed.
                    if (item.newQTY < docket.PrintedQty)
                    {
                        // The first failing entry is reported and ends the check. The printed
                        // quantity is passed as the first argument.
                        MakeErrorMessage(docket.PrintedQty, item.newQTY, item.DocketNum);
                        return false;
                    }
                }
            }
            // Reached when every entry either kept its quantity, stayed at or above the printed
            // quantity, or the loop found no entries.
            return true;
        }
        /// <summary>
        /// The orig parameter receives the printed quantity from the caller above, not the docket's
        /// earlier quantity, and the message labels it as "printed".
        /// </summary>
        private void MakeErrorMessage(int orig, int new_val, int docket)
        {
            // For docket 123 with new 4500 and printed 5000, this reads: For Printed docket 123
            // new quantity (4500) is less than printed (5000).
            MessageBox.Show("For Printed docket " + docket.ToString() + " new quantity (" + new_val.ToString() + ") is less than printed (" + orig.ToString() + ")");
        }

        /// <summary>
        /// Parses weightText into the m_weight field for every stock id. It enforces a valid
        /// positive weight only for stock ids 13 and 15, and returns true for all other ids
        /// whatever the text holds.
        /// </summary>
        private bool CheckWeightIfApplicable(int envelopeStockId, string weightText)
        {
            bool retVal = true;
            // Convert.ToDecimal uses the current culture. If it throws, m_weight keeps its
            // previous value and retVal becomes false, but only the two ids below act on that. A
            // null string converts to 0.
            try { m_weight = Convert.ToDecimal(weightText); } catch { retVal = false; }

            // Only these two stock ids make the weight mandatory. For example "abc" with id 7
            // still returns true.
            if ((envelopeStockId == 13) || (envelopeStockId == 15))
            {
                // Fails both on unparsable text and on a parsed weight of zero or less. For
                // example "0" and "-1.5" are rejected for id 13, while "0.25" passes.
                if (!retVal || m_weight <= 0.0M)
                {
                    MessageBox.Show(ErrorMsg.WeightError);
                    return false;
                }
            }

            // Non-matching stock ids end here with true, even though m_weight may have just been
            // set from weightText.
            return true;
        }
    }
}
