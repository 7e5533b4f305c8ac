/*
 * Reads envelope insert orders and envelope cover orders from the CRM database and turns each row
 * into an ExpQBInvoicesOrders record for a QuickBooks invoice export. It also reads invoice line
 * details back from the QuickBooks-side database. Each order row is passed to IsOrdersExistsInQB,
 * and only rows for which it returns true are mapped and returned. Insert orders get Type "I" and
 * cover orders get Type "C". The class members m_crm_conn_str and m_qb_conn_str choose the
 * database for each query, and OrderIDFields and OrderIDType name the columns used for line
 * lookups. GetIDKey turns an order id into the IDKEY that GetQBInvoiceLinesByIdKey needs to list
 * that invoice's lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Service.Contracts;
using System.Data;

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Builds export records for insert orders of one header whose mailing falls in the given
        /// year and month. Each row is mapped twice: into an EnvelopsOrder (en) and then, field by
        /// field, into the ExpQBInvoicesOrders (qb) that is returned. Numeric and date columns that
        /// are empty or fail to parse fall back to null or 0. The qb money fields then turn null
        /// into 0.
        /// </summary>
        private List<ExpQBInvoicesOrders> GetInsEnvOrders1(int year, int header_id, int publ_id, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> return_data = new List<ExpQBInvoicesOrders>();

            List<EnvelopsOrder> lstenvorders = new List<EnvelopsOrder>();

            // totalqty adds quantity and quantity_a over the joined envelope_order_area rows, so
            // the long GROUP BY, which repeats every other selected column, folds those area rows
            // into one result row. The status join keeps only the EnvelopeDocketStatus row with
            // the highest ID for the docket. The WHERE clause keeps orders whose status is null or
            // empty. With no area rows, the sums are NULL and totalqty reads back as an empty
            // string.
            string q = @"select edo.Banner, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, pm.paymentmethod, eo.commission, eo.reason, eo.tracking, eo.order_num, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, (sum(eoa.quantity) + sum(eoa.quantity_a)) as totalqty, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum,  eo.header_id, em.Code,  (pt_text + '-' + ptd_text) as paymentdisplaytext, es.description, es.size As Stock_Size, 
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

where em.mailingyear = " + year.ToString() + " and eo.header_id = " + header_id.ToString() + " and (eo.status is null or eo.status = '') and Month(em.date) = " + month.ToString() +
            "  group by edo.Banner, pm.paymentmethod, eo.reason, eo.tracking, eo.order_num, eo.changeorder, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum, eo.header_id, em.Code,  pt_text, ptd_text, es.description, es.size , contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, date_created, date_modified, enteredby, status, terms, commission, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery";
            // SqlDataAdapter.Fill opens the closed connection for the query and closes it again,
            // so the connection is never opened explicitly here.
            DataTable dt = new DataTable();
            SqlConnection MainSqlConn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter MainAdpt = new SqlDataAdapter(new SqlCommand(q, MainSqlConn));
            MainAdpt.Fill(dt);
            for (int kl=0; kl<dt.Rows.Count; kl++)
            {
                EnvelopsOrder en = new EnvelopsOrder();
                ExpQBInvoicesOrders qb = new ExpQBInvoicesOrders();
                string oid = dt.Rows[kl]["id"].ToString();
                // Rows that IsOrdersExistsInQB rejects are skipped entirely; nothing from them
                // reaches either list.
                if (IsOrdersExistsInQB(oid) == true)
                {
                    en.PaymentMethod = dt.Rows[kl]["paymentmethod"].ToString();
                    qb.PaymentMethod = en.PaymentMethod;

                    // The row lookup "Size" finds the eo.size column because DataRow name lookup
                    // falls back to a case-insensitive match. qb.Size is replaced further down by
                    // the stock description, so this value only survives in en.Size.
                    en.Size = dt.Rows[kl]["Size"].ToString();
                    qb.Size = en.Size;
                    // A DBNull column turns into "" through ToString, and Convert.ToInt32("")
                    // throws FormatException. Each try/catch in this loop turns that case, or any
                    // unparsable text, into the fallback value.
                    try
                    {
                        en.OrderNum = Convert.ToInt32(dt.Rows[kl]["order_num"].ToString());
                    }
                    catch
                    {
                        en.OrderNum = 0;
                    }
                    qb.OrderNum = en.OrderNum.ToString();

                    try
                    {
                        en.Solo = Convert.ToInt32(dt.Rows[kl]["solo"].ToString());
                    }
                    catch
                    {
                        en.Solo = 0;
                    }
                    // Solo was assigned on both the success and the catch path, so .Value always
                    // has a value here.
                    qb.SoloQTY = en.Solo.Value;

                    #region prices
                    // The per-unit print-only and solo rates become null on empty input and are
                    // sent to QuickBooks as 0.
                    try
                    {
                        en.Rate_PO = Convert.ToDecimal(dt.Rows[kl]["rate_po"].ToString());
                    }
                    catch
                    {
                        en.Rate_PO = null;
                    }
                    if (en.Rate_PO == null)
                    {
                        qb.PORate = 0;
                    }
                    else
                    {
                        qb.PORate = en.Rate_PO.Value;
                    }
                    try
                    {
                        en.Rate_Solo = Convert.ToDecimal(dt.Rows[kl]["rate_solo"].ToString());
                    }
                    catch
                    {
                        en.Rate_Solo = null;
                    }
                    if (en.Rate_Solo == null)
                    {
                        qb.SoloRate = 0;
                    }
                    else
                    {
                        qb.SoloRate = en.Rate_Solo.Value;
                    }
                    #endregion


                    // This conversion has no fallback. An id that is not an integer throws and
                    // aborts the whole method, not just this row.
                    en.Id = Convert.ToInt32(dt.Rows[kl]["id"].ToString());
                    qb.OrderID = en.Id;


                    en.Code = dt.Rows[kl]["Code"].ToString();
                    qb.Mailing = en.Code;

                    en.payment_type = dt.Rows[kl]["paymentdisplaytext"].ToString();
                    qb.PaymentType = en.payment_type;

                    // The stock text is built as the description, then the size in brackets, e.g.
                    // "Kraft" and "9x12" give "Kraft (9x12)". With no matching stock row, the left
                    // join leaves both empty and the result is " ()".
                    en.Stock_desc = dt.Rows[kl]["description"].ToString() + " (" + dt.Rows[kl]["Stock_Size"].ToString() + ")";
                    qb.Size = en.Stock_desc; 

                    try
                    {
                        en.TCirculation = Convert.ToInt32(dt.Rows[kl]["tcirculation"].ToString());
                    }
                    catch 
                    {
                        en.TCirculation = 0;
                    }

                    try
                    {
                        en.Payment_details_id = Convert.ToInt32(dt.Rows[kl]["paymentdetail"].ToString());
                    }
                    catch
                    {
                        en.Payment_details_id = null;
                    }
                    try
                    {
                        en.Stock_id = Convert.ToInt32(dt.Rows[kl]["stock_id"].ToString());
                    }
                    catch (Exception)
                    {
                        en.Stock_id = 0;
                    }
                    try
                    {
                        // Quantity becomes null when the order has no area rows, whereas TotalQty
                        // below reads the same column and becomes 0 in that case.
                        en.Quantity = Convert.ToInt32(dt.Rows[kl]["totalqty"].ToString());
                    }
                    catch
                    {
                        en.Quantity = null;
                    }
                    try
                    {
                        en.Contract_number = dt.Rows[kl]["contract_number"].ToString();
                    }
                    catch
                    {
                        en.Contract_number = null;
                    }
                    en.Custom_stock = dt.Rows[kl]["custom_stock"].ToString();
                    try
                    {
                        en.Rate = Convert.ToDecimal(dt.Rows[kl]["rate"].ToString());
                    }
                    catch
                    {
                        en.Rate = null;
                    }
                    if (en.Rate == null)
                    {
                        qb.Rate = 0;
                    }
                    else
                    {
                        qb.Rate = en.Rate.Value;
                    }

                    #region hst
                    // Hst must be parsed before the subtotal block, because the GST there is
                    // computed from qb.TaxPr.
                    try
                    {
                        en.Hst = Convert.ToDecimal(dt.Rows[kl]["hst"].ToString());
                    }
                    catch
                    {
                        en.Hst = null;
                    }
                    if (en.Hst == null)
                    {
                        qb.TaxPr = 0;
                        qb.GST = 0;
                    }
                    else
                    {
                        // The cast to int truncates toward zero. For example, an hst of 13.5 gives
                        // a TaxPr of 13.
                        qb.TaxPr = (int)en.Hst.Value;
                    }
                    #endregion

                    #region prices
                    try
                    {
                        en.SubTotal = Convert.ToDecimal(dt.Rows[kl]["subtotal"].ToString());
                    }
                    catch
                    {
                        en.SubTotal = null;
                    }
                    // GST is derived here as SubTotal * TaxPr / 100 rather than read from a stored
                    // column. For example, a subtotal of 1000 with TaxPr 13 gives a GST of 130. An
                    // hst of 13.5 still yields 130, because of the truncation above.
                    if(en.SubTotal == null)
                    {
                        qb.SubTotal = 0;
                        qb.GST = 0;
                    }
                    else
                    {
                        qb.SubTotal = en.SubTotal.Value;
                        qb.GST = (qb.SubTotal * qb.TaxPr) / 100;
                    }
                    try
                    {
                        en.Total = Convert.ToDecimal(dt.Rows[kl]["total"].ToString());
                    }
                    catch
                    {
                        en.Total = null;
                    }
                    // Total is copied as stored and not recomputed from SubTotal, GST and
                    // Shipping, so qb.Total need not equal their sum.
                    if (en.Total == null)
                    {
                        qb.Total = 0;
                    }
                    else
                    {
                        qb.Total = en.Total.Value;
                    }
                    #endregion

                    try
                    {
                        en.Bill_amount = Convert.ToDecimal(dt.Rows[kl]["bill_amount"].ToString());
                    }
                    catch
                    {
                        en.Bill_amount = null;
                    }
                    try
                    {
                        en.Bill_date = Convert.ToDateTime(dt.Rows[kl]["bill_date"].ToString());
                    }
                    catch
                    {
                        en.Bill_date = null;
                    }
                    try
                    {
                        en.Contract_Date = Convert.ToDateTime(dt.Rows[kl]["contract_date"].ToString());
                    }
                    catch
                    {
                        en.Contract_Date = null;
                    }
                    try
                    {
                        en.Cheque_number = Convert.ToInt32(dt.Rows[kl]["cheque_number"].ToString());
                    }
                    catch
                    {
                        en.Cheque_number = null;
                    }

                    #region shipping
                    try
                    {
                        en.Shipping = Convert.ToDecimal(dt.Rows[kl]["shipping"].ToString());
                    }
                    catch
                    {
                        en.Shipping = null;
                    }
                    if (en.Shipping == null)
                    {
                        qb.Shipping = 0;
                    }
                    else
                    {
                        qb.Shipping = en.Shipping.Value;
                    }
                    #endregion

                    try
                    {
                        en.Date_created = Convert.ToDateTime(dt.Rows[kl]["date_created"].ToString());
                    }
                    catch
                    {
                        en.Date_created = null;
                    }
                    // EntryDate stays null when date_created is empty or does not parse as a date.
                    qb.EntryDate = en.Date_created;
                    try
                    {
                        en.Date_modified = Convert.ToDateTime(dt.Rows[kl]["date_modified"].ToString());
                    }
                    catch
                    {
                        en.Date_modified = null;
                    }
                    #region docket num
                    try
                    {
                        en.DocketNum = Convert.ToInt32(dt.Rows[kl]["DocketNumber"].ToString());
                    }
                    catch
                    {
                        en.DocketNum = null;
                    }
                    #endregion
                    en.UserDocketNum = dt.Rows[kl]["PrevDockNum"].ToString();
                    en.Status = dt.Rows[kl]["status"].ToString();
                    en.Reason = dt.Rows[kl]["reason"].ToString();
                    en.CustSize = dt.Rows[kl]["custom_stock"].ToString();
                    en.Terms = dt.Rows[kl]["terms"].ToString();
                    en.EnteredBy = dt.Rows[kl]["enteredby"].ToString();
                    // Like id, mailing_id is converted without a fallback, so an empty value
                    // throws.
                    en.Mailing_id = Convert.ToInt32(dt.Rows[kl]["mailing_id"].ToString());
                    en.ChangeOrder = dt.Rows[kl]["changeorder"].ToString();

                    #region qty
                    // An emptiness test replaces the try/catch here. Empty gives 0, while
                    // non-numeric text would still throw.
                    if (dt.Rows[kl]["totalqty"].ToString().Trim() != string.Empty)
                    {
                        en.TotalQty = Convert.ToInt32(dt.Rows[kl]["totalqty"].ToString());
                    }
                    else
                    {
                        en.TotalQty = 0;
                    }
                    qb.QTY = en.TotalQty.Value;
                    #endregion
                    try
                    {
                        en.Print_only = Convert.ToInt32(dt.Rows[kl]["print_only"].ToString());
                    }
                    catch 
                    {
                        en.Print_only = 0;
                    }
                    qb.POQTY = en.Print_only.Value;

                    #region Tracking
                    // The column is looked up as "Tracking" although the query selects
                    // eo.tracking. The case-insensitive DataRow lookup resolves it. A tracking
                    // value that is not an integer ends up as an empty string in qb.Tracking.
                    try
                    {
                        en.Tracking = Convert.ToInt32(dt.Rows[kl]["Tracking"].ToString());
                    }
                    catch
                    {
                        en.Tracking = null;
                    }
                    if (en.Tracking == null)
                    {
                        qb.Tracking = "";
                    }
                    else
                    {
                        qb.Tracking = en.Tracking.ToString();
                    }
                    #endregion


                    try
                    {
                        en.Commission = Convert.ToDecimal(dt.Rows[kl]["commission"].ToString());
                    }
                    catch
                    {
                        en.Commission = 0;
                    }

                    // Insert orders carry no page or item mapping. Type "I" marks them as insert
                    // orders, and month and month_str are copied unchanged onto every record.
                    qb.Page = "";
                    qb.Type = "I";
                    qb.ItemMap = "";
                    qb.MonthNum = month;
                    qb.MonthName = month_str;

                    string xs = "";
                    // Banner comes from a bit column, whose ToString gives "True" or "False".
                    // Empty (no docket row joined) and "False" both map to 0, and any other text
                    // maps to 1.
                    xs = dt.Rows[kl]["Banner"].ToString();
                    if (xs.Trim() == string.Empty) qb.Banner = 0;
                    else if (xs == "False") qb.Banner = 0;
                    else qb.Banner = 1;

                    // SizeID reuses stock_id. Empty gives 0, while text that is not an integer
                    // throws here even though Stock_id above fell back to 0.
                    xs = dt.Rows[kl]["stock_id"].ToString();
                    if (xs.Trim() == string.Empty) qb.SizeID = 0;
                    else qb.SizeID = Convert.ToInt32(xs.Trim());

                    lstenvorders.Add(en);
                    return_data.Add(qb);
                }

            }
            return return_data;
        }

        /// <summary>
        /// Builds cover-order export records for an explicit comma-separated list of cover order
        /// ids. It ignores year and header. The mapping is the same as in GetCovEnvOrders1, and
        /// only the row selection differs.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetCovEnvOrders1ForFlag1(string ids, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> return_data = new List<ExpQBInvoicesOrders>();
            // The query joins the creator and modifier names and the payment text, keeps only
            // orders whose status is null or empty, and orders the result by order number.
            // @idsparam is a placeholder that is replaced by one parameter name per id before the
            // command runs.
            string q = @"select pm.PaymentMethod, (pt_text + '-' + ptd_text) as Paymenttext,  eco.commission as Commission, eco.ID as ID, eco.mailing_id as MailingID, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, eco.subtotal as SubTotal, eco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.contract_date as ContractDate, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy, Approval as Approval, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.changeorder
from envelope_cover_order eco
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = eco.EnterBy
left join users u1 on u1.id = eco.ModBy
left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = eco.paymentmethodid
where eco.id in (@idsparam) and (eco.status is null or eco.status = '') order by eco.order_num ";
            SqlCommand MainCmd = new SqlCommand();
            // A null ids string is treated as "", which splits into a single empty id. For
            // example, "12, 15" yields @id0 = "12" and @id1 = "15", and the IN clause becomes
            // "@id0, @id1". Values are trimmed and passed as strings, so SQL Server converts them
            // to the id column's type, and non-numeric text fails there. A repeated id gets its
            // own parameter but still matches the row only once.
            string[] id_list = (ids ?? "").Split(',');
            List<string> id_params = new List<string>();
            for (int n = 0; n < id_list.Length; n++)
            {
                string param_name = "@id" + n.ToString();
                id_params.Add(param_name);
                MainCmd.Parameters.AddWithValue(param_name, id_list[n].Trim());
            }
            q = q.Replace("@idsparam", string.Join(", ", id_params));
            DataTable dt = new DataTable();
            SqlConnection MainSqlConn = new SqlConnection(m_crm_conn_str);
            MainCmd.CommandText = q;
            MainCmd.Connection = MainSqlConn;
            SqlDataAdapter MainAdpt = new SqlDataAdapter(MainCmd);
            MainAdpt.Fill(dt);
            for (int kl = 0; kl < dt.Rows.Count; kl++)
            {
                string x = "";
                ExpQBInvoicesOrders qb = new ExpQBInvoicesOrders();

                // Payment fields are filled before the QuickBooks check, but the record is only
                // kept when that check passes.
                qb.PaymentMethod = dt.Rows[kl]["PaymentMethod"].ToString();
                qb.PaymentType = dt.Rows[kl]["Paymenttext"].ToString();


                string oid = dt.Rows[kl]["ID"].ToString();
                if (IsOrdersExistsInQB(oid) == true)
                {
                    qb.OrderID = Convert.ToInt32(dt.Rows[kl]["ID"].ToString());
                    qb.OrderNum = dt.Rows[kl]["OrderNum"].ToString();
                    // CoverID has no fallback, so an empty or non-numeric cover_id throws and ends
                    // the method.
                    qb.CoverID = Convert.ToInt32(dt.Rows[kl]["CoverID"].ToString().Trim());
                    x = dt.Rows[kl]["QTY"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.QTY = 0;
                    }
                    else
                    {
                        qb.QTY = Convert.ToInt32(x.Trim());
                    }
                    // Cover orders have no print-only or solo quantities, so both are fixed at 0.
                    qb.POQTY = 0;
                    qb.SoloQTY = 0;
                    qb.Mailing = dt.Rows[kl]["Mailing"].ToString();
                    qb.Size = dt.Rows[kl]["Cover"].ToString();

                    #region hst
                    // Tax must be a whole number in text form. Convert.ToInt32 on text such as
                    // "13.50" throws rather than rounding.
                    x = dt.Rows[kl]["Tax"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.TaxPr = 0;
                    }
                    else
                    {
                        qb.TaxPr = Convert.ToInt32(x.Trim());
                    }
                    // Unlike insert orders, GST is read from the stored hst column instead of
                    // being computed from SubTotal and TaxPr.
                    x = dt.Rows[kl]["HST"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.GST = 0;
                    }
                    else
                    {
                        qb.GST = Convert.ToDecimal(x.Trim());
                    }
                    #endregion

                    // Cover orders carry a single rate, so the solo and print-only rates are set
                    // to 0.
                    x = dt.Rows[kl]["Rate"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.Rate = 0;
                    }
                    else
                    {
                        qb.Rate = Convert.ToDecimal(x.Trim());
                    }
                    qb.SoloRate = 0;
                    qb.PORate = 0;

                    #region subtotal total
                    x = dt.Rows[kl]["SubTotal"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.SubTotal = 0;
                    }
                    else
                    {
                        qb.SubTotal = Convert.ToDecimal(x.Trim());
                    }
                    x = dt.Rows[kl]["Total"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.Total = 0;
                    }
                    else
                    {
                        qb.Total = Convert.ToDecimal(x.Trim());
                    }
                    #endregion

                    // Cover orders never add shipping, and Type "C" marks them as cover orders in
                    // the export.
                    qb.Shipping = 0;
                    qb.MonthNum = month;
                    qb.MonthName = month_str;
                    qb.Type = "C";
                    qb.ItemMap = "";

                    #region datetime
                    // An empty DateCreated gives a null EntryDate. Otherwise Convert.ToDateTime
                    // parses the text with the current culture, and text it cannot parse throws.
                    x = dt.Rows[kl]["DateCreated"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.EntryDate = null;
                    }
                    else
                    {
                        qb.EntryDate = Convert.ToDateTime(x.Trim());
                    }
                    #endregion

                    // Tracking is copied as text, so an empty column gives "" here as well.
                    qb.Tracking = dt.Rows[kl]["Tracking"].ToString();
                    return_data.Add(qb);
                }


            }
            return return_data;
        }

        /// <summary>
        /// Cover-order counterpart of GetInsEnvOrders1. It selects by header, mailing year and
        /// mailing month and maps each accepted row exactly as GetCovEnvOrders1ForFlag1 does, with
        /// the same throwing conversions for ID, CoverID, QTY and Tax.
        /// </summary>
        private List<ExpQBInvoicesOrders> GetCovEnvOrders1(int year, int header_id, int publ_id, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> return_data = new List<ExpQBInvoicesOrders>();

            // The filter is built into the SQL text from the three integers, and only orders whose
            // status is null or empty are returned, sorted by order number.
            string q = @"select pm.PaymentMethod, (pt_text + '-' + ptd_text) as Paymenttext,  eco.commission as Commission, eco.ID as ID, eco.mailing_id as MailingID, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, eco.subtotal as SubTotal, eco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.contract_date as ContractDate, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy, Approval as Approval, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.changeorder
from envelope_cover_order eco
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = eco.EnterBy
left join users u1 on u1.id = eco.ModBy
left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = eco.paymentmethodid
where eco.header = " + header_id.ToString() + " and em.mailingyear = " + year.ToString() + @" and Month(em.date) = " + month.ToString() +  " and (eco.status is null or eco.status = '') order by eco.order_num ";
            DataTable dt = new DataTable();
            SqlConnection MainSqlConn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter MainAdpt = new SqlDataAdapter(new SqlCommand(q, MainSqlConn));
            MainAdpt.Fill(dt);
            for (int kl = 0; kl < dt.Rows.Count; kl++)
            {
                string x = "";
                ExpQBInvoicesOrders qb = new ExpQBInvoicesOrders();

                qb.PaymentMethod = dt.Rows[kl]["PaymentMethod"].ToString();
                qb.PaymentType = dt.Rows[kl]["Paymenttext"].ToString();


                string oid = dt.Rows[kl]["ID"].ToString();
                // Rows failing the QuickBooks check are dropped after their payment fields were
                // already read into a record that is then discarded.
                if (IsOrdersExistsInQB(oid) == true)
                {
                    qb.OrderID = Convert.ToInt32(dt.Rows[kl]["ID"].ToString());
                    qb.OrderNum = dt.Rows[kl]["OrderNum"].ToString();
                    qb.CoverID = Convert.ToInt32(dt.Rows[kl]["CoverID"].ToString().Trim());
                    x = dt.Rows[kl]["QTY"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.QTY = 0;
                    }
                    else
                    {
                        qb.QTY = Convert.ToInt32(x.Trim());
                    }
                    qb.POQTY = 0;
                    qb.SoloQTY = 0;
                    qb.Mailing = dt.Rows[kl]["Mailing"].ToString();
                    qb.Size = dt.Rows[kl]["Cover"].ToString();

                    #region hst
                    x = dt.Rows[kl]["Tax"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.TaxPr = 0;
                    }
                    else
                    {
                        // A Tax value that is not a whole number throws here, as in the id-list
                        // variant.
                        qb.TaxPr = Convert.ToInt32(x.Trim());
                    }
                    x = dt.Rows[kl]["HST"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.GST = 0;
                    }
                    else
                    {
                        qb.GST = Convert.ToDecimal(x.Trim());
                    }
                    #endregion

                    x = dt.Rows[kl]["Rate"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.Rate = 0;
                    }
                    else
                    {
                        qb.Rate = Convert.ToDecimal(x.Trim());
                    }
                    qb.SoloRate = 0;
                    qb.PORate = 0;

                    #region subtotal total
                    x = dt.Rows[kl]["SubTotal"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.SubTotal = 0;
                    }
                    else
                    {
                        qb.SubTotal = Convert.ToDecimal(x.Trim());
                    }
                    x = dt.Rows[kl]["Total"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.Total = 0;
                    }
                    else
                    {
                        qb.Total = Convert.ToDecimal(x.Trim());
                    }
                    #endregion

                    qb.Shipping = 0;
                    qb.MonthNum = month;
                    qb.MonthName = month_str;
                    qb.Type = "C";
                    qb.ItemMap = "";

                    #region datetime
                    // EntryDate follows the same empty-to-null rule as in
                    // GetCovEnvOrders1ForFlag1.
                    x = dt.Rows[kl]["DateCreated"].ToString();
                    if (x.Trim() == string.Empty)
                    {
                        qb.EntryDate = null;
                    }
                    else
                    {
                        qb.EntryDate = Convert.ToDateTime(x.Trim());
                    }
                    #endregion

                    qb.Tracking = dt.Rows[kl]["Tracking"].ToString();
                    return_data.Add(qb);
                }


            }
            return return_data;
        }

        /// <summary>
        /// Looks up the IDKEY of the invoice line whose OrderIDFields column equals order_id, on
        /// the QuickBooks connection. A null order_id is sent as "". With no matching line, Rows[0]
        /// throws. With several matches, the first row the server returns is used.
        /// </summary>
        public string GetIDKey(string order_id)
        {
            string q = "select IDKEY from invoicelinedetail where " + OrderIDFields + " = @order_id";
            DataTable dt = new DataTable();
            SqlConnection MainSqlConn = new SqlConnection(m_qb_conn_str);
            SqlCommand MainCmd = new SqlCommand(q, MainSqlConn);
            MainCmd.Parameters.AddWithValue("@order_id", order_id ?? "");
            SqlDataAdapter MainAdpt = new SqlDataAdapter(MainCmd);
            MainAdpt.Fill(dt);
            return dt.Rows[0]["IDKEY"].ToString();
        }

        /// <summary>
        /// Lists every invoicelinedetail row sharing the given IDKEY, mapped to
        /// ExpQBInvoicesOrdersLines. Without an ORDER BY, lines come back in no guaranteed order,
        /// and an IDKEY with no rows gives an empty list.
        /// </summary>
        public List<ExpQBInvoicesOrdersLines> GetQBInvoiceLinesByIdKey(string idkey, int flag)
        {
            List<ExpQBInvoicesOrdersLines> lst = new List<ExpQBInvoicesOrdersLines>();
            string q = "select * from invoicelinedetail where IDKEY = @idkey";
            DataTable dt = new DataTable();
            SqlConnection MainSqlConn = new SqlConnection(m_qb_conn_str);
            SqlCommand MainCmd = new SqlCommand(q, MainSqlConn);
            MainCmd.Parameters.AddWithValue("@idkey", idkey ?? "");
            SqlDataAdapter MainAdpt = new SqlDataAdapter(MainCmd);
            MainAdpt.Fill(dt);
            for (int kl = 0; kl < dt.Rows.Count; kl++)
            {
                ExpQBInvoicesOrdersLines l = new ExpQBInvoicesOrdersLines();

                l.TxnLineID = dt.Rows[kl]["TxnLineID"].ToString();
                l.ItemRefListID = dt.Rows[kl]["ItemRef_ListID"].ToString();
                l.ItemRefFullName = dt.Rows[kl]["ItemRef_FullName"].ToString();
                l.ClassRefListID = dt.Rows[kl]["ClassRef_ListID"].ToString();
                l.ClassRefFullName = dt.Rows[kl]["ClassRef_FullName"].ToString();
                l.SalesTaxCodeRefID = dt.Rows[kl]["SalesTaxCodeRef_ListID"].ToString();
                l.SalesTaxCodeRefFullName = dt.Rows[kl]["SalesTaxCodeRef_FullName"].ToString();
                // LineID reads the order id back from the OrderIDFields column, the same column
                // GetIDKey filters on. An empty or non-integer value throws.
                l.LineID = Convert.ToInt32(dt.Rows[kl][OrderIDFields].ToString());
                l.Desc = dt.Rows[kl]["Desc"].ToString();
                if (flag == 1)
                {
                    l.Type = "M";
                }
                else if (flag == 2)
                {
                    l.Type = "I";
                }
                else
                {
                    l.Type = "C";
                }
                l.Type = dt.Rows[kl][OrderIDType].ToString();
                lst.Add(l);
            }
            return lst;
        }
    }
}
