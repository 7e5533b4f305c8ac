/*
 * Moves customer, order and invoice data between a CRM database and a QB database. Each query
 * opens its own SqlConnection from one of the two stored connection strings, so both must be set
 * before any call. The map loaders copy whole CRM lookup tables into lists. UpdQBCustomer reads
 * the current QB customer row, overlays every non-empty CRM value on it, resolves reference IDs
 * through lookup helpers, and writes the result back in one parameterized UPDATE. Other methods
 * check whether order IDs already appear on QB invoice lines, load open sales headers from the
 * CRM, and write an invoice header followed by its lines.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Domain;
using System.Data;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Connection string for the QB database; customer reads and updates and the invoice-line
        /// checks use it.
        /// </summary>
        string m_qb_conn_str;
        string m_crm_conn_str;

        /// <summary>
        /// Only stored and exposed through ISTest in this file.
        /// </summary>
        bool m_is_test;
        /// <summary>
        /// Column name spliced directly into the IsOrdersExistsInQB1/2 SQL text, so it must stay a
        /// valid column identifier and never come from input.
        /// </summary>
        string OrderIDFields = "CustomField2";
        string OrderIDType = "CustomField1";

        /// <summary>
        /// The full constructor; the parameterless one below leaves both connection strings null
        /// until CRMConnStr and QBConnStr are assigned.
        /// </summary>
        public QBHelper(string qb_conn_str, string crm_conn_str,
                        bool is_test)
        {
            m_qb_conn_str = qb_conn_str;
            m_crm_conn_str = crm_conn_str;
            m_is_test = is_test;
        }
        /// <summary>
        /// Every query method builds its SqlConnection from the fields, so the properties must be
        /// set before any of them is called.
        /// </summary>
        public QBHelper()
        {
        }

        public string CRMConnStr
        {
            get { return m_crm_conn_str; }
            set { m_crm_conn_str = value; }
        }

        public string QBConnStr
        {
            get { return m_qb_conn_str; }
            set { m_qb_conn_str = value; }
        }

        public bool ISTest
        {
            get { return m_is_test; }
            set { m_is_test = value; }
        }

        /// <summary>
        /// Loads every row of qbissuemap. ToString turns DBNull columns into empty strings, so
        /// absent values arrive as "" rather than null.
        /// </summary>
        public List<QBIssueMap> GetQBIssuesMap()
        {
            string query_str = "select *  from qbissuemap";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            // Fill opens the closed connection itself and closes it again afterward, so no
            // explicit Open or Close is needed here.
            sda.Fill(dtbl);

            List<QBIssueMap> req_list = new List<QBIssueMap>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                QBIssueMap req = new QBIssueMap();
                req.QBID = dtbl.Rows[i]["QBID"].ToString();
                req.Publ = dtbl.Rows[i]["Publ"].ToString();
                req.Tag = dtbl.Rows[i]["Tag"].ToString();
                req.Type = dtbl.Rows[i]["Type"].ToString();

                req_list.Add(req);
            }

            return req_list;
        }

        /// <summary>
        /// Same pattern as GetQBIssuesMap for qbItemmap. The adsize column is read in lower case,
        /// which works because DataRow column lookup ignores case when no exact match exists.
        /// </summary>
        public List<QBItemMap> GetQBItemMap()
        {
            string query_str = "select *  from qbItemmap";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            sda.Fill(dtbl);

            List<QBItemMap> req_list = new List<QBItemMap>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                QBItemMap req = new QBItemMap();
                req.QBID = dtbl.Rows[i]["QBID"].ToString();
                req.PReq = dtbl.Rows[i]["PReq"].ToString();
                req.ADSize = dtbl.Rows[i]["adsize"].ToString();
                req.Type = dtbl.Rows[i]["Type"].ToString();

                req_list.Add(req);
            }

            return req_list;
        }
        /// <summary>
        /// Loads the payment-method map, pairing CRM IDs with QB IDs and names for each company.
        /// </summary>
        public List<PayMethodMap> GetQBpaymentMap()
        {
            string query_str = "select *  from qbPaymentMethodMap";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            sda.Fill(dtbl);

            List<PayMethodMap> req_list = new List<PayMethodMap>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                PayMethodMap req = new PayMethodMap();
                req.QBID = dtbl.Rows[i]["QBID"].ToString();
                req.CRMID = dtbl.Rows[i]["CRMID"].ToString();
                req.Company = dtbl.Rows[i]["Company"].ToString();
                req.QBName = dtbl.Rows[i]["QBName"].ToString();
                req_list.Add(req);
            }

            return req_list;
        }

        /// <summary>
        /// Loads the tax map, keyed by CRM province and company, with the matching QB tax ID and
        /// text.
        /// </summary>
        public List<QBTaxesMap> GetQBTaxMap()
        {
            string query_str = "select *  from qbtaxesmap";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            sda.Fill(dtbl);

            List<QBTaxesMap> req_list = new List<QBTaxesMap>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                QBTaxesMap req = new QBTaxesMap();
                req.QBTaxID = dtbl.Rows[i]["QBTaxID"].ToString();
                req.CRMProvince = dtbl.Rows[i]["CRMProvince"].ToString();
                req.Company = dtbl.Rows[i]["Company"].ToString();
                req.QBTaxText = dtbl.Rows[i]["QBTaxText"].ToString();
                req_list.Add(req);
            }

            return req_list;
        }

        /// <summary>
        /// Rewrites an existing QB customer from CRM data. Each field takes the CRM value when it
        /// is non-empty and otherwise keeps the value already stored on the QB row. Reference
        /// fields (customer type, sales rep, job type, payment method, terms) are resolved to QB
        /// ListID/FullName pairs through lookup helpers before the single UPDATE runs.
        /// </summary>
        public void UpdQBCustomer(contactdetail ContactDetail, string short_name, string lead_source, string listid,
                                  ContactDetailsBillingDTO billing_data)
        {
            // The old row supplies every fallback value. With no customer for listid the method
            // returns without writing anything.
            QBCustomerSingle old_q = GetWholeQBCustomer(listid);
            if (old_q == null) return;

            string name, full_name, company_name;

            // A non-empty company name replaces Name, FullName and CompanyName together; otherwise
            // all three keep their old values.
            if (ContactDetail.companyname == null || ContactDetail.companyname == string.Empty)
            {
                name = old_q.name;
                full_name = old_q.full_name;
                company_name = old_q.company_name;
            }
            else
            {
                name = ContactDetail.companyname;
                full_name = name;
                company_name = name;
            }

            string company = "VELNOZO";
            // Division "ADS" switches the company key to its alternate value. That key decides
            // both the spelling of the default payment method and which company
            // GetPaymentMethodMap searches.
            if (ContactDetail.Division == "ADS")
            {
                company = "DRM";
            }

            string first_name = "", last_name = "", contact;

            if (ContactDetail.contactname == null || ContactDetail.contactname == string.Empty)
            {
                contact = old_q.contact;
                first_name = old_q.first_name;
                last_name = old_q.last_name;
            }
            else
            {
                List<string> names = new List<string>();
                contact = ContactDetail.contactname;
                // Split on single spaces always yields at least one element, so the Count > 0 test
                // below always passes. Only the first two tokens are used: "Ana Maria Lopez" gives
                // first "Ana", last "Maria". A double space, as in "Ana  Lopez", gives tokens
                // "Ana", "", "Lopez", so last name becomes "".
                List<string> nms = contact.Split(' ').ToList();
                for (int i = 0; i < nms.Count; i++)
                {
                    names.Add(nms[i]);
                }
                if (names.Count > 0)
                {
                    if (names.Count == 1)
                    {
                        first_name = names[0];
                        last_name = "";
                    }
                    else
                    {
                        first_name = names[0];
                        last_name = names[1];
                    }
                }
            }

            // The BillAddr field alone decides whether any address line changes. If it is empty,
            // all five old lines are kept even when BillAddr2 has a value.
            string addr1, addr2, addr3, addr4, addr5;
            if (billing_data.BillAddr == null || billing_data.BillAddr == string.Empty)
            {
                addr1 = old_q.addr1;
                addr2 = old_q.addr2;
                addr3 = old_q.addr3;
                addr4 = old_q.addr4;
                addr5 = old_q.addr5;
            }
            else
            {
                // addr3 through addr5 all repeat BillAddr. Note that the UPDATE binds name to
                // Addr1, contact to Addr2, and addr1, addr2 and addr3 to Addr3, Addr4 and Addr5.
                addr1 = billing_data.BillAddr;
                addr2 = billing_data.BillAddr2;
                addr3 = billing_data.BillAddr;
                addr4 = billing_data.BillAddr;
                addr5 = billing_data.BillAddr;

            }
            string province = "";
            if (billing_data.BillProvince == null || billing_data.BillProvince == string.Empty)
            {
                province = old_q.state;
            }
            else
            {
                province = billing_data.BillProvince;
            }
            string city = "";
            if (billing_data.BillCity == null || billing_data.BillCity == string.Empty)
            {
                city = old_q.city;
            }
            else
            {
                city = billing_data.BillCity;
            }
            string postal = "";
            if (billing_data.BillPostal == null || billing_data.BillPostal == string.Empty)
            {
                postal = old_q.postal;
            }
            else
            {
                postal = billing_data.BillPostal;
            }

            string phone = "";
            if (billing_data.BillPhone == null || billing_data.BillPhone == string.Empty)
            {
                phone = old_q.phone;
            }
            else
            {
                phone = billing_data.BillPhone;
            }
            string fax = "";
            if (billing_data.BillFax == null || billing_data.BillFax == string.Empty)
            {
                fax = old_q.fax;
            }
            else
            {
                fax = billing_data.BillFax;
            }
            string email = "";
            if (billing_data.BillEmail == null || billing_data.BillEmail == string.Empty)
            {
                email = old_q.email;
            }
            else
            {
                email = billing_data.BillEmail;
            }
            string customer_type_ref, customer_type_ref_full_name;
            // Customer type keeps its old value in three cases: no category group, an empty
            // display text, or a display text with no matching QB customer type.
            if (ContactDetail.categorygroup == null)
            {
                customer_type_ref = old_q.customer_type_ref;
                customer_type_ref_full_name = old_q.customer_type_ref_full_name;
            }
            else if (ContactDetail.categorygroup.display == null || ContactDetail.categorygroup.display == string.Empty)
            {
                customer_type_ref = old_q.customer_type_ref;
                customer_type_ref_full_name = old_q.customer_type_ref_full_name;
            }
            else
            {
                // The third argument is passed as an empty string here and in the job-type and
                // terms lookups below.
                QBReferences ct = GetQBCustomerReference("customertype", ContactDetail.categorygroup.display, "");
                if (ct == null)
                {
                    customer_type_ref = old_q.customer_type_ref;
                    customer_type_ref_full_name = old_q.customer_type_ref_full_name;
                }
                else
                {
                    customer_type_ref = ct.ListID;
                    customer_type_ref_full_name = ct.FullName;
                }
            }

            string sales_ref, sales_ref_name;
            // The sales rep is resolved from the CRM user's short name, falling back to the old
            // rep when no match is found.
            QBReferences sr = GetQBCustomerReferenceRep("salesrep", short_name);
            if (sr == null)
            {
                sales_ref = old_q.sales_rep_ref;
                sales_ref_name = old_q.sales_rep_ref_full_name;
            }
            else
            {
                sales_ref = sr.ListID;
                sales_ref_name = sr.FullName;
            }

            string job_type_ref, job_type_name;
            // Job type is looked up by the lead source name, with the same fallback to the old
            // values.
            QBReferences jt = GetQBCustomerReference("jobtype", lead_source, "");
            if (jt == null)
            {
                job_type_ref = old_q.job_type_ref;
                job_type_name = old_q.job_type_ref_full_name;
            }
            else
            {
                job_type_ref = jt.ListID;
                job_type_name = jt.FullName;
            }
            QBReferences PayType;
            // Payment method 0 goes straight to the default method. Any other value is first
            // mapped through the payment-method table for this company, and falls back to the same
            // default if that lookup returns null.
            switch (billing_data.PrefPaymentMethod)
            {
                case 0:
                    {
                        if (company == "DRM")
                        {
                            // "Check" is used for the alternate company and "Cheque" for the
                            // other; each name must exist in that company's QB payment methods.
                            PayType = GetQBCustomerReferenceTax("paymentmethod", "Check", "");
                        }
                        else
                            PayType = GetQBCustomerReferenceTax("paymentmethod", "Cheque", "");
                        break;
                    }
                default:
                    {
                        // Uses the CRM payment code together with the company key chosen above.
                        PayType = GetPaymentMethodMap(billing_data.PrefPaymentMethod, company);
                        if (PayType == null)
                        {
                            if (company == "DRM")
                            {
                                PayType = GetQBCustomerReferenceTax("paymentmethod", "Check", "");
                            }
                            else
                                PayType = GetQBCustomerReferenceTax("paymentmethod", "Cheque", "");
                        }
                        break;
                    }
            }
            // Null or empty term names default to "Due on receipt" before the terms lookup.
            string billtermname = billing_data.BillTermName;
            if (billtermname == null || billtermname == string.Empty)
            {
                billtermname = "Due on receipt";
            }

            // The QB account number is always overwritten with the CRM contact id, so
            // GetQBCustomerByAccountNum can find this customer again by that id.
            string acct_number = ContactDetail.id.ToString();
            // Unlike the other references, an unmatched term does not fall back to the old row. It
            // writes empty strings, because GetWholeQBCustomer does not read terms.
            QBReferences ter = GetQBCustomerReference("terms", billtermname, "");
            // Status is set to the literal 'UPDATE' on every call. Parameter order in the command
            // does not matter because SqlClient binds parameters by name.
            string query_str = "update customer set accountnumber = @accountnumberpar, Name = @namepar, FullName = @fullnamepar, CompanyName = @companynamepar, FirstName = @firstnamepar, LastName = @lastnamepar,  \r\n                              BillAddress_Addr1 = @namepar, BillAddress_Addr2 = @contactpar, BillAddress_Addr3 = @addrpar1, BillAddress_Addr4 = @addrpar2, BillAddress_Addr5 = @addrpar3, \r\n                              BillAddress_City = @citypar, BillAddress_PostalCode = @postalpar, BillAddress_State = @provincepar, Phone = @phonepar, Fax = @faxpar, Email = @emailpar,\r\n                              Contact = @contactpar, CustomerTypeRef_ListID = @customer_type_ref_str_par, CustomerTypeRef_FullName = @customer_type_ref_full_name_str_par,\r\n                              SalesRepRef_ListID = @sales_ref_str_par,  SalesRepRef_FullName = @sales_ref_name_par, JobTypeRef_ListID = @job_type_ref_str_par, JobTypeRef_FullName = @job_type_name_par, Status = 'UPDATE', PreferredPaymentMethodRef_ListID = @paymentid, PreferredPaymentMethodRef_FullName = @paymentname, TermsRef_ListID = @termsid, TermsRef_FullName = @termsname where ListID = @listidpar";

            SqlConnection sql_con = new SqlConnection(m_qb_conn_str);
            SqlCommand sql_cmd = new SqlCommand();
            sql_cmd.Connection = sql_con;
            sql_cmd.Parameters.AddWithValue("@accountnumberpar", acct_number ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@namepar", name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@fullnamepar", full_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@companynamepar", company_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@firstnamepar", first_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@lastnamepar", last_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@addrpar2", addr2 ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@addrpar3", addr3 ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@addrpar1", addr1 ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@citypar", city ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@postalpar", postal ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@provincepar", province ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@phonepar", phone ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@faxpar", fax ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@emailpar", email ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@contactpar", contact ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@customer_type_ref_str_par", customer_type_ref ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@customer_type_ref_full_name_str_par", customer_type_ref_full_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@sales_ref_str_par", sales_ref ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@sales_ref_name_par", sales_ref_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@job_type_ref_str_par", job_type_ref ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@job_type_name_par", job_type_name ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@listidpar", listid ?? string.Empty);
            // PayType is dereferenced without a null check, so the "Check"/"Cheque" lookup must
            // find a row or a NullReferenceException is thrown here.
            sql_cmd.Parameters.AddWithValue("@paymentid", PayType.ListID ?? string.Empty);
            sql_cmd.Parameters.AddWithValue("@paymentname", PayType.FullName ?? string.Empty);
            // Writes empty strings when no terms row matched.
            sql_cmd.Parameters.AddWithValue("@termsid", ter == null ? string.Empty : (ter.ListID ?? string.Empty));
            sql_cmd.Parameters.AddWithValue("@termsname", ter == null ? string.Empty : (ter.FullName ?? string.Empty));
            // Only ExecuteNonQuery sits inside the try. A failure to open the connection
            // propagates to the caller.
            sql_con.Open();
            sql_cmd.CommandText = query_str;
            try
            {
                sql_cmd.ExecuteNonQuery();
            }
            catch (Exception p)
            {
                // SQL errors are shown in a message box and not rethrown. The caller cannot tell a
                // failed update from a successful one, and the connection is still closed below.
                System.Windows.Forms.MessageBox.Show(p.Message);
            }
            sql_con.Close();
        }

        private static string AddIdListParameters(SqlCommand sql_cmd, string list_ids)
        {
            List<string> names = new List<string>();
            // A null or empty list still passes once through the loop at i == 0 and yields a
            // single @id0 = "" parameter, so the IN clause is never empty.
            string src = list_ids ?? string.Empty;
            System.Text.StringBuilder cur = new System.Text.StringBuilder();
            bool in_quote = false, was_quoted = false;
            // Runs one step past the end (i == Length) so the last item is flushed the same way as
            // one ended by a comma.
            for (int i = 0; i <= src.Length; i++)
            {
                // Commas inside quotes are part of the value; only unquoted commas and the end of
                // the string close an item.
                if (i == src.Length || (!in_quote && src[i] == ','))
                {
                    string name = "@id" + names.Count.ToString();
                    string val = cur.ToString();
                    long num;
                    // Quoted items never become numbers, so "'12'" binds the string "12" while
                    // "12" binds the long 12.
                    if (!was_quoted && long.TryParse(val.Trim(), out num))
                        sql_cmd.Parameters.AddWithValue(name, num);
                    else
                        sql_cmd.Parameters.AddWithValue(name, was_quoted ? val : val.Trim());
                    names.Add(name);
                    cur.Clear();
                    was_quoted = false;
                }
                else if (src[i] == '\'')
                {
                    // A doubled quote inside a quoted item appends one quote and skips the second
                    // character.
                    if (in_quote && i + 1 < src.Length && src[i + 1] == '\'') { cur.Append('\''); i++; }
                    else
                    {
                        // Opening the first quote discards any unquoted text collected so far,
                        // such as the space in ", 'a'". Text after a closing quote is dropped by
                        // the branch below until the next comma.
                        if (!in_quote && !was_quoted) cur.Clear();
                        in_quote = !in_quote;
                        was_quoted = true;
                    }
                }
                else if (in_quote || !was_quoted)
                {
                    cur.Append(src[i]);
                }
            }
            // Returns parameter names only; the values already sit on sql_cmd, so the same command
            // must run the query.
            return string.Join(",", names);
        }

        /// <summary>
        /// True when at least one invoice line has any of the given order IDs in the OrderIDFields
        /// column.
        /// </summary>
        public bool IsOrdersExistsInQB1(string list_ids)
        {
            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_qb_conn_str);
            SqlCommand sql_cmd = new SqlCommand();
            sql_cmd.Connection = sql_con;
            // The ID parameters are added to sql_cmd while the query text is being built. The
            // command must therefore be the one the adapter executes.
            string query_str = "select count(*) as res from invoicelinedetail where " + OrderIDFields + " in(" + AddIdListParameters(sql_cmd, list_ids) + ")";
            sql_cmd.CommandText = query_str;
            SqlDataAdapter sda = new SqlDataAdapter(sql_cmd);
            sda.Fill(dtbl);

            // count(*) always returns exactly one row, so Rows[0] is safe. Only a count of "0"
            // means none found.
            if (dtbl.Rows[0]["res"].ToString() == "0") return false;

            return true;
        }
        /// <summary>
        /// Same check as IsOrdersExistsInQB1, with the extra condition that CustomField1 equals the
        /// given type.
        /// </summary>
        public bool IsOrdersExistsInQB2(string list_ids, string type)
        {
            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_qb_conn_str);
            SqlCommand sql_cmd = new SqlCommand();
            sql_cmd.Connection = sql_con;
            // The CustomField1 column is written literally here, not taken from the OrderIDType
            // field.
            string query_str = "select count(*) as res from invoicelinedetail where " + OrderIDFields + " in(" + AddIdListParameters(sql_cmd, list_ids) + 
                               ") and CustomField1 = @type";
            sql_cmd.CommandText = query_str;
            // @type cannot clash with the generated @idN names.
            sql_cmd.Parameters.AddWithValue("@type", type ?? string.Empty);
            SqlDataAdapter sda = new SqlDataAdapter(sql_cmd);
            sda.Fill(dtbl);

            if (dtbl.Rows[0]["res"].ToString() == "0") return false;

            return true;
        }

        /// <summary>
        /// Loads sales headers joined with rep, contact, NAICS and category data. When flag is 0 it
        /// searches by company-name substring; for any other flag it reads the single header
        /// header_id.
        /// </summary>
        public List<ExpQBInvoicesHD> GetSH(string company_name, int flag, int header_id)
        {
            // Quotes are doubled because the name is placed inside a SQL string literal. LIKE
            // wildcards such as % or _ in the name still act as wildcards.
            company_name = company_name.Replace("'", "''");
            List<ExpQBInvoicesHD> sh_list = new List<ExpQBInvoicesHD>();

            string query_str = "";
            // The search mode returns only active headers at stage 'P' that are assigned to an
            // active user and linked to a contact with a company name.
            if (flag == 0)
            {
                query_str = "select sh.id as SHID, sh.lead_id as LEADID, sh.assignedto as REPID, cd.companyname, u.fname + ' ' + u.lname as REP, u.shortname as SHREP, sh.LeadSourceName, sh.LeadSourceDetailsName, n.description as IndCateg, sh.category_id, c.category\r\nfrom salesheader sh\r\nleft join users u on u.id = sh.assignedto\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join naics n on n.code = sh.IndustryCategID\r\nleft join categories c on c.id = sh.category_id\r\nwhere cd.companyname is not null and sh.active = 'Y' and sh.stage = 'P' and sh.assignedto <> 0 and u.active = 'Y' and cd.companyname like('%" +
                            company_name + "%') order by cd.companyname ";
            }
            else
            {
                // The lookup by id applies none of the search filters, so it can return an
                // inactive or unassigned header.
                query_str = "select sh.id as SHID, sh.lead_id as LEADID, sh.assignedto as REPID, cd.companyname, u.fname + ' ' + u.lname as REP, u.shortname as SHREP, sh.LeadSourceName, sh.LeadSourceDetailsName, n.description as IndCateg, sh.category_id, c.category\r\nfrom salesheader sh\r\nleft join users u on u.id = sh.assignedto\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join naics n on n.code = sh.IndustryCategID\r\nleft join categories c on c.id = sh.category_id\r\nwhere sh.id = " + header_id.ToString() + " order by cd.companyname ";
            }

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            sda.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                ExpQBInvoicesHD sh = new ExpQBInvoicesHD();
                // Convert.ToInt32 throws FormatException on the empty string that a DBNull
                // becomes, so SHID, LEADID, REPID and category_id must be non-null. category_id
                // comes through a left join and gets no default.
                sh.SHID = Convert.ToInt32(dtbl.Rows[i]["SHID"].ToString());
                sh.LEADID = Convert.ToInt32(dtbl.Rows[i]["LEADID"].ToString());
                sh.REPID = Convert.ToInt32(dtbl.Rows[i]["REPID"].ToString());
                sh.CompanyName = dtbl.Rows[i]["companyname"].ToString();
                sh.REP = dtbl.Rows[i]["REP"].ToString();
                sh.SHREP = dtbl.Rows[i]["SHREP"].ToString();
                sh.LeadSourceName = dtbl.Rows[i]["LeadSourceName"].ToString();
                sh.LeadSourceDetailName = dtbl.Rows[i]["LeadSourceDetailsName"].ToString();
                sh.IndCateg = dtbl.Rows[i]["IndCateg"].ToString();
                sh.CategId = Convert.ToInt32(dtbl.Rows[i]["category_id"].ToString());
                sh.Categ = dtbl.Rows[i]["category"].ToString();
                sh_list.Add(sh);
            }

            return sh_list;
        }
        /// <summary>
        /// Returns the province of one contact. With no contact for that id, Rows[0] throws
        /// IndexOutOfRangeException instead of returning null.
        /// </summary>
        public string GetProvince(int id)
        {
            string query_str = "select province from contactdetails where id = " + id.ToString();

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            sda.Fill(dtbl);

            return dtbl.Rows[0]["province"].ToString();
        }
        /// <summary>
        /// Returns null when ListID matches nothing, otherwise the first matching row. Unlike the
        /// two public lookups below, it leaves listid, TermsRefListID and PaymentMethodID unset.
        /// UpdQBCustomer uses it only for its fallback values.
        /// </summary>
        QBCustomerSingle GetWholeQBCustomer(string list_id)
        {
            string query_str = "select * from customer where ListID = @list_id";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_qb_conn_str);
            SqlCommand sql_cmd = new SqlCommand(query_str, sql_con);
            sql_cmd.Parameters.AddWithValue("@list_id", list_id ?? string.Empty);
            SqlDataAdapter sda = new SqlDataAdapter(sql_cmd);
            sda.Fill(dtbl);

            QBCustomerSingle q1 = null;
            if (dtbl.Rows.Count == 0) return q1;

            q1 = new QBCustomerSingle();
            q1.acct_number = dtbl.Rows[0]["AccountNumber"].ToString();
            q1.name = dtbl.Rows[0]["Name"].ToString();
            q1.full_name = dtbl.Rows[0]["FullName"].ToString();
            q1.company_name = dtbl.Rows[0]["CompanyName"].ToString();
            q1.first_name = dtbl.Rows[0]["FirstName"].ToString();
            q1.last_name = dtbl.Rows[0]["LastName"].ToString();
            q1.addr1 = dtbl.Rows[0]["BillAddress_Addr1"].ToString();
            q1.addr2 = dtbl.Rows[0]["BillAddress_Addr2"].ToString();
            q1.addr3 = dtbl.Rows[0]["BillAddress_Addr3"].ToString();
            q1.addr4 = dtbl.Rows[0]["BillAddress_Addr4"].ToString();
            q1.addr5 = dtbl.Rows[0]["BillAddress_Addr5"].ToString();
            q1.state = dtbl.Rows[0]["BillAddress_State"].ToString();
            q1.city = dtbl.Rows[0]["BillAddress_City"].ToString();
            q1.postal = dtbl.Rows[0]["BillAddress_PostalCode"].ToString();
            q1.phone = dtbl.Rows[0]["Phone"].ToString();
            q1.fax = dtbl.Rows[0]["Fax"].ToString();
            q1.email = dtbl.Rows[0]["Email"].ToString();
            q1.contact = dtbl.Rows[0]["Contact"].ToString();
            q1.customer_type_ref = dtbl.Rows[0]["CustomerTypeRef_ListID"].ToString();
            q1.customer_type_ref_full_name = dtbl.Rows[0]["CustomerTypeRef_FullName"].ToString();
            q1.sales_rep_ref = dtbl.Rows[0]["SalesRepRef_ListID"].ToString();
            q1.sales_rep_ref_full_name = dtbl.Rows[0]["SalesRepRef_FullName"].ToString();
            q1.job_type_ref = dtbl.Rows[0]["JobTypeRef_ListID"].ToString();
            q1.job_type_ref_full_name = dtbl.Rows[0]["JobTypeRef_FullName"].ToString();

            return q1;
        }

        /// <summary>
        /// Looks up a QB customer by account number, which UpdQBCustomer sets to the CRM contact
        /// id. Returns null on no match and the first row when several match.
        /// </summary>
        public QBCustomerSingle GetQBCustomerByAccountNum(string accountnum)
        {
            string query_str = "select * from customer where AccountNumber = @accountnum";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_qb_conn_str);
            SqlCommand sql_cmd = new SqlCommand(query_str, sql_con);
            sql_cmd.Parameters.AddWithValue("@accountnum", accountnum ?? string.Empty);
            SqlDataAdapter sda = new SqlDataAdapter(sql_cmd);
            sda.Fill(dtbl);

            QBCustomerSingle q1 = null;
            if (dtbl.Rows.Count == 0) return q1;

            q1 = new QBCustomerSingle();
            q1.acct_number = dtbl.Rows[0]["AccountNumber"].ToString();
            q1.name = dtbl.Rows[0]["Name"].ToString();
            q1.full_name = dtbl.Rows[0]["FullName"].ToString();
            q1.company_name = dtbl.Rows[0]["CompanyName"].ToString();
            q1.first_name = dtbl.Rows[0]["FirstName"].ToString();
            q1.last_name = dtbl.Rows[0]["LastName"].ToString();
            q1.addr1 = dtbl.Rows[0]["BillAddress_Addr1"].ToString();
            q1.addr2 = dtbl.Rows[0]["BillAddress_Addr2"].ToString();
            q1.addr3 = dtbl.Rows[0]["BillAddress_Addr3"].ToString();
            q1.addr4 = dtbl.Rows[0]["BillAddress_Addr4"].ToString();
            q1.addr5 = dtbl.Rows[0]["BillAddress_Addr5"].ToString();
            q1.state = dtbl.Rows[0]["BillAddress_State"].ToString();
            q1.city = dtbl.Rows[0]["BillAddress_City"].ToString();
            q1.postal = dtbl.Rows[0]["BillAddress_PostalCode"].ToString();
            q1.phone = dtbl.Rows[0]["Phone"].ToString();
            q1.fax = dtbl.Rows[0]["Fax"].ToString();
            q1.email = dtbl.Rows[0]["Email"].ToString();
            q1.contact = dtbl.Rows[0]["Contact"].ToString();
            q1.customer_type_ref = dtbl.Rows[0]["CustomerTypeRef_ListID"].ToString();
            q1.customer_type_ref_full_name = dtbl.Rows[0]["CustomerTypeRef_FullName"].ToString();
            q1.sales_rep_ref = dtbl.Rows[0]["SalesRepRef_ListID"].ToString();
            q1.sales_rep_ref_full_name = dtbl.Rows[0]["SalesRepRef_FullName"].ToString();
            q1.job_type_ref = dtbl.Rows[0]["JobTypeRef_ListID"].ToString();
            q1.job_type_ref_full_name = dtbl.Rows[0]["JobTypeRef_FullName"].ToString();
            // These last three fields are filled here and in GetQBCustomerByFullName, but not in
            // GetWholeQBCustomer.
            q1.listid = dtbl.Rows[0]["ListID"].ToString();
            q1.TermsRefListID = dtbl.Rows[0]["TermsRef_ListID"].ToString();
            q1.PaymentMethodID = dtbl.Rows[0]["PreferredPaymentMethodRef_ListID"].ToString();

            return q1;
        }

        /// <summary>
        /// Same mapping as GetQBCustomerByAccountNum, keyed by the customer's full name.
        /// </summary>
        public QBCustomerSingle GetQBCustomerByFullName(string full_name)
        {
            // Doubling single quotes keeps names such as O'Neil inside the string literal, since
            // this query embeds the value rather than binding a parameter.
            full_name = full_name.Replace("'", "''");
            string query_str = "select * from customer where fullname = '" + full_name + "'";

            DataTable dtbl = new DataTable();
            SqlConnection sql_con = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(query_str, sql_con));
            sda.Fill(dtbl);

            QBCustomerSingle q1 = null;
            if (dtbl.Rows.Count == 0) return q1;

            q1 = new QBCustomerSingle();
            q1.acct_number = dtbl.Rows[0]["AccountNumber"].ToString();
            q1.name = dtbl.Rows[0]["Name"].ToString();
            q1.full_name = dtbl.Rows[0]["FullName"].ToString();
            q1.company_name = dtbl.Rows[0]["CompanyName"].ToString();
            q1.first_name = dtbl.Rows[0]["FirstName"].ToString();
            q1.last_name = dtbl.Rows[0]["LastName"].ToString();
            q1.addr1 = dtbl.Rows[0]["BillAddress_Addr1"].ToString();
            q1.addr2 = dtbl.Rows[0]["BillAddress_Addr2"].ToString();
            q1.addr3 = dtbl.Rows[0]["BillAddress_Addr3"].ToString();
            q1.addr4 = dtbl.Rows[0]["BillAddress_Addr4"].ToString();
            q1.addr5 = dtbl.Rows[0]["BillAddress_Addr5"].ToString();
            q1.state = dtbl.Rows[0]["BillAddress_State"].ToString();
            q1.city = dtbl.Rows[0]["BillAddress_City"].ToString();
            q1.postal = dtbl.Rows[0]["BillAddress_PostalCode"].ToString();
            q1.phone = dtbl.Rows[0]["Phone"].ToString();
            q1.fax = dtbl.Rows[0]["Fax"].ToString();
            q1.email = dtbl.Rows[0]["Email"].ToString();
            q1.contact = dtbl.Rows[0]["Contact"].ToString();
            q1.customer_type_ref = dtbl.Rows[0]["CustomerTypeRef_ListID"].ToString();
            q1.customer_type_ref_full_name = dtbl.Rows[0]["CustomerTypeRef_FullName"].ToString();
            q1.sales_rep_ref = dtbl.Rows[0]["SalesRepRef_ListID"].ToString();
            q1.sales_rep_ref_full_name = dtbl.Rows[0]["SalesRepRef_FullName"].ToString();
            q1.job_type_ref = dtbl.Rows[0]["JobTypeRef_ListID"].ToString();
            q1.job_type_ref_full_name = dtbl.Rows[0]["JobTypeRef_FullName"].ToString();
            q1.listid = dtbl.Rows[0]["ListID"].ToString();
            q1.TermsRefListID = dtbl.Rows[0]["TermsRef_ListID"].ToString();
            q1.PaymentMethodID = dtbl.Rows[0]["PreferredPaymentMethodRef_ListID"].ToString();

            return q1;
        }

        /// <summary>
        /// Writes one invoice: the header first, then each line in list order. An empty line list
        /// produces a header with no lines.
        /// </summary>
        public void MakeInvoices(FinalQBOrder fo, List<FinalQBOrderLines> final_lines)
        {
            // first make invoice header
            MakeQBInvHeader(fo);

            // second, make invoice lines
            for (int j = 0; j < final_lines.Count; j++)
            {
                // Each line is tied to the header through fo.TxnID, which is read only after
                // MakeQBInvHeader has run.
                MakeQBInvLines(fo.TxnID, final_lines[j]);
            }
        }
    }
}
