/*
 * Reads a sales user's orders from SQL Server and turns each result row into an SODetailsData1.
 * GetDigSales handles digital orders and GetCovSales handles envelope cover orders. Both build the
 * query text by swapping placeholder tokens for condition fragments and integer ids, bind the date
 * range as real parameters, fill a DataTable through m_conn_str, then convert column text to typed
 * fields, using zero or empty defaults and the same status-letter labels. GetCovSales calls
 * GetWebCoversZones once per row to load the zones behind the comma-joined area ids its query
 * returns. ToSafeIdList reduces comma-separated id text to integers before it is spliced into an
 * IN list.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one line per digital order assigned to user_id whose do.Month falls between the
        /// first day of the from month and the first day of the to month. pr_types picks a status
        /// filter: "A" excludes statuses C and P, "C" and "P" keep only that status, and any other
        /// value applies no status filter. A positive client_id limits rows to that contact. A
        /// non-empty ids_string limits rows to those order ids.
        /// </summary>
        public List<SODetailsData1> GetDigSales(int client_id, int user_id, string from_y, string from_m, string to_y, string to_m, string pr_types, string ids_string = "")
        {
            List<SODetailsData1> results = new List<SODetailsData1>();
            // Year and month are joined as text, so "2021" and "3" give "2021-3-01". The string is
            // sent as a parameter and converted by the server when compared with do.Month.
            string from_date_str = from_y + "-" + from_m + "-01";
            string to_date_str = to_y + "-" + to_m + "-01";
            // BETWEEN includes both ends, and both bounds are day 1, so a do.Month later than day
            // 1 of the final month falls outside the range.
            string cond_date = " and do.Month between @fromdate and @todate ";
            string clientid_string = client_id.ToString();
            string userid_string = user_id.ToString();

            string cond_pr = "";
            // ToUpper makes the filter letter case-insensitive, but a null pr_types throws here
            // before any query runs.
            if (pr_types.ToUpper() == "A")
            {
                // The explicit "is null" test is needed because a NULL status makes both <>
                // comparisons unknown, which would drop unset statuses from the "A" view.
                cond_pr = " and ((do.status <> 'C' and do.status <> 'P') or do.status is null) ";
            }
            else if (pr_types.ToUpper() == "C")
            {
                cond_pr = " and do.status = 'C' ";
            }
            else if (pr_types.ToUpper() == "P")
            {
                cond_pr = " and do.status = 'P' ";
            }
            else
            {
                cond_pr = "";
            }

            // The four correlated subqueries each read one linked contract of type 'D' for the
            // order. Two result columns are aliased ContractNum. The data adapter renames the
            // second one when filling, so the ContractNum reads below get the subquery value. The
            // WHERE test on sh.assignedto drops orders with no matching salesheader, even though
            // the join is a left join.
            string sqlstr = @"select (select top 1 cdt.ContractNum from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = do.id and soc.Type='D') as ContractNum," +
            "(select top 1 cdt.Status from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = do.id and soc.Type='D') as ContractStatus," +
            "(select top 1 cdt.UserName from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = do.id and soc.Type='D') as UserName," +
            "(select top 1 cdt.OpDate from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = do.id and soc.Type='D') as OpDate,do.tax as Tax, do.discount,  do.fee,  do.product_id as ProductID, do.PaymentDetail as PaymentTypeID, do.paymentmethod,  do.Contract_Number as ContractNum, do.ID, do.order_num, " +
            "Cast(YEAR(do.Month) as CHAR(4)) + ' ' + Cast(Month(do.Month) as CHAR(2)) as mailing, dp.product_name, do.price, do.subtotal, do.status, u.fname + ' ' + u.lname as EntBy,\r\n" +
            "YEAR(do.Month) as mailingYear, Month(do.Month) as rel_month, do.date_created, do.date_modified, do.mgrnote, do.reason\r\n" +
            "from digital_order do\r\n" +
            "left join salesheader sh on sh.id = do.header_id\r\n" +
            "left join Digital_Products dp on dp.ID = do.product_id\r\n" +
            "left join users u on u.id = do.entered_by\r\n" +
            "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
            "where sh.assignedto = @userparamstr @paramdatastr @paramprtype";

            // A client_id of zero or less means no contact filter. The value inserted is an int's
            // text, so it can only hold digits and a sign.
            if (client_id > 0)
            {
                sqlstr += " and cd.id = @clientparamstr ";
                sqlstr = sqlstr.Replace("@clientparamstr", clientid_string);
            }

            // Replacements happen after the client clause is appended, so every token in the final
            // text is handled. The date fragment put in for @paramdatastr still contains @fromdate
            // and @todate, which are bound as parameters below.
            sqlstr = sqlstr.Replace("@userparamstr", userid_string);
            sqlstr = sqlstr.Replace("@paramfromyear", from_y);
            sqlstr = sqlstr.Replace("@paramendyear ", to_y);
            sqlstr = sqlstr.Replace("@paramfrommonth", from_m);
            sqlstr = sqlstr.Replace("@paramendmonth", to_m);
            // With no status filter chosen, cond_pr is empty and the token simply disappears from
            // the WHERE clause.
            sqlstr = sqlstr.Replace("@paramprtype", cond_pr);
            sqlstr = sqlstr.Replace("@paramdatastr", cond_date);

            if (ids_string != null && ids_string != "")
            {
                // The id list goes through ToSafeIdList, so only integers reach the IN clause. If
                // no part parses, the clause becomes "in (NULL)" and no rows match.
                sqlstr = sqlstr + " and do.ID in (" + ToSafeIdList(ids_string) + ") ";
            }

            // The connection is not opened here. Fill opens a closed connection itself and closes
            // it again after reading.
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlstr, con);
            cmd.Parameters.AddWithValue("@fromdate", from_date_str);
            cmd.Parameters.AddWithValue("@todate", to_date_str);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SODetailsData1 item = new SODetailsData1();
                // ID is expected to be present: an empty value would make Convert.ToInt32 throw
                // FormatException and stop the whole read.
                item.OrderID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                item.OrderNumber = dt.Rows[i]["Order_num"].ToString();
                item.ContractNum = "";
                // Both DBNull and blank text leave ContractNum as the empty string, so callers
                // never see null. The next three fields follow the same rule.
                if (dt.Rows[i]["ContractNum"] != DBNull.Value && dt.Rows[i]["ContractNum"].ToString() != "")
                {
                    item.ContractNum = dt.Rows[i]["ContractNum"].ToString();
                }
                item.ContractStatus = "";
                if (dt.Rows[i]["ContractStatus"] != DBNull.Value && dt.Rows[i]["ContractStatus"].ToString() != "")
                {
                    item.ContractStatus = dt.Rows[i]["ContractStatus"].ToString();
                }
                item.UserName = "";
                if (dt.Rows[i]["UserName"] != DBNull.Value && dt.Rows[i]["UserName"].ToString() != "")
                {
                    item.UserName = dt.Rows[i]["UserName"].ToString();
                }
                item.OpDate = "";
                if (dt.Rows[i]["OpDate"] != DBNull.Value && dt.Rows[i]["OpDate"].ToString() != "")
                {
                    item.OpDate = dt.Rows[i]["OpDate"].ToString();
                }
                // The mailing date is rebuilt from year and month columns. For example, 2021 and 3
                // give "2021-03-01". A null do.Month yields empty strings, and the conversion
                // would throw.
                int myear = Convert.ToInt32(dt.Rows[i]["mailingyear"].ToString());
                int mmonth = Convert.ToInt32(dt.Rows[i]["rel_month"].ToString());
                DateTime m_date = new DateTime(myear, mmonth, 1);
                item.Mailing = m_date.ToString("yyyy-MM-dd");
                item.ManagementNote = dt.Rows[i]["mgrnote"].ToString();
                item.ReasonCancelation = dt.Rows[i]["reason"].ToString();
                // Digital lines always count as one unit and carry the fixed item label and type
                // key "D".
                item.Item = "DIGITAL";
                item.TypeKey = "D";
                item.Quantity = 1;
                // An empty price becomes a rate of 0. Non-empty text is parsed with the current
                // culture's number format.
                string t_rate = dt.Rows[i]["price"].ToString();
                if (t_rate.Trim() != String.Empty)
                {
                    item.Rate = Convert.ToDecimal(t_rate);
                }
                else
                {
                    item.Rate = 0;
                }
                t_rate = dt.Rows[i]["subtotal"].ToString();
                if (t_rate.Trim() != String.Empty)
                {
                    item.Amount = Convert.ToDecimal(t_rate);
                }
                else
                {
                    item.Amount = 0;
                }

                item.Issue = dt.Rows[i]["product_name"].ToString();
                // Type is assigned again to "Digital" further down, and that later value is the
                // one returned.
                item.Type = "Magazine";
                t_rate = dt.Rows[i]["status"].ToString();
                item.StatusID = t_rate;
                // Only a truly empty status maps to "Active". A status of spaces is not empty
                // here, trims to "", matches no letter and ends up "Pending". Any unlisted letter,
                // including "P", also becomes "Pending", while StatusID keeps the raw value.
                if (t_rate == String.Empty)
                {
                    item.Status = "Active";
                }
                else if (t_rate.ToUpper().Trim() == "C")
                {
                    item.Status = "Cancelled";
                }
                else if (t_rate.ToUpper().Trim() == "Q")
                {
                    item.Status = "Quote";
                }
                else if (t_rate.ToUpper().Trim() == "A")
                {
                    item.Status = "Awaiting Approval";
                }
                else if (t_rate.ToUpper().Trim() == "R")
                {
                    item.Status = "Rejected Quote";
                }
                else if (t_rate.ToUpper().Trim() == "S")
                {
                    item.Status = "Awaiting Booking";
                }
                else if (t_rate.ToUpper().Trim() == "D")
                {
                    item.Status = "Trash";
                }
                else
                {
                    item.Status = "Pending";
                }

                item.EnteredBy = dt.Rows[i]["EntBy"].ToString();
                item.Type = "Digital";
                item.Description = item.Issue;
                // The column's DateTime is turned into culture-formatted text and parsed back,
                // then reformatted as yyyy-MM-dd. An empty value gives an empty string.
                t_rate = dt.Rows[i]["date_created"].ToString();
                if (t_rate.Trim() != string.Empty)
                {
                    DateTime tdate = Convert.ToDateTime(t_rate);
                    item.DateCreated = tdate.ToString("yyyy-MM-dd");
                }
                else
                {
                    item.DateCreated = "";
                }
                t_rate = dt.Rows[i]["date_modified"].ToString();
                if (t_rate.Trim() != string.Empty)
                {
                    DateTime tdate = Convert.ToDateTime(t_rate);
                    item.DateModified = tdate.ToString("yyyy-MM-dd");
                }
                else
                {
                    item.DateModified = "";
                }

                // DigDetails repeats several top-level values for the detail view. Its ContractNum
                // reads the column directly, and DBNull turns into an empty string through
                // ToString.
                item.DigDetails = new DetailDigitalOrder();
                item.DigDetails.ContractNum = dt.Rows[i]["ContractNum"].ToString();
                item.DigDetails.PaymentType = dt.Rows[i]["PaymentTypeID"].ToString();
                item.DigDetails.PaymentMethod = dt.Rows[i]["PaymentMethod"].ToString();
                item.DigDetails.Rate = item.Rate;
                item.DigDetails.Product = dt.Rows[i]["ProductID"].ToString();
                // Fee is trimmed before the emptiness test and the parse. Discount and tax below
                // test the untrimmed text.
                t_rate = dt.Rows[i]["fee"].ToString();
                if (t_rate.Trim() == String.Empty)
                {
                    item.DigDetails.Fee = 0;
                }
                else
                {
                    item.DigDetails.Fee = Convert.ToDecimal(t_rate.Trim());
                }
                t_rate = dt.Rows[i]["discount"].ToString();
                if (t_rate == String.Empty)
                {
                    item.DigDetails.Discount = 0;
                }
                else
                {
                    item.DigDetails.Discount = Convert.ToDecimal(t_rate);
                }
                t_rate = dt.Rows[i]["Tax"].ToString();
                if (t_rate == String.Empty)
                {
                    item.DigDetails.Tax = 0;
                }
                else
                {
                    item.DigDetails.Tax = Convert.ToDecimal(t_rate);
                }
                // Subtotal and ID mirror the already-converted Amount and OrderID, so both views
                // of the order agree.
                item.DigDetails.Subtotal = item.Amount;
                item.DigDetails.ID = item.OrderID.ToString();
                results.Add(item);
            }
            return results;
        }

        /// <summary>
        /// Returns one line per envelope cover order for the user, filtered by em.date between the
        /// same first-of-month bounds. It uses the same pr_types, client_id and ids_string rules as
        /// GetDigSales, but reads contracts of type 'C'. Quantity and amount are summed over the
        /// order's areas rather than fixed at one.
        /// </summary>
        public List<SODetailsData1> GetCovSales(int client_id, int user_id, string from_y, string from_m, string to_y, string to_m, string pr_types, string ids_string = "")
        {
            List<SODetailsData1> results = new List<SODetailsData1>();
            string from_date_str = from_y + "-" + from_m + "-01";
            string to_date_str = to_y + "-" + to_m + "-01";
            string cond_date = " and em.date between @fromdate and @todate ";
            string clientid_string = client_id.ToString();
            string userid_string = user_id.ToString();
            string cond_pr = "";

            if (pr_types.ToUpper() == "A")
            {
                cond_pr = " and ((eco.status <> 'C' and eco.status <> 'P') or eco.status is null) ";
            }
            else if (pr_types.ToUpper() == "C")
            {
                cond_pr = " and eco.status = 'C' ";
            }
            else if (pr_types.ToUpper() == "P")
            {
                cond_pr = " and eco.status = 'P' ";
            }
            else
            {
                cond_pr = "";
            }
            // QTY555 sums area circulation chosen by eco.flag: 2 adds both columns, 0 uses only
            // the apt column, and 1 uses only the plain column. For example, areas with
            // circulation 100 and 50, apt 20 and 0, and flag 2 give 170. At rate 0.5 that makes
            // SubT555 85. Any other flag yields NULL. MM and MM1 use FOR XML PATH to join the
            // order's distinct campaigns and area ids with commas, and STUFF removes the leading
            // comma.
            string sqlstr = @"select distinct (select top 1 cdt.ContractNum from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eco.id and soc.Type='C') as ContractNum," +
            "(select top 1 cdt.Status from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eco.id and soc.Type='C') as ContractStatus," +
            "(select top 1 cdt.UserName from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eco.id and soc.Type='C') as UserName," +
            "(select top 1 cdt.OpDate from SalesOrderContracts soc left join ContractDetailsTable cdt on cdt.ID = soc.ContractID where soc.Order_ID = eco.id and soc.Type='C') as OpDate," +
            "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) " +
            "when flag = 0 then sum(isnull(ea.circulationapt,0)) " +
            "when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY555,\r\n" +
            "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate " +
            "when flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate " +
            "when flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT555,\r\n" +
            "eco.ID, eco.order_num, em.code, ec.Name, eco.status, eco.mgrnote, u.fname + u.lname as EntBY, eco.mailing_id as MailingID, eco.cover_id as ProductID, eco.paymentdetail as PaymentTypeID, PaymentMethodID,  eco.rate, em.mailingyear, Month(em.date) as rel_month, " +
            "eco.datecreated, eco.datemod, eco.tax,eco.paymentdetail as PaymentDetailID, eco.paymentmethodid as PaymentMethodID,\r\n\r\n" +
            "STUFF\r\n    (\r\n        (\r\n            SELECT distinct ',' + ea.campaign\r\n" +
            "            FROM envelope_cover_order eomm\r\n            left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
            "            left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
            "            \r\n            where eomm.id = eco.id\r\n            --WHERE M.Docket = P.Docket\r\n            --ORDER BY em.code\r\n" +
            "            FOR XML PATH('')\r\n        ), 1, 1, ''\r\n    ) AS MM,\r\n" +
            "STUFF\r\n    (\r\n        (\r\n            SELECT distinct ',' + Convert(varchar(10), ea.id)\r\n" +
            "            FROM envelope_cover_order eomm\r\n" +
            "            left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
            "            left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
            "            \r\n            where eomm.id = eco.id\r\n            --WHERE M.Docket = P.Docket\r\n" +
            "            --ORDER BY em.code\r\n            FOR XML PATH('')\r\n        ), 1, 1, ''\r\n    ) AS MM1\r\n\r\n\r\n" +
            "from envelope_cover_order eco\r\n\r\nleft join salesheader sh on sh.id = eco.header\r\n" +
            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
            "left join envelope_mailing em on em.id = eco.mailing_id\r\nleft join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
            "left join users u on u.id = eco.EnterBy\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +
            "where sh.assignedto = @userparamstr @paramdatastr  @paramprtype ";

            // A client_id of zero or less leaves out the contact filter.
            if (client_id > 0)
            {
                sqlstr += " and cd.id = @clientparamstr ";
                sqlstr = sqlstr.Replace("@clientparamstr", clientid_string);
            }

            // The tokens are replaced as in GetDigSales. The inserted date fragment keeps
            // @fromdate and @todate for the parameters bound below.
            sqlstr = sqlstr.Replace("@userparamstr", userid_string);
            sqlstr = sqlstr.Replace("@paramfromyear", from_y);
            sqlstr = sqlstr.Replace("@paramendyear ", to_y);
            sqlstr = sqlstr.Replace("@paramfrommonth", from_m);
            sqlstr = sqlstr.Replace("@paramendmonth", to_m);
            sqlstr = sqlstr.Replace("@paramprtype", cond_pr);
            sqlstr = sqlstr.Replace("@paramdatastr", cond_date);

            if (ids_string != null && ids_string != "")
            {
                // The id filter must be added before the GROUP BY below so it stays inside the
                // WHERE clause.
                sqlstr = sqlstr + " and eco.id in (" + ToSafeIdList(ids_string) + ") ";
            }

            // GROUP BY is needed because the quantity and subtotal columns are aggregates over the
            // joined area rows. It is appended last, and any condition added after it would
            // produce invalid SQL.
            sqlstr += " group by eco.mailing_id, eco.cover_id, eco.paymentdetail, PaymentMethodID, eco.tax, eco.paymentdetail, eco.paymentmethodid, eco.ID, eco.order_num, eco.flag, eco.rate, em.code, ec.name, eco.status, eco.mgrnote,  u.fname, u.lname, em.mailingyear, em.date, eco.datecreated, eco.datemod ";

            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlstr, con);
            cmd.Parameters.AddWithValue("@fromdate", from_date_str);
            cmd.Parameters.AddWithValue("@todate", to_date_str);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill opens and closes the connection on its own.
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SODetailsData1 item = new SODetailsData1();

                item.CovDetails = new CoverSalesData();
                string t_rate = dt.Rows[i]["tax"].ToString();
                if (t_rate.Trim() == String.Empty)
                {
                    item.CovDetails.Tax = 0;
                }
                else
                {
                    item.CovDetails.Tax = Convert.ToDecimal(t_rate);
                }
                // MM1 holds the comma-joined area ids. Each row costs a separate zone query, and
                // an empty value returns an empty list without touching the database.
                string _zoneids = dt.Rows[i]["MM1"].ToString();
                item.CovDetails.ZonesList = GetWebCoversZones(_zoneids);
                item.CovDetails.MailingID = dt.Rows[i]["MailingID"].ToString();
                item.CovDetails.MailingName = dt.Rows[i]["Code"].ToString();
                item.CovDetails.ProductID = dt.Rows[i]["ProductID"].ToString();
                item.CovDetails.PaymentTypeID = dt.Rows[i]["PaymentTypeID"].ToString();
                item.CovDetails.PaymentMethodID = dt.Rows[i]["PaymentMethodID"].ToString();
                // Column lookups such as "id" and "EntBy" rely on DataRow matching names
                // case-insensitively, since the query spells them differently.
                item.OrderID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                item.ContractNum = "";
                if (dt.Rows[i]["ContractNum"] != DBNull.Value && dt.Rows[i]["ContractNum"].ToString() != "")
                {
                    item.ContractNum = dt.Rows[i]["ContractNum"].ToString();
                }
                item.ContractStatus = "";
                if (dt.Rows[i]["ContractStatus"] != DBNull.Value && dt.Rows[i]["ContractStatus"].ToString() != "")
                {
                    item.ContractStatus = dt.Rows[i]["ContractStatus"].ToString();
                }
                item.UserName = "";
                if (dt.Rows[i]["UserName"] != DBNull.Value && dt.Rows[i]["UserName"].ToString() != "")
                {
                    item.UserName = dt.Rows[i]["UserName"].ToString();
                }
                item.OpDate = "";
                if (dt.Rows[i]["OpDate"] != DBNull.Value && dt.Rows[i]["OpDate"].ToString() != "")
                {
                    item.OpDate = dt.Rows[i]["OpDate"].ToString();
                }
                item.OrderNumber = dt.Rows[i]["order_num"].ToString();
                // A NULL QTY555, from a flag outside 0 to 2, becomes a quantity of 0, and SubT555
                // becomes an amount of 0 the same way.
                t_rate = dt.Rows[i]["QTY555"].ToString();
                if (t_rate.Trim() != String.Empty)
                {
                    item.Quantity = Convert.ToInt32(t_rate);
                }
                else
                {
                    item.Quantity = 0;
                }
                t_rate = dt.Rows[i]["SubT555"].ToString();
                if (t_rate.Trim() != String.Empty)
                {
                    item.Amount = Convert.ToDecimal(t_rate);
                }
                else
                {
                    item.Amount = 0;
                }

                // Description joins the mailing code and cover name with one space, for example
                // "X1 Spring".
                item.Description = dt.Rows[i]["code"].ToString() + " " + dt.Rows[i]["name"].ToString();
                // As in GetDigSales, the mailing date is the first of the month, built from
                // mailingyear and the month of em.date.
                int myear = Convert.ToInt32(dt.Rows[i]["mailingyear"].ToString());
                int mmonth = Convert.ToInt32(dt.Rows[i]["rel_month"].ToString());
                DateTime m_date = new DateTime(myear, mmonth, 1);
                item.Mailing = m_date.ToString("yyyy-MM-dd");
                // Issue shows the comma-joined campaign names built by the MM subquery.
                item.Issue = dt.Rows[i]["MM"].ToString();
                item.Item = dt.Rows[i]["name"].ToString();
                t_rate = dt.Rows[i]["status"].ToString();
                item.StatusID = t_rate;
                // The mapping matches GetDigSales: empty means "Active", listed letters get their
                // labels, and anything else becomes "Pending".
                if (t_rate == String.Empty)
                {
                    item.Status = "Active";
                    item.StatusID = "";
                }
                else if (t_rate.ToUpper().Trim() == "C")
                {
                    item.Status = "Cancelled";
                }
                else if (t_rate.ToUpper().Trim() == "Q")
                {
                    item.Status = "Quote";
                }
                else if (t_rate.ToUpper().Trim() == "A")
                {
                    item.Status = "Awaiting Approval";
                }
                else if (t_rate.ToUpper().Trim() == "R")
                {
                    item.Status = "Rejected Quote";
                }
                else if (t_rate.ToUpper().Trim() == "S")
                {
                    item.Status = "Awaiting Booking";
                }
                else if (t_rate.ToUpper().Trim() == "D")
                {
                    item.Status = "Trash";
                }
                else
                {
                    item.Status = "Pending";
                }
                t_rate = dt.Rows[i]["rate"].ToString();
                if (t_rate.Trim() != String.Empty)
                {
                    item.Rate = Convert.ToDecimal(t_rate);
                }
                else
                {
                    item.Rate = 0;
                }
                item.EnteredBy = dt.Rows[i]["EntBy"].ToString();
                item.Type = "Envelope";
                item.TypeKey = "C";
                // Creation and modification dates are normalised to yyyy-MM-dd, or left empty when
                // the column has no value.
                t_rate = dt.Rows[i]["datecreated"].ToString();
                if (t_rate.Trim() != string.Empty)
                {
                    DateTime tdate = Convert.ToDateTime(t_rate);
                    item.DateCreated = tdate.ToString("yyyy-MM-dd");
                }
                else
                {
                    item.DateCreated = "";
                }
                t_rate = dt.Rows[i]["datemod"].ToString();
                if (t_rate.Trim() != string.Empty)
                {
                    DateTime tdate = Convert.ToDateTime(t_rate);
                    item.DateModified = tdate.ToString("yyyy-MM-dd");
                }
                else
                {
                    item.DateModified = "";
                }
                // CovDetails takes the converted totals, so its subtotal, rate and zone quantity
                // match the summary fields above.
                item.CovDetails.OrderSubtotal = item.Amount;
                item.CovDetails.Rate = item.Rate;
                item.CovDetails.ZonesQuantity = item.Quantity;
                item.CovDetails.ID = item.OrderID.ToString();
                item.CovDetails.PaymentType = dt.Rows[i]["PaymentdetailID"].ToString();
                item.CovDetails.PaymentMethod = dt.Rows[i]["PaymentmethodID"].ToString();

                results.Add(item);
            }
            return results;
        }
        /// <summary>
        /// Loads the envelope_area rows whose ids appear in the comma-separated string. Null or
        /// empty input returns an empty list with no query. Other text is filtered through
        /// ToSafeIdList, so input with no integers queries "in(NULL)" and also comes back empty.
        /// </summary>
        private List<EnvZoneData> GetWebCoversZones(string ids)
        {
            if (ids == null || ids == "")
            {
                return new List<EnvZoneData>();
            }
            string sql2 = "select * from envelope_area where id in(" + ToSafeIdList(ids) + ")";
            SqlConnection conn2 = new SqlConnection(m_conn_str);
            DataTable dt2 = new DataTable();
            SqlCommand cmd2 = new SqlCommand(sql2, conn2);
            SqlDataAdapter adpt2 = new SqlDataAdapter(cmd2);
            adpt2.Fill(dt2);
            List<EnvZoneData> returnList = new List<EnvZoneData>();
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                EnvZoneData z = new EnvZoneData();
                z.ID = Convert.ToInt32(dt2.Rows[i]["ID"].ToString());
                z.Campaign = dt2.Rows[i]["Campaign"].ToString();
                string circ = dt2.Rows[i]["Circulation"].ToString();
                // A blank circulation becomes a quantity of 0 instead of making Convert.ToInt32
                // throw.
                z.Quantity = circ.Trim() != String.Empty ? Convert.ToInt32(circ) : 0;
                z.Tag = dt2.Rows[i]["Tag"].ToString();
                z.Zone = dt2.Rows[i]["Zone"].ToString();
                z.ZoneCode = dt2.Rows[i]["Code"].ToString();
                z.ZoneName = dt2.Rows[i]["Name"].ToString();
                returnList.Add(z);
            }
            return returnList;
        }
        /// <summary>
        /// Reads the solo request dates for one mailing and docket. Both arguments must parse as
        /// long, and otherwise an empty list is returned with no query. Because only parsed numbers
        /// are put into the SQL text, non-numeric input never reaches the query.
        /// </summary>
        private List<ExtSoloReqDate> GetExtSoloReqDates(string mailingID, string docketNum)
        {
            int _ID = 0;
            long mailingNum;
            long docketNumber;
            if (!long.TryParse(mailingID, out mailingNum) || !long.TryParse(docketNum, out docketNumber))
            {
                return new List<ExtSoloReqDate>();
            }
            string sqlmail = "select * from ExtSoloReqDates where mailing_id=" + mailingNum + " and docket_num=" + docketNumber;
            DataRowCollection mailingrows = querySql(sqlmail);
            List<ExtSoloReqDate> returnList = new List<ExtSoloReqDate>();
            // A null or empty row collection from querySql gives an empty list.
            if (mailingrows != null && mailingrows.Count > 0)
            {
                for (int jj = 0; jj < mailingrows.Count; jj++)
                {
                    ExtSoloReqDate proposals = new ExtSoloReqDate();
                    DataRow mailingrow = mailingrows[jj];
                    // TryParse sets _ID to 0 when parsing fails, so reusing the variable for
                    // SoloQty below cannot carry over the row id.
                    int.TryParse(mailingrow["ID"].ToString(), out _ID);
                    proposals.ID = _ID;
                    string t1 = mailingrow["solo_req_date"].ToString();
                    string t0 = mailingrow["updated_solo_req_date"].ToString();
                    // The updated date wins when it is present. Otherwise the original date is
                    // used, and SoloReqDate is null only when both are blank.
                    if (t0.Trim() == String.Empty)
                    {
                        if (t1.Trim() == string.Empty)
                        {
                            proposals.SoloReqDate = null;
                        }
                        else
                        {
                            proposals.SoloReqDate = t1.Trim();
                        }
                    }
                    else
                    {
                        proposals.SoloReqDate = t0.Trim();
                    }
                    int.TryParse(mailingrow["SoloQty"].ToString(), out _ID);
                    proposals.SoloQTY = _ID;
                    returnList.Add(proposals);
                }
            }
            return returnList;
        }
        /// <summary>
        /// Splits on commas, trims each part and keeps only parts that parse as int, rewriting them
        /// in canonical form. For example, " 12, x,007," gives "12,7". Values outside int range and
        /// empty parts are dropped, while a leading sign is kept. Null input counts as empty. When
        /// nothing survives, it returns "NULL", so callers still get a valid IN list that matches
        /// no rows.
        /// </summary>
        private static string ToSafeIdList(string ids)
        {
            List<string> safeIds = new List<string>();
            foreach (string part in (ids ?? string.Empty).Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    safeIds.Add(id.ToString());
                }
            }
            return safeIds.Count > 0 ? string.Join(",", safeIds) : "NULL";
        }
    }
}
