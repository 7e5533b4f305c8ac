/*
 * Reads lookup and matching data for invoice export from two SQL Server databases. Customer,
 * class, currency, account, tax code, template, sales rep and payment method lists are read
 * through m_qb_conn_str, while mailing years, publications, sales orders and envelope item
 * mappings are read through m_crm_conn_str. Each method builds its own SqlConnection, lets
 * SqlDataAdapter.Fill open and close it, and copies rows column by column into DTOs, so calls
 * share no state beyond the two connection strings. GetQBCustDupl chains the account-number,
 * exact-name and fuzzy customer lookups and stops at the first one that finds anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Finds accounting customers that may correspond to a CRM contact, in three stages. The
        /// first stage matches by account number and returns with oper_flag 0 and name_dupl 0. The
        /// second matches by exact name and returns with oper_flag 0 and name_dupl 1. The third is
        /// a fuzzy name or address search that returns with oper_flag 1 and name_dupl 0, possibly
        /// with an empty list. Callers can therefore tell from the flags which stage produced the
        /// list.
        /// </summary>
        public List<QBCustomerData> GetQBCustDupl(VELNOZO.CRM.Domain.contactdetail ContactDetail, out int oper_flag, out int  name_dupl, VELNOZO.CRM.Service.Contracts.DTO.ContactDetailsBillingDTO billing_data)
        {

            // These defaults are what the caller receives when both exact stages find nothing and
            // the fuzzy search runs.
            oper_flag = 1;
            name_dupl = 0;
            List<VELNOZO.CRM.Utils.QBCustomerData> customers = new List<QBCustomerData>();
            // Compares AccountNumber with the contact id as text, so id 42 matches the string
            // '42'; the returned list holds at most one customer.
            customers = GetQBCustDuplByID(ContactDetail.id);
            if (customers.Count > 0)
            {
                oper_flag = 0;
                name_dupl = 0;
                return customers;
            }
            // Trimmed company name against the Name column; a hit here sets name_dupl to 1,
            // telling the caller the match came from the name rather than the account number.
            customers = GetQBCustDuplByName(ContactDetail.companyname.Trim());
            if (customers.Count > 0)
            {
                oper_flag = 0;
                name_dupl = 1;
                return customers;
            }

            // The fuzzy search uses the company name untrimmed and matches it anywhere inside
            // FullName.
            String search = ContactDetail.companyname;
            String addr = "";
            // The address text comes from billing_data, not from the contact, and is only taken
            // when the contact has an address; billing_data must then be non-null.
            if (ContactDetail.address != null) addr = billing_data.BillAddr;

            String sql_string;
            // A row qualifies when FullName contains the search text, or when @addr is non-empty
            // and any of the five billing address lines starts with it; for example "12 Main"
            // matches "12 Main St". The @addr <> '' guard switches the address branch off when no
            // address was supplied. Only customers with a null AccountNumber are returned, so
            // customers already tied to a CRM id are excluded here.
            sql_string = @"select * from customer 
                              where (FullName like('%' + @search + '%') or (@addr <> '' and (BillAddress_Addr1 like (@addr + '%') " +
                              @" or BillAddress_Addr2 like (@addr + '%') or BillAddress_Addr3 like (@addr + '%') " +
                              @" or BillAddress_Addr4 like (@addr + '%') or BillAddress_Addr5 like (@addr + '%')))) and (AccountNumber is null) order by FullName";

            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql_string, conn);
            cmd.Parameters.AddWithValue("@search", search);
            cmd.Parameters.AddWithValue("@addr", addr);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill opens the closed connection for the query and closes it again afterwards.
            da.Fill(tbl_to_fill);
            // Rows are appended to the list returned by the name stage, which is empty at this
            // point because that stage found nothing.
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                QBCustomerData qb_customer = new QBCustomerData();
                qb_customer.FullName = tbl_to_fill.Rows[i]["FullName"].ToString();
                qb_customer.Addr1 = tbl_to_fill.Rows[i]["BillAddress_Addr1"].ToString();
                qb_customer.Addr2 = tbl_to_fill.Rows[i]["BillAddress_Addr2"].ToString();
                qb_customer.Addr3 = tbl_to_fill.Rows[i]["BillAddress_Addr3"].ToString();
                qb_customer.Addr4 = tbl_to_fill.Rows[i]["BillAddress_Addr4"].ToString();
                qb_customer.Addr5 = tbl_to_fill.Rows[i]["BillAddress_Addr5"].ToString();
                qb_customer.Rep = tbl_to_fill.Rows[i]["SalesRepRef_FullName"].ToString();
                // CustNum stays blank because the query only returns rows with a null
                // AccountNumber; unlike the exact lookups, this path does not fill the sales tax
                // code fields.
                qb_customer.CustNum = "";
                qb_customer.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                customers.Add(qb_customer);
            }
            return customers;

        }
        /// <summary>
        /// Exact match on the Name column, with null treated as an empty string. When several rows
        /// match, only the first row is read, so the list holds zero or one customer.
        /// </summary>
        public List<QBCustomerData> GetQBCustDuplByName(String name)
        {

            List<VELNOZO.CRM.Utils.QBCustomerData> customers = new List<QBCustomerData>();
            String sql_string;
            sql_string = @"select * from customer where Name = @name";
            DataTable tbl_to_fill = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql_string, conn);
            cmd.Parameters.AddWithValue("@name", name ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(tbl_to_fill);
            // An empty list is the signal GetQBCustDupl uses to move on to the next stage.
            if (tbl_to_fill.Rows.Count == 0) return customers;

            QBCustomerData qb_customer = new QBCustomerData();
            qb_customer.FullName = tbl_to_fill.Rows[0]["FullName"].ToString();
            qb_customer.Addr1 = tbl_to_fill.Rows[0]["BillAddress_Addr1"].ToString();
            qb_customer.Addr2 = tbl_to_fill.Rows[0]["BillAddress_Addr2"].ToString();
            qb_customer.Addr3 = tbl_to_fill.Rows[0]["BillAddress_Addr3"].ToString();
            qb_customer.Addr4 = tbl_to_fill.Rows[0]["BillAddress_Addr4"].ToString();
            qb_customer.Addr5 = tbl_to_fill.Rows[0]["BillAddress_Addr5"].ToString();
            qb_customer.Rep = tbl_to_fill.Rows[0]["SalesRepRef_FullName"].ToString();
            // A null AccountNumber reads back as an empty string through ToString on DBNull.
            qb_customer.CustNum = tbl_to_fill.Rows[0]["AccountNumber"].ToString();
            qb_customer.ListID = tbl_to_fill.Rows[0]["ListID"].ToString();

            // The sales tax code reference is copied only on the exact-match paths, so callers can
            // reuse it for the matched customer.
            qb_customer.SalesTaxCode = tbl_to_fill.Rows[0]["SalesTaxCodeRef_ListID"].ToString(); 
            qb_customer.SalesTaxCodeName = tbl_to_fill.Rows[0]["SalesTaxCodeRef_FullName"].ToString(); 

            customers.Add(qb_customer);
            return customers;

        }
        /// <summary>
        /// Looks a customer up by AccountNumber equal to the integer's decimal text and reads only
        /// the first matching row. The result has the same shape as GetQBCustDuplByName.
        /// </summary>
        public List<QBCustomerData> GetQBCustDuplByID(int id)
        {

            List<VELNOZO.CRM.Utils.QBCustomerData> customers = new List<QBCustomerData>();
            String sql_string;
            sql_string = @"select * from customer where AccountNumber = '" + id.ToString() + "'";
            DataTable tbl_to_fill = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            // No row gives an empty list rather than null.
            if (tbl_to_fill.Rows.Count == 0) return customers;

            QBCustomerData qb_customer = new QBCustomerData();
            qb_customer.FullName = tbl_to_fill.Rows[0]["FullName"].ToString();
            qb_customer.Addr1 = tbl_to_fill.Rows[0]["BillAddress_Addr1"].ToString();
            qb_customer.Addr2 = tbl_to_fill.Rows[0]["BillAddress_Addr2"].ToString();
            qb_customer.Addr3 = tbl_to_fill.Rows[0]["BillAddress_Addr3"].ToString();
            qb_customer.Addr4 = tbl_to_fill.Rows[0]["BillAddress_Addr4"].ToString();
            qb_customer.Addr5 = tbl_to_fill.Rows[0]["BillAddress_Addr5"].ToString();
            qb_customer.Rep = tbl_to_fill.Rows[0]["SalesRepRef_FullName"].ToString();
            qb_customer.CustNum = tbl_to_fill.Rows[0]["AccountNumber"].ToString();
            qb_customer.ListID = tbl_to_fill.Rows[0]["ListID"].ToString();

            qb_customer.SalesTaxCode = tbl_to_fill.Rows[0]["SalesTaxCodeRef_ListID"].ToString();
            qb_customer.SalesTaxCodeName = tbl_to_fill.Rows[0]["SalesTaxCodeRef_FullName"].ToString();

            customers.Add(qb_customer);
            return customers;
        }
        /// <summary>
        /// Returns the ListID and FullName of the first row in the given table whose FullName
        /// equals the trimmed key, or null when there is none. The table name is placed into the
        /// FROM clause as text, and key must be non-null because it is trimmed.
        /// </summary>
        private QBReferences GetQBCustomerReference(String table, String key, String company = "")
        {

            String sql_string;
          
            sql_string = @"select * from " + table + @" where FullName = @key @compparam_str";
            // The company text replaces the placeholder before the command is built, so it is
            // never sent as a parameter; it must be SQL that continues the WHERE clause, such as a
            // leading "and" condition. The default empty string simply removes the placeholder.
            String sql_string1 = sql_string.Replace("@compparam_str", company);
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql_string1, conn);
            cmd.Parameters.AddWithValue("@key", key.Trim());
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(tbl_to_fill);
            // Callers receive null when nothing matches and must check for it before using ListID.
            if (tbl_to_fill.Rows.Count == 0) return null;
            QBReferences qb_ref = new QBReferences();
            qb_ref.ListID = tbl_to_fill.Rows[0]["ListID"].ToString();
            qb_ref.FullName = tbl_to_fill.Rows[0]["FullName"].ToString();
            return qb_ref;

        }
        /// <summary>
        /// Matches on the Initial column instead of FullName, and FullName in the result holds the
        /// initial. This matches GetReps, which exposes Initial as the display name.
        /// </summary>
        private QBReferences GetQBCustomerReferenceRep(String table, String key)
        {

            String sql_string;

            sql_string = @"select * from " + table + " where Initial = @key"; DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql_string, conn);
            cmd.Parameters.AddWithValue("@key", key.Trim());
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(tbl_to_fill);
            if (tbl_to_fill.Rows.Count == 0) return null;
            QBReferences qb_ref = new QBReferences();
            qb_ref.ListID = tbl_to_fill.Rows[0]["ListID"].ToString();
            qb_ref.FullName = tbl_to_fill.Rows[0]["Initial"].ToString();
            
            return qb_ref;

        }
        /// <summary>
        /// Same pattern as GetQBCustomerReference, but keyed on the Name column, with FullName in
        /// the result holding that Name.
        /// </summary>
        private QBReferences GetQBCustomerReferenceTax(String table, String key, String company = "")
        {

            String sql_string;

            sql_string = @"select * from " + table + @" where Name = @key @compparam_str";
            String sql_string1 = sql_string.Replace("@compparam_str", company);
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql_string1, conn);
            cmd.Parameters.AddWithValue("@key", key.Trim());
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(tbl_to_fill);
            if (tbl_to_fill.Rows.Count == 0) return null;
            QBReferences qb_ref = new QBReferences();
            qb_ref.ListID = tbl_to_fill.Rows[0]["ListID"].ToString();
            qb_ref.FullName = tbl_to_fill.Rows[0]["Name"].ToString();
            return qb_ref;

        }
        /// <summary>
        /// Lists the mailing years from the CRM database and reports through curr which of them is
        /// flagged as current.
        /// </summary>
        public List<ExpQBInvoicesMailingsYear> GetQNInvlicesYear(out int curr)
        {
            List<ExpQBInvoicesMailingsYear> years = new List<ExpQBInvoicesMailingsYear>();

            String sql_string;
            sql_string = @"select * from mailingyear";
            curr = 0;
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesMailingsYear year = new ExpQBInvoicesMailingsYear();
                // ID is the 1-based position in the result, not a database key; with no ORDER BY,
                // the position follows whatever order the server returns.
                year.ID = i + 1;
                // Convert.ToInt32 throws if mailingYear is empty or not numeric.
                year.Year = Convert.ToInt32(tbl_to_fill.Rows[i]["mailingYear"].ToString());
                // The Curr flag is compared case-insensitively; if several rows are flagged, the
                // last one read wins, and if none is flagged curr stays 0.
                if (tbl_to_fill.Rows[i]["Curr"].ToString().ToUpper() == "Y") curr = Convert.ToInt32(tbl_to_fill.Rows[i]["mailingYear"].ToString());
                years.Add(year);
            }
            return years;
        }
        /// <summary>
        /// Returns each distinct publication that has a release scheduled in the given year, sorted
        /// by publication name.
        /// </summary>
        public List<ExpQBInvoicesPublications> GetQBPublicationByYear(int year)
        {
            List<ExpQBInvoicesPublications> publications = new List<ExpQBInvoicesPublications>();
            String sql_string;
            // The left joins keep schedule rows whose publication or company is missing; their
            // name and short name then read back as empty strings. The year is an int, so only
            // digits and a sign enter the query text.
            sql_string = @"select distinct rs.publication_id, pub.name, c.companyName, c.companyShortName " +
                  @" from releaseschedule rs 
                  left join publications pub on pub.id = rs.publication_id
                  left join company c on c.companyId = pub.companyId
                  where mailingYear = " + year.ToString() + " order by name";
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesPublications publ = new ExpQBInvoicesPublications();
                // publication_id comes from releaseschedule and is parsed from text, so a null
                // value would make Convert.ToInt32 throw.
                publ.PublID = Convert.ToInt32(tbl_to_fill.Rows[i]["publication_id"].ToString());
                publ.Name = tbl_to_fill.Rows[i]["name"].ToString();
                publ.Company = tbl_to_fill.Rows[i]["companyShortName"].ToString();
                publications.Add(publ);
            }
            return publications;
        }
        /// <summary>
        /// Loads magazine order lines as invoice rows. With flag 0 it selects by sales header,
        /// year, month and publication; with any other flag it selects the explicit order ids in
        /// ids and ignores year, header_id and publ_id. month and month_str are copied onto every
        /// row in both modes.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetMagazinesOrders(int year, int header_id, int publ_id, int month, String month_str, int flag, String ids)
        {
            List<ExpQBInvoicesOrders> magazinesorders = new List<ExpQBInvoicesOrders>();
            String sql_string = "";
            if (flag == 0)
            {
                // Subtotal is circulation times rate. The tax column multiplies the subtotal by
                // 0.05 when release_day is 'GST' and by 0.13 otherwise, and total adds the two.
                // For example, circulation 1000 at rate 0.25 gives subtotal 250, tax 12.5 and
                // total 262.5 on the 'GST' branch, or tax 32.5 and total 282.5 on the other.
                // Cancelled contracts and release_id -1 are excluded in this mode.
                sql_string = @"select sd.id, sd.contractCanceled,sd.reasonCanceled, rs.displaycode, rs.release_month, a.adsizedesc, pr.page, sd.EnterBy,
	rs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal, 
                        Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End as gst, 
                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End) as total, sd.depostit, sd.balance, sd.exclusive, sd.coverlogo, sd.contractLength, sd.runOut  
	,mg.mailingname, rs.mailingnum, (pt_text + '-' + ptd_text) as paymentdisplaytext, sd.entry_date, signedcontract, contractdate, contractNumber, trackingNumber,trackingNumberINT, sd.cleapDeals,sd.overwritecom,sd.sales_division, sd.date_cancelled,pm.PaymentMethod, sd.PaymentMethodID, sd.acct_note, sd.mag_sales_modify_date
	from salesdetails sd inner join 
	adsize a on sd.adsize = a.adsize inner join 
	releaseschedule rs on rs.id = sd.release_id inner join
	pagerequest pr on pr.id = sd.pagerequest inner join 
	mailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join 
	paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join 
	paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
	left join PaymentMethod pm on pm.ID = sd.PaymentMethodID
	where sd.salesheader_id = @headerparam and sd.mailingyear = @yearparam 
	and sd.release_id <> -1 and rs.release_month_num = @monthparam and (sd.contractCanceled is null or sd.contractCanceled = '') and rs.publication_id = @publparam order by rs.displaycode";
                // The placeholders are replaced with integer text rather than bound as parameters,
                // so the command carries no parameters. The replacement order does not matter
                // because no placeholder name contains another.
                sql_string = sql_string.Replace("@yearparam", year.ToString());
                sql_string = sql_string.Replace("@headerparam", header_id.ToString());
                sql_string = sql_string.Replace("@monthparam", month.ToString());
                sql_string = sql_string.Replace("@publparam", publ_id.ToString());
            }
            else
            {
                int id_value;
                // Keeps only the comma-separated entries that parse as integers, after trimming;
                // for example " 12, x,7" becomes "12,7". A null ids string is treated as empty.
                String safe_ids = String.Join(",", (ids ?? "").Split(',').Select(x => x.Trim()).Where(x => int.TryParse(x, out id_value)));
                // This mode returns the listed orders whether or not their contracts are
                // cancelled, because there is no contractCanceled filter.
                sql_string = @"select sd.id, sd.contractCanceled,sd.reasonCanceled, rs.displaycode, rs.release_month, a.adsizedesc, pr.page, sd.EnterBy,
	rs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal, 
                        Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End as gst, 
                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End) as total, sd.depostit, sd.balance, sd.exclusive, sd.coverlogo, sd.contractLength, sd.runOut  
	,mg.mailingname, rs.mailingnum, (pt_text + '-' + ptd_text) as paymentdisplaytext, sd.entry_date, signedcontract, contractdate, contractNumber, trackingNumber,trackingNumberINT, sd.cleapDeals,sd.overwritecom,sd.sales_division, sd.date_cancelled,pm.PaymentMethod, sd.PaymentMethodID, sd.acct_note, sd.mag_sales_modify_date
	from salesdetails sd inner join 
	adsize a on sd.adsize = a.adsize inner join 
	releaseschedule rs on rs.id = sd.release_id inner join
	pagerequest pr on pr.id = sd.pagerequest inner join 
	mailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join 
	paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join 
	paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
	left join PaymentMethod pm on pm.ID = sd.PaymentMethodID
    where sd.id in(" + safe_ids + ")  order by rs.displaycode";


            }
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                // value is reused as scratch text for each nullable column, and each empty string
                // becomes zero or null.
                String value = "";

                ExpQBInvoicesOrders order = new ExpQBInvoicesOrders();
                // id is the salesdetails key, so it is expected to be non-null for every row.
                order.OrderID = Convert.ToInt32(tbl_to_fill.Rows[i]["id"].ToString());
                // DataRow column lookup falls back to a case-insensitive match, so
                // "ContractNumber" finds the contractNumber column.
                order.OrderNum = tbl_to_fill.Rows[i]["ContractNumber"].ToString();
                order.Tracking = tbl_to_fill.Rows[i]["trackingNumber"].ToString();
                order.Mailing = tbl_to_fill.Rows[i]["displaycode"].ToString();
                order.Size = tbl_to_fill.Rows[i]["adsizedesc"].ToString();
                order.Page = tbl_to_fill.Rows[i]["page"].ToString();
                value = tbl_to_fill.Rows[i]["circulation"].ToString();
                if (value.Trim() == String.Empty) { order.QTY = 0; }
                else
                {
                    // Circulation is parsed as a decimal and then truncated to int, so 1500.9
                    // becomes a QTY of 1500.
                    Decimal value_d = Convert.ToDecimal(value.Trim());
                    order.QTY = (int)value_d;
                }
                // Magazine lines carry no PO or solo quantities or rates, so these are fixed at
                // zero.
                order.POQTY = 0;
                order.SoloQTY = 0;

                value = tbl_to_fill.Rows[i]["rate"].ToString().Trim();
                if (value == String.Empty) { order.Rate = Decimal.Zero; }
                else { order.Rate = Convert.ToDecimal(value); }
                order.PORate = Decimal.Zero;
                order.SoloRate = Decimal.Zero;

                value = tbl_to_fill.Rows[i]["gst"].ToString();
                // An empty tax value zeroes both GST and TaxPr; TaxPr is recomputed below whenever
                // the subtotal is present.
                if (value.Trim() == String.Empty) { order.GST = Decimal.Zero; order.TaxPr = 0; }
                else { order.GST = Convert.ToDecimal(value.Trim()); }

                value = tbl_to_fill.Rows[i]["subtotal"].ToString();
                if (value.Trim() == String.Empty) { order.SubTotal = Decimal.Zero; order.TaxPr = 0; }
                else
                {
                    order.SubTotal = Convert.ToDecimal(value.Trim());
                    Decimal tax_pr;
                    // The zero check avoids a DivideByZeroException for lines whose subtotal is 0.
                    tax_pr = 0; if (order.SubTotal == Decimal.Zero) { tax_pr = 0; }
                    else
                    {
                        // TaxPr is the tax as a percentage of the subtotal; for example 12.5 * 100
                        // / 250 gives 5, and 32.5 * 100 / 250 gives 13.
                        tax_pr = (order.GST * 100) / order.SubTotal;
                    }
                    // The cast truncates, so a ratio of 4.99 becomes 4.
                    order.TaxPr = (int)tax_pr;
                }
                // Magazine lines are invoiced without shipping.
                order.Shipping = Decimal.Zero;

                value = tbl_to_fill.Rows[i]["total"].ToString();
                if (value.Trim() == String.Empty) { order.Total = Decimal.Zero; }
                else { order.Total = Convert.ToDecimal(value.Trim()); }

                // The month comes from the arguments, not from the row, so in id mode the caller
                // must pass the month it wants shown.
                order.MonthNum = month;
                order.MonthName = month_str;
                // Type "M" marks these rows as magazine orders, and ItemMap starts empty.
                order.Type = "M";
                order.ItemMap = "";
                order.PaymentType = tbl_to_fill.Rows[i]["paymentdisplaytext"].ToString();
                order.PaymentMethod = tbl_to_fill.Rows[i]["PaymentMethod"].ToString();
                // The date round-trips through text; DataRow.ToString and Convert.ToDateTime both
                // use the current culture, and an empty value leaves EntryDate null.
                value = tbl_to_fill.Rows[i]["entry_date"].ToString();
                if (value.Trim() == String.Empty)
                {
                    order.EntryDate = null;
                }
                else
                {
                    order.EntryDate = Convert.ToDateTime(value.Trim());
                }


                magazinesorders.Add(order);
            }
            return magazinesorders;
        }
        /// <summary>
        /// Concatenates two order lists. The list from GetInsEnvOrders is extended in place with
        /// the rows from GetCovEnvOrders and then returned, so those insert-envelope rows come
        /// first.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetEnvOrders(int year, int header_id, int publ_id, int month, String month_str)
        {
            List<ExpQBInvoicesOrders> envelopeorders = GetInsEnvOrders(year, header_id, publ_id, month, month_str);
            List <ExpQBInvoicesOrders> covenvelopeorders = GetCovEnvOrders(year, header_id, publ_id, month, month_str);
            for (int i = 0; i < covenvelopeorders.Count; i++)
            {
                envelopeorders.Add(covenvelopeorders[i]);
            }
            return envelopeorders;
        }
        /// <summary>
        /// Searches the class table for FullName containing the search text. A null search becomes
        /// an empty string, which matches every class through LIKE '%%'.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetIssues(String search)
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string;
            sql_string = @"select ListID, FullName from class where FullName like('%' + @search + '%') order by FullName";
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql_string, conn);
            cmd.Parameters.AddWithValue("@search", search ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["FullName"].ToString();
                issues.Add(issue);
            }
            return issues;
        }

        // the currencies of the QuickBooks company file
        public List<ExpQBInvoicesOrdersLinesIssue> GetCurrency()
        {
            List<ExpQBInvoicesOrdersLinesIssue> currencies = new List<ExpQBInvoicesOrdersLinesIssue>();
            DataTable tbl_to_fill = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            // Currencies expose Name rather than FullName, and that Name is stored into the Name
            // field of the DTO.
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand("select ListID, Name from currency order by Name", conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue currency = new ExpQBInvoicesOrdersLinesIssue();
                currency.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                currency.Name = tbl_to_fill.Rows[i]["Name"].ToString();
                currencies.Add(currency);
            }
            return currencies;
        }

        /// <summary>
        /// Maps a CRM size id to an accounting item. It returns the item's ListID and passes back
        /// its full name through full_name, both empty strings when no mapping row exists; only the
        /// first row is read when several exist.
        /// </summary>
        public String GetEnvMapData(int id, out  String full_name)
        {
            full_name = "";
            String list_id = "";
            String sql_string;
            
            // id is an int, so only its decimal text enters the query.
            sql_string = @"select QBListID, QBItemFullName from envqbitemsmap where CRMSizeID = " + id.ToString();
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            if (tbl_to_fill.Rows.Count == 0)
            {
                full_name = "";
                return list_id;
            }

            list_id = tbl_to_fill.Rows[0]["QBListID"].ToString();
            full_name = tbl_to_fill.Rows[0]["QBItemFullName"].ToString();
            return list_id;
        }

        /// <summary>
        /// Reads ListID and FullName pairs from the named table, which must have those columns and,
        /// when isactive is true, an isactive column. With isactive set to false, inactive entries
        /// are included as well.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetIssues1(String table, bool isactive=true)
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string="";
            if (isactive)
            {
                sql_string = @"select ListID, FullName from " + table + " where isactive = 1 order by FullName";
            }
            else
            {
                sql_string = @"select ListID, FullName from " + table + " order by FullName";
            }
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["FullName"].ToString();
                issues.Add(issue);
            }
            return issues;
        }
        /// <summary>
        /// Returns only accounts whose AccountType is AccountsReceivable; the rows are sorted by
        /// FullName, but the Name column is what appears in the result.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetIssues1Account()
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string = "";
            
                sql_string = @"select ListID, Name from account where AccountType = 'AccountsReceivable' order by FullName";
            
            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["Name"].ToString();
                issues.Add(issue);
            }
            return issues;
        }
        /// <summary>
        /// Active sales tax codes. Desc is bracketed because DESC is a reserved word in SQL.
        /// Description joins the name and the description with two spaces, so Name "S" with Desc
        /// "Standard" gives "S  Standard".
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetTaxCodes()
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string = "";

            sql_string = @"select ListID, Name, [Desc] from salestaxcode where isactive = 1 order by Name";

            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["Name"].ToString();
                issue.Description = issue.Name + "  " + tbl_to_fill.Rows[i]["Desc"].ToString();
                issues.Add(issue);
            }
            return issues;
        }

        /// <summary>
        /// Only templates whose TemplateType is 'Invoice' are listed, sorted by name.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetTemplates()
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string = "";

            sql_string = @"select ListID, Name from template where TemplateType = 'Invoice' order by Name";

            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["Name"].ToString();
                issues.Add(issue);
            }
            return issues;
        }

        /// <summary>
        /// Active sales reps sorted by full name. Name holds the rep's Initial and Description
        /// holds the full name, the same Initial that GetQBCustomerReferenceRep uses as its key.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetReps()
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string = "";

            sql_string = @"select ListID, Initial, SalesRepEntityRef_FullName from salesrep where isactive = 1 order by SalesRepEntityRef_FullName";

            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["Initial"].ToString();
                issue.Description = tbl_to_fill.Rows[i]["SalesRepEntityRef_FullName"].ToString();
                issues.Add(issue);
            }
            return issues;
        }

        /// <summary>
        /// Active payment methods from the accounting database; these are separate from the CRM
        /// PaymentMethod table joined in GetMagazinesOrders.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> GetPayMethods()
        {
            List<ExpQBInvoicesOrdersLinesIssue> issues = new List<ExpQBInvoicesOrdersLinesIssue>();

            String sql_string = "";

            sql_string = @"select ListID, Name from paymentmethod where isactive = 1 order by Name";

            DataTable tbl_to_fill = new DataTable();

            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn));
            da.Fill(tbl_to_fill);
            for (int i = 0; i < tbl_to_fill.Rows.Count; i++)
            {
                ExpQBInvoicesOrdersLinesIssue issue = new ExpQBInvoicesOrdersLinesIssue();
                issue.ListID = tbl_to_fill.Rows[i]["ListID"].ToString();
                issue.Name = tbl_to_fill.Rows[i]["Name"].ToString();
                issues.Add(issue);
            }
            return issues;
        }
    }
}
