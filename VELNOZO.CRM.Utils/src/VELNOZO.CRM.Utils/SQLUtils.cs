/*
 * Builds and runs the SQL Server queries behind the envelope cover reports: per-zone cover totals,
 * detailed order lines with tax and totals, and flyer docket quantities, each with a variant
 * restricted to a division. Every method follows the same path. It assembles optional WHERE
 * fragments from its arguments, splices them into a fixed query text through placeholder tokens
 * with string Replace, and binds the values through SqlParameters. It then fills a DataTable with
 * SqlDataAdapter on a new connection built from m_conn_str. Comma-separated filter lists go
 * through InListParameters, which appends numbered parameters to a list each method shares across
 * its calls.
 */
using VELNOZO.CRM.Domain;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Windows;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region WSU
        private void MakeTempCoversTableNewFR(int year, string mailings, string camps, string div)
        {
            var inParams = new List<SqlParameter>();
            // This division filter is always applied here; @div is bound further down and never
            // spliced as text.
            string frcondstr = " and cd.Division = @div ";

            string campsstr = "";
            // A blank or whitespace camps string drops the campaign filter entirely. A null camps
            // string throws on Trim.
            if (camps.Trim() == string.Empty)
            {
                campsstr = "";
            }
            else
            {
                // InListParameters adds one parameter per list item to inParams and returns their
                // names, for example "@camp0, @camp1", so the IN list never carries literal
                // values.
                campsstr = " and ea.campaign in(" + InListParameters(camps, "camp", inParams) + ") ";
            }

            // QTY picks circulation by eco.flag: 2 adds circulation and circulationapt, 1 takes
            // circulation only, 0 takes circulationapt only. SubT is QTY times eco.rate. Rev is
            // SubT / QTY * 1000, for example QTY 2000 and rate 0.04 give SubT 80 and Rev 40.
            // nullif turns a zero QTY into NULL, so Rev becomes NULL instead of raising a
            // divide-by-zero error. Orders without a matching area row fail the ea.Year test and
            // drop out despite the left joins.
            string sqlstr = "select distinct eco.mailing_id, em.code,  eco.cover_id, ec.Name, ea.zone as zones, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY,  ea.campaign, eco.rate,\r\n" +
"case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,\r\n\r\n" +
"case when flag = 2 then((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.rate) / nullif(sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)), 0) * 1000) \r\n\r\n" +
"when flag = 0 then((sum(isnull(ea.circulationAPT,0)) * eco.rate) / nullif(sum(IsNull(ea.circulationAPT, 0)), 0) * 1000 )\r\n\r\n" +
"when flag = 1 then((sum(isnull(ea.circulation,0)) * eco.rate) / nullif(sum(IsNull(ea.circulation, 0)), 0) * 1000 )\r\n\r\n" +
"end as Rev\r\n\r\n\r\n" +
"into unstuffcoversorder1 from envelope_cover_order eco\r\n\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
"left join salesheader sh on sh.id = eco.header\r\n" +
"left join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +
"where ea.Year = " + year.ToString() + " and eco.mailing_id in(" + InListParameters(mailings, "mailing", inParams) + ") @camps_param_str @frcondstr and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'    group by ea.zone, eco.mailing_id, em.code,  eco.cover_id, eco.flag, ec.Name, ea.campaign, eco.rate order by em.code, ec.Name";
            // Placeholder tokens must be replaced before the command is sent; any left in the text
            // would reach SQL Server as undeclared variables. An empty campsstr simply removes the
            // token.
            sqlstr = sqlstr.Replace("@camps_param_str", campsstr);
            sqlstr = sqlstr.Replace("@frcondstr", frcondstr);

            var dt = new DataTable();
            // SqlDataAdapter.Fill opens the closed connection for the call and closes it again
            // afterwards.
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand
            {
                Connection = conn,
                CommandText = sqlstr
            };
            // A null div is bound as an empty string, which matches only customers whose Division
            // is an empty string.
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            // These parameters must be added to this command, because their names were already
            // spliced into the IN lists above.
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            // SELECT INTO creates unstuffcoversorder1, so the table must not already exist when
            // this runs; SQL Server rejects the statement otherwise. The rows land in that table,
            // not in dt.
            adapter.Fill(dt);
        }
        /// <summary>
        /// Same cover totals query as the division variant, without the salesheader and
        /// contactdetails joins and without any division filter. It also writes into
        /// unstuffcoversorder1, so the same rule about the table being absent applies.
        /// </summary>
        private void MakeTempCoversTableNew(int year, string mailings, string camps)
        {
            var inParams = new List<SqlParameter>();
            string campsstr = "";

            if (camps.Trim() == string.Empty)
            {
                campsstr = "";
            }
            else
            {
                campsstr = " and ea.campaign in(" + InListParameters(camps, "camp", inParams) + ") ";
            }

            string sqlstr = "select distinct eco.mailing_id, em.code,  eco.cover_id, ec.Name, ea.zone as zones, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY,  ea.campaign, eco.rate,\r\n" +
"case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,\r\n\r\n" +
"case when flag = 2 then((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.rate) / nullif(sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)), 0) * 1000) \r\n\r\n" +
"when flag = 0 then((sum(isnull(ea.circulationAPT,0)) * eco.rate) / nullif(sum(IsNull(ea.circulationAPT, 0)), 0) * 1000 )\r\n\r\n" +
"when flag = 1 then((sum(isnull(ea.circulation,0)) * eco.rate) / nullif(sum(IsNull(ea.circulation, 0)), 0) * 1000 )\r\n\r\n" +
"end as Rev\r\n\r\n\r\n" +
"into unstuffcoversorder1 from envelope_cover_order eco\r\n\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n\r\n" +
"where ea.Year = " + year.ToString() + " and eco.mailing_id in(" + InListParameters(mailings, "mailing", inParams) + ") @camps_param_str and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'   group by ea.zone, eco.mailing_id, em.code,  eco.cover_id, eco.flag, ec.Name, ea.campaign, eco.rate order by em.code, ec.Name";
            // Only the campaign placeholder exists in this query text, so this is the only
            // replacement needed.
            sqlstr = sqlstr.Replace("@camps_param_str", campsstr);

            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand
            {
                Connection = conn,
                CommandText = sqlstr
            };
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
        }
        /// <summary>
        /// Returns one row per order line, with payment text, rep, customer, cover, and computed
        /// quantity, subtotal, tax and total, for a year and set of mailings. Results are narrowed
        /// by optional campaign and rep lists, a required payment detail list, a payment method, a
        /// status group and a division rule chosen by flag.
        /// </summary>
        private DataTable MakeCoversDetTemp1NewFR(int flag, string div, string selected_year, string mailings, string camp, string user, string sl_payments, int payment_method, int report_group)
        {
            var inParams = new List<SqlParameter>();
            string frcondstr = "";
            // flag 0 keeps orders whose customer belongs to @div. Any other value keeps orders
            // whose customer is in another division but whose area belongs to @div. Both branches
            // read the same @div parameter.
            if (flag == 0)
            {
                frcondstr = " and cd.Division = @div ";
            }
            else
            {
                frcondstr = "and cd.Division <> @div and (ea.Division = @div) ";
            }

            string paymentmethodcondstr = "";
            // The value -99 turns off the payment method filter. Any other integer is written into
            // the SQL text as a number.
            if (payment_method == -99)
            {
                paymentmethodcondstr = "";
            }
            else
            {
                paymentmethodcondstr = " and eco.paymentmethodid = " + payment_method + " ";
            }

            // Unlike campaign and rep, the payment detail filter is always applied, so only items
            // named in sl_payments match.
            string slpayments = " and eco.paymentdetail in(" + InListParameters(sl_payments, "slpay", inParams) + ") ";

            string camp_param_str = "";
            // Campaign and rep filters are skipped when their lists are blank. Null lists throw on
            // Trim.
            if (camp.Trim() != string.Empty)
            {
                camp_param_str = " and ea.campaign in (" + InListParameters(camp, "camp", inParams) + ") ";
            }

            string rep_param_str = "";
            if (user.Trim() != string.Empty)
            {
                rep_param_str = " and u.id in (" + InListParameters(user, "user", inParams) + ") ";
            }

            string repgroupcondstr = "";
            // Status groups: 0 drops statuses L, Q, A, R, S and D and keeps rows with no status. 1
            // also drops C and P. 2 keeps only P. Any other value keeps only C. The explicit null
            // test is needed because <> against a NULL status is never true.
            if (report_group == 0)
            {
                repgroupcondstr = " and ((eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) ";
            }
            else if (report_group == 1)
            {
                repgroupcondstr = " and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or status is null) ";
            }
            else if (report_group == 2)
            {
                repgroupcondstr = " and eco.status = 'P' ";
            }
            else
            {
                repgroupcondstr = " and eco.status = 'C' ";
            }

            // HST is SubT * eco.tax / 100, and Total is SubT + HST. For example, QTY 1000, Rate
            // 0.25 and tax 13 give SubT 250, HST 32.5 and Total 282.5. The GROUP BY lists every
            // non-aggregated column, including eco.flag, so each CASE sees one flag per group.
            string sqlstr = "select pm.Paymentmethod, (pt_text + '-' + ptd_text) as paytext, eco.franchise_rate, eco.datecreated as DateCreated, eco.datemod as DateModified, eco.commission, eco.changeorder as ChangeOrder, em.code, Cast(eco.order_num as varchar(max)) As OrderNum, eco.ContractNum, eco.Tracking, eco.status, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,\r\n" +
"c.statusName, ec.Name, eco.rate, eco.tax,\r\n\r\n" +
"case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,\r\n" +
"case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) when eco.flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, \r\n" +
"case when eco.flag = 2 then ((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"when eco.flag = 0 then ((sum(isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"when eco.flag = 1 then ((sum(isnull(ea.circulation,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"end as HST,\r\n" +
"case when eco.flag = 2 then (sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) + (((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"when eco.flag = 0 then (sum(isnull(ea.circulationApt,0)) * eco.Rate) + (((sum(isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"when eco.flag = 1 then (sum(isnull(ea.circulation,0)) * eco.Rate) + (((sum(isnull(ea.circulation,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"end as Total,\r\n" +
"ea.campaign,  cast(ect.Name as varchar(200)) as CoverType, cast(do.Name as varchar(200)) as designOpt, eco.ArtworkRate, ppn.name as promocode  \r\n\r\n" +

"from envelope_cover_order eco\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join salesheader sh on sh.id = eco.header\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join contactdetails cd on cd.id =sh.lead_id\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join clientstatus c on c.statusId = cd.clientStatus\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
"left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\n" +
"left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n" +
"left join paymentMethod pm on pm.id = eco.paymentmethodid \r\n" +
"left join envelope_coverType ect on eco.coverType_id = ect.ID \r\n" +
"left join designOptions do on eco.designOpt_id = do.ID\r\n" +
"left join PaymentPromotion ppn on ppn.pp_id= eco.paymentpromotionid \r\n\r\n\r\n" +

"where ea.Year = @year and eco.mailing_id in (" + InListParameters(mailings, "mailing", inParams) + ") @camp_param_str @rep_param_str @slpayments @paymentmethodcondstr @repgroupcondstr @frcondstr " +
" group by eco.franchise_rate, eco.datecreated, eco.datemod, pm.Paymentmethod,  ptd.ptd_text, pt.pt_text, eco.commission, eco.changeorder, c.statusName, em.code, eco.order_num, eco.flag, eco.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name, eco.ContractNum, eco.Tracking, eco.status, eco.tax, ea.campaign, ect.Name, do.Name, eco.ArtworkRate, ppn.name ";
            // No token here is a prefix of another, so the order of these replacements does not
            // change the result. The spliced fragments contain only @div and numbered parameter
            // names, which none of the later tokens match.
            sqlstr = sqlstr.Replace("@camp_param_str", camp_param_str);
            sqlstr = sqlstr.Replace("@rep_param_str", rep_param_str);
            sqlstr = sqlstr.Replace("@slpayments", slpayments);
            sqlstr = sqlstr.Replace("@paymentmethodcondstr", paymentmethodcondstr);
            sqlstr = sqlstr.Replace("@repgroupcondstr", repgroupcondstr);
            sqlstr = sqlstr.Replace("@frcondstr", frcondstr);

            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand
            {
                Connection = conn,
                CommandText = sqlstr
            };
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            // A null year is bound as DBNull. The comparison ea.Year = NULL is never true, so the
            // query then returns no rows.
            cmd.Parameters.AddWithValue("@year", (object)selected_year ?? DBNull.Value);
            // The numbering of inParams names follows the order of the InListParameters calls,
            // with camp and user first and mailing last. Every call shares one list, so all names
            // stay distinct.
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            return dt;
        }
        private DataTable MakeCoversDetTemp1New(string selected_year, string mailings, string camp, string user, string sl_payments, int payment_method, int report_group)
        {
            var inParams = new List<SqlParameter>();
            string paymentmethodcondstr = "";
            if (payment_method == -99)
            {
                paymentmethodcondstr = "";
            }
            else
            {
                paymentmethodcondstr = " and eco.paymentmethodid = " + payment_method + " ";
            }

            // The payment detail list is always applied; campaign and rep stay optional.
            string slpayments = " and eco.paymentdetail in(" + InListParameters(sl_payments, "slpay", inParams) + ") ";

            string camp_param_str = "";
            if (camp.Trim() != string.Empty)
            {
                camp_param_str = " and ea.campaign in (" + InListParameters(camp, "camp", inParams) + ") ";
            }

            string rep_param_str = "";
            if (user.Trim() != string.Empty)
            {
                rep_param_str = " and u.id in (" + InListParameters(user, "user", inParams) + ") ";
            }

            string repgroupcondstr = "";
            if (report_group == 0)
            {
                repgroupcondstr = " and ((eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) ";
            }
            else if (report_group == 1)
            {
                repgroupcondstr = " and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or status is null) ";
            }
            else if (report_group == 2)
            {
                repgroupcondstr = " and eco.status = 'P' ";
            }
            else
            {
                repgroupcondstr = " and eco.status = 'C' ";
            }

            // Same computed columns as the division variant: QTY by flag, SubT = QTY * rate, HST =
            // SubT * tax / 100, Total = SubT + HST.
            string sqlstr = "select pm.Paymentmethod, (pt_text + '-' + ptd_text) as paytext, eco.franchise_rate, eco.datecreated as DateCreated, eco.datemod as DateModified, eco.commission, eco.changeorder as ChangeOrder, em.code, Cast(eco.order_num as varchar(max)) As OrderNum, eco.ContractNum, eco.Tracking, eco.status, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,\r\n" +
"c.statusName, ec.Name, eco.rate, eco.tax,\r\n\r\n" +
"case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,\r\n" +
"case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) when eco.flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, \r\n" +
"case when eco.flag = 2 then ((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"when eco.flag = 0 then ((sum(isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"when eco.flag = 1 then ((sum(isnull(ea.circulation,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"end as HST,\r\n" +
"case when eco.flag = 2 then (sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) + (((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"when eco.flag = 0 then (sum(isnull(ea.circulationApt,0)) * eco.Rate) + (((sum(isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"when eco.flag = 1 then (sum(isnull(ea.circulation,0)) * eco.Rate) + (((sum(isnull(ea.circulation,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"end as Total,\r\n" +
"ea.campaign, cast(ect.Name as varchar(200)) as CoverType, cast(do.Name as varchar(200)) as designOpt, eco.ArtworkRate, ppn.name as promocode \r\n\r\n" +

"from envelope_cover_order eco\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join salesheader sh on sh.id = eco.header\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join contactdetails cd on cd.id =sh.lead_id\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join clientstatus c on c.statusId = cd.clientStatus\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
"left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\n" +
"left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n" +
"left join paymentMethod pm on pm.id = eco.paymentmethodid\r\n" +
"left join envelope_coverType ect on eco.coverType_id = ect.id\r\n" +
"left join designOptions do on eco.designOpt_id = do.ID  \r\n" +
"left join PaymentPromotion ppn on ppn.pp_id= eco.paymentpromotionid  \r\n\r\n" +

"where ea.Year = @year and eco.mailing_id in (" + InListParameters(mailings, "mailing", inParams) + ") @camp_param_str @rep_param_str @slpayments @paymentmethodcondstr @repgroupcondstr " +
" group by eco.franchise_rate, eco.datecreated, eco.datemod, pm.Paymentmethod,  ptd.ptd_text, pt.pt_text, eco.commission, eco.changeorder, c.statusName, em.code, eco.order_num, eco.flag, eco.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name, eco.ContractNum, eco.Tracking, eco.status, eco.tax, ea.campaign, ect.name, do.Name, eco.ArtworkRate, ppn.name ";
            // The same five fragments are spliced as in the division variant, minus the division
            // condition.
            sqlstr = sqlstr.Replace("@camp_param_str", camp_param_str);
            sqlstr = sqlstr.Replace("@rep_param_str", rep_param_str);
            sqlstr = sqlstr.Replace("@slpayments", slpayments);
            sqlstr = sqlstr.Replace("@paymentmethodcondstr", paymentmethodcondstr);
            sqlstr = sqlstr.Replace("@repgroupcondstr", repgroupcondstr);

            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand
            {
                Connection = conn,
                CommandText = sqlstr
            };
            cmd.Parameters.AddWithValue("@year", (object)selected_year ?? DBNull.Value);
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// A wider order line export. It adds a fixed Report label, notes, lead source, category
        /// group, the rep's supervisor, customer id, and the mailing's year and month name taken
        /// from em.date. The mailing list is optional here, and there is no payment promotion
        /// column.
        /// </summary>
        private DataTable MakeCoversDetTemp1UnfNew(string selected_year, string mailings, string camp, string user, string sl_payments, int payment_method, int report_group)
        {
            var inParams = new List<SqlParameter>();
            string paymentmethodcondstr = "";
            if (payment_method == -99)
            {
                paymentmethodcondstr = "";
            }
            else
            {
                paymentmethodcondstr = " and eco.paymentmethodid = " + payment_method + " ";
            }

            string slpayments = " and eco.paymentdetail in(" + InListParameters(sl_payments, "slpay", inParams) + ") ";

            string camp_param_str = "";
            if (camp.Trim() != string.Empty)
            {
                camp_param_str = " and ea.campaign in (" + InListParameters(camp, "camp", inParams) + ") ";
            }

            string mailing_cond_str = "";
            // Here a blank mailings string removes the mailing filter, so all mailings for the
            // year are returned.
            if (mailings.Trim() != string.Empty)
            {
                mailing_cond_str = " and eco.mailing_id in (" + InListParameters(mailings, "mailing", inParams) + ") ";
            }

            string rep_param_str = "";
            if (user.Trim() != string.Empty)
            {
                rep_param_str = " and u.id in (" + InListParameters(user, "user", inParams) + ") ";
            }

            string repgroupcondstr = "";
            if (report_group == 0)
            {
                repgroupcondstr = " and ((eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) ";
            }
            else if (report_group == 1)
            {
                repgroupcondstr = " and ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'P' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or status is null) ";
            }
            else if (report_group == 2)
            {
                repgroupcondstr = " and eco.status = 'P' ";
            }
            else
            {
                repgroupcondstr = " and eco.status = 'C' ";
            }

            // The supervisor columns come from a second join on users through u.supervisorId, so a
            // rep without a supervisor yields NULL SuperID and SuperName. MailingMonth maps
            // MONTH(em.date) through a CASE, and its final else branch covers any month not
            // listed.
            string sqlstr = "select 'Covers report' as Report,  pm.Paymentmethod, (pt_text + '-' + ptd_text) as paytext, eco.franchise_rate, eco.commission, eco.changeorder as ChangeOrder, eco.notes, em.code,  Cast(eco.order_num as varchar(max)) As Order_Num, eco.ContractNum as contract_number, eco.Tracking, eco.status as Cnld, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname, \r\n" +
"sc.display as Lead,\r\n" +
"cg.display as Categ,u2.id as SuperID, u2.fname + ' ' + u2.lname as SuperName, cd.id as CustmNum, 'Envelope' as Publication,eco.datecreated as dateCreated, eco.datemod as DateModified,\r\n" +
"c.statusName, ec.Name, eco.rate, eco.tax,\r\n\r\n" +
"case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,\r\n" +
"case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) when eco.flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, \r\n" +
"case when eco.flag = 2 then ((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"when eco.flag = 0 then ((sum(isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"when eco.flag = 1 then ((sum(isnull(ea.circulation,0)) * eco.Rate) * eco.tax) / 100 \r\n" +
"end as HST,\r\n" +
"case when eco.flag = 2 then (sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) + (((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"when eco.flag = 0 then (sum(isnull(ea.circulationApt,0)) * eco.Rate) + (((sum(isnull(ea.circulationAPT,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"when eco.flag = 1 then (sum(isnull(ea.circulation,0)) * eco.Rate) + (((sum(isnull(ea.circulation,0)) * eco.Rate) * eco.tax) / 100) \r\n" +
"end as Total,\r\n\r\n" +
"Year(em.date) as MailingYear, case when MONTH(em.date) = 1 then  'January' \r\n" +
"when MONTH(em.date) = 2 then  'February' when MONTH(em.date) = 3 then  'March' \r\n" +
"when MONTH(em.date) = 4 then  'April' when MONTH(em.date) = 5 then  'May' \r\n" +
"when MONTH(em.date) = 6 then  'Jun' when MONTH(em.date) = 7 then  'Jul' \r\n" +
"when MONTH(em.date) = 8 then  'August' when MONTH(em.date) = 9 then  'September'  \r\n" +
"when MONTH(em.date) = 10 then  'October' when MONTH(em.date) = 11 then  'November' else 'December' end as MailingMonth,\r\n" +
"ea.campaign, cast(ect.Name as varchar(200)) as CoverType, cast(do.Name as varchar(200)) as designOpt, eco.ArtworkRate\r\n\r\n\r\n" +
"from envelope_cover_order eco\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join salesheader sh on sh.id = eco.header\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join contactdetails cd on cd.id =sh.lead_id\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join clientstatus c on c.statusId = cd.clientStatus\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n\r\n" +

"left join source sc on sc.id = cd.leadsource\r\n" +
"left join categorygroup cg on cg.id = cd.categorygroupid\r\n" +
"left join users u2 on u.supervisorId = u2.id\r\n\r\n" +

"left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\n" +
"left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n" +
"left join paymentMethod pm on pm.id = eco.paymentmethodid\r\n" +
"left join envelope_coverType ect on eco.coverType_id = ect.id\r\n" +
"left join designOptions do on eco.designOpt_id = do.ID\r\n\r\n\r\n" +

"where ea.Year = @year @mailing_cond_str @camp_param_str @rep_param_str @paystrparam @paymentmethodcondstr @repgroupcondstr "
+ " group by pm.paymentmethod,  ptd.ptd_text, pt.pt_text, eco.commission, eco.franchise_rate, eco.changeorder, eco.notes, eco.datecreated, eco.datemod, cd.id, u2.id, u2.fname, u2.lname, em.date, cg.display, sc.display, c.statusName, em.code, eco.flag, eco.order_num, eco.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name, eco.ContractNum, eco.Tracking, eco.status, eco.tax, ea.campaign, ect.name, do.Name, eco.ArtworkRate";
            // In this query the payment detail fragment goes into the token @paystrparam instead
            // of @slpayments.
            sqlstr = sqlstr.Replace("@mailing_cond_str", mailing_cond_str);
            sqlstr = sqlstr.Replace("@camp_param_str", camp_param_str);
            sqlstr = sqlstr.Replace("@rep_param_str", rep_param_str);
            sqlstr = sqlstr.Replace("@paystrparam", slpayments);
            sqlstr = sqlstr.Replace("@paymentmethodcondstr", paymentmethodcondstr);
            sqlstr = sqlstr.Replace("@repgroupcondstr", repgroupcondstr);

            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand
            {
                Connection = conn,
                CommandText = sqlstr
            };
            cmd.Parameters.AddWithValue("@year", (object)selected_year ?? DBNull.Value);
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            return dt;
        }
        /// <summary>
        /// Returns flyer docket rows for the given mailings and year. Each row carries the docket
        /// number, name, location, instructions and run number, with a DDD quantity summed by cover
        /// flag, plus fixed placeholder columns such as companyname 'ENVELOPE'.
        /// </summary>
        private DataTable MakeCoverFlyersNew(string mailings, string campaign, string year, string panels)
        {
            var inParams = new List<SqlParameter>();
            string panel_param_str = "";
            // Panels are compared with string.Empty without trimming, so a whitespace-only panels
            // string still produces a panel IN clause.
            if (panels != string.Empty)
            {
                panel_param_str = " and ea.panel in(" + InListParameters(panels, "panel", inParams) + ") ";
            }

            string camp_param_str = "";
            if (campaign.Trim() != string.Empty)
            {
                // Campaign is a single value bound to @campaign here, not a comma-separated list.
                camp_param_str = " and ea.campaign = @campaign ";
            }

            // The docket join matches on mailing, zone and @year, and the run number is then
            // looked up by docket. isnull shows a missing run number as an empty string. DDD sums
            // both circulations for flag 2, distinct circulation values for flag 1, and distinct
            // circulationAPT values for any other flag.
            string sqlstr = "select distinct 'A' as 'Flag', 'ENVELOPE' as companyname, '' as statusName, em.code, '' as Name, isnull(dr.runnumber,'') as RunNumber, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr\r\n" +
", case when eco.flag = 2 then sum((ea.circulation + ea.circulationAPT)) when eco.flag = 1 then sum(distinct ea.circulation) else sum(distinct ea.circulationAPT) end  as DDD\r\n" +
",'' as InHomeDate, '' as BPP_OR_CouponSingle\r\n " +

" from envelope_cover_order eco\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
"left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Zone = ea.zone and ecd.Year = @year left join DocketRunNumberQty dr on dr.Docket= ecd.DocketNum  where ea.Year = @year and eco.mailing_id in(" + InListParameters(mailings, "mailing", inParams) + ") @camp_param_str @panel_param_str group by em.code, dr.RunNumber, ecd.DocketNum, ecd.Name, ecd.Location, ecd.Instr, eco.flag";

            sqlstr = sqlstr.Replace("@camp_param_str", camp_param_str);
            sqlstr = sqlstr.Replace("@panel_param_str", panel_param_str);
            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sqlstr, conn);
            // @campaign is always bound. It only takes effect when the campaign fragment was
            // spliced in.
            cmd.Parameters.AddWithValue("@campaign", campaign);
            cmd.Parameters.AddWithValue("@year", (object)year ?? DBNull.Value);
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            return dt;
        }
        private DataTable MakeCoverFlyersNewFR(string mailings, string campaign, string year, string div, string panels)
        {
            var inParams = new List<SqlParameter>();
            string panel_param_str = "";
            if (panels != string.Empty)
            {
                panel_param_str = " and ea.panel in(" + InListParameters(panels, "panel", inParams) + ") ";
            }

            string frcondstr = " and ea.division = @div ";

            string camp_param_str = "";
            if (campaign.Trim() != string.Empty)
            {
                camp_param_str = " and ea.campaign = @campaign ";
            }

            string sqlstr = "select distinct 'A' as 'Flag', 'ENVELOPE' as companyname, '' as statusName, em.code, '' as Name,  isnull(dr.runnumber,'') as RunNumber, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr\r\n" +
", case when eco.flag = 2 then sum((ea.circulation + ea.circulationAPT)) when eco.flag = 1 then sum(distinct ea.circulation) else sum(distinct ea.circulationAPT) end  as DDD\r\n" +
",'' as InHomeDate, '' as BPP_OR_CouponSingle\r\n " +

" from envelope_cover_order eco\r\n" +
"left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
"left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
"left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
"left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
"left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Zone = ea.zone and ecd.Year = @year left join DocketRunNumberQty dr on dr.Docket= ecd.DocketNum  where ea.Year = @year and eco.mailing_id in(" + InListParameters(mailings, "mailing", inParams) + ") @camp_param_str @panel_param_str @frcondstr group by em.code, dr.RunNumber, ecd.DocketNum, ecd.Name, ecd.Location, ecd.Instr, eco.flag";

            sqlstr = sqlstr.Replace("@camp_param_str", camp_param_str);
            sqlstr = sqlstr.Replace("@frcondstr", frcondstr);
            sqlstr = sqlstr.Replace("@panel_param_str", panel_param_str);
            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sqlstr, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign);
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            cmd.Parameters.AddWithValue("@year", (object)year ?? DBNull.Value);
            cmd.Parameters.AddRange(inParams.ToArray());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            return dt;
        }

        private static string InListParameters(string list, string name, List<SqlParameter> parameters)
        {
            var values = new List<object>();
            var current = new StringBuilder();
            bool quoted = false, inQuote = false;
            // A null list is treated as empty, which yields no parameters and an empty return
            // string.
            string text = list ?? string.Empty;
            // The loop runs one step past the last character, so the final item is flushed at i ==
            // text.Length without a trailing comma.
            for (int i = 0; i <= text.Length; i++)
            {
                // A comma only ends an item outside quotes. An unterminated quote therefore
                // swallows the rest of the list as one item, so "'a,b" gives the single string
                // "a,b".
                if (i == text.Length || (!inQuote && text[i] == ','))
                {
                    string item = current.ToString();
                    // A quoted item is kept exactly as written, including spaces and empty text. A
                    // quoted "12" stays the string "12" rather than becoming an int.
                    if (quoted)
                        values.Add(item);
                    else if (item.Trim().Length > 0)
                        values.Add(int.TryParse(item.Trim(), out int n) ? (object)n : item.Trim());
                    // Reset for the next item. inQuote is already false here, because a comma only
                    // reaches this branch outside quotes.
                    current.Clear();
                    quoted = false;
                    continue;
                }
                char c = text[i];
                if (inQuote)
                {
                    // Inside quotes, a doubled quote appends one quote and skips the second. A
                    // single quote closes the item.
                    if (c != '\'')
                        current.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '\'')
                    {
                        current.Append(c);
                        i++;
                    }
                    else
                        inQuote = false;
                }
                else if (c == '\'')
                {
                    // An opening quote discards any unquoted text gathered before it, so in x'y'
                    // only y is kept.
                    current.Clear();
                    quoted = inQuote = true;
                }
                else if (!quoted)
                {
                    current.Append(c);
                }
            }

            var names = new List<string>();
            foreach (var value in values)
            {
                // The suffix is the list's current count, not a per-name counter. Calls that share
                // one list therefore never produce the same name, even when they use different
                // prefixes.
                string paramName = "@" + name + parameters.Count;
                parameters.Add(new SqlParameter(paramName, value));
                names.Add(paramName);
            }
            // With no values this returns an empty string, which leaves an empty IN () in the
            // caller's SQL.
            return string.Join(", ", names);
        }
        #endregion
    }
}
