/*
 * Writes batch invoice data between the CRM and a QuickBooks-side SQL store. Customer details fill
 * new invoice headers, and existing invoice lines and headers get updated with new amounts, item
 * references and an 'UPDATE' status. Invoices and their lines are read back as header and line
 * objects, and CRM insert, cover and digital orders are gathered into one list for a header. Each
 * method opens its own SqlConnection from m_qb_conn_str or m_crm_conn_str and closes it before
 * returning, so no connection or transaction is shared between calls. Most writes show a failed
 * statement in a MessageBox and carry on, so later steps still run after a data error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Windows.Forms;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Data;

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Builds and inserts one invoice header row with Status 'ADD' from a FinalQBOrder, first
        /// overwriting its billing address from the QuickBooks customer record when one is found.
        /// The order object is changed in place: address lines may be replaced, blanked or
        /// shortened. An insert error is shown in a MessageBox and swallowed, so the caller gets no
        /// signal that the row was not written.
        /// </summary>
        private void MakeQBInvHeaderBatch(FinalQBOrder fo)
        {
            //get the customer info
            QBCustomerSingle csingle = null;
            // The account number lookup is keyed by the customer ListID, and the full name is only
            // a fallback when that lookup returns null.
            csingle = GetQBCustomerByAccountNum(fo.CustomerRef_ListID);
            if (csingle == null)
            {
                //try the full name
                csingle = GetQBCustomerByFullName(fo.CustomerRef_FullName);
            }
            if (csingle != null)
            {
                //set the billing address
                fo.BillAddress_Addr1 = csingle.addr1;
                fo.BillAddress_Addr2 = csingle.addr2;
                fo.BillAddress_Addr3 = csingle.addr3;
                fo.BillAddress_Addr4 = csingle.addr4;
                fo.BillAddress_Addr5 = csingle.addr5;
                fo.BillAddress_City = csingle.city;
                fo.BillAddress_PostalCode = csingle.postal;
            }
            if (fo.BillAddress_Addr2 == null)
                fo.BillAddress_Addr2 = "";
            if (fo.BillAddress_Addr3 == null)
                fo.BillAddress_Addr3 = "";
            if (fo.BillAddress_Addr4 == null)
                fo.BillAddress_Addr4 = "";
            if (fo.BillAddress_Addr5 == null)
                fo.BillAddress_Addr5 = "";
            // Each of these objects is either a real value or DBNull.Value, so AddWithValue can
            // send a SQL NULL instead of an empty string.
            object currRefListID = DBNull.Value;
            object currRefFullName = DBNull.Value;
            object exchangeRate = DBNull.Value;
            object paymentMethod = DBNull.Value;
            // The literal text "null" marks a missing currency. In that case the currency ListID,
            // full name and exchange rate all go to the database as NULL together, not one by one.
            if (fo.CurrencyRefListID == "null")
            {
                currRefListID = DBNull.Value;
                currRefFullName = DBNull.Value;
                exchangeRate = DBNull.Value;
            }
            else
            {
                currRefListID = fo.CurrencyRefListID ?? "";
                currRefFullName = fo.CurrencyRef_FullName ?? "";
                exchangeRate = fo.ExchangeRate;
            }
            if (fo.PaymentMethod == "null")
            {
                paymentMethod = DBNull.Value;
            }
            else
                paymentMethod = DBNull.Value;
            // PrePrinted and Tracking follow the same rule: the string "null" becomes SQL NULL, a
            // real null becomes an empty string, and any other text is stored as is.
            object prePinted;
            if (fo.PrePrinted == "null")
            {
                prePinted = DBNull.Value;
            }
            else
            { 
                prePinted = fo.PrePrinted ?? "";
            }
            object tracking;
            if (fo.Tracking == "null")
            {
                tracking = DBNull.Value;
            }
            else
            {
                tracking = fo.Tracking ?? "";
            }
            // The VALUES list binds by position, not by parameter name. Month lands in
            // CustomField2, the payment method in CustomField7, the pre-printed flag in
            // CustomField4 and tracking in CustomField5. CustomerRef_ListID, Addr4 and Addr5 are
            // always written as NULL, and IsPending and IsFinanceCharge are fixed to 'False'. Keep
            // the column list and VALUES list in the same order when editing.
            string simplesql = "insert into invoice (TxnID, TimeCreated, CustomerRef_ListID, CustomerRef_FullName, ClassRef_ListID, ClassRef_FullName, ARAccountRef_ListID, ARAccountRef_FullName, TemplateRef_ListID, TemplateRef_FullName,\r\n                                BillAddress_Addr1, BillAddress_Addr2, BillAddress_Addr3, BillAddress_Addr4, BillAddress_Addr5, BillAddress_City, BillAddress_State, BillAddress_PostalCode, IsPending, IsFinanceCharge, \r\n                                TermsRef_ListID, TermsRef_FullName, DueDate, SalesRepRef_ListID, SalesRepRef_FullName, ShipDate, Subtotal, SalesTaxPercentage, SalesTaxTotal, CurrencyRef_ListID, CurrencyRef_FullName, \r\n                                ExchangeRate, CustomerSalesTaxCodeRef_ListID, CustomerSalesTaxCodeRef_FullName, CustomField2, CustomField7, CustomField4, CustomField5, Status, TxnDate)\r\n                                \r\n                                Values(@TxnIDparam, @TimeCreatedparam, NULL, @CustomerRef_FullNameparam, @ClassRef_ListIDparam, @ClassRef_FullNameparam, @ARAccountRef_ListIDparam, @ARAccountRef_FullNameparam, @TemplateRef_ListIDparam, @TemplateRef_FullNameparam,\r\n                                        @BillAddress_Addr1param, @BillAddress_Addr2param, @BillAddress_Addr3param, NULL, NULL, @BillAddressCityparam, @BillAddress_Stateparam, @BillAddress_PostalCodeparam, 'False', 'False',\r\n                                        @TermsRef_ListIDparam, @TermsRef_FullNameparam, @DueDateparam, @SalesRepRef_ListIDparam, @SalesRepRef_FullNameparam, @ShipDateparam, @Subtotalparam, @SalesTaxPercentageparam, @SalesTaxTotalparam, @CurrencyRef_ListIDparam, @CurrencyRef_FullNameparam, \r\n                                        @ExchangeRateparam, @CustomerSalesTaxCodeRef_ListIDparam, @CustomerSalesTaxCodeRef_FullNameparam, @CustomField6param, @CustomField7param, @CustoField8param, @CustomField11param, 'ADD', @TxnDateParam)";
            // The check trims, but the cut does not, so leading spaces count toward the 41
            // characters. A 50-character line with no padding is cut to its first 41 characters,
            // and a value that is only long because of trailing spaces is left alone.
            if (fo.BillAddress_Addr1 != null && fo.BillAddress_Addr1.Trim().Length > 41)
                fo.BillAddress_Addr1 = fo.BillAddress_Addr1.Substring(0, 41);
            SqlConnection sql_conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sql_conn;
            sql_conn.Open();
            cmd.CommandText = simplesql;
            cmd.Parameters.AddWithValue("@TxnIDparam", fo.TxnID ?? "");
            cmd.Parameters.AddWithValue("@TimeCreatedparam", fo.TimeCreated ?? "");
            cmd.Parameters.AddWithValue("@CustomerRef_FullNameparam", fo.CustomerRef_FullName ?? "");
            cmd.Parameters.AddWithValue("@ClassRef_ListIDparam", fo.ClassRef_ListID ?? "");
            cmd.Parameters.AddWithValue("@ClassRef_FullNameparam", fo.ClassRef_FullName ?? "");
            cmd.Parameters.AddWithValue("@ARAccountRef_ListIDparam", fo.ARAccountRef_ListID ?? "");
            cmd.Parameters.AddWithValue("@ARAccountRef_FullNameparam", fo.ARAccountRef_FullName ?? "");
            cmd.Parameters.AddWithValue("@TemplateRef_ListIDparam", fo.TemplateRef_ListID ?? "");
            cmd.Parameters.AddWithValue("@TemplateRef_FullNameparam", fo.TemplateRef_FullName ?? "");
            cmd.Parameters.AddWithValue("@BillAddress_Addr1param", fo.BillAddress_Addr1 ?? "");
            if (fo.BillAddress_Addr2.Trim() != string.Empty)
                cmd.Parameters.AddWithValue("@BillAddress_Addr2param", fo.BillAddress_Addr2);
            else
                cmd.Parameters.AddWithValue("@BillAddress_Addr2param", DBNull.Value);
            if (fo.BillAddress_Addr3.Trim() != string.Empty)
                cmd.Parameters.AddWithValue("@BillAddress_Addr3param", fo.BillAddress_Addr3);
            else
                cmd.Parameters.AddWithValue("@BillAddress_Addr3param", DBNull.Value);
            cmd.Parameters.AddWithValue("@BillAddressCityparam", fo.BillAddress_City ?? "");
            cmd.Parameters.AddWithValue("@BillAddress_Stateparam", fo.BillAddress_State ?? "");
            cmd.Parameters.AddWithValue("@BillAddress_PostalCodeparam", fo.BillAddress_PostalCode ?? "");
            cmd.Parameters.AddWithValue("@TermsRef_ListIDparam", fo.TermsRef_ListID ?? "");
            cmd.Parameters.AddWithValue("@TermsRef_FullNameparam", fo.TermsRef_FullName ?? "");
            cmd.Parameters.AddWithValue("@DueDateparam", fo.DueDate ?? "");
            cmd.Parameters.AddWithValue("@SalesRepRef_ListIDparam", fo.SalesRep_ListID ?? "");
            cmd.Parameters.AddWithValue("@SalesRepRef_FullNameparam", fo.SalesRep_FullName ?? "");
            cmd.Parameters.AddWithValue("@ShipDateparam", fo.ShipDate ?? "");
            cmd.Parameters.AddWithValue("@Subtotalparam", fo.SubTotal);
            cmd.Parameters.AddWithValue("@SalesTaxPercentageparam", fo.SalesTaxPercentage ?? "");
            cmd.Parameters.AddWithValue("@SalesTaxTotalparam", fo.SalesTaxTotal);
            cmd.Parameters.AddWithValue("@CurrencyRef_ListIDparam", currRefListID);
            cmd.Parameters.AddWithValue("@CurrencyRef_FullNameparam", currRefFullName);
            cmd.Parameters.AddWithValue("@ExchangeRateparam", exchangeRate);
            cmd.Parameters.AddWithValue("@CustomerSalesTaxCodeRef_ListIDparam", fo.CustomerSalesTaxCodeRef_ListID ?? "");
            cmd.Parameters.AddWithValue("@CustomerSalesTaxCodeRef_FullNameparam", fo.CustomerSalesTaxCodeRef_FullName ?? "");
            cmd.Parameters.AddWithValue("@CustomField6param", fo.Month ?? "");
            cmd.Parameters.AddWithValue("@CustomField7param", paymentMethod);
            cmd.Parameters.AddWithValue("@CustoField8param", prePinted);
            cmd.Parameters.AddWithValue("@CustomField11param", tracking);
            // The cast to object lets an unset TxnDate fall back to an empty string through the
            // null-coalescing operator.
            cmd.Parameters.AddWithValue("@TxnDateParam", (object)fo.TxnDate ?? "");
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                //this is for a data error.
                MessageBox.Show(exc.Message);
            }
            // Close runs after the catch, so the connection is released after a data error. An
            // exception from Open or from building parameters would skip it.
            sql_conn.Close();
        }

        //update the covered issue id in
        //quickbooks
        private void UpdateQBCoverID(string old_id, string new_id)
        {
            // Moves every cover line (CustomField1 = 'C') that points at old_id in CustomField2
            // over to new_id. This can touch many rows in one call, or none.
            string simplesql = "update invoicelinedetail set CustomField2 = @newidparam where CustomField2 = @oldidparam and CustomField1 = 'C'";
            SqlConnection sql_conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sql_conn;
            sql_conn.Open();
            cmd.CommandText = simplesql;
            cmd.Parameters.AddWithValue("@newidparam", new_id ?? "");
            cmd.Parameters.AddWithValue("@oldidparam", old_id ?? "");
            try
            {
                // A failing update is only reported in a MessageBox, and the caller carries on as
                // if it succeeded.
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                //this is for a data error.
                MessageBox.Show(exc.Message);
            }
            sql_conn.Close();
        }

        /// <summary>
        /// Writes one row to QBLogTable in the CRM database. There is no try/catch here, so a
        /// failed open or insert throws to the caller.
        /// </summary>
        public void SaveLogs(int user_id, string log_text, string l_types)
        {
            SqlConnection sql_conn = new SqlConnection(m_crm_conn_str);
            SqlCommand sql_comm = new SqlCommand();
            sql_comm.Connection = sql_conn;
            sql_conn.Open();

            string simplesql = @"insert into QBLogTable (user_id, log_date, log_text, log_types) values(@useridparam, @logdateparam, @logtextparam, @logtypes)";

            sql_comm.CommandText = simplesql;
            sql_comm.Parameters.AddWithValue("@useridparam", user_id);
            // DateTime.Today has no time part, so every entry logged on the same day shares the
            // same log_date value.
            sql_comm.Parameters.AddWithValue("@logdateparam", DateTime.Today);
            sql_comm.Parameters.AddWithValue("@logtextparam", log_text);
            sql_comm.Parameters.AddWithValue("@logtypes", l_types);

            sql_comm.ExecuteNonQuery();

            sql_conn.Close();
        }

        //select all the invoice lines coresponding to the orders from csv file
        public List<FinalQBOrderLines> GetQBOrders(string crm_orders_ids)
        {
            // Each comma-separated id becomes its own parameter. For example, "'12', '15'" splits
            // into "'12'" and " '15'", which after trimming whitespace and then single quotes bind
            // as "12" to @orderid0 and "15" to @orderid1.
            List<FinalQBOrderLines> retlist = new List<FinalQBOrderLines>();
            // A null or empty input still yields one element, so the query runs with a single
            // empty-string id.
            string[] id_values = (crm_orders_ids ?? "").Split(',');
            List<string> id_params = new List<string>();
            for (int i = 0; i < id_values.Length; i++)
                id_params.Add("@orderid" + i.ToString());
            // The left join with the null test keeps lines whose invoice row is missing. Lines
            // whose invoice is still 'ADD' or already 'DELETE' are left out, so only invoices
            // already present on the QuickBooks side are returned.
            string sql = @"select inv.TxnID, inv.Status, invd.* from invoicelinedetail invd 
                 left join invoice inv on inv.TxnID = invd.IDKEY
                 where invd.CustomField2 in(" + string.Join(", ", id_params) + ") and ((inv.Status <> 'ADD' and inv.Status <> 'DELETE') or inv.Status is null) order by TxnID";
            DataTable orders_table = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < id_values.Length; i++)
                cmd.Parameters.AddWithValue(id_params[i], id_values[i].Trim().Trim('\''));
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(orders_table);
            for (int i = 0; i < orders_table.Rows.Count; i++)
            {
                //create the order object and add it to the list so we can have the line items
                FinalQBOrderLines tmp = new FinalQBOrderLines();
                tmp.IDKEY = orders_table.Rows[i]["IDKEY"].ToString();
                // TxnLineID here is filled from the invoice TxnID column of the join, not from a
                // line column.
                tmp.TxnLineID = orders_table.Rows[i]["TxnID"].ToString();
                tmp.ID = orders_table.Rows[i]["CustomField2"].ToString();
                tmp.ItemRef_ListID = orders_table.Rows[i]["ItemRef_ListID"].ToString();
                tmp.ItenRef_FullName = orders_table.Rows[i]["ItemRef_FullName"].ToString();
                //this is big time troubles
                tmp.Desc = orders_table.Rows[i]["Desc"].ToString();
                tmp.Quantity = orders_table.Rows[i]["Quantity"].ToString();
                tmp.Rate = orders_table.Rows[i]["Rate"].ToString();
                tmp.ClassRef_ListID = orders_table.Rows[i]["ClassRef_ListID"].ToString();
                tmp.ClassRef_FullName = orders_table.Rows[i]["ClassRef_FullName"].ToString();
                // An empty Amount, which DBNull turns into through ToString, becomes 0. Any other
                // text must parse as a double under the current culture.
                string cur_amount_str = orders_table.Rows[i]["Amount"].ToString();
                if (cur_amount_str.Trim() != string.Empty)
                    tmp.Amount = (float)Convert.ToDouble(cur_amount_str);
                else
                    tmp.Amount = 0;

                retlist.Add(tmp);
            }

            return retlist;
        }

        /// <summary>
        /// For each invoice header in dict, updates the lines whose ID matches a CRM order in
        /// crm_orders_list, then writes the header's SubTotal and SalesTaxTotal and marks it
        /// 'UPDATE'. The count value is passed through to choose whether line descriptions are
        /// rewritten.
        /// </summary>
        public void UpdateQBMagazines(Dictionary<FinalQBOrder, List<FinalQBOrderLines>> dict, int count, List<SalesDetailDto> crm_orders_list)
        {
            //in this dict we have the invoice header and the lines with the id of the order

            foreach (KeyValuePair<FinalQBOrder, List<FinalQBOrderLines>> pair in dict)
            {
                FinalQBOrder header = pair.Key;
                List<FinalQBOrderLines> lines = pair.Value;
                //now loop through all the lines and load the item name and new price
                for (int i = 0; i < lines.Count; i++)
                {
                    //updates issues
                    if (crm_orders_list.Where(p=>p.Id == Convert.ToInt32(lines[i].ID)).FirstOrDefault() != null)
                    {
                        UpdateLineFromInv(lines[i].TxnLineID, count, lines[i]);
                    }
                }

                //update the invoice header to have the correct price
                string simplesql = "update invoice set subtotal = " + header.SubTotal.ToString() + ", SalesTaxTotal = " + header.SalesTaxTotal.ToString() + ", Status = 'UPDATE' where TxnId = @txnidparam";
                // Each header gets its own connection, in addition to the one opened for every
                // updated line.
                SqlConnection sql_conn = new SqlConnection(m_qb_conn_str);
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sql_conn;
                sql_conn.Open();
                cmd.CommandText = simplesql;
                cmd.Parameters.AddWithValue("@txnidparam", header.TxnID ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exc)
                {
                    //this is for a data error.
                    MessageBox.Show(exc.Message);
                }
                sql_conn.Close();
            }
        }

        /// <summary>
        /// Rewrites one invoice line's amount, rate and item ListID and clears ItemRef_FullName.
        /// When count is 1 the description is also replaced, and on any other count the existing
        /// description is kept.
        /// </summary>
        private void UpdateLineFromInv(string line_id, int count, FinalQBOrderLines item)
        {
            //the first time around we should update the desc line
            string simplesql = "";
            // Both statements declare @descparam below. With count other than 1 the text simply
            // does not reference it.
            if (count == 1)
            {
                // Desc is bracketed because DESC is a SQL keyword. Amount is written into the text
                // through float.ToString, and the other values are parameters.
                simplesql = "update invoicelinedetail set amount = " + item.Amount.ToString() +  ", Rate = @rateparam, ItemRef_ListID = @itemlistidparam, ItemRef_FullName = NULL, [Desc] = @descparam where TxnLineId = @lineidparam";
            }
            else
            {
                simplesql = "update invoicelinedetail set amount = " + item.Amount.ToString() + ", Rate = @rateparam, ItemRef_ListID = @itemlistidparam, ItemRef_FullName = NULL where TxnLineId = @lineidparam";
            }
            SqlConnection sql_conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sql_conn;
            sql_conn.Open();
            cmd.CommandText = simplesql;
            cmd.Parameters.AddWithValue("@rateparam", item.Rate ?? "");
            cmd.Parameters.AddWithValue("@itemlistidparam", item.ItemRef_ListID ?? "");
            cmd.Parameters.AddWithValue("@descparam", item.Desc ?? "");
            cmd.Parameters.AddWithValue("@lineidparam", line_id ?? "");
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                //this is for a data error.
                MessageBox.Show(exc.Message);
            }
            sql_conn.Close();
        }

        /// <summary>
        /// Loads each invoice id into a header object paired with its line list, in the order
        /// given. An empty list gives an empty dictionary.
        /// </summary>
        public Dictionary<FinalQBOrder, List<FinalQBOrderLines>> BuildPairs(List<string> invids)
        {
            Dictionary<FinalQBOrder, List<FinalQBOrderLines>> retdict = new Dictionary<FinalQBOrder, List<FinalQBOrderLines>>();
            for (int i = 0; i < invids.Count; i++)
            {
                List<FinalQBOrderLines> lines;
                // Each call builds a new FinalQBOrder, so every id in the list produces a new key
                // object.
                FinalQBOrder fo = GetPairElement(out lines, invids[i]);
                retdict.Add(fo, lines);
            }

            return retdict;
        }

        /// <summary>
        /// Reads all lines of one invoice and builds a minimal header from the first row returned.
        /// orderlines is always assigned, even before the query runs.
        /// </summary>
        private FinalQBOrder GetPairElement(out List<FinalQBOrderLines> orderlines, string invid)
        {
            orderlines = new List<FinalQBOrderLines>();
            FinalQBOrder retfo = new FinalQBOrder();
            // The inner filter on inv.TxnId drops any line without a matching invoice, so the left
            // join acts as an inner join here. The invoice tax percentage is aliased invtaxper so
            // it is read from the invoice row.
            string sql = @"select inv.SalesTaxPercentage as invtaxper , inv.TxnID, inv.Status, invd.* from invoicelinedetail invd 
                 left join invoice inv on inv.TxnID = invd.IDKEY
                 where inv.TxnId = @invidparam";
            DataTable orders_table = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@invidparam", invid ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(orders_table);
            for (int i = 0; i < orders_table.Rows.Count; i++)
            {
                //create the order object and add it to the list so we can have the line items
                FinalQBOrderLines tmp = new FinalQBOrderLines();
                tmp.IDKEY = orders_table.Rows[i]["IDKEY"].ToString();
                tmp.TxnLineID = orders_table.Rows[i]["TxnLineID"].ToString();
                tmp.ID = orders_table.Rows[i]["CustomField2"].ToString();
                tmp.ItemRef_ListID = orders_table.Rows[i]["ItemRef_ListID"].ToString();
                tmp.ItenRef_FullName = orders_table.Rows[i]["ItemRef_FullName"].ToString();
                //this is big time troubles
                tmp.Desc = orders_table.Rows[i]["Desc"].ToString();
                tmp.Quantity = orders_table.Rows[i]["Quantity"].ToString();
                tmp.Rate = orders_table.Rows[i]["Rate"].ToString();
                tmp.ClassRef_ListID = orders_table.Rows[i]["ClassRef_ListID"].ToString();
                tmp.ClassRef_FullName = orders_table.Rows[i]["ClassRef_FullName"].ToString();
                string cur_amount_str = orders_table.Rows[i]["Amount"].ToString();
                if (cur_amount_str.Trim() != string.Empty)
                    tmp.Amount = (float)Convert.ToDouble(cur_amount_str);
                else
                    tmp.Amount = 0;

                orderlines.Add(tmp);
            }

            // The query must return at least one row, since the header's TxnID, class and tax
            // percentage are all taken from row 0.
            retfo.TxnID = orders_table.Rows[0]["TxnID"].ToString();
            retfo.ClassRef_ListID = orders_table.Rows[0]["ClassRef_ListID"].ToString();
            retfo.ClassRef_FullName = orders_table.Rows[0]["ClassRef_FullName"].ToString();
            // SubTotal is set to 0 and Month to an empty string here. The header therefore carries
            // no totals from the database.
            retfo.SubTotal = 0;
            retfo.SalesTaxPercentage = orders_table.Rows[0]["invtaxper"].ToString();
            retfo.Month = string.Empty;
            return retfo;
        }
        
        /// <summary>
        /// Returns the qbItemmap rows where the column named by field equals value and type
        /// matches. The field text becomes part of the SQL as a column name, while value and type
        /// are bound as parameters.
        /// </summary>
        public List<QBItemMap> GetQBItemLinesMap(string field, string value, string type)
        {
            string sql = "select *  from qbItemmap where " + field + " = @valueparam and type = @typeparam" ;
            DataTable orders_table = new DataTable();
            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@valueparam", value ?? "");
            cmd.Parameters.AddWithValue("@typeparam", type ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(orders_table);
            List<QBItemMap> retlist = new List<QBItemMap>();
            for (int i = 0; i < orders_table.Rows.Count; i++)
            {
                //create the order object and add it to the list so we can have the line items
                QBItemMap tmp = new QBItemMap();
                // Only QBID, PReq, adsize and Type are copied, and each empty or NULL column
                // becomes an empty string.
                tmp.QBID = orders_table.Rows[i]["QBID"].ToString();
                tmp.PReq = orders_table.Rows[i]["PReq"].ToString();
                tmp.ADSize = orders_table.Rows[i]["adsize"].ToString();
                tmp.Type = orders_table.Rows[i]["Type"].ToString();

                retlist.Add(tmp);
            }

            return retlist;
        }
        //this is also ready for Batch
        //this is the list of orders and the items for example find all magazines orders for Oct 2014
        public List<ExpQBInvoicesOrders> GetEnvOrdersBatch(int year, int header_id, int em_id, string campaign, int month)
        {
            //first get all insert orders
            List<ExpQBInvoicesOrders> retlist = GetInsEnvOrdersBatch(year, header_id, em_id, campaign);
            //now all digital covers
            List<ExpQBInvoicesOrders> tmplist = GetCovEnvOrdersBatch(year, header_id, em_id, campaign);
            // Appending one by one keeps the cover orders in the order they were returned, after
            // all insert orders.
            for (int i = 0; i < tmplist.Count;i++ )
            {
                retlist.Add(tmplist[i]);
            }
            List<ExpQBInvoicesOrders> dlist = GetDigEnvOrdersBatch(year, header_id, month);
            retlist.AddRange(dlist);
            return retlist;
        }

        // insert orders of the header in one mailing that reach the campaign
        private List<ExpQBInvoicesOrders> GetInsEnvOrdersBatch(int year, int header_id, int em_id, string campaign)
        {
            // The two zeros and the empty string are passed as fixed values, and only year, header
            // id, em_id and campaign vary in the batch form.
            return GetInsEnvOrders(year, header_id, 0, 0, string.Empty, em_id, campaign);
        }

        // cover orders of the header in one mailing that reach the campaign
        private List<ExpQBInvoicesOrders> GetCovEnvOrdersBatch(int year, int header_id, int em_id, string campaign)
        {
            // Same fixed zeros and empty string as the insert query above, with cover orders
            // instead.
            return GetCovEnvOrders(year, header_id, 0, 0, string.Empty, em_id, campaign);
        }

        /// <summary>
        /// Reads a header's digital orders for one month and year from the CRM database and maps
        /// each row to an ExpQBInvoicesOrders with Type "D".
        /// </summary>
        private List<ExpQBInvoicesOrders> GetDigEnvOrdersBatch(int year, int header_id, int month)
        {
            List<ExpQBInvoicesOrders> retlist = new List<ExpQBInvoicesOrders>();
            // Month, year and header id are integers placed into the SQL text. Orders with status
            // C, P, L, Q, A, R, S or D are excluded and a NULL status is kept. The active tests on
            // sh and u also drop rows whose header or assigned user did not join, because NULL
            // never equals 'Y'.
            string sql = @"select dp.ID as prod_id, cd.province, Do.price as rate, Do.subtotal, do.total, do.tax, do.id, do.header_id as shid, cd.id as leadid, dp.product_name as displaycode  from digital_order do
left join salesheader sh on sh.id = do.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join Digital_Products dp on dp.ID = do.product_id
left join users u on u.id = sh.assignedto
where Month(do.Month) = " + month.ToString() + " and Year(do.Month) = " + year.ToString() + " and do.header_id = " + header_id.ToString() + " and ((do.status != 'C' and do.status != 'P' and do.status != 'L' and do.status != 'Q' and do.status != 'A' and do.status != 'R' and do.status != 'S' and do.status != 'D')  or do.status is null) and sh.active = 'Y' and u.active = 'Y'";
            DataTable orders_table = new DataTable();
            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(orders_table);
            for (int i = 0; i < orders_table.Rows.Count; i++)
            {
                ExpQBInvoicesOrders cur_eo = new ExpQBInvoicesOrders();
                // Digital rows reuse the cover and mailing fields: CoverID holds the product id,
                // Mailing the contact's province, Page the product name and OrderNum the lead id.
                cur_eo.CoverID = Convert.ToInt32(orders_table.Rows[i]["prod_id"].ToString());
                cur_eo.Mailing = orders_table.Rows[i]["province"].ToString();
                // Rate, subtotal and total must be non-empty and parse as decimals. A NULL in any
                // of them makes Convert.ToDecimal throw on the empty string.
                cur_eo.Rate = Convert.ToDecimal(orders_table.Rows[i]["rate"].ToString());
                cur_eo.SubTotal = Convert.ToDecimal(orders_table.Rows[i]["subtotal"].ToString());
                // An empty tax value counts as 0.
                if (orders_table.Rows[i]["tax"].ToString() == string.Empty)
                    cur_eo.TaxPr = 0;
                else
                { 
                    decimal tmp_tax = Convert.ToDecimal(orders_table.Rows[i]["tax"].ToString());
                    // decimal.ToInt32 drops the fraction toward zero, so a tax of 12.75 is stored
                    // as TaxPr 12 and -3.6 as -3.
                    cur_eo.TaxPr = decimal.ToInt32(tmp_tax);
                }
                cur_eo.Total = Convert.ToDecimal(orders_table.Rows[i]["total"].ToString());
                cur_eo.OrderID = Convert.ToInt32(orders_table.Rows[i]["id"].ToString());
                cur_eo.Page = orders_table.Rows[i]["displaycode"].ToString();
                cur_eo.OrderNum = orders_table.Rows[i]["leadid"].ToString();
                cur_eo.Type = "D";
                retlist.Add(cur_eo);
            }

            return retlist;
        }
    }
}
