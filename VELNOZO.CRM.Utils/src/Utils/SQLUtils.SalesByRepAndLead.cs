/*
 * Loads one sales rep's orders for one lead in a given year and maps each result row onto a DTO.
 * There are three public loaders, for cover orders, digital orders and envelope orders. Each one
 * fills SalesHeaderInfo through GetSHInfo and ClientInfo through GetContactInfo, then builds a
 * select statement with an optional month filter and a status filter chosen by show_flag. It runs
 * the statement through a SqlDataAdapter on the class's m_conn_str into a DataTable and converts
 * the rows column by column, so blank or unparseable values mostly become 0 or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using VELNOZO.CRM.Service.Contracts.DTO;

using System.Windows.Forms;
using System.Transactions;
using System.Net.Mail;
using System.Web;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns a CoverSales whose SalesDetails holds one CoversOrder per envelope_cover_order
        /// row whose sales header matches rep_id and lead_id, is active, and whose mailing falls in
        /// the given year. month narrows the rows to one calendar month of the mailing date, and
        /// show_flag picks which statuses are included.
        /// </summary>
        public CoverSales GetCoverSalesByRepAndLead(int rep_id, int lead_id, int year,int? month=null, string show_flag="A")
        {
            CoverSales o = new CoverSales();


            // Header and contact info are filled before the order query, so they are present even
            // when no order rows match.
            o.SalesHeaderInfo = GetSHInfo(rep_id, lead_id);
            o.ClientInfo = GetContactInfo(lead_id);

            string showcondstr = "";

            // show_flag is trimmed and upper-cased before comparing, so " c " selects cancelled
            // rows just like "C". A null show_flag throws a NullReferenceException here, and any
            // other value adds no status filter at all.
            if (show_flag.Trim().ToUpper() == "A")
            {
                // The "or eco.status is null" part is needed because in SQL a NULL status makes
                // both <> tests unknown. Without it, orders that have no status yet would drop out
                // of the default "A" view along with the 'C' and 'P' ones.
                showcondstr = " and ((eco.status <> 'C' and  eco.status <> 'P') or eco.status is null) ";
            }
            else if (show_flag.ToUpper().Trim() == "C")
            {
                showcondstr = " and (eco.status = 'C') ";
            }
            else if (show_flag.ToUpper().Trim() == "P")
            {
                showcondstr = " and (eco.status = 'P') ";
            }
            else
            {
                showcondstr = "";
            }

            // The month number is appended as text, so month 3 becomes " and MONTH(em.date) = 3".
            // Note that the year filter uses em.mailingyear while the month filter uses the
            // mailing's date column.
            string monthcondstr = "";

            if (month.HasValue)
            { monthcondstr = " and MONTH(em.date) = " + month.ToString();}

            // The where clause tests columns from the left-joined mailing and salesheader tables.
            // An order with no matching mailing or header yields NULLs there, so it fails these
            // comparisons and is excluded, just as with an inner join.
            string strSQL = @"select pm.PaymentMethod, (pt_text + '-' + ptd_text) as Paymenttext, eco.franchise_rate,  eco.commission as Commission, eco.ID as ID, eco.mailing_id as MailingID, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, eco.subtotal as SubTotal, eco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.contract_date as ContractDate, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy, Approval as Approval, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.changeorder
from envelope_cover_order eco
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = eco.EnterBy
left join users u1 on u1.id = eco.ModBy
left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = eco.paymentmethodid
left join salesheader sh on sh.id = eco.header
where em.mailingyear = " + year.ToString() + " and sh.lead_id = " + lead_id.ToString() + " and sh.assignedto = " + rep_id.ToString() + " and sh.active = 'Y' @monthcondstr @showcondstr";

            // The @monthcondstr and @showcondstr markers are plain text placeholders, not SQL
            // parameters. Replace splices the filter strings, or nothing, straight into the
            // statement before it runs.
            strSQL = strSQL.Replace("@monthcondstr", monthcondstr).Replace("@showcondstr",showcondstr);

            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(strSQL, conn));
            // Fill opens the connection itself when it is closed and closes it again afterwards,
            // so no explicit Open call is needed.
            ad.Fill(t);

            // With no rows the method returns before SalesDetails is assigned, so callers see
            // whatever CoverSales holds by default rather than an empty list.
            if (t.Rows.Count == 0)
            {
                return o;
            }

            o.SalesDetails = new List<CoversOrder>();
            for (int i = 0; i < t.Rows.Count; i++)
            {
                CoversOrder _dR = new CoversOrder();
                // A NULL column comes back as DBNull, whose ToString is an empty string. Checking
                // the trimmed text therefore catches both NULL and whitespace-only payment
                // methods.
                if (t.Rows[i]["PaymentMethod"].ToString().Trim() == string.Empty)
                {
                    _dR.PaymentMethod = "";
                }
                else
                {
                    _dR.PaymentMethod = t.Rows[i]["PaymentMethod"].ToString();
                }

                // ID, OrderNum and MailingID are converted without a guard, so a NULL or
                // non-numeric value in any of them throws FormatException and aborts the whole
                // load.
                _dR.ID = Convert.ToInt32(t.Rows[i]["ID"].ToString());
                _dR.ContractNum = t.Rows[i]["ContractNum"].ToString();
                _dR.PaymentName = t.Rows[i]["Paymenttext"].ToString();
                _dR.ChangeOrder = t.Rows[i]["changeorder"].ToString();
                // Tracking is nullable, and a blank value maps to null rather than 0. A
                // non-numeric but non-blank value still throws, because this conversion has no
                // catch.
                string _tr = t.Rows[i]["Tracking"].ToString().Trim();
                if (_tr == string.Empty)
                {
                    _dR.Tracking = null;
                }
                else
                {
                    _dR.Tracking = Convert.ToInt32(_tr);
                }


                _dR.OrderNum = Convert.ToInt32(t.Rows[i]["OrderNum"].ToString());
                _dR.Dockets = t.Rows[i]["Dockets"].ToString();

                // QTY and the money fields below use try/catch, so NULL or malformed text quietly
                // becomes 0 instead of failing the load.
                int _qty = 0;
                try
                {
                    _qty = Convert.ToInt32(t.Rows[i]["QTY"].ToString());
                }
                catch
                {
                    _qty = 0;
                }

                _dR.QTY = _qty;
                _dR.Mailing = t.Rows[i]["Mailing"].ToString();
                _dR.Covers = t.Rows[i]["Cover"].ToString();
                _dR.MailingID = Convert.ToInt32(t.Rows[i]["MailingID"].ToString());
                _dR.CoverID = t.Rows[i]["CoverID"].ToString();
                _dR.Zone = t.Rows[i]["Zones"].ToString();


                // Tax is stored exactly as read, with no rounding, unlike HST, SubTotal and Total.
                decimal dc_TAX;
                dc_TAX = 0;
                try
                {
                    dc_TAX = Convert.ToDecimal(t.Rows[i]["Tax"].ToString());
                }
                catch
                {
                    dc_TAX = 0;
                }

                _dR.TAX = dc_TAX;

                decimal dc_HST;
                dc_HST = 0;
                try
                {
                    dc_HST = Convert.ToDecimal(t.Rows[i]["HST"].ToString());
                }
                catch
                {
                    dc_HST = 0;
                }

                // Decimal.Round uses banker's rounding by default, so 2.345 becomes 2.34 while
                // 2.355 becomes 2.36.
                dc_HST = Decimal.Round(dc_HST, 2);
                _dR.HST = dc_HST;

                decimal dc_Rate;
                dc_Rate = 0;
                try
                {
                    dc_Rate = Convert.ToDecimal(t.Rows[i]["Rate"].ToString());
                }
                catch
                {
                    dc_Rate = 0;
                }

                // Rate keeps up to ten decimal places, so a per-unit rate such as 0.12345678901
                // becomes 0.123456789.
                dc_Rate = Decimal.Round(dc_Rate, 10);
                _dR.Rate = dc_Rate;

                decimal dc_SubTotal;
                dc_SubTotal = 0;
                try
                {
                    dc_SubTotal = Convert.ToDecimal(t.Rows[i]["SubTotal"].ToString());
                }
                catch
                {
                    dc_SubTotal = 0;
                }

                // SubTotal and Total are rounded to two places in the same way as HST.
                dc_SubTotal = Decimal.Round(dc_SubTotal, 2);
                _dR.SubTotal = dc_SubTotal;

                decimal dc_Total;
                dc_Total = 0;
                try
                {
                    dc_Total = Convert.ToDecimal(t.Rows[i]["Total"].ToString());
                }
                catch
                {
                    dc_Total = 0;
                }

                dc_Total = Decimal.Round(dc_Total, 2);

                _dR.Total = dc_Total;
                _dR.Status = t.Rows[i]["Status"].ToString();

                // The date goes from a DataTable value to current-culture text and back through
                // Convert.ToDateTime. The default text form carries whole seconds only, and a NULL
                // value ends up as null through the catch.
                DateTime? dt_DateCreated;
                dt_DateCreated = null;

                try
                {
                    dt_DateCreated = Convert.ToDateTime(t.Rows[i]["DateCreated"].ToString());
                }
                catch
                {
                    dt_DateCreated = null;
                }

                _dR.OrderDate = dt_DateCreated;

                // Unlike DateCreated, a blank ContractDate is tested explicitly and maps to null.
                // Non-blank text is parsed with no catch.
                string _cd = t.Rows[i]["ContractDate"].ToString();
                if (_cd.Trim() == string.Empty)
                {
                    _dR.ContractDate = null;
                }
                else
                {
                    _dR.ContractDate = Convert.ToDateTime(_cd.Trim());
                }


                DateTime? dt_DateModified;
                dt_DateModified = null;

                try
                {
                    dt_DateModified = Convert.ToDateTime(t.Rows[i]["DateMod"].ToString());
                }
                catch
                {
                    dt_DateModified = null;
                }

                _dR.ModDate = dt_DateModified;
                _dR.Approval = t.Rows[i]["Approval"].ToString();
                _dR.EntBy = t.Rows[i]["EntBy"].ToString();
                _dR.ModBy = t.Rows[i]["ModBy"].ToString();
                // Commission falls back to 0 on blank or bad text and is not rounded.
                decimal dc_Commission;
                dc_Commission = 0;
                try
                {
                    dc_Commission = Convert.ToDecimal(t.Rows[i]["Commission"].ToString());
                }
                catch
                {
                    dc_Commission = 0;
                }

                _dR.Commission = dc_Commission;
                // A blank franchise_rate maps to null, so callers can tell "no rate" apart from a
                // rate of 0.
                string fr = t.Rows[i]["franchise_rate"].ToString();
                if (fr.Trim() == string.Empty)
                {
                    _dR.franchise_rate = null;
                }
                else
                {
                    _dR.franchise_rate = Convert.ToDecimal(fr.Trim());
                }

                // Rows are added in the order the query returns them. The statement has no ORDER
                // BY, so that order is whatever SQL Server produces.
                o.SalesDetails.Add(_dR);

            }

            return o;
        }

        /// <summary>
        /// Returns a DigitalSales for one rep and lead, holding digital_order rows whose Month
        /// column lies in the given year and whose sales header is active. The status and month
        /// filters work the same way as in GetCoverSalesByRepAndLead.
        /// </summary>
        public DigitalSales GetDigitalSalesByRepAndLead(int rep_id, int lead_id, int year, int? month=null, string show_flag="A")
        {
            DigitalSales o = new DigitalSales();
            o.SalesHeaderInfo = GetSHInfo(rep_id, lead_id);
            o.ClientInfo = GetContactInfo(lead_id);

            // Assigned before the query runs, so an empty result returns an empty list here,
            // unlike the cover loader.
            o.SalesDetails = new List<DigitalOrderDTO>();

            string showcondstr = "";

            if (show_flag.Trim().ToUpper() == "A")
            {
                // The same three-way filter as the cover query, applied to do.status. NULL
                // statuses are kept under "A" for the same SQL reason.
                showcondstr = " and ((do.status <> 'C' and  do.status <> 'P') or do.status is null) ";
            }
            else if (show_flag.ToUpper().Trim() == "C")
            {
                showcondstr = " and (do.status = 'C') ";
            }
            else if (show_flag.ToUpper().Trim() == "P")
            {
                showcondstr = " and (do.status = 'P') ";
            }
            else
            {
                showcondstr = "";
            }

            string monthcondstr = "";

            // Both the year and the month are taken from the do.Month date column. For example,
            // year 2020 with month 7 keeps rows where YEAR(do.Month) = 2020 and MONTH(do.Month) =
            // 7.
            if (month.HasValue)
            { monthcondstr = " and MONTH(do.Month) = " + month.ToString(); }

            // MonthDisp and Month are read separately: Month is parsed into a DateTime below, and
            // MonthDisp is kept as text.
            string strSQL = @"select do.contract_date as ContractDate, do.franchise_rate, do.MonthDisp as MonthDisp, do.ID as ID, do.Note as Note, do.order_num as OrderNum, do.Month as Month, do.Fee as Fee, do.paymentdetail, do.paymentmethod, do.product_id, dp.product_name, do.header_id, do.contract_number, do.tracking_number, do.quantity, do.status, do.reason,(pt_text + '-' + ptd_text) as Paymenttext, pm.PaymentMethod as PaymentMethodName, do.tax, 
do.price, do.discount, do.subtotal, do.total, do.date_created, do.date_modified, u.fname + ' ' + u.lname as REP, do.commission    from digital_order do
left join digital_products dp on dp.id = do.product_id
left join users u on u.id = do.entered_by
left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = do.paymentmethod
left join salesheader sh on sh.id = do.header_id
where YEAR(do.Month) = " + year.ToString() + " and sh.assignedto = " + rep_id.ToString() + " and sh.lead_id = " + lead_id.ToString() + " and sh.active = 'Y' @monthcondstr @showcondstr";

            strSQL = strSQL.Replace("@monthcondstr", monthcondstr).Replace("@showcondstr", showcondstr);


            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(strSQL, conn));
            ad.Fill(t);

            if (t.Rows.Count == 0)
            {
                return o;
            }

            // Replaces the list created earlier with a fresh empty one before the rows are added.
            o.SalesDetails = new List<DigitalOrderDTO>();
            for (int i = 0; i < t.Rows.Count; i++)
            {
                DigitalOrderDTO _dR = new DigitalOrderDTO();

                // ID, OrderNum, Month and header_id are converted with no guard, so these columns
                // must be non-NULL and parseable or the load throws.
                _dR.ID = Convert.ToInt32(t.Rows[i]["ID"].ToString());
                _dR.OrderNum = Convert.ToInt32(t.Rows[i]["OrderNum"].ToString());
                _dR.Month = Convert.ToDateTime(t.Rows[i]["Month"].ToString());
                // Every loaded order starts unchecked, whatever it held before.
                _dR.IsChecked = false;
                _dR.MonthDisp = t.Rows[i]["MonthDisp"].ToString();
                _dR.Notes = t.Rows[i]["Note"].ToString();
                string _cd = t.Rows[i]["ContractDate"].ToString();
                if (_cd.Trim() == string.Empty)
                {
                    _dR.ContractDate = null;
                }
                else
                {
                    _dR.ContractDate = Convert.ToDateTime(_cd.Trim());
                }
                string fr = t.Rows[i]["franchise_rate"].ToString();
                if (fr.Trim() == string.Empty)
                {
                    _dR.FranchiseRate = null;
                }
                else
                {
                    _dR.FranchiseRate = Convert.ToDecimal(fr.Trim());
                }

                _dR.ProductName = t.Rows[i]["product_name"].ToString();

                _dR.HeaderID = Convert.ToInt32(t.Rows[i]["header_id"].ToString());

                // contract_number is parsed as an int, and blank maps to null. The tracking number
                // below is kept as trimmed text, and blank maps to "".
                string _s = t.Rows[i]["contract_number"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.ContractNumber = null;
                }
                else
                {
                    _dR.ContractNumber = Convert.ToInt32(_s.Trim());
                }

                _s = t.Rows[i]["tracking_number"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.TrackingNumberStr = "";
                }
                else
                {
                    _dR.TrackingNumberStr = _s.Trim();
                }
                _s = t.Rows[i]["quantity"].ToString();

                if (_s.Trim() == string.Empty)
                {
                    _dR.QTY = 0;
                }
                else
                {
                    _dR.QTY = Convert.ToInt32(_s.Trim());
                }
                _dR.Status = t.Rows[i]["status"].ToString();
                _dR.Reason = t.Rows[i]["reason"].ToString();
                _dR.PaymentName = t.Rows[i]["Paymenttext"].ToString();
                // DataRow lookup by column name falls back to a case-insensitive match, so
                // "paymentmethodname" finds the PaymentMethodName alias.
                _dR.PaymentMethod = t.Rows[i]["paymentmethodname"].ToString();
                // The payment detail, payment method and product ids are converted with no blank
                // check. A NULL in any of them makes Convert throw, because DBNull becomes an
                // empty string.
                _dR.PaymentDetail = Convert.ToInt32(t.Rows[i]["paymentdetail"].ToString());
                _dR.PaymentMethodID = Convert.ToInt32(t.Rows[i]["paymentmethod"].ToString());
                _dR.PruductID = Convert.ToInt32(t.Rows[i]["product_id"].ToString());
                // For the money fields, blank maps to 0, but non-numeric non-blank text throws
                // because there is no catch. In the cover loader the same case quietly became 0.
                _s = t.Rows[i]["tax"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.Tax = 0;
                }
                else
                {
                    _dR.Tax = Convert.ToDecimal(_s.Trim());
                }
                _s = t.Rows[i]["price"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.Price = 0;
                }
                else
                {
                    _dR.Price = Convert.ToDecimal(_s.Trim());
                }
                _s = t.Rows[i]["discount"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.Discount = 0;
                }
                else
                {
                    _dR.Discount = Convert.ToDecimal(_s.Trim());
                }
                _s = t.Rows[i]["subtotal"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.SubTotal = 0;
                }
                else
                {
                    _dR.SubTotal = Convert.ToDecimal(_s.Trim());
                }
                _s = t.Rows[i]["total"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.Total = 0;
                }
                else
                {
                    _dR.Total = Convert.ToDecimal(_s.Trim());
                }

                // A blank date_created or date_modified maps to null. Otherwise the trimmed text
                // is parsed in the current culture.
                _s = t.Rows[i]["date_created"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.DateCreated = null;
                }
                else
                {
                    _dR.DateCreated = Convert.ToDateTime(_s.Trim());
                }

                _s = t.Rows[i]["date_modified"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.DateModified = null;
                }
                else
                {
                    _dR.DateModified = Convert.ToDateTime(_s.Trim());
                }
                _dR.REP = t.Rows[i]["REP"].ToString();
                _s = t.Rows[i]["commission"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.Commission = 0;
                }
                else
                {
                    _dR.Commission = Convert.ToDecimal(_s.Trim());
                }

                // Fee follows the same blank-to-0 rule as the other money fields.
                _s = t.Rows[i]["Fee"].ToString();
                if (_s.Trim() == string.Empty)
                {
                    _dR.Fee = 0;
                }
                else
                {
                    _dR.Fee = Convert.ToDecimal(_s.Trim());
                }

                o.SalesDetails.Add(_dR);

            }

            return o;
        }

        /// <summary>
        /// Returns an EnvSales for one rep and lead, holding envelope_order rows whose mailing is
        /// in the given year. Each order carries a quantity summed over its area rows and a docket
        /// status taken from the latest docket status record.
        /// </summary>
        public EnvSales GetEnvSalesByRepAndLead(int rep_id, int lead_id, int year, int? month=null, string show_flag="A")
        {
            EnvSales o = new EnvSales();

            o.SalesHeaderInfo = GetSHInfo(rep_id, lead_id);
            o.ClientInfo = GetContactInfo(lead_id);

            // Created empty up front. With zero rows the loop below does nothing and an empty list
            // is returned.
            o.SalesDetails = new List<EnvelopsOrder>();
            string showcondstr = "";

            if (show_flag.Trim().ToUpper() == "A")
            {
                // The same status filter as the other loaders, here on eo.status.
                showcondstr = " and ((eo.status <> 'C' and  eo.status <> 'P') or eo.status is null) ";
            }
            else if (show_flag.ToUpper().Trim() == "C")
            {
                showcondstr = " and (eo.status = 'C') ";
            }
            else if (show_flag.ToUpper().Trim() == "P")
            {
                showcondstr = " and (eo.status = 'P') ";
            }
            else
            {
                showcondstr = "";
            }

            string monthcondstr = "";

            // The month is matched against em.date while the year comes from em.mailingyear, as in
            // the cover query.
            if (month.HasValue)
            { monthcondstr = " and MONTH(em.date) = " + month.ToString(); }

            // The GROUP BY lists every selected column except the two sums, so each order
            // collapses to one row. totalqty adds SUM(quantity) and SUM(quantity_a) over its area
            // rows: areas with quantity 100 and 200 and quantity_a 50 and NULL give 300 + 50 =
            // 350. With no area rows both sums are NULL, so totalqty is NULL. The docket subquery
            // returns eo.mailing_id whenever any docket exists for that mailing, and the status
            // join keeps only the status row with the highest ID for the docket.
            string strSQL = @"select eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, pm.paymentmethod, eo.commission, eo.reason, eo.tracking, eo.order_num, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, (sum(eoa.quantity) + sum(eoa.quantity_a)) as totalqty, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum,  eo.header_id, em.Code,  (pt_text + '-' + ptd_text) as paymentdisplaytext, es.description, es.size As Stock_Size, 
contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, eo.date_created, date_modified, enteredby, status, terms, eo.changeorder,eo.franchise_rate
from envelope_order eo left join
envelope_stock es on es.id = eo.stock_id left join
paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail left join 
paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join
envelope_mailing em on em.id = eo.mailing_id left join
EnvelopeDocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = (select MAX(DocketMailingID) from EnvelopeDocket where DocketMailingID = eo.mailing_id)

left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join paymentmethod pm on pm.id = eo.paymentmethodid
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id

left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 

and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)

where em.mailingyear = " + year.ToString() + " and sh.assignedto = " + rep_id.ToString() + " and sh.lead_id = " + lead_id.ToString() + "@showcondstr @monthcondstr group by pm.paymentmethod, eo.reason, eo.tracking, eo.order_num, eo.changeorder, eo.size, eo.franchise_rate,  eo.mailing_id, eo.custom_stock, eo.tcirculation, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum, eo.header_id, em.Code,  pt_text, ptd_text, es.description, es.size , contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, eo.date_created, date_modified, enteredby, status, terms, commission, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery";

            // The replacement order does not matter, because neither placeholder name occurs
            // inside the other or inside the replacement text.
            strSQL = strSQL.Replace("@showcondstr", showcondstr).Replace("@monthcondstr", monthcondstr);

            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(strSQL, conn));
            ad.Fill(t);


            // Each row becomes one EnvelopsOrder. Most fields are read inside try/catch, so bad or
            // NULL values become 0 or null instead of stopping the load.
            for (int i = 0; i < t.Rows.Count; i++)
            {
                EnvelopsOrder _dR = new EnvelopsOrder();
                // "paymentmethod" here is the pm.paymentmethod name column, not the eo id. Lookup
                // by column name is case-insensitive, which also lets "Size" find eo.size.
                _dR.PaymentMethod = t.Rows[i]["paymentmethod"].ToString();
                _dR.Size = t.Rows[i]["Size"].ToString();
                // A failed parse yields 0 for OrderNum, Solo, TCirculation, Stock_id and
                // Print_only, but null for the nullable rate, money and date fields.
                try
                {
                    _dR.OrderNum = Convert.ToInt32(t.Rows[i]["order_num"].ToString());
                }
                catch
                {
                    _dR.OrderNum = 0;
                }

                try
                {
                    _dR.Solo = Convert.ToInt32(t.Rows[i]["solo"].ToString());
                }
                catch
                {
                    _dR.Solo = 0;
                }

                // Rate_PO and Rate_Solo become null when blank, so a missing rate stays distinct
                // from a rate of zero.
                try
                {
                    _dR.Rate_PO = Convert.ToDecimal(t.Rows[i]["rate_po"].ToString());
                }
                catch
                {
                    _dR.Rate_PO = null;
                }

                try
                {
                    _dR.Rate_Solo = Convert.ToDecimal(t.Rows[i]["rate_solo"].ToString());
                }
                catch
                {
                    _dR.Rate_Solo = null;
                }

                // Id and Mailing_id have no guard, so NULL or non-numeric values in these columns
                // throw.
                _dR.Id = Convert.ToInt32(t.Rows[i]["id"].ToString());
                _dR.Code = t.Rows[i]["Code"].ToString();
                _dR.payment_type = t.Rows[i]["paymentdisplaytext"].ToString();
                // Joins the stock description and size as "description (size)": "Matte" and "10"
                // give "Matte (10)". When the stock join finds nothing, the result is " ()".
                _dR.Stock_desc = t.Rows[i]["description"].ToString() + " (" + t.Rows[i]["Stock_Size"].ToString() + ")";
                try
                {
                    _dR.TCirculation = Convert.ToInt32(t.Rows[i]["tcirculation"].ToString());
                }
                catch
                {
                    _dR.TCirculation = 0;
                }
                try
                {
                    _dR.Payment_details_id = Convert.ToInt32(t.Rows[i]["paymentdetail"].ToString());
                }
                catch
                {
                    _dR.Payment_details_id = null;
                }
                try
                {
                    _dR.Stock_id = Convert.ToInt32(t.Rows[i]["stock_id"].ToString());
                }
                catch (Exception)
                {
                    _dR.Stock_id = 0;
                }
                // Quantity and TotalQty both come from totalqty. A NULL total gives Quantity null
                // through the catch, but TotalQty 0 through the blank check further down.
                try
                {
                    _dR.Quantity = Convert.ToInt32(t.Rows[i]["totalqty"].ToString());
                }
                catch
                {
                    _dR.Quantity = null;
                }

                // ToString on a DataRow value does not throw, so a NULL contract number ends up as
                // "" rather than null.
                try
                {
                    _dR.Contract_number = t.Rows[i]["contract_number"].ToString();
                }
                catch
                {
                    _dR.Contract_number = null;
                }

                // custom_stock is copied into both Custom_stock and CustSize.
                _dR.Custom_stock = t.Rows[i]["custom_stock"].ToString();

                try
                {
                    _dR.Rate = Convert.ToDecimal(t.Rows[i]["rate"].ToString());
                }
                catch
                {
                    _dR.Rate = null;
                }

                try
                {
                    _dR.Hst = Convert.ToDecimal(t.Rows[i]["hst"].ToString());
                }
                catch
                {
                    _dR.Hst = null;
                }

                try
                {
                    _dR.SubTotal = Convert.ToDecimal(t.Rows[i]["subtotal"].ToString());
                }
                catch
                {
                    _dR.SubTotal = null;
                }

                try
                {
                    _dR.Total = Convert.ToDecimal(t.Rows[i]["total"].ToString());
                }
                catch
                {
                    _dR.Total = null;
                }

                try
                {
                    _dR.Bill_amount = Convert.ToDecimal(t.Rows[i]["bill_amount"].ToString());
                }
                catch
                {
                    _dR.Bill_amount = null;
                }

                try
                {
                    _dR.Bill_date = Convert.ToDateTime(t.Rows[i]["bill_date"].ToString());
                }
                catch
                {
                    _dR.Bill_date = null;
                }

                try
                {
                    _dR.Contract_Date = Convert.ToDateTime(t.Rows[i]["contract_date"].ToString());
                }
                catch
                {
                    _dR.Contract_Date = null;
                }

                try
                {
                    _dR.Cheque_number = Convert.ToInt32(t.Rows[i]["cheque_number"].ToString());
                }
                catch
                {
                    _dR.Cheque_number = null;
                }

                try
                {
                    _dR.Shipping = Convert.ToDecimal(t.Rows[i]["shipping"].ToString());
                }
                catch
                {
                    _dR.Shipping = null;
                }

                try
                {
                    _dR.Date_created = Convert.ToDateTime(t.Rows[i]["date_created"].ToString());
                }
                catch
                {
                    _dR.Date_created = null;
                }

                try
                {
                    _dR.Date_modified = Convert.ToDateTime(t.Rows[i]["date_modified"].ToString());
                }
                catch
                {
                    _dR.Date_modified = null;
                }

                // When the docket join finds nothing, DocketNumber is NULL and DocketNum becomes
                // null.
                try
                {
                    _dR.DocketNum = Convert.ToInt32(t.Rows[i]["DocketNumber"].ToString());
                }
                catch
                { _dR.DocketNum = null; }


                // PrevDockNum is kept as raw text.
                _dR.UserDocketNum = t.Rows[i]["PrevDockNum"].ToString();
                _dR.Status = t.Rows[i]["status"].ToString();
                _dR.Reason = t.Rows[i]["reason"].ToString();
                _dR.CustSize = t.Rows[i]["custom_stock"].ToString();
                _dR.Terms = t.Rows[i]["terms"].ToString();
                _dR.EnteredBy = t.Rows[i]["enteredby"].ToString();
                _dR.Mailing_id = Convert.ToInt32(t.Rows[i]["mailing_id"].ToString());
                _dR.ChangeOrder = t.Rows[i]["changeorder"].ToString();
                if (t.Rows[i]["totalqty"].ToString().Trim() != string.Empty)
                {
                    _dR.TotalQty = Convert.ToInt32(t.Rows[i]["totalqty"].ToString());
                }
                else
                {
                    _dR.TotalQty = 0; 
                }

                try
                {
                    _dR.Print_only = Convert.ToInt32(t.Rows[i]["print_only"].ToString());
                }
                catch
                {
                    _dR.Print_only = 0; 
                }


                try
                {
                    _dR.Tracking = Convert.ToInt32(t.Rows[i]["Tracking"].ToString());
                }
                catch
                {
                    _dR.Tracking = null;
                }

                try
                {
                    _dR.Commission = Convert.ToDecimal(t.Rows[i]["commission"].ToString());
                }
                catch
                {
                    _dR.Commission = 0;
                }

                // A status of "C", after trimming and upper-casing, always shows as "Cancelled",
                // no matter what the docket status columns hold.
                if (_dR.Status.Trim().ToUpper() == "C")
                {
                    _dR.DocketStatus = "Cancelled";
                }
                else
                {
                    string CreativeRevision = t.Rows[i]["CreativeRevision"].ToString();
                    string Proof = t.Rows[i]["OnProof"].ToString();
                    string CreativeCompleted = t.Rows[i]["CreativeCompleted"].ToString();
                    string CreativeRecieved = t.Rows[i]["CreativeReceived"].ToString();
                    string Approve = t.Rows[i]["Approved"].ToString();
                    string Print = t.Rows[i]["Printing"].ToString();
                    string Bindery = t.Rows[i]["Bindery"].ToString();
                    string SentToPrint = t.Rows[i]["SToPrint"].ToString();

                    // The eight values from the latest docket status row are passed by position,
                    // so their order must match the parameter order of GetDocketStatusLegends.
                    // When no docket status row exists, each of them is an empty string.
                    _dR.DocketStatus = GetDocketStatusLegends(CreativeRevision, Proof, CreativeCompleted, CreativeRecieved,
                                                        Approve, Print, Bindery, SentToPrint);

                }
                // A blank franchise_rate maps to null, as in the other two loaders.
                string fr = t.Rows[i]["franchise_rate"].ToString();
                if (fr.Trim() == string.Empty)
                {
                    _dR.FranchiseRate = null;
                }
                else
                {
                    _dR.FranchiseRate = Convert.ToDecimal(fr.Trim());
                }


                o.SalesDetails.Add(_dR);

            }

            return o;
        }

        #region private
        /// <summary>
        /// Reads the salesheader row for one rep and lead, together with its category name and the
        /// coordinator's full name. This query has no active-flag test, and when several rows match
        /// only the first one returned is used.
        /// </summary>
        private SHInfo GetSHInfo(int rep_id, int lead_id)
        {
            SHInfo o = new SHInfo();
            // The left joins keep the header row even when the category or coordinator is missing;
            // their columns then read as empty strings.
            string strSQL = @"select categ.category, sh.IndustryCategName, sh.LeadSourceName, sh.LeadSourceDetailsName, (u.fname + ' ' +  u.lname) as Coord, sh.dateassigned   
            from salesheader sh
            left join categories categ on categ.id = sh.category_id
            left join users u on u.id = sh.coordID
            where assignedto = " + rep_id.ToString() + " and lead_id = " + lead_id.ToString();

            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(strSQL, conn));
            ad.Fill(t);

            // With no matching header, a default SHInfo is returned instead of null, so callers
            // can read its properties without a null check.
            if (t.Rows.Count == 0)
            {
                return o;
            }

            o.Category = t.Rows[0]["category"].ToString();
            o.IndustryCategory = t.Rows[0]["IndustryCategName"].ToString();
            o.LeadSourceName = t.Rows[0]["LeadSourceName"].ToString();
            o.LeadSourceDetailsName = t.Rows[0]["LeadSourceDetailsName"].ToString();
            o.Coord = t.Rows[0]["Coord"].ToString();
            // A blank dateassigned maps to null. Otherwise the trimmed text is parsed in the
            // current culture.
            string _dt = t.Rows[0]["dateassigned"].ToString();
            if (_dt.Trim() == string.Empty)
            {
                o.DateAssigned = null;
            }
            else
            {
                o.DateAssigned = Convert.ToDateTime(_dt.Trim());
            }
            return o;
        }
        #endregion
    }
}
