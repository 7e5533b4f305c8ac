/*
 * Handles events for a WPF user control whose handlers mostly repeat across six numbered slots of
 * markup controls. Check-box clicks show or hide a slot's labels and inputs and reset some texts,
 * while text-change handlers parse input as a decimal and warn when it fails to parse or is
 * negative, or for some boxes zero or less. Two check boxes and a format combo decide whether a
 * slot's size box is typed or filled from the chosen format. Run-out check boxes choose the area
 * combo's list, then call PostToCadence1. The class has no fields, and where one slot's handlers
 * share a control, the latest one wins.
 */
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModels;
using Spaxsys.Controls;
using MailService;
using VELNOZO.CRM.Domain.Entities;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep2.xaml
    /// </summary>
    public partial class AddEnvMailingsStep2 : UserControl
    {
        /// <summary>
        /// Builds the control; the named controls that every handler below reads and writes are
        /// created by the markup load in this constructor, not by the class itself.
        /// </summary>
        public AddEnvMailingsStep2()
        {
            // Must finish before any handler can run: it loads the markup, creates the named
            // controls and attaches the declared handlers, so until it returns the control
            // references used below are unset.
            InitializeComponent();
        }

        #region First Banner

        /// <summary>
        /// Shows or hides slot 1's banner group: the format combo, its four labels and the two text
        /// boxes. Both branches reset textBoxGr1 to "0", so an uncheck and recheck discards what
        /// was typed there, while textBoxWeight1 keeps its text because only its visibility
        /// changes.
        /// </summary>
        private void cbBanner1_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast yields null when the event comes from anything other than a CheckBox,
            // and the early return then leaves every control untouched.
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            // IsChecked is a nullable bool; comparing with true sends both false and the
            // indeterminate null state to the hide branch.
            if (checkbox.IsChecked == true)
            {
                comboBoxBanner1.Visibility = Visibility.Visible;
                lblGr1.Visibility = Visibility.Visible;
                lblWeight1.Visibility = Visibility.Visible;
                lblg1.Visibility = Visibility.Visible;
                // lblProitOnly1 is also shown and hidden by checkBoxInv1_Click, so its visibility
                // follows whichever of the two check boxes was clicked last; for example, checking
                // this box and then unchecking the invoice box hides the label while the banner
                // group stays visible.
                lblProitOnly1.Visibility = Visibility.Visible;
                textBoxGr1.Visibility = Visibility.Visible;
                // Assigning Text raises TextChanged, so whatever validator the markup attaches to
                // this box runs on the value "0" each time this check box is clicked.
                textBoxGr1.Text = "0";
                textBoxWeight1.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the controls' layout space, so the surrounding
                // layout does not shift when the group disappears.
                comboBoxBanner1.Visibility = Visibility.Hidden;
                lblGr1.Visibility = Visibility.Hidden;
                lblWeight1.Visibility = Visibility.Hidden;
                lblg1.Visibility = Visibility.Hidden;
                lblProitOnly1.Visibility = Visibility.Hidden;
                textBoxGr1.Visibility = Visibility.Hidden;
                // The reset also happens on hide, so a hidden Gr box never keeps a typed value in
                // its Text while the group is off.
                textBoxGr1.Text = "0";
                textBoxWeight1.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Second Banner

        /// <summary>
        /// Same steps as cbBanner1_Click for the slot 2 controls; here the label shared with the
        /// invoice toggle is lblPrintOnly2, which checkBoxInv2_Click also shows and hides.
        /// </summary>
        private void cbBanner2_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                comboBoxBanner2.Visibility = Visibility.Visible;
                lblGr2.Visibility = Visibility.Visible;
                lblWeight2.Visibility = Visibility.Visible;
                lblg2.Visibility = Visibility.Visible;
                // Written by checkBoxInv2_Click as well; the later click of the two check boxes
                // decides whether this label is visible.
                lblPrintOnly2.Visibility = Visibility.Visible;
                textBoxGr2.Visibility = Visibility.Visible;
                // Reset on every click of this check box, checked or not, so textBoxGr2 always
                // restarts at "0".
                textBoxGr2.Text = "0";
                textBoxWeight2.Visibility = Visibility.Visible;
            }
            else
            {
                // Hiding does not clear comboBoxBanner2's selection, so a format picked earlier
                // stays selected while the group is hidden and is still there when it reappears.
                comboBoxBanner2.Visibility = Visibility.Hidden;
                lblGr2.Visibility = Visibility.Hidden;
                lblWeight2.Visibility = Visibility.Hidden;
                lblg2.Visibility = Visibility.Hidden;
                lblPrintOnly2.Visibility = Visibility.Hidden;
                textBoxGr2.Visibility = Visibility.Hidden;
                textBoxGr2.Text = "0";
                textBoxWeight2.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Third Banner

        /// <summary>
        /// Slot 3 copy of the banner toggle; lblPrintOnly3 is the label it shares with
        /// checkBoxInv3_Click.
        /// </summary>
        private void cbBanner3_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                comboBoxBanner3.Visibility = Visibility.Visible;
                lblGr3.Visibility = Visibility.Visible;
                lblWeight3.Visibility = Visibility.Visible;            
                lblg3.Visibility = Visibility.Visible;
                // Shared with checkBoxInv3_Click, so unchecking either check box hides this label
                // even if the other is still checked.
                lblPrintOnly3.Visibility = Visibility.Visible;
                textBoxGr3.Visibility = Visibility.Visible;
                textBoxGr3.Text = "0";
                textBoxWeight3.Visibility = Visibility.Visible;
            }
            else
            {
                comboBoxBanner3.Visibility = Visibility.Hidden;
                lblGr3.Visibility = Visibility.Hidden;
                lblWeight3.Visibility = Visibility.Hidden;
                lblg3.Visibility = Visibility.Hidden;
                lblPrintOnly3.Visibility = Visibility.Hidden;
                textBoxGr3.Visibility = Visibility.Hidden;
                // Reset on hide as on show, keeping textBoxGr3 at "0" whenever its group is not in
                // use.
                textBoxGr3.Text = "0";
                textBoxWeight3.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Fourth Banner

        /// <summary>
        /// Slot 4 copy of the banner toggle; apart from the numbered control names its steps match
        /// cbBanner1_Click.
        /// </summary>
        private void cbBanner4_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                comboBoxBanner4.Visibility = Visibility.Visible;
                lblGr4.Visibility = Visibility.Visible;
                lblWeight4.Visibility = Visibility.Visible;
                lblg4.Visibility = Visibility.Visible;
                // lblPrintOnly4 is also written by checkBoxInv4_Click; the most recent of the two
                // clicks decides its visibility.
                lblPrintOnly4.Visibility = Visibility.Visible;
                textBoxGr4.Visibility = Visibility.Visible;
                textBoxGr4.Text = "0";
                textBoxWeight4.Visibility = Visibility.Visible;
            }
            else
            {
                // Only visibility changes here: the combo's selection and the size text it wrote
                // into textBoxCustSize4 both survive while the group is hidden.
                comboBoxBanner4.Visibility = Visibility.Hidden;                
                lblGr4.Visibility = Visibility.Hidden;
                lblWeight4.Visibility = Visibility.Hidden;               
                lblg4.Visibility = Visibility.Hidden;
                lblPrintOnly4.Visibility = Visibility.Hidden;
                textBoxGr4.Visibility = Visibility.Hidden;
                textBoxGr4.Text = "0";
                textBoxWeight4.Visibility = Visibility.Hidden;                
            }
        }

        #endregion

        #region Fifth Banner

        /// <summary>
        /// Slot 5 copy of the banner toggle, using the slot 5 combo, labels and text boxes.
        /// </summary>
        private void cbBanner5_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                comboBoxBanner5.Visibility = Visibility.Visible;
                lblGr5.Visibility = Visibility.Visible;
                lblWeight5.Visibility = Visibility.Visible;
                lblg5.Visibility = Visibility.Visible;
                // Shared with checkBoxInv5_Click, which sets the same Visibility property on this
                // label.
                lblPrintOnly5.Visibility = Visibility.Visible;
                textBoxGr5.Visibility = Visibility.Visible;
                textBoxGr5.Text = "0";
                textBoxWeight5.Visibility = Visibility.Visible;
            }
            else
            {
                comboBoxBanner5.Visibility = Visibility.Hidden;
                lblGr5.Visibility = Visibility.Hidden;
                lblWeight5.Visibility = Visibility.Hidden;
                lblg5.Visibility = Visibility.Hidden;
                lblPrintOnly5.Visibility = Visibility.Hidden;
                textBoxGr5.Visibility = Visibility.Hidden;
                textBoxGr5.Text = "0";
                // textBoxWeight5 only changes visibility, so its text is kept across hide and
                // show, unlike textBoxGr5 above.
                textBoxWeight5.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Sixth Banner

        /// <summary>
        /// Slot 6 copy of the banner toggle, the last of the six numbered banner groups.
        /// </summary>
        private void cbBanner6_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                comboBoxBanner6.Visibility = Visibility.Visible;
                lblGr6.Visibility = Visibility.Visible;
                lblWeight6.Visibility = Visibility.Visible;
                lblg6.Visibility = Visibility.Visible;
                // Shared with checkBoxInv6_Click; the later click wins.
                lblPrintOnly6.Visibility = Visibility.Visible;
                textBoxGr6.Visibility = Visibility.Visible;
                textBoxGr6.Text = "0";
                textBoxWeight6.Visibility = Visibility.Visible;
            }
            else
            {
                comboBoxBanner6.Visibility = Visibility.Hidden;
                lblGr6.Visibility = Visibility.Hidden;
                lblWeight6.Visibility = Visibility.Hidden;
                lblg6.Visibility = Visibility.Hidden;
                lblPrintOnly6.Visibility = Visibility.Hidden;
                textBoxGr6.Visibility = Visibility.Hidden;
                // As in the other slots, the Gr box is forced back to "0" whenever this check box
                // is clicked.
                textBoxGr6.Text = "0";
                textBoxWeight6.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region PostalDocument

        /// <summary>
        /// Shows or hides slot 1's invoice group. On either branch textBoxSolo1 is reset to "1" and
        /// textBoxPrintOnly1 to "0"; textBoxInv1 and textBoxCustSize1 only change visibility, so
        /// their texts survive an uncheck and recheck.
        /// </summary>
        private void checkBoxInv1_Click(object sender, RoutedEventArgs e)
        {
            // The as-cast is null for a non-CheckBox sender, and the handler then returns without
            // touching any control.
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                textBoxInv1.Visibility = Visibility.Visible;
                // The same label cbBanner1_Click toggles, so showing the invoice group also
                // reveals it even when the banner check box is unchecked.
                lblProitOnly1.Visibility = Visibility.Visible;
                lblSolo1.Visibility = Visibility.Visible;
                lblCustSize1.Visibility = Visibility.Visible;
                textBoxSolo1.Visibility = Visibility.Visible;
                // Assigning Text raises TextChanged; "1" parses to 1, which passes the
                // greater-than-zero check in textBoxSolo1_TextChanged.
                textBoxSolo1.Text = "1";
                // The custom size box's text is driven by the H and APT check boxes and the format
                // combo, not by this handler.
                textBoxCustSize1.Visibility = Visibility.Visible;
                textBoxPrintOnly1.Visibility = Visibility.Visible;
                // Restarts the print-only box at "0" on every click of this check box, whichever
                // branch runs.
                textBoxPrintOnly1.Text = "0";
            }
            else
            {
                // Hides the same seven controls the show branch reveals and applies the same two
                // text resets, so each branch leaves the slot's texts in one known state.
                textBoxInv1.Visibility = Visibility.Hidden;
                lblProitOnly1.Visibility = Visibility.Hidden;
                lblSolo1.Visibility = Visibility.Hidden;
                textBoxSolo1.Visibility = Visibility.Hidden;
                textBoxSolo1.Text = "1";
                lblCustSize1.Visibility = Visibility.Hidden;
                textBoxCustSize1.Visibility = Visibility.Hidden;
                textBoxPrintOnly1.Visibility = Visibility.Hidden;
                textBoxPrintOnly1.Text = "0";

            }
        }

        /// <summary>
        /// Slot 2 invoice toggle; identical to checkBoxInv1_Click apart from the numbered control
        /// names.
        /// </summary>
        private void checkBoxInv2_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                textBoxInv2.Visibility = Visibility.Visible;
                // Shared with cbBanner2_Click; either handler can hide this label regardless of
                // the other check box.
                lblPrintOnly2.Visibility = Visibility.Visible;
                lblSolo2.Visibility = Visibility.Visible;
                lblCustSize2.Visibility = Visibility.Visible;
                textBoxSolo2.Visibility = Visibility.Visible;
                // The solo default of "1" is written again on every click, dropping any value
                // typed earlier.
                textBoxSolo2.Text = "1";
                textBoxCustSize2.Visibility = Visibility.Visible;
                textBoxPrintOnly2.Visibility = Visibility.Visible;
                 textBoxPrintOnly2.Text = "0";
            }
            else
            {
                textBoxInv2.Visibility = Visibility.Hidden;
                lblPrintOnly2.Visibility = Visibility.Hidden;
                lblSolo2.Visibility = Visibility.Hidden;
                textBoxSolo2.Visibility = Visibility.Hidden;
                textBoxSolo2.Text = "1";
                lblCustSize2.Visibility = Visibility.Hidden;
                textBoxCustSize2.Visibility = Visibility.Hidden;
                textBoxPrintOnly2.Visibility = Visibility.Hidden;
                textBoxPrintOnly2.Text = "0";
            }
        }

        /// <summary>
        /// Slot 3 invoice toggle, same seven controls and same "1" and "0" resets as slot 1.
        /// </summary>
        private void checkBoxInv3_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                textBoxInv3.Visibility = Visibility.Visible;

                // Also toggled by cbBanner3_Click, so this label's state is whichever of the two
                // handlers ran last.
                lblPrintOnly3.Visibility = Visibility.Visible;
                lblSolo3.Visibility = Visibility.Visible;
                lblCustSize3.Visibility = Visibility.Visible;
                textBoxSolo3.Visibility = Visibility.Visible;
                textBoxSolo3.Text = "1";
                textBoxCustSize3.Visibility = Visibility.Visible;
                textBoxPrintOnly3.Visibility = Visibility.Visible;
                textBoxPrintOnly3.Text = "0";
            }
            else
            {
                textBoxInv3.Visibility = Visibility.Hidden;
                lblPrintOnly3.Visibility = Visibility.Hidden;
                lblSolo3.Visibility = Visibility.Hidden;
                textBoxSolo3.Visibility = Visibility.Hidden;
                // The hide branch resets the solo box too, so a later show starts from "1" again.
                textBoxSolo3.Text = "1";
                lblCustSize3.Visibility = Visibility.Hidden;
                textBoxCustSize3.Visibility = Visibility.Hidden;
                textBoxPrintOnly3.Visibility = Visibility.Hidden;
                textBoxPrintOnly3.Text = "0";
            }
        }

        /// <summary>
        /// Slot 4 invoice toggle, matching checkBoxInv1_Click step for step.
        /// </summary>
        private void checkBoxInv4_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                textBoxInv4.Visibility = Visibility.Visible;
                // lblPrintOnly4 is shared with cbBanner4_Click.
                lblPrintOnly4.Visibility = Visibility.Visible;
                lblSolo4.Visibility = Visibility.Visible;
                lblCustSize4.Visibility = Visibility.Visible;
                textBoxSolo4.Visibility = Visibility.Visible;
                textBoxSolo4.Text = "1";
                textBoxCustSize4.Visibility = Visibility.Visible;
                 textBoxPrintOnly4.Visibility = Visibility.Visible;
                 textBoxPrintOnly4.Text = "0";
            }
            else
            {
                textBoxInv4.Visibility = Visibility.Hidden;
                lblPrintOnly4.Visibility = Visibility.Hidden;
                lblSolo4.Visibility = Visibility.Hidden;
                textBoxSolo4.Visibility = Visibility.Hidden;
                textBoxSolo4.Text = "1";
                lblCustSize4.Visibility = Visibility.Hidden;
                textBoxCustSize4.Visibility = Visibility.Hidden;
                textBoxPrintOnly4.Visibility = Visibility.Hidden;
                textBoxPrintOnly4.Text = "0";
            }
        }

        /// <summary>
        /// Slot 5 invoice toggle, matching checkBoxInv1_Click step for step.
        /// </summary>
        private void checkBoxInv5_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                textBoxInv5.Visibility = Visibility.Visible;
                // lblPrintOnly5 is shared with cbBanner5_Click.
                lblPrintOnly5.Visibility = Visibility.Visible;

                lblSolo5.Visibility = Visibility.Visible;
                lblCustSize5.Visibility = Visibility.Visible;
                textBoxSolo5.Visibility = Visibility.Visible;
                textBoxSolo5.Text = "1";
                textBoxCustSize5.Visibility = Visibility.Visible;
               textBoxPrintOnly5.Visibility = Visibility.Visible;
                textBoxPrintOnly5.Text = "0";
            }
            else
            {
                textBoxInv5.Visibility = Visibility.Hidden;
                lblPrintOnly5.Visibility = Visibility.Hidden;
                lblSolo5.Visibility = Visibility.Hidden;
                textBoxSolo5.Visibility = Visibility.Hidden;
                textBoxSolo5.Text = "1";
                lblCustSize5.Visibility = Visibility.Hidden;
                textBoxCustSize5.Visibility = Visibility.Hidden;
                textBoxPrintOnly5.Visibility = Visibility.Hidden;
                textBoxPrintOnly5.Text = "0";
            }
        }

        /// <summary>
        /// Slot 6 invoice toggle, the last of the six invoice groups.
        /// </summary>
        private void checkBoxInv6_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            if (checkbox == null)
                return;
            if (checkbox.IsChecked == true)
            {
                textBoxInv6.Visibility = Visibility.Visible;

                // lblPrintOnly6 is shared with cbBanner6_Click.
                lblPrintOnly6.Visibility = Visibility.Visible;
                lblSolo6.Visibility = Visibility.Visible;
                lblCustSize6.Visibility = Visibility.Visible;
                textBoxSolo6.Visibility = Visibility.Visible;
                textBoxSolo6.Text = "1";
                textBoxCustSize6.Visibility = Visibility.Visible;
               textBoxPrintOnly6.Visibility = Visibility.Visible;
                textBoxPrintOnly6.Text = "0";
            }
            else
            {
                textBoxInv6.Visibility = Visibility.Hidden;
                lblPrintOnly6.Visibility = Visibility.Hidden;
                lblSolo6.Visibility = Visibility.Hidden;
                textBoxSolo6.Visibility = Visibility.Hidden;
                textBoxSolo6.Text = "1";
                lblCustSize6.Visibility = Visibility.Hidden;
                textBoxCustSize6.Visibility = Visibility.Hidden;
                textBoxPrintOnly6.Visibility = Visibility.Hidden;
                textBoxPrintOnly6.Text = "0";
            }
        }
        #endregion

        /// <summary>
        /// Validates slot 1's Gr box on each text change. It reads the box from sender, lets
        /// partial input through, and otherwise requires a decimal greater than zero; a failure
        /// only shows a warning, leaving the text as typed and every other control unchanged.
        /// </summary>
        private void textBoxGr1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Precondition: the sender must be a TextBox, since the cast result is dereferenced on
            // the next line without a null check.
            var text = sender as TextBox;
            // Empty text, a lone minus and "-0" are treated as input still being typed and pass
            // silently; without this, clearing the box or starting to type a negative number would
            // alert at once, and "-0" would parse to 0 and fail the rule below.
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            // decimal.TryParse uses the current culture and accepts signs, decimal and group
            // separators but not exponents. Examples: "2.5" with a dot separator gives 2.5 and
            // passes; "0" gives 0 and fails; "-3" fails; "1e3" and numbers beyond the decimal
            // range do not parse and fail.
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                // The warning is the only effect; the return that follows ends the handler exactly
                // as falling through would.
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Carries no slot number and works only through sender, so the markup can attach it to any
        /// weight box; its rule matches the Gr validators: a decimal greater than zero, with empty,
        /// "-" and "-0" skipped.
        /// </summary>
        private void textBoxWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Slot 2 Gr box; same skip tokens and greater-than-zero rule as textBoxGr1_TextChanged.
        /// </summary>
        private void textBoxGr2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Slot 3 Gr box. With en-US settings the comma is a group separator, so "0,5" parses to 5
        /// and passes, while "0.5" parses to 0.5.
        /// </summary>
        private void textBoxGr3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Slot 4 Gr box; "12" passes, "-12" reaches TryParse as a negative value and warns.
        /// </summary>
        private void textBoxGr4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Slot 5 Gr box; text with letters such as "5kg" does not parse and shows the warning.
        /// </summary>
        private void textBoxGr5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Slot 6 Gr box, the last of the six Gr validators, with the same rule.
        /// </summary>
        private void textBoxGr6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        #region LabelWeight
        /// <summary>
        /// Print-only validator for slot 1: same greater-than-zero rule as the Gr boxes, so "10"
        /// passes, "-" is skipped as unfinished input and "-10" warns.
        /// </summary>
        private void textBoxPrintOnly1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }

        /// <summary>
        /// Print-only validator for slot 2, identical in rule and message to slot 1.
        /// </summary>
        private void textBoxPrintOnly2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }

        /// <summary>
        /// Print-only validator for slot 3; whitespace around the digits is allowed by the default
        /// number style, so " 7 " parses to 7.
        /// </summary>
        private void textBoxPrintOnly3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }

        /// <summary>
        /// Print-only validator for slot 4, same rule.
        /// </summary>
        private void textBoxPrintOnly4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }

        /// <summary>
        /// Print-only validator for slot 5, same rule.
        /// </summary>
        private void textBoxPrintOnly5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }


        /// <summary>
        /// Print-only validator for slot 6, same rule.
        /// </summary>
        private void textBoxPrintOnly6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }

        #endregion

        #region solo
        /// <summary>
        /// Validator for slot 1's solo box, which checkBoxInv1_Click sets to "1"; that default
        /// passes the greater-than-zero rule, as would "3" or "0.25", while "0" and "-1" bring up
        /// the warning.
        /// </summary>
        private void textBoxSolo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Solo validator for slot 2, same rule as slot 1.
        /// </summary>
        private void textBoxSolo2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Solo validator for slot 3; fractional input such as "1.5" is accepted, since the value
        /// is parsed as a decimal, not an integer.
        /// </summary>
        private void textBoxSolo3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Solo validator for slot 4, same rule.
        /// </summary>
        private void textBoxSolo4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Solo validator for slot 5, same rule.
        /// </summary>
        private void textBoxSolo5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Solo validator for slot 6, same rule.
        /// </summary>
        private void textBoxSolo6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value <= 0)
            {
                SfMessageBox.Show("Please enter a number greater that 0", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
        #endregion

        #region Run outs
        /// <summary>
        /// The run-out validators differ from those above in one comparison, value &lt; 0, so zero
        /// is accepted and only negative or unparseable text warns, with a message asking for a
        /// non-negative number. Example: "0" passes, "-2" warns, "abc" warns.
        /// </summary>
        private void textBoxMediaDistribution1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            // Here "-0" would parse to 0 and pass anyway, so skipping it changes nothing; the
            // empty and lone-minus checks still keep the alert away while a value is being typed.
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            // Zero passes this test because only strictly negative values and failed parses enter
            // the warning branch.
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 1's MOBO box.
        /// </summary>
        private void textBoxMOBO1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 1's fulfillment box.
        /// </summary>
        private void textBoxFulfillment1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Media distribution box for slot 2; "0" and "15" pass, "-1" warns.
        /// </summary>
        private void textBoxMediaDistribution2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 2's MOBO box.
        /// </summary>
        private void textBoxMOBO2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 2's fulfillment box.
        /// </summary>
        private void textBoxFulfillment2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Media distribution box for slot 3, non-negative rule.
        /// </summary>
        private void textBoxMediaDistribution3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 3's MOBO box.
        /// </summary>
        private void textBoxMOBO3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 3's fulfillment box.
        /// </summary>
        private void textBoxFulfillment3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Media distribution box for slot 4, non-negative rule.
        /// </summary>
        private void textBoxMediaDistribution4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 4's MOBO box.
        /// </summary>
        private void textBoxMOBO4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 4's fulfillment box.
        /// </summary>
        private void textBoxFulfillment4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Media distribution box for slot 5, non-negative rule.
        /// </summary>
        private void textBoxMediaDistribution5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 5's MOBO box.
        /// </summary>
        private void textBoxMOBO5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 5's fulfillment box.
        /// </summary>
        private void textBoxFulfillment5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Media distribution box for slot 6, non-negative rule.
        /// </summary>
        private void textBoxMediaDistribution6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 6's MOBO box.
        /// </summary>
        private void textBoxMOBO6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same non-negative rule for slot 6's fulfillment box.
        /// </summary>
        private void textBoxFulfillment6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Addressed-mail box for slot 1; non-negative rule, so an explicit "0" is accepted.
        /// </summary>
        private void textBoxAddressedMail1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Addressed-mail box for slot 2, non-negative rule.
        /// </summary>
        private void textBoxAddressedMail2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Addressed-mail box for slot 3, non-negative rule.
        /// </summary>
        private void textBoxAddressedMail3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Addressed-mail box for slot 4, non-negative rule.
        /// </summary>
        private void textBoxAddressedMail4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Addressed-mail box for slot 5, non-negative rule.
        /// </summary>
        private void textBoxAddressedMail5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Addressed-mail box for slot 6, non-negative rule.
        /// </summary>
        private void textBoxAddressedMail6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        #region Runouts Invoice
        /// <summary>
        /// Validates the invoice text box that checkBoxInv1_Click shows; non-negative rule, so "0"
        /// is accepted and "-5" warns.
        /// </summary>
        private void textBoxInv1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number","Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Invoice box for slot 2, non-negative rule.
        /// </summary>
        private void textBoxInv2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Invoice box for slot 3, non-negative rule.
        /// </summary>
        private void textBoxInv3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Invoice box for slot 4, non-negative rule.
        /// </summary>
        private void textBoxInv4_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Invoice box for slot 5, non-negative rule.
        /// </summary>
        private void textBoxInv5_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Invoice box for slot 6, non-negative rule.
        /// </summary>
        private void textBoxInv6_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            if (text.Text == string.Empty || text.Text == "-" || text.Text == "-0")
                return;
            decimal value;
            if (!decimal.TryParse(text.Text, out value) || value < 0)
            {
                SfMessageBox.Show("Please enter a non negative number", "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        #endregion

        #region FormatsDeLaTaille
        /// <summary>
        /// Switches slot 1 to preset format mode: the custom size box is locked and its label
        /// grayed, its text cleared, and the format combo enabled. The handler reads neither sender
        /// nor checked state, so every click, checking or unchecking, applies this same state.
        /// </summary>
        private void checkBoxH1_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize1.IsEnabled = false;
            lblCustSize1.Foreground = System.Windows.Media.Brushes.Gray;
            // Cleared so a size typed in custom mode is not left behind; the combo's current
            // selection is kept, and comboBoxBanner1_SelectionChanged writes a size again only
            // when the selection changes.
            textBoxCustSize1.Text = "";
            comboBoxBanner1.IsEnabled = true;

        }

        /// <summary>
        /// Preset format mode for slot 2; same four steps as checkBoxH1_Click.
        /// </summary>
        private void checkBoxH2_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize2.IsEnabled = false;
            lblCustSize2.Foreground = System.Windows.Media.Brushes.Gray;
            textBoxCustSize2.Text = "";
            comboBoxBanner2.IsEnabled = true;
        }

        /// <summary>
        /// Preset format mode for slot 3; same four steps as checkBoxH1_Click.
        /// </summary>
        private void checkBoxH3_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize3.IsEnabled = false;
            lblCustSize3.Foreground = System.Windows.Media.Brushes.Gray;
            textBoxCustSize3.Text = "";
            comboBoxBanner3.IsEnabled = true;
        }

        /// <summary>
        /// Preset format mode for slot 4; same four steps as checkBoxH1_Click.
        /// </summary>
        private void checkBoxH4_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize4.IsEnabled = false;
            lblCustSize4.Foreground = System.Windows.Media.Brushes.Gray;
            textBoxCustSize4.Text = "";
            comboBoxBanner4.IsEnabled = true;
        }

        /// <summary>
        /// Preset format mode for slot 5; same four steps as checkBoxH1_Click.
        /// </summary>
        private void checkBoxH5_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize5.IsEnabled = false;
            lblCustSize5.Foreground = System.Windows.Media.Brushes.Gray;
            textBoxCustSize5.Text = "";
            comboBoxBanner5.IsEnabled = true;
        }

        /// <summary>
        /// Preset format mode for slot 6; same four steps as checkBoxH1_Click.
        /// </summary>
        private void checkBoxH6_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize6.IsEnabled = false;
            lblCustSize6.Foreground = System.Windows.Media.Brushes.Gray;
            textBoxCustSize6.Text = "";
            comboBoxBanner6.IsEnabled = true;
        }
        /// <summary>
        /// Opposite of checkBoxH1_Click: unlocks the custom size box with a black label, disables
        /// the format combo, clears its selection and empties the size text. As in the H handlers
        /// the checked state is not read.
        /// </summary>
        private void checkBoxAPT1_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize1.IsEnabled = true;
            lblCustSize1.Foreground = System.Windows.Media.Brushes.Black;
            comboBoxBanner1.IsEnabled = false;
            // Setting SelectedIndex to -1 raises SelectionChanged with a null SelectedItem;
            // comboBoxBanner1_SelectionChanged returns early on null, so it neither re-locks the
            // size box nor writes a size into it.
            comboBoxBanner1.SelectedIndex = -1;
            // Cleared after the selection reset, so the box ends empty and ready for a typed size.
            textBoxCustSize1.Text = "";
        }

        /// <summary>
        /// Custom size mode for slot 2, same steps and order as checkBoxAPT1_Click.
        /// </summary>
        private void checkBoxAPT2_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize2.IsEnabled = true;
            lblCustSize2.Foreground = System.Windows.Media.Brushes.Black;
            comboBoxBanner2.IsEnabled = false;
            comboBoxBanner2.SelectedIndex = -1;
            textBoxCustSize2.Text = "";
        }

        /// <summary>
        /// Custom size mode for slot 3, same steps and order as checkBoxAPT1_Click.
        /// </summary>
        private void checkBoxAPT3_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize3.IsEnabled = true;
            lblCustSize3.Foreground = System.Windows.Media.Brushes.Black;
            comboBoxBanner3.IsEnabled = false;
            comboBoxBanner3.SelectedIndex = -1;
            textBoxCustSize3.Text = "";
        }

        /// <summary>
        /// Custom size mode for slot 4, same steps and order as checkBoxAPT1_Click.
        /// </summary>
        private void checkBoxApt4_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize4.IsEnabled = true;
            lblCustSize4.Foreground = System.Windows.Media.Brushes.Black;
            comboBoxBanner4.IsEnabled = false;
            comboBoxBanner4.SelectedIndex = -1;
            textBoxCustSize4.Text = "";
        }

        /// <summary>
        /// Custom size mode for slot 5, same steps and order as checkBoxAPT1_Click.
        /// </summary>
        private void checkBoxAPT5_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize5.IsEnabled = true;
            lblCustSize5.Foreground = System.Windows.Media.Brushes.Black;
            comboBoxBanner5.IsEnabled = false;
            comboBoxBanner5.SelectedIndex = -1;
            textBoxCustSize5.Text = "";
        }

        /// <summary>
        /// Custom size mode for slot 6, same steps and order as checkBoxAPT1_Click.
        /// </summary>
        private void checkBoxAPT6_Click(object sender, RoutedEventArgs e)
        {
            textBoxCustSize6.IsEnabled = true;
            lblCustSize6.Foreground = System.Windows.Media.Brushes.Black;
            comboBoxBanner6.IsEnabled = false;
            comboBoxBanner6.SelectedIndex = -1;
            textBoxCustSize6.Text = "";
        }
        #endregion

        #region comboboxBanner

        /// <summary>
        /// Fills slot 1's size box from the selected format record and locks it with a gray label,
        /// the same lock checkBoxH1_Click applies.
        /// </summary>
        private void comboBoxBanner1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null when the selection is cleared, for example by checkBoxAPT1_Click setting
            // SelectedIndex to -1; returning here leaves the size box as that handler set it.
            if (comboBoxBanner1.SelectedItem == null)
                return;
            textBoxCustSize1.IsEnabled = false;
            lblCustSize1.Foreground = System.Windows.Media.Brushes.Gray;
            // The combo's items must be GetCadenceCampFormatSizesByIdResult records; an item of
            // another type makes this explicit cast throw InvalidCastException.
            var FormatSize = (GetCadenceCampFormatSizesByIdResult)comboBoxBanner1.SelectedItem;
            // Height comes first: a record with Height 210 and Wide 297 produces "210x297", each
            // number formatted by its own ToString.
            textBoxCustSize1.Text = FormatSize.Height.ToString() + "x" + FormatSize.Wide.ToString();
        }

        /// <summary>
        /// Slot 2 version of comboBoxBanner1_SelectionChanged, writing into textBoxCustSize2.
        /// </summary>
        private void comboBoxBanner2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxBanner2.SelectedItem == null)
                return;
            textBoxCustSize2.IsEnabled = false;
            lblCustSize2.Foreground = System.Windows.Media.Brushes.Gray;
            var FormatSize = (GetCadenceCampFormatSizesByIdResult)comboBoxBanner2.SelectedItem;
            textBoxCustSize2.Text = FormatSize.Height.ToString() + "x" + FormatSize.Wide.ToString();
        }

        /// <summary>
        /// Slot 3 version, with the same null guard and Height-then-Wide text.
        /// </summary>
        private void comboBoxBanner3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxBanner3.SelectedItem == null)
                return;
            textBoxCustSize3.IsEnabled = false;
            lblCustSize3.Foreground = System.Windows.Media.Brushes.Gray;
            var FormatSize = (GetCadenceCampFormatSizesByIdResult)comboBoxBanner3.SelectedItem;
            textBoxCustSize3.Text = FormatSize.Height.ToString() + "x" + FormatSize.Wide.ToString();
        }

        /// <summary>
        /// Slot 4 version, with the same null guard and Height-then-Wide text.
        /// </summary>
        private void comboBoxBanner4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxBanner4.SelectedItem == null)
                return;
            textBoxCustSize4.IsEnabled = false;
            lblCustSize4.Foreground = System.Windows.Media.Brushes.Gray;
            var FormatSize = (GetCadenceCampFormatSizesByIdResult)comboBoxBanner4.SelectedItem;
            textBoxCustSize4.Text = FormatSize.Height.ToString() + "x" + FormatSize.Wide.ToString();
        }

        /// <summary>
        /// Slot 5 version, with the same null guard and Height-then-Wide text.
        /// </summary>
        private void comboBoxBanner5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxBanner5.SelectedItem == null)
                return;
            textBoxCustSize5.IsEnabled = false;
            lblCustSize5.Foreground = System.Windows.Media.Brushes.Gray;
            var FormatSize = (GetCadenceCampFormatSizesByIdResult)comboBoxBanner5.SelectedItem;
            textBoxCustSize5.Text = FormatSize.Height.ToString() + "x" + FormatSize.Wide.ToString();
        }

        /// <summary>
        /// Slot 6 version, with the same null guard and Height-then-Wide text.
        /// </summary>
        private void comboBoxBanner6_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxBanner6.SelectedItem == null)
                return;
            textBoxCustSize6.IsEnabled = false;
            lblCustSize6.Foreground = System.Windows.Media.Brushes.Gray;
            var FormatSize = (GetCadenceCampFormatSizesByIdResult)comboBoxBanner6.SelectedItem;
            textBoxCustSize6.Text = FormatSize.Height.ToString() + "x" + FormatSize.Wide.ToString();
        }
        #endregion
        #endregion

        #region factories et programmes

        /// <summary>
        /// Shows slot 1's area combo filled from MainViewModel.AllAreas when checked, or hides it
        /// and clears its selection when not. checkBoxRunOut1A_Click drives the same combo and
        /// label with MainViewModel.AllPrograms, so if both are checked the combo lists whichever
        /// was clicked last, and unchecking either one hides it.
        /// </summary>
        private void checkBoxRunOut1_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut1 = sender as CheckBox;
            // A non-CheckBox sender returns here, which also skips the PostToCadence1 call at the
            // end.
            if (checkboxRunOut1 == null)
                return;
            if (checkboxRunOut1.IsChecked == true)
            {
                cbCampArea1.Visibility = Visibility.Visible;
                lblCampArea1.Visibility = Visibility.Visible;
                // ItemsSource is reassigned on each check and not reset on uncheck, so the last
                // list stays bound while the combo is hidden.
                cbCampArea1.ItemsSource = MainViewModel.AllAreas;

            }
            else
            {
                cbCampArea1.Visibility = Visibility.Hidden;
                lblCampArea1.Visibility = Visibility.Hidden;
                // SelectedIndex -1 leaves no area picked, so the hidden combo carries no earlier
                // choice forward.
                cbCampArea1.SelectedIndex = -1;
            }
            // Placed after both branches, so PostToCadence1 is called on every check and every
            // uncheck of this box.
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Programs variant for slot 1: same combo and label as checkBoxRunOut1_Click, but bound to
        /// MainViewModel.AllPrograms.
        /// </summary>
        private void checkBoxRunOut1A_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut1 = sender as CheckBox;
            if (checkboxRunOut1 == null)
                return;
            if (checkboxRunOut1.IsChecked == true)
            {
                cbCampArea1.Visibility = Visibility.Visible;
                lblCampArea1.Visibility = Visibility.Visible;
                // Overwrites whatever list checkBoxRunOut1_Click bound, so the two check boxes
                // never show their lists together.
                cbCampArea1.ItemsSource = MainViewModel.AllPrograms;

            }
            else
            {
                cbCampArea1.Visibility = Visibility.Hidden;
                lblCampArea1.Visibility = Visibility.Hidden;
                cbCampArea1.SelectedIndex = -1;
            }
            // Called on both branches, as in checkBoxRunOut1_Click.
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Areas variant for slot 2, driving cbCampArea2 and lblCampArea2.
        /// </summary>
        private void checkBoxRunOut2_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut2 = sender as CheckBox;
            if (checkboxRunOut2 == null)
                return;
            if (checkboxRunOut2.IsChecked == true)
            {
                cbCampArea2.Visibility = Visibility.Visible;
                lblCampArea2.Visibility = Visibility.Visible;
                cbCampArea2.ItemsSource = MainViewModel.AllAreas;

            }
            else
            {
                cbCampArea2.Visibility = Visibility.Hidden;
                lblCampArea2.Visibility = Visibility.Hidden;
                cbCampArea2.SelectedIndex = -1;
            }
            // Runs after either branch, once per click.
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }
        /// <summary>
        /// Programs variant for slot 2, sharing cbCampArea2 with checkBoxRunOut2_Click.
        /// </summary>
        private void checkBoxRunOut2A_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut2 = sender as CheckBox;
            if (checkboxRunOut2 == null)
                return;
            if (checkboxRunOut2.IsChecked == true)
            {
                cbCampArea2.Visibility = Visibility.Visible;
                lblCampArea2.Visibility = Visibility.Visible;
                cbCampArea2.ItemsSource = MainViewModel.AllPrograms;

            }
            else
            {
                cbCampArea2.Visibility = Visibility.Hidden;
                lblCampArea2.Visibility = Visibility.Hidden;
                cbCampArea2.SelectedIndex = -1;
            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Areas variant for slot 3, driving cbCampArea3 and lblCampArea3.
        /// </summary>
        private void checkBoxRunOut3_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut3 = sender as CheckBox;
            if (checkboxRunOut3 == null)
                return;
            if (checkboxRunOut3.IsChecked == true)
            {
                cbCampArea3.Visibility = Visibility.Visible;
                lblCampArea3.Visibility = Visibility.Visible;
                cbCampArea3.ItemsSource = MainViewModel.AllAreas;

            }
            else
            {
                cbCampArea3.Visibility = Visibility.Hidden;
                lblCampArea3.Visibility = Visibility.Hidden;
                cbCampArea3.SelectedIndex = -1;
            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }
         /// <summary>
         /// Programs variant for slot 3, sharing cbCampArea3 with checkBoxRunOut3_Click.
         /// </summary>
         private void checkBoxRunOut3A_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut3 = sender as CheckBox;
            if (checkboxRunOut3 == null)
                return;
            if (checkboxRunOut3.IsChecked == true)
            {
                cbCampArea3.Visibility = Visibility.Visible;
                lblCampArea3.Visibility = Visibility.Visible;
                cbCampArea3.ItemsSource = MainViewModel.AllPrograms;

            }
            else
            {
                cbCampArea3.Visibility = Visibility.Hidden;
                lblCampArea3.Visibility = Visibility.Hidden;
                cbCampArea3.SelectedIndex = -1;
            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Areas variant for slot 4, driving cbCampArea4 and lblCampArea4.
        /// </summary>
        private void checkBoxRunOut4_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut4 = sender as CheckBox;
            if (checkboxRunOut4 == null)
                return;
            if (checkboxRunOut4.IsChecked == true)
            {
                cbCampArea4.Visibility = Visibility.Visible;
                lblCampArea4.Visibility = Visibility.Visible;
                cbCampArea4.ItemsSource = MainViewModel.AllAreas;

            }
            else
            {
                cbCampArea4.Visibility = Visibility.Hidden;
                lblCampArea4.Visibility = Visibility.Hidden;
                cbCampArea4.SelectedIndex = -1;
            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Programs variant for slot 4, sharing cbCampArea4 with checkBoxRunOut4_Click.
        /// </summary>
        private void checkBoxRunOut4A_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut4 = sender as CheckBox;
            if (checkboxRunOut4 == null)
                return;
            if (checkboxRunOut4.IsChecked == true)
            {
                cbCampArea4.Visibility = Visibility.Visible;
                lblCampArea4.Visibility = Visibility.Visible;
                cbCampArea4.ItemsSource = MainViewModel.AllPrograms;

            }
            else
            {
                cbCampArea4.Visibility = Visibility.Hidden;
                lblCampArea4.Visibility = Visibility.Hidden;
                cbCampArea4.SelectedIndex = -1;
            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Areas variant for slot 5, driving cbCampArea5 and lblCampArea5.
        /// </summary>
        private void checkBoxRunOut5_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut5 = sender as CheckBox;
            if (checkboxRunOut5 == null)
                return;
            if (checkboxRunOut5.IsChecked == true)
            {
                cbCampArea5.Visibility = Visibility.Visible;
                lblCampArea5.Visibility = Visibility.Visible;
                cbCampArea5.ItemsSource = MainViewModel.AllAreas;

            }
            else
            {
                cbCampArea5.Visibility = Visibility.Hidden;
                lblCampArea5.Visibility = Visibility.Hidden;
                cbCampArea5.SelectedIndex = -1;

            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Programs variant for slot 5, sharing cbCampArea5 with checkBoxRunOut5_Click.
        /// </summary>
        private void checkBoxRunOut5A_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut5 = sender as CheckBox;
            if (checkboxRunOut5 == null)
                return;
            if (checkboxRunOut5.IsChecked == true)
            {
                cbCampArea5.Visibility = Visibility.Visible;
                lblCampArea5.Visibility = Visibility.Visible;
                cbCampArea5.ItemsSource = MainViewModel.AllPrograms;

            }
            else
            {
                cbCampArea5.Visibility = Visibility.Hidden;
                lblCampArea5.Visibility = Visibility.Hidden;
                cbCampArea5.SelectedIndex = -1;
            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Areas variant for slot 6, driving cbCampArea6 and lblCampArea6.
        /// </summary>
        private void checkBoxRunOut6_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut6 = sender as CheckBox;
            if (checkboxRunOut6 == null)
                return;
            if (checkboxRunOut6.IsChecked == true)
            {
                cbCampArea6.Visibility = Visibility.Visible;
                lblCampArea6.Visibility = Visibility.Visible;
                cbCampArea6.ItemsSource = MainViewModel.AllAreas;

            }
            else
            {
                cbCampArea6.Visibility = Visibility.Hidden;
                lblCampArea6.Visibility = Visibility.Hidden;
                cbCampArea6.SelectedIndex = -1;

            }
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }

        /// <summary>
        /// Programs variant for slot 6, sharing cbCampArea6 with checkBoxRunOut6_Click.
        /// </summary>
        private void checkBoxRunOut6A_Click(object sender, RoutedEventArgs e)
        {
            var checkboxRunOut6 = sender as CheckBox;
            if (checkboxRunOut6 == null)
                return;
            if (checkboxRunOut6.IsChecked == true)
            {
                cbCampArea6.Visibility = Visibility.Visible;
                lblCampArea6.Visibility = Visibility.Visible;
                cbCampArea6.ItemsSource = MainViewModel.AllPrograms;

            }
            else
            {
                cbCampArea6.Visibility = Visibility.Hidden;
                lblCampArea6.Visibility = Visibility.Hidden;
                cbCampArea6.SelectedIndex = -1;

            }
            // Same trailing call as the other eleven run-out handlers, made once per click
            // whichever branch ran.
            PostToCadence1.MoveRunOutsInvoicesToTopOfPageBasedOnIsInvoiceFlag();
        }
        #endregion

    }
}
