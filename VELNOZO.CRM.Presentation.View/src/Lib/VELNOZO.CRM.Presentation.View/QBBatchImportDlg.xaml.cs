/*
 * Exports CRM customer orders as invoices through the qb_helper object, driven by a modal WPF
 * dialog. The caller fills the public properties and calls Execute, which picks one of two paths
 * from OperationType. With 0, PrepareAndExportMag builds every FinalQBOrder and its
 * FinalQBOrderLines up front from l_header, lines_list and the maps in constanddata; btnGo then
 * starts worker_DoWork, which creates missing customers and sends each valid invoice with its
 * not-yet-existing lines. With any other value, FillQBMapData loads lookup lists; worker_DoWorkEnv
 * then fetches orders per customer, turns them into m_l through MakeEnvMaps and builds one invoice
 * per customer. Both workers write coloured rows into lbResults through the Dispatcher and end
 * with SaveLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class QBBatchImportDlg : Window
    {
        // template name and ids static data
        const string def_templ_drmgon = "VELNOZO GTA 2014 Fancy";
        /// <summary>
        /// With the constant above, names the invoice template: a customer in province ON gets the
        /// first name, any other province gets this one; both paths compare the names upper-cased
        /// against the loaded template list.
        /// </summary>
        const string def_templ_drmgbc = "VELNOZO BC 2014 Fancy";

        /// <summary>
        /// Fixed class reference for the stand-alone line that MakeEnvMaps builds from SoloQTY and
        /// SoloRate; class_single_fn is also used as that line's description text.
        /// </summary>
        const string class_single_id = "800000CA-1482874292";
        const string class_single_fn = "Stand Alone";

        /// <summary>
        /// Fixed class reference given to every print-job line that MakeEnvMaps builds from POQTY
        /// and PORate, instead of a class looked up per order.
        /// </summary>
        const string class_po_id = "800000BF-1482874292";
        const string class_po_fn = "Print Jobs";

        // data get with qb helper class in highlevel functions
        List<ExpQBInvoicesOrdersLinesIssue> m_issue_list;
        /// <summary>
        /// These lists are filled only by FillQBMapData, which runs only on the non-zero
        /// OperationType path; worker_DoWorkEnv and MakeEnvMaps read them and would find them null
        /// on the other path.
        /// </summary>
        List<ExpQBInvoicesOrdersLinesIssue> m_items_list;
        List<ExpQBInvoicesOrdersLinesIssue> m_taxes_list;
        /// <summary>
        /// Rows map a CRM province code to a tax code; a row with CRMProvince "ZZ" serves as the
        /// fallback when the billing province has no row of its own.
        /// </summary>
        List<QBTaxesMap> m_taxes_map_list;
        List<ExpQBInvoicesOrdersLinesIssue> m_reps_list;
        List<ExpQBInvoicesOrdersLinesIssue> m_accounts_list;
        List<ExpQBInvoicesOrdersLinesIssue> m_template_list;
        List<ExpQBInvoicesOrdersLinesIssue> m_terms_list;
        List<ExpQBInvoicesOrdersLinesIssue> m_curr_list;
        /// <summary>
        /// Set for each customer in worker_DoWorkEnv by the lookup that SearchResult selects, and
        /// read by the rest of that same iteration for refs, template, terms and address.
        /// </summary>
        QBCustomerSingle m_qb_customer_single;
        // final data get in preparation functions to save in qbwebconnector
        List<FinalQBOrder> m_fo_lists;
        /// <summary>
        /// Built by PrepareAndExportMag and read by worker_DoWork; an order and its lines are
        /// matched by lead id plus shid, and each line's IDKEY holds its order's TxnID.
        /// worker_DoWorkEnv declares a local list with this same name, which hides this field
        /// there.
        /// </summary>
        List<FinalQBOrderLines> m_qb_lines_lisr;
        // final data gt for customer invoice lines
        List<ExpQBInvoicesOrdersLines> m_l;


        // public data on constructions
        public List<BatchQBCustomer> l_customer { get; set; }
        /// <summary>
        /// l_header rows belong to a customer through lead_id, and lines_list rows belong to a
        /// header through lead_id plus sh_id; PrepareAndExportMag walks them in that customer,
        /// header, line order.
        /// </summary>
        public List<BatchQBHeader> l_header { get; set; }
        public List<BatchLnes> lines_list { get; set; }
        /// <summary>
        /// Holds the mapping tables (issue, item, tax, payment) and QB lists used by
        /// PrepareAndExportMag; MakeEnvMaps also uses its ItemMapList and issue list for digital
        /// lines.
        /// </summary>
        public QBDRMGConstandData constanddata { get; set; }
        public QBHelper qb_helper { get; set; }
        public int UserID { get; set; }
        public SQLUtils sql_utils { get; set; }        
        public IProductionController controller { get; set; }
        /// <summary>
        /// 0 selects the magazine path (PrepareAndExportMag and worker_DoWork); any other value
        /// selects the envelope path (FillQBMapData and worker_DoWorkEnv).
        /// </summary>
        public int OperationType { get; set; }
        /// <summary>
        /// Campaign, Year, MailingID and Month are passed only to GetEnvOrdersBatch, together with
        /// each customer's HeaderID, to fetch the orders for one customer.
        /// </summary>
        public string Campaign { get; set; }
        public int Year { get; set; }
        public int MailingID { get; set; }
        public int Month { get; set; }
        // inner usage
        List<string> just_added_cust = new List<string>();
        /// <summary>
        /// Lead ids seen during the envelope export: just_added_cust stops a customer listed in
        /// several rows from being created more than once, just_diagnozed_cust shows the "already
        /// exists" note once. Both live as long as the dialog instance and are never cleared.
        /// </summary>
        List<string> just_diagnozed_cust = new List<string>();
        /// <summary>
        /// Reset to true at the start of MakeEnvMaps and set to false there when the call produced
        /// no lines.
        /// </summary>
        bool m_good_fin_data = true;
        /// <summary>
        /// The picker starts at today; both workers read SelectedDate.Value on the UI thread and
        /// format it as yyyy-MM-dd for each invoice's TxnDate.
        /// </summary>
        public QBBatchImportDlg()
        {
            InitializeComponent();
            datePicker.SelectedDate = DateTime.Today;
        }

        // perform mapping on database level
        private void FillQBMapData()
        {

            // Loads every lookup the envelope path needs from qb_helper in one pass; Execute calls
            // it inside Dispatcher.Invoke before ShowDialog, so the lists are ready before btnGo
            // can start worker_DoWorkEnv.
            m_issue_list = qb_helper.GetIssues1("class", true);
            m_items_list = qb_helper.GetIssues1("items", false);
            m_taxes_list = qb_helper.GetTaxCodes();
            m_taxes_map_list = qb_helper.GetQBTaxMap();
            m_reps_list = qb_helper.GetReps();
            m_accounts_list = qb_helper.GetIssues1Account();
            m_template_list = qb_helper.GetTemplates();
            m_terms_list = qb_helper.GetIssues1("terms", false);
            m_curr_list = qb_helper.GetCurrency();            
        }

        /// <summary>
        /// Starts the magazine export on a new BackgroundWorker after clearing the progress bar and
        /// the result list; the orders it sends must already be in m_fo_lists from
        /// PrepareAndExportMag.
        /// </summary>
        private void FinalPrint()
        {
            pbCalculationProgress.Value = 0;
            lbResults.Items.Clear();

            // Each click makes a new worker; because it is created on the UI thread, its
            // ProgressChanged and RunWorkerCompleted handlers run back on that thread, while
            // DoWork runs on a pool thread.
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker()
            {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress = true
            };
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerAsync("");
        }

        /// <summary>
        /// Same setup as FinalPrint, but DoWork is worker_DoWorkEnv, which fetches and maps orders
        /// itself while it runs.
        /// </summary>
        private void FinalEnvPrint()
        {
            pbCalculationProgress.Value = 0;
            lbResults.Items.Clear();

            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker()
            {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress = true
            };
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWorkEnv);
            worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerAsync("");
        }
        // event from ui invoke job
        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            // Both paths share the progress and completion handlers; only the DoWork handler
            // differs.
            if (OperationType == 0)
            {
                FinalPrint();
            }
            else
            {
                FinalEnvPrint();
            }
            // Disabled so a second run cannot start while the first is going;
            // worker_RunWorkerCompleted enables it again only when the worker ended with an
            // exception.
            btnGo.IsEnabled = false;

        }
        /// <summary>
        /// Entry point for the caller after all public properties are set. ShowDialog is modal, so
        /// Execute returns only once the dialog has been closed.
        /// </summary>
        public void Execute()
        {
            if (OperationType == 0)
            {
                // On the magazine path all orders and lines are built before the dialog appears,
                // on the calling thread; the grid then shows the same l_customer objects,
                // including the IsMapErr and IsOrderExists flags set here.
                PrepareAndExportMag();
                Dispatcher.Invoke(() =>
                {
                    dataGrid.ItemsSource = l_customer;
                    ShowDialog();
                });
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    // On the envelope path only the lookups load here; orders are fetched and
                    // mapped later inside worker_DoWorkEnv.
                    FillQBMapData();
                    dataGrid.ItemsSource = l_customer;
                    ShowDialog();
                });
            }

        }


        /// <summary>
        /// Turns every header of every customer into one FinalQBOrder and every line of that header
        /// into one FinalQBOrderLines, kept in the two fields for worker_DoWork. A failed map marks
        /// the header MapErr and the customer IsMapErr, adds a text to diag and clears order_ok;
        /// the order is still stored and worker_DoWork skips it later with that text. The lists are
        /// recreated on each call.
        /// </summary>
        private void PrepareAndExportMag()
        {
            m_fo_lists = new List<FinalQBOrder>();
            m_qb_lines_lisr = new List<FinalQBOrderLines>();

            for (int i = 0; i < l_customer.Count; i++)
            {
                // Stays true only for a customer not yet in QB that has billing data; such
                // customers are about to be created, so their CRM lead id and names are used as
                // refs. All others are looked up in QB below.
                bool m_bil_ok = true;
                ContactDetailsBillingDTO m_bill = new ContactDetailsBillingDTO();
                if (!l_customer[i].IsExist)
                {
                    if (l_customer[i].IsErrBilling == false)
                    {
                        contactdetail m_cd = new contactdetail();
                        m_bill = new ContactDetailsBillingDTO();
                        m_cd.categorygroup = new categorygroup();
                        m_cd.categorygroup.id = 0;
                        m_cd.categorygroup.display = l_customer[i].categorygroup;
                        m_cd.contactname = l_customer[i].contactdetail;
                        // lead_id is held as a string and converted to int here, so a non-numeric
                        // value throws a FormatException.
                        m_cd.id = Convert.ToInt32(l_customer[i].lead_id);
                        m_cd.companyname = l_customer[i].companyname;

                        m_bill.BillAddr = l_customer[i].billaddr;
                        m_bill.BillAddr = l_customer[i].billaddr2;
                        m_bill.BillCity = l_customer[i].billcity;
                        m_bill.BillCountry = l_customer[i].billcountry;
                        m_bill.BillEmail = l_customer[i].billemail;
                        m_bill.BillFax = l_customer[i].billfax;
                        m_bill.BillPhone = l_customer[i].billphone;
                        m_bill.BillPostal = l_customer[i].billpostal;
                        m_bill.BillProvince = l_customer[i].billprovince;
                        m_bill.BillTermID = l_customer[i].termid;
                        m_bill.BillTermName = l_customer[i].termname;
                        m_bill.PrefPaymentMethod = l_customer[i].paymentmethod;
                        m_bill.LeadID = Convert.ToInt32(l_customer[i].lead_id);
                    }
                    else
                    {
                        m_bil_ok = false;
                    }
                }
                else
                {
                    m_bil_ok = false;
                }
                // get all headers for customer
                List<BatchQBHeader> l_header1 = l_header.Where(p => p.lead_id == l_customer[i].lead_id).ToList();
                // lets work for single customer
                for (int j = 0; j < l_header1.Count; j++)
                {
                    // Filtering by both lead_id and the header id keeps lines of other headers for
                    // the same customer out of this invoice.
                    List<BatchLnes> lines_list1 = lines_list.Where(p => p.lead_id == l_customer[i].lead_id && p.sh_id == l_header1[j].id).ToList();
                    ExpQBInvoicesOrdersLinesIssue m_f = null;
                    bool m_good_fin_data1 = true;
                    QBCustomerSingle m_qb_customer_1 = null;

                    // SearchResult 0 looks the customer up by account number (the lead id) and 1
                    // by full name; any other value leaves m_qb_customer_1 null, so the CRM fields
                    // below are used instead.
                    if (!m_bil_ok)
                    {
                        if (l_customer[i].SearchResult == 0)
                        {
                            // found by lead_id
                            m_qb_customer_1 = qb_helper.GetQBCustomerByAccountNum(l_customer[i].lead_id);
                        }

                        if (l_customer[i].SearchResult == 1)
                        {
                            // found by company_name
                            m_qb_customer_1 = qb_helper.GetQBCustomerByFullName(l_customer[i].companyname);
                        }
                    }

                    // ready to claculate
                    FinalQBOrder m_fo = new FinalQBOrder();
                    m_fo.leadid = l_customer[i].lead_id;
                    m_fo.shid = l_header1[j].id;
                    // manipulations with data detalisation
                    string rn = GetRandomValue();
                    string diag = "";
                    // The random TxnID is copied into every line's IDKEY below, which is what ties
                    // lines to this order.
                    m_fo.TxnID = rn;
                    // TimeCreated, DueDate and ShipDate all use the current time in the yyyy/MM/dd
                    // h:mm tt form, that is a 12-hour clock with an AM/PM marker.
                    m_fo.TimeCreated = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");
                    if (m_bil_ok)
                    {
                        m_fo.CustomerRef_ListID = l_customer[i].lead_id;
                        m_fo.CustomerRef_FullName = l_customer[i].companyname;
                        m_fo.ContactName = l_customer[i].contactdetail;
                    }
                    else
                    {
                        if (m_qb_customer_1 == null)
                        {
                            m_fo.CustomerRef_ListID = l_customer[i].lead_id;
                            m_fo.CustomerRef_FullName = l_customer[i].companyname;
                            m_fo.ContactName = l_customer[i].contactdetail;
                        }
                        else
                        {
                            // A found QB customer's list id and full name replace the CRM values,
                            // and its addr2 field is used as the contact name.
                            m_fo.CustomerRef_ListID = m_qb_customer_1.listid;
                            m_fo.CustomerRef_FullName = m_qb_customer_1.full_name;
                            m_fo.ContactName = m_qb_customer_1.addr2;
                        }
                    }


                    // class ref
                    QBIssueMap m_issue = constanddata.IssueMapList.Where(p => p.Publ == l_header1[j].publ_id && p.Tag == l_header1[j].mailing_tag).FirstOrDefault();

                    // The class comes from the issue map row matching both the header's
                    // publication id and its mailing tag; no match is a map error.
                    if (m_issue == null)
                    {
                        l_header1[j].MapErr = true;
                        l_customer[i].IsMapErr = true;
                        diag = diag + "Class Map Err, Tag and Publication ";
                        m_good_fin_data1 = false;
                    }
                    else
                    {
                        m_f = constanddata.m_classListVELNOZO.Where(p => p.ListID == m_issue.QBID).FirstOrDefault();
                        m_fo.ClassRef_ListID = m_issue.QBID;
                        m_fo.ClassRef_FullName = m_f.Name;
                    }
                    // income account
                    m_f = constanddata.m_accountsVELNOZO.Where(p => p.Name.ToLower() == "accounts receivable").FirstOrDefault();

                    // The receivable account is found by its name compared in lower case; a
                    // missing account is a map error.
                    if (m_f == null)
                    {
                        l_header1[j].MapErr = true;
                        l_customer[i].IsMapErr = true;
                        diag = diag + "Accunt Map Err, Accounts Receivable ";
                        m_good_fin_data1 = false;
                    }
                    else
                    {
                        m_fo.ARAccountRef_ListID = m_f.ListID;
                        m_fo.ARAccountRef_FullName = m_f.Name;
                    }
                    // template
                    if (l_customer[i].billprovince.ToUpper() == "ON")
                    {
                        // The template is chosen by the CRM billing province: ON gets the ON
                        // template, any other value gets the other name.
                        m_f = constanddata.m_templatesVELNOZO.Where(p => p.Name.ToUpper() == def_templ_drmgon.ToUpper()).FirstOrDefault();

                    }
                    else
                    {
                        m_f = constanddata.m_templatesVELNOZO.Where(p => p.Name.ToUpper() == def_templ_drmgbc.ToUpper()).FirstOrDefault();
                    }
                    m_fo.TemplateRef_ListID = m_f.ListID;
                    m_fo.TemplateRef_FullName = m_f.Name;

                    // subtotal
                    decimal subt = lines_list1.Sum(p => Convert.ToDecimal(p.subtotal));
                    // Line subtotals are strings summed as decimals and stored as float: "100.00"
                    // and "50.50" give 150.5.
                    m_fo.SubTotal = (float)subt;
                    // shipping address
                    m_fo.BillAddress_Addr1 = l_customer[i].billaddr;
                    // Addr3 to Addr5 are blanked; only two address lines come from the CRM record.
                    m_fo.BillAddress_Addr2 = l_customer[i].billaddr2;
                    m_fo.BillAddress_Addr3 = string.Empty;
                    m_fo.BillAddress_Addr4 = string.Empty;
                    m_fo.BillAddress_Addr5 = string.Empty;
                    m_fo.BillAddress_City = l_customer[i].billcity;
                    m_fo.BillAddress_State = l_customer[i].billprovince;
                    m_fo.BillAddress_PostalCode = l_customer[i].billpostal;
                    // hardcoded
                    m_fo.IsPending = false;
                    m_fo.IsIsFinanceCharge = false;

                    // terms
                    m_f = constanddata.m_termsVELNOZO.Where(p => p.ListID == l_customer[i].termid).FirstOrDefault();
                    // An unknown or empty CRM term id falls back to the fixed "Due on receipt"
                    // term instead of raising a map error.
                    if (m_f != null)
                    {
                        m_fo.TermsRef_ListID = m_f.ListID;
                        m_fo.TermsRef_FullName = m_f.Name;
                    }
                    else
                    {
                        m_fo.TermsRef_ListID = "80000004-1475763153";
                        m_fo.TermsRef_FullName = "Due on receipt";
                    }
                    // The due date is the current time and is not derived from the chosen terms.
                    m_fo.DueDate = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");

                    // sales rep
                    m_f = constanddata.m_repsVELNOZO.Where(p => p.Name.ToUpper() == l_header1[j].rep.ToUpper()).FirstOrDefault();
                    // The rep is matched by name ignoring case; a missing rep is a map error that
                    // records the rep name in diag.
                    if (m_f != null)
                    {
                        m_fo.SalesRep_ListID = m_f.ListID;
                        m_fo.SalesRep_FullName = m_f.Name;
                    }
                    else
                    {
                        l_header1[j].MapErr = true;
                        l_customer[i].IsMapErr = true;
                        diag = diag + "REP Map Err " + l_header1[j].rep + " ";
                        m_good_fin_data1 = false;
                    }
                    m_fo.ShipDate = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");

                    // taxes
                    decimal tax_pr = 0;
                    // The tax percentage comes from the first line only: gst "13.00" and subtotal
                    // "100.00" give 13. When that subtotal is exactly the text "0.00", the
                    // percentage stays 0.
                    if (lines_list1[0].subtotal != "0.00")
                    {
                        tax_pr = Convert.ToDecimal(lines_list1[0].gst) * 100 / Convert.ToDecimal(lines_list1[0].subtotal);
                    }
                    m_fo.SalesTaxPercentage = tax_pr.ToString();
                    // The total tax is SubTotal times the percentage over 100, read back from the
                    // string just stored: a subtotal of 150.5 at 13 gives 19.565.
                    double tt = ((double)m_fo.SubTotal * Convert.ToDouble(m_fo.SalesTaxPercentage.Trim())) / 100.0;
                    m_fo.SalesTaxTotal = (float)tt;

                    // currency
                    m_f = constanddata.m_currencyVELNOZO.Where(p => p.Name.ToLower() == "canadian dollar").FirstOrDefault();
                    // The exchange rate is fixed at 1; if no currency row is found, the currency
                    // fields stay unset and the order is not marked bad.
                    if (m_f != null)
                    {
                        m_fo.CurrencyRefListID = m_f.ListID;
                        m_fo.CurrencyRef_FullName = m_f.Name;
                        m_fo.ExchangeRate = 1f;
                    }

                    // customer sales tax
                    QBTaxesMap m_taxmap = constanddata.TaxesMapList.Where(p => p.CRMProvince.Trim() == l_customer[i].billprovince.Trim()).FirstOrDefault();
                    // The billing province is compared trimmed; when no row matches, the "ZZ" row
                    // is used, and if that is missing too the tax code fields stay unset.
                    if (m_taxmap == null)
                    {
                        // default tax for any other
                        m_taxmap = constanddata.TaxesMapList.Where(p => p.CRMProvince.Trim() == "ZZ").FirstOrDefault();
                    }
                    if (m_taxmap != null)
                    {
                        m_fo.CustomerSalesTaxCodeRef_ListID = m_taxmap.QBTaxID;
                        m_fo.CustomerSalesTaxCodeRef_FullName = m_taxmap.QBTaxText;
                    }
                    // original crm month
                    m_fo.Month = l_header1[j].month;

                    // payment method
                    int crm_id = l_customer[i].paymentmethod;
                    // Payment methods are matched on the CRM id as text plus a fixed company
                    // value; with no match the literal text "null" is stored, as it is for
                    // PrePrinted below.
                    PayMethodMap m_pay = constanddata.PaymentMapList.Where(p => p.CRMID == crm_id.ToString() && p.Company == "VELNOZO").FirstOrDefault();
                    if (m_pay == null)
                    {
                        m_fo.PaymentMethod = "null";
                    }
                    else
                    {
                        m_fo.PaymentMethod = m_pay.QBName;
                    }
                    m_fo.PrePrinted = "null";
                    m_fo.Tracking = l_header1[j].tracking;
                    // order_ok and Err_Desc carry this header's map errors to worker_DoWork, which
                    // reports them in red and skips the invoice.
                    m_fo.order_ok = m_good_fin_data1;
                    m_fo.Err_Desc = diag;
                    m_fo_lists.Add(m_fo);

                    // order lines
                    for (int m = 0; m < lines_list1.Count; m++)
                    {
                        // IsOrderExists is overwritten by each line, so after the loops it
                        // reflects the last line of the last header for this customer.
                        if (lines_list1[m].IsExists)
                        {
                            l_customer[i].IsOrderExists = true;
                        }
                        else
                        {
                            l_customer[i].IsOrderExists = false;
                        }

                        FinalQBOrderLines m_lines = new FinalQBOrderLines();
                        m_lines.lead_id = l_customer[i].lead_id;
                        m_lines.shid = l_header1[j].id;
                        // Each line gets its own random TxnLineID from GetRandomValue.
                        string rng = GetRandomValue();
                        m_lines.TxnLineID = rng;

                        // item map
                        QBItemMap m_item_map = null;
                        // Magazine lines ("M") try three item maps in turn: exact ad size and page
                        // request, then that ad size with page request "-99", then the "zz"/"zz"
                        // row. Other lines try the DIG row for their page and then the DIG "-99"
                        // row.
                        if (lines_list1[m].type == "M")
                        {
                            m_item_map = constanddata.ItemMapList.Where(p => p.ADSize == lines_list1[m].adsize && p.PReq == lines_list1[m].pagerequest && p.Type == "MAG").FirstOrDefault();
                            if (m_item_map == null)
                            {
                                m_item_map = constanddata.ItemMapList.Where(p => p.ADSize == lines_list1[m].adsize && p.PReq == "-99" && p.Type == "MAG").FirstOrDefault();
                                if (m_item_map == null)
                                {
                                    m_item_map = constanddata.ItemMapList.Where(p => p.ADSize == "zz" && p.PReq == "zz" && p.Type == "MAG").FirstOrDefault();
                                }
                            }
                        }
                        else
                        {
                            m_item_map = constanddata.ItemMapList.Where(p => p.PReq == lines_list1[m].page && p.Type == "DIG").FirstOrDefault();
                            if (m_item_map == null)
                            {
                                m_item_map = constanddata.ItemMapList.Where(p => p.PReq == "-99" && p.Type == "DIG").FirstOrDefault();
                            }
                        }
                        // The item name comes from the issues list entry whose ListID equals the
                        // mapped QB id.
                        string qbid = m_item_map.QBID;
                        m_f = constanddata.m_issuesListVELNOZO.Where(p => p.ListID == qbid).FirstOrDefault();
                        m_lines.ItemRef_ListID = qbid;
                        m_lines.ItenRef_FullName = m_f.Name;
                        m_lines.Desc = lines_list1[m].displaycode + " " + lines_list1[m].adsizedesc;

                        // quantity and rate
                        double circ = Convert.ToDouble(lines_list1[m].circulation);
                        // Magazine circulation is sent in thousands and the rate per thousand:
                        // circulation 25000 at rate 0.05 gives quantity 25 and rate 50. Other
                        // lines get quantity 1 at their own rate.
                        if (lines_list1[m].type == "M")
                        {
                            double m_qty = circ / 1000.0;
                            m_lines.Quantity = m_qty.ToString();
                        }
                        else
                        {
                            m_lines.Quantity = "1";
                        }
                        decimal rate = Convert.ToDecimal(lines_list1[m].rate);
                        if (lines_list1[m].type == "M")
                        {
                            m_lines.Rate = (rate * 1000).ToString();
                        }
                        else
                        {
                            m_lines.Rate = rate.ToString();
                        }

                        // class
                        if (lines_list1[m].type == "M")
                        {
                            // Magazine lines take the invoice's class; other lines take a fixed
                            // class picked by the billing state, where NS and NB share one class
                            // and unknown states get the plain digital class.
                            m_lines.ClassRef_ListID = m_fo.ClassRef_ListID;
                            m_lines.ClassRef_FullName = m_fo.ClassRef_FullName;
                        }
                        else
                        {
                            string m_state = m_fo.BillAddress_State;
                            switch (m_state)
                            {
                                case "ON":
                                    m_lines.ClassRef_ListID = "8000008B-1482874292";
                                    m_lines.ClassRef_FullName = "Digital:ON";
                                    break;
                                case "NS":
                                case "NB":
                                    m_lines.ClassRef_ListID = "800000DE-1488493159";
                                    m_lines.ClassRef_FullName = "Digital:MAR";
                                    break;
                                case "BC":
                                    m_lines.ClassRef_ListID = "8000008A-1482874292";
                                    m_lines.ClassRef_FullName = "Digital:BC";
                                    break;
                                default:
                                    m_lines.ClassRef_ListID = "80000089-1482874292";
                                    m_lines.ClassRef_FullName = "Digital";
                                    break;
                            }
                        }
                        // The line amount is the CRM subtotal itself, not quantity times rate
                        // recomputed.
                        m_lines.Amount = (float)Convert.ToDouble(lines_list1[m].subtotal);
                        m_lines.SalesTaxCodeRef_ListID = m_fo.CustomerSalesTaxCodeRef_ListID;
                        m_lines.SalesTaxCodeRef_FullName = m_fo.CustomerSalesTaxCodeRef_FullName;
                        // ID is the CRM line id and IDKEY the parent TxnID; IsExists is copied so
                        // worker_DoWork can send only new lines and list the rest as already
                        // present.
                        m_lines.ID = lines_list1[m].id.ToString();
                        m_lines.IDKEY = m_fo.TxnID;
                        m_lines.Type = lines_list1[m].type;
                        m_lines.IsExists = lines_list1[m].IsExists;
                        m_qb_lines_lisr.Add(m_lines);
                    }

                } // headers
            }// customers
        }

        /// <summary>
        /// Closes the dialog; any worker still running is not stopped here.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on the worker thread for the envelope path, one pass per l_customer row. It creates
        /// the customer when needed, fetches that customer's orders, maps them with MakeEnvMaps
        /// into m_l, then builds one invoice from the lines not yet in QB. Each failed check logs a
        /// row, usually red, and goes on to the next customer without sending anything. Every UI
        /// access goes through the Dispatcher because this code is off the UI thread.
        /// </summary>
        private void worker_DoWorkEnv(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            int total_crm_orders = l_customer.Count;
            int cur_crm_order = 0;

            for (int i = 0; i < l_customer.Count; i++)
            {
                // Progress is the share of rows started so far: with 4 rows, the first reports 25
                // and the last 100.
                cur_crm_order = Convert.ToInt32(((i + 1) / (double)total_crm_orders) * (double)100);
                (sender as System.ComponentModel.BackgroundWorker).ReportProgress(cur_crm_order, i);
                // Excluded rows are reported in orange and get neither a customer nor an invoice.
                if (l_customer[i].ExcludeFromQB)
                {
                    MakeDiagnostic1(l_customer[i].companyname + " excluded from QB", Brushes.Orange);
                    continue;
                }
                // create customer if needed, do not create customer if just add in order proccesing

                bool is_just_added = just_added_cust.Contains(l_customer[i].lead_id);

                // A customer is created only when QB has no record and no earlier row in this
                // dialog has created it.
                if (l_customer[i].IsExist == false && is_just_added == false)
                {
                    if (l_customer[i].IsErrBilling == false)
                    {
                        contactdetail m_cd = new contactdetail();
                        ContactDetailsBillingDTO m_bill = new ContactDetailsBillingDTO();
                        m_cd.categorygroup = new categorygroup();
                        m_cd.categorygroup.id = 0;
                        m_cd.categorygroup.display = l_customer[i].categorygroup;
                        m_cd.contactname = l_customer[i].contactdetail;
                        m_cd.id = Convert.ToInt32(l_customer[i].lead_id);
                        m_cd.companyname = l_customer[i].companyname;
                        m_cd.contactname = l_customer[i].contactdetail;
                        m_bill.BillAddr = l_customer[i].billaddr;
                        m_bill.BillAddr2 = l_customer[i].billaddr2;
                        m_bill.BillCity = l_customer[i].billcity;
                        m_bill.BillCountry = l_customer[i].billcountry;
                        m_bill.BillEmail = l_customer[i].billemail;
                        m_bill.BillFax = l_customer[i].billfax;
                        m_bill.BillPhone = l_customer[i].billphone;
                        m_bill.BillPostal = l_customer[i].billpostal;
                        m_bill.BillProvince = l_customer[i].billprovince;
                        m_bill.BillTermID = l_customer[i].termid;
                        m_bill.BillTermName = l_customer[i].termname;
                        m_bill.PrefPaymentMethod = l_customer[i].paymentmethod;
                        m_bill.LeadID = Convert.ToInt32(l_customer[i].lead_id);
                        // After the create call, the lead id is recorded so later rows with the
                        // same lead id skip creation and fall through to the "already exists"
                        // branch.
                        qb_helper.MakeQBCustomer(m_cd, l_customer[i].rep, l_customer[i].leadsourcename, 1, m_bill);
                        MakeDiagnostic1(l_customer[i].companyname + " added in QB", Brushes.Black);
                        just_added_cust.Add(l_customer[i].lead_id);
                    }
                    else
                    {
                        // Without billing data the customer cannot be created, so the whole row is
                        // skipped.
                        MakeDiagnostic1(l_customer[i].companyname + " billing data missing, will be ignored", Brushes.Red);
                        continue;
                    }
                }
                else
                {
                    // Existing customers are announced once per lead id, even when they appear in
                    // several rows.
                    if (!just_diagnozed_cust.Contains(l_customer[i].lead_id))
                    {
                        MakeDiagnostic1("Customer " + l_customer[i].companyname + " already exists", Brushes.Blue);
                        just_diagnozed_cust.Add(l_customer[i].lead_id);
                    }
                }

                // HeaderID is converted to int for the order query; MakeEnvMaps then replaces m_l
                // with this customer's lines.
                string ord_id = l_customer[i].HeaderID;
                List<ExpQBInvoicesOrders> crm_ords = qb_helper.GetEnvOrdersBatch(Year, Convert.ToInt32(ord_id), MailingID, Campaign, Month);
                MakeEnvMaps(crm_ords, l_customer[i]);
                // lines
                if (m_l.Count == 0)
                {
                    // No lines at all means there is nothing to invoice; reported in orange.
                    MakeDiagnostic1("Customer " + l_customer[i].companyname + " No financial data for all invoice lines", Brushes.Orange);
                    continue;
                }
                // check existense of lines
                List<ExpQBInvoicesOrdersLines> lines_added = m_l.Where(p => p.IsExists == false).ToList<ExpQBInvoicesOrdersLines>();

                // Lines already present in QB are never sent again, so when every line exists the
                // customer is skipped.
                if (lines_added.Count == 0)
                {
                    MakeDiagnostic1("Customer " + l_customer[i].companyname + " all invoice lines already exist", Brushes.Blue);
                    continue;
                }

                FinalQBOrder m_fo = new FinalQBOrder();
                string rn = GetRandomValue();
                m_fo.TxnID = rn;
                string m_date = "";
                string m_templ = "";
                // Dispatcher.Invoke blocks until the UI thread has read the picker, so m_date is
                // set before it is used below.
                Dispatcher.Invoke(() =>
                {
                    m_date = datePicker.SelectedDate.Value.ToString("yyyy-MM-dd");
                });

                m_fo.TxnDate = m_date;
                m_fo.TimeCreated = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");
                
                // SearchResult 0 and 3 look the customer up by account number (lead id); 1 and 2
                // look it up by full name.
                if (l_customer[i].SearchResult == 0)
                {
                    // found by lead_id
                    m_qb_customer_single = qb_helper.GetQBCustomerByAccountNum(l_customer[i].lead_id);
                }

                if (l_customer[i].SearchResult == 1)
                {
                    // found by company_name
                    m_qb_customer_single = qb_helper.GetQBCustomerByFullName(l_customer[i].companyname);
                }

                if (l_customer[i].SearchResult == 2)
                {
                    // found by company_name
                    m_qb_customer_single = qb_helper.GetQBCustomerByFullName(l_customer[i].companyname);
                }
                if (l_customer[i].SearchResult == 3)
                {
                    // found by lead_id
                    m_qb_customer_single = qb_helper.GetQBCustomerByAccountNum(l_customer[i].lead_id);
                }

                // Without a QB record (for example, creation failed or the lookup does not find
                // it) the invoice cannot name its customer, so the row is skipped.
                if (m_qb_customer_single != null)
                {
                    m_fo.CustomerRef_ListID = m_qb_customer_single.listid;
                    m_fo.CustomerRef_FullName = m_qb_customer_single.full_name;
                }
                else
                {
                    MakeDiagnostic1("Customer " + l_customer[i].companyname + " not added in QB and will be ignored", Brushes.Red);
                    continue;
                }
                // class id
                m_fo.ClassRef_ListID = lines_added[0].ClassRefListID;
                m_fo.ClassRef_FullName = lines_added[0].ClassRefFullName;

                // env class ref
                if (m_fo.ClassRef_FullName == null || m_fo.ClassRef_FullName == string.Empty)
                {
                    MakeDiagnostic1("Invoice: class map error. Customer " + l_customer[i].companyname + " export be ignored", Brushes.Red);
                    continue;
                }

                ExpQBInvoicesOrdersLinesIssue m_f = null;

                // Unlike the magazine path, the rep name must match exactly, including case.
                m_f = m_reps_list.Where(p => p.Name == l_customer[i].rep).FirstOrDefault();

                if (m_f == null)
                {
                    MakeDiagnostic1("Invoice: REP map error. Customer " + l_customer[i].companyname + " " + l_customer[i].rep + " export be ignored", Brushes.Red);
                    continue;
                }
                else
                {
                    m_fo.SalesRep_ListID = m_f.ListID;
                    m_fo.SalesRep_FullName = m_f.Name;
                }


                // income account
                m_f = m_accounts_list.Where(p => p.Name.ToLower() == "accounts receivable").FirstOrDefault();

                // The receivable account is found by lower-case name, as on the magazine path, but
                // here a missing account skips the customer.
                if (m_f == null)
                {
                    MakeDiagnostic1("Invoice: account map error. Customer " + l_customer[i].companyname + " " + l_customer[i].rep + " export be ignored", Brushes.Red);
                    continue;
                }
                else
                {
                    m_fo.ARAccountRef_ListID = m_f.ListID;
                    m_fo.ARAccountRef_FullName = m_f.Name;
                }

                // template
                m_f = null;
                // The template follows the QB customer's state, not the CRM billing province: ON
                // gets the ON template, any other state the other one.
                if (m_qb_customer_single.state.ToUpper() != "ON")
                {
                    m_templ = def_templ_drmgbc;
                }
                else
                {
                    m_templ = def_templ_drmgon;
                }

                m_f = m_template_list.Where(p => p.Name.ToUpper() == m_templ.ToUpper()).FirstOrDefault();

                if (m_f == null)
                {
                    MakeDiagnostic1("Invoice: template map error. Customer " + l_customer[i].companyname + " " + l_customer[i].rep + " export be ignored", Brushes.Red);
                    continue;

                }
                else
                {
                    m_fo.TemplateRef_ListID = m_f.ListID;
                    m_fo.TemplateRef_FullName = m_f.Name;
                }

                // terms
                m_f = m_terms_list.Where(p => p.ListID == m_qb_customer_single.TermsRefListID).FirstOrDefault();

                // The customer's own terms are used when found in the terms list; otherwise the
                // fixed "Due on receipt" term is used.
                if (m_f == null)
                {
                    m_fo.TermsRef_ListID = "80000004-1475763153";
                    m_fo.TermsRef_FullName = "Due on receipt";
                }
                else
                {
                    m_fo.TermsRef_ListID = m_f.ListID;
                    m_fo.TermsRef_FullName = m_f.Name;
                }
                // shipping address
                BatchQBCustomer s_bill = l_customer.Where(p => p.companyname.ToUpper() == m_fo.CustomerRef_FullName.ToUpper()).FirstOrDefault();

                // The billing address comes from the first l_customer row whose company name
                // equals the QB full name ignoring case; failing that, the QB record's address
                // fields are used with its full name as the first line.
                if (s_bill != null)
                {
                    m_fo.BillAddress_Addr1 = s_bill.billaddr;
                    m_fo.BillAddress_Addr2 = s_bill.billaddr2;
                    m_fo.BillAddress_City = s_bill.billcity;
                    m_fo.BillAddress_State = s_bill.billprovince;
                    m_fo.BillAddress_PostalCode = s_bill.billpostal;
                }
                else
                {
                    m_fo.BillAddress_Addr1 = m_qb_customer_single.full_name;
                    m_fo.BillAddress_Addr2 = m_qb_customer_single.addr2;
                    m_fo.BillAddress_Addr3 = m_qb_customer_single.addr3;
                    m_fo.BillAddress_Addr4 = m_qb_customer_single.addr4;
                    m_fo.BillAddress_Addr5 = m_qb_customer_single.addr5;
                    m_fo.BillAddress_City = m_qb_customer_single.city;
                    m_fo.BillAddress_State = m_qb_customer_single.state;
                    m_fo.BillAddress_PostalCode = m_qb_customer_single.postal;
                }
                // hardcoded
                m_fo.IsPending = false;
                m_fo.IsIsFinanceCharge = false;
                // Due date and ship date are set to the current time, as on the magazine path.
                m_fo.DueDate = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");
                // used now , original date
                m_fo.ShipDate = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");
                // subtotal
                m_fo.SubTotal = (float)lines_added.Sum(p => Convert.ToDecimal(p.Amount));
                // additional customer data
                m_fo.ContactName = m_qb_customer_single.addr2;

                // taxes
                if (m_l[0].TaxPR.Trim() == string.Empty)
                {
                    // Only the first line's TaxPR sets the rate, and only new lines count toward
                    // SubTotal: new lines summing 200 with TaxPR "13" give a tax total of 26. A
                    // blank TaxPR means 0.
                    m_fo.SalesTaxPercentage = "0";
                }
                else
                {
                    m_fo.SalesTaxPercentage = m_l[0].TaxPR;
                }
                double tt = ((double)m_fo.SubTotal * Convert.ToDouble(m_fo.SalesTaxPercentage.Trim())) / 100.0;
                m_fo.SalesTaxTotal = (float)tt;
                // currency
                m_f = m_curr_list.Where(p => p.Name.ToLower() == "canadian dollar").FirstOrDefault();
                // Here a missing currency skips the customer, whereas the magazine path just
                // leaves the fields unset.
                if (m_f == null)
                {
                    MakeDiagnostic1("Invoice: currency map error. Customer " + l_customer[i].companyname + " " + l_customer[i].rep + " export be ignored", Brushes.Red);
                    continue;
                }
                else
                {
                    m_fo.CurrencyRefListID = m_f.ListID;
                    m_fo.CurrencyRef_FullName = m_f.Name;
                    m_fo.ExchangeRate = 1f;
                }

                // customer sales tax
                if (m_l[0].SalesTaxCodeRefID == null || m_l[0].SalesTaxCodeRefID == string.Empty)
                {
                    // The customer tax code is taken from the first line; an empty code there
                    // skips the customer.
                    MakeDiagnostic1("Invoice: taxes map error. Customer " + l_customer[i].companyname + " " + l_customer[i].rep + " export be ignored", Brushes.Red);
                    continue;
                }
                else
                {
                    m_fo.CustomerSalesTaxCodeRef_ListID = m_l[0].SalesTaxCodeRefID;
                    m_fo.CustomerSalesTaxCodeRef_FullName = m_l[0].SalesTaxCodeRefFullName;
                }
                // original crm month
                m_fo.Month = m_l[0].MonthName;
                // preprint
                m_fo.PrePrinted = "null";
                // An empty tracking value is stored as the literal text "null".
                if (m_l[0].Tracking == null || m_l[0].Tracking == string.Empty)
                {
                    m_fo.Tracking = "null";
                }
                else
                {
                    m_fo.Tracking = m_l[0].Tracking;
                }
                // here we can run our operation of adding order there
                MakeDiagnostic1("--Invoice for " + l_customer[i].companyname + " REP " + m_fo.SalesRep_FullName + " added", Brushes.Black);
                // add lines too

                // optimistic apporoach for lines we will add only non-exists if some eists it is ok
                List<FinalQBOrderLines> m_qb_lines_lisr = new List<FinalQBOrderLines>();

                // This local list hides the m_qb_lines_lisr field. Only lines not in QB are added,
                // each with a new TxnLineID and IDKEY set to this invoice's TxnID; existing ones
                // are just reported in blue.
                for (int m = 0; m < m_l.Count; m++)
                {
                    if (m_l[m].IsExists == false)
                    {
                        FinalQBOrderLines m_lines = new FinalQBOrderLines();
                        string rng = GetRandomValue();
                        m_lines.TxnLineID = rng;
                        m_lines.ItemRef_ListID = m_l[m].ItemRefListID;
                        m_lines.ItenRef_FullName = m_l[m].ItemRefFullName;
                        m_lines.Desc = m_l[m].Desc;
                        m_lines.Quantity = m_l[m].QTY;
                        m_lines.Rate = m_l[m].Rate;
                        m_lines.ClassRef_ListID = m_l[m].ClassRefListID;
                        m_lines.ClassRef_FullName = m_l[m].ClassRefFullName;
                        m_lines.Amount = (float)Convert.ToDouble(m_l[m].Amount);
                        m_lines.SalesTaxCodeRef_ListID = m_l[m].SalesTaxCodeRefID;
                        m_lines.SalesTaxCodeRef_FullName = m_l[m].SalesTaxCodeRefFullName;
                        // LineID holds the CRM order id, so several lines built from one order
                        // carry the same ID.
                        m_lines.ID = m_l[m].LineID.ToString();
                        m_lines.IDKEY = m_fo.TxnID;
                        m_lines.Type = m_l[m].Type;

                        m_qb_lines_lisr.Add(m_lines);
                        MakeDiagnostic1("----Invoice lines " + m_l[m].Desc + " added", Brushes.Black);
                    }
                    else
                    {
                        // diagnost about alredy existing lines
                        MakeDiagnostic1("Invoice Line: Customer " + l_customer[i].companyname + " " + l_customer[i].rep + " " + m_l[m].Desc + " already exists", Brushes.Blue);
                    }

                }
                // do better interactions qb_helper class
                qb_helper.MakeInvoicesBatch(m_fo, m_qb_lines_lisr);
            }
            // signal and fix all for UI and the rest

            Dispatcher.Invoke(PBarCum);
            // Both calls insert at index 0, so the list ends up with "Export Completed" at the top
            // and a blank row right below it.
            Dispatcher.Invoke(PBarCum1);

            // SaveLog runs after those rows are in place, so the saved text includes them.
            SaveLog();

        }

        /// <summary>
        /// Runs on the worker thread for the magazine path and sends what PrepareAndExportMag
        /// prepared. For each customer row it may create the customer, then walks that lead's
        /// orders: orders with map errors are reported, orders with no new lines are skipped, and
        /// the rest are sent with only their new lines. Existing lines are listed in blue before
        /// the invoice is sent.
        /// </summary>
        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            int total_crm_orders = l_customer.Count;
            int cur_crm_order = 0;

            for (int i = 0; i < l_customer.Count; i++)
            {
                // Same progress formula as the envelope worker: the percentage of rows started.
                cur_crm_order = Convert.ToInt32(((i + 1) / (double)total_crm_orders) * (double)100);
                (sender as System.ComponentModel.BackgroundWorker).ReportProgress(cur_crm_order, i);
                if (l_customer[i].ExcludeFromQB)
                {
                    MakeDiagnostic1(l_customer[i].companyname + " excluded from QB", Brushes.Orange);
                    continue;
                }

                // add new customer if needed
                if (l_customer[i].IsExist == false)
                {
                    // Customers are created when IsExist is false and billing data is present;
                    // unlike the envelope path, no list of lead ids already added is kept here.
                    if (l_customer[i].IsErrBilling == false)
                    {
                        // only good
                        contactdetail m_cd = new contactdetail();
                        ContactDetailsBillingDTO m_bill = new ContactDetailsBillingDTO();
                        m_cd.categorygroup = new categorygroup();
                        m_cd.categorygroup.id = 0;
                        m_cd.categorygroup.display = l_customer[i].categorygroup;
                        m_cd.contactname = l_customer[i].contactdetail;
                        m_cd.id = Convert.ToInt32(l_customer[i].lead_id);
                        m_cd.companyname = l_customer[i].companyname;
                        m_bill.BillAddr = l_customer[i].billaddr;
                        m_bill.BillAddr2 = l_customer[i].billaddr2;
                        m_bill.BillCity = l_customer[i].billcity;
                        m_bill.BillCountry = l_customer[i].billcountry;
                        m_bill.BillEmail = l_customer[i].billemail;
                        m_bill.BillFax = l_customer[i].billfax;
                        m_bill.BillPhone = l_customer[i].billphone;
                        m_bill.BillPostal = l_customer[i].billpostal;
                        m_bill.BillProvince = l_customer[i].billprovince;
                        m_bill.BillTermID = l_customer[i].termid;
                        m_bill.BillTermName = l_customer[i].termname;
                        m_bill.PrefPaymentMethod = l_customer[i].paymentmethod;
                        m_bill.LeadID = Convert.ToInt32(l_customer[i].lead_id);
                        qb_helper.MakeQBCustomer(m_cd, l_customer[i].rep, l_customer[i].leadsourcename, 1, m_bill);
                        MakeDiagnostic1(l_customer[i].companyname + "added in QB", Brushes.Black);
                    }
                    else
                    {
                        MakeDiagnostic1("Customer " + l_customer[i].companyname + " does not have billing data and will be ignored.", Brushes.Red);
                        continue;
                    }
                }
                else
                {
                    // simple diagnost for lates ui
                    MakeDiagnostic1("Customer " + l_customer[i].companyname + " exists in QB", Brushes.Blue);
                }
                // now add all other stuff
                List<FinalQBOrder> m_fo_lists1 = m_fo_lists.Where(p => p.leadid == l_customer[i].lead_id).ToList<FinalQBOrder>();
                // Orders are matched to the customer by lead id, so every header prepared for this
                // lead is handled in this loop.
                for (int j = 0; j < m_fo_lists1.Count; j++)
                {
                    // Orders whose maps failed in PrepareAndExportMag are reported in red with
                    // their collected error text and never sent.
                    if (!m_fo_lists1[j].order_ok)
                    {
                        // no good
                        string m_err = "  Mapping error for invoice " + m_fo_lists1[j].Err_Desc + " " + l_customer[i].companyname + " " + m_fo_lists1[j].SalesRep_FullName + " encountered";
                        MakeDiagnostic1(m_err, Brushes.Red);
                        continue;
                    }
                    // Only lines of this lead and this header that are not yet in QB go into the
                    // invoice.
                    List<FinalQBOrderLines> m_qb_lines_good = m_qb_lines_lisr.Where(p => p.lead_id == l_customer[i].lead_id && p.shid == m_fo_lists1[j].shid && p.IsExists == false).ToList<FinalQBOrderLines>();

                    // An order whose lines all exist already is skipped with an orange note.
                    if (m_qb_lines_good.Count == 0)
                    {
                        // no export lines
                        MakeDiagnostic1("  No lines for export", Brushes.Orange);
                        continue;
                    }

                    // report lines that already exist
                    List<FinalQBOrderLines> m_qb_lines_exists = m_qb_lines_lisr.Where(p => p.lead_id == l_customer[i].lead_id && p.shid == m_fo_lists1[j].shid && p.IsExists == true).ToList<FinalQBOrderLines>();

                    // Lines already in QB are listed with their description and CRM id so the log
                    // shows what was left out.
                    for (int m = 0; m < m_qb_lines_exists.Count; m++)
                    {
                        string m_err = "  " + m_qb_lines_exists[m].Desc + " " + m_qb_lines_exists[m].ID + " alredy exists";
                        MakeDiagnostic1(m_err, Brushes.Blue);
                    }

                    // make invoice
                    // we have m_fo_lists1[j] invoice and m_qb_lines_good order lines

                    // date is taken from ui
                    string m_date = "";
                    // The date is read on the UI thread for each invoice, so the picker value at
                    // that moment becomes TxnDate.
                    Dispatcher.Invoke(() =>
                    {
                        m_date = datePicker.SelectedDate.Value.ToString("yyyy-MM-dd");
                    });

                    m_fo_lists1[j].TxnDate = m_date;

                    // The order and its new lines are sent together; lines are linked to the order
                    // through IDKEY.
                    qb_helper.MakeInvoicesBatch(m_fo_lists1[j], m_qb_lines_good);

                    MakeDiagnostic1("  Invoice for " + l_customer[i].companyname + " Rep:" + m_fo_lists1[j].SalesRep_FullName, Brushes.Black);
                    for (int m = 0; m < m_qb_lines_good.Count; m++)
                    {
                        string m_err = "  " + m_qb_lines_good[m].Desc + " exported";
                        MakeDiagnostic1(m_err, Brushes.Black);
                    }

                }

            }
            // final operation for ui
            Dispatcher.Invoke(PBarCum2);
            // Same summary rows as the envelope path, placed at the top of the list.
            Dispatcher.Invoke(PBarCum3);
            // log to database

            SaveLog();
        }

        /// <summary>
        /// Runs on the UI thread, so the progress bar can be set directly.
        /// </summary>
        private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            pbCalculationProgress.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Only a worker that ended with an exception is reported and re-enables btnGo; a normal
        /// finish leaves the button disabled.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MakeDiagnostic1("Export stopped: " + e.Error.Message, Brushes.Red);
                btnGo.IsEnabled = true;
            }
        }

        /// <summary>
        /// Safe to call from the worker thread because the item is added through Dispatcher.Invoke;
        /// the brush passed here is what SaveLog later uses to sort rows into errors, warnings and
        /// notices.
        /// </summary>
        private void MakeDiagnostic1(string s, SolidColorBrush color)
        {
            Dispatcher.Invoke(() =>
            {
                lbResults.Items.Add(new ListBoxItem() { Content = s, Foreground = color });
            });
        }

        /// <summary>
        /// Adds a plain string row; SaveLog marks non-empty rows that are not ListBoxItem objects
        /// with "*," and does not count them.
        /// </summary>
        private void MakeDiagnostic(string s)
        {
            Dispatcher.Invoke(() =>
            {
                lbResults.Items.Add(s);
            });
        }

        private void cbLog_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox selects every result row or clears the selection.
            if (cbLog.IsChecked.Value)
            {
                foreach (var item in lbResults.Items)
                {
                    lbResults.SelectedItems.Add(item);
                }
            }
            else
            {
                lbResults.SelectedItems.Clear();
            }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Joins the text form of every row; for a ListBoxItem that text is the type name
            // followed by its content.
            string ss = "";
            foreach (var item in lbResults.Items)
            {
                ss += item.ToString();
                // A "*" separates non-empty rows; blank rows add no separator.
                if (item.ToString().Trim() != string.Empty)
                {
                    ss += "*";
                }
            }
            MessageBox.Show(ss);
        }


        /// <summary>
        /// Builds one text from all result rows and counts them by colour before handing both to
        /// qb_helper.SaveLogs. Red rows add "&lt;*" and count as errors, orange add "&gt;*" as
        /// warnings, black and other colours add ",*" as notices. Blank rows add their text with no
        /// marker and no count. One red and one black row give "Notices 1 Warnings 0 Errors 1".
        /// </summary>
        private void SaveLog()
        {
            string m_l = "";
            string l_types = "";
            int count_n = 0;
            int count_w = 0;
            int count_err = 0;
            for (int i = 0; i < lbResults.Items.Count; i++)
            {
                var o = lbResults.Items[i];
                m_l += o.ToString();
                if (o.ToString().Trim() != string.Empty)
                {
                    // Plain string rows, such as "Export Completed", get "*," and are not counted.
                    var t = lbResults.Items[i] as ListBoxItem;
                    if (t == null)
                    {
                        m_l += "*,";
                        continue;
                    }
                    // Foreground is read through the Dispatcher because the items belong to the UI
                    // thread; the colours are compared by reference with the same static Brushes
                    // passed to MakeDiagnostic1.
                    Dispatcher.Invoke(() =>
                    {
                        if (t.Foreground == Brushes.Red)
                        {
                           m_l += "<*";
                           count_err++;
                        }
                        else
                        {
                            if (t.Foreground == Brushes.Orange)
                            {
                                m_l += ">*";
                                count_w++;
                            }
                            else
                            {
                                if (t.Foreground == Brushes.Blue)
                                {
                                    // A blue row puts a comma at the very front of all text so far
                                    // and appends ",*" at the end.
                                    m_l = "," + m_l + ",*";
                                    count_n++;
                                }
                                else
                                {
                                    if (t.Foreground == Brushes.Black)
                                    {
                                        m_l += ",*";
                                        count_n++;
                                    }
                                    else
                                    {
                                        m_l += ",*";
                                        count_n++;
                                    }
                                }
                            }
                        }
                        // The summary is rebuilt after each coloured row, so once the loop ends it
                        // holds the final counts; with no coloured rows it stays empty.
                        l_types = "Notices " + count_n.ToString() + " Warnings " + count_w.ToString() + " Errors " + count_err.ToString();
                    });
                }
            }
            // The log is stored against the dialog's UserID.
            qb_helper.SaveLogs(this.UserID, m_l, l_types);
        }

        /// <summary>
        /// Converts one customer's CRM orders into invoice lines and stores them in m_l, replacing
        /// the previous customer's lines. An "I" order can yield up to four lines (main, shipping,
        /// print job, stand alone), a "C" order one line, and any other type one digital line. For
        /// each line, existence in QB is checked by order id and type letter, so lines built from
        /// one order share the same IsExists value. Class, item and tax code are filled when a map
        /// is found and left empty otherwise.
        /// </summary>
        private void MakeEnvMaps(List<ExpQBInvoicesOrders> crm_ords, BatchQBCustomer cust_item)
        {
            m_good_fin_data = true;

            List<ExpQBInvoicesOrdersLines> qb_ords_lines_item = new List<ExpQBInvoicesOrdersLines>();

            for (int ox = 0; ox < crm_ords.Count; ox++)
            {
                ExpQBInvoicesOrders crm_item = crm_ords[ox];
                ExpQBInvoicesOrdersLines qb_line_item = new ExpQBInvoicesOrdersLines();
                switch (crm_item.Type)
                {
                    // The main, shipping, print-job and stand-alone parts of an "I" order are each
                    // added only when their values are non-zero.
                    case "I":
                        // order has three types of data
                        if (crm_item.QTY != 0 && crm_item.Rate != 0)
                        {
                            // The main line needs both QTY and Rate non-zero.
                            qb_line_item = new ExpQBInvoicesOrdersLines();
                            qb_line_item.LineID = crm_item.OrderID;
                            if (qb_helper.IsOrdersExistsInQB2(crm_item.OrderID.ToString(), "I"))
                            {
                                qb_line_item.IsExists = true;
                            }
                            else
                            {
                                qb_line_item.IsExists = false;
                            }

                            qb_line_item.TxnLineID = "";
                            qb_line_item.ItemRefListID = "";
                            qb_line_item.ItemRefFullName = "";
                            qb_line_item.CRMDesc = crm_item.Mailing + " " + crm_item.Size;
                            qb_line_item.MonthName = crm_item.MonthName;
                            qb_line_item.Tracking = crm_item.Tracking;
                            qb_line_item.Desc = qb_line_item.CRMDesc;
                            // no rounding
                            double m_ii = crm_item.QTY / 1000.0;
                            // Quantity goes in thousands and rate per thousand: QTY 5000 at Rate
                            // 0.04 gives QTY 5 and Rate 40, Amount 200, and Total 226 when TaxPr
                            // is 13.
                            qb_line_item.QTY = m_ii.ToString();
                            qb_line_item.Rate = (crm_item.Rate * 1000).ToString();
                            // calculate class
                            QBMaps m_front_map = qb_helper.GetEnvDataForIssueMap((crm_item.OrderID), "I");
                            // The class is resolved in two steps, first a front map for the order
                            // and then the issue map for that id; its name is filled only when the
                            // id is in m_issue_list.
                            QBMaps m_issue_map = qb_helper.GetIssueMap(m_front_map.ID);
                            if (m_issue_map != null)
                            {
                                qb_line_item.ClassRefListID = m_issue_map.ID;
                                ExpQBInvoicesOrdersLinesIssue issue1 = m_issue_list.Where(p => p.ListID == m_issue_map.ID).FirstOrDefault();
                                if (issue1 != null)
                                {
                                    qb_line_item.ClassRefFullName = issue1.Name;
                                }
                            }
                            // rates
                            qb_line_item.Amount = (crm_item.QTY * crm_item.Rate).ToString();
                            qb_line_item.TaxPR = crm_item.TaxPr.ToString();
                            decimal sut = crm_item.QTY * crm_item.Rate;
                            decimal taxp = sut * (decimal)crm_item.TaxPr / 100;
                            qb_line_item.Total = (sut + taxp).ToString();
                            // item ref only from CRM for this helper class and must be presett in base
                            qb_line_item.SalesTaxCodeRefID = "";
                            qb_line_item.SalesTaxCodeRefFullName = "";
                            // The item is resolved the same way with the "Env" item map;
                            // ItemRefFullName stays empty when the id is not in m_items_list.
                            QBMaps m_item = qb_helper.GetEnvDataForItemMap((crm_item.OrderID), "I");
                            QBMaps m_mapitem = qb_helper.GetItemMap(m_item.ID, "", "Env");

                            if (m_mapitem != null)
                            {
                                qb_line_item.ItemRefListID = m_mapitem.ID;
                                // get name to show
                                ExpQBInvoicesOrdersLinesIssue m_ll =
                                    m_items_list.Where(p => p.ListID == m_mapitem.ID).FirstOrDefault();
                                if (m_ll != null)
                                {
                                    qb_line_item.ItemRefFullName = m_ll.Name;
                                    qb_line_item.Desc = qb_line_item.CRMDesc;
                                }
                            }

                            // taxes
                            string m_b_province = cust_item.billprovince;
                            // The tax code follows the customer's billing province, exact match,
                            // with the "ZZ" row as the fallback.
                            QBTaxesMap m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == m_b_province).FirstOrDefault();
                            if (m_taxmap1 != null)
                            {
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            else
                            {
                                // default tax for any other
                                m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == "ZZ").FirstOrDefault();
                                if (m_taxmap1 != null)
                                {
                                    qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                    qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                                }
                            }
                            qb_line_item.Type = "I";
                            qb_ords_lines_item.Add(qb_line_item);
                        }
                        // shipping
                        if (crm_item.Shipping != 0)
                        {
                            // Shipping becomes a separate line with quantity 1, rate 0 and amount
                            // equal to the shipping value, taxed at 0 percent, using the same
                            // class and item maps as the main line.
                            qb_line_item = new ExpQBInvoicesOrdersLines();
                            qb_line_item.LineID = crm_item.OrderID;
                            if (qb_helper.IsOrdersExistsInQB2(crm_item.OrderID.ToString(), "I"))
                            {
                                qb_line_item.IsExists = true;
                            }
                            else
                            {
                                qb_line_item.IsExists = false;
                            }

                            qb_line_item.TxnLineID = "";
                            qb_line_item.ItemRefListID = "";
                            qb_line_item.ItemRefFullName = "";
                            qb_line_item.CRMDesc = "Shipping";
                            qb_line_item.Desc = "Shipping";
                            qb_line_item.QTY = "1";
                            qb_line_item.Rate = "0";
                            // calculate class
                            QBMaps m_front_map = qb_helper.GetEnvDataForIssueMap((crm_item.OrderID), "I");
                            QBMaps m_issue_map = qb_helper.GetIssueMap(m_front_map.ID);

                            if (m_issue_map != null)
                            {
                                qb_line_item.ClassRefListID = m_issue_map.ID;
                                ExpQBInvoicesOrdersLinesIssue issue1 = m_issue_list.Where(p => p.ListID == m_issue_map.ID).FirstOrDefault();
                                if (issue1 != null)
                                {
                                    qb_line_item.ClassRefFullName = issue1.Name;
                                }
                            }


                            // rates
                            qb_line_item.Amount = crm_item.Shipping.ToString();
                            // TaxPR "0" here matters when this line is first in m_l, since
                            // worker_DoWorkEnv takes the invoice tax rate from m_l[0].
                            qb_line_item.TaxPR = "0";
                            qb_line_item.Total = crm_item.Shipping.ToString();

                            // item ref only from CRM for this helper class and must be presett in base
                            qb_line_item.SalesTaxCodeRefID = "";
                            qb_line_item.SalesTaxCodeRefFullName = "";
                            QBMaps m_item = qb_helper.GetEnvDataForItemMap((crm_item.OrderID), "I");
                            QBMaps m_mapitem = qb_helper.GetItemMap(m_item.ID, "", "Env");

                            if (m_mapitem != null)
                            {
                                qb_line_item.ItemRefListID = m_mapitem.ID;
                                // get name to show
                                ExpQBInvoicesOrdersLinesIssue m_ll =
                                    m_items_list.Where(p => p.ListID == m_mapitem.ID).FirstOrDefault();
                                if (m_ll != null)
                                {
                                    qb_line_item.ItemRefFullName = m_ll.Name;
                                    qb_line_item.Desc = "Shipping";
                                }
                            }
                            // taxes
                            string m_b_province = cust_item.billprovince;
                            QBTaxesMap m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == m_b_province).FirstOrDefault();
                            if (m_taxmap1 != null)
                            {
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            else
                            {
                                // default tax for any other
                                m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == "ZZ").FirstOrDefault();
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            qb_line_item.Type = "I";
                            qb_line_item.MonthName = crm_item.MonthName;
                            qb_line_item.Tracking = crm_item.Tracking;
                            qb_ords_lines_item.Add(qb_line_item);
                        }

                        // print job
                        if (crm_item.POQTY != 0 && crm_item.PORate != 0)
                        {
                            // The print-job line always uses the fixed print-job class instead of
                            // a per-order lookup.
                            qb_line_item = new ExpQBInvoicesOrdersLines();
                            qb_line_item.LineID = crm_item.OrderID;
                            if (qb_helper.IsOrdersExistsInQB2(crm_item.OrderID.ToString(), "I"))
                            {
                                qb_line_item.IsExists = true;
                            }
                            else
                            {
                                qb_line_item.IsExists = false;
                            }

                            qb_line_item.TxnLineID = "";
                            qb_line_item.ItemRefListID = "";
                            qb_line_item.ItemRefFullName = "";
                            qb_line_item.CRMDesc = "Print Job";

                            // POQTY 2000 at PORate 0.05 gives QTY 2, Rate 50, Amount 100, and
                            // Total 113 when TaxPr is 13.
                            double m_ii = crm_item.POQTY / 1000.0;
                            qb_line_item.QTY = m_ii.ToString();
                            qb_line_item.Rate = (crm_item.PORate * 1000).ToString();
                            // office class
                            qb_line_item.ClassRefListID = class_po_id;
                            qb_line_item.ClassRefFullName = class_po_fn;
                            // rates
                            qb_line_item.Amount = (crm_item.POQTY * crm_item.PORate).ToString();
                            qb_line_item.TaxPR = crm_item.TaxPr.ToString();
                            decimal sut = crm_item.POQTY * crm_item.PORate;
                            decimal taxp = sut * (decimal)crm_item.TaxPr / 100;
                            qb_line_item.Total = (sut + taxp).ToString();
                            // item ref only from CRM for this helper class and must be presett in base
                            qb_line_item.SalesTaxCodeRefID = "";
                            qb_line_item.SalesTaxCodeRefFullName = "";

                            QBMaps m_item = qb_helper.GetEnvDataForItemMap((crm_item.OrderID), "I");
                            QBMaps m_mapitem = qb_helper.GetItemMap(m_item.ID, "", "Env");

                            if (m_mapitem != null)
                            {
                                qb_line_item.ItemRefListID = m_mapitem.ID;
                                // get name to show
                                ExpQBInvoicesOrdersLinesIssue m_ll =
                                    m_items_list.Where(p => p.ListID == m_mapitem.ID).FirstOrDefault();
                                if (m_ll != null)
                                {
                                    qb_line_item.ItemRefFullName = m_ll.Name;
                                    qb_line_item.Desc = "Print Job";
                                }
                            }

                            // taxes
                            string m_b_province = cust_item.billprovince;
                            QBTaxesMap m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == m_b_province).FirstOrDefault();
                            if (m_taxmap1 != null)
                            {
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            else
                            {
                                // default tax for any other
                                m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == "ZZ").FirstOrDefault();
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            qb_line_item.Type = "I";
                            qb_line_item.MonthName = crm_item.MonthName;
                            qb_line_item.Tracking = crm_item.Tracking;
                            qb_ords_lines_item.Add(qb_line_item);
                        }

                        // single copy

                        if (crm_item.SoloQTY != 0 && crm_item.SoloRate != 0)
                        {
                            // The stand-alone line uses the fixed stand-alone class and its name
                            // as description, with the same per-thousand conversion.
                            qb_line_item = new ExpQBInvoicesOrdersLines();
                            qb_line_item.LineID = crm_item.OrderID;
                            if (qb_helper.IsOrdersExistsInQB2(crm_item.OrderID.ToString(), "I"))
                            {
                                qb_line_item.IsExists = true;
                            }
                            else
                            {
                                qb_line_item.IsExists = false;
                            }

                            qb_line_item.TxnLineID = "";
                            qb_line_item.ItemRefListID = "";
                            qb_line_item.ItemRefFullName = "";
                            qb_line_item.CRMDesc = class_single_fn;
                            qb_line_item.Desc = qb_line_item.CRMDesc;
                            // no rounding
                            double m_ii = crm_item.SoloQTY / 1000.0;
                            qb_line_item.QTY = m_ii.ToString();
                            qb_line_item.Rate = (crm_item.SoloRate * 1000).ToString();
                            // stnd alone class
                            qb_line_item.ClassRefListID = class_single_id;
                            qb_line_item.ClassRefFullName = class_single_fn;

                            // rates
                            qb_line_item.Amount = (crm_item.SoloQTY * crm_item.SoloRate).ToString();
                            qb_line_item.TaxPR = crm_item.TaxPr.ToString();
                            decimal sut = crm_item.SoloQTY * crm_item.SoloRate;
                            decimal taxp = sut * (decimal)crm_item.TaxPr / 100;
                            qb_line_item.Total = (sut + taxp).ToString();
                            
                            // item ref only from CRM for this helper class and must be presett in base
                            qb_line_item.SalesTaxCodeRefID = "";
                            qb_line_item.SalesTaxCodeRefFullName = "";
                            QBMaps m_item = qb_helper.GetEnvDataForItemMap((crm_item.OrderID), "I");
                            QBMaps m_mapitem = qb_helper.GetItemMap(m_item.ID, "", "Env");

                            if (m_mapitem != null)
                            {
                                qb_line_item.ItemRefListID = m_mapitem.ID;
                                // get name to show
                                ExpQBInvoicesOrdersLinesIssue m_ll =
                                    m_items_list.Where(p => p.ListID == m_mapitem.ID).FirstOrDefault();
                                if (m_ll != null)
                                {
                                    qb_line_item.ItemRefFullName = m_ll.Name;
                                    qb_line_item.Desc = class_single_fn;
                                }
                            }

                            // taxes
                            string m_b_province = cust_item.billprovince;
                            QBTaxesMap m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == m_b_province).FirstOrDefault();
                            if (m_taxmap1 != null)
                            {
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            else
                            {
                                // default tax for any other
                                m_taxmap1 = m_taxes_map_list.Where(p => p.CRMProvince == "ZZ").FirstOrDefault();
                                qb_line_item.SalesTaxCodeRefID = m_taxmap1.QBTaxID;
                                qb_line_item.SalesTaxCodeRefFullName = m_taxmap1.QBTaxText;
                            }
                            qb_line_item.Type = "I";
                            qb_line_item.MonthName = crm_item.MonthName;
                            qb_line_item.Tracking = crm_item.Tracking;
                            qb_ords_lines_item.Add(qb_line_item);
                        }
                        break;
                    // A "C" order gives one line with the "Cov" item map; its Total is copied from
                    // the CRM record rather than computed.
                    case "C":
                        qb_line_item = new ExpQBInvoicesOrdersLines();
                        qb_line_item.LineID = crm_item.OrderID;
                        if (qb_helper.IsOrdersExistsInQB2(crm_item.OrderID.ToString(), "C"))
                        {
                            qb_line_item.IsExists = true;
                        }
                        else
                        {
                            qb_line_item.IsExists = false;
                        }
                        qb_line_item.TxnLineID = "";
                        qb_line_item.ItemRefListID = "";
                        qb_line_item.ItemRefFullName = "";
                        qb_line_item.CRMDesc = crm_item.Mailing + " " + crm_item.Size;
                        qb_line_item.Desc = qb_line_item.CRMDesc;
                        // remove further roundings
                        double m_ii_c = crm_item.QTY / 1000.0;
                        // QTY 3000 becomes "3", and the rate is multiplied by 1000 to match.
                        qb_line_item.QTY = m_ii_c.ToString();
                        qb_line_item.Rate = (crm_item.Rate * 1000).ToString();
                        // calculate class
                        QBMaps m_front_map1 = qb_helper.GetEnvDataForIssueMap((crm_item.OrderID), "C");
                        QBMaps m_issue_map1 = qb_helper.GetIssueMap(m_front_map1.ID);
                        if (m_issue_map1 != null)
                        {
                            qb_line_item.ClassRefListID = m_issue_map1.ID;
                            ExpQBInvoicesOrdersLinesIssue issue1 = m_issue_list.Where(p => p.ListID == m_issue_map1.ID).FirstOrDefault();
                            if (issue1 != null)
                            {
                                qb_line_item.ClassRefFullName = issue1.Name;
                            }
                        }
                        // rates
                        qb_line_item.Amount = (crm_item.QTY * crm_item.Rate).ToString();
                        qb_line_item.TaxPR = crm_item.TaxPr.ToString();
                        // Unlike the "I" lines, this total is not recomputed from amount and tax.
                        qb_line_item.Total = crm_item.Total.ToString();
                        // item ref only from CRM for this helper class and must be presett in base
                        qb_line_item.SalesTaxCodeRefID = "";
                        qb_line_item.SalesTaxCodeRefFullName = "";
                        QBMaps m_item1 = qb_helper.GetEnvDataForItemMap((crm_item.OrderID), "C");
                        QBMaps m_mapitem1 = qb_helper.GetItemMap(m_item1.ID, "", "Cov");

                        if (m_mapitem1 != null)
                        {
                            qb_line_item.ItemRefListID = m_mapitem1.ID;
                            // get name to show
                            ExpQBInvoicesOrdersLinesIssue m_ll =
                                m_items_list.Where(p => p.ListID == m_mapitem1.ID).FirstOrDefault();
                            if (m_ll != null)
                            {
                                qb_line_item.ItemRefFullName = m_ll.Name;
                            }
                        }

                        // taxes
                        string m_b_province1 = cust_item.billprovince;
                        QBTaxesMap m_taxmap11 = m_taxes_map_list.Where(p => p.CRMProvince == m_b_province1).FirstOrDefault();
                        if (m_taxmap11 != null)
                        {
                            qb_line_item.SalesTaxCodeRefID = m_taxmap11.QBTaxID;
                            qb_line_item.SalesTaxCodeRefFullName = m_taxmap11.QBTaxText;
                        }
                        else
                        {
                            // default tax for any other
                            m_taxmap11 = m_taxes_map_list.Where(p => p.CRMProvince == "ZZ").FirstOrDefault();
                            qb_line_item.SalesTaxCodeRefID = m_taxmap11.QBTaxID;
                            qb_line_item.SalesTaxCodeRefFullName = m_taxmap11.QBTaxText;
                        }
                        qb_line_item.Type = "C";
                        qb_line_item.MonthName = crm_item.MonthName;
                        qb_line_item.Tracking = crm_item.Tracking;
                        qb_ords_lines_item.Add(qb_line_item);
                        break;
                    default:
                        // Any type other than "I" or "C" becomes a digital line with quantity 1 at
                        // the order's rate, an amount equal to the order's subtotal, and type "D".
                        qb_line_item = new ExpQBInvoicesOrdersLines();

                        qb_line_item.LineID = crm_item.OrderID;
                        if (qb_helper.IsOrdersExistsInQB2(crm_item.OrderID.ToString(), "D"))
                        {
                            qb_line_item.IsExists = true;
                        }
                        else
                        {
                            qb_line_item.IsExists = false;
                        }

                        qb_line_item.TxnLineID = "";
                        qb_line_item.ItemRefListID = "";
                        qb_line_item.ItemRefFullName = "";
                        qb_line_item.CRMDesc = "Digital: " + crm_item.Page;
                        qb_line_item.Desc = qb_line_item.CRMDesc;
                        qb_line_item.QTY = "1";
                        qb_line_item.Rate = crm_item.Rate.ToString();
                        // class defined by province
                        // onn 8000008B-1482874292 Digital:ON
                        // atl  800000DE-1488493159  Digital:MAR
                        // bc  8000008A-1482874292  Digital:BC
                        // velnozo, nfu 80000089-1482874292	Digital
                        string m_prov = crm_item.Mailing;
                        // The Mailing value is treated as a province code: NS and NB share one
                        // class, ON and BC have their own, and anything else gets the plain
                        // digital class.
                        switch (m_prov)
                        {
                            case "ON":
                                qb_line_item.ClassRefListID = "8000008B-1482874292";
                                qb_line_item.ClassRefFullName = "Digital:ON";
                                break;
                            case "NS":
                                qb_line_item.ClassRefListID = "800000DE-1488493159";
                                qb_line_item.ClassRefFullName = "Digital:MAR";
                                break;
                            case "NB":
                                qb_line_item.ClassRefListID = "800000DE-1488493159";
                                qb_line_item.ClassRefFullName = "Digital:MAR";
                                break;
                            case "BC":
                                qb_line_item.ClassRefListID = "8000008A-1482874292";
                                qb_line_item.ClassRefFullName = "Digital:BC";
                                break;
                            default:
                                qb_line_item.ClassRefListID = "80000089-1482874292";
                                qb_line_item.ClassRefFullName = "Digital";
                                break;
                        }
                        // rates
                        qb_line_item.Amount = crm_item.SubTotal.ToString();
                        qb_line_item.TaxPR = crm_item.TaxPr.ToString();
                        qb_line_item.Total = crm_item.Total.ToString();
                        // item ref only from CRM for this helper class and must be presett in base
                        qb_line_item.SalesTaxCodeRefID = "";
                        qb_line_item.SalesTaxCodeRefFullName = "";

                        QBItemMap m_item_map = null;
                        // The digital item comes from constanddata, matched on CoverID as text,
                        // with the DIG "-99" row as the fallback.
                        m_item_map = constanddata.ItemMapList.Where(p => p.PReq == crm_item.CoverID.ToString() && p.Type == "DIG").FirstOrDefault();
                        if (m_item_map == null)
                        {
                            m_item_map = constanddata.ItemMapList.Where(p => p.PReq == "-99" && p.Type == "DIG").FirstOrDefault();
                        }

                        ExpQBInvoicesOrdersLinesIssue m_i = null;
                        string m_temps = m_item_map.QBID;
                        m_i = constanddata.m_issuesListVELNOZO.Where(p => p.ListID == m_temps).FirstOrDefault();

                        qb_line_item.ItemRefListID = m_temps;
                        qb_line_item.ItemRefFullName = m_i.Name;
                        qb_line_item.Type = "D";
                        // taxes
                        QBTaxesMap m_taxmap2 = m_taxes_map_list.Where(p => p.CRMProvince == m_prov).FirstOrDefault();
                        // The tax code follows the Mailing value with no "ZZ" fallback, so an
                        // unmatched value leaves the tax code empty; worker_DoWorkEnv then skips
                        // the customer if this line is first in m_l.
                        if (m_taxmap2 != null)
                        {
                            qb_line_item.SalesTaxCodeRefID = m_taxmap2.QBTaxID;
                            qb_line_item.SalesTaxCodeRefFullName = m_taxmap2.QBTaxText;
                        }
                        qb_ords_lines_item.Add(qb_line_item);
                        break;
                }// swich order
            }// crm_ords
            // verify data and declare error
            m_l = qb_ords_lines_item;
            // An empty result sets m_good_fin_data to false; worker_DoWorkEnv itself checks
            // m_l.Count.
            if (m_l.Count == 0)
            {
                m_good_fin_data = false;
            }
        }

        /// <summary>
        /// Builds an id from four cryptographically random bytes read as an unsigned int, reduced
        /// to at most eight digits, followed by the current millisecond with no padding. The length
        /// therefore varies, and the value is not checked against ids made earlier.
        /// </summary>
        private string GetRandomValue()
        {
            int nn = 4;
            byte[] randomNumberr = new byte[nn];
            RandomNumberGenerator.Create().GetBytes(randomNumberr);
            // The modulo keeps the last eight decimal digits: 1234567890 becomes 34567890, and
            // with millisecond 7 the result is "345678907".
            uint m_iii = BitConverter.ToUInt32(randomNumberr, 0) % 100000000;

            int mm = DateTime.Now.Millisecond;
            return m_iii.ToString() + mm.ToString();
        }

        /// <summary>
        /// PBarCum and PBarCum1 finish the envelope export; PBarCum2 and PBarCum3 do the same for
        /// the magazine export with identical bodies.
        /// </summary>
        private void PBarCum()
        {
            lbResults.Items.Insert(0, "");

        }

        private void PBarCum1()
        {
            // Inserted after the blank row at index 0, so this text ends up above it as the first
            // row.
            lbResults.Items.Insert(0, "Export Completed");

        }

        private void PBarCum2()
        {
            // Blank row for the magazine export summary, pushed down by the next insert.
            lbResults.Items.Insert(0, "");

        }

        private void PBarCum3()
        {
            // Final top row of the magazine export; SaveLog runs after this and records it as a
            // plain row.
            lbResults.Items.Insert(0, "Export Completed");

        }
    }
}
