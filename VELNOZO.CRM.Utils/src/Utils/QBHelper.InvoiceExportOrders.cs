/*
 * Reads magazine and envelope orders from the CRM database and turns each row into an
 * ExpQBInvoicesOrders export record. Rows are kept or dropped by whether their id appears in the
 * invoicelinedetail table of the QB database, as reported by IsOrdersExistsInQB. That check runs
 * one count query per row, so each loader issues one extra database call for every row it reads.
 * GetMagazinesOrders1 selects magazine sales either by header, year, month and publication or by
 * an explicit id list, and keeps only orders already present. GetInsEnvOrders1ForFlag1 loads
 * envelope orders by id list and keeps those present or absent, depending on in_qb.
 * GetInsEnvOrdersGorFlag1 is its absence form, and GetEnvOrders1 concatenates two other envelope
 * loaders.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;


namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Returns true when at least one invoicelinedetail row in the QB database (m_qb_conn_str,
        /// not the CRM connection) has the column expression in OrderIDFields equal to order_id; a
        /// null order_id is searched as an empty string.
        /// </summary>
        public bool IsOrdersExistsInQB(string order_id)
        {
            string query1 = "select count(*) as res from invoicelinedetail where " + OrderIDFields + " = @orderid";
            DataTable tb1 = new DataTable();
            SqlConnection con1 = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd1 = new SqlCommand(query1, con1);
            cmd1.Parameters.AddWithValue("@orderid", order_id ?? "");
            SqlDataAdapter adap1 = new SqlDataAdapter(cmd1);
            // Fill opens and closes the connection itself, so no explicit Open is needed; the
            // count query always returns exactly one row, which makes Rows[0] available.
            adap1.Fill(tb1);

            // The count is compared as text: "0" means no matching line, and any other count, such
            // as "3", means the order is already in QB.
            if (tb1.Rows[0]["res"].ToString() == "0")
                return false; 

            return true;
        }
        /// <summary>
        /// Builds export records for magazine sales that already exist in QB. flag 0 filters by
        /// header, year, month and publication; any other flag uses the comma-style id list in ids
        /// instead.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetMagazinesOrders1(int year, int header_id, int publ_id, int month, string month_str, int flag, string ids)
        {
            List<ExpQBInvoicesOrders> qb_orders = new List<ExpQBInvoicesOrders>();
            string query1 = "";
            // The command is created before the query text because the id-list branch passes it to
            // AddIdListParameters while building the IN clause. It is attached to the connection
            // only after the branch.
            SqlCommand cmd1 = new SqlCommand();

            if (flag == 0)
            {
                // gst is 5% of circulation times rate when release_day holds 'GST', otherwise 13%.
                // For example, circulation 10000 at rate 0.05 gives subtotal 500, gst 25 or 65,
                // and total 525 or 565. Rows with a non-empty contractCanceled are excluded.
                query1 = @"select sd.id, sd.contractCanceled,sd.reasonCanceled, rs.displaycode, rs.release_month, a.adsizedesc, pr.page, sd.EnterBy,    	rs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal,             
                        Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End as gst, 
                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End) as total, sd.depostit, sd.balance, sd.exclusive, sd.coverlogo, sd.contractLength, sd.runOut  ,mg.mailingname, rs.mailingnum, (pt_text + '-' + ptd_text) as paymentdisplaytext, sd.entry_date, signedcontract, contractdate, contractNumber, trackingNumber,trackingNumberINT, sd.cleapDeals,sd.overwritecom,sd.sales_division, sd.date_cancelled,pm.PaymentMethod, sd.PaymentMethodID, sd.acct_note, sd.mag_sales_modify_date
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

                // Placeholders are replaced by the integers' text before execution, so in this
                // branch the command carries no parameters; the values are ints, so only digits
                // and a possible minus sign are inserted.
                query1 = query1.Replace("@yearparam", year.ToString());
                query1 = query1.Replace("@headerparam", header_id.ToString());
                query1 = query1.Replace("@monthparam", month.ToString());
                query1 = query1.Replace("@publparam", publ_id.ToString());
            }
            else
            {
                // Same column list and tax formula as the flag 0 query, but rows are chosen only
                // by id. No header, year, month, publication or cancellation filter applies, so
                // cancelled contracts in the list are returned too.
                query1 = @"select sd.id, sd.contractCanceled,sd.reasonCanceled, rs.displaycode, rs.release_month, a.adsizedesc, pr.page, sd.EnterBy,    	rs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal,             
                        Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End as gst, 
                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End) as total, sd.depostit, sd.balance, sd.exclusive, sd.coverlogo, sd.contractLength, sd.runOut  ,mg.mailingname, rs.mailingnum, (pt_text + '-' + ptd_text) as paymentdisplaytext, sd.entry_date, signedcontract, contractdate, contractNumber, trackingNumber,trackingNumberINT, sd.cleapDeals,sd.overwritecom,sd.sales_division, sd.date_cancelled,pm.PaymentMethod, sd.PaymentMethodID, sd.acct_note, sd.mag_sales_modify_date
	                        from salesdetails sd inner join 
	                        adsize a on sd.adsize = a.adsize inner join 
	                        releaseschedule rs on rs.id = sd.release_id inner join
	                        pagerequest pr on pr.id = sd.pagerequest inner join 
	                        mailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join 
	                        paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join 
	                        paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
	                        left join PaymentMethod pm on pm.ID = sd.PaymentMethodID
                            where sd.id in(" + AddIdListParameters(cmd1, ids) + ")  order by rs.displaycode";
            }
            DataTable tb1 = new DataTable();
            SqlConnection con1 = new SqlConnection(this.m_crm_conn_str);
            cmd1.CommandText = query1;
            cmd1.Connection = con1;
            SqlDataAdapter adap1 = new SqlDataAdapter(cmd1);
            adap1.Fill(tb1);

            for (int i = 0; i < tb1.Rows.Count; i++)
            {
                string temp1 = "";
                ExpQBInvoicesOrders qb = new ExpQBInvoicesOrders();


                // Each row costs one extra query against the QB database; rows not found there are
                // skipped entirely and never reach the result.
                string orderid = tb1.Rows[i]["id"].ToString();
                if (IsOrdersExistsInQB(orderid))
                { 
                    qb.OrderID = Convert.ToInt32(tb1.Rows[i]["id"].ToString());
                    qb.OrderNum = tb1.Rows[i]["ContractNumber"].ToString();
                    qb.Tracking = tb1.Rows[i]["trackingNumber"].ToString();
                    qb.Mailing = tb1.Rows[i]["displaycode"].ToString();
                    qb.Size = tb1.Rows[i]["adsizedesc"].ToString();
                    qb.Page = tb1.Rows[i]["page"].ToString();

                    // Circulation is parsed as a decimal and truncated toward zero, so "1500.75"
                    // becomes QTY 1500. An empty value, from a NULL column, becomes 0.
                    temp1 = tb1.Rows[i]["circulation"].ToString();
                    if (temp1.Trim() == string.Empty)
                        qb.QTY = 0;
                    else
                    {
                        Decimal temp2 = Convert.ToDecimal(temp1.Trim());
                        qb.QTY = (int)temp2;
                    }

                    // Magazine orders have no print-only or solo quantities, so these counts and
                    // their rates are fixed at zero.
                    qb.POQTY = 0;
                    qb.SoloQTY = 0;

                    temp1 = tb1.Rows[i]["rate"].ToString().Trim();
                    if (temp1 == string.Empty)
                        qb.Rate = 0.0M;
                    else
                        qb.Rate = Convert.ToDecimal(temp1);
                    qb.PORate = 0.0M;
                    qb.SoloRate = 0.0M;

                    // An empty gst zeroes TaxPr here. That value is recomputed below whenever
                    // subtotal is present, giving 0 again because GST is 0.
                    temp1 = tb1.Rows[i]["gst"].ToString();
                    if (temp1.Trim() == string.Empty)
                    { 
                        qb.GST = 0.0M;
                        qb.TaxPr = 0;
                    }
                    else
                    {
                        qb.GST = Convert.ToDecimal(temp1.Trim());
                    }

                    temp1 = tb1.Rows[i]["subtotal"].ToString();
                    if (temp1.Trim() == string.Empty)
                    { 
                        qb.SubTotal = 0.0M;
                        qb.TaxPr = 0; 
                    }
                    else
                    {
                        qb.SubTotal = Convert.ToDecimal(temp1.Trim());

                        Decimal temp2;
                        temp2 = 0;

                        // The tax percentage is derived back from the amounts: gst 65 on subtotal
                        // 500 gives 13, and gst 25 gives 5. The cast truncates, and a zero
                        // subtotal leaves it 0 instead of dividing by zero.
                        if (qb.SubTotal != 0.0M)
                            temp2 = (qb.GST * 100) / qb.SubTotal;

                        qb.TaxPr = (int)temp2;
                    }
                    
                    qb.Shipping = 0.0M;

                    temp1 = tb1.Rows[i]["total"].ToString();
                    if (temp1.Trim() == string.Empty)
                        qb.Total = 0.0M;
                    else
                        qb.Total = Convert.ToDecimal(temp1.Trim());

                    // Month number and name come from the arguments, not from the row, even in the
                    // id-list branch where rows are not filtered by month.
                    qb.MonthNum = month;
                    qb.MonthName = month_str;
                    // "M" marks magazine records, while the envelope loader below sets "I".
                    qb.Type = "M";
                    qb.ItemMap = "";
                    qb.PaymentType = tb1.Rows[i]["paymentdisplaytext"].ToString();
                    qb.PaymentMethod = tb1.Rows[i]["PaymentMethod"].ToString();
                    // An empty entry_date leaves EntryDate null; otherwise the text is parsed back
                    // with Convert.ToDateTime under the current culture.
                    temp1 = tb1.Rows[i]["entry_date"].ToString();
                    if (temp1.Trim() == string.Empty)
                        qb.EntryDate = null;
                    else
                        qb.EntryDate = Convert.ToDateTime(temp1.Trim());

                    qb_orders.Add(qb);
                }
            }
            return qb_orders;
        }
        /// <summary>
        /// Returns the GetInsEnvOrders1 results first, followed by every GetCovEnvOrders1 result
        /// for the same arguments. The list from GetInsEnvOrders1 is extended in place and
        /// returned.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetEnvOrders1(int year, int header_id, int publ_id, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> rez_list = GetInsEnvOrders1(year, header_id, publ_id, month, month_str);
            List<ExpQBInvoicesOrders> cov_list = GetCovEnvOrders1(year, header_id, publ_id, month, month_str);
            for (int i = 0; i < cov_list.Count; i++)
            {
                rez_list.Add(cov_list[i]);
            }

            return rez_list;
        }
        /// <summary>
        /// Passes in_qb as false, so only envelope orders in ids that are not yet present in QB are
        /// returned.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetInsEnvOrdersGorFlag1(string ids, int month, string month_str)
        {
            return GetInsEnvOrders1ForFlag1(ids, month, month_str, false);
        }
        /// <summary>
        /// Loads envelope orders whose ids are in ids and whose status is NULL or empty. It keeps a
        /// row only when its presence in QB equals in_qb, which defaults to true.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetInsEnvOrders1ForFlag1(string ids, int month, string month_str, bool in_qb = true)
        {
            List<ExpQBInvoicesOrders> qb_orders = new List<ExpQBInvoicesOrders>();
            List<EnvelopsOrder> ins_orders = new List<EnvelopsOrder>();
            SqlCommand cmd1 = new SqlCommand();

            // totalqty adds the summed quantity and quantity_a over the order's area rows; with no
            // area rows, or either sum NULL, it comes back NULL. The docket join uses the highest
            // DocketMailingID equal to the order's mailing, and the status join uses the highest
            // EnvelopeDocketStatus ID for that docket.
            string query1 = @"select edo.Banner, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, pm.paymentmethod, eo.commission, eo.reason, eo.tracking, eo.order_num, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, (sum(eoa.quantity) + sum(eoa.quantity_a)) as totalqty, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum,  eo.header_id, em.Code,  (pt_text + '-' + ptd_text) as paymentdisplaytext, es.description, es.size As Stock_Size, 
contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, date_created, date_modified, enteredby, status, terms, eo.changeorder
from envelope_order eo left join
envelope_stock es on es.id = eo.stock_id left join
paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail left join 
paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join
envelope_mailing em on em.id = eo.mailing_id left join
EnvelopeDocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = (select MAX(DocketMailingID) from EnvelopeDocket where DocketMailingID = eo.mailing_id)

left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join paymentmethod pm on pm.id = eo.paymentmethodid

left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)

where eo.id in (@idsparam)  and (eo.status is null or eo.status = '')  group by edo.Banner, pm.paymentmethod, eo.reason, eo.tracking, eo.order_num, eo.changeorder, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum, eo.header_id, em.Code,  pt_text, ptd_text, es.description, es.size , contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, date_created, date_modified, enteredby, status, terms, commission, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery";
                            // The @idsparam placeholder is replaced by whatever
                            // AddIdListParameters returns, which ends up inside the IN (...) list;
                            // the command is passed so the returned text and the command travel
                            // together.
                            query1 = query1.Replace("@idsparam", AddIdListParameters(cmd1, ids)); 
                                
            DataTable tb1 = new DataTable();
            SqlConnection con1 = new SqlConnection(m_crm_conn_str);
            cmd1.CommandText = query1;
            cmd1.Connection = con1;
            SqlDataAdapter adap1 = new SqlDataAdapter(cmd1);
            adap1.Fill(tb1);

            for (int i = 0; i < tb1.Rows.Count; i++)
            {
                EnvelopsOrder eo = new EnvelopsOrder();
                ExpQBInvoicesOrders qb = new ExpQBInvoicesOrders();


                string orderid = tb1.Rows[i]["id"].ToString();
                // Comparing with in_qb lets one loop serve both uses: true keeps orders already in
                // QB, and false keeps those not yet there.
                if (IsOrdersExistsInQB(orderid) == in_qb)
                { 

                    eo.PaymentMethod = tb1.Rows[i]["paymentmethod"].ToString();
                    qb.PaymentMethod = eo.PaymentMethod;

                    eo.Size = tb1.Rows[i]["Size"].ToString();
                    qb.Size = eo.Size;
                    // Throughout this block, a NULL column reads as an empty string. The
                    // conversion then throws, and the catch substitutes 0 or null; so an empty
                    // order_num gives OrderNum 0, exported as "0".
                    try { eo.OrderNum = Convert.ToInt32(tb1.Rows[i]["order_num"].ToString()); }
                    catch { eo.OrderNum = 0; }
                    qb.OrderNum = eo.OrderNum.ToString();

                    try { eo.Solo = Convert.ToInt32(tb1.Rows[i]["solo"].ToString()); }
                    catch { eo.Solo = 0; }
                    qb.SoloQTY = eo.Solo.Value;

                    // Missing print-only and solo rates become null on the envelope order but 0 on
                    // the export record.
                    try { eo.Rate_PO = Convert.ToDecimal(tb1.Rows[i]["rate_po"].ToString()); }
                    catch { eo.Rate_PO = null; }
                    if (eo.Rate_PO == null) qb.PORate = 0.0M; else qb.PORate = eo.Rate_PO.Value;

                    try { eo.Rate_Solo = Convert.ToDecimal(tb1.Rows[i]["rate_solo"].ToString()); }
                    catch { eo.Rate_Solo = null; }
                    if (eo.Rate_Solo == null) qb.SoloRate = 0.0M; else qb.SoloRate = eo.Rate_Solo.Value;

                    // id and mailing_id, below, are converted without a catch, so an empty or
                    // non-numeric value there raises a FormatException out of the method.
                    eo.Id = Convert.ToInt32(tb1.Rows[i]["id"].ToString());
                    qb.OrderID = eo.Id;

                    eo.Code = tb1.Rows[i]["Code"].ToString();
                    qb.Mailing = eo.Code;

                    eo.payment_type = tb1.Rows[i]["paymentdisplaytext"].ToString();
                    qb.PaymentType = eo.payment_type;

                    // The export size set above is replaced by the stock description with its size
                    // in parentheses, for example "Kraft" and "9x12" give "Kraft (9x12)". When no
                    // stock row joins, the result ends in " ()".
                    eo.Stock_desc = tb1.Rows[i]["description"].ToString() + " (" + tb1.Rows[i]["Stock_Size"].ToString() + ")";
                    qb.Size = eo.Stock_desc;

                    try { eo.TCirculation = Convert.ToInt32(tb1.Rows[i]["tcirculation"].ToString()); }
                    catch { eo.TCirculation = 0; }

                    try { eo.Payment_details_id = Convert.ToInt32(tb1.Rows[i]["paymentdetail"].ToString()); }
                    catch { eo.Payment_details_id = null; }

                    try { eo.Stock_id = Convert.ToInt32(tb1.Rows[i]["stock_id"].ToString()); }
                    catch (Exception) { eo.Stock_id = 0; }

                    try { eo.Quantity = Convert.ToInt32(tb1.Rows[i]["totalqty"].ToString()); }
                    catch { eo.Quantity = null; }

                    try { eo.Contract_number = tb1.Rows[i]["contract_number"].ToString(); }
                    catch { eo.Contract_number = null; }

                    eo.Custom_stock = tb1.Rows[i]["custom_stock"].ToString();

                    try { eo.Rate = Convert.ToDecimal(tb1.Rows[i]["rate"].ToString()); }
                    catch { eo.Rate = null; }
                    if (eo.Rate == null) qb.Rate = 0.0M; else qb.Rate = eo.Rate.Value;

                    try { eo.Hst = Convert.ToDecimal(tb1.Rows[i]["hst"].ToString()); }
                    catch { eo.Hst = null; }
                    // TaxPr must be set before the subtotal step, because GST is computed from it.
                    // The cast truncates the hst percentage, so 13.5 becomes 13.
                    if (eo.Hst == null) { qb.TaxPr = 0; qb.GST = 0.0M; } else qb.TaxPr = (int)eo.Hst.Value;

                    try { eo.SubTotal = Convert.ToDecimal(tb1.Rows[i]["subtotal"].ToString()); }
                    catch { eo.SubTotal = null; }
                    // GST is rebuilt from subtotal and the whole percentage rather than read from
                    // the row: subtotal 1000 with TaxPr 13 gives GST 130. A missing hst makes GST
                    // 0 even when subtotal is present.
                    if (eo.SubTotal == null) { qb.SubTotal = 0.0M; qb.GST = 0.0M; } else { qb.SubTotal = eo.SubTotal.Value; qb.GST = (qb.SubTotal * qb.TaxPr) / 100; }

                    try { eo.Total = Convert.ToDecimal(tb1.Rows[i]["total"].ToString()); }
                    catch { eo.Total = null; }
                    if (eo.Total == null) qb.Total = 0.0M; else qb.Total = eo.Total.Value;

                    try { eo.Bill_amount = Convert.ToDecimal(tb1.Rows[i]["bill_amount"].ToString()); }
                    catch { eo.Bill_amount = null; }

                    try { eo.Bill_date = Convert.ToDateTime(tb1.Rows[i]["bill_date"].ToString()); }
                    catch { eo.Bill_date = null; }

                    try { eo.Contract_Date = Convert.ToDateTime(tb1.Rows[i]["contract_date"].ToString()); }
                    catch { eo.Contract_Date = null; }

                    try { eo.Cheque_number = Convert.ToInt32(tb1.Rows[i]["cheque_number"].ToString()); }
                    catch { eo.Cheque_number = null; }

                    try { eo.Shipping = Convert.ToDecimal(tb1.Rows[i]["shipping"].ToString()); }
                    catch { eo.Shipping = null; }
                    if (eo.Shipping == null) qb.Shipping = 0.0M; else qb.Shipping = eo.Shipping.Value;

                    try { eo.Date_created = Convert.ToDateTime(tb1.Rows[i]["date_created"].ToString()); }
                    catch { eo.Date_created = null; }
                    // The export entry date is the order's creation date, and is null when
                    // date_created is empty or cannot be parsed.
                    qb.EntryDate = eo.Date_created;

                    try { eo.Date_modified = Convert.ToDateTime(tb1.Rows[i]["date_modified"].ToString()); }
                    catch { eo.Date_modified = null; }

                    try { eo.DocketNum = Convert.ToInt32(tb1.Rows[i]["DocketNumber"].ToString()); }
                    catch { eo.DocketNum = null; }

                    eo.UserDocketNum = tb1.Rows[i]["PrevDockNum"].ToString();

                    eo.Status = tb1.Rows[i]["status"].ToString();
                    eo.Reason = tb1.Rows[i]["reason"].ToString();
                    eo.CustSize = tb1.Rows[i]["custom_stock"].ToString();
                    eo.Terms = tb1.Rows[i]["terms"].ToString();
                    eo.EnteredBy = tb1.Rows[i]["enteredby"].ToString();

                    eo.Mailing_id = Convert.ToInt32(tb1.Rows[i]["mailing_id"].ToString());
                    eo.ChangeOrder = tb1.Rows[i]["changeorder"].ToString();

                    // An empty totalqty, as when no area rows joined, gives 0, so QTY is never
                    // taken from a null value. A non-numeric value here is not caught.
                    if (tb1.Rows[i]["totalqty"].ToString().Trim() != string.Empty)
                        eo.TotalQty = Convert.ToInt32(tb1.Rows[i]["totalqty"].ToString());
                    else
                        eo.TotalQty = 0;

                    qb.QTY = eo.TotalQty.Value;

                    // A missing print_only count becomes 0, so POQTY always has a value.
                    try { eo.Print_only = Convert.ToInt32(tb1.Rows[i]["print_only"].ToString()); }
                    catch { eo.Print_only = 0; }

                    qb.POQTY = eo.Print_only.Value;

                    try { eo.Tracking = Convert.ToInt32(tb1.Rows[i]["Tracking"].ToString()); }
                    catch { eo.Tracking = null; }

                    // Tracking goes through int, so "007" is exported as "7", and an empty or
                    // non-numeric tracking value is exported as "".
                    if (eo.Tracking == null) qb.Tracking = ""; else qb.Tracking = eo.Tracking.ToString();

                    try { eo.Commission = Convert.ToDecimal(tb1.Rows[i]["commission"].ToString()); }
                    catch { eo.Commission = 0.0M; }

                    qb.Page = "";
                    // Envelope records carry no page and are typed "I", unlike the "M" magazine
                    // records.
                    qb.Type = "I";
                    qb.ItemMap = "";
                    qb.MonthNum = month;
                    qb.MonthName = month_str;

                    string temp1 = "";
                    temp1 = tb1.Rows[i]["Banner"].ToString();

                    // A bit column reads as "True" or "False": empty or "False" gives Banner 0,
                    // and any other text gives 1.
                    if (temp1.Trim() == string.Empty)
                        qb.Banner = 0;
                    else if (temp1 == "False")
                        qb.Banner = 0;
                    else
                        qb.Banner = 1;

                    // SizeID is the numeric stock id, or 0 when no stock is set.
                    temp1 = tb1.Rows[i]["stock_id"].ToString();

                    if (temp1.Trim() == string.Empty)
                        qb.SizeID = 0;
                    else
                        qb.SizeID = Convert.ToInt32(temp1.Trim());

                    ins_orders.Add(eo);
                    qb_orders.Add(qb);
                }
            }
            return qb_orders;
        }
    }
}
