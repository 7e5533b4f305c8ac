/*
 * Keeps up to six mailing rows of a campaign-mailing step in step with a shared XML document and
 * with each other. When a row's group box text changes, its handler writes the trimmed,
 * upper-cased group into that row's Mailing element as a Group attribute and copies the same value
 * into the Tag of the row's related controls. It then reruns the row's print-only and banner
 * handlers and recalculates invoice state for its own row and for every other visible row whose
 * invoice box is ticked. The H and APT checkbox handlers refresh one grid's circulation and then
 * recompute the quantities of all six rows. Every handler that gets past its guards ends by
 * writing m_general.GetQTY() into m_general's total-quantity text block.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.IO.Compression;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep2.xaml
    /// </summary>
    public partial class AddEnvMailingsStep2 : UserControl
    {
        #region Start Event
        /// <summary>
        /// Handles edits to row 2's group box. Nothing happens unless m_doc is loaded, the box is
        /// not Hidden and the trimmed text is non-empty, so clearing the box leaves the previous
        /// Group attribute and Tags in place. For input " b2 ", the stored Group and every Tag
        /// become "B2", while CalculateInv receives "b2", which is trimmed but not upper-cased.
        /// </summary>
        private void textBoxGr2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null m_doc means there is no Mailing element to update, so the handler exits
            // before touching any control or the total.
            if (m_doc == null)
                return;
            // Only Visibility.Hidden is tested here; a Collapsed box passes this check and is
            // processed like a visible one.
            if (textBoxGr2.Visibility == Visibility.Hidden)
                return;
            // An empty or whitespace-only entry is ignored rather than stored, because "
            // ".Trim() equals string.Empty.
            if (textBoxGr2.Text.Trim() == string.Empty)
                return;

            // dg2 is passed to CleanAll before the new group is applied, while dg2.Tag still holds
            // the old group; the Tag is only replaced further down.
            CleanAll(dg2);
            // textBlock2's Tag holds the ID of the Mailing element this row edits. ToString()
            // throws if that Tag is null. The ID is placed in the XPath Mailing[@ID='...'], which
            // matches only direct Mailing children of the document element, so Tag "17" gives
            // Mailing[@ID='17']. If nothing matches, SelectSingleNode returns null and the
            // SetAttribute call throws NullReferenceException.
            string actualMailingID = textBlock2.Tag.ToString();

            ((XmlElement)m_doc.DocumentElement.SelectSingleNode(string.Format("Mailing[@ID='{0}']",
                        actualMailingID))).SetAttribute("Group", textBoxGr2.Text.Trim().ToUpper());


            // The upper-cased group is copied into the Tag of each row-2 control. textBoxInv2.Tag
            // is read back below as the group that is passed to SynchroniseCheckInv and
            // SybchronizeBanner for the other rows.
            checkBoxInv2.Tag = textBoxGr2.Text.Trim().ToUpper();
            cbBanner2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxInv2.Tag = textBoxGr2.Text.Trim().ToUpper();
            cbCampArea2.Tag = textBoxGr2.Text.Trim().ToUpper();
            cbDesign2.Tag = textBoxGr2.Text.Trim().ToUpper();
            dg2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxPrintOnly2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxSolo2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxAddressedMail2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxMediaDistribution2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxMOBO2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxFulfillment2.Tag = textBoxGr2.Text.Trim().ToUpper();
            // The print-only handler is called directly with a null sender and null event args
            // after the Tags above are set, so it must not dereference either argument.
            textBoxPrintOnly2_TextChanged(null, null);
            // comboBoxBanner2 gets its Tag just before its SelectionChanged handler is invoked by
            // hand, so at that call its Tag already holds the new group even though the selection
            // itself has not changed.
            comboBoxBanner2.Tag = textBoxGr2.Text.Trim().ToUpper();
            comboBoxBanner2_SelectionChanged(null, null);
            DpDatePO2.Tag = textBoxGr2.Text.Trim().ToUpper();
            checkBoxInv2.Tag = textBoxGr2.Text.Trim().ToUpper();
            textBoxInv2.Tag = textBoxGr2.Text.Trim().ToUpper();
            // IsChecked is a bool?, so this cast throws InvalidOperationException if the checkbox
            // is indeterminate (null). The row's own invoice calculation runs before any other row
            // is touched.
            if ((bool)checkBoxInv2.IsChecked)
            {
                CalculateInv(textBoxGr2.Text.Trim());
            }

            // The other visible rows are visited in the order 1, 3, 4, 5, 6. For a row with its
            // invoice box ticked, SynchroniseCheckInv first receives row 2's new group with true,
            // and only then does CalculateInv run on that row's own trimmed group text. A ticked
            // banner box also calls SybchronizeBanner with row 2's group. Rows with both boxes
            // unticked are left alone.
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv1.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv2.Tag.ToString(), true);
                    CalculateInv(textBoxGr1.Text.Trim());
                }
                if ((bool)cbBanner1.IsChecked)
                {
                    SybchronizeBanner(textBoxInv2.Tag.ToString(), true);
                }
            }
            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv3.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv2.Tag.ToString(), true);
                    CalculateInv(textBoxGr3.Text.Trim());
                }
                if ((bool)cbBanner3.IsChecked)
                {
                    SybchronizeBanner(textBoxInv2.Tag.ToString(), true);
                }
            }
            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv4.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv2.Tag.ToString(), true);
                    CalculateInv(textBoxGr4.Text.Trim());
                }
                if ((bool)cbBanner4.IsChecked)
                {
                    SybchronizeBanner(textBoxInv2.Tag.ToString(), true);
                }
            }
            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv5.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv2.Tag.ToString(), true);
                    CalculateInv(textBoxGr5.Text.Trim());
                }
                if ((bool)cbBanner5.IsChecked)
                {
                    SybchronizeBanner(textBoxInv2.Tag.ToString(), true);
                }
            }
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv6.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv2.Tag.ToString(), true);
                    CalculateInv(textBoxGr6.Text.Trim());
                }
                if ((bool)cbBanner6.IsChecked)
                {
                    SybchronizeBanner(textBoxInv2.Tag.ToString(), true);
                }
            }
            // The grand total is read from m_general only after every row above has been updated,
            // and it is shown as a plain integer string; a total of 12500 is shown as "12500".
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Same sequence as the row-2 handler, applied to the row-3 controls: textBlock3 supplies
        /// the Mailing ID, dg3 is cleaned, and the other rows that are revisited are 1, 2, 4, 5 and
        /// 6.
        /// </summary>
        private void textBoxGr3_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The three guards run in this order, so a null m_doc stops the handler even when the
            // box is visible and filled.
            if (m_doc == null)
                return;
            if (textBoxGr3.Visibility == Visibility.Hidden)
                return;
            if (textBoxGr3.Text.Trim() == string.Empty)
                return;

            // dg3 is cleaned while its Tag still carries the previous group, which is overwritten
            // a few lines later.
            CleanAll(dg3);
            // The Group attribute is written to the XML before any control Tag changes. If the
            // Mailing lookup fails and throws, no row-3 Tag is updated.
            string actualMailingID = textBlock3.Tag.ToString();

            ((XmlElement)m_doc.DocumentElement.SelectSingleNode(string.Format("Mailing[@ID='{0}']",
                        actualMailingID))).SetAttribute("Group", textBoxGr3.Text.Trim().ToUpper());

            // After these assignments every row-3 control Tag holds the same upper-cased string,
            // for example "NORTH" for input "north ".
            checkBoxInv3.Tag = textBoxGr3.Text.Trim().ToUpper();
            cbBanner3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxInv3.Tag = textBoxGr3.Text.Trim().ToUpper();
            cbCampArea3.Tag = textBoxGr3.Text.Trim().ToUpper();
            cbDesign3.Tag = textBoxGr3.Text.Trim().ToUpper();
            dg3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxPrintOnly3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxSolo3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxAddressedMail3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxMediaDistribution3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxMOBO3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxFulfillment3.Tag = textBoxGr3.Text.Trim().ToUpper();
            // Invoked by hand with null arguments, after all the Tags above already hold the new
            // group.
            textBoxPrintOnly3_TextChanged(null, null);
            comboBoxBanner3.Tag = textBoxGr3.Text.Trim().ToUpper();
            comboBoxBanner3_SelectionChanged(null, null);
            DpDatePO3.Tag = textBoxGr3.Text.Trim().ToUpper();
            checkBoxInv3.Tag = textBoxGr3.Text.Trim().ToUpper();
            textBoxInv3.Tag = textBoxGr3.Text.Trim().ToUpper();
            // Throws if checkBoxInv3 is indeterminate. When it is ticked, row 3's own invoice
            // figures are recalculated from the trimmed, not upper-cased, text.
            if ((bool)checkBoxInv3.IsChecked)
            {
                CalculateInv(textBoxGr3.Text.Trim());
            }

            // textBoxInv3.Tag, set just above, is the group that is propagated to each other
            // visible row whose invoice or banner box is ticked. For every such row the
            // synchronisation call comes before that row's own CalculateInv.
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv1.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv3.Tag.ToString(), true);
                    CalculateInv(textBoxGr1.Text.Trim());
                }
                if ((bool)cbBanner1.IsChecked)
                {
                    SybchronizeBanner(textBoxInv3.Tag.ToString(), true);
                }
            }
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv2.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv3.Tag.ToString(), true);
                    CalculateInv(textBoxGr2.Text.Trim());
                }
                if ((bool)cbBanner2.IsChecked)
                {
                    SybchronizeBanner(textBoxInv3.Tag.ToString(), true);
                }
            }
            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv4.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv3.Tag.ToString(), true);
                    CalculateInv(textBoxGr4.Text.Trim());
                }
                if ((bool)cbBanner4.IsChecked)
                {
                    SybchronizeBanner(textBoxInv3.Tag.ToString(), true);
                }
            }
            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv5.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv3.Tag.ToString(), true);
                    CalculateInv(textBoxGr5.Text.Trim());
                }
                if ((bool)cbBanner5.IsChecked)
                {
                    SybchronizeBanner(textBoxInv3.Tag.ToString(), true);
                }
            }
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv6.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv3.Tag.ToString(), true);
                    CalculateInv(textBoxGr6.Text.Trim());
                }
                if ((bool)cbBanner6.IsChecked)
                {
                    SybchronizeBanner(textBoxInv3.Tag.ToString(), true);
                }
            }
            // This runs even when no other row was touched, so the total always reflects row 3's
            // new group.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Same sequence for row 4, keyed by textBlock4.Tag and dg4; rows 1, 2, 3, 5 and 6 are
        /// revisited afterwards.
        /// </summary>
        private void textBoxGr4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_doc == null)
                return;
            if (textBoxGr4.Visibility == Visibility.Hidden)
                return;
            // Whitespace-only text returns here, so the previous group stays in both the XML and
            // the Tags.
            if (textBoxGr4.Text.Trim() == string.Empty)
                return;

            CleanAll(dg4);
            // With textBlock4.Tag "9", the lookup path is Mailing[@ID='9'] relative to the
            // document element; a missing element makes the SetAttribute call throw
            // NullReferenceException.
            string actualMailingID = textBlock4.Tag.ToString();

            ((XmlElement)m_doc.DocumentElement.SelectSingleNode(string.Format("Mailing[@ID='{0}']",
                        actualMailingID))).SetAttribute("Group", textBoxGr4.Text.Trim().ToUpper());


            checkBoxInv4.Tag = textBoxGr4.Text.Trim().ToUpper();
            cbBanner4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxInv4.Tag = textBoxGr4.Text.Trim().ToUpper();
            cbCampArea4.Tag = textBoxGr4.Text.Trim().ToUpper();
            cbDesign4.Tag = textBoxGr4.Text.Trim().ToUpper();
            dg4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxPrintOnly4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxSolo4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxAddressedMail4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxMediaDistribution4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxMOBO4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxFulfillment4.Tag = textBoxGr4.Text.Trim().ToUpper();
            // Called after the row-4 PrintOnly, Solo, AddressedMail, MediaDistribution, MOBO and
            // Fulfillment Tags have all been given the new group.
            textBoxPrintOnly4_TextChanged(null, null);
            comboBoxBanner4.Tag = textBoxGr4.Text.Trim().ToUpper();
            comboBoxBanner4_SelectionChanged(null, null);
            DpDatePO4.Tag = textBoxGr4.Text.Trim().ToUpper();
            checkBoxInv4.Tag = textBoxGr4.Text.Trim().ToUpper();
            textBoxInv4.Tag = textBoxGr4.Text.Trim().ToUpper();
            // Row 4's own invoice is recalculated before the other rows are synchronised; an
            // indeterminate checkBoxInv4 makes this cast throw.
            if ((bool)checkBoxInv4.IsChecked)
            {
                CalculateInv(textBoxGr4.Text.Trim());
            }

            // A row is revisited only while its group box is Visible. For a ticked invoice box,
            // SynchroniseCheckInv(group, true) precedes CalculateInv on that row's own group; for
            // a ticked banner box, SybchronizeBanner receives the same row-4 group.
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv1.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv4.Tag.ToString(), true);
                    CalculateInv(textBoxGr1.Text.Trim());
                }
                if ((bool)cbBanner1.IsChecked)
                {
                    SybchronizeBanner(textBoxInv4.Tag.ToString(), true);
                }
            }
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv2.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv4.Tag.ToString(), true);
                    CalculateInv(textBoxGr2.Text.Trim());
                }
                if ((bool)cbBanner2.IsChecked)
                {
                    SybchronizeBanner(textBoxInv4.Tag.ToString(), true);
                }
            }
            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv3.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv4.Tag.ToString(), true);
                    CalculateInv(textBoxGr3.Text.Trim());
                }
                if ((bool)cbBanner3.IsChecked)
                {
                    SybchronizeBanner(textBoxInv4.Tag.ToString(), true);
                }
            }
            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv5.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv4.Tag.ToString(), true);
                    CalculateInv(textBoxGr5.Text.Trim());
                }
                if ((bool)cbBanner5.IsChecked)
                {
                    SybchronizeBanner(textBoxInv4.Tag.ToString(), true);
                }
            }
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv6.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv4.Tag.ToString(), true);
                    CalculateInv(textBoxGr6.Text.Trim());
                }
                if ((bool)cbBanner6.IsChecked)
                {
                    SybchronizeBanner(textBoxInv4.Tag.ToString(), true);
                }
            }
            // The total is taken from m_general after all the row updates above have finished.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Same sequence for row 5, driven by textBlock5.Tag and dg5; the other rows visited are 1,
        /// 2, 3, 4 and 6.
        /// </summary>
        private void textBoxGr5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_doc == null)
                return;
            if (textBoxGr5.Visibility == Visibility.Hidden)
                return;
            if (textBoxGr5.Text.Trim() == string.Empty)
                return;

            // CleanAll receives dg5 while dg5.Tag still holds the old group.
            CleanAll(dg5);
            string actualMailingID = textBlock5.Tag.ToString();

            ((XmlElement)m_doc.DocumentElement.SelectSingleNode(string.Format("Mailing[@ID='{0}']",
                        actualMailingID))).SetAttribute("Group", textBoxGr5.Text.Trim().ToUpper());


            checkBoxInv5.Tag = textBoxGr5.Text.Trim().ToUpper();
            cbBanner5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxInv5.Tag = textBoxGr5.Text.Trim().ToUpper();
            cbCampArea5.Tag = textBoxGr5.Text.Trim().ToUpper();
            cbDesign5.Tag = textBoxGr5.Text.Trim().ToUpper();
            dg5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxPrintOnly5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxSolo5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxAddressedMail5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxMediaDistribution5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxMOBO5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxFulfillment5.Tag = textBoxGr5.Text.Trim().ToUpper();
            // The print-only handler for row 5 gets null arguments, and the banner handler two
            // lines below is called the same way.
            textBoxPrintOnly5_TextChanged(null, null);
            comboBoxBanner5.Tag = textBoxGr5.Text.Trim().ToUpper();
            comboBoxBanner5_SelectionChanged(null, null);
            DpDatePO5.Tag = textBoxGr5.Text.Trim().ToUpper();
            checkBoxInv5.Tag = textBoxGr5.Text.Trim().ToUpper();
            textBoxInv5.Tag = textBoxGr5.Text.Trim().ToUpper();
            // A ticked checkBoxInv5 recalculates row 5's own invoice from the trimmed text; if the
            // box is indeterminate, the cast throws.
            if ((bool)checkBoxInv5.IsChecked)
            {
                CalculateInv(textBoxGr5.Text.Trim());
            }

            // Propagation uses textBoxInv5.Tag, which holds row 5's upper-cased group. Each ticked
            // invoice row is synchronised and then recalculated, and each ticked banner row is
            // synchronised.
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv1.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv5.Tag.ToString(), true);
                    CalculateInv(textBoxGr1.Text.Trim());
                }
                if ((bool)cbBanner1.IsChecked)
                {
                    SybchronizeBanner(textBoxInv5.Tag.ToString(), true);
                }
            }
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv2.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv5.Tag.ToString(), true);
                    CalculateInv(textBoxGr2.Text.Trim());
                }
                if ((bool)cbBanner2.IsChecked)
                {
                    SybchronizeBanner(textBoxInv5.Tag.ToString(), true);
                }
            }
            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv3.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv5.Tag.ToString(), true);
                    CalculateInv(textBoxGr3.Text.Trim());
                }
                if ((bool)cbBanner3.IsChecked)
                {
                    SybchronizeBanner(textBoxInv5.Tag.ToString(), true);
                }
            }
            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv4.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv5.Tag.ToString(), true);
                    CalculateInv(textBoxGr4.Text.Trim());
                }
                if ((bool)cbBanner4.IsChecked)
                {
                    SybchronizeBanner(textBoxInv5.Tag.ToString(), true);
                }
            }
            if (textBoxGr6.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv6.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv5.Tag.ToString(), true);
                    CalculateInv(textBoxGr6.Text.Trim());
                }
                if ((bool)cbBanner6.IsChecked)
                {
                    SybchronizeBanner(textBoxInv5.Tag.ToString(), true);
                }
            }
            // The total is refreshed once, after every row has been updated.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Same sequence for row 6, using textBlock6.Tag and dg6; rows 1 to 5 are revisited
        /// afterwards in that order.
        /// </summary>
        private void textBoxGr6_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_doc == null)
                return;
            // Hidden returns early; Visible and Collapsed both continue.
            if (textBoxGr6.Visibility == Visibility.Hidden)
                return;
            if (textBoxGr6.Text.Trim() == string.Empty)
                return;

            CleanAll(dg6);
            // The row-6 Mailing element gets its Group attribute here, replacing any existing
            // value; a missing element throws before any Tag changes.
            string actualMailingID = textBlock6.Tag.ToString();

            ((XmlElement)m_doc.DocumentElement.SelectSingleNode(string.Format("Mailing[@ID='{0}']",
                        actualMailingID))).SetAttribute("Group", textBoxGr6.Text.Trim().ToUpper());


            checkBoxInv6.Tag = textBoxGr6.Text.Trim().ToUpper();
            cbBanner6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxInv6.Tag = textBoxGr6.Text.Trim().ToUpper();
            cbCampArea6.Tag = textBoxGr6.Text.Trim().ToUpper();
            cbDesign6.Tag = textBoxGr6.Text.Trim().ToUpper();
            dg6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxPrintOnly6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxSolo6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxAddressedMail6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxMediaDistribution6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxMOBO6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxFulfillment6.Tag = textBoxGr6.Text.Trim().ToUpper();
            // The print-only handler is called with null arguments after the Tags for row 6's
            // quantity boxes are set.
            textBoxPrintOnly6_TextChanged(null, null);
            comboBoxBanner6.Tag = textBoxGr6.Text.Trim().ToUpper();
            comboBoxBanner6_SelectionChanged(null, null);
            DpDatePO6.Tag = textBoxGr6.Text.Trim().ToUpper();
            checkBoxInv6.Tag = textBoxGr6.Text.Trim().ToUpper();
            textBoxInv6.Tag = textBoxGr6.Text.Trim().ToUpper();
            // Row 6's own invoice calculation comes first, and the cast throws on an indeterminate
            // checkBoxInv6.
            if ((bool)checkBoxInv6.IsChecked)
            {
                CalculateInv(textBoxGr6.Text.Trim());
            }

            // Each of rows 1 to 5 is handled independently, so several rows can be synchronised to
            // row 6's group in one edit, and a row with both boxes ticked gets both calls.
            if (textBoxGr1.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv1.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv6.Tag.ToString(), true);
                    CalculateInv(textBoxGr1.Text.Trim());
                }
                if ((bool)cbBanner1.IsChecked)
                {
                    SybchronizeBanner(textBoxInv6.Tag.ToString(), true);
                }
            }
            if (textBoxGr2.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv2.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv6.Tag.ToString(), true);
                    CalculateInv(textBoxGr2.Text.Trim());
                }
                if ((bool)cbBanner2.IsChecked)
                {
                    SybchronizeBanner(textBoxInv6.Tag.ToString(), true);
                }
            }
            if (textBoxGr3.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv3.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv6.Tag.ToString(), true);
                    CalculateInv(textBoxGr3.Text.Trim());
                }
                if ((bool)cbBanner3.IsChecked)
                {
                    SybchronizeBanner(textBoxInv6.Tag.ToString(), true);
                }
            }
            if (textBoxGr4.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv4.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv6.Tag.ToString(), true);
                    CalculateInv(textBoxGr4.Text.Trim());
                }
                if ((bool)cbBanner4.IsChecked)
                {
                    SybchronizeBanner(textBoxInv6.Tag.ToString(), true);
                }
            }
            if (textBoxGr5.Visibility == Visibility.Visible)
            {
                if ((bool)checkBoxInv5.IsChecked)
                {
                    SynchroniseCheckInv(textBoxInv6.Tag.ToString(), true);
                    CalculateInv(textBoxGr5.Text.Trim());
                }
                if ((bool)cbBanner5.IsChecked)
                {
                    SybchronizeBanner(textBoxInv6.Tag.ToString(), true);
                }
            }
            // The total shown in m_general is recomputed after the last row is updated.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Handles a click on row 1's H checkbox. Only dg1's circulation is refreshed, but
        /// CalculateMailingQTY then runs for all six rows, including hidden ones, because none of
        /// those calls is guarded by visibility.
        /// </summary>
        private void checkBoxH1_Click(object sender, RoutedEventArgs e)
        {
            // A Hidden dg1 makes the click change nothing, not even the total.
            if (dg1.Visibility == Visibility.Hidden)
                return;
            // RefreshCirc runs before the quantity pass, so every CalculateMailingQTY call below
            // works on dg1 as refreshed.
            RefreshCirc(dg1);
            // Each call receives one row's CustSize, PrintOnly, Solo, AddressedMail,
            // MediaDistribution, MOBO, Fulfillment and Inv boxes and that same row's grid, always
            // with matching row numbers.
            CalculateMailingQTY(textBoxCustSize1,
                                textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2,
                                textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3,
                                textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4,
                                textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5,
                                textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6,
                                textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
            // The total is taken after all six rows have been recalculated.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Same steps as the row-1 H handler, triggered by row 1's APT checkbox: refresh dg1,
        /// recompute all six rows, then update the total.
        /// </summary>
        private void checkBoxAPT1_Click(object sender, RoutedEventArgs e)
        {
            // Exits without refreshing anything when dg1 is Hidden.
            if (dg1.Visibility == Visibility.Hidden)
                return;
            RefreshCirc(dg1);
            CalculateMailingQTY(textBoxCustSize1,
                                textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2,
                                textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3,
                                textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4,
                                textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5,
                                textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6,
                                textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
            // The total is refreshed only on a click that passes the visibility guard.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Row 2's H checkbox: refreshes dg2's circulation, then recomputes all six rows in order 1
        /// to 6.
        /// </summary>
        private void checkBoxH2_Click(object sender, RoutedEventArgs e)
        {
            // A Hidden dg2 ends the handler before RefreshCirc, so none of the six rows is
            // recalculated.
            if (dg2.Visibility == Visibility.Hidden)
                return;
            // Only dg2 is refreshed, and the quantity pass still covers rows 1 to 6.
            RefreshCirc(dg2);
            CalculateMailingQTY(textBoxCustSize1,
                                textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2,
                                textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3,
                                textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4,
                                textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5,
                                textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6,
                                textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
            // The total follows the six recalculations.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Row 2's APT checkbox runs the same steps as its H checkbox: guard on dg2, refresh dg2,
        /// recompute every row and update the total.
        /// </summary>
        private void checkBoxAPT2_Click(object sender, RoutedEventArgs e)
        {
            if (dg2.Visibility == Visibility.Hidden)
                return;
            // dg2 is refreshed before any quantity is recalculated.
            RefreshCirc(dg2);
            CalculateMailingQTY(textBoxCustSize1,
                                textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2,
                                textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3,
                                textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4,
                                textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5,
                                textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6,
                                textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
            // The total is written only after the last row has been recalculated.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        /// <summary>
        /// Row 3's H checkbox: guards on and refreshes dg3, then recomputes the quantities of all
        /// six rows and the total.
        /// </summary>
        private void checkBoxH3_Click(object sender, RoutedEventArgs e)
        {
            // Returns without any change while dg3 is Hidden.
            if (dg3.Visibility == Visibility.Hidden)
                return;
            // dg3 is refreshed first, so the row-3 call in the pass below sees its refreshed
            // state.
            RefreshCirc(dg3);
            CalculateMailingQTY(textBoxCustSize1,
                                textBoxPrintOnly1, textBoxSolo1, textBoxAddressedMail1, textBoxMediaDistribution1, textBoxMOBO1, textBoxFulfillment1, textBoxInv1, dg1);

            CalculateMailingQTY(textBoxCustSize2,
                                textBoxPrintOnly2, textBoxSolo2, textBoxAddressedMail2, textBoxMediaDistribution2, textBoxMOBO2, textBoxFulfillment2, textBoxInv2, dg2);

            CalculateMailingQTY(textBoxCustSize3,
                                textBoxPrintOnly3, textBoxSolo3, textBoxAddressedMail3, textBoxMediaDistribution3, textBoxMOBO3, textBoxFulfillment3, textBoxInv3, dg3);

            CalculateMailingQTY(textBoxCustSize4,
                                textBoxPrintOnly4, textBoxSolo4, textBoxAddressedMail4, textBoxMediaDistribution4, textBoxMOBO4, textBoxFulfillment4, textBoxInv4, dg4);

            CalculateMailingQTY(textBoxCustSize5,
                                textBoxPrintOnly5, textBoxSolo5, textBoxAddressedMail5, textBoxMediaDistribution5, textBoxMOBO5, textBoxFulfillment5, textBoxInv5, dg5);
            CalculateMailingQTY(textBoxCustSize6,
                                textBoxPrintOnly6, textBoxSolo6, textBoxAddressedMail6, textBoxMediaDistribution6, textBoxMOBO6, textBoxFulfillment6, textBoxInv6, dg6);
            // The total is refreshed only after all six rows have been recalculated.
            int qtyTotal = m_general.GetQTY();
            m_general.textBlockTotalQTY.Text = qtyTotal.ToString();
        }
        #endregion
    }
}
