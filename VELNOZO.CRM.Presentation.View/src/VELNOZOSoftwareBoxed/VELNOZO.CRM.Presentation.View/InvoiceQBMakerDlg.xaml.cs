/*
 * Turns CRM sales orders into one QB invoice inside a WPF dialog. The caller sets the connection
 * strings and options, then calls MakeSQLUtilsInstance, FillYears and FillMonths. After that the
 * user can search by company, or Preset can drive the same steps itself. A chosen sales header
 * loads its orders into dataGridOrders, and MakeMagMaps or MakeEnvMaps turns the selected orders
 * into editable lines in gridLines, with item, class and tax code resolved through QBHelper maps.
 * Combo boxes filled from the QB database supply every lookup, and their handlers copy choices
 * onto the selected lines; buttonOK validates, builds a FinalQBOrder with its lines and passes
 * them to QBHelper.MakeInvoices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for InvoiceQBMakerDlg.xaml
    /// </summary>
    public partial class InvoiceQBMakerDlg : System.Windows.Window
    {
        /// <summary>
        /// QB customer record matched to the selected header's LEADID, set by Preset and
        /// dataGridSH_SelectionChanged. Null means no match: the indicator turns red and
        /// Button_Click_3 refuses to build lines. When set, buttonOK takes the customer reference
        /// and billing address from it.
        /// </summary>
        private QBCustomerSingle m_qb_customer_single;

        /// <summary>
        /// Default list entry names, compared case-insensitively against Name. The terms and
        /// payment defaults are used when the QB customer gives no usable value. Preset chooses one
        /// of the template names from IsTest, CustomComp and the lead's province.
        /// </summary>
        private const string def_terms = "DUE ON RECEIPT";
        private const string def_payment_method = "CHEQUE";
        private const string def_templ_drmgon = "VELNOZO GTA 2014 Fancy";
        private const string def_templ_drmgbc = "VELNOZO BC 2014 Fancy";
        private const string def_templ_minetro = "Form Invoice";
        private const string def_templ_test = "VELNOZO GTA 2014 Fancy";

        /// <summary>
        /// Created by MakeSQLUtilsInstance from CRMConnStr and used only in Preset to resolve the
        /// lead ID, so that call must come before Preset.
        /// </summary>
        private SQLUtils m_su;
        /// <summary>
        /// Shared gateway for every CRM and QB query. Its QBConnStr is switched by
        /// MakeSQLUtilsInstance and by the publication handler, so each Fill method reads from
        /// whichever QB database was chosen last.
        /// </summary>
        private QBHelper m_qb_helper;
        

        /// <summary>
        /// Lead ID for HeaderID, set in Preset; MapSalesTax and the province lookup depend on it
        /// being set first.
        /// </summary>
        private int m_lead_id;

        /// <summary>
        /// Drives the dialog for one known sales header without user input. It expects comboBoxYear
        /// and comboBoxMonth to be loaded already, and m_su to exist. It locks the search controls
        /// and fills every list. It maps the QB customer's terms, payment method and template,
        /// loads and selects all orders, then builds the lines through Button_Click_3 and applies
        /// the customer's tax code.
        /// </summary>
        public void Preset()
        {
            m_lead_id = m_su.GetLeadIDBySHID(this.HeaderID);

// pick the year
            ExpQBInvoicesMailingsYear item = null;
            // The year list must already be set by FillYears; the cast fails otherwise.
            List<ExpQBInvoicesMailingsYear> l1 = (List<ExpQBInvoicesMailingsYear>)this.comboBoxYear.ItemsSource;              
            // Picks CustYear. If that year is absent, item is null and the combo ends up with no
            // selection.
            item = l1.Where<ExpQBInvoicesMailingsYear>(p => p.Year == this.CustYear).FirstOrDefault();
            this.comboBoxYear.ItemsSource = l1;
            this.comboBoxYear.SelectedItem = item;

            // FillPubl reads the year selected just above, so the year must be chosen before the
            // fills run.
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
            
// fill company list for the given sales header
            this.textBoxCompany.Text = this.CompanyName;
            // With the search inputs locked, the user cannot move away from the preset header and
            // publication.
            this.comboBoxYear.IsEnabled = false;
            this.buttonRefresh.IsEnabled = false;
            this.comboBoxMonth.IsEnabled = false;
            this.comboBoxPubl.IsEnabled = false;
            this.textBoxCompany.IsReadOnly = true;

            // GetSH receives HeaderID as well as the company text, and the code expects at least
            // one row back because the first row is selected unconditionally.
            List<ExpQBInvoicesHD> l = m_qb_helper.GetSH(this.textBoxCompany.Text.Trim(), this.Flag, this.HeaderID);
            this.dataGridSH.ItemsSource = null;
            this.dataGridSH.ItemsSource = l;
            this.dataGridSH.SelectedItem = l[0];
            this.textBoxCustomer.Text = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).CompanyName;

// do company  mapping
            this.m_qb_customer_single = m_qb_helper.GetQBCustomerByAccountNum(((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).LEADID.ToString());

            if (this.m_qb_customer_single != null)
            {
// map the customer in QB and fill must attributes from that customer record
                this.myel.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);

// map to terms and payment methods
                ExpQBInvoicesOrdersLinesIssue t1;
                ExpQBInvoicesOrdersLinesIssue t2;

                // Terms and payment method are matched by ListID against the customer's stored
                // references; a reference missing from the list yields null.
                t1 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTerms1.ItemsSource).Where(p => p.ListID == this.m_qb_customer_single.TermsRefListID).FirstOrDefault();
                t2 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxPaymentMethod.ItemsSource).Where(p => p.ListID == this.m_qb_customer_single.PaymentMethodID).FirstOrDefault();
// for terms
                if (t1 != null)
                {
                    this.comboBoxTerms1.SelectedItem = t1;
                }
                else
                {
// if there are no terms in QB from our customer, who is related to QB customer record
// take default
                    ExpQBInvoicesOrdersLinesIssue t = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTerms1.ItemsSource).Where(p => p.Name.ToUpper() == def_terms.ToUpper()).FirstOrDefault();
                    this.comboBoxTerms1.SelectedItem = t;
                }
// for payment method
                if (t2 != null)
                {
                    this.comboBoxPaymentMethod.SelectedItem = t2;
                }
                else
                {
// if there is no payment method in QB for our customer, leave it empty
                    ExpQBInvoicesOrdersLinesIssue t = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxPaymentMethod.ItemsSource).Where(p => p.Name.ToUpper() == def_payment_method.ToUpper()).FirstOrDefault();
                    // The payment method stays empty here; buttonOK then stores the literal string
                    // "null" as PaymentMethod.
                    this.comboBoxPaymentMethod.SelectedItem = null;
                }
// map template
                ExpQBInvoicesOrdersLinesIssue t3 = null;
                // Province is only used for the template choice below.
                string province = this.m_qb_helper.GetProvince(this.m_lead_id);

                // IsTest takes priority. Otherwise, when CustomComp equals the company string,
                // province "ON" picks def_templ_drmgon and any other value, including null, picks
                // def_templ_drmgbc. Any other CustomComp picks def_templ_minetro.
                if (this.IsTest == true)
                {
                    t3 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTemplate.ItemsSource).Where(p => p.Name.ToUpper() == def_templ_test.ToUpper()).FirstOrDefault();
                }
                else
                {
                    if (this.CustomComp == "VELNOZO")
                    {
                        if (province != "ON")
                        {
                            t3 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTemplate.ItemsSource).Where(p => p.Name.ToUpper() == def_templ_drmgbc.ToUpper()).FirstOrDefault();
                        }
                        else
                        {
                            t3 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTemplate.ItemsSource).Where(p => p.Name.ToUpper() == def_templ_drmgon.ToUpper()).FirstOrDefault();
                        }
                    }
                    else
                    {
                        t3 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTemplate.ItemsSource).Where(p => p.Name.ToUpper() == def_templ_minetro.ToUpper()).FirstOrDefault();
                    }
                }
                this.comboBoxTemplate.SelectedItem = t3;

            }
            else
            {
// the customer in QB not exist
                this.myel.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);


                ExpQBInvoicesOrdersLinesIssue t1 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTerms1.ItemsSource).Where(p => p.Name.ToUpper() == def_terms.ToUpper()).FirstOrDefault();
                ExpQBInvoicesOrdersLinesIssue t2 = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxPaymentMethod.ItemsSource).Where(p => p.Name.ToUpper() == def_payment_method.ToUpper()).FirstOrDefault();
                this.comboBoxTerms1.SelectedItem = t1;
                this.comboBoxPaymentMethod.SelectedItem = t2;
            }

            // Reads the current header, publication, year and month; FillPubl and FillMonths must
            // have left a selection in each of these combos.
            int si = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHID;
            int pubi = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID;
            int yeari = ((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year;
            int monthi = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string monthi_str = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;

            string rep = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHREP;
            List<ExpQBInvoicesOrdersLinesIssue> reps = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxRep.ItemsSource;
            // Clearing first means a rep name with no match leaves the combo empty instead of
            // keeping an earlier rep. The match is on Name, while the combo displays Description.
            this.comboBoxRep.SelectedItem = null;
            ExpQBInvoicesOrdersLinesIssue z = reps.Where(p => p.Name == rep).FirstOrDefault();
            this.comboBoxRep.SelectedItem = z;

            // DefPublFlag 0 loads magazine orders for the header. The value 1 loads insert
            // envelope orders, and any other value loads cover envelope orders; both envelope
            // queries are driven by IDS and the month.
            if (this.DefPublFlag == 0)
            {
                this.MakeMagazinesData(yeari, si, pubi, monthi, monthi_str);
            }
            else if (this.DefPublFlag == 1)
            {
                List<ExpQBInvoicesOrders> l_env = m_qb_helper.GetInsEnvOrdersGorFlag1(this.IDS, monthi, monthi_str);
                this.dataGridOrders.ItemsSource = null;
                this.dataGridOrders.ItemsSource = l_env;

            }
            else
            {
                List<ExpQBInvoicesOrders> l_env = m_qb_helper.GetCovEnvOrdersForFlag1(this.IDS, monthi, monthi_str);
                this.dataGridOrders.ItemsSource = null;
                this.dataGridOrders.ItemsSource = l_env;
            }

            // Selects every loaded order so the mapping covers all of them.
            for (int j = 0; j < this.dataGridOrders.Items.Count; j++)
            {
                this.dataGridOrders.SelectedItems.Add(this.dataGridOrders.Items[j]);
            }
            // Builds the lines and totals exactly as the mapping button would; a null sender is
            // fine because the handler never reads it.
            this.Button_Click_3(null, null);
            // Must follow line building: MapSalesTax selects a tax code, and the tax code handler
            // writes it onto the existing lines.
            this.MapSalesTax();

            
        }
        /// <summary>
        /// Only the helper and a due date of today are prepared here. Connection strings and lists
        /// come later through MakeSQLUtilsInstance and the Fill methods.
        /// </summary>
        public InvoiceQBMakerDlg()
        {
            InitializeComponent();
            m_qb_helper = new QBHelper();
            this.dateDuePicker.SelectedDate = DateTime.Now;
        }

        /// <summary>
        /// Call after CRMConnStr, CustomComp and both QB connection strings are set. CustomComp
        /// equal to the company string selects QBConnStrVELNOZO, and any other value selects
        /// QBConnStrDRM.
        /// </summary>
        public void MakeSQLUtilsInstance()
        {
            m_su = new SQLUtils(this.CRMConnStr);
            m_qb_helper.CRMConnStr = this.CRMConnStr;
            if(this.CustomComp == "VELNOZO")
                m_qb_helper.QBConnStr = this.QBConnStrVELNOZO;
            else
                m_qb_helper.QBConnStr = this.QBConnStrDRM;
        }
        public string QBConnStrVELNOZO { get; set; }
        public string QBConnStrDRM { get; set; }
        public string CRMConnStr { get; set; }

        /// <summary>
        /// Company of the selected publication, set in comboBoxPubl_SelectionChanged to choose the
        /// QB connection string.
        /// </summary>
        private string Company = "";

        /// <summary>
        /// IsTest is passed to the helper in FillYears and forces the test template in Preset. Flag
        /// is passed to GetSH and GetMagazinesOrders, and the value 1 makes the year, publication,
        /// company search and header handlers return at once.
        /// </summary>
        public bool IsTest { get; set; }
        public int Flag { get; set; }
        public int DefPublFlag { get; set; }
        public int CustYear { get; set; }
        public string CustomComp { get; set; }
        /// <summary>
        /// IDS is passed as given to the envelope and magazine order queries.
        /// </summary>
        public string IDS { get; set; }
        public int HeaderID { get; set; }
        public string CompanyName { get; set; }

        /// <summary>
        /// Preselects the entry named "canadian dollar", ignoring case. If there is none, the
        /// currency stays empty and buttonOK stores "null" with an exchange rate of -99.
        /// </summary>
        private void FillCurrency()
        {
            this.comboBoxCurrency.DisplayMemberPath = "Name";
            this.comboBoxCurrency.SelectedValuePath = "ListID";
            this.comboBoxCurrency.ItemsSource = null;
            List<ExpQBInvoicesOrdersLinesIssue> l = m_qb_helper.GetCurrency();
            this.comboBoxCurrency.ItemsSource = l;
            if (l.Count > 0)
            {
                ExpQBInvoicesOrdersLinesIssue z = l.Where(p => p.Name.ToLower() == "canadian dollar").FirstOrDefault();
                this.comboBoxCurrency.SelectedItem = z;
            }
        }
        /// <summary>
        /// Lists are bound by Name for display and ListID as value; the other Fill methods follow
        /// the same pattern.
        /// </summary>
        private void FillPaymentMethods()
        {
            this.comboBoxPaymentMethod.DisplayMemberPath = "Name";
            this.comboBoxPaymentMethod.SelectedValuePath = "ListID";
            this.comboBoxPaymentMethod.ItemsSource = null;
            this.comboBoxPaymentMethod.ItemsSource = m_qb_helper.GetPayMethods();
        }

        /// <summary>
        /// Reps display Description but are matched elsewhere by Name against the header's SHREP.
        /// </summary>
        private void FillReps()
        {
            this.comboBoxRep.DisplayMemberPath = "Description";
            this.comboBoxRep.SelectedValuePath = "ListID";
            this.comboBoxRep.ItemsSource = null;
            this.comboBoxRep.ItemsSource = m_qb_helper.GetReps();
        }
        private void FillTemplates()
        {
            this.comboBoxTemplate.DisplayMemberPath = "Name";
            this.comboBoxTemplate.SelectedValuePath = "ListID";
            this.comboBoxTemplate.ItemsSource = null;
            this.comboBoxTemplate.ItemsSource = m_qb_helper.GetTemplates();
        }
        /// <summary>
        /// Preselects "Accounts Receivable Header" by exact, case-sensitive name; the account is
        /// required by buttonOK.
        /// </summary>
        private void FillAccount()
        {
            this.comboBoxAccount.DisplayMemberPath = "Name";
            this.comboBoxAccount.SelectedValuePath = "ListID";
            this.comboBoxAccount.ItemsSource = null;
            this.comboBoxAccount.ItemsSource = m_qb_helper.GetIssues1Account();
            this.comboBoxAccount.SelectedItem = null;
            List<ExpQBInvoicesOrdersLinesIssue> l = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxAccount.ItemsSource;
            if (l.Count > 0)
            {
                ExpQBInvoicesOrdersLinesIssue z = l.Where(p => p.Name == "Accounts Receivable Header").FirstOrDefault();
                this.comboBoxAccount.SelectedItem =  z;
            }
            // Focusable false keeps the preset account from being changed by keyboard.
            this.comboBoxAccount.Focusable = false;
        }


        /// <summary>
        /// GetIssues1 takes a list kind and a flag; terms use "terms" with false.
        /// </summary>
        private void FillTerms()
        {
            this.comboBoxTerms1.DisplayMemberPath = "Name";
            this.comboBoxTerms1.SelectedValuePath = "ListID";
            this.comboBoxTerms1.ItemsSource = null;
            this.comboBoxTerms1.ItemsSource = m_qb_helper.GetIssues1("terms",false);
            this.comboBoxTerms1.Focusable = false;
        }
        /// <summary>
        /// Issue and class combos get separate lists from two calls, so code syncs them by ListID
        /// and not by object identity.
        /// </summary>
        private void FillIssues()
        {
            this.comboBoxIssue.DisplayMemberPath = "Name";
            this.comboBoxIssue.SelectedValuePath = "ListID";
            this.comboBoxIssue.ItemsSource = null;
            this.comboBoxIssue.ItemsSource = m_qb_helper.GetIssues1("class", true);

            this.comboBoxClass.DisplayMemberPath = "Name";
            this.comboBoxClass.SelectedValuePath = "ListID";
            this.comboBoxClass.ItemsSource = null;
            this.comboBoxClass.ItemsSource = m_qb_helper.GetIssues1("class",true); 
        }

        /// <summary>
        /// Items back both the per-line item combo and the name lookups done while mapping.
        /// </summary>
        private void FillItems()
        {
            this.comboBoxItems.DisplayMemberPath = "Name";
            this.comboBoxItems.SelectedValuePath = "ListID";
            this.comboBoxItems.ItemsSource = null;
            this.comboBoxItems.ItemsSource = m_qb_helper.GetIssues1("items", false);
        }

        /// <summary>
        /// Looks up the customer's duplicate QB records by lead ID, falling back to CompanyName
        /// when that finds nothing. The first record's SalesTaxCode is selected in comboBoxTaxCodes
        /// only when that ListID is in the list. That selection goes through
        /// comboBoxTaxCodes_SelectionChanged, which applies the code to lines and mirrors it to
        /// comboBoxTaxCodes1.
        /// </summary>
        private void MapSalesTax()
        {
            List<QBCustomerData> l = m_qb_helper.GetQBCustDuplByID(this.m_lead_id);

            if (l.Count == 0)
            {
                l = m_qb_helper.GetQBCustDuplByName(CompanyName);
            }

            if (l.Count != 0)
            {
                ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTaxCodes.ItemsSource).Where(p => p.ListID == l[0].SalesTaxCode).FirstOrDefault();
                if(z != null)
                    this.comboBoxTaxCodes.SelectedItem = z;

            }
        }
        /// <summary>
        /// comboBoxTaxCodes sets per-line tax codes, and comboBoxTaxCodes1 holds the customer-level
        /// code that buttonOK requires. Each gets its own list from a separate call.
        /// </summary>
        private void FillSalesTax()
        {
            this.comboBoxTaxCodes.DisplayMemberPath = "Description";
            this.comboBoxTaxCodes.SelectedValuePath = "ListID";
            this.comboBoxTaxCodes.ItemsSource = null;
            this.comboBoxTaxCodes.ItemsSource = m_qb_helper.GetTaxCodes();

            this.comboBoxTaxCodes1.DisplayMemberPath = "Description";
            this.comboBoxTaxCodes1.SelectedValuePath = "ListID";
            this.comboBoxTaxCodes1.ItemsSource = null;
            this.comboBoxTaxCodes1.ItemsSource = m_qb_helper.GetTaxCodes();
        }

        /// <summary>
        /// The helper returns the available years and reports the current one through curr, which
        /// is then preselected. CRMConnStr and ISTest are handed over first because the query runs
        /// inside this call.
        /// </summary>
        public void FillYears()
        {
            m_qb_helper.CRMConnStr = this.CRMConnStr;
            m_qb_helper.ISTest = this.IsTest;
            int curr = 0;
            List<ExpQBInvoicesMailingsYear> l = m_qb_helper.GetQNInvlicesYear(out curr);
            ExpQBInvoicesMailingsYear item = null;
            item = l.Where(p => p.Year == curr).FirstOrDefault();
            this.comboBoxYear.ItemsSource = l;
            this.comboBoxYear.SelectedItem = item;
        }
        /// <summary>
        /// Both month combos share the same list and start on the current month. comboBoxMonth
        /// drives the order queries, and comboBoxMonth1 gives the invoice's Month in buttonOK.
        /// </summary>
        public void FillMonths(List<MonthDTO> l)
        {
            this.comboBoxMonth.ItemsSource = l;
            DateTime dd = DateTime.Now;
            int c_month = dd.Month;
            MonthDTO item = l.Where(p => p.NMonth == c_month).FirstOrDefault();
            this.comboBoxMonth.SelectedItem = item;


            // comboBoxMonth is assigned before comboBoxMonth1 is loaded, so its selection handler
            // can fire while comboBoxMonth1 has no items; that handler checks for this.
            this.comboBoxMonth1.DisplayMemberPath = "MName";
            this.comboBoxMonth1.SelectedValuePath = "NMonth";
            this.comboBoxMonth1.ItemsSource = null;

            this.comboBoxMonth1.ItemsSource = l;
            MonthDTO item1 = l.Where(p => p.NMonth == c_month).FirstOrDefault();
            this.comboBoxMonth1.SelectedItem = item1;

        }
        /// <summary>
        /// Loads publications for the selected year and appends a fixed "Envelope" entry with
        /// PublID 999. That ID is how the rest of the dialog tells envelope work from magazine
        /// work. DefPublFlag 0 selects PublID 1, and any other value selects the envelope entry.
        /// </summary>
        private void FillPubl()
        {
            this.comboBoxPubl.ItemsSource = null;
            this.comboBoxPubl.SelectedItem = null;
            List<ExpQBInvoicesPublications> l = m_qb_helper.GetQBPublicationByYear(((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year);
            ExpQBInvoicesPublications p = new ExpQBInvoicesPublications();
            p.PublID = 999;
            p.Name = "Envelope";
            p.Company = "VELNOZO";
            l.Add(p);
            this.comboBoxPubl.ItemsSource = l;
            if (this.DefPublFlag == 0)
            {
                ExpQBInvoicesPublications item = l.Where(p1 => p1.PublID == 1).FirstOrDefault();
                this.comboBoxPubl.SelectedItem = item;
            }
            else
            {
                ExpQBInvoicesPublications item = l.Where(p1 => p1.PublID == 999).FirstOrDefault();
                this.comboBoxPubl.SelectedItem = item;
            }
        }

        /// <summary>
        /// A new year reloads the publication list, which in turn triggers the publication handler.
        /// </summary>
        private void comboBoxYear_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.Flag == 1)
                return;
            this.FillPubl();
        }
        /// <summary>
        /// Clearing the list in FillPubl produces a null selection, which is skipped here.
        /// </summary>
        private void comboBoxPubl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.Flag == 1)
                return;
            if (this.comboBoxPubl.SelectedItem == null)
                return;
            // The publication's company decides which QB database the following fills query. The
            // envelope entry carries the company value that selects QBConnStrVELNOZO.
            this.Company = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).Company;
            if (this.Company == "VELNOZO")
                m_qb_helper.QBConnStr = this.QBConnStrVELNOZO;
            else
                m_qb_helper.QBConnStr = this.QBConnStrDRM;

            // Every QB-backed list is reloaded, so selections made in those lists before the
            // switch are lost.
            this.FillIssues();
            this.FillItems();
            this.FillSalesTax();
            this.FillTerms();
            this.FillAccount();
            this.FillTemplates();
            this.FillReps();
            this.FillPaymentMethods();
            this.FillCurrency();
            // Clearing keyboard focus keeps focus from staying in the combo that was just changed.
            System.Windows.Input.Keyboard.ClearFocus();

            
        }

        /// <summary>
        /// Live company search: fewer than 5 characters, such as "Acme", empties the header grid,
        /// while "Acme Ltd" queries GetSH with the trimmed text. A new result list clears the
        /// header selection and the order grid, so stale orders cannot be mapped.
        /// </summary>
        private void textBoxCompany_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.Flag == 1)
                return;

            if (this.textBoxCompany.Text == null)
                return;

            if (this.textBoxCompany.Text.Length < 5)
            {
                this.dataGridSH.ItemsSource = null;
                return;
            }
            List<ExpQBInvoicesHD> l = this.m_qb_helper.GetSH(this.textBoxCompany.Text.Trim(), this.Flag, this.HeaderID);
            this.dataGridSH.ItemsSource = null;
            this.dataGridSH.ItemsSource = l;
            this.dataGridSH.SelectedItem = null;
            this.dataGridOrders.ItemsSource = null;
        }
        /// <summary>
        /// Only checks that a sales header is selected; it performs no further action.
        /// </summary>
        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.dataGridSH.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select sales header");
                return;
            }
        }

        /// <summary>
        /// Loading orders, choosing the rep and matching the QB customer happen on every header
        /// change unless Flag is 1.
        /// </summary>
        private void dataGridSH_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.Flag == 1)
                return;
            if (this.dataGridSH.SelectedItem == null)
                return;

            int si = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHID;
            int pubi = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID;
            int yeari = ((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year;
            int monthi = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string monthi_str = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;

            string rep = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHREP;
            List < ExpQBInvoicesOrdersLinesIssue > reps = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxRep.ItemsSource;
            this.comboBoxRep.SelectedItem = null;
            ExpQBInvoicesOrdersLinesIssue z = reps.Where(p => p.Name == rep).FirstOrDefault();
            this.comboBoxRep.SelectedItem = z;


            // PublID 999 is the envelope entry added by FillPubl; every other publication goes
            // through the magazine query.
            if (pubi != 999)
            {
                this.MakeMagazinesData(yeari, si, pubi, monthi, monthi_str);
            }
            else
            {
                this.MakeEnvData(yeari, si, pubi, monthi, monthi_str);
            }
            this.textBoxCustomer.Text = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).CompanyName;
            // Green marks a matched QB customer and red an unmatched one, the same signal Preset
            // gives.
            this.m_qb_customer_single = m_qb_helper.GetQBCustomerByAccountNum(((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).LEADID.ToString());
            if (this.m_qb_customer_single == null)
                this.myel.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            else
                this.myel.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
        }
        /// <summary>
        /// Replaces the order grid with magazine orders for the given year, header, publication and
        /// month; Flag and IDS are passed on unchanged.
        /// </summary>
        private void MakeMagazinesData(int year,int header_id, int publ_id,int month,string month_str)
        {
            List<ExpQBInvoicesOrders> ll = this.m_qb_helper.GetMagazinesOrders(year, header_id, publ_id,month,month_str,this.Flag,this.IDS);
            this.dataGridOrders.ItemsSource = null;
            this.dataGridOrders.ItemsSource = ll;
        }
        /// <summary>
        /// Envelope variant of MakeMagazinesData; the query gets no Flag or IDS.
        /// </summary>
        private void MakeEnvData(int year, int header_id, int publ_id, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> ll = this.m_qb_helper.GetEnvOrders(year, header_id, publ_id,month,month_str);
            this.dataGridOrders.ItemsSource = null;
            this.dataGridOrders.ItemsSource = ll;
        }

        /// <summary>
        /// Keeps comboBoxMonth1 on the same month number as comboBoxMonth, for example 3 selects
        /// March in both.
        /// </summary>
        private void comboBoxMonth_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string mname = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;
            int nmonth = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            List<MonthDTO> l = (List<MonthDTO>)this.comboBoxMonth1.ItemsSource;
            if (l == null)
                return;
            MonthDTO item1 = l.Where(p => p.NMonth == nmonth).FirstOrDefault();
            this.comboBoxMonth1.SelectedItem = item1;

        }

        /// <summary>
        /// Reloads the orders for the current header and filters, then reselects the header's rep
        /// the same way dataGridSH_SelectionChanged does.
        /// </summary>
        private void Button_Click_2(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.dataGridSH.SelectedItem == null)
                return;
            int si = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHID;
            int pubi = ((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID;
            int yeari = ((ExpQBInvoicesMailingsYear)this.comboBoxYear.SelectedItem).Year;
            int monthi = ((MonthDTO)this.comboBoxMonth.SelectedItem).NMonth;
            string monthi_str = ((MonthDTO)this.comboBoxMonth.SelectedItem).MName;

            if (pubi != 999)
            {
                this.MakeMagazinesData(yeari, si, pubi, monthi, monthi_str);
            }
            else
            {
                this.MakeEnvData(yeari, si, pubi, monthi, monthi_str);
            }

            string rep = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).SHREP;
            List<ExpQBInvoicesOrdersLinesIssue> reps = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxRep.ItemsSource;
            this.comboBoxRep.SelectedItem = null;
            ExpQBInvoicesOrdersLinesIssue z = reps.Where(p => p.Name == rep).FirstOrDefault();
            this.comboBoxRep.SelectedItem = z;

        }
        /// <summary>
        /// Builds the invoice lines from the selected orders and fills the totals. It stops with a
        /// message when there is no header, no selected order, no QB customer, or when any selected
        /// order already exists in QB. Preset calls it directly after selecting every order.
        /// </summary>
        private void Button_Click_3(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.dataGridSH.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select sales header");
                return;
            }
            int lead_id = ((ExpQBInvoicesHD)this.dataGridSH.SelectedItem).LEADID;
            if (this.dataGridOrders.SelectedItems.Count == 0)
            {
                System.Windows.MessageBox.Show("Please select orders for mapping");
                return;
            }
            if (this.m_qb_customer_single == null)
            {
                System.Windows.MessageBox.Show("The selected customer number does not exist in QB");
                return;
            }
            // The duplicate check runs before any lines are built, so orders already in QB never
            // reach gridLines.
            if (this.IsOrdersExistsInQB1() == true)
            {
                System.Windows.MessageBox.Show("At least one order alredy exists in QB.\nPlease change selection.");
                return;
            }

            // The envelope entry (999) uses MakeEnvMaps; all other publications use MakeMagMaps.
            if (((ExpQBInvoicesPublications)this.comboBoxPubl.SelectedItem).PublID != 999)
            {
                this.MakeMagMaps();
            }
            else
            {
                this.MakeEnvMaps();
            }

            // The tracking text is taken from the first selected order only.
            ExpQBInvoicesOrders o = (ExpQBInvoicesOrders)this.dataGridOrders.SelectedItems[0];
            if (o != null)
                this.textBoxTracking.Text = o.Tracking;

// calculate totals
            List<ExpQBInvoicesOrdersLines> l = (List<ExpQBInvoicesOrdersLines>)this.gridLines.ItemsSource;
            // Amount and total strings are summed, and blank values are skipped. Example: lines
            // with Amount "1250" and "400" and Total "1412.5" and "452" give 1650 and 1864.5. The
            // HST field takes the first line's TaxPR as an integer, and 0 when there are no lines
            // or it is blank.
            decimal t1, t2;
            t1 = t2 = 0;
            int tax = 0;
            for (int j = 0; j < l.Count; j++)
            {
                string col_str = l[j].Amount;
                if (col_str.Trim() != string.Empty)
                    t1 = t1 + Convert.ToDecimal(col_str.Trim());
                col_str = l[j].Total;
                if (col_str.Trim() != string.Empty)
                    t2 = t2 + Convert.ToDecimal(col_str.Trim());
            }
            string tax_str = l.Count > 0 ? l[0].TaxPR : string.Empty;
            if (tax_str.Trim() == string.Empty)
            {
                tax = 0;
            }
            else
            {
                tax = Convert.ToInt32(tax_str);
            }

            this.textBoxAmount.Text = t1.ToString();
            this.textBoxHST.Text = tax.ToString();
            this.textBoxTotal.Text = t2.ToString();

            // Moves to the second tab so the built lines are shown.
            this.tabControl.SelectedIndex = 1;
        }
        // if it is an envelope item
        private void MakeEnvMaps()
        {
            // Builds lines for the selected envelope orders. An order of type "I" can give up to
            // three lines: envelopes, a print job and a stand-alone job, each only when both its
            // quantity and rate are non-zero. Any other type gives one cover line of type "C".
            // Quantities are shown in thousands and rates per thousand.
            List<ExpQBInvoicesOrdersLines> res  = new List<ExpQBInvoicesOrdersLines>();
            for (int i = 0; i < this.dataGridOrders.SelectedItems.Count; i++)
            {
                ExpQBInvoicesOrders o = (ExpQBInvoicesOrders)this.dataGridOrders.SelectedItems[i];
                if (o.Type == "I")
                {
                    // Example: QTY 25000 and Rate 0.05 give QTY "25", Rate 50 and Amount 1250.
                    // With TaxPr 13, the tax is 162.5 and the Total is 1412.5.
                    if (o.QTY != 0 && o.Rate != 0)                      // envelopes
                    {
                        ExpQBInvoicesOrdersLines l = new ExpQBInvoicesOrdersLines();
                            
                        l.LineID = o.OrderID;
                        l.TxnLineID = "";
                        l.ItemRefListID = "";
                        l.ItemRefFullName = "";

                        l.CRMDesc = o.Mailing + " " + o.Size;
                        l.Desc = l.CRMDesc;
                        double dd = (double)o.QTY / (double)1000;
                        l.QTY = dd.ToString();
                        l.Rate = (o.Rate * 1000).ToString();

                        // Class lookup happens in two steps: the order's envelope data gives a
                        // key, and GetIssueMap turns that key into a QB class ListID. The class
                        // name is filled only when that ListID is in comboBoxIssue's list.
                        QBMaps eData = this.m_qb_helper.GetEnvDataForIssueMap(l.LineID, "I");

                        QBMaps classmap = this.m_qb_helper.GetIssueMap(eData.ID, "");

                        if (classmap != null)
                        {
                            l.ClassRefListID = classmap.ID;
                            ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxIssue.ItemsSource).Where(p => p.ListID == classmap.ID).FirstOrDefault();
                            if(myclass != null)
                                l.ClassRefFullName = myclass.Name;
                        }

                        l.Amount = ((decimal)o.QTY * o.Rate).ToString();
                        l.TaxPR = o.TaxPr.ToString();

                        decimal col1 = (decimal)o.QTY * o.Rate;
                        decimal tax = (col1 * (decimal)o.TaxPr) / 100;
                        l.Total = (col1 + tax).ToString();
                        
                        l.SalesTaxCodeRefID = "";
                        l.SalesTaxCodeRefFullName = "";
                        

                        // The item map uses the "Env" category. A null map leaves ItemRefListID
                        // empty, and buttonOK then rejects the invoice until an item is chosen.
                        QBMaps itemData = this.m_qb_helper.GetEnvDataForItemMap(l.LineID, "I");
                        QBMaps itemmap = this.m_qb_helper.GetItemMap(itemData.ID, "","Env");
                        if (itemmap != null)
                        {
                            l.ItemRefListID = itemmap.ID;
                            ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxItems.ItemsSource).Where(p => p.ListID == itemmap.ID).FirstOrDefault();
                            if(z != null)
                                l.ItemRefFullName = z.Name;
                        }
                        l.Type = "I";
                        res.Add(l);
                    }
                    // The print job line has its own quantity and rate, but uses the same envelope
                    // item lookup as the envelope line.
                    if (o.POQTY != 0 && o.PORate != 0)                      // print jobs
                    {
                        ExpQBInvoicesOrdersLines l = new ExpQBInvoicesOrdersLines();

                        l.LineID = o.OrderID;
                        l.TxnLineID = "";
                        l.ItemRefListID = "";
                        l.ItemRefFullName = "";

                        l.CRMDesc = "Print Job";
                        double dd = (double)o.POQTY / (double)1000;
                        l.QTY = dd.ToString();

                        l.Rate = (o.PORate * 1000).ToString();

                        // Print job lines take their class from the fixed key "PO99" instead of
                        // from the order.
                        QBMaps classmap = this.m_qb_helper.GetIssueMap("PO99", "");
                        if (classmap != null)
                        {
                            l.ClassRefListID = classmap.ID;
                            ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxIssue.ItemsSource).Where(p => p.ListID == classmap.ID).FirstOrDefault();
                            if(myclass != null)
                                l.ClassRefFullName = myclass.Name;
                        }

                        l.Amount = ((decimal)o.POQTY * o.PORate).ToString();

                        l.TaxPR = o.TaxPr.ToString();
                        decimal col1 = (decimal)o.POQTY * o.PORate;
                        decimal tax = (col1 * (decimal)o.TaxPr) / 100;
                        l.Total = (col1 + tax).ToString();
                        l.SalesTaxCodeRefID = "";
                        l.SalesTaxCodeRefFullName = "";

                        // Desc is set to "Print Job" only when the mapped item is found in
                        // comboBoxItems.
                        QBMaps itemData = this.m_qb_helper.GetEnvDataForItemMap(l.LineID, "I");
                        QBMaps itemmap = this.m_qb_helper.GetItemMap(itemData.ID, "","Env");
                        if (itemmap != null)
                        {
                            l.ItemRefListID = itemmap.ID;
                            ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxItems.ItemsSource).Where(p => p.ListID == itemmap.ID).FirstOrDefault();
                            if (z != null)
                            {
                                l.ItemRefFullName = z.Name;
                                l.Desc = "Print Job";
                            }
                        }
                        l.Type = "I";
                        res.Add(l);
                    }
                    // The stand-alone line follows the print job pattern, with key "SO99" and
                    // quantity and rate taken from SoloQTY and SoloRate.
                    if (o.SoloQTY != 0 && o.SoloRate != 0)                      // stand alone
                    {
                        ExpQBInvoicesOrdersLines l = new ExpQBInvoicesOrdersLines();

                        l.LineID = o.OrderID;
                        l.TxnLineID = "";
                        l.ItemRefListID = "";
                        l.ItemRefFullName = "";

                        l.CRMDesc = "Stand Alone";
                        l.Desc = l.CRMDesc;
                        double dd = (double)o.SoloQTY / (double)1000;
                        l.QTY = dd.ToString();

                        l.Rate = (o.SoloRate * 1000).ToString();

                        QBMaps classmap = this.m_qb_helper.GetIssueMap("SO99", "");
                        if (classmap != null)
                        {
                            l.ClassRefListID = classmap.ID;
                            ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxIssue.ItemsSource).Where(p => p.ListID == classmap.ID).FirstOrDefault();
                            if (myclass != null)
                                l.ClassRefFullName = myclass.Name;
                        }

                        l.Amount = ((decimal)o.SoloQTY * o.SoloRate).ToString();
                        l.TaxPR = o.TaxPr.ToString();
                        decimal col1 = (decimal)o.SoloQTY * o.SoloRate;
                        decimal tax = (col1 * (decimal)o.TaxPr) / 100;
                        l.Total = (col1 + tax).ToString();
                        l.SalesTaxCodeRefID = "";
                        l.SalesTaxCodeRefFullName = "";

                        QBMaps itemData = this.m_qb_helper.GetEnvDataForItemMap(l.LineID, "I");
                        QBMaps itemmap = this.m_qb_helper.GetItemMap(itemData.ID, "", "Env");
                        if (itemmap != null)
                        {
                            l.ItemRefListID = itemmap.ID;
                            ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxItems.ItemsSource).Where(p => p.ListID == itemmap.ID).FirstOrDefault();
                            if (z != null)
                            {
                                l.ItemRefFullName = z.Name;
                                l.Desc = "Stand Alone";
                            }
                        }
                        l.Type = "I";
                        res.Add(l);
                    }

                }
                else
                {                   // coverer into an envelope
                    // Orders not of type "I" use the "C" envelope data and the "Cov" item
                    // category.
                    ExpQBInvoicesOrdersLines l = new ExpQBInvoicesOrdersLines();

                    l.LineID = o.OrderID;
                    l.TxnLineID = "";
                    l.ItemRefListID = "";
                    l.ItemRefFullName = "";

                    l.CRMDesc = o.Mailing + " " + o.Size;
                    l.Desc = l.CRMDesc;
                    double dd = (double)o.QTY / (double)1000;
                    l.QTY = dd.ToString();
                    l.Rate = (o.Rate * 1000).ToString();

                    QBMaps eData = this.m_qb_helper.GetEnvDataForIssueMap(l.LineID, "C");
                    QBMaps classmap = this.m_qb_helper.GetIssueMap(eData.ID, "");

                    if (classmap != null)
                    {
                        l.ClassRefListID = classmap.ID;
                        ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxIssue.ItemsSource).Where(p => p.ListID == classmap.ID).FirstOrDefault();
                        if (myclass != null)
                            l.ClassRefFullName = myclass.Name;
                    }

                    l.Amount = ((decimal)o.QTY * o.Rate).ToString();
                    // The stored amount and total come straight from the order's SubTotal and
                    // Total, not from quantity times rate.
                    l.Amount = o.SubTotal.ToString();
                    l.TaxPR = o.TaxPr.ToString();
                    l.Total = o.Total.ToString();
                    l.SalesTaxCodeRefID = "";
                    l.SalesTaxCodeRefFullName = "";

                    QBMaps itemData = this.m_qb_helper.GetEnvDataForItemMap(l.LineID, "C");
                    QBMaps itemmap = this.m_qb_helper.GetItemMap(itemData.ID, "","Cov");
                    if (itemmap != null)
                    {
                        l.ItemRefListID = itemmap.ID;
                        ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxItems.ItemsSource).Where(p => p.ListID == itemmap.ID).FirstOrDefault();
                        if (z != null)
                            l.ItemRefFullName = z.Name;
                    }
                    l.Type = "C";
                    res.Add(l);
                }
            }
            // The header class combo is set from the first line's class; an empty class leaves it
            // with no selection.
            if (res.Count> 0)
            {
                ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxClass.ItemsSource).Where(p => p.ListID == res[0].ClassRefListID).FirstOrDefault();
                this.comboBoxClass.SelectedItem = myclass;
            }
            this.gridLines.ItemsSource = null;
            this.gridLines.ItemsSource = res;
        }
        /// <summary>
        /// Joins the selected order IDs into a quoted, comma-separated list, for example orders 101
        /// and 102 give '101','102'. The helper then reports whether any of them already exists in
        /// QB.
        /// </summary>
        private bool IsOrdersExistsInQB1()
        {
            string ids = "";
            for (int i = 0; i < this.dataGridOrders.SelectedItems.Count; i++)
            {
                ExpQBInvoicesOrders o = (ExpQBInvoicesOrders)this.dataGridOrders.SelectedItems[i];
                if (i == 0)
                    ids = ids + "'" + ids + o.OrderID.ToString() + "'";
                else
                    ids = ids + "'" + o.OrderID.ToString() + "'";
                if (i < this.dataGridOrders.SelectedItems.Count - 1)
                    ids = ids + ",";
            }
            return this.m_qb_helper.IsOrdersExistsInQB1(ids);
        }
        /// <summary>
        /// Builds one line of type "M" per selected magazine order. Item and class come from QB
        /// maps, and amount and total are copied from the order. The first order's class, when
        /// found, becomes the header class in comboBoxClass.
        /// </summary>
        private void MakeMagMaps()
        {
            List<ExpQBInvoicesOrdersLines> res = new List<ExpQBInvoicesOrdersLines>();
            ExpQBInvoicesOrdersLinesIssue item_class = null;
            for (int i = 0; i < this.dataGridOrders.SelectedItems.Count; i++)
            {

                ExpQBInvoicesOrders o = (ExpQBInvoicesOrders)this.dataGridOrders.SelectedItems[i];
                ExpQBInvoicesOrdersLines l = new ExpQBInvoicesOrdersLines();
                l.LineID = o.OrderID;
                l.TxnLineID = "";
                l.ItemRefListID = "";
                l.ItemRefFullName = "";
                // Item lookup falls back in three steps: first the order's map data under "MAG",
                // then the key "-99" with the same name, then the key "zz" with name "zz". Only
                // the last result is assumed to be non-null.
                QBMaps item_data = this.m_qb_helper.GetMagDataForItemMap(l.LineID);
                QBMaps itemmap = this.m_qb_helper.GetItemMap(item_data.ID, item_data.Name,"MAG");



                if (itemmap != null)
                {
                    l.ItemRefListID = itemmap.ID;
                    ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxItems.ItemsSource).Where(p => p.ListID == itemmap.ID).FirstOrDefault();
                    if (z != null)
                        l.ItemRefFullName = z.Name;
                }
                else
                {
                    itemmap = this.m_qb_helper.GetItemMap("-99", item_data.Name, "MAG");
                    if (itemmap == null)
                        itemmap = this.m_qb_helper.GetItemMap("zz", "zz", "MAG");

                    l.ItemRefListID = itemmap.ID;
                    ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxItems.ItemsSource).Where(p => p.ListID == itemmap.ID).FirstOrDefault();
                    if (z != null)
                        l.ItemRefFullName = z.Name;
                }
                // Example: QTY 5000 and Rate 0.2 show as QTY "5" and Rate 200 per thousand.
                l.CRMDesc = o.Mailing + " " + o.Size;
                l.Desc = l.CRMDesc;
                double dd = (double)o.QTY / (double)1000;
                l.QTY = dd.ToString();
                l.Rate = (o.Rate * 1000).ToString();

                l.ClassRefListID = "";
                l.ClassRefFullName = "";
                l.Amount = o.SubTotal.ToString();
                l.SalesTaxCodeRefID = "";
                l.SalesTaxCodeRefFullName = "";
                l.TaxPR = o.TaxPr.ToString();
                l.Total = o.Total.ToString();
                l.Type = "M";

                // The class is resolved from the order's issue data, using both its ID and its
                // Name.
                QBMaps eData = this.m_qb_helper.GetMagDataForIssueMap(o.OrderID);
                QBMaps classmap = this.m_qb_helper.GetIssueMap(eData.ID, eData.Name);
                if (classmap != null)
                {
                    l.ClassRefListID = classmap.ID;
                    ExpQBInvoicesOrdersLinesIssue z = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxIssue.ItemsSource).Where(p => p.ListID == classmap.ID).FirstOrDefault();
                    if (z != null)
                    {
                        l.ClassRefFullName = z.Name;
                        // Only the first row can set the header class; if its class is not found,
                        // later rows do not replace it.
                        if (i == 0)
                            item_class = z;
                    }

                }
                res.Add(l);
            }
            if (item_class != null)
            {
                ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxClass.ItemsSource).Where(p => p.ListID == item_class.ListID).FirstOrDefault();
                this.comboBoxClass.SelectedItem = myclass;
            }
            this.gridLines.ItemsSource = null;
            this.gridLines.ItemsSource = res;

        }

        /// <summary>
        /// Assigns the chosen issue to every selected line. When the all-items checkbox is
        /// unchecked, a selected line is required first, and an indeterminate checkbox is treated
        /// like a checked one. Afterwards the header class combo follows the first line's class.
        /// </summary>
        private void comboBoxIssue_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.comboBoxIssue.SelectedItem == null)
                return;

            bool? chekbox_flag = this.checkBoxIssueForAllItems.IsChecked;
            bool chek_flag = (chekbox_flag == false) ? true : false;
            if (chek_flag == true && this.gridLines.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select line");
                return;
            }

            string id = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxIssue.SelectedItem).ListID;
            string name = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxIssue.SelectedItem).Name;
            // Only the selected lines change, whatever the checkbox state.
            for (int i = 0; i < this.gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).ClassRefListID = id;
                ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).ClassRefFullName = name;
            }
            // The lines are plain objects, so the grid is refreshed to show the new values.
            this.gridLines.Items.Refresh();
// display the issue in the multi bar for the selected first line
            if (this.gridLines.Items.Count > 0 && ((ExpQBInvoicesOrdersLines)this.gridLines.Items[0]).ClassRefListID != null && ((ExpQBInvoicesOrdersLines)this.gridLines.Items[0]).ClassRefListID.Trim() != string.Empty)
            {
                // The match is by ListID, because comboBoxClass holds different objects from
                // comboBoxIssue.
                List<ExpQBInvoicesOrdersLinesIssue> l = (List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxClass.ItemsSource;
                string classid = ((ExpQBInvoicesOrdersLines)this.gridLines.Items[0]).ClassRefListID;
                ExpQBInvoicesOrdersLinesIssue item = l.Where(p => p.ListID == classid).FirstOrDefault();
                this.comboBoxClass.SelectedItem = item;
            }
        }

        /// <summary>
        /// Writes the chosen item onto every selected line, and asks for a line first when none is
        /// selected.
        /// </summary>
        private void comboBoxItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.comboBoxItems.SelectedItem == null)
                return;

            if (this.gridLines.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select line");
                return;
            }

            string id = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).ListID;
            string name = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).Name;
            for (int i = 0; i < this.gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).ItemRefListID = id;
                ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).ItemRefFullName = name;
            }
            this.gridLines.Items.Refresh();
        }

        /// <summary>
        /// Replaces Desc on every selected line with the trimmed text; blank text is ignored.
        /// </summary>
        private void buttonDesc_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.textBoxDesc.Text.Trim() == string.Empty)
                return;

             if (this.gridLines.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select line");
                return;
            }
           
            string d = this.textBoxDesc.Text.Trim();
            for (int i = 0; i < this.gridLines.SelectedItems.Count; i++)
            {
                ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).Desc = d;
            }
            this.gridLines.Items.Refresh();

        }

        /// <summary>
        /// With the all-items checkbox unchecked, the code goes to the selected lines, or to every
        /// line when none is selected. With it checked, no line is changed. In both cases the same
        /// ListID is selected in comboBoxTaxCodes1.
        /// </summary>
        private void comboBoxTaxCodes_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.comboBoxTaxCodes.SelectedItem == null)
                return;

            string id = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes.SelectedItem).ListID;
            string name = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes.SelectedItem).Name;

            if (this.checkBoxTaxCodesAllItems.IsChecked.Value == false)
            {
                if (this.gridLines.SelectedItem == null)
                {
                    for (int i = 0; i < this.gridLines.Items.Count; i++)
                    {
                        ((ExpQBInvoicesOrdersLines)this.gridLines.Items[i]).SalesTaxCodeRefID = id;
                        ((ExpQBInvoicesOrdersLines)this.gridLines.Items[i]).SalesTaxCodeRefFullName = name;
                    }

                }
                else
                {

                    for (int i = 0; i < this.gridLines.SelectedItems.Count; i++)
                    {
                        ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).SalesTaxCodeRefID = id;
                        ((ExpQBInvoicesOrdersLines)this.gridLines.SelectedItems[i]).SalesTaxCodeRefFullName = name;
                    }
                }
            }

// find line in comboBoxTaxCodes1 and map it
            ExpQBInvoicesOrdersLinesIssue myclass = ((List<ExpQBInvoicesOrdersLinesIssue>)this.comboBoxTaxCodes1.ItemsSource).Where(p => p.ListID == id).FirstOrDefault();
            this.comboBoxTaxCodes1.SelectedItem = myclass;
            this.gridLines.Items.Refresh();
        }

        /// <summary>
        /// Clearing the issue and item combos on each line change means that choosing an entry
        /// raises SelectionChanged again, even when it was chosen for the previous line.
        /// </summary>
        private void gridLines_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.comboBoxIssue.SelectedItem = null;
            this.comboBoxItems.SelectedItem = null;
        }


        /// <summary>
        /// Final step. It checks the header, orders, lines and every required combo in order,
        /// builds the FinalQBOrder and one FinalQBOrderLines per line, sends them to MakeInvoices
        /// and closes the dialog. Each failed check shows a message and returns before anything is
        /// written.
        /// </summary>
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            List<ExpQBInvoicesOrdersLines> l = (List<ExpQBInvoicesOrdersLines>)this.gridLines.ItemsSource;

            if (this.dataGridSH.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select sales header");
                return;
            }

            if (this.dataGridOrders.SelectedItems.Count == 0)
            {
                System.Windows.MessageBox.Show("Please select orders for mapping");
                return;
            }

            if (this.gridLines.ItemsSource == null)
            {
                System.Windows.MessageBox.Show("Please make a map");
                return;
            }

// check if there are empty rows for item, class and tax code
            bool item_flag = true;
            // The loop stops at the first line missing an item, class or tax code. The messages
            // below then report the first missing kind in that order: item, issue, tax code.
            bool class_flag = true;
            bool tax_code_flag = true;
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].ItemRefListID == string.Empty)
                    item_flag = false;
                if (l[i].ClassRefListID == string.Empty)
                    class_flag = false;
                if (l[i].SalesTaxCodeRefID == string.Empty)
                    tax_code_flag = false;
                if (item_flag == false || class_flag == false || tax_code_flag == false )
                    break;
            }		
            if (item_flag == false)
            {
                System.Windows.MessageBox.Show("Please select item");
                return;
            }
            if (class_flag == false)
            {
                System.Windows.MessageBox.Show("Please select issue");
                return;
            }
            if (tax_code_flag == false)
            {
                System.Windows.MessageBox.Show("Please select tax code");
                return;
            }
            // The header class, account, template, terms, rep and customer tax code are all
            // required before the order is built.
            if (this.comboBoxClass.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select item for invoice");
                return;
            }
            if (this.comboBoxAccount.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select account");
                return;
            }
            if (this.comboBoxTemplate.SelectedItem == null)
            {
               System.Windows.MessageBox.Show("Please select template");
               return;
            }
            if (this.comboBoxTerms1.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select terms");
                return;
            }

            if (this.comboBoxRep.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select REP");
                return;
            }

            if (this.comboBoxTaxCodes1.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Please select tax code");
                return;
            }

            FinalQBOrder o = new FinalQBOrder();
            System.Random r = new System.Random();
            // TxnID is a random number from 100 to 99998. Each line stores it as IDKEY to link
            // back to the header.
            int rnd = r.Next(100, 99999);
            string id = rnd.ToString();
            o.TxnID = id;
            o.TimeCreated = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");
            o.CustomerRef_ListID = this.m_qb_customer_single.listid;
            o.CustomerRef_FullName = this.m_qb_customer_single.company_name;
            o.ClassRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxClass.SelectedItem).ListID;
            o.ClassRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxClass.SelectedItem).Name;
            o.ARAccountRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxAccount.SelectedItem).ListID;
            o.ARAccountRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxAccount.SelectedItem).Name;
            o.TemplateRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTemplate.SelectedItem).ListID;
            o.TemplateRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTemplate.SelectedItem).Name;
            o.BillAddress_Addr1 = this.m_qb_customer_single.full_name;
            o.BillAddress_Addr2 = this.m_qb_customer_single.addr2;
            o.BillAddress_Addr3 = this.m_qb_customer_single.addr3;
            o.BillAddress_Addr4 = this.m_qb_customer_single.addr4;
            o.BillAddress_Addr5 = this.m_qb_customer_single.addr5;
            o.BillAddress_City = this.m_qb_customer_single.city;
            o.BillAddress_State = this.m_qb_customer_single.state;
            o.BillAddress_PostalCode = this.m_qb_customer_single.postal;
            o.IsPending = false;
            o.IsIsFinanceCharge = false;
            o.TermsRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTerms1.SelectedItem).ListID;
            o.TermsRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTerms1.SelectedItem).Name;
            // The due date falls back to now when the picker is empty; all dates use the format
            // yyyy/MM/dd h:mm tt.
            o.DueDate = (this.dateDuePicker.SelectedDate ?? DateTime.Now).ToString("yyyy/MM/dd h:mm tt");
            o.SalesRep_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxRep.SelectedItem).ListID;
            o.SalesRep_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxRep.SelectedItem).Name;
            o.ShipDate = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");
            // SubTotal is taken from the Amount text box, so the totals from Button_Click_3 must
            // be present.
            o.SubTotal = (float)Convert.ToDouble(this.textBoxAmount.Text.Trim());
            o.SalesTaxPercentage = this.textBoxHST.Text.Trim();
            // Sales tax total = SubTotal × HST / 100. For example, 1650 at 13 gives 214.5.
            double tot_tax = ((double)o.SubTotal * Convert.ToDouble(o.SalesTaxPercentage.Trim())) / 100;
            o.SalesTaxTotal = (float)tot_tax;
            // With no currency, the literal strings "null" and an exchange rate of -99 are stored;
            // with one, its ListID and name are stored and the rate is 1.
            if (this.comboBoxCurrency.SelectedItem == null)
            {
                o.CurrencyRefListID = "null";
                o.CurrencyRef_FullName = "null";
                o.ExchangeRate = -99;
            }
            else
            {
                o.CurrencyRefListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxCurrency.SelectedItem).ListID;
                o.CurrencyRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxCurrency.SelectedItem).Name;
                o.ExchangeRate = 1;
            }

            o.CustomerSalesTaxCodeRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes1.SelectedItem).ListID;
            o.CustomerSalesTaxCodeRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxTaxCodes1.SelectedItem).Name;


            // The invoice month comes from comboBoxMonth1, not from the month used for the order
            // query.
            o.Month = ((MonthDTO)this.comboBoxMonth1.SelectedItem).MName;
            if (this.comboBoxPaymentMethod.SelectedItem == null)
                o.PaymentMethod = "null";
            else
                o.PaymentMethod = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxPaymentMethod.SelectedItem).Name;
            // Empty pre-print, tracking and payment method values are stored as the literal string
            // "null".
            if (this.textBoxPrePrint.Text == string.Empty)
            {
                o.PrePrinted = "null";
            }
            else
            {
                o.PrePrinted = this.textBoxPrePrint.Text;
            }
            if (this.textBoxTracking.Text == string.Empty)
            {
                o.Tracking = "null";
            }
            else
            {
                o.Tracking = this.textBoxTracking.Text;
            }
            List<FinalQBOrderLines> l1 = new List<FinalQBOrderLines>();
            for (int i = 0; i < l.Count; i++)
            {
                DateTime dd = DateTime.Now;
                string st = dd.Hour.ToString() + dd.Minute.ToString() + dd.Second.ToString();
                FinalQBOrderLines l2 = new FinalQBOrderLines();
                rnd = r.Next(100, 99999);
                rnd = rnd + Convert.ToInt32(st) + i;
                id = rnd.ToString();
                l2.TxnLineID = id;
                // When every line is selected and an item is chosen, that item overrides each
                // line's own item mapping.
                if (gridLines.SelectedItems.Count == l.Count && this.comboBoxItems.SelectedItem != null)
                {
                    l2.ItemRef_ListID = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).ListID;
                    l2.ItenRef_FullName = ((ExpQBInvoicesOrdersLinesIssue)this.comboBoxItems.SelectedItem).Name;
                }
                else
                {
                    l2.ItemRef_ListID = l[i].ItemRefListID;
                    l2.ItenRef_FullName = l[i].ItemRefFullName;
                }
                l2.Desc = l[i].Desc;
                l2.Quantity = l[i].QTY;
                l2.Rate = l[i].Rate;
                l2.ClassRef_ListID = l[i].ClassRefListID;
                l2.ClassRef_FullName = l[i].ClassRefFullName;
                l2.Amount = (float)Convert.ToDouble(l[i].Amount);
                l2.SalesTaxCodeRef_ListID = l[i].SalesTaxCodeRefID;

                l2.SalesTaxCodeRef_FullName = l[i].SalesTaxCodeRefFullName;
                l2.ID = l[i].LineID.ToString();
                // Each line records its CRM order ID and type ("M", "I" or "C") along with the
                // header key.
                l2.IDKEY = o.TxnID;
                l2.Type = l[i].Type;

                l1.Add(l2);
            }
            // The dialog closes right after MakeInvoices returns.
            m_qb_helper.MakeInvoices(o, l1);
            this.Close();
        }

        /// <summary>
        /// Closes without writing anything to QB.
        /// </summary>
        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
