/*
 * Code-behind for a WPF user control that validates a contact entry form and drives several order
 * grids: sales tracking, envelope orders, envelope covers, digital orders and proposals. The
 * constructor sizes the grids to the screen height, fills the proposal type combo, and shows or
 * hides financial columns using the static SQLUtils.m_mdi. Each grid's SelectionChanged handler
 * copies the selected rows into that grid's own list and rebuilds the one shared TextBlockMessage,
 * so the text shows the totals of whichever grid changed last. The totals and context menus read
 * m_mdi and m_parent_app, which stay 0 until the host calls SetDto. The host is told about
 * contract combo changes, docket menu clicks and unloading through the three events.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Spaxsys.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for NewContactView.xaml
    /// </summary>
    public partial class NewContactView : UserControl
    {
        /// <summary>
        /// Raised with the contract combo's new SelectedIndex, which is -1 when its selection is
        /// cleared.
        /// </summary>
        public event ShowContactChanged OnContractChanged;
        public delegate void ShowContactChanged(int ind);

        /// <summary>
        /// Raised with the docket number parsed from the header of the clicked cover menu item.
        /// </summary>
        public event ShowEditCoversDockets OnShowEditCoversDocket;
        public delegate void ShowEditCoversDockets(int dock);

        /// <summary>
        /// Raised from the Unloaded handler each time the control is unloaded.
        /// </summary>
        public event Uploaded OnUploaded;
        public delegate void Uploaded();

        SalesDetailDto m_item;

        List<SalesDetailDto> m_dto_list = new List<SalesDetailDto>();

        /// <summary>
        /// Holds the envelope rows selected at the last selection change; DisplayTotalEnv sums this
        /// list.
        /// </summary>
        List<EnvelopsOrder> m_dto_env = new List<EnvelopsOrder>();

        /// <summary>
        /// Holds the cover rows selected at the last selection change; DisplayTotalCovers sums this
        /// list.
        /// </summary>
        List<EnvCoverOrderPreview1> m_dto_covers = new List<EnvCoverOrderPreview1>();

        /// <summary>
        /// Holds the digital rows selected at the last selection change; both DisplayTotalDigitals
        /// and the digital context menu read it.
        /// </summary>
        List<DigitalOrderDTO> m_dto_digital = new List<DigitalOrderDTO>();

        bool m_flag;
        /// <summary>
        /// Set only by SetDto. It chooses which parts of each totals line are shown and which
        /// context menu items are enabled.
        /// </summary>
        int m_mdi;

        /// <summary>
        /// Running sums for the sales tracking grid's selection. DisplayTotal zeroes them before
        /// each pass, so they never carry over between selections.
        /// </summary>
        decimal totalCirculation;
        decimal totalSubtotal;
        decimal totalTax;
        decimal totalGrandTotal;

        // Set the other headings in the financial tab as well below ....
        const string rateh = "rate";
        /// <summary>
        /// Every header list lowercases its entries before comparing, so case doesn't matter.
        /// MakeVisibilityOfFinancialColumns looks for "commission" inside a header, so it also
        /// matches this header.
        /// </summary>
        const string comh = "Commission(%)";
        const string subh = "subtotal";
        const string gsth = "gst";
        const string totalh = "total";
        const string paytypeh = "payment type";
        bool m_cols_customized;
        /// <summary>
        /// Set by SetDto. When m_mdi is 1, this value decides whether DisplayTotal shows money
        /// amounts.
        /// </summary>
        int m_parent_app;
        bool m_is_sales;
        public bool IsSales        // param to check if opening teh proposals tabl for sales
        {
            get
            {
                return m_is_sales;
            }
            set
            {
                m_is_sales = value;
            }
        }

        XmlDocument m_doc;
        int m_num;

        /// <summary>
        /// Shared by the digital, cover and envelope totals. Each DisplayTotal method zeroes the
        /// fields it uses before summing.
        /// </summary>
        int tot_qty;
        int solo;
        int print_only;
        decimal stotal;
        decimal total;

        /// <summary>
        /// The DataGrid MaxHeight values need the controls that InitializeComponent creates, so
        /// they are set after it, and the financial columns are filtered by header once here.
        /// </summary>
        public NewContactView()
        {
            InitializeComponent();

            double h = SystemParameters.PrimaryScreenHeight;

            // Integer truncation of a small extra margin. At 1080 px it is 5. At 1440 px it is
            // 7200/1080 = 6.67, truncated to 6, then 35 is added for screens taller than 1080,
            // giving 41.
            int DH = (int)((h * 5) / 1080);

            if (h > 1080)
                DH = DH + 35;

            // The height scales 555 px per 1080 px of screen. At 1080 px this is 555 + 5 = 560. At
            // 1440 px it is 740 + 41 = 781.
            double sh = ((h * 555) / 1080) + DH;

            // This floor keeps small screens usable. At 768 px the value is 394.67 + 3 = 397.67,
            // which is raised to 555.
            if (sh < 555)
                sh = 555;
            SalesTrackngListGrid.MaxHeight = sh;
            SalesTrackngListGridEnv.MaxHeight = sh;
            SalesTrackngListGridCoverEnv.MaxHeight = sh;
            SalesTrackngListGridDigital.MaxHeight = sh;
            ProposalDataGrid.MaxHeight = sh;

            PopulateCombo();

            // Column visibility here comes from the static SQLUtils.m_mdi, not from the m_mdi
            // field, because SetDto has not run yet.
            int mdi_state = SQLUtils.m_mdi;

            Visibility v = Visibility.Collapsed;

            // States 0, 1, 4 and 5 show the financial columns and every other state hides them.
            // For state 1, MakeVisibilityOfFinancialColumns still hides the commission columns.
            if (mdi_state == 0 || mdi_state == 1 || mdi_state == 4 || mdi_state == 5)
                v = Visibility.Visible;

            List<DataGridColumn> list1 = GetFinancialColumns();
            MakeVisibilityOfFinancialColumns(list1, v, mdi_state);

            List<DataGridColumn> list2 = GetEnvelopeFinancialColumns();
            MakeVisibilityOfFinancialColumns(list2, v, mdi_state);

            List<DataGridColumn> list3 = GetEnvCoverFinancialColumns();
            MakeVisibilityOfFinancialColumns(list3, v, mdi_state);

            List<DataGridColumn> list4 = GetDigitalFinancialColumns();
            MakeVisibilityOfFinancialColumns(list4, v, mdi_state);


        }

        /// <summary>
        /// Shows or hides only the envelope grid's "DropCost" column. The header must match
        /// exactly, case included, because this uses a plain Contains on the array.
        /// </summary>
        public void MakeFinVisible(bool b)
        {
            string[] colHeadres = { "DropCost" };

            var q = SalesTrackngListGridEnv
                    .Columns
                    .Where(c => colHeadres.Contains(c.Header.ToString()));

            if (b == false)
            {
                foreach (var c in q)
                {
                    c.Visibility = Visibility.Collapsed;
                }

            }
            else
            {
                foreach (var c in q)
                {
                    c.Visibility = Visibility.Visible;
                }
            }
            
        }
        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure after one warning box,
        /// so the user sees one problem at a time. Company name, contact name, category, lead
        /// source and client status are required. The other fields only have maximum lengths, and a
        /// null value passes. Lengths are measured after trimming, so leading and trailing spaces
        /// don't count. It returns true only when every check passes.
        /// </summary>
        public bool Validate()
        {
            bool result = true;
            string msg;

            // A company name of only spaces counts as empty because it is trimmed first.
            if (textBoxCompanyName.Text == null || textBoxCompanyName.Text.Trim() == string.Empty)
            {
                msg = "Company Name is required.";

                ShowMessage(msg);
                return false;
            }
            if (textBoxCompanyName.Text.Trim().Length > 50)
            {
                msg = "The Company Name should contain no more than 50 characters.";
                ShowMessage(msg);
                return false;
            }

            // The overload that runs is picked at compile time from the declared type of the
            // control in the XAML: TextBox, RadMaskedTextInput or ComboBox.
            string val = GetContactValuesFromControls(textBoxContactName);
            if (val == null || val == "")
            {
                msg = "The Contact Name should have a value";
                ShowMessage(msg);
                return false;
            }
            if (val.Length > 40)
            {
                msg = "The Contact Name should contain no more than 40 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(comboBoxCategory);
            if (val == null || val == "")
            {
                msg = "The Category should have a value";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(comboBoxLeadSource);
            if (val == null || val == "" )
            {
                msg = "The Lead Source should have a value";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(comboBoxClientStatus);
            if (val == null || val == "")
            {
                msg = "The Client Status should have a value";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxAddr);
            if (val != null && val.Length > 50)
            {
                msg = "The Address should contain no more than 50 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxProvince);
            if (val != null && val.Length > 2)
            {
                msg = "The Province should contain no more than 2 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(TextBoxCity);
            if (val != null && val.Length > 30)
            {
                msg = "The City should contain no more than 30 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxPostal);
            if (val != null && val.Length > 10)
            {
                msg = "The Postal Code should contain no more than 10 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxPh1);
            if (val != null && val.Length > 20)
            {
                msg = "The Phone should contain no more than 20 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxPh2);
            if (val != null && val.Length > 20)
            {
                msg = "The Phone should contain no more than 20 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxFax);
            if (val != null && val.Length > 20)
            {
                msg = "The Fax should contain no more than 20 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxem1);
            if (val != null && val.Length > 50)
            {
                msg = "The EMail should contain no more than 50 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxem2);
            if (val != null && val.Length > 50)
            {
                msg = "The EMail should contain no more than 50 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBixWeb);
            if (val != null && val.Length > 60)
            {
                msg = "The Website should contain no more than 60 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxContactNameArt);
            if (val != null && val.Length > 40)
            {
                msg = "The Contact Name Art should contain no more than 40 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxemArt);
            if (val != null && val.Length > 50)
            {
                msg = "The EMail Art should contain no more than 40 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxNotesArm);
            if (val != null && val.Length > 200)
            {
                msg = "The Note Art should contain no more than 200 characters.";
                ShowMessage(msg);
                return false;
            }

            val = GetContactValuesFromControls(textBoxphArm);
            if (val != null && val.Length > 20)
            {
                msg = "The Phone Art should contain no more than 20 characters.";
                ShowMessage(msg);
                return false;
            }


            return result;
        }      

        /// <summary>
        /// Returns the trimmed Text, or null when Text is null, so callers can tell "no text" from
        /// an empty string.
        /// </summary>
        private string GetContactValuesFromControls(TextBox tb)
        {
            if (tb.Text == null)
            {
                return null;
            }

            return tb.Text.Trim();
        }
        /// <summary>
        /// The masked input is read through Value rather than Text, so the masked text entered is
        /// what gets trimmed and measured.
        /// </summary>
        private string GetContactValuesFromControls(Telerik.Windows.Controls.RadMaskedTextInput tb)
        {
            if (tb.Value == null)
                return null;

            return tb.Value.Trim();
        }
        /// <summary>
        /// ComboBox.Text holds either the typed text or the selected item's text, so a category
        /// counts as present if either one is set.
        /// </summary>
        private string GetContactValuesFromControls(ComboBox cb)
        {
            return (cb.Text == null ? null : cb.Text.Trim());
        }
        private void ShowMessage(string msg)
        {
            // Uses the Windows Forms MessageBox from inside a WPF control. It blocks the caller
            // until OK is pressed, which is why Validate can return right after it.
            System.Windows.Forms.MessageBox.Show(msg, "Contact Info"
                                , System.Windows.Forms.MessageBoxButtons.OK
                                , System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The item order is a contract: cbType_SelectionChanged turns SelectedIndex + 1 into the
        /// flag for SetProposalsVisivileData. Magazines is 1, envelope insert is 2, envelope cover
        /// is 3 and digital is 4, which falls into the else branch.
        /// </summary>
        private void PopulateCombo()
        {
            cbType.Items.Add("Magazines");
            cbType.Items.Add("Envelope Insert, PO, Solo");
            cbType.Items.Add("Envelope Cover");
            cbType.Items.Add("Digital");
            cbType.SelectedIndex = 0;

            // Column index 4 of the sales tracking grid is forced visible by position, so
            // reordering the XAML columns changes which column this affects.
            SalesTrackngListGrid.Columns[4].Visibility = Visibility.Visible;
        }
        public DataGrid GetDataGridTrcking()
        {
            return SalesTrackngListGrid;
        }
        /// <summary>
        /// Returns 0 when the combo has no items. With items but no selection it returns -1, the
        /// SelectedIndex of an unselected combo.
        /// </summary>
        public int GetSelectedIndex()
        {
           if(ComboBoxShowContracts.Items.Count > 0)
                return ComboBoxShowContracts.SelectedIndex;
            return 0;
        }
        /// <summary>
        /// Must be called before selections and context menus are used, because DisplayTotal and
        /// SalesTrackngListGrid_ContextMenuOpening branch on the m_mdi and m_parent_app stored
        /// here.
        /// </summary>
        public void SetDto(SalesDetailDto item, bool flag, int mdi, int parent_app)
        {
            SalesTrackngListGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            m_parent_app = parent_app;
            this.m_item = item;
            this.m_flag = flag;
            this.m_mdi = mdi;
        }
        /// <summary>
        /// Collects the sales tracking grid's columns whose trimmed, lowercased header matches one
        /// of the listed names. Matching by header keeps the result right if column positions
        /// change, but a renamed header drops that column from the list.
        /// </summary>
        private List<DataGridColumn> GetFinancialColumns()
        {
            List<string> de_headers = new List<string>();
            de_headers.Add(rateh);
            de_headers.Add(comh);
            de_headers.Add(subh);
            de_headers.Add(gsth);
            de_headers.Add(totalh);
            de_headers.Add("Artworkrate");
            de_headers.Add(paytypeh);
            de_headers.Add("payment promotion");
            de_headers.Add("payment method");

            // Lowercasing both sides makes the match ignore case. For example, "Rate" in the XAML
            // matches "rate" here.
            de_headers = de_headers
                            .Select(headName => headName.ToLower())
                            .ToList();

            List<DataGridColumn> columns_to_make = new List<DataGridColumn>();

            for (int i = 0; i < SalesTrackngListGrid.Columns.Count; i++)
            {
                DataGridColumn colm = SalesTrackngListGrid.Columns[i];
                string col_query = colm.Header.ToString().ToLower().Trim();

                if (de_headers.Contains(col_query))
                    columns_to_make.Add(colm);
            }
            return columns_to_make;
        }
        /// <summary>
        /// Same header matching as GetFinancialColumns, but for the envelope grid and its rate,
        /// shipping and payment headers.
        /// </summary>
        private List<DataGridColumn> GetEnvelopeFinancialColumns()
        {
            List<string> de_headers = new List<string>();
            de_headers.Add("PO Rate");
            de_headers.Add("Solo Rate");
            de_headers.Add("MOBO Rate");
            de_headers.Add("Addressed Mail Rate");
            de_headers.Add("Media Distribution Rate");
            de_headers.Add("Fulfillment Rate");

            de_headers.Add("Ins Rate");
            de_headers.Add("FR.Rate");

            de_headers.Add("SubTotal");

            de_headers.Add("Artwork Rate");
            de_headers.Add("Shipping");
            de_headers.Add("GIS");



            de_headers.Add("Payment Type");
            de_headers.Add("Payment Promotion");
            de_headers.Add("Payment Method");

            de_headers.Add(comh);

            de_headers = de_headers
                            .Select(headName => headName.ToLower())
                            .ToList();

            List<DataGridColumn> columns_to_make = new List<DataGridColumn>();

            for (int i = 0; i < SalesTrackngListGridEnv.Columns.Count; i++)
            {
                DataGridColumn colm = SalesTrackngListGridEnv.Columns[i];
                string col_query = colm.Header.ToString().ToLower().Trim();

                if (de_headers.Contains(col_query))
                    columns_to_make.Add(colm);
            }
            return columns_to_make;
        }
        /// <summary>
        /// Same header matching, applied to the envelope cover grid.
        /// </summary>
        private List<DataGridColumn> GetEnvCoverFinancialColumns()
        {
            List<string> de_headers = new List<string>();

            de_headers.Add("Cover");
            de_headers.Add("Cover Type");
            de_headers.Add("Payment");
            de_headers.Add("Payment Promotion");
            de_headers.Add("Payment Method");

            de_headers.Add("Rate");
            de_headers.Add("ArtworkRate");
            de_headers.Add("SubTotal");

            de_headers.Add("Franchise Rate");



            de_headers.Add(comh);

            de_headers = de_headers
                            .Select(headName => headName.ToLower())
                            .ToList();

            List<DataGridColumn> columns_to_make = new List<DataGridColumn>();

            for (int i = 0; i < SalesTrackngListGridCoverEnv.Columns.Count; i++)
            {
                DataGridColumn colm = SalesTrackngListGridCoverEnv.Columns[i];
                string col_query = colm.Header.ToString().ToLower().Trim();

                if (de_headers.Contains(col_query))
                    columns_to_make.Add(colm);
            }
            return columns_to_make;
        }

        /// <summary>
        /// Same header matching, applied to the digital grid. Its plain "Commission" header is the
        /// one that mdi state 1 hides.
        /// </summary>
        private List<DataGridColumn> GetDigitalFinancialColumns()
        {
            List<string> de_headers = new List<string>();

           
            de_headers.Add("Payment");
            de_headers.Add("Payment Promotion");
            de_headers.Add("Payment Method");
            de_headers.Add("Price");
            de_headers.Add("Fee");
            de_headers.Add("SubTotal");
            de_headers.Add("Disc(%)");

            de_headers.Add("Franchise Rate");



            de_headers.Add("Commission");

            de_headers = de_headers
                            .Select(headName => headName.ToLower())
                            .ToList();

            List<DataGridColumn> columns_to_make = new List<DataGridColumn>();

            for (int i = 0; i < SalesTrackngListGridDigital.Columns.Count; i++)
            {
                DataGridColumn colm = SalesTrackngListGridDigital.Columns[i];
                string col_query = colm.Header.ToString().ToLower().Trim();

                if (de_headers.Contains(col_query))
                    columns_to_make.Add(colm);
            }
            return columns_to_make;
        }

        /// <summary>
        /// Applies v to every column in the list first, then overrides to hide any column whose
        /// header contains "commission" when mdi is 1. Example: at state 1, v is Visible, so rate
        /// and subtotal columns show but "Commission(%)" is collapsed. At state 2, every listed
        /// column is collapsed.
        /// </summary>
        private void MakeVisibilityOfFinancialColumns(List<DataGridColumn> l, Visibility v, int mdi)
        {
            foreach (DataGridColumn c in l)
            {
                c.Visibility = v;
                string header = c.Header.ToString().ToLower().Trim();
                if (mdi == 1 && header.Contains("commission"))
                {
                    c.Visibility = Visibility.Collapsed;
                }
            }
        }
        private void CheckBox_Checked_1(object sender, RoutedEventArgs e)
        {

        }

        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Clears IsChecked on every row in the grid so that only the rows selected when the menu
        /// opens end up checked.
        /// </summary>
        private void InitSelection()
        {
            for (int i = 0; i < SalesTrackngListGrid.Items.Count; i++)
            {
                SalesDetailDto dto = (SalesDetailDto)SalesTrackngListGrid.Items[i];
                dto.IsChecked = false;
            }
        }
        /// <summary>
        /// Sums circulation, subtotal, GST and total over the selected sales rows and writes one
        /// line to TextBlockMessage. Example: two rows with subtotals 100 and 50 and GST 13 and 6.5
        /// give Subtotal 150 and GST 19.5, formatted with the current culture's currency format. An
        /// mdi value that no branch names leaves the message empty.
        /// </summary>
        private void DisplayTotal()
        {
            totalCirculation = 0;
            totalSubtotal = 0;
            totalTax = 0;
            totalGrandTotal = 0;

            string msg = string.Empty;
            try
            {
                foreach (SalesDetailDto item in m_dto_list)
                {
                    totalCirculation += item.Circulation;
                    totalSubtotal += item.SubTotal;
                    totalTax += item.Gst;
                    totalGrandTotal += item.Total;

                }
                // These states show the money amounts. State 2 shows circulation only. State 1
                // depends on m_parent_app: 0 shows everything and 1 shows circulation only.
                if (m_mdi == 0 || m_mdi == 3 || m_mdi == 4 || m_mdi == 5)
                {
                    msg = $" Circulation: {totalCirculation:0}" + $"    Subtotal: {totalSubtotal:C}" + $"    GST/HST: {totalTax:C}" + $"    Total: {totalGrandTotal:C}";
                }
                if (m_mdi == 2)
                {
                    msg = $" Circulation: {totalCirculation:0}";
                }
                if (m_mdi == 1 && m_parent_app == 0)
                {
                    msg = $" Circulation: {totalCirculation:0}" + $"    Subtotal: {totalSubtotal:C}"
                                        + $"    GST/HST: {totalTax:C}" + $"    Total: {totalGrandTotal:C}";
                }
                if (m_mdi == 1 && m_parent_app == 1)
                {
                    msg = $" Circulation: {totalCirculation:0}";
                }
            }
            catch (Exception e1)
            {
                msg = "Error in processing totals Please try again";
            }
            TextBlockMessage.Text = msg;
        }
        private void SalesTrackngListGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }
        private void SalesTrackngListGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
         
        }

        private void UserControl_Unloaded_1(object sender, RoutedEventArgs e)
        {
            if (OnUploaded != null)
            {
                OnUploaded();
            }
        }

        /// <summary>
        /// Rebuilds m_dto_list from scratch on every change so the totals always cover exactly the
        /// current selection. Clearing the selection produces all-zero totals.
        /// </summary>
        private void SalesTrackngListGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_dto_list.Clear();
            for (int i = 0; i < SalesTrackngListGrid.SelectedItems.Count; i++)
            {
                SalesDetailDto dto = (SalesDetailDto)SalesTrackngListGrid.SelectedItems[i];
                m_dto_list.Add(dto);
            }


            DisplayTotal();
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }
        public string GetRunOutValue()
        {
            return "";
        }

        private void ComboBoxShowContracts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OnContractChanged != null)
            {
                OnContractChanged(ComboBoxShowContracts.SelectedIndex);
            }
        }

        /// <summary>
        /// Syncs IsChecked with the selected rows just before the menu shows, so menu commands can
        /// act on the checked rows. The financial approval item is enabled only for mdi states 0
        /// and 5.
        /// </summary>
        private void SalesTrackngListGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            InitSelection();
            FinApprItem.IsEnabled = false;
            if (m_mdi == 0 || m_mdi == 5)
            {
                FinApprItem.IsEnabled = true;
            }
            for (int i = 0; i < SalesTrackngListGrid.SelectedItems.Count; i++)
            {
                SalesDetailDto dto = (SalesDetailDto)SalesTrackngListGrid.SelectedItems[i];
                dto.IsChecked = true;

                // The check sits inside the loop, so the status change option is disabled only
                // when mdi is 1 and at least one row is selected.
                if (m_mdi == 1)
                {
                    ChangeContrStatOpt.IsEnabled = false;
                }
            }
        }
        public DateTime? SelectedContractDate()
        {
            return null;
        }
        /// <summary>
        /// One pair of brushes is shared by every grid's LoadingRow handler, so all grids use the
        /// same stripe colors.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        private void SalesTrackngListGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Handles the rows that WPF loads or reuses, so each row's background is set again
            // from its current index. Index 0 gives (0 + 1) % 2 = 1, which is white, and index 1
            // is light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        private void SalesTrackngListGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {

        }

        private void SalesDetailsGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        /// <summary>
        /// Marks the envelope rows that are selected when the menu opens as checked, after first
        /// clearing every row.
        /// </summary>
        private void SalesTrackngListGridEnv_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            InitSelectionEnv();

            for (int i = 0; i < SalesTrackngListGridEnv.SelectedItems.Count; i++)
            {
                var dto = (EnvelopsOrder)SalesTrackngListGridEnv.SelectedItems[i];
                dto.IsChecked = true;

            }
        }
        private void InitSelectionEnv()
        {
            for (int i = 0; i < SalesTrackngListGridEnv.Items.Count; i++)
            {
                var dto = (EnvelopsOrder)SalesTrackngListGridEnv.Items[i];
                dto.IsChecked = false;
            }
        }
        /// <summary>
        /// Keeps m_dto_env equal to the current envelope selection, then rebuilds the totals line
        /// from it.
        /// </summary>
        private void SalesTrackngListGridEnv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_dto_env.Clear();
            for (int i = 0; i < SalesTrackngListGridEnv.SelectedItems.Count; i++)
            {
                var dto = (EnvelopsOrder)SalesTrackngListGridEnv.SelectedItems[i];
                m_dto_env.Add(dto);
            }
            DisplayTotalEnv();
        }

        private void SalesDetailsGrid_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {

        }

        /// <summary>
        /// Sums quantity, subtotal and total over the selected digital rows. The message is built
        /// inside the loop, so with no selection it stays empty and the previous totals text is
        /// cleared. States 0, 4, 5 and 9 add the money amounts. Example: quantities 10 and 5 with
        /// subtotals 20 and 30 show "Total QTY: 15" and "Subtotal" 50 in currency.
        /// </summary>
        private void DisplayTotalDigitals()
        {
            tot_qty = 0;
            stotal = 0;
            total = 0;

            string msg = string.Empty;
            try
            {
                foreach (DigitalOrderDTO item in m_dto_digital)
                {
                    tot_qty += item.QTY;
                    stotal += item.SubTotal;
                    total += item.Total;

                    if (m_mdi == 0 || m_mdi == 4 || m_mdi == 5 || m_mdi == 9)
                    {
                        msg = $" Total QTY: {tot_qty:0}" + $"    Subtotal: {stotal:C}" + $"    Total: {total:C}";
                    }
                    else
                    {
                        msg = $" Total QTY: {tot_qty:0}";
                    }
                }
            }
            catch (Exception e1)
            {
                msg = "Error in processing totals Please try again";
            }
            TextBlockMessage.Text = msg;
        }

        /// <summary>
        /// Same summing as the digital totals, over the selected cover rows. The same states show
        /// money amounts, and an empty selection clears the message.
        /// </summary>
        private void DisplayTotalCovers()
        {
            tot_qty = 0;
            stotal = 0;
            total = 0;
            string msg = string.Empty;
            try
            {
                foreach (EnvCoverOrderPreview1 item in m_dto_covers)
                {
                    tot_qty += item.QTY;
                    stotal += item.SubTotal;
                    total += item.Total;
                    if (m_mdi == 0 || m_mdi == 4 || m_mdi == 5 || m_mdi == 9)
                    {
                        msg = $" Total QTY: {tot_qty:0}" + $"    Subtotal: {stotal:C}" + $"    Total: {total:C}";
                    }
                    else
                    {
                        msg = $" Total QTY: {tot_qty:0}";
                    }
                }
            }
            catch (Exception e1)
            {
                msg = "Error in processing totals Please try again";
            }
            TextBlockMessage.Text = msg;
        }
        /// <summary>
        /// Null quantities and amounts count as 0 through ??, so one partly filled row does not
        /// make the whole sum null. Example: TotalQty 100 and null give 100, and Solo null and 20
        /// give 20. States 0, 4, 5 and 9 also show the subtotal and total.
        /// </summary>
        private void DisplayTotalEnv()
        {
            tot_qty = 0;
            solo = 0;

            print_only = 0;

            stotal = 0;
            total = 0;

            string msg = string.Empty;
            try
            {
                foreach (EnvelopsOrder item in m_dto_env)
                {
                    tot_qty += item.TotalQty ?? 0;
                    solo += item.Solo ?? 0;
                    print_only += item.Print_only ?? 0;

                    stotal += item.SubTotal ?? 0.0m;
                    total += item.Total ?? 0.0m;
                    if (m_mdi == 0 || m_mdi == 4 || m_mdi == 5 || m_mdi == 9)
                    {
                        msg = $" Total QTY: {tot_qty:0}" + $"    Solo: {solo:0}"
                            + $"    Print Only: {print_only:0}" + $"    Subtotal: {stotal:C}" + $"    Total: {total:C}";
                    }
                    else
                    {
                        msg = $" Total QTY: {tot_qty:0}" + $"    Solo: {solo:0}"
                            + $"    Print Only: {print_only:0}";
                    }
                }
            }
            catch (Exception e1)
            {
                msg = "Error in processing totals Please try again";
            }
            TextBlockMessage.Text = msg;
        }
        private void SalesTrackngListGridCoverEnv_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void SalesTrackngListGridCoverEnv_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }
        /// <summary>
        /// The menu item's header text is the docket number and is converted with Convert.ToInt32,
        /// so the header must hold only the number's digits.
        /// </summary>
        private void OnMClick(object sender, RoutedEventArgs e)
        {
            int docket = Convert.ToInt32(((MenuItem)sender).Header.ToString());
            if (OnShowEditCoversDocket != null)
            {
                OnShowEditCoversDocket(docket);
            }
        }
        /// <summary>
        /// Returns a new list of the selected cover rows in selection order. Changing the list does
        /// not change the grid's selection.
        /// </summary>
        public List<EnvCoverOrderPreview1> GetSelectedCovers()
        {
            return SalesTrackngListGridCoverEnv.SelectedItems.Cast<EnvCoverOrderPreview1>().ToList();
        }
        /// <summary>
        /// Keeps m_dto_covers equal to the current cover selection, then rebuilds the totals line
        /// from it.
        /// </summary>
        private void SalesTrackngListGridCoverEnv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_dto_covers.Clear();
            for (int i = 0; i < SalesTrackngListGridCoverEnv.SelectedItems.Count; i++)
            {
                EnvCoverOrderPreview1 item = (EnvCoverOrderPreview1)SalesTrackngListGridCoverEnv.SelectedItems[i];

                m_dto_covers.Add(item);
            }
            DisplayTotalCovers();
        }


        private void InitSelectionDigital()
        {
            for (int i = 0; i < SalesTrackngListGridDigital.Items.Count; i++)
            {
                var dto = (DigitalOrderDTO)SalesTrackngListGridDigital.Items[i];
                dto.IsChecked = false;
            }
        }
        /// <summary>
        /// Unlike the other grids, the digital grid syncs IsChecked on every selection change
        /// instead of when its context menu opens.
        /// </summary>
        private void SalesTrackngListGridDigital_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitSelectionDigital();
            m_dto_digital.Clear();
            for (int i = 0; i < SalesTrackngListGridDigital.SelectedItems.Count; i++)
            {
                var dto = (DigitalOrderDTO)SalesTrackngListGridDigital.SelectedItems[i];
                dto.IsChecked = true;
                m_dto_digital.Add(dto);
            }
            DisplayTotalDigitals();
        }

        private void SalesTrackngListGridDigital_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        /// <summary>
        /// Counts the distinct OrderNum values among the selected digital rows. Editing is allowed
        /// only when zero or one order is involved. Example: rows from orders 7 and 7 enable Edit,
        /// while rows from 7 and 8 disable it. The count uses m_dto_digital, so it reflects the
        /// last selection change.
        /// </summary>
        private void SalesTrackngListGridDigital_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            List<int> uniqueOrderList = new List<int>();

            for (int i = 0; i < m_dto_digital.Count; i++)
            {
                int orderNum = m_dto_digital[i].OrderNum;
                if (!uniqueOrderList.Contains(orderNum))
                {
                    uniqueOrderList.Add(orderNum);
                }
            }
            if (uniqueOrderList.Count > 1)
            {
                EditDigitalOpt.IsEnabled = false;
            }
            else
            {
                EditDigitalOpt.IsEnabled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void tgs_Loaded(object sender, RoutedEventArgs e)
        {

        }
      
        /// <summary>
        /// The cast assumes the selected item is a salesheader. Any exception from the scroll is
        /// ignored so that changing tabs never fails.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SalesDetailsGrid.SelectedItem != null)  // all tabs have this grid, when the tabs changes just scroll to the current item selected..
            {
                VELNOZO.CRM.Domain.salesheader item = (VELNOZO.CRM.Domain.salesheader)SalesDetailsGrid.SelectedItem;
                try
                {
                    SalesDetailsGrid.ScrollIntoView(item);
                }
                catch
                {

                }
            }
        }
        private void ProposalDataGrid_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {

        }

        private void ProposalDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        /// <summary>
        /// Starts by making every proposal column visible, so the columns hidden for one type do
        /// not stay hidden after switching to another type. Then it hides columns by position. Flag
        /// 1 hides 5, 6, 8, 9 and 10. Flag 2 hides 2, 3 and 10. Flag 3 hides both sets. Any other
        /// flag hides 2 through 6 except 7, plus 8 and 9. An index out of range is written to the
        /// console, and any columns hidden before it stay hidden.
        /// </summary>
        public void SetProposalsVisivileData(int flag)
        {
            InitProp();

            try
            {
                if (flag == 1)
                {
                    ProposalDataGrid.Columns[5].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[6].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[8].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[9].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[10].Visibility = Visibility.Collapsed;
                }
                else if (flag == 2)
                {
                    ProposalDataGrid.Columns[2].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[3].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[10].Visibility = Visibility.Collapsed;
                }
                else if (flag == 3)
                {
                    ProposalDataGrid.Columns[2].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[3].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[10].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[5].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[6].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[8].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[9].Visibility = Visibility.Collapsed;
                }
                else
                {
                    ProposalDataGrid.Columns[2].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[3].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[5].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[6].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[8].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[9].Visibility = Visibility.Collapsed;
                    ProposalDataGrid.Columns[4].Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.ToString());
            }
        }
        /// <summary>
        /// Resets every proposal column to Visible as the baseline for SetProposalsVisivileData.
        /// </summary>
        private void InitProp()
        {
            try
            {
                foreach (DataGridColumn c in ProposalDataGrid.Columns)
                {
                    c.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.ToString());
            }
        }

        private void cbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Turns the zero-based combo index into the 1-based type flag. A cleared combo gives
            // -1 + 1 = 0, which takes the else branch.
            int flag = cbType.SelectedIndex + 1;
            SetProposalsVisivileData(flag);
        }
        /// <summary>
        /// Rebuilds the view of the sales header grid's items so that changed values on existing
        /// rows are shown again.
        /// </summary>
        public void RefreshSalesHeader()
        {
            SalesDetailsGrid.Items.Refresh();
        }

        /// <summary>
        /// On leaving the field, replaces empty, whitespace or unparsable text with "0.0", so the
        /// field never keeps text that is not a number. TryParse uses the current culture. Text
        /// that parses is left as typed, not reformatted. Example: "abc" becomes "0.0" and "12.5"
        /// stays "12.5".
        /// </summary>
        private void txtCPCRate_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox item = sender as TextBox;
            if(item != null)
            {
                if (string.IsNullOrWhiteSpace(item.Text))
                {
                    item.Text = "0.0";                
                }
                else
                {
                    decimal result;
                    if (!decimal.TryParse(item.Text, out result))
                    {
                        item.Text = "0.0";
                    }
                }
            }
        }
    }
}
