/*
 * Edits a stored invoice by mapping CRM orders onto invoice lines and writing the result back
 * through QBHelper. The host sets the connection-string properties, then calls
 * MakeSQLUtilsInstance, FillYears and FillMonths, and Preset when reopening a given header; Preset
 * reads the year list and month selection those calls leave behind. Choosing a sales header loads
 * its orders into dataGridOrders. The map button turns the selected orders and the stored invoice
 * lines into gridLines and copies the stored header values into the combo boxes. The line-editing
 * controls change the selected gridLines rows in place, and buttonOK validates, builds a
 * FinalQBOrder with its lines and passes them to UpdInvoices, with m_qb_helper's connection
 * strings, m_idkey and m_qb_customer_single carrying state between these steps.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for InvoiceQBMakerEditDlg.xaml
    /// </summary>
    public partial class InvoiceQBMakerEditDlg : Window
    {
        /// <summary>
        /// Customer looked up by the selected header's LEADID; when it is null, both mapping and
        /// saving stop with a message.
        /// </summary>
        private QBCustomerSingle m_qb_customer_single;
        /// <summary>
        /// Key returned by GetIDKey for the first selected order, set by MakeMagMaps and
        /// MakeEnvMaps1; GetHeaderData reads the stored invoice with it and buttonOK saves it as
        /// the TxnID.
        /// </summary>
        private string m_idkey;
        /// <summary>
        /// Company of the selected publication, set in comboBoxPubl_SelectionChanged to choose
        /// which QB connection string the helper uses.
        /// </summary>
        private string Company = "";
        /// <summary>
        /// Created from CRMConnStr in MakeSQLUtilsInstance.
        /// </summary>
        private SQLUtils m_su;
        /// <summary>
        /// One helper serves every query and the final update; its QB connection string is switched
        /// by MakeSQLUtilsInstance and comboBoxPubl_SelectionChanged, so each Fill call reads from
        /// whichever source was set last.
        /// </summary>
        private QBHelper m_qb_helper;
        public InvoiceQBMakerEditDlg()
        {
            InitializeComponent();
            m_qb_helper = new QBHelper();
            // The due date starts at now; GetHeaderData replaces it when the stored due date
            // converts, and buttonOK falls back to now if the picker is cleared.
            dateDuePicker.SelectedDate = DateTime.Now;
        }
        /// <summary>
        /// Must run after CRMConnStr, CustomComp and both QB connection strings are set and before
        /// any Fill method; only CustomComp exactly equal to "VELNOZO" selects QBConnStrVELNOZO,
        /// and any other value, null included, selects QBConnStrDRM.
        /// </summary>
        public void MakeSQLUtilsInstance()
        {
            m_su = new SQLUtils(CRMConnStr);
            m_qb_helper.CRMConnStr = CRMConnStr;
            if (CustomComp == "VELNOZO")
                m_qb_helper.QBConnStr = QBConnStrVELNOZO;
            else
                m_qb_helper.QBConnStr = QBConnStrDRM;
        }
        /// <summary>
        /// Used when CustomComp or the selected publication's Company is exactly "VELNOZO";
        /// QBConnStrDRM is used for every other value.
        /// </summary>
        public string QBConnStrVELNOZO { get; set; }
        public string QBConnStrDRM { get; set; }
        public string CRMConnStr { get; set; }
        /// <summary>
        /// Copied into the helper's ISTest flag by FillYears.
        /// </summary>
        public bool IsTest { get; set; }
        /// <summary>
        /// When 1, the year, publication, company-text and header selection handlers return at
        /// once, and MakeEnvMaps1 queries each stored line's order again instead of searching the
        /// orders grid; the value is also passed to GetSH and GetMagazinesOrders1.
        /// </summary>
        public int Flag { get; set; }
        /// <summary>
        /// Chooses the default publication and the order query in Preset: 0 selects PublID 1 and
        /// loads magazine orders, 1 loads insert envelope orders, any other value loads cover
        /// envelope orders; FillPubl selects the Envelope entry for every nonzero value.
        /// </summary>
        public int DefPublFlag { get; set; }
        /// <summary>
        /// Year that Preset selects in comboBoxYear; it must be in the year list, since FillPubl
        /// then casts the selected year.
        /// </summary>
        public int CustYear { get; set; }
        public string CustomComp { get; set; }
        /// <summary>
        /// Passed unchanged to GetMagazinesOrders1 and to the ForFlag1 envelope queries.
        /// </summary>
        public string IDS { get; set; }
        /// <summary>
        /// Passed to every GetSH call together with Flag.
        /// </summary>
        public int HeaderID { get; set; }
        /// <summary>
        /// Written into textBoxCompany by Preset and used as the GetSH search text.
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// Reopens a given header. It needs FillYears and FillMonths to have run, since it casts
        /// comboBoxYear.ItemsSource and reads comboBoxMonth.SelectedItem. It refills every list,
        /// locks customer, year, month and publication, and then does by hand what
        /// dataGridSH_SelectionChanged and the map button would do, because those handlers return
        /// early when Flag is 1.
        /// </summary>
        public void Preset()
        {
            // in order to default publication
            ExpQBInvoicesMailingsYear tmp = (comboBoxYear.ItemsSource as List<ExpQBInvoicesMailingsYear>).
                Where(p => p.Year == CustYear).FirstOrDefault();
            comboBoxYear.ItemsSource = (comboBoxYear.ItemsSource as List<ExpQBInvoicesMailingsYear>);
            comboBoxYear.SelectedItem = tmp;
            // FillPubl must follow the year selection because it reads the selected year; the Fill
            // calls after it load their lists through the helper's current QB connection.
            FillPubl();
            FillIssues();
            FillItems();
            FillSalesTax();
            FillTerms();
            FillAccount();
            FillTemplates();
            FillReps();
            FillPaymentMethods();
            FillCurrency();
            textBoxCompany.Text = CompanyName;
            // With these disabled, the user cannot change the company, year, month or publication
            // that the loaded orders were queried with.
            buttonRefresh.IsEnabled = false;
            comboBoxYear.IsEnabled = false;
            comboBoxMonth.IsEnabled = false;
            comboBoxPubl.IsEnabled = false;
            textBoxCompany.IsReadOnly = true;
            // we have no option for choose from dropdown list
            // because of we are working with the same customer number
            List<ExpQBInvoicesHD> l_hedlists = m_qb_helper.GetSH(textBoxCompany.Text.Trim(), Flag, HeaderID);
            this.dataGridSH.ItemsSource = null;
            this.dataGridSH.ItemsSource = l_hedlists;
            // GetSH must return at least one row here, since the first row is selected without a
            // count check.
            this.dataGridSH.SelectedItem = l_hedlists[0];
            this.textBoxCustomer.Text = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).CompanyName;
            // LEADID is passed as the account number for the customer lookup; a null result later
            // stops Button_Click_3 and buttonOK.
            this.m_qb_customer_single = m_qb_helper.GetQBCustomerByAccountNum(((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).LEADID.ToString());
            int t_header_id = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHID;
            // These casts need a publication, year and month to be selected; a null selection
            // throws.
            int publ_id = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID;
            int year = ((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year;
            int month = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string month_str = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;
            string rep = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHREP;
            // The rep is matched on Name against the header's SHREP, although the combo displays
            // Description; clearing first means a missing match leaves no rep selected, which
            // buttonOK rejects.
            List<ExpQBInvoicesOrdersLinesIssue> rep_source = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxRep.ItemsSource;
            this.comboBoxRep.SelectedItem = null;
            ExpQBInvoicesOrdersLinesIssue tmp1 = rep_source.Where(p => p.Name == rep).FirstOrDefault();
            this.comboBoxRep.SelectedItem = tmp1;
            // The query branch follows DefPublFlag rather than the selected publication; for 0 the
            // magazine query receives the selected PublID, which FillPubl set to 1.
            if (DefPublFlag == 0)
            {
                // magazines
                MakeMagazinesData(year, t_header_id, publ_id, month, month_str);
            }
            else if (DefPublFlag == 1)
            {
                // ins.env
                List<ExpQBInvoicesOrders> l_row = m_qb_helper.GetInsEnvOrders1ForFlag1(this.IDS, month, month_str);
                // Envelope rows here come from IDS and the month only, without the header or year.
                this.dataGridOrders.ItemsSource = null;
                this.dataGridOrders.ItemsSource = l_row;
            }
            else
            {
                // cov.env
                List<ExpQBInvoicesOrders> l_row = m_qb_helper.GetCovEnvOrders1ForFlag1(this.IDS, month, month_str);              
                this.dataGridOrders.ItemsSource = null;
                this.dataGridOrders.ItemsSource = l_row;
            }
            // select default row
            if (dataGridOrders.Items.Count == 0)
                return;
            // With no orders the map step is skipped. Otherwise the first order becomes the
            // selection that Button_Click_3 reads; that method is then called with null arguments,
            // which it never uses, to build the line map and totals.
            dataGridOrders.SelectedItem = null;
            dataGridOrders.SelectedItem = dataGridOrders.Items[0];
            // make map and fill all fields
            Button_Click_3(null, null);
        }
        /// <summary>
        /// Loads currencies from the current QB connection and preselects the entry whose
        /// lowercased Name is "canadian dollar"; with no such entry the selection stays null, which
        /// buttonOK saves as the text "null".
        /// </summary>
        private void FillCurrency()
        {
            comboBoxCurrency.DisplayMemberPath = "Name";
            comboBoxCurrency.SelectedValuePath = "ListID";
            // Clearing ItemsSource before assigning the new list drops the old items and
            // selection, a pattern every Fill method repeats.
            this.comboBoxCurrency.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_curr = m_qb_helper.GetCurrency();
            this.comboBoxCurrency.ItemsSource = l_curr;
            // default
            if (l_curr.Count > 0)
            {
                // ToLower runs on each Name, so every currency entry needs a non-null Name.
                ExpQBInvoicesOrdersLinesIssue tmp = l_curr.Where(p => p.Name.ToLower() == "canadian dollar").FirstOrDefault();
                comboBoxCurrency.SelectedItem = tmp;
            }
        }
        /// <summary>
        /// No default here; GetHeaderData selects the customer's payment method, and buttonOK saves
        /// "null" when none is selected.
        /// </summary>
        private void FillPaymentMethods()
        {
            comboBoxPaymentMethod.DisplayMemberPath = "Name";
            comboBoxPaymentMethod.SelectedValuePath = "ListID";
            this.comboBoxPaymentMethod.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_payment = m_qb_helper.GetPayMethods();
            this.comboBoxPaymentMethod.ItemsSource = l_payment;
        }
        /// <summary>
        /// Shows Description, while Preset, dataGridSH_SelectionChanged and Button_Click_2 match
        /// reps by Name.
        /// </summary>
        private void FillReps()
        {
            comboBoxRep.DisplayMemberPath = "Description";
            comboBoxRep.SelectedValuePath = "ListID";
            this.comboBoxRep.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_issue = m_qb_helper.GetReps();
            this.comboBoxRep.ItemsSource = l_issue;
        }
        /// <summary>
        /// GetHeaderData later selects the stored template by ListID.
        /// </summary>
        private void FillTemplates()
        {
            comboBoxTemplate.DisplayMemberPath = "Name";
            comboBoxTemplate.SelectedValuePath = "ListID";
            this.comboBoxTemplate.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_issue = m_qb_helper.GetTemplates();
            this.comboBoxTemplate.ItemsSource = l_issue;
        }
        /// <summary>
        /// Defaults to the first account returned; GetHeaderData then replaces it with the stored
        /// account, or with null when no ListID matches.
        /// </summary>
        private void FillAccount()
        {
            comboBoxAccount.DisplayMemberPath = "Name";
            comboBoxAccount.SelectedValuePath = "ListID";
            this.comboBoxAccount.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_issue = m_qb_helper.GetIssues1Account();
            this.comboBoxAccount.ItemsSource = l_issue;
            // fill default
            this.comboBoxAccount.SelectedItem = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_acc = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxAccount.ItemsSource;
            if (l_acc.Count > 0)
                this.comboBoxAccount.SelectedItem = l_acc[0];
            this.comboBoxAccount.Focusable = false;
        }
        /// <summary>
        /// Terms come from the same GetIssues1 query as classes and items, keyed by "terms".
        /// </summary>
        private void FillTerms()
        {
            comboBoxTerms1.DisplayMemberPath = "Name";
            comboBoxTerms1.SelectedValuePath = "ListID";
            this.comboBoxTerms1.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_issue = m_qb_helper.GetIssues1("terms", false);
            this.comboBoxTerms1.ItemsSource = l_issue;
            this.comboBoxTerms1.Focusable = false;
        }
        /// <summary>
        /// Loads the "class" list into two combos: comboBoxIssue assigns a class to grid lines, and
        /// comboBoxClass holds the invoice-level class that buttonOK saves.
        /// </summary>
        private void FillIssues()
        {
            comboBoxIssue.DisplayMemberPath = "Name";
            comboBoxIssue.SelectedValuePath = "ListID";
            this.comboBoxIssue.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_issue = m_qb_helper.GetIssues1("class", true);
            this.comboBoxIssue.ItemsSource = l_issue;
            comboBoxClass.DisplayMemberPath = "Name";
            comboBoxClass.SelectedValuePath = "ListID";
            this.comboBoxClass.ItemsSource = null;
            l_issue = m_qb_helper.GetIssues1("class", true);
            this.comboBoxClass.ItemsSource = l_issue;
        }
        /// <summary>
        /// Items that comboBoxItems_SelectionChanged assigns to grid lines.
        /// </summary>
        private void FillItems()
        {
            comboBoxItems.DisplayMemberPath = "Name";
            comboBoxItems.SelectedValuePath = "ListID";
            this.comboBoxItems.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l_issue = m_qb_helper.GetIssues1("items", false);
            this.comboBoxItems.ItemsSource = l_issue;
        }
        /// <summary>
        /// comboBoxTaxCodes sets the tax code of grid lines and comboBoxTaxCodes1 the customer tax
        /// code of the header; both display Description, while the line handler stores Name.
        /// </summary>
        private void FillSalesTax()
        {
            comboBoxTaxCodes.DisplayMemberPath = "Description";
            comboBoxTaxCodes.SelectedValuePath = "ListID";
            this.comboBoxTaxCodes.ItemsSource = null;

            List<ExpQBInvoicesOrdersLinesIssue> l_taxcodes = m_qb_helper.GetTaxCodes();
            this.comboBoxTaxCodes.ItemsSource = l_taxcodes;

            comboBoxTaxCodes1.DisplayMemberPath = "Description";
            comboBoxTaxCodes1.SelectedValuePath = "ListID";
            this.comboBoxTaxCodes1.ItemsSource = null;
            l_taxcodes =  m_qb_helper.GetTaxCodes();
            this.comboBoxTaxCodes1.ItemsSource = l_taxcodes;
        }
        /// <summary>
        /// Sets the helper's CRM connection and test flag itself, then selects the year the helper
        /// reports through its out parameter; that selection raises comboBoxYear_SelectionChanged,
        /// which fills publications unless Flag is 1.
        /// </summary>
        public void FillYears()
        {
            m_qb_helper.CRMConnStr = CRMConnStr;
            m_qb_helper.ISTest = IsTest;
            int curr = 0;
            List<ExpQBInvoicesMailingsYear> tmp1 = m_qb_helper.GetQNInvlicesYear(out curr);
            ExpQBInvoicesMailingsYear tmp = tmp1.Where(p => p.Year == curr).FirstOrDefault();
            comboBoxYear.ItemsSource = tmp1;
            comboBoxYear.SelectedItem = tmp;
        }
        /// <summary>
        /// Both month combos share the caller's list and start on the current month. comboBoxMonth
        /// is set first, so its SelectionChanged runs while comboBoxMonth1 has no list yet, which
        /// that handler checks for.
        /// </summary>
        public void FillMonths(List<MonthDTO> l)
        {
            comboBoxMonth.ItemsSource = l;
            DateTime dt = DateTime.Now;
            int m = dt.Month;
            MonthDTO tmp = l.Where(p => p.NMonth == m).FirstOrDefault();
            comboBoxMonth.SelectedItem = tmp;

            // comboBoxMonth1 holds the invoice month saved in buttonOK; GetHeaderData matches it
            // by month name.
            comboBoxMonth1.DisplayMemberPath = "MName";
            comboBoxMonth1.SelectedValuePath = "NMonth";
            this.comboBoxMonth1.ItemsSource = null;
            this.comboBoxMonth1.ItemsSource = l;
            MonthDTO tmp1 = l.Where(p => p.NMonth == m).FirstOrDefault();
            this.comboBoxMonth1.SelectedItem = tmp1;
        }
        /// <summary>
        /// Needs a selected year. Appends a built-in Envelope entry with PublID 999 and Company
        /// "VELNOZO" to that year's publications; PublID 999 is what the other methods test to
        /// choose envelope handling over magazine handling, and the Company sends envelopes to
        /// QBConnStrVELNOZO.
        /// </summary>
        private void FillPubl()
        {
            // Setting the selection to null raises comboBoxPubl_SelectionChanged, which returns on
            // null.
            comboBoxPubl.ItemsSource = null;
            comboBoxPubl.SelectedItem = null;
            List<ExpQBInvoicesPublications> l_publ = m_qb_helper.GetQBPublicationByYear
                (((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year);
            ExpQBInvoicesPublications t = new ExpQBInvoicesPublications();
            t.PublID = 999;
            t.Name = "Envelope";
            t.Company = "VELNOZO";
            l_publ.Add(t);
            comboBoxPubl.ItemsSource = l_publ;
            // DefPublFlag 0 selects PublID 1 and any other value the Envelope entry; with no
            // PublID 1 in the list the selection stays null.
            if (DefPublFlag == 0)
            {
                comboBoxPubl.SelectedItem = l_publ.Where(p => p.PublID == 1).FirstOrDefault();
            }
            else
            {
                comboBoxPubl.SelectedItem = l_publ.Where(p => p.PublID == 999).FirstOrDefault();
            }
        }
        /// <summary>
        /// Under Flag 1 the publication list stays as Preset built it.
        /// </summary>
        private void comboBoxYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Flag == 1)
                return;
            FillPubl();
        }
        /// <summary>
        /// Each publication change points the helper at the QB source for that publication's
        /// company and reloads every QB-backed list from it, so the lists match the chosen source;
        /// only Company exactly "VELNOZO" picks QBConnStrVELNOZO.
        /// </summary>
        private void comboBoxPubl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Flag == 1)
                return;
            if (comboBoxPubl.SelectedItem == null)
                return;
            Company = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).Company;
            if (Company == "VELNOZO")
                m_qb_helper.QBConnStr = QBConnStrVELNOZO;
            else
                m_qb_helper.QBConnStr = QBConnStrDRM;
            // we need to refill qb customer
            FillIssues();
            FillItems();
            FillSalesTax();
            FillTerms();
            FillAccount();
            FillTemplates();
            FillReps();
            FillPaymentMethods();
            FillCurrency();
            Keyboard.ClearFocus();
        }
        /// <summary>
        /// Searches headers only once the text has 5 or more characters: "Acme" (4) clears the
        /// header grid, while "Acme " (5) queries with the trimmed "Acme". Each search also clears
        /// the orders grid and the header selection.
        /// </summary>
        private void textBoxCompany_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Flag == 1)
                return;
            if (textBoxCompany.Text == null)
                return;
            if (textBoxCompany.Text.Length < 5)
            {
                dataGridSH.ItemsSource = null;
                return;
            }
            // a lot of checks in sql
            List<ExpQBInvoicesHD> l_hedlists = m_qb_helper.GetSH(textBoxCompany.Text.Trim(), Flag, HeaderID);
            this.dataGridSH.ItemsSource = null;
            this.dataGridSH.ItemsSource = l_hedlists;
            this.dataGridSH.SelectedItem = null;
            dataGridOrders.ItemsSource = null;
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.dataGridSH.SelectedItem == null)
            {
                MessageBox.Show("Please select sales header");
                return;
            }
        }
        /// <summary>
        /// Loads orders for the chosen header with the selected publication, year and month, and
        /// selects its rep; PublID 999 takes the envelope query and any other ID the magazine
        /// query. The customer lookup runs last, so a missing customer does not stop the orders
        /// from loading, but it stops mapping and saving.
        /// </summary>
        private void dataGridSH_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Flag == 1)
                return;
            if (dataGridSH.SelectedItem == null)
                return;
            int t_header_id = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHID;
            // A publication, year and month must be selected; these casts throw on null.
            int publ_id = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID;
            int year = ((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year;
            int month = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string month_str = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;
            string rep = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHREP;
            List<ExpQBInvoicesOrdersLinesIssue> rep_source = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxRep.ItemsSource;
            this.comboBoxRep.SelectedItem = null;
            ExpQBInvoicesOrdersLinesIssue tmp1 = rep_source.Where(p => p.Name == rep).FirstOrDefault();
            this.comboBoxRep.SelectedItem = tmp1;
            if (publ_id != 999)
            {
                // magazines
                MakeMagazinesData(year, t_header_id, publ_id, month, month_str);
            }
            else
            {
                // everything after first five ID has value 999 (unknown)
                MakeEnvData(year, t_header_id, publ_id, month, month_str);
            }
            this.textBoxCustomer.Text = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).CompanyName;
            this.m_qb_customer_single = m_qb_helper.GetQBCustomerByAccountNum(((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).LEADID.ToString());
        }
        /// <summary>
        /// Only the magazine query also receives Flag and IDS.
        /// </summary>
        private void MakeMagazinesData(int year, int header_id, int publ_id, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> l_row = m_qb_helper.GetMagazinesOrders1(year, header_id, publ_id, month, month_str, this.Flag, this.IDS);
            this.dataGridOrders.ItemsSource = null;
            this.dataGridOrders.ItemsSource = l_row;
        }
        /// <summary>
        /// The envelope query gets no Flag or IDS.
        /// </summary>
        private void MakeEnvData(int year, int header_id, int publ_id, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> l_row = m_qb_helper.GetEnvOrders1(year, header_id, publ_id, month, month_str);
            this.dataGridOrders.ItemsSource = null;
            this.dataGridOrders.ItemsSource = l_row;
        }
        /// <summary>
        /// Keeps the invoice month combo on the same month number as the query month; it returns
        /// while comboBoxMonth1 has no list, as happens inside FillMonths.
        /// </summary>
        private void comboBoxMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string tmp = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;
            int t_mon = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            List<MonthDTO> l = (List<MonthDTO>)this.comboBoxMonth1.ItemsSource;
            if (l == null)
                return;
            MonthDTO m = l.Where(p => p.NMonth == t_mon).FirstOrDefault();
            this.comboBoxMonth1.SelectedItem = m;
        }
        /// <summary>
        /// Reloads orders for the current header with the current publication, year and month, then
        /// reselects the rep by Name; unlike dataGridSH_SelectionChanged it ignores Flag and leaves
        /// the customer lookup as it was.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (this.dataGridSH.SelectedItem == null)
                return;
            int t_header_id = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHID;
            int publ_id = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID;
            int year = ((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year;
            int month = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string month_str = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;
            if (publ_id != 999)
            {
                // magazines
                MakeMagazinesData(year, t_header_id, publ_id, month, month_str);
            }
            else
            {
                // everything after first five ID has value 999 (unknown)
                MakeEnvData(year, t_header_id, publ_id, month, month_str);
            }
            List<ExpQBInvoicesOrdersLinesIssue> rep_source = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxRep.ItemsSource;
            string rep = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHREP;
            this.comboBoxRep.SelectedItem = null;
            ExpQBInvoicesOrdersLinesIssue tmp1 = rep_source.Where(p => p.Name == rep).FirstOrDefault();
            this.comboBoxRep.SelectedItem = tmp1;
        }
        /// <summary>
        /// Builds the line map for the selected orders. It checks the header, the order selection
        /// and the QB customer in that order, lets MakeMagMaps or MakeEnvMaps1 fill gridLines and
        /// the header controls, then totals the lines into the amount, tax and total boxes before
        /// switching tabs. Preset calls it directly with null arguments.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            if (this.dataGridSH.SelectedItem == null)
            {
                MessageBox.Show("Please select sales header");
                return;
            }
            int tmp = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).LEADID;
            if (dataGridOrders.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select orders for mapping");
                return;
            }
            if (this.m_qb_customer_single == null)
            {
                MessageBox.Show("The selected customer number does not exist in QB");
                return;
            }
            // we have predifined data
            else
            {
                // PublID 999 is the Envelope entry added by FillPubl.
                if (((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID != 999)
                    MakeMagMaps();
                else
                    MakeEnvMaps1();
                // fill tracking
                ExpQBInvoicesOrders order = (ExpQBInvoicesOrders)this.dataGridOrders.SelectedItems[0];
                // Tracking text comes from the first selected order only.
                if (order != null)
                {
                    this.textBoxTracking.Text = order.Tracking;
                }
                // When the map produced no lines, the amount, tax and total boxes keep their
                // earlier text.
                List<ExpQBInvoicesOrdersLines> l = (List<ExpQBInvoicesOrdersLines>)this.gridLines.ItemsSource;
                if (l == null || l.Count == 0)
                    return;
                // Amount and Total are strings; blank ones are skipped and the rest must parse as
                // decimals. For example, Amounts "100" and "" with Totals "113" and "" give 100
                // and 113.
                decimal tot_am = 0, tot_all = 0;
                int t_percent = 0;
                for (int i = 0; i < l.Count; i++)
                {
                    string am = l[i].Amount;
                    if (am.Trim() != string.Empty)
                        tot_am = tot_am + Convert.ToDecimal(am.Trim());
                    am = l[i].Total;
                    if (am.Trim() != string.Empty)
                        tot_all = tot_all + Convert.ToDecimal(am.Trim());
                }
                // Only the first line's TaxPR is shown as the percent, and it is parsed as an
                // integer: "13" gives 13, blank gives 0, and text with a decimal point throws.
                string pr = l[0].TaxPR;
                if (pr.Trim() == string.Empty)
                    t_percent = 0;
                else
                    t_percent = Convert.ToInt32(pr);
                this.textBoxAmount.Text = tot_am.ToString();
                this.textBoxHST.Text = t_percent.ToString();
                this.textBoxTotal.Text = tot_all.ToString();
                this.tabControl.SelectedIndex = 1;
            }
         }
        private void MakeEnvMaps()
        {
            List<ExpQBInvoicesOrdersLines> l = new List<ExpQBInvoicesOrdersLines>();
            for(int i = 0; i < dataGridOrders.SelectedItems.Count; i++)
            {
                ExpQBInvoicesOrders tmp = (ExpQBInvoicesOrders)dataGridOrders.SelectedItems[i];
                ExpQBInvoicesOrdersLines il;
                if (tmp.Type == "I")
                {
                    // insert/cover
                    if (tmp.QTY != 0 && tmp.Rate != 0)
                    {
                        il = new ExpQBInvoicesOrdersLines();
                        il.LineID = tmp.OrderID;
                        il.TxnLineID = "";
                        il.ItemRefListID = "";
                        il.ItemRefFullName = "";
                        il.CRMDesc = tmp.Mailing + " " + tmp.Size;
                        il.Desc = il.CRMDesc;
                        double t1 = Convert.ToDouble(tmp.QTY) / 1000;
                        il.QTY = t1.ToString();
                        il.Rate = (tmp.Rate * 1000).ToString();
                        il.ClassRefListID = "";
                        il.ClassRefFullName = "";
                        il.Amount = (tmp.QTY * tmp.Rate).ToString();
                        il.TaxPR = tmp.TaxPr.ToString();
                        decimal tt = (tmp.QTY * tmp.Rate);
                        decimal tt1 = (tt * tmp.TaxPr) / 100;
                        il.Total = (tt + tt1).ToString();
                        il.SalesTaxCodeRefID = "";
                        il.SalesTaxCodeRefFullName = "";
                        string tmp_name = "";
                        string tmp_lid;
                        tmp_lid = m_qb_helper.GetEnvMapData(tmp.SizeID, out tmp_name);
                        il.ItemRefListID = tmp_lid;
                        il.ItemRefFullName = tmp_name;
                        l.Add(il);
                    }
                    // PO
                    if (tmp.POQTY != 0 && tmp.PORate != 0)
                    {
                        il = new ExpQBInvoicesOrdersLines();
                        il.LineID = tmp.OrderID;
                        il.TxnLineID = "";
                        il.ItemRefListID = "";
                        il.ItemRefFullName = "";
                        il.CRMDesc = "Print Only";
                        double t1 = Convert.ToDouble(tmp.POQTY) / 1000;
                        il.QTY = t1.ToString();
                        il.Rate = (tmp.PORate * 1000).ToString();
                        il.ClassRefListID = "";
                        il.ClassRefFullName = "";
                        il.Amount = (tmp.POQTY * tmp.PORate).ToString();
                        il.TaxPR = tmp.TaxPr.ToString();
                        decimal tt = (tmp.POQTY * tmp.PORate);
                        decimal tt1 = (tt * tmp.TaxPr) / 100;
                        il.Total = (tt + tt1).ToString();
                        il.SalesTaxCodeRefID = "";
                        il.SalesTaxCodeRefFullName = "";
                        string tmp_name = "";
                        string tmp_lid;
                        tmp_lid = m_qb_helper.GetEnvMapData(888, out tmp_name);
                        il.ItemRefListID = tmp_lid;
                        il.ItemRefFullName = tmp_name;
                        il.Desc = tmp_name;
                        l.Add(il);
                    }
                    // Solo
                    if (tmp.SoloQTY != 0 && tmp.SoloRate != 0)
                    {
                        il = new ExpQBInvoicesOrdersLines();
                        il.LineID = tmp.OrderID;
                        il.TxnLineID = "";
                        il.ItemRefListID = "";
                        il.ItemRefFullName = "";
                        il.CRMDesc = "Solo";
                        il.Desc = il.CRMDesc;
                        double t1 = Convert.ToDouble(tmp.SoloQTY) / 1000;
                        il.QTY = t1.ToString();
                        il.Rate = (tmp.SoloRate * 1000).ToString();
                        il.ClassRefListID = "";
                        il.ClassRefFullName = "";
                        il.Amount = (tmp.SoloQTY * tmp.SoloRate).ToString();
                        il.TaxPR = tmp.TaxPr.ToString();
                        decimal tt = (tmp.SoloQTY * tmp.SoloRate);
                        decimal tt1 = (tt * tmp.TaxPr) / 100;
                        il.Total = (tt + tt1).ToString();
                        il.SalesTaxCodeRefID = "";
                        il.SalesTaxCodeRefFullName = "";
                        string tmp_name = "";
                        string t = tmp.Banner.ToString();
                        string t2 = "888" + t;
                        string tmp_lid;
                        tmp_lid = m_qb_helper.GetEnvMapData(Convert.ToInt32(t2), out tmp_name);
                        il.ItemRefListID = tmp_lid;
                        il.ItemRefFullName = tmp_name;
                        il.Desc = tmp_name;
                        l.Add(il);
                    }
                }
                else
                {
                    // cover
                    il = new ExpQBInvoicesOrdersLines();
                    il.LineID = tmp.OrderID;
                    il.TxnLineID = "";
                    il.ItemRefListID = "";
                    il.ItemRefFullName = "";
                    il.CRMDesc = tmp.Mailing + " " + tmp.Size;
                    il.Desc = il.CRMDesc;
                    double t1 = Convert.ToDouble(tmp.QTY) / 1000;
                    il.QTY = t1.ToString();
                    il.Rate = (tmp.Rate * 1000).ToString();
                    il.ClassRefListID = "";
                    il.ClassRefFullName = "";
                    il.Amount = (tmp.QTY * tmp.Rate).ToString();
                    il.Amount = tmp.SubTotal.ToString();
                    il.TaxPR = tmp.TaxPr.ToString();
                    il.Total = tmp.Total.ToString();
                    il.SalesTaxCodeRefID = "";
                    il.SalesTaxCodeRefFullName = "";
                    string tmp_name = "";
                    string tmp_lid;
                    string t = tmp.CoverID.ToString();
                    string t2 = "999" + t;        // unknown
                    tmp_lid = m_qb_helper.GetEnvMapData(Convert.ToInt32(t2), out tmp_name);
                    il.ItemRefListID = tmp_lid;
                    il.ItemRefFullName = tmp_name;
                    l.Add(il);
                }
            }
            this.gridLines.ItemsSource = null;
            this.gridLines.ItemsSource = l;
        }
        /// <summary>
        /// Rebuilds envelope lines from the stored invoice. The first selected order yields the
        /// invoice key, and the stored lines for that key name the orders to include. Each such
        /// order is expanded into new lines that inherit class, tax code, TxnLineID and IDKey from
        /// its stored line, so selected orders that no stored line names are not included.
        /// </summary>
        private void MakeEnvMaps1()
        {
            int t_mon = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string tmp = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;
            // SelectedItem is the first selected order; with several selected, the key comes from
            // that one alone.
            string s = ((ExpQBInvoicesOrders)this.dataGridOrders.SelectedItem).OrderID.ToString();
            this.m_idkey = m_qb_helper.GetIDKey(s);
            List<ExpQBInvoicesOrdersLines> l = m_qb_helper.GetQBInvoiceLinesByIdKey(m_idkey, 1);
            List<ExpQBInvoicesOrders> l_ord = new List<ExpQBInvoicesOrders>();
            // make map this.m_idkey
            for (int i = 0; i < l.Count; i++)
            {
                int id = l[i].LineID;
                string type = l[i].Type;
                // With Flag 0 the orders come from the rows already in dataGridOrders, matched by
                // OrderID to the stored LineID; a stored line whose order is not in the grid is
                // dropped.
                if (Flag == 0)
                {
                    // normal mode - we have data
                    ExpQBInvoicesOrders tmp1 = ((List<ExpQBInvoicesOrders>)this.dataGridOrders.ItemsSource).Where(p => p.OrderID == id).FirstOrDefault();
                    if (tmp1 != null)
                    {
                        // l_ord keeps one entry per OrderID, since several stored lines can share
                        // one order.
                        ExpQBInvoicesOrders t2 = l_ord.Where(p => p.OrderID == id).FirstOrDefault();
                        if (t2 == null)
                            l_ord.Add(tmp1);
                    }
                }
                else
                {
                    // special mode
                    List<ExpQBInvoicesOrders> l_ord1;
                    // With any other Flag, each stored line's order is queried again by its ID;
                    // Type "I" picks the insert query and any other Type the cover query, and only
                    // the first row returned is kept.
                    string t2 = id.ToString();
                    if (type == "I")                    
                        l_ord1 = m_qb_helper.GetInsEnvOrders1ForFlag1(t2, t_mon, tmp);
                    else
                        l_ord1 = m_qb_helper.GetCovEnvOrders1ForFlag1(t2, t_mon, tmp);
                    // because of we now work with empty customer
                    if (l_ord1.Count != 0)
                    {
                        ExpQBInvoicesOrders tmp2 = l_ord.Where(p => p.OrderID == l_ord1[0].OrderID).FirstOrDefault();
                        if (tmp2 == null)
                            l_ord.Add(l_ord1[0]);
                    }
                }
            }
            // When no stored line matched an order, gridLines and the header controls keep their
            // old contents.
            if (l_ord.Count == 0)
            {
                MessageBox.Show("Unexpecting error");
                return;
            }
            // let's make map now. it will be simple as possible
            List<ExpQBInvoicesOrdersLines> l_result = new List<ExpQBInvoicesOrdersLines>();
            // Each insert-type order can produce up to three lines (insert, print only, solo), and
            // each cover order exactly one.
            for (int i = 0; i < l_ord.Count; i++)
            {
                ExpQBInvoicesOrdersLines qbitem;
                ExpQBInvoicesOrders o = l_ord[i];                
                if (o.Type == "I")
                {
                    // insert/cover
                    if (o.QTY != 0 && o.Rate != 0)
                    {
                        // The insert line needs both QTY and Rate nonzero. Quantity is shown in
                        // thousands and rate per thousand: QTY 2500 and Rate 0.04 give QTY "2.5",
                        // Rate 40 and Amount 100, and with TaxPr 13 the tax is 13 and Total 113.
                        qbitem = new ExpQBInvoicesOrdersLines();
                        qbitem.LineID = o.OrderID;
                        // Only the first stored line with this LineID is copied from, so every
                        // line built for one order gets the same class, tax code, TxnLineID and
                        // IDKey; with no match these fields are not assigned here.
                        ExpQBInvoicesOrdersLines tl = l.Where(p => p.LineID == qbitem.LineID).FirstOrDefault();
                        if (tl != null)
                        {
                            qbitem.ClassRefListID = tl.ClassRefListID;
                            qbitem.ClassRefFullName = tl.ClassRefFullName;
                            qbitem.SalesTaxCodeRefID = tl.SalesTaxCodeRefID;
                            qbitem.SalesTaxCodeRefFullName = tl.SalesTaxCodeRefFullName;
                            qbitem.TxnLineID = tl.TxnLineID;
                            qbitem.IDKey = tl.IDKey;
                        }
                        qbitem.CRMDesc = o.Mailing + " " + o.Size;
                        qbitem.Desc = qbitem.CRMDesc;
                        double t1 = Convert.ToDouble(o.QTY) / 1000;
                        qbitem.QTY = t1.ToString();
                        qbitem.Rate = (o.Rate * 1000).ToString();
                        qbitem.Amount = (o.QTY * o.Rate).ToString();
                        qbitem.TaxPR = o.TaxPr.ToString();
                        decimal tt = (o.QTY * o.Rate);
                        decimal tt1 = (tt * o.TaxPr) / 100;
                        qbitem.Total = (tt + tt1).ToString();
                        string tmp_name = "";
                        string tmp_lid;
                        // The item reference comes from the envelope map, keyed by the order's
                        // SizeID.
                        tmp_lid = m_qb_helper.GetEnvMapData(o.SizeID, out tmp_name);
                        qbitem.ItemRefListID = tmp_lid;
                        qbitem.ItemRefFullName = tmp_name;
                        qbitem.Type = "I";
                        l_result.Add(qbitem);
                    }
                    // PO
                    if (o.POQTY != 0 && o.PORate != 0)
                    {
                        // The print-only line uses the fixed map key 888, and its description is
                        // the mapped item name rather than the CRM text.
                        qbitem = new ExpQBInvoicesOrdersLines();
                        qbitem.LineID = o.OrderID;
                        ExpQBInvoicesOrdersLines tl = l.Where(p => p.LineID == qbitem.LineID).FirstOrDefault();
                        if (tl != null)
                        {
                            qbitem.ClassRefListID = tl.ClassRefListID;
                            qbitem.ClassRefFullName = tl.ClassRefFullName;
                            qbitem.SalesTaxCodeRefID = tl.SalesTaxCodeRefID;
                            qbitem.SalesTaxCodeRefFullName = tl.SalesTaxCodeRefFullName;
                            qbitem.TxnLineID = tl.TxnLineID;
                            qbitem.IDKey = tl.IDKey;
                        }
                        qbitem.CRMDesc = "Print Only";
                        double t1 = Convert.ToDouble(o.POQTY) / 1000;
                        qbitem.QTY = t1.ToString();
                        qbitem.Rate = (o.PORate * 1000).ToString();
                        qbitem.Amount = (o.POQTY * o.PORate).ToString();
                        qbitem.TaxPR = o.TaxPr.ToString();
                        decimal tt = (o.POQTY * o.PORate);
                        decimal tt1 = (tt * o.TaxPr) / 100;
                        qbitem.Total = (tt + tt1).ToString();
                        string tmp_name = "";
                        string tmp_lid;
                        tmp_lid = m_qb_helper.GetEnvMapData(888, out tmp_name);
                        qbitem.ItemRefListID = tmp_lid;
                        qbitem.ItemRefFullName = tmp_name;
                        qbitem.Desc = tmp_name;
                        qbitem.Type = "I";
                        l_result.Add(qbitem);
                    }
                    // Solo
                    if (o.SoloQTY != 0 && o.SoloRate != 0)
                    {
                        qbitem = new ExpQBInvoicesOrdersLines();
                        qbitem.LineID = o.OrderID;
                        ExpQBInvoicesOrdersLines tl = l.Where(p => p.LineID == qbitem.LineID).FirstOrDefault();
                        if (tl != null)
                        {
                            qbitem.ClassRefListID = tl.ClassRefListID;
                            qbitem.ClassRefFullName = tl.ClassRefFullName;
                            qbitem.SalesTaxCodeRefID = tl.SalesTaxCodeRefID;
                            qbitem.SalesTaxCodeRefFullName = tl.SalesTaxCodeRefFullName;
                            qbitem.TxnLineID = tl.TxnLineID;
                            qbitem.IDKey = tl.IDKey;
                        }
                        qbitem.CRMDesc = "Solo";
                        qbitem.Desc = qbitem.CRMDesc;
                        double t1 = Convert.ToDouble(o.SoloQTY) / 1000;
                        qbitem.QTY = t1.ToString();
                        qbitem.Rate = (o.SoloRate * 1000).ToString();
                        qbitem.Amount = (o.SoloQTY * o.SoloRate).ToString();
                        qbitem.TaxPR = o.TaxPr.ToString();
                        decimal tt = (o.SoloQTY * o.SoloRate);
                        decimal tt1 = (tt * o.TaxPr) / 100;
                        qbitem.Total = (tt + tt1).ToString();
                        string tmp_name = "";
                        // The solo map key is "888" followed by the banner number, so Banner 5
                        // gives 8885; a banner long enough to push the number past int.MaxValue
                        // makes Convert.ToInt32 throw.
                        string t = o.Banner.ToString();
                        string t2 = "888" + t;
                        string tmp_lid;
                        tmp_lid = m_qb_helper.GetEnvMapData(Convert.ToInt32(t2), out tmp_name);
                        qbitem.ItemRefListID = tmp_lid;
                        qbitem.ItemRefFullName = tmp_name;
                        qbitem.Desc = tmp_name;
                        qbitem.Type = "I";
                        l_result.Add(qbitem);
                    }
                }
                else
                {
                    // cover
                    qbitem = new ExpQBInvoicesOrdersLines();
                    // A cover line takes Amount and Total from the order's SubTotal and Total, and
                    // its map key is "999" followed by CoverID, so CoverID 12 gives 99912.
                    qbitem.LineID = o.OrderID;
                    ExpQBInvoicesOrdersLines tl = l.Where(p => p.LineID == qbitem.LineID).FirstOrDefault();
                    if (tl != null)
                    {
                        qbitem.ClassRefListID = tl.ClassRefListID;
                        qbitem.ClassRefFullName = tl.ClassRefFullName;
                        qbitem.SalesTaxCodeRefID = tl.SalesTaxCodeRefID;
                        qbitem.SalesTaxCodeRefFullName = tl.SalesTaxCodeRefFullName;
                        qbitem.TxnLineID = tl.TxnLineID;
                        qbitem.IDKey = tl.IDKey;
                    }
                    qbitem.CRMDesc = o.Mailing + " " + o.Size;
                    qbitem.Desc = qbitem.CRMDesc;
                    double t1 = Convert.ToDouble(o.QTY) / 1000;
                    qbitem.QTY = t1.ToString();
                    qbitem.Rate = (o.Rate * 1000).ToString();
                    qbitem.Amount = (o.QTY * o.Rate).ToString();
                    qbitem.Amount = o.SubTotal.ToString();
                    qbitem.TaxPR = o.TaxPr.ToString();
                    qbitem.Total = o.Total.ToString();
                    string tmp_name = "";
                    string tmp_lid;
                    string t = o.CoverID.ToString();
                    string t2 = "999" + t;        // unknown
                    tmp_lid = m_qb_helper.GetEnvMapData(Convert.ToInt32(t2), out tmp_name);
                    qbitem.ItemRefListID = tmp_lid;
                    qbitem.ItemRefFullName = tmp_name;
                    // Type "C" marks cover lines and "I" the insert-type lines; buttonOK saves
                    // Type on each line.
                    qbitem.Type = "C";
                    l_result.Add(qbitem);
                }
            }          
            this.gridLines.ItemsSource = null;
            this.gridLines.ItemsSource = l_result;
            // Header values are copied from the stored invoice only after the lines are in place.
            GetHeaderData();           
            return;
        }
        /// <summary>
        /// Uses the stored lines for the first selected order's invoice key as the line set and
        /// refreshes each line's CRM description, quantity, rate, amounts and tax percent from its
        /// magazine order. Lines whose order is not found keep their stored values and Type. The
        /// stored lines are changed in place, so unlike the envelope path their class, item and tax
        /// references stay as stored.
        /// </summary>
        private void MakeMagMaps()
        {
            string s = ((ExpQBInvoicesOrders)this.dataGridOrders.SelectedItem).OrderID.ToString();
            this.m_idkey = m_qb_helper.GetIDKey(s);
            List<ExpQBInvoicesOrdersLines> l = m_qb_helper.GetQBInvoiceLinesByIdKey(m_idkey, 1);
            for (int i = 0; i < l.Count; i++)
            {
                ExpQBInvoicesOrdersLines il = l[i];
                ExpQBInvoicesOrders tmp = m_qb_helper.GetMagazinesOrders1(il.LineID.ToString());
                if (tmp == null) continue;
                il.CRMDesc = tmp.Mailing + " " + tmp.Size;
                // Quantity is shown in thousands and rate per thousand, but Amount and Total come
                // from the order's stored SubTotal and Total.
                double t = Convert.ToDouble(tmp.QTY) / 1000;
                il.QTY = t.ToString();
                il.Rate = (tmp.Rate * 1000).ToString();
                il.Amount = tmp.SubTotal.ToString();
                il.TaxPR = tmp.TaxPr.ToString();
                il.Total = tmp.Total.ToString();
                il.Type = "M";
            }
            this.gridLines.ItemsSource = null;
            this.gridLines.ItemsSource = l;
            GetHeaderData();
            return;
        }
        /// <summary>
        /// Loads the stored invoice for m_idkey and selects its class, account, template, terms,
        /// currency, tax code and month in the matching combos by ListID or month name. Where
        /// nothing matches, the combo has no selection, which buttonOK rejects for the required
        /// ones. The payment method comes from the QB customer, not the invoice.
        /// </summary>
        private void GetHeaderData()
        {
            FinalQBOrder o = m_qb_helper.GetOrderDataByTxnID(this.m_idkey);
            //class context
            ExpQBInvoicesOrdersLinesIssue tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxClass.ItemsSource).
                Where(p => p.ListID == o.ClassRef_ListID).FirstOrDefault();
            this.comboBoxClass.SelectedItem = tmp;
            // context for a/r account
            tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxAccount.ItemsSource).
                Where(p => p.ListID == o.ARAccountRef_ListID).FirstOrDefault();
            this.comboBoxAccount.SelectedItem = tmp;
            // context for template
            tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTemplate.ItemsSource).
                Where(p => p.ListID == o.TemplateRef_ListID).FirstOrDefault();
            this.comboBoxTemplate.SelectedItem = tmp;
            // due day
            try
            {
                // A due date that does not convert leaves the picker on its current value.
                this.dateDuePicker.SelectedDate = Convert.ToDateTime(o.DueDate);
            }
            catch
            {
            }
            // context for terms
            tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTerms1.ItemsSource).
                Where(p => p.ListID == o.TermsRef_ListID).FirstOrDefault();
            this.comboBoxTerms1.SelectedItem = tmp;
            // context for currency
            tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxCurrency.ItemsSource).
                Where(p => p.ListID == o.CurrencyRefListID).FirstOrDefault();
            this.comboBoxCurrency.SelectedItem = tmp;
            // context for tax codes
            tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTaxCodes1.ItemsSource).
                Where(p => p.ListID == o.CustomerSalesTaxCodeRef_ListID).FirstOrDefault();
            this.comboBoxTaxCodes1.SelectedItem = tmp;
            // set month
            MonthDTO m = ((List<MonthDTO>)this.comboBoxMonth1.ItemsSource).Where(p => p.MName == o.Month).FirstOrDefault();
            this.comboBoxMonth1.SelectedItem = m;
            // method
            tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxPaymentMethod.ItemsSource).
               Where(p => p.ListID == m_qb_customer_single.PaymentMethodID).FirstOrDefault();
            // Reads m_qb_customer_single, which Button_Click_3 has already checked for null.
            this.comboBoxPaymentMethod.SelectedItem = tmp;
            // pre print and ref
            this.textBoxPrePrint.Text = o.PrePrinted;
            this.textBoxRefNum.Text = o.RefNum;
        }
        /// <summary>
        /// Assigns the chosen class to every selected grid line. With the all-items box checked and
        /// no line selected it still runs but changes nothing here, because buttonOK applies the
        /// class to every line at save time. Afterwards comboBoxClass follows the first line's
        /// class when that class is non-blank.
        /// </summary>
        private void comboBoxIssue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboBoxIssue.SelectedItem == null)
                return;
            if (this.checkBoxIssueForAllItems.IsChecked == false && gridLines.SelectedItem == null)
            {
                MessageBox.Show("Please select line");
                return;
            }
            // fill class ref
            string id = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxIssue.SelectedItem).ListID;
            string s_name = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxIssue.SelectedItem).Name;
            for (int i = 0; i < gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).ClassRefListID = id;
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).ClassRefFullName = s_name;
            }
            this.gridLines.Items.Refresh();
            if (this.gridLines.Items.Count > 0 && ((ExpQBInvoicesOrdersLines)this.gridLines.Items[0]).ClassRefListID != null &&
                ((ExpQBInvoicesOrdersLines)this.gridLines.Items[0]).ClassRefListID.Trim() != string.Empty)
            {
                // let's fill window
                List<ExpQBInvoicesOrdersLinesIssue> l = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxClass.ItemsSource;
                string t1 = ((ExpQBInvoicesOrdersLines)this.gridLines.Items[0]).ClassRefListID;
                ExpQBInvoicesOrdersLinesIssue tmp = l.Where(p => p.ListID == t1).FirstOrDefault();
                this.comboBoxClass.SelectedItem = tmp;
            }
        }
        /// <summary>
        /// Assigns the chosen item's ListID and Name to every selected grid line; at least one line
        /// must be selected.
        /// </summary>
        private void comboBoxItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboBoxItems.SelectedItem == null)
                return;
            if (gridLines.SelectedItem == null)
            {
                MessageBox.Show("Please select line");
                return;
            }
            // fill class ref
            string id = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).ListID;
            string s_name = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).Name;
            for (int i = 0; i < gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).ItemRefListID = id;
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).ItemRefFullName = s_name;
            }
            this.gridLines.Items.Refresh();
        }
        /// <summary>
        /// Writes the trimmed description to every selected line; blank text does nothing.
        /// </summary>
        private void buttonDesc_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxDesc.Text.Trim() == string.Empty)
                return;
            if (gridLines.SelectedItem == null)
            {
                MessageBox.Show("Please select line");
                return;
            }
            for (int i = 0; i < gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).Desc = this.textBoxDesc.Text.Trim();
            }
            this.gridLines.Items.Refresh();
        }
        /// <summary>
        /// Assigns the tax code's ListID and Name to the selected lines and moves the header tax
        /// code combo to the same ListID; the all-items box works as it does for classes.
        /// </summary>
        private void comboBoxTaxCodes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboBoxTaxCodes.SelectedItem == null)
                return;
            if (this.checkBoxTaxCodesAllItems.IsChecked == false && gridLines.SelectedItem == null)
            {
                MessageBox.Show("Please select line");
                return;
            }
            // fill class ref
            string id = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes.SelectedItem).ListID;
            string s_name = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes.SelectedItem).Name;
            for (int i = 0; i < gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).SalesTaxCodeRefID = id;
                ((ExpQBInvoicesOrdersLines)gridLines.SelectedItems[i]).SalesTaxCodeRefFullName = s_name;
            }
            ExpQBInvoicesOrdersLinesIssue tmp = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTaxCodes1.ItemsSource).
                Where(p => p.ListID == id).FirstOrDefault();
            this.comboBoxTaxCodes1.SelectedItem = tmp;
            this.gridLines.Items.Refresh();
        }

        /// <summary>
        /// Clearing the three line-editing combos on each row change lets choosing the same entry
        /// again raise SelectionChanged; their handlers return at once for the null set here. It
        /// also means the all-items overrides in buttonOK need a combo choice made after the last
        /// row change.
        /// </summary>
        private void gridLines_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.comboBoxIssue.SelectedItem = null;
            this.comboBoxItems.SelectedItem = null;
            this.comboBoxTaxCodes.SelectedItem = null;
        }

        /// <summary>
        /// Validates, builds the FinalQBOrder header and its lines from the controls and the mapped
        /// lines, passes them to UpdInvoices and closes; each failed check shows a message and
        /// leaves the dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            FinalQBOrder fin = new FinalQBOrder();
            // Read before the checks but used only after gridLines.ItemsSource is known to be
            // non-null.
            List<ExpQBInvoicesOrdersLines> l_lines = (List<ExpQBInvoicesOrdersLines>)gridLines.ItemsSource;
            // head
            if (this.dataGridSH.SelectedItem == null)
            {
                MessageBox.Show("Please select sales header");
                return;
            }
            if (dataGridOrders.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select orders for mapping");
                return;
            }
            if (gridLines.ItemsSource == null)
            {
                MessageBox.Show("Please make a map");
                return;
            }
            // check all fields - item, ss tax and
            bool ifltem = true, ifComm = true, ifSS = true;
            // A line counts as missing a value only when the field equals the empty string, so
            // null passes. The loop stops at the first gap, and the messages follow the order
            // item, issue, tax code.
            for (int i = 0; i < l_lines.Count; i++)
            {
                if (l_lines[i].ItemRefListID == string.Empty)
                    ifltem = false;
                if (l_lines[i].ClassRefListID == string.Empty)
                    ifComm = false;
                if (l_lines[i].SalesTaxCodeRefID == string.Empty)
                    ifSS = false;
                if (!ifltem || !ifComm || !ifSS)
                    break;
            }
            if (!ifltem)
            {
                MessageBox.Show("Please select item");
                return;
            }
            if (!ifComm)
            {
                MessageBox.Show("Please select issue");
                return;
            }
            if (!ifSS)
            {
                MessageBox.Show("Please select tax code");
                return;
            }
            // comboBoxClass holds the invoice-level class, which the message calls the item for
            // the invoice.
            if (this.comboBoxClass.SelectedItem == null)
            {
                MessageBox.Show("Please select item for invoice");
                return;
            }
            if (this.comboBoxAccount.SelectedItem == null)
            {
                MessageBox.Show("Please select account");
                return;
            }
            if (this.comboBoxTemplate.SelectedItem == null)
            {
                MessageBox.Show("Please select template");
                return;
            }
            if (this.comboBoxTerms1.SelectedItem == null)
            {
                MessageBox.Show("Please select terms");
                return;
            }
            if (this.comboBoxRep.SelectedItem == null)
            {
                MessageBox.Show("Please select REP");
                return;
            }
            if (this.comboBoxTaxCodes1.SelectedItem == null)
            {
                MessageBox.Show("Please select tax code");
                return;
            }
            // validation
            if (m_qb_customer_single == null)
            {
                MessageBox.Show("The selected customer number does not exist in QB");
                return;
            }
            else
            {
                // rewrite header to final class
                fin.TxnID = m_idkey;
                // Status and TimeCreated are kept from the stored invoice; the other header fields
                // are rebuilt from the controls and the customer.
                FinalQBOrder ord_dat = m_qb_helper.GetOrderDataByTxnID(m_idkey);
                fin.Status = ord_dat.Status;
                fin.TimeCreated = ord_dat.TimeCreated;
                // kust in case. no select for this
                fin.CustomerRef_ListID = m_qb_customer_single.listid;
                fin.CustomerRef_FullName = m_qb_customer_single.company_name;
                fin.ClassRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxClass.SelectedItem).ListID;
                fin.ClassRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxClass.SelectedItem).Name;
                fin.ARAccountRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxAccount.SelectedItem).ListID;
                fin.ARAccountRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxAccount.SelectedItem).Name;
                fin.TemplateRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTemplate.SelectedItem).ListID;
                fin.TemplateRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTemplate.SelectedItem).Name;
                // The first bill-address line is the customer's full_name; the rest come from its
                // address fields.
                fin.BillAddress_Addr1 = m_qb_customer_single.full_name;
                fin.BillAddress_Addr2 = m_qb_customer_single.addr2;
                fin.BillAddress_Addr3 = m_qb_customer_single.addr3;
                fin.BillAddress_Addr4 = m_qb_customer_single.addr4;
                fin.BillAddress_Addr5 = m_qb_customer_single.addr5;
                fin.BillAddress_City = m_qb_customer_single.city;
                fin.BillAddress_State = m_qb_customer_single.state;
                fin.BillAddress_PostalCode = m_qb_customer_single.postal;
                fin.IsPending = false;
                fin.IsIsFinanceCharge = false;
                fin.TermsRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTerms1.SelectedItem).ListID;
                fin.TermsRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTerms1.SelectedItem).Name;
                // Dates are saved as text in the "yyyy/MM/dd h:mm tt" pattern, with a cleared
                // picker replaced by now; the ship date is always now.
                fin.DueDate = (this.dateDuePicker.SelectedDate ?? DateTime.Now).ToString("yyyy/MM/dd h:mm tt");
                fin.SalesRep_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxRep.SelectedItem).ListID;
                fin.SalesRep_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxRep.SelectedItem).Name;
                fin.ShipDate = (DateTime.Now).ToString("yyyy/MM/dd h:mm tt");
                // Subtotal and tax percent come from the boxes Button_Click_3 filled, and both
                // must parse as numbers; 150 and "13" give a sales tax total of 19.5.
                fin.SubTotal = Convert.ToSingle(Convert.ToDouble(this.textBoxAmount.Text.Trim()));
                fin.SalesTaxPercentage = this.textBoxHST.Text.Trim();
                double tmp = (fin.SubTotal * Convert.ToDouble(fin.SalesTaxPercentage.Trim())) / 100;
                fin.SalesTaxTotal = Convert.ToSingle(tmp);
                // With no currency selected, the text "null" and an exchange rate of -99 are
                // saved; any selection saves rate 1.
                if (this.comboBoxCurrency.SelectedItem == null)
                {
                    fin.CurrencyRefListID = "null";
                    fin.CurrencyRef_FullName = "null";
                    fin.ExchangeRate = -99;
                }
                else
                {
                    fin.CurrencyRefListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxCurrency.SelectedItem).ListID;
                    fin.CurrencyRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxCurrency.SelectedItem).Name;
                    fin.ExchangeRate = 1;
                }
                fin.CustomerSalesTaxCodeRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes1.SelectedItem).ListID;
                fin.CustomerSalesTaxCodeRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes1.SelectedItem).Name;
                // Needs a month selected in comboBoxMonth1.
                fin.Month = ((MonthDTO)this.comboBoxMonth1.SelectedItem).MName;
                if (this.comboBoxPaymentMethod.SelectedItem == null)
                {
                    fin.PaymentMethod = "null";
                }
                else
                {
                    fin.PaymentMethod = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxPaymentMethod.SelectedItem).Name;
                }
                // PrePrinted and Tracking
                if (this.textBoxPrePrint.Text == string.Empty)
                    fin.PrePrinted = "null";
                else
                    fin.PrePrinted = this.textBoxPrePrint.Text;
                // Empty pre-printed and tracking text, like a missing payment method, is saved as
                // the text "null".
                if (this.textBoxTracking.Text == string.Empty)
                    fin.Tracking = "null";
                else
                    fin.Tracking = this.textBoxTracking.Text;
                // lines
                List<ExpQBInvoicesOrdersLines> l = (List<ExpQBInvoicesOrdersLines>)gridLines.ItemsSource;
                List<FinalQBOrderLines> l_lines1 = new List<FinalQBOrderLines>();
                // Each grid line becomes one FinalQBOrderLines row carrying the invoice's TxnID as
                // IDKEY, the order's LineID as ID and the line's Type.
                for (int i = 0; i < l.Count; i++)
                {
                    FinalQBOrderLines fl = new FinalQBOrderLines();
                    DateTime dt = DateTime.Now;
                    string k = dt.Hour.ToString() + dt.Minute.ToString() + dt.Second.ToString();
                    //generate random numbers
                    Random rand = new Random();
                    int ir = rand.Next(100, 99999);
                    ir = ir + Convert.ToInt32(k) + i;
                    string t_gst_str1 = ir.ToString();
                    fl.TxnLineID = t_gst_str1;
                    // The item combo overrides every line only when all lines are selected and an
                    // item is chosen; otherwise each line keeps its own item.
                    if (gridLines.SelectedItems.Count == l.Count && this.comboBoxItems.SelectedItem != null)
                    {
                        fl.ItemRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).ListID;
                        fl.ItenRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).Name;
                    }
                    else
                    {
                        fl.ItemRef_ListID = l[i].ItemRefListID;
                        fl.ItenRef_FullName = l[i].ItemRefFullName;
                    }
                    fl.Desc = l[i].Desc;
                    fl.Quantity = l[i].QTY;
                    fl.Rate = l[i].Rate;
                    // A checked all-items box with a chosen class applies that class to every
                    // line; this is where the box takes effect.
                    if (this.checkBoxIssueForAllItems.IsChecked == true && this.comboBoxIssue.SelectedItem != null)
                    {
                        fl.ClassRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxIssue.SelectedItem).ListID;
                        fl.ClassRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxIssue.SelectedItem).Name;
                    }
                    else
                    {
                        fl.ClassRef_ListID = l[i].ClassRefListID;
                        fl.ClassRef_FullName = l[i].ClassRefFullName;
                    }
                    // Amount must parse as a number and is stored as a float.
                    fl.Amount = Convert.ToSingle(Convert.ToDouble(l[i].Amount));
                    // Tax codes follow the same all-items rule as classes.
                    if (this.checkBoxTaxCodesAllItems.IsChecked == true && this.comboBoxTaxCodes.SelectedItem != null)
                    {
                        fl.SalesTaxCodeRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes.SelectedItem).ListID;
                        fl.SalesTaxCodeRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes.SelectedItem).Name;
                    }
                    else
                    {
                        fl.SalesTaxCodeRef_ListID = l[i].SalesTaxCodeRefID;
                        fl.SalesTaxCodeRef_FullName = l[i].SalesTaxCodeRefFullName;
                    }
                    fl.ID = l[i].LineID.ToString();
                    fl.IDKEY = fin.TxnID;
                    fl.Type = l[i].Type;
                    l_lines1.Add(fl);
                }
                // done
                m_qb_helper.UpdInvoices(fin, l_lines1);
            }
            // Close runs only after the update call returns; an exception from it leaves the
            // dialog open.
            Close();     
        }

        /// <summary>
        /// Closes without calling the update.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
