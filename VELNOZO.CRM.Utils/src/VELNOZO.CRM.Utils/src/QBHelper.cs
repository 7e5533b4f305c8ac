/*
 * Moves invoice data between the CRM databases and the QB database (m_qb_conn_str). One path reads
 * a magazine order from CRM into an ExpQBInvoicesOrders row. Another rewrites an existing QB
 * invoice: it updates the header, deletes every line stored under the TxnID and recreates the
 * lines. MakeInvoicesBatch writes a new header and then its lines. The other methods find invoices
 * and lines by the CRM ids kept in the line custom fields, change their status, delete them, and
 * retag cover lines once CRM has a cover order id for them.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Reads one magazine sales detail by id and maps it to an ExpQBInvoicesOrders row, or
        /// returns null when nothing matches. The query uses inner joins to adsize,
        /// releaseschedule, pagerequest and mailinggroup, so a detail that lacks any of those rows
        /// also yields null.
        /// </summary>
        public ExpQBInvoicesOrders GetMagazinesOrders1(string orderid)
        {
            List<ExpQBInvoicesOrders> m_list_ecos = new List<ExpQBInvoicesOrders>();
            // Tax is computed in SQL as 5% of circulation × rate when release_day is 'GST', and
            // 13% otherwise. For circulation 1000 at rate 0.25 the subtotal is 250, gst is 12.5 or
            // 32.5, and total is 262.5 or 282.5.
            string s_q = "select sd.id, sd.contractCanceled,sd.reasonCanceled, rs.displaycode, rs.release_month as MName, rs.release_month_num as MNum, a.adsizedesc, pr.page, sd.EnterBy,\r\n\trs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal, \r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End as gst, \r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End) as total, sd.depostit, sd.balance, sd.exclusive, sd.coverlogo, sd.contractLength, sd.runOut  \r\n\t,mg.mailingname, rs.mailingnum, (pt_text + '-' + ptd_text) as paymentdisplaytext, sd.entry_date, signedcontract, contractdate, contractNumber, trackingNumber,trackingNumberINT, sd.cleapDeals,sd.overwritecom,sd.sales_division, sd.date_cancelled,pm.PaymentMethod, sd.PaymentMethodID, sd.acct_note, sd.mag_sales_modify_date\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\n\tleft join PaymentMethod pm on pm.ID = sd.PaymentMethodID where sd.id = @orderid";
            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(s_q, cn);
            cmd.Parameters.AddWithValue("@orderid", orderid);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);
            for (Int32 i = 0; i < t.Rows.Count; i++)
            {
                // Scratch text reused for each nullable column; a NULL column reads back as an
                // empty string through ToString.
                String s_i = "";

                ExpQBInvoicesOrders foo = new ExpQBInvoicesOrders();

                t.Rows[i]["id"].ToString();
                foo.OrderID = Convert.ToInt32(t.Rows[i]["id"].ToString());


                foo.OrderNum = t.Rows[i]["ContractNumber"].ToString();
                foo.Tracking = t.Rows[i]["trackingNumber"].ToString();
                foo.Mailing = t.Rows[i]["displaycode"].ToString();
                foo.Size = t.Rows[i]["adsizedesc"].ToString();
                foo.Page = t.Rows[i]["page"].ToString();

                // Circulation can arrive with decimals. The cast truncates toward zero, so 1500.75
                // gives QTY 1500, and an empty value gives 0.
                s_i = t.Rows[i]["circulation"].ToString();
                if (s_i.Trim() == String.Empty)
                {
                    foo.QTY = 0;
                }
                else
                {
                    Decimal d_i = Convert.ToDecimal(s_i.Trim());
                    foo.QTY = (Int32)d_i;
                }

                // This mapping sets print-only and solo quantities and rates to zero; only the
                // main quantity and rate are filled.
                foo.POQTY = 0;
                foo.SoloQTY = 0;


                // An empty rate becomes zero; any other text is parsed with the current culture.
                s_i = t.Rows[i]["rate"].ToString().Trim();
                if (s_i == String.Empty)
                {
                    foo.Rate = decimal.Zero;
                }
                else
                {
                    foo.Rate = Convert.ToDecimal(s_i);
                }
                foo.PORate = decimal.Zero;
                foo.SoloRate = decimal.Zero;


                // GST has to be read before SubTotal, because the tax percentage computed below
                // divides foo.GST by the subtotal.
                s_i = t.Rows[i]["gst"].ToString();
                if (s_i.Trim() == String.Empty)
                {
                    foo.GST = decimal.Zero;
                    foo.TaxPr = 0;
                }
                else
                {
                    foo.GST = Convert.ToDecimal(s_i.Trim());
                }

                // An empty subtotal forces TaxPr to 0 and skips the division entirely.
                s_i = t.Rows[i]["subtotal"].ToString();
                if (s_i.Trim() == String.Empty)
                {
                    foo.SubTotal = decimal.Zero;
                    foo.TaxPr = 0;
                }
                else
                {
                    foo.SubTotal = Convert.ToDecimal(s_i.Trim());
                    Decimal d_taxpr;
                    d_taxpr = 0;
                    if (foo.SubTotal == Decimal.Zero)
                    {
                        d_taxpr = 0;
                    }
                    else
                    {
                        // The tax percentage is GST as a share of the subtotal, truncated to a
                        // whole number: 32.5 on 250 gives 13, and 12.5 on 250 gives 5. A zero
                        // subtotal gives 0 instead of dividing by zero.
                        d_taxpr = foo.GST * 100 / foo.SubTotal;
                    }
                    foo.TaxPr = (Int32)d_taxpr;
                }

                foo.Shipping = decimal.Zero;

                s_i = t.Rows[i]["total"].ToString();
                if (s_i.Trim() == String.Empty)
                {
                    foo.Total = decimal.Zero;
                }
                else
                {
                    foo.Total = Convert.ToDecimal(s_i.Trim());
                }

                // MNum is converted without an empty check, so a NULL release_month_num raises
                // FormatException here.
                foo.MonthNum = Convert.ToInt32(t.Rows[i]["MNum"].ToString());
                foo.MonthName = t.Rows[i]["MName"].ToString();
                // Every row built here gets Type "M" and an empty ItemMap.
                foo.Type = "M";
                foo.ItemMap = "";
                foo.PaymentType = t.Rows[i]["paymentdisplaytext"].ToString();
                foo.PaymentMethod = t.Rows[i]["PaymentMethod"].ToString();

                // A NULL entry_date leaves EntryDate null. Otherwise the text form is parsed back
                // with the current culture.
                s_i = t.Rows[i]["entry_date"].ToString();
                if (s_i.Trim() == String.Empty)
                {
                    foo.EntryDate = null;
                }
                else
                {
                    foo.EntryDate = Convert.ToDateTime(s_i.Trim());
                }

                m_list_ecos.Add(foo);

            }

            return m_list_ecos.FirstOrDefault();
        }

        /// <summary>
        /// Loads the header fields of a QB invoice by TxnID into a new FinalQBOrder. When no
        /// invoice matches, every field keeps its default, TxnID included.
        /// </summary>
        public FinalQBOrder GetOrderDataByTxnID(string txn_id)
        {

            FinalQBOrder foo = new FinalQBOrder();

            String s_q = "select * from invoice where TxnID = @txn_id";


            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(s_q, cn);
            cmd.Parameters.AddWithValue("@txn_id", txn_id ?? String.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);
            for (Int32 i = 0; i < t.Rows.Count; i++)
            {
                foo.ClassRef_ListID = t.Rows[0]["ClassRef_ListID"].ToString();
                foo.ARAccountRef_ListID = t.Rows[0]["ARAccountRef_ListID"].ToString();
                foo.TemplateRef_ListID = t.Rows[0]["TemplateRef_ListID"].ToString();
                foo.DueDate = t.Rows[0]["DueDate"].ToString();
                foo.TermsRef_ListID = t.Rows[0]["TermsRef_ListID"].ToString();
                foo.CurrencyRefListID = t.Rows[0]["CurrencyRef_ListID"].ToString();
                foo.CustomerSalesTaxCodeRef_ListID = t.Rows[0]["CustomerSalesTaxCodeRef_ListID"].ToString();
                // CustomField2, CustomField7 and CustomField4 hold month, payment method and
                // pre-printed values. UpdateQBInvHeader writes Month back to CustomField2 and
                // PrePrinted back to CustomField4.
                foo.Month = t.Rows[0]["CustomField2"].ToString();
                foo.PaymentMethod = t.Rows[0]["CustomField7"].ToString();
                foo.PrePrinted = t.Rows[0]["CustomField4"].ToString();
                foo.TxnID = txn_id;

                foo.Status = t.Rows[0]["Status"].ToString();

                foo.RefNum = t.Rows[0]["RefNumber"].ToString();
            }

            return foo;
        }

        /// <summary>
        /// Rewrites an existing invoice in three steps: update the header, delete every line under
        /// fo.TxnID, then call MakeQBInvLines once per entry of final_lines in list order. The
        /// header and delete steps rethrow after showing the error, so a failure stops the sequence
        /// before later steps run. Each of those steps uses its own connection and commits alone.
        /// An empty final_lines leaves the invoice with no lines.
        /// </summary>
        public void UpdInvoices(FinalQBOrder fo, List<FinalQBOrderLines> final_lines)
        {

            UpdateQBInvHeader(fo);

            DeleteQNInvLines(fo.TxnID);

            for (Int32 i = 0; i < final_lines.Count; i++)
            {
                MakeQBInvLines(fo.TxnID, final_lines[i]);
            }

        }
        private void UpdateInvoiceLines(String idkey, FinalQBOrderLines final_lines)
        {


        }
        /// <summary>
        /// Deletes all lines whose idkey equals the invoice TxnID; a null id is sent as an empty
        /// string. Errors are shown in a message box, the connection is closed, and the exception
        /// is rethrown.
        /// </summary>
        private void DeleteQNInvLines(String idkey)
        {
            string s_query = "delete from invoicelinedetail where idkey = @idkey";
            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cmd.Parameters.AddWithValue("@idkey", idkey ?? String.Empty);
            cn.Open();
            cmd.CommandText = s_query;
            try
            {
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                cn.Close();
                throw;
            }
            cn.Close();
        }

        /// <summary>
        /// Overwrites the invoice header row identified by fo.TxnID with the values carried in fo.
        /// </summary>
        private void UpdateQBInvHeader(FinalQBOrder fo)
        {

            String s_stat = "";
            // An invoice whose Status is "ADD" keeps that status. Any other value, null included,
            // appends Status = 'UPDATE' to the SET list. This fragment is a fixed literal, spliced
            // in by text replacement before parameters are bound.
            if (fo.Status != "ADD")
            {
                s_stat = ", Status = 'UPDATE' ";
            }
            else
            {
                s_stat = "";
            }

            String s_id = fo.TxnID;


            Object s_cur = String.Empty;
            Object s_cur_name = String.Empty;
            String s_curr_rate = "";
            // These checks compare against the text "null", not a C# null. That text stores a
            // database NULL, whereas a real null reference is stored as an empty string through
            // the ?? fallbacks.
            if (fo.CurrencyRefListID == "null")
            {
                s_cur = DBNull.Value;
                s_cur_name = DBNull.Value;
            }
            else
            {
                s_cur = fo.CurrencyRefListID ?? String.Empty;
                s_cur_name = fo.CurrencyRef_FullName ?? String.Empty;
                s_curr_rate = fo.ExchangeRate.ToString();
            }

            Object s_pam = DBNull.Value;
            if (fo.PaymentMethod == "null")
            {
                s_pam = DBNull.Value;
            }
            else
            {
               s_pam = DBNull.Value;
            }

            Object s_preprinted;
            if (fo.PrePrinted == "null")
            {
                s_preprinted = DBNull.Value;
            }
            else
            {
                s_preprinted = fo.PrePrinted ?? String.Empty;
            }

            Object s_tracking;
            if (fo.Tracking == "null")
            {
                s_tracking = DBNull.Value;
            }
            else
            {
                s_tracking = fo.Tracking ?? String.Empty;
            }

            // TimeModified is sent as text: year/month/day, then a 12-hour time. The "/" separator
            // and the AM/PM designator both come from the current culture.
            string s_mod = DateTime.Now.ToString("yyyy/MM/dd h:mm tt");

            // Parameter names do not always match their columns: @CustomField6param fills
            // CustomField2 (Month), @CustomField8param fills CustomField4 (PrePrinted), and
            // @CustomField11param fills CustomField5 (Tracking).
            String s_query = @"update invoice set CustomerRef_ListID = @CustomerRef_ListIDparam, CustomerRef_FullName = @CustomerRef_FullNameparam, ClassRef_LIstID = @ClassRef_ListIDparam, ClassRef_FullName = @ClassRef_FullNameparam, 
                                ARAccountRef_ListID = @ARAccountRef_ListIDparam, ARAccountRef_FullName = @ARAccountRef_FullNameparam, TemplateRef_ListID = @TemplateRef_ListIDparam,  TemplateRef_FullName = @TemplateRef_FullNameparam,
                                BillAddress_Addr1 = @BillAddress_Addr1param, BillAddress_Addr2 = @BillAddress_Addr2param, BillAddress_Addr3 = @BillAddress_Addr3param, BillAddress_Addr4 = @BillAddress_Addr4param, BillAddress_Addr5 = @BillAddress_Addr5param, 
                                BillAddress_City = @BillAddress_Cityparam, BillAddress_State = @BillAddress_Stateparam, BillAddress_PostalCode = @BillAddress_PostalCodeparam, 
                                TermsRef_ListID = @TermsRef_ListIDparam, TermsRef_FullName = @TermsRef_FullNameparam, TimeModified = @TimeModifiedparam, SalesRepRef_ListID = @SalesRepRef_ListIDparam, SalesRepRef_FullName = @SalesRepRef_FullNameparam, 
                                Subtotal = @Subtotalparam, SalesTaxPercentage = @SalesTaxPercentageparam, SalesTaxTotal = @SalesTaxTotalparam,  CurrencyRef_ListID = @CurrencyRef_ListIDparam, CurrencyRef_FullName = @CurrencyRef_FullNameparam, 
                                CustomerSalesTaxCodeRef_ListID = @CustomerSalesTaxCodeRef_ListIDparam, CustomerSalesTaxCodeRef_FullName = @CustomerSalesTaxCodeRef_FullNameparam, CustomField2 = @CustomField6param, CustomField7 = @CustomField7param, 
                                CustomField4 = @CustomField8param,  CustomField5 = @CustomField11param @statparamstr where TxnID = @TxnIDparam";

            s_query = s_query.Replace("@statparamstr", s_stat);

            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cmd.Parameters.AddWithValue("@CustomerRef_ListIDparam", fo.CustomerRef_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@CustomerRef_FullNameparam", fo.CustomerRef_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@ClassRef_ListIDparam", fo.ClassRef_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@ClassRef_FullNameparam", fo.ClassRef_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@ARAccountRef_ListIDparam", fo.ARAccountRef_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@ARAccountRef_FullNameparam", fo.ARAccountRef_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@TemplateRef_ListIDparam", fo.TemplateRef_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@TemplateRef_FullNameparam", fo.TemplateRef_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr1param", fo.BillAddress_Addr1 ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr2param", fo.BillAddress_Addr2 ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr3param", fo.BillAddress_Addr3 ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr4param", fo.BillAddress_Addr4 ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr5param", fo.BillAddress_Addr5 ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Cityparam", fo.BillAddress_City ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Stateparam", fo.BillAddress_State ?? String.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_PostalCodeparam", fo.BillAddress_PostalCode ?? String.Empty);
            cmd.Parameters.AddWithValue("@TermsRef_ListIDparam", fo.TermsRef_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@TermsRef_FullNameparam", fo.TermsRef_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@TimeModifiedparam", s_mod);
            cmd.Parameters.AddWithValue("@SalesRepRef_ListIDparam", fo.SalesRep_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@SalesRepRef_FullNameparam", fo.SalesRep_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@Subtotalparam", fo.SubTotal);
            cmd.Parameters.AddWithValue("@SalesTaxPercentageparam", fo.SalesTaxPercentage ?? String.Empty);
            cmd.Parameters.AddWithValue("@SalesTaxTotalparam", fo.SalesTaxTotal);
            cmd.Parameters.AddWithValue("@CurrencyRef_ListIDparam", s_cur);
            cmd.Parameters.AddWithValue("@CurrencyRef_FullNameparam", s_cur_name);
            cmd.Parameters.AddWithValue("@CustomerSalesTaxCodeRef_ListIDparam", fo.CustomerSalesTaxCodeRef_ListID ?? String.Empty);
            cmd.Parameters.AddWithValue("@CustomerSalesTaxCodeRef_FullNameparam", fo.CustomerSalesTaxCodeRef_FullName ?? String.Empty);
            cmd.Parameters.AddWithValue("@CustomField6param", fo.Month ?? String.Empty);
            cmd.Parameters.AddWithValue("@CustomField7param", s_pam);
            cmd.Parameters.AddWithValue("@CustomField8param", s_preprinted);
            cmd.Parameters.AddWithValue("@CustomField11param", s_tracking);
            cmd.Parameters.AddWithValue("@TxnIDparam", fo.TxnID ?? String.Empty);
            cn.Open();
            cmd.CommandText = s_query;
            try
            {
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                cn.Close();
                throw;
            }
            cn.Close();


        }

        /// <summary>
        /// Finds the invoice that holds a line tagged with the given CRM id (CustomField2) and line
        /// type (CustomField1). It returns that invoice's TxnID and Status plus the company and
        /// type passed in, or null when nothing matches. The WHERE on invdet columns makes the left
        /// join act as an inner join.
        /// </summary>
        public SynchronizeInvStatusQB GetInvoiceByLine(string ids, string company, string type)
        {

            SynchronizeInvStatusQB result = null;

            String s_query = @"select inv.TxnId, inv.Status from invoice inv
            left join invoicelinedetail invdet on invdet.IDKEY = inv.TxnID
            where invdet.CustomField2 = @ids and invdet.CustomField1 = @type";

            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(s_query, cn);
            cmd.Parameters.AddWithValue("@ids", ids ?? String.Empty);
            cmd.Parameters.AddWithValue("@type", type ?? String.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);

            // With several matching lines only the first row is used. The query has no ORDER BY,
            // so which row comes first is not fixed when the lines belong to different invoices.
            if (t.Rows.Count == 0)
            { return result; }

            result = new SynchronizeInvStatusQB();
            result.TxnID = t.Rows[0]["TxnID"].ToString();
            result.Status = t.Rows[0]["Status"].ToString();
            result.Company = company;
            result.Type = type;

            return result;
        }

        /// <summary>
        /// Lists the lines of one invoice for a single line type, pairing the CRM id in
        /// CustomField2 with the QB TxnLineID. A line gets Deleted = "C" when some l_input entry
        /// has that CRM id as OrderID, and "" otherwise. l_input must not be null, because Where
        /// throws on a null source.
        /// </summary>
        public List<SynchronizeInvStatusLinesQB> GetLinesbyInvoice(string invoice_id, List<SynchronizeInvStatusCRM> l_input, string type)
        {

            List<SynchronizeInvStatusLinesQB> results = new List<SynchronizeInvStatusLinesQB>();

            String s_query = @"select CustomField2, TxnLineID from invoicelinedetail where IDKEY = @invoice_id and CustomField1 = @type";

            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(s_query, cn);
            cmd.Parameters.AddWithValue("@invoice_id", invoice_id ?? String.Empty);
            cmd.Parameters.AddWithValue("@type", type ?? String.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);

            for (Int32 i = 0; i < t.Rows.Count; i++)
            {
                SynchronizeInvStatusLinesQB foo = new SynchronizeInvStatusLinesQB();
                foo.CRMLineID = t.Rows[i]["CustomField2"].ToString();
                foo.TxnLineID = t.Rows[i]["TxnLineID"].ToString();

                String s_key = foo.CRMLineID;

                if (l_input.Where(p => p.OrderID == s_key).FirstOrDefault() == null)
                {
                    foo.Deleted = "";
                }
                else
                {
                    foo.Deleted = "C";
                }

                results.Add(foo);
            }

            return results;
        }

        /// <summary>
        /// Works like GetLinesbyInvoice, but takes lines of type 'I' and 'C' together and keeps one
        /// entry per CRM id.
        /// </summary>
        public List<SynchronizeInvStatusLinesQB> GetLinesbyInvoiceForEnv(string invoice_id, List<SynchronizeInvStatusCRM> l_input, string type)
        {

            List<SynchronizeInvStatusLinesQB> results = new List<SynchronizeInvStatusLinesQB>();

            String s_query = @"select CustomField2, TxnLineID from invoicelinedetail where IDKEY = @invoice_id and (CustomField1 = 'I' or CustomField1 = 'C')";

            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(s_query, cn);
            cmd.Parameters.AddWithValue("@invoice_id", invoice_id ?? String.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);

            for (Int32 i = 0; i < t.Rows.Count; i++)
            {
                SynchronizeInvStatusLinesQB foo = new SynchronizeInvStatusLinesQB();
                foo.CRMLineID = t.Rows[i]["CustomField2"].ToString();
                foo.TxnLineID = t.Rows[i]["TxnLineID"].ToString();

                String s_key = foo.CRMLineID;

                if (l_input.Where(p => p.OrderID == s_key).FirstOrDefault() == null)
                {
                    foo.Deleted = "";
                }
                else
                {
                    foo.Deleted = "C";
                }

                // Deduplication keeps the first row seen for each CRMLineID. An 'I' line and a 'C'
                // line with the same CRM id give a single entry carrying the first row's
                // TxnLineID.
                if (results.Count == 0)
                {
                    results.Add(foo);
                }
                else if (results.Where(p => p.CRMLineID == foo.CRMLineID).FirstOrDefault() == null)
                {
                    results.Add(foo);
                }

            }

            return results;
        }

        /// <summary>
        /// Sets the status text of one invoice. Errors are only shown in a message box and
        /// swallowed, so the caller cannot tell whether the update ran.
        /// </summary>
        public void UpdateInvoiceStatus(string status, string txn_id)
        {

            string s_update = "Update invoice set status = @status where TxnID = @txn_id";

            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cmd.Parameters.AddWithValue("@status", status ?? String.Empty);
            cmd.Parameters.AddWithValue("@txn_id", txn_id ?? String.Empty);
            cn.Open();
            cmd.CommandText = s_update;
            try
            {
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            cn.Close();
        }

        /// <summary>
        /// Deletes lines by QB TxnLineID and line type. AddIdListParameters receives cmd, so the
        /// placeholders it returns for the IN list are bound on the same command. Errors are shown
        /// and swallowed.
        /// </summary>
        public void DeleteLines(string ids, string type)
        {

            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;

            string s_update = "Delete from invoicelinedetail where TxnLineID in(" + AddIdListParameters(cmd, ids) + ") and CustomField1 = @type";

            cmd.Parameters.AddWithValue("@type", type ?? String.Empty);
            cn.Open();
            cmd.CommandText = s_update;
            try
            {
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            cn.Close();
        }

        /// <summary>
        /// Like DeleteLines, but matches the CRM id in CustomField2 instead of TxnLineID. It
        /// returns the number of rows deleted, which stays 0 when the delete fails.
        /// </summary>
        public int DeleteLinesForEnv(string ids, string type)
        {

            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;

            string s_update = "Delete from invoicelinedetail where CustomField2 in(" + AddIdListParameters(cmd, ids) + ") and CustomField1 = @type";

            cmd.Parameters.AddWithValue("@type", type ?? String.Empty);
            cn.Open();
            cmd.CommandText = s_update;
            int deleted = 0;
            try
            {
                deleted = cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            cn.Close();
            return deleted;
        }

        /// <summary>
        /// Deletes only the invoice header row; this statement leaves rows in invoicelinedetail
        /// untouched.
        /// </summary>
        public void DeleteInvoice(string ids)
        {

            string s_update = "Delete from invoice where TxnID = @ids";

            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cmd.Parameters.AddWithValue("@ids", ids ?? String.Empty);
            cn.Open();
            cmd.CommandText = s_update;
            try
            {
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            cn.Close();
        }

        /// <summary>
        /// For each cover preview, looks up the CRM envelope_cover_order id that matches its
        /// mailing, cover and order number. If one is found and QB has a cover line tagged with the
        /// item's current ID, UpdateQBCoverID is called and the item's ID is replaced in the list.
        /// Example: item ID 12, CRM id 340, QB line tagged 12 leaves the item with ID 340.
        /// </summary>
        public void SynchroniseOrdersIDCoversCRMAndQB(List<EnvCoverOrderPreview1> l)
        {
            for (Int32 i = 0; i < l.Count; i++)
            {
                String id = GetCoverOederIDByMailingCoverOrder(l[i]);

                if (id.Trim() != String.Empty)
                {
                    if (IsCoverInQB(l[i].ID.ToString()))
                    {
                        UpdateQBCoverID(l[i].ID.ToString(), id);
                        // Order matters here: the old ID is passed to UpdateQBCoverID before it is
                        // overwritten. A non-numeric id throws at this conversion.
                        l[i].ID = Convert.ToInt32(id.Trim());
                    }
                }


            }
        }

        /// <summary>
        /// COUNT(*) always returns exactly one row. Any count other than "0" means at least one 'C'
        /// line carries this CRM id.
        /// </summary>
        private bool IsCoverInQB(String id)
        {
            bool result = false;

            string s_q = "select COUNT(*) as res from invoicelinedetail where CustomField2 = @id and CustomField1 = 'C'";

            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(s_q, cn);
            cmd.Parameters.AddWithValue("@id", id ?? String.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);

            if (t.Rows[0]["res"].ToString() == "0")
            {
                result = false;
            }
            else
            {
                result = true;
            }


            return result;
        }

        /// <summary>
        /// Returns the id of the first envelope_cover_order row that matches all three keys, or an
        /// empty string when none does. SynchroniseOrdersIDCoversCRMAndQB treats the empty string
        /// as no match.
        /// </summary>
        private String GetCoverOederIDByMailingCoverOrder(EnvCoverOrderPreview1 item)
        {
            String result = "";
            string s_q = "select id from envelope_cover_order where mailing_id = @mailing_id and cover_id = @cover_id and order_num = @order_num";
            DataTable t = new DataTable();
            SqlConnection cn = new SqlConnection(CRMConnStr);
            SqlCommand cmd = new SqlCommand(s_q, cn);
            cmd.Parameters.AddWithValue("@mailing_id", item.MailingID);
            cmd.Parameters.AddWithValue("@cover_id", item.CoverID);
            cmd.Parameters.AddWithValue("@order_num", item.OrderNum);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(t);

            if (t.Rows.Count == 0) { return result; }

            result = t.Rows[0]["ID"].ToString();

           return result;
        }

        /// <summary>
        /// Creates a new invoice: MakeQBInvHeaderBatch runs first, then each line is written in
        /// list order under fo.TxnID as it stands after that call.
        /// </summary>
        public void MakeInvoicesBatch(FinalQBOrder fo, List<FinalQBOrderLines> final_lines)
        {

            MakeQBInvHeaderBatch(fo);
            
            for (Int32 i = 0; i < final_lines.Count; i++)
            {
                MakeQBInvLines(fo.TxnID, final_lines[i]);
            }
        }

    }
}
