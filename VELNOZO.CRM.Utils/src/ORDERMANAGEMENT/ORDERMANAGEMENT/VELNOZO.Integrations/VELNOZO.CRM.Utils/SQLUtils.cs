/*
 * Builds sales-order and client listings for one assigned user from SQL Server. GetEnvSales and
 * GetMagSales each assemble query text by swapping placeholder tokens for filter fragments, bind
 * the date range as command parameters, fill a DataTable, and map every row into an SODetailsData1
 * with a derived status label, amount and yyyy-MM-dd dates. GetOrdersClients and
 * GetOrdersClientsSimple return client rows for the user's active headers; the first also requires
 * an order whose month falls in the range. GetSafeIdsList turns a comma list into integer text for
 * IN clauses, and GetMonthsLine yields a sorted comma list of month numbers. Every query runs on
 * the class's m_conn_str connection string.
 */
namespace VELNOZO.CRM.Utils
{
    using VELNOZO.CRM.Service.Contracts.DTO;
    using Microsoft.SqlServer.Server;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Security.Cryptography;

    public partial class SQLUtils
    {
        /// <summary>
        /// Returns envelope orders for user_id, one row per order, filtered by mailing date range,
        /// status group (pr_types) and optionally client and order ids. Year and month arrive as
        /// strings and are only concatenated, so they must already be numeric text.
        /// </summary>
        public List<SODetailsData1> GetEnvSales(int client_id, int user_id, string from_y, string from_m, string to_y, string to_m,
            string pr_types, string ids_string = "")
        {
            List<SODetailsData1> ret_res = new List<SODetailsData1>();

            // Month text is inserted without padding, so a from_m of "3" gives a start of
            // from_y-3-01. SQL Server converts that text to a date when comparing it with em.date.
            string str_date_start = from_y + "-" + from_m + "-01";
            // The range ends on the first day of the end month. An em.date later in that month
            // falls outside the range.
            string str_date_end = to_y + "-" + to_m + "-01";

            // This fragment replaces the @paramdatastr token. Its @date_start and @date_end names
            // are left in the text and become real command parameters.
            string str_paramdatastr = " and em.date between @date_start and @date_end ";
            string str_client_id = client_id.ToString();
            string str_user_id = user_id.ToString();
            string str_pr_types = "";

            // pr_types is upper-cased, so "a" works like "A". "A" keeps NULL statuses and any
            // status other than C or P. Any letter besides A, C or P adds no status filter. A null
            // pr_types throws here.
            if (pr_types.ToUpper() == "A") // Active Only
            {
                str_pr_types = " and ((eo.status <> 'C' and eo.status <> 'P') or eo.status is null) ";
            }
            else if (pr_types.ToUpper() == "C") // Cancelled Only
            {
                str_pr_types = " and eo.status = 'C' ";
            }
            else if (pr_types.ToUpper() == "P") // Pending Cancellation Only
            {
                str_pr_types = " and eo.status = 'P' ";
            }
            else
            {
                str_pr_types = "";
            }

                // The four correlated subqueries each take the first linked contract row of type
                // 'E' for the order. SoloReqDate prefers the updated date when one exists. Banner
                // maps 1 and 0 through unchanged and gives 2 for NULL or any other value. totalqty
                // adds quantity and quantity_a over all joined area rows. MM and MM1 use FOR XML
                // PATH to build ",a,b" lists of distinct campaigns and area ids, and STUFF removes
                // the leading comma. The @userparamstr, @paramdatastr and @paramprtype tokens are
                // text placeholders swapped below.
                string str_sql = @"select (
select top 1 cdt.ContractNum from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eo.id and soc.Type='E') as ContractNum,(
select top 1 cdt.Status from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eo.id and soc.Type='E') as ContractStatus,(
select top 1 cdt.UserName from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eo.id and soc.Type='E') as UserName,(
select top 1 cdt.OpDate from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eo.id and soc.Type='E') as OpDate,Case When eod.UpdatedSoloReqDate is null Then eod.SoloReqDate Else eod.UpdatedSoloReqDate End as SoloReqDate, case when eod.Banner = 1 then 1 when eod.Banner = 0 then 0 else 2 end as Banner, eo.stock_id as SizeID, eo.size as Stock, eo.PaymentMethodID, eo.paymentdetail, eod.DocketNumber, eo.mailing_id,  em.mailingyear, Month(em.date) as rel_month, eo.id, eo.order_num, eo.print_only, eo.solo, eo.rate, eo.rate_po, eo.rate_solo, es.description + ' ' + es.size as Size,
(sum(eoa.quantity) + sum(eoa.quantity_a)) as totalqty, em.code, eo.status, eo.reason, eo.mgrnote, eo.shipping, eo.enteredby, eo.date_created, eo.date_modified, 

STUFF
    (
        (
            SELECT distinct ',' + ea.campaign
            FROM envelope_order eomm
            left join envelope_order_area eoa on eoa.order_id = eomm.order_num and eoa.mailing_id = eomm.mailing_id
            left join envelope_area ea on ea.id = eoa.area_id
            
            where eomm.id = eo.id
            --WHERE M.Docket = P.Docket
            --ORDER BY em.code
            FOR XML PATH('')
        ), 1, 1, ''
    ) AS MM,

STUFF
    (
        (
            SELECT distinct ',' + Convert(varchar(10), ea.id)
            FROM envelope_order eomm
            left join envelope_order_area eoa on eoa.order_id = eomm.order_num and eoa.mailing_id = eomm.mailing_id
            left join envelope_area ea on ea.id = eoa.area_id
            
            where eomm.id = eo.id
            --WHERE M.Docket = P.Docket
            --ORDER BY em.code
            FOR XML PATH('')
        ), 1, 1, ''
    ) AS MM1  

from envelope_order eo
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_mailing em on em.id = eo.mailing_id
left join envelope_stock es on es.id = eo.stock_id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelopedocket eod on eod.DocketOrderID = eo.order_num and eod.DocketMailingID = eo.mailing_id
--left join users u on u.id = eo.enteredby

where  sh.assignedto = @userparamstr @paramdatastr @paramprtype ";

            // A client_id of 0 or below means all clients. The clause is appended and filled in
            // before the shared Replace calls run, and client_id.ToString() yields only digits.
            if (client_id > 0)
            {
                str_sql = str_sql + " and cd.id = @clientparamstr ";
                str_sql = str_sql.Replace("@clientparamstr", str_client_id);
            }


            // The user id comes from an int, so the text placed after "sh.assignedto =" is always
            // an integer literal.
            str_sql = str_sql.Replace("@userparamstr", str_user_id);
            str_sql = str_sql.Replace("@paramfromyear", from_y);
            str_sql = str_sql.Replace("@paramendyear ", to_y);
            str_sql = str_sql.Replace("@paramfrommonth", from_m);
            str_sql = str_sql.Replace("@paramendmonth", to_m);
            str_sql = str_sql.Replace("@paramprtype", str_pr_types);
            // The date fragment goes in through this substitution. Its parameter names are then
            // bound on the command at 123.
            str_sql = str_sql.Replace("@paramdatastr", str_paramdatastr);

            // A null or empty ids_string skips the id filter. Otherwise GetSafeIdsList keeps only
            // integer pieces, so "12, x,7" becomes "and eo.id in (12,7)". If no piece parses, the
            // clause becomes in (NULL), which matches no rows.
            if (ids_string != null && ids_string != "")
            { 
                str_sql = str_sql + " and eo.id in (" + GetSafeIdsList(ids_string) + ") ";
            }

            // GROUP BY has to come after every appended WHERE condition, so it is added last. It
            // lists every selected non-aggregate column, including em.date for Month(em.date),
            // because totalqty sums area rows. Without it, each order would appear once per area
            // row.
            str_sql = str_sql + " group by eod.SoloReqDate, eod.UpdatedSoloReqDate, eod.banner, eo.stock_id, eo.size,  eo.PaymentMethodID, eo.paymentdetail, eod.DocketNumber, eo.mailing_id, eo.id, eo.order_num, eo.print_only, eo.solo, eo.rate, eo.rate_po, eo.rate_solo, es.description, es.size, em.code, eo.status, eo.reason, eo.mgrnote,  eo.shipping, eo.enteredby, em.mailingyear, em.date, eo.date_created, eo.date_modified";

            DataTable adoQuery = new DataTable();

            // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
            // again afterwards, so no explicit Open is needed.
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(str_sql, myConnection);
            // The dates are bound as string values; the server converts them when comparing with
            // em.date.
            myCommand.Parameters.AddWithValue("@date_start", str_date_start);
            myCommand.Parameters.AddWithValue("@date_end", str_date_end);
            SqlDataAdapter adoAdapter = new SqlDataAdapter(myCommand);

            adoAdapter.Fill(adoQuery);

            for (int i = 0; i < adoQuery.Rows.Count; i++)
            {
                SODetailsData1 tmp_rec = new SODetailsData1();

                tmp_rec.PaymentMethodID = adoQuery.Rows[i]["PaymentMethodID"].ToString();
                tmp_rec.ReasonCancelation = "";
                tmp_rec.ManagementNote = adoQuery.Rows[i]["mgrnote"].ToString();
                tmp_rec.ReasonCancelation = adoQuery.Rows[i]["Reason"].ToString();
                tmp_rec.Banner = adoQuery.Rows[i]["Banner"].ToString();
                tmp_rec.SoloReqDate = adoQuery.Rows[i]["SoloReqDate"].ToString();
                // Called once per row, using the row's mailing id and docket number text.
                tmp_rec.ExtSoloReqDates = GetExtSoloReqDates(adoQuery.Rows[i]["Mailing_Id"].ToString(),
                                                             adoQuery.Rows[i]["DocketNumber"].ToString());
                tmp_rec.PaymentTypeID = adoQuery.Rows[i]["Paymentdetail"].ToString();
                tmp_rec.SizeID = adoQuery.Rows[i]["SizeID"].ToString();
                tmp_rec.Stock = adoQuery.Rows[i]["Stock"].ToString();
                tmp_rec.DocketNum = adoQuery.Rows[i]["DocketNumber"].ToString();
                tmp_rec.MailingID = adoQuery.Rows[i]["Mailing_Id"].ToString();
                // The id column must hold an integer. Convert.ToInt32 throws on empty text, unlike
                // the fields below that fall back to defaults.
                tmp_rec.OrderID = Convert.ToInt32(adoQuery.Rows[i]["id"].ToString());

                tmp_rec.ContractNum = "";
                // DBNull and empty text both leave ContractNum as "". The same rule applies to the
                // three contract fields that follow, which come from the same type 'E' contract
                // subqueries.
                if (adoQuery.Rows[i]["ContractNum"] != System.DBNull.Value && adoQuery.Rows[i]["ContractNum"].ToString()!="")
                {
                    tmp_rec.ContractNum = adoQuery.Rows[i]["ContractNum"].ToString();
                }

                tmp_rec.ContractStatus = "";
                if (adoQuery.Rows[i]["ContractStatus"] != System.DBNull.Value && adoQuery.Rows[i]["ContractStatus"].ToString() != "")
                {
                    tmp_rec.ContractStatus = adoQuery.Rows[i]["ContractStatus"].ToString();
                }

                tmp_rec.UserName = "";
                if (adoQuery.Rows[i]["UserName"] != System.DBNull.Value && adoQuery.Rows[i]["UserName"].ToString() != "")
                {
                    tmp_rec.UserName = adoQuery.Rows[i]["UserName"].ToString();
                }

                tmp_rec.OpDate = "";
                if (adoQuery.Rows[i]["OpDate"] != System.DBNull.Value && adoQuery.Rows[i]["OpDate"].ToString() != "")
                {
                    tmp_rec.OpDate = adoQuery.Rows[i]["OpDate"].ToString();
                }

                tmp_rec.OrderNumber = adoQuery.Rows[i]["order_num"].ToString();


                // MM1 is the comma list of area ids. When it is empty, GetWebCoversZones is not
                // called and ZonesList keeps the value a new SODetailsData1 starts with.
                string tmp_str1 = adoQuery.Rows[i]["MM1"].ToString();
                if (tmp_str1 != String.Empty)
                {
                    tmp_rec.ZonesList = GetWebCoversZones(tmp_str1);
                }

                // DBNull.ToString() gives "", so NULL counts map to 0. Non-blank text must parse
                // as an integer, or Convert throws.
                string str_tmp_qty = adoQuery.Rows[i]["print_only"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.PrintOnlyQuantity = Convert.ToInt32(str_tmp_qty);
                }
                else
                {
                    tmp_rec.PrintOnlyQuantity = 0;
                }

                str_tmp_qty = adoQuery.Rows[i]["solo"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.SoloQuantity = Convert.ToInt32(str_tmp_qty);
                }
                else
                {
                    tmp_rec.SoloQuantity = 0;
                }

                str_tmp_qty = adoQuery.Rows[i]["totalqty"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.Quantity = Convert.ToInt32(str_tmp_qty);
                }
                else
                {
                    tmp_rec.Quantity = 0;
                }

                // The three rates follow the same pattern as the quantities: a NULL rate becomes
                // 0.0M, and other text must parse as decimal.
                str_tmp_qty = adoQuery.Rows[i]["rate"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.Rate = Convert.ToDecimal(str_tmp_qty);
                }
                else
                {
                    tmp_rec.Rate = 0.0M;
                }

                str_tmp_qty = adoQuery.Rows[i]["rate_po"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.RatePO = Convert.ToDecimal(str_tmp_qty);
                }
                else
                {
                    tmp_rec.RatePO = 0.0M;
                }

                str_tmp_qty = adoQuery.Rows[i]["rate_solo"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.RateSolo = Convert.ToDecimal(str_tmp_qty);
                }
                else
                {
                    tmp_rec.RateSolo = 0.0M;
                }

                // Amount is the sum of three products, each count times its own rate. For example,
                // 1000 print-only at 0.05 is 50, 500 solo at 0.10 is 50, and 2000 total at 0.02 is
                // 40, giving 140.
                decimal tmp_val1 = ((decimal)tmp_rec.PrintOnlyQuantity) * tmp_rec.RatePO;
                decimal tmp_val2 = ((decimal)tmp_rec.SoloQuantity) * tmp_rec.RateSolo;
                decimal tmp_val3 = ((decimal)tmp_rec.Quantity) * tmp_rec.Rate;

                tmp_rec.Amount = tmp_val1 + tmp_val2 + tmp_val3;

                // Description joins the mailing code with the stock description and size text that
                // the query selects as Size.
                tmp_rec.Description = adoQuery.Rows[i]["code"].ToString() + " " + adoQuery.Rows[i]["size"].ToString();

                // Mailing is built from mailingyear and the month of em.date, always on day 1. The
                // date filter already excludes rows without an em.date. An empty mailingyear makes
                // Convert.ToInt32 throw.
                int int_tmp_year = Convert.ToInt32(adoQuery.Rows[i]["mailingyear"].ToString());
                int int_tmp_month = Convert.ToInt32(adoQuery.Rows[i]["rel_month"].ToString());
                DateTime tmp_date1 = new DateTime(int_tmp_year, int_tmp_month, 1);
                tmp_rec.Mailing = tmp_date1.ToString("yyyy-MM-dd");

                // Issue holds the campaign list. An order with no area campaigns is labelled
                // "SOLO".
                str_tmp_qty = adoQuery.Rows[i]["MM"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    tmp_rec.Issue = adoQuery.Rows[i]["MM"].ToString();
                }
                else
                {
                    tmp_rec.Issue = "SOLO";
                }

                tmp_rec.Item = adoQuery.Rows[i]["size"].ToString();

                // StatusID keeps the raw code. The empty check runs on the untrimmed text, so a
                // single space matches no branch and becomes "Pending". Any code not listed,
                // including 'P', also becomes "Pending".
                str_tmp_qty = adoQuery.Rows[i]["status"].ToString();
                tmp_rec.StatusID = str_tmp_qty;

                if (str_tmp_qty == String.Empty)
                {
                    tmp_rec.Status = "Active";
                }
                else if (str_tmp_qty.ToUpper().Trim() == "C")
                {
                    tmp_rec.Status = "Cancelled";
                }
                else if (str_tmp_qty.ToUpper().Trim() == "Q")
                {
                    tmp_rec.Status = "Quote";
                }
                else if (str_tmp_qty.ToUpper().Trim() == "A")
                {
                    tmp_rec.Status = "Awaiting Approval";
                }
                else if (str_tmp_qty.ToUpper().Trim() == "R")
                {
                    tmp_rec.Status = "Rejected Quote";
                }
                else if (str_tmp_qty.ToUpper().Trim() == "S")
                {
                    tmp_rec.Status = "Awaiting Booking";
                }
                else if (str_tmp_qty.ToUpper().Trim() == "D")
                {
                    tmp_rec.Status = "Trash";
                }
                else
                {
                    tmp_rec.Status = "Pending";
                }

                tmp_rec.EnteredBy = adoQuery.Rows[i]["enteredby"].ToString();

                // A NULL shipping value becomes 0.0M. Any other text goes straight to
                // Convert.ToDecimal.
                str_tmp_qty = adoQuery.Rows[i]["Shipping"].ToString();
                if (str_tmp_qty != String.Empty)
                {
                    tmp_rec.Shipping = Convert.ToDecimal(str_tmp_qty);
                }
                else
                {
                    tmp_rec.Shipping = 0.0M;
                }

                // The "E" key matches the soc.Type='E' filter in the contract subqueries.
                // GetMagSales uses "M" for its own records.
                tmp_rec.Type = "Envelope";
                tmp_rec.TypeKey = "E";

                // The DataRow value is turned into text and parsed back with Convert.ToDateTime.
                // Both steps use the current culture, so the round trip holds. The result is
                // reduced to yyyy-MM-dd.
                str_tmp_qty = adoQuery.Rows[i]["date_created"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    DateTime tmp_date = Convert.ToDateTime(str_tmp_qty);
                    tmp_rec.DateCreated = tmp_date.ToString("yyyy-MM-dd");
                }
                else
                {
                    tmp_rec.DateCreated = "";
                }

                str_tmp_qty = adoQuery.Rows[i]["date_modified"].ToString();
                if (str_tmp_qty.Trim() != String.Empty)
                {
                    DateTime tmp_date = Convert.ToDateTime(str_tmp_qty);
                    tmp_rec.DateModified = tmp_date.ToString("yyyy-MM-dd");
                }
                else
                {
                    tmp_rec.DateModified = "";
                }

                ret_res.Add(tmp_rec);
            }

            return ret_res;
        }

        /// <summary>
        /// Returns magazine sales details for user_id with the same filters as GetEnvSales. The
        /// date test uses the release schedule's year and month instead of a mailing date.
        /// </summary>
        public List<SODetailsData1> GetMagSales(int client_id, int user_id, string from_y, string from_m,
                                        string to_y, string to_m,
                                        string pr_types, string ids_string = "")
        {
            List<SODetailsData1> ret_res = new List<SODetailsData1>();

            string str_date_start = from_y + "-" + from_m + "-01";
            string str_date_end = to_y + "-" + to_m + "-01";

            // The release date is assembled as year-month-01, for example month 7 gives year-7-01,
            // and converted to Date. The bounds are also first-of-month, so a release in the end
            // month equals @date_end and is included.
            string str_paramstrdata = " and Convert(Date, CONVERT(varchar(4), rs.mailingyear) + '-' +  CONVERT(varchar(2), rs.release_month_num) + '-01') between @date_start and @date_end ";
            string str_client_id = client_id.ToString();
            string str_user_id = user_id.ToString();
            string str_pr_types = "";

            if (pr_types.ToUpper() == "A") // Active Only
            {
                // For magazines, the status code comes from sd.contractCanceled. The A/C/P
                // meanings are the same as for envelopes.
                str_pr_types = " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P') or sd.contractCanceled is null) ";
            }
            else if (pr_types.ToUpper() == "C") // Cancelled Only
            {
                str_pr_types = " and sd.contractCanceled = 'C' ";
            }
            else if (pr_types.ToUpper() == "P") // Pending Cancellation Only
            {
                str_pr_types = " and sd.contractCanceled = 'P' ";
            }
            else
            {
                str_pr_types = "";
            }

                // SELECT DISTINCT removes duplicates when the joins repeat a sales detail. Without
                // aggregates, no GROUP BY is needed. The contract subqueries select type 'M'
                // links.
                string str_sql = @"select distinct (
select top 1 cdt.ContractNum from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = sd.id and soc.Type='M') as ContractNum,(
select top 1 cdt.Status from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = sd.id and soc.Type='M') as ContractStatus,(
select top 1 cdt.UserName from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = sd.id and soc.Type='M') as UserName,(
select top 1 cdt.OpDate from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = sd.id and soc.Type='M') as OpDate, ar.display as shortareaname, ar.area as areaname, pb.shortname as PBShort, rs.release_month as MonthName, pb.id as publicationID,  sd.cleapDeals, sd.PaymentMethodID, sd.paymenttypedetail_id as PaymentTypeID, sd.signedcontract,  sd.Coverlogo,  sd.pagerequest as PageRequestID, sd.adsize as AdSizeID,  rs.release_month_num, rs.mailingYear, pb.name as Publ, sd.id, sd.contractCanceled,sd.reasonCanceled, sd.rate,  sd.contractNumber, rs.displaycode as mailing, pg.page, ad.adsizedesc,  rs.circulation, sd.subtotal, sd.EnterBy, sd.entry_date, sd.mag_sales_modify_date, sd.mgrnote
from salesdetails sd
left join salesheader sh on sh.id = sd.salesheader_id
left join releaseschedule rs on rs.id = sd.release_id
left join pagerequest pg on pg.id = sd.pagerequest
left join adsize ad on ad.adsize = sd.adsize
left join contactdetails cd on cd.id = sh.lead_id
left join publications pb on pb.id = rs.publication_id
left join areas ar on ar.id = rs.area_id and ar.pub_id = rs.publication_id
where sh.assignedto = @userparamstr @paramstrdata @paramprtype";


            // As in GetEnvSales, a positive client_id restricts results to one contact, and 0 or
            // below means all clients.
            if (client_id > 0)
            {
                str_sql = str_sql + " and cd.id = @clientparamstr ";
                str_sql = str_sql.Replace("@clientparamstr", str_client_id);
            }


            str_sql = str_sql.Replace("@userparamstr", str_user_id);
            str_sql = str_sql.Replace("@paramfromyear", from_y);
            str_sql = str_sql.Replace("@paramendyear ", to_y);
            str_sql = str_sql.Replace("@paramfrommonth", from_m);
            str_sql = str_sql.Replace("@paramendmonth", to_m);
            str_sql = str_sql.Replace("@paramprtype", str_pr_types);
            str_sql = str_sql.Replace("@paramstrdata", str_paramstrdata);

            // This check calls Trim on ids_string, so the argument must not be null. Empty or
            // whitespace-only text adds no id filter.
            if (ids_string.Trim().Length > 0)
            {
                str_sql = str_sql + " and sd.id in (" + GetSafeIdsList(ids_string) + ") ";
            }

            DataTable adoQuery = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(str_sql, myConnection);
            myCommand.Parameters.AddWithValue("@date_start", str_date_start);
            myCommand.Parameters.AddWithValue("@date_end", str_date_end);
            SqlDataAdapter adoAdapter = new SqlDataAdapter(myCommand);

            adoAdapter.Fill(adoQuery);

            for (int i = 0; i < adoQuery.Rows.Count; i++)
            {
                SODetailsData1 tmp_rec = new SODetailsData1();

                tmp_rec.OrderID = Convert.ToInt32(adoQuery.Rows[i]["id"].ToString());
                // For magazines, OrderNumber is the contract number, not an order-number column.
                tmp_rec.OrderNumber = adoQuery.Rows[i]["contractNumber"].ToString();

                tmp_rec.ContractNum = "";
                if (adoQuery.Rows[i]["ContractNum"] != System.DBNull.Value && adoQuery.Rows[i]["ContractNum"].ToString() != "")
                {
                    tmp_rec.ContractNum = adoQuery.Rows[i]["ContractNum"].ToString();
                }

                tmp_rec.ContractStatus = "";
                if (adoQuery.Rows[i]["ContractStatus"] != System.DBNull.Value && adoQuery.Rows[i]["ContractStatus"].ToString() != "")
                {
                    tmp_rec.ContractStatus = adoQuery.Rows[i]["ContractStatus"].ToString();
                }

                tmp_rec.UserName = "";
                if (adoQuery.Rows[i]["UserName"] != System.DBNull.Value && adoQuery.Rows[i]["UserName"].ToString() != "")
                {
                    tmp_rec.UserName = adoQuery.Rows[i]["UserName"].ToString();
                }

                tmp_rec.OpDate = "";
                if (adoQuery.Rows[i]["OpDate"] != System.DBNull.Value && adoQuery.Rows[i]["OpDate"].ToString() != "")
                {
                    tmp_rec.OpDate = adoQuery.Rows[i]["OpDate"].ToString();
                }

                string str_tmp_val = adoQuery.Rows[i]["mailing"].ToString();
                // Both parts must be present and form a valid month. Otherwise Convert or the
                // DateTime constructor throws. The parsed year and month are reused for MagDetails
                // below.
                int int_tmp_year = Convert.ToInt32(adoQuery.Rows[i]["mailingyear"].ToString());
                int int_tmp_month = Convert.ToInt32(adoQuery.Rows[i]["release_month_num"].ToString());
                DateTime tmp_date1 = new DateTime(int_tmp_year, int_tmp_month, 1);
                tmp_rec.Mailing = tmp_date1.ToString("yyyy-MM-dd");

                // The page name is appended unless it is "NONE" in any case. A NULL page gives "",
                // which is not NONE, so Description then ends with a trailing space.
                str_tmp_val = adoQuery.Rows[i]["page"].ToString();
                if (str_tmp_val.Trim().ToUpper() != "NONE")
                {
                    tmp_rec.Description = adoQuery.Rows[i]["mailing"].ToString() + " " + adoQuery.Rows[i]["page"].ToString();
                }
                else
                {
                    tmp_rec.Description = adoQuery.Rows[i]["mailing"].ToString();
                }

                tmp_rec.Issue = adoQuery.Rows[i]["Publ"].ToString();

                // Item is the page request name. When the page is NONE or blank, the ad size
                // description is used instead.
                string str_tmp_val1 = adoQuery.Rows[i]["Page"].ToString();
                string str_tmp_val2 = adoQuery.Rows[i]["adsizedesc"].ToString();
                if (str_tmp_val1.Trim().ToUpper() == "NONE" || str_tmp_val1.Trim() == String.Empty)
                {
                    tmp_rec.Item = str_tmp_val2;
                }
                else
                {
                    tmp_rec.Item = str_tmp_val1;
                }


                // For magazines, Quantity is the circulation and Amount is the stored subtotal.
                // Neither is computed from the rate.
                str_tmp_val = adoQuery.Rows[i]["circulation"].ToString();
                if (str_tmp_val.Trim() == String.Empty)
                {
                    tmp_rec.Quantity = 0;
                }
                else
                {
                    tmp_rec.Quantity = Convert.ToInt32(str_tmp_val);
                }

                str_tmp_val = adoQuery.Rows[i]["subtotal"].ToString();
                if (str_tmp_val.Trim() == String.Empty)
                {
                    tmp_rec.Amount = 0.0M;
                }
                else
                {
                    tmp_rec.Amount = Convert.ToDecimal(str_tmp_val);
                }

                tmp_rec.Type = "Magazine";
                tmp_rec.TypeKey = "M";

                tmp_rec.ReasonCancelation = adoQuery.Rows[i]["reasonCanceled"].ToString();
                tmp_rec.ManagementNote = adoQuery.Rows[i]["mgrnote"].ToString();

                // The label mapping is the same as for envelopes: empty becomes Active, and
                // unknown codes become Pending.
                str_tmp_val = adoQuery.Rows[i]["contractCanceled"].ToString();
                tmp_rec.StatusID = str_tmp_val;
                if (str_tmp_val == String.Empty)
                {
                    tmp_rec.Status = "Active";
                }
                else if (str_tmp_val.ToUpper().Trim() == "C")
                {
                    tmp_rec.Status = "Cancelled";
                }
                else if (str_tmp_val.ToUpper().Trim() == "Q")
                {
                    tmp_rec.Status = "Quote";
                }
                else if (str_tmp_val.ToUpper().Trim() == "A")
                {
                    tmp_rec.Status = "Awaiting Approval";
                }
                else if (str_tmp_val.ToUpper().Trim() == "R")
                {
                    tmp_rec.Status = "Rejected Quote";
                }
                else if (str_tmp_val.ToUpper().Trim() == "S")
                {
                    tmp_rec.Status = "Awaiting Booking";
                }
                else if (str_tmp_val.ToUpper().Trim() == "D")
                {
                    tmp_rec.Status = "Trash";
                }
                else
                {
                    tmp_rec.Status = "Pending";
                }

                str_tmp_val = adoQuery.Rows[i]["rate"].ToString();
                if (str_tmp_val != String.Empty)
                {
                    tmp_rec.Rate = Convert.ToDecimal(str_tmp_val);
                }
                else
                {
                    tmp_rec.Rate = 0.0M;
                }

                tmp_rec.EnteredBy = adoQuery.Rows[i]["EnterBy"].ToString();

                str_tmp_val = adoQuery.Rows[i]["entry_date"].ToString();
                if (str_tmp_val.Trim() != String.Empty)
                {
                    DateTime tmp_date = Convert.ToDateTime(str_tmp_val);
                    tmp_rec.DateCreated = tmp_date.ToString("yyyy-MM-dd");
                }
                else
                {
                    tmp_rec.DateCreated = "";
                }

                str_tmp_val = adoQuery.Rows[i]["mag_sales_modify_date"].ToString();
                if (str_tmp_val.Trim() != String.Empty)
                {
                    DateTime tmp_date = Convert.ToDateTime(str_tmp_val);
                    tmp_rec.DateModified = tmp_date.ToString("yyyy-MM-dd");
                }
                else
                {
                    tmp_rec.DateModified = "";
                }

                tmp_rec.PublicationID = adoQuery.Rows[i]["publicationID"].ToString();

                // MagDetails copies Rate, Amount and Quantity from the top-level fields, so those
                // must be set earlier in the loop. It also reuses the year and month parsed above.
                tmp_rec.MagDetails = new MagSalesData();
                tmp_rec.MagDetails.ReleasePublShortName = adoQuery.Rows[i]["PBShort"].ToString();
                tmp_rec.MagDetails.ReleaseMonthNum = int_tmp_month;
                tmp_rec.MagDetails.ReleaseMonthName = adoQuery.Rows[i]["MonthName"].ToString();
                tmp_rec.MagDetails.ReleaseArea = adoQuery.Rows[i]["AreaName"].ToString();
                tmp_rec.MagDetails.ShortReleaseArea = adoQuery.Rows[i]["ShortAreaName"].ToString();
                tmp_rec.MagDetails.ReleaseYear = int_tmp_year;
                tmp_rec.MagDetails.AdSize = adoQuery.Rows[i]["AdSizeID"].ToString();
                tmp_rec.MagDetails.PageRequest = adoQuery.Rows[i]["PageRequestID"].ToString();
                tmp_rec.MagDetails.Rate = tmp_rec.Rate;
                tmp_rec.MagDetails.SubTotal = tmp_rec.Amount;
                tmp_rec.MagDetails.Circulation = tmp_rec.Quantity;
                tmp_rec.MagDetails.Logo = adoQuery.Rows[i]["CoverLogo"].ToString();
                tmp_rec.MagDetails.SNContract = adoQuery.Rows[i]["SignedContract"].ToString();
                tmp_rec.MagDetails.PaymentType = adoQuery.Rows[i]["PaymentTypeID"].ToString();
                tmp_rec.MagDetails.PaymentMethod = adoQuery.Rows[i]["PaymentMethodID"].ToString();
                tmp_rec.MagDetails.ID = tmp_rec.OrderID.ToString();
                tmp_rec.MagDetails.CleapDeals = adoQuery.Rows[i]["cleapDeals"].ToString();

                ret_res.Add(tmp_rec);
            }
            return ret_res;
        }

        /// <summary>
        /// Lists active-client contacts for the user's headers at stage 'P' and active 'Y' that
        /// have at least one magazine, envelope, envelope cover or digital order in the month
        /// range. Here client_id -1 means all clients, while 0 filters on cd.id = 0.
        /// </summary>
        private List<SOClientData> GetOrdersClients(int user_id, int client_id, string from_y, string from_m, string to_y, string to_m)
        {
            // Both fragments are built from ints and replace the @paramuserstr and @paramclientstr
            // tokens.
            string str_paramuserstr = " and sh.assignedto = " + user_id.ToString() + " ";
            string str_paramclientstr = "";
            if (client_id != -1)
            {
                str_paramclientstr = " and cd.id = " + client_id.ToString() + " ";
            }

            List<SOClientData> ret_res = new List<SOClientData>();

            // Each EXISTS compares a month index of year*12+month. For example, month 11 of year Y
            // up to month 2 of year Y+1 spans Y*12+11 to Y*12+14, which crosses the year boundary.
            // The sh conditions in WHERE drop contacts without a matching header. DISTINCT gives
            // one row per client, rep and coordinator, so a client with headers under different
            // reps or coordinators appears more than once.
            string str_sql = @"select distinct cd.id, cd.companyname, cd.address, cd.phone1, cd.email, cd.city, cd.postalcode, cd.contactname,
u.fname + ' '  + u.lname as REP, u2.fname + ' '  + u2.lname as Coord
from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
left join users u on u.id = sh.assignedto
left join users u2 on u2.id = sh.coordID
where cd.clientStatus = 1 @paramuserstr and sh.stage = 'P' and sh.active = 'Y' @paramclientstr
and (exists
(

    select sd.id from salesdetails sd
    left join releaseschedule rs on rs.id = sd.release_id
    where sd.salesheader_id = sh.id and rs.mailingYear * 12 + rs.release_month_num between @paramfromyear * 12 + @paramfrommonth and @paramendyear * 12 + @paramtomonth
    
) 
or exists
(
   select eo.id from envelope_order eo
   left join envelope_mailing em on em.id = eo.mailing_id
   where eo.header_id = sh.id and em.mailingyear * 12 + Month(em.date) between @paramfromyear * 12 + @paramfrommonth and @paramendyear * 12 + @paramtomonth
)
or exists
(
   select eco.id from envelope_cover_order eco
   left join envelope_mailing em on em.id = eco.mailing_id
   where eco.header = sh.id and em.mailingyear * 12 + Month(em.date) between @paramfromyear * 12 + @paramfrommonth and @paramendyear * 12 + @paramtomonth
)

or exists
(
   select do.id from digital_order do
   where do.header_id = sh.id and Year(do.Month) * 12 + Month(do.Month) between @paramfromyear * 12 + @paramfrommonth and @paramendyear * 12 + @paramtomonth
)



)";

            str_sql = str_sql.Replace("@paramuserstr", str_paramuserstr);
            str_sql = str_sql.Replace("@paramclientstr", str_paramclientstr);

            DataTable adoQuery = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(str_sql, myConnection);
            // The range values are bound as strings. SQL Server converts them to numbers in the
            // *12 arithmetic, so they must be numeric text.
            myCommand.Parameters.AddWithValue("@paramfromyear", from_y);
            myCommand.Parameters.AddWithValue("@paramendyear", to_y);
            myCommand.Parameters.AddWithValue("@paramfrommonth", from_m);
            myCommand.Parameters.AddWithValue("@paramtomonth", to_m);
            SqlDataAdapter adoAdapter = new SqlDataAdapter(myCommand);

            adoAdapter.Fill(adoQuery);

            for (int i = 0; i < adoQuery.Rows.Count; i++)
            {
                SOClientData tmp_rec = new SOClientData();

                tmp_rec.ID = Convert.ToInt32(adoQuery.Rows[i]["id"].ToString());
                tmp_rec.CompanyName = adoQuery.Rows[i]["companyname"].ToString();
                tmp_rec.Addr = adoQuery.Rows[i]["address"].ToString();
                tmp_rec.Phone = adoQuery.Rows[i]["phone1"].ToString();
                tmp_rec.EMail = adoQuery.Rows[i]["email"].ToString();
                tmp_rec.City = adoQuery.Rows[i]["city"].ToString();
                tmp_rec.PostCode = adoQuery.Rows[i]["postalcode"].ToString();
                tmp_rec.ContactName = adoQuery.Rows[i]["contactname"].ToString();
                tmp_rec.REP = adoQuery.Rows[i]["rep"].ToString();
                tmp_rec.Coordinator = adoQuery.Rows[i]["coord"].ToString();

                ret_res.Add(tmp_rec);
            }

            return ret_res;
        }

        /// <summary>
        /// Same client list and row mapping as GetOrdersClients, without the order date check. It
        /// returns every matching contact with an active stage 'P' header for the user.
        /// </summary>
        private List<SOClientData> GetOrdersClientsSimple(int user_id, int client_id)
        {
            string str_paramuserstr = " and sh.assignedto = " + user_id.ToString() + " ";
            string str_paramclientstr = "";
            if (client_id != -1)
            {
                str_paramclientstr = " and cd.id = " + client_id.ToString() + " ";
            }

            List<SOClientData> ret_res = new List<SOClientData>();

            string str_sql = @"select distinct cd.id, cd.companyname, cd.address, cd.phone1, cd.email, cd.city, cd.postalcode, cd.contactname,
u.fname + ' '  + u.lname as REP, u2.fname + ' '  + u2.lname as Coord
from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
left join users u on u.id = sh.assignedto
left join users u2 on u2.id = sh.coordID
where cd.clientStatus = 1 @paramuserstr and sh.stage = 'P' and sh.active = 'Y' @paramclientstr";

            str_sql = str_sql.Replace("@paramuserstr", str_paramuserstr);
            str_sql = str_sql.Replace("@paramclientstr", str_paramclientstr);

            DataTable adoQuery = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(str_sql, myConnection);
            SqlDataAdapter adoAdapter = new SqlDataAdapter(myCommand);

            adoAdapter.Fill(adoQuery);

            for (int i = 0; i < adoQuery.Rows.Count; i++)
            {
                SOClientData tmp_rec = new SOClientData();

                tmp_rec.ID = Convert.ToInt32(adoQuery.Rows[i]["id"].ToString());
                tmp_rec.CompanyName = adoQuery.Rows[i]["companyname"].ToString();
                tmp_rec.Addr = adoQuery.Rows[i]["address"].ToString();
                tmp_rec.Phone = adoQuery.Rows[i]["phone1"].ToString();
                tmp_rec.EMail = adoQuery.Rows[i]["email"].ToString();
                tmp_rec.City = adoQuery.Rows[i]["city"].ToString();
                tmp_rec.PostCode = adoQuery.Rows[i]["postalcode"].ToString();
                tmp_rec.ContactName = adoQuery.Rows[i]["contactname"].ToString();
                tmp_rec.REP = adoQuery.Rows[i]["rep"].ToString();
                tmp_rec.Coordinator = adoQuery.Rows[i]["coord"].ToString();

                ret_res.Add(tmp_rec);
            }

            return ret_res;
        }
        /// <summary>
        /// Returns the distinct month numbers (1 to 12) covered from the from month to the to
        /// month, in ascending order and comma-separated. The year is dropped. For example, month
        /// 11 of Y to month 2 of Y+1 gives months = 3. The loop adds 11, 12 and 1, then 2, and the
        /// result is "1,2,11,12". A span of twelve or more months yields all twelve.
        /// </summary>
        string GetMonthsLine(string from_y, string to_y, string from_m, string to_m)
        {
            DateTime from_date = new DateTime(Convert.ToInt32(from_y),
                                              Convert.ToInt32(from_m), 1);

            DateTime to_date = new DateTime(Convert.ToInt32(to_y),
                                            Convert.ToInt32(to_m), 1);

            List<int> arr_res = new List<int>();

            // Each date becomes a month index of year*12 + zero-based month, and the absolute
            // difference counts the steps between them.
            int months = Math.Abs((to_date.Year * 12 + (to_date.Month - 1)) - (from_date.Year * 12 + (from_date.Month - 1)));
            if ((from_date.AddMonths(months) > to_date) || to_date.Day < from_date.Day)
                months--;

            // The loop steps back from to_date, i months at a time. Contains keeps each month
            // number once.
            for (int i = months; i >= 1; i--)
            {
                int tmp_month = to_date.AddMonths(-i).Month;

                if (!arr_res.Contains(tmp_month)) 
                {
                    arr_res.Add(to_date.AddMonths(-i).Month);
                }

                if (!arr_res.Contains(to_date.Month))
                {
                    arr_res.Add(to_date.Month);
                }                          
            }

            // When from and to are the same month, months is 0 and the loop does not run. This
            // line then returns just that month.
            if (!arr_res.Contains(to_date.Month))
            {
                arr_res.Add(to_date.Month);
            }

            // Sorting by number alone puts January first even when the range started in a later
            // month.
            arr_res.Sort();

            string ret_res = "";

            for (int i=0; i<arr_res.Count; i++)
            {
                ret_res = ret_res + arr_res[i];
                if (i<arr_res.Count-1)
                ret_res = ret_res + ",";
            }

            return ret_res;
        }

        /// <summary>
        /// Splits on commas and keeps each trimmed piece that parses as an int, rewritten in
        /// canonical form. For example, " 007,+5,abc" gives "7,5". Duplicates are kept. With no
        /// valid piece, it returns "NULL" so that IN (NULL) matches nothing. ids_string must not be
        /// null.
        /// </summary>
        private string GetSafeIdsList(string ids_string)
        {
            List<string> arr_ids = new List<string>();

            foreach (string tmp_str in ids_string.Split(','))
            {
                int tmp_id;
                if (int.TryParse(tmp_str.Trim(), out tmp_id))
                {
                    arr_ids.Add(tmp_id.ToString());
                }
            }

            if (arr_ids.Count == 0)
            {
                return "NULL";
            }

            return string.Join(",", arr_ids);
        }
    }
}
