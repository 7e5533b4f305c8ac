/*
 * Builds sales-by-rep summaries in SQL Server from magazine sales details and envelope orders,
 * keyed by sales rep. GetSalesByRepSumData2New puts up to three SELECT blocks (magazine flag 'M',
 * envelope flag 'E', envelope covers also 'E') into one UNION ALL query. It runs that query
 * through FillTable and appends per-rep, per-flag total rows to the returned table.
 * GetSalesByRepSumData2 and GetSalesByRepSumData1 return null and write their results into the
 * salesbyreptablestot table instead, through FillMagPart and, for the latter, UpdateByGramdTotal.
 * Every query opens its own SqlConnection from the shared m_conn_str. List filters become command
 * parameters through AddInListParameters or AddListParameters, while most other values are spliced
 * into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;



using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{ 
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one row per Flag, REP, RepSt, repname and Publ with the summed amount in KKK,
        /// followed by total rows. mag_only keeps only the magazine block. env_only keeps only the
        /// envelope block. With neither set, both blocks are joined. The covers block is added when
        /// incl_covers is set and mag_only is not. reps_str and camps_str must be non-null, because
        /// both are trimmed below.
        /// </summary>
        public DataTable GetSalesByRepSumData2New(
            bool incl_covers,
            int year,
            bool mag_only,
            bool env_only,
            bool is_all_dates,
            bool inclem,
            string m_env,
            string reps_str,
            string publ_str,
            string camps_str,
            string start_date,
            string end_date,
            bool is_solo_included,
            bool solo_only,
            string sl_payment)
        {
            // All list parameters are added to this one command, so every sub-query that uses them
            // must end up in this command's text.
            SqlCommand cmd = new SqlCommand() { Connection = new SqlConnection(m_conn_str) };
            // Each helper adds its parameters to cmd once and returns the placeholder text for an
            // IN (...) list, and that text is reused by every block below.
            string env_params = AddInListParameters(cmd, "@mailing", m_env);
            string reps_params = AddInListParameters(cmd, "@rep", reps_str);
            // Campaigns go through AddListParameters, unlike the other lists, and the returned
            // text is likewise placed inside IN (...).
            string camps_params = AddListParameters(cmd, "@camp", camps_str);
            string pay_params = AddInListParameters(cmd, "@pay", sl_payment);
            // An empty sql_3 means the covers block is left out; the check before the final UNION
            // ALL relies on this.
            string sql_3 = "";
            // Covers count as envelope business, so they are skipped when only magazines are
            // requested.
            if (!mag_only && incl_covers)
            {
                string env_ms = m_env;
                string mail_cncl_par_str = "";
                // m_env is trimmed here, so it must not be null. A blank value means no mailing
                // filter.
                if (env_ms.Trim() == string.Empty)
                {
                    mail_cncl_par_str = "";
                }
                else
                {
                    mail_cncl_par_str = " and eco.mailing_id in (" + env_params + ") ";
                }



                sql_3 = "";
                // The covers rows carry flag 'E', so the totals loop adds them into the same
                // envelope total as the envelope rows.
                sql_3 += @"select   
'E' as Flag,u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt
, (u.fname + ' ' +  u.lname) as repname, (ea.campaign ";

                // With inclem, the mailing code is appended to the campaign. For example, campaign
                // Spring with code A1 gives Publ "Spring(A1)".
                if (inclem)
                {
                    sql_3 += " + '(' + em.code + ')'";
                }

                // The amount is circulation times rate, summed per group. The alias subtotal does
                // not matter: in a UNION ALL the column names come from the first SELECT, and this
                // block is always placed after at least one other block.
                sql_3 += @") as Publ, sum(ea.circulation*eco.rate) as subtotal
from envelope_cover_order eco
left join envelope_mailing em on em.id = eco.mailing_id
left join salesheader sh on sh.id = eco.header
left join users u on u.id = sh.assignedto
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.id
left join envelope_area ea on ea.id = ecoa.ZoneID
where ";

                if (!is_all_dates)
                {
                    // The created date is turned into text in style 111 (yyyy/mm/dd) and compared
                    // as a string. start_date and end_date must use the same layout for the range
                    // to work. Embedded single quotes are doubled, and a null date becomes an
                    // empty string.
                    sql_3 = sql_3 + " CONVERT(varchar(10), eco.datecreated, 111) between '" + (start_date ?? "").Replace("'", "''") + "' and '" + (end_date ?? "").Replace("'", "''") + "' and ";
                }



                // @mailingsparam_str is a text marker, not a SQL parameter. It is replaced below
                // with the mailing clause, or with nothing.
                sql_3 += " eco.status <> 'P' and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' @mailingsparam_str";
                // The year filter is always applied to covers, even when a date range is also
                // given.
                sql_3 = sql_3 + " and ea.Year = " + year.ToString();
                // A null or empty reps_str means every rep is included in the covers block.
                if (reps_str != null && reps_str != "")
                {
                    sql_3 = sql_3 + " and u.id in (" + reps_params + ") ";
                }

                if (camps_str != null && camps_str != "")
                {
                    sql_3 = sql_3 + " and ea.campaign in (" + camps_params + ") ";
                }

                // Only cover orders with a positive subtotal are counted.
                sql_3 += " and eco.subtotal > 0 ";
                sql_3 = sql_3.Replace("@mailingsparam_str", mail_cncl_par_str);
                // em.code is in the GROUP BY so that, with inclem, each mailing code gets its own
                // Publ row.
                sql_3 += " GROUP BY u.shortname, u.active, u.fname, u.lname, ea.campaign, em.code ";
            }







            // The payment-detail filter on sd.paymenttypedetail_id is always added to the magazine
            // block, whatever sl_payment holds.
            string pay_det_str = " and sd.paymenttypedetail_id in(" + pay_params + ") ";
            //magazines -----------------------------------------
            string sql_esche = "";
            string sql_1 = "";
            string where_res = "";
            string sql = "";
            // When no reps are given, u.id <> -100 is used. In SQL, a null u.id compared with <>
            // gives unknown, so rows with no assigned user are still left out.
            if (reps_str.Trim() == string.Empty)
            {
                where_res = " and u.id <> -100 ";
            }
            else
            {
                where_res = " and u.id in (" + reps_params + ")";
            }



            // The magazine block keeps rows with a rep shortname and no contract cancellation
            // (empty or null). Publ is built from publication, mailing group name, trimmed release
            // month and mailing year, joined by dashes.
            sql_1 = "select 'M' as Flag,u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, (u.fname + ' ' +  u.lname) as repname, (pub.shortname + '-' + mg.mailingName + '-' +  RTRIM(rs.release_month) + '-' + CAST(rs.Mailingyear as varchar(4))) as Publ, sum(sd.subtotal) as KKK from salesdetails sd\r\n" +
"left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join releaseschedule rs on rs.id = sd.release_id\r\n" +
"left join publications pub on pub.id = rs.publication_id\r\n" +
"left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup\r\n" +
                @"                where  u.shortname is not  null and (sd.contractCanceled = '' or sd.contractCanceled is null) ";

            if (!is_all_dates)
            {
                // '@startdate' and '@enddate' are text markers filled in further down, already
                // inside quotes. entry_date is compared directly, without the style-111 conversion
                // used for envelopes.
                sql_1 += " and sd.entry_date between '@startdate' and '@enddate' ";
            }

            // Unlike the envelope and covers blocks, the magazine year filter is applied only when
            // year is positive.
            if (year > 0)
            {
                sql_1 = sql_1 + " and rs.mailingYear = " + year.ToString();
            }

            // Only an empty string skips the publication filter; the filter matches
            // rs.mailingGroup.
            if (publ_str != "")
            {
                sql_1 += " and rs.mailingGroup in(@publstr)";
            }

            // The three markers are swapped for the rep clause and the payment clause below. Each
            // substituted fragment begins with a space, which keeps it apart from the preceding
            // text.
            sql_1 += @" @whereres @paymentparamstr
                group by u.shortname, u.fname, u.lname, pub.shortname,rs.release_month, rs.mailingYear,mg.mailingName,u.active";

            // These Replace calls are plain text substitutions on the SQL string. They happen
            // before the command runs, so only the parameters added through cmd reach SQL Server
            // as parameters.
            sql_1 = sql_1.Replace("@startdate", (start_date ?? "").Replace("'", "''"));
            sql_1 = sql_1.Replace("@enddate", (end_date ?? "").Replace("'", "''"));
            sql_1 = sql_1.Replace("@whereres", where_res);
            if (publ_str != "")
            {
                // The publication parameters are added to cmd only when the filter is used, so
                // they exist only if the @publstr marker is present.
                sql_1 = sql_1.Replace("@publstr", AddInListParameters(cmd, "@publ", publ_str));
            }
            sql_1 = sql_1.Replace("@paymentparamstr", pay_det_str);





            string sql_2 = "";

            // The same @pay parameters are reused. The payment clause now targets eo.paymentdetail
            // for the envelope block.
            pay_det_str = " and eo.paymentdetail IN(" + pay_params + ") ";


            //environment part 1 included--------------------------------------
            string camp_str = "";
            string rep_str = "";
            string where_env_m_str = "";
            // Unlike the covers block, this check does not trim m_env.
            if (m_env == string.Empty)
            {
                where_env_m_str = "";
            }
            else
            {
                where_env_m_str = " and eo.mailing_id in(" + env_params + ") ";
            }

            // Campaign rules for the envelope block. No campaigns plus solo_only keeps only rows
            // with no campaign. Campaigns without is_solo_included keep only those campaigns.
            // Campaigns with is_solo_included keep those campaigns plus rows with no campaign.
            if (camps_str.Trim() == string.Empty)
            {
                if (solo_only)
                {
                    camp_str = " and ea.campaign is null ";
                }
                else
                {
                    camp_str = "";
                }
            }
            else
            {
                if (!is_solo_included)
                {
                    camp_str = " and ea.campaign in (" + camps_params + ") ";
                }
                else
                {
                    camp_str = " and (ea.campaign in (" + camps_params + ") or ea.campaign is null) ";
                }
            }
            // Same rep rule as the magazine block: an empty list still drops rows that have no
            // assigned user.
            if (reps_str.Trim() == string.Empty)
            {
                rep_str = " and u.id <> -100 ";
            }
            else
            {
                rep_str = " and u.id in (" + reps_params + ") ";
            }

            // There are four variants, chosen by inclem and is_all_dates. The dated variants
            // filter on the order's created date. The all-dates variants filter on em.mailingyear
            // = year instead, so year has no effect when a date range is used.
            if (!inclem)
            {
                if (!is_all_dates)
                {
                    // The amount depends on the campaign. With a campaign, it is the sum of rate
                    // times both area quantities, plus the solo and print-only charges added once
                    // per group. For example, rate 0.5 with quantities 100 and 20 gives 60, and
                    // solo 10 at rate 2 adds 20, so 80. With no campaign, only solo and print-only
                    // charges are summed. Such rows show as 'PO-Solo'. The "--" line is an SQL
                    // comment that ends at its own \r\n, so the next line's else is the one in
                    // effect.
                    sql_2 = "select 'E' as Flag, u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, (u.fname + ' ' + u.lname) as repname, case when ea.campaign is null then 'PO-Solo' else ea.campaign  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) \r\n" +
"--else sum(eo.SubTotal)  end  as KKK  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as KKK  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"where CONVERT(varchar(10), eo.date_created, 111) between '@startdate' and '@enddate' and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'\r\n" +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only, u.shortname, u.fname, u.lname, ea.campaign, eo.status,u.active ";

                }
                else
                {
                    // eo.solo, the rates and eo.print_only are in the GROUP BY, which lets them be
                    // used outside the aggregate in the CASE.
                    sql_2 = "select 'E' as Flag, u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, (u.fname + ' ' + u.lname) as repname, case when ea.campaign is null then 'PO-Solo' else ea.campaign  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) \r\n" +
"--else sum(eo.SubTotal)  end  as SubT  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as KKK  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"where  eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'" +
"  and em.mailingyear = " + year.ToString() +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only,  u.shortname, u.fname, u.lname, ea.campaign, eo.status,u.active ";

                }
            }
            else
            {
                if (!is_all_dates)
                {
                    // These variants join envelope_mailing so that em.code can be appended to
                    // Publ, for example "PO-Solo(A1)". em.code is added to the GROUP BY to match.
                    sql_2 = "select 'E' as Flag, u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, (u.fname + ' ' + u.lname) as repname, case when ea.campaign is null then ('PO-Solo' + '('+ em.code) + ')' else (ea.campaign + '(' + em.code + ')')  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0))\r\n" +
"--else sum(eo.SubTotal)  end  as KKK  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as KKK  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"where CONVERT(varchar(10), eo.date_created, 111) between '@startdate' and '@enddate' and eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'      \r\n" +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only, u.shortname, u.fname, u.lname, em.code, ea.campaign, eo.status,u.active ";

                }
                else
                {
                    sql_2 = "select 'E' as Flag, u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, (u.fname + ' ' + u.lname) as repname, case when ea.campaign is null then ('PO-Solo' + '('+ em.code) + ')' else (ea.campaign + '(' + em.code + ')')  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0))\r\n" +
"--else sum(eo.SubTotal)  end  as KKK  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as KKK  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"where  eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and em.mailingyear = " + year.ToString() +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only, u.shortname, u.fname, u.lname, em.code, ea.campaign, eo.status,u.active ";

                }
            }


            // The date markers sit inside quotes in the dated templates. In the all-dates
            // templates they are absent and these two replacements change nothing.
            sql_2 = sql_2.Replace("@startdate", (start_date ?? "").Replace("'", "''"));
            sql_2 = sql_2.Replace("@enddate", (end_date ?? "").Replace("'", "''"));
            sql_2 = sql_2.Replace("@wherecamp", camp_str);
            sql_2 = sql_2.Replace("@whererep", rep_str);
            sql_2 = sql_2.Replace("@whereenvm", where_env_m_str);
            sql_2 = sql_2.Replace("@paymentparamstr", pay_det_str);



            // The outer query sums KKK again across the union. So a covers row and an envelope row
            // with the same Flag, rep and Publ text are merged into a single row.
            sql = "SELECT     Flag, REP, RepSt, repname, Publ, SUM(KKK) AS KKK\r\n"
 + "                FROM (";

            // If both mag_only and env_only are set, mag_only wins and only the magazine block
            // runs.
            if (mag_only)
            {
                sql += sql_1;
            }
            else
            {
                if (env_only)
                {
                    sql += sql_2;
                }
                else
                {
                    sql = sql + sql_1 + " UNION ALL " + sql_2;
                }

            }

            // The covers block is always appended last, after the magazine and/or envelope blocks.
            if (sql_3 != "")
            {
                sql = sql + " UNION ALL " + sql_3;
            }

            sql += @") AS derivedtbl_1
                GROUP BY Flag, REP, RepSt, repname, Publ";
            // The rows are sorted by flag, so all 'E' rows come before all 'M' rows. The total
            // rows added later are appended after this sorted set.
            sql += " order by Flag, Publ, REP ";

            cmd.CommandText = sql;
            // FillTable runs the command with all parameters collected above and returns the
            // result rows.
            DataTable ttab = FillTable(cmd);

            // Builds one total per upper-cased REP and Flag pair. For example, rows for rep ab of
            // M 100, M 50 and E 30 give totals M 150 and E 30. RepName is taken from the first row
            // seen for each pair.
            List<ExtentionDataForSalesByRepSumData> tot_lst = new List<ExtentionDataForSalesByRepSumData>();
            for (int ii = 0; ii < ttab.Rows.Count; ii++)
            {
                DataRow R = ttab.Rows[ii];
                string cur_rep = R["REP"].ToString().ToUpper();
                string cur_flag = R["Flag"].ToString().ToUpper();
                string cur_repname = R["repname"].ToString().ToUpper();
                decimal curtot;
                curtot = 0;
                // A null or non-numeric KKK leaves curtot at 0, so that row adds nothing to its
                // total.
                decimal.TryParse(R["KKK"].ToString(), out curtot);
                bool founded = false;
                for (int jj = 0; jj < tot_lst.Count; jj++)
                {
                    ExtentionDataForSalesByRepSumData edt = tot_lst[jj];
                    // The search is linear over the totals found so far, and it stops at the first
                    // match.
                    if ((edt.REP == cur_rep) && (edt.Flag == cur_flag))
                    {
                        edt.Tot += curtot;
                        founded = true;
                        break;
                    }
                }
                if (!founded)
                {
                    ExtentionDataForSalesByRepSumData ned = new ExtentionDataForSalesByRepSumData();
                    ned.REP = cur_rep;
                    ned.RepName = cur_repname;
                    ned.Flag = cur_flag;
                    ned.Tot = curtot;
                    tot_lst.Add(ned);
                }
            }


            // The total rows are added to the returned table after the sorted data rows. Their REP
            // is upper-cased and their RepSt is left empty.
            foreach (ExtentionDataForSalesByRepSumData edt in tot_lst)
            {
                DataRow nr = ttab.NewRow();
                nr["REP"] = edt.REP;
                nr["repname"] = edt.RepName;
                // "Total" stays only for a flag other than M or E.
                nr["Publ"] = "Total";
                if (edt.Flag == "M")
                {
                    nr["Publ"] = "Mag.Total";
                }
                else
                {
                    if (edt.Flag == "E")
                    {
                        nr["Publ"] = "Env.Total";
                    }
                }
                nr["KKK"] = edt.Tot;
                nr["Flag"] = edt.Flag;
                ttab.Rows.Add(nr);
            }



            
            return ttab;
        }


        /// <summary>
        /// Writes its results into salesbyreptablestot and returns null. Covers are handled first,
        /// because GetEnvPart1's covers path reads CoversPartTable through GetSpecTable. reps_str
        /// and camps_str must be non-null for GetEnvPart1.
        /// </summary>
        public DataTable GetSalesByRepSumData2(
            bool incl_covers,
            int year,
            bool mag_only,
            bool env_only,
            bool is_all_dates,
            bool inclem,
            string env_m,
            string reps_str,
            string publ_str,
            string camps_str,
            string start_date,
            string end_date,
            bool solo_included,
            bool solo_only,
            string sl_payment)
        {
            if (incl_covers)
            {
                GetCoversSalesByRepMailings(
                    year,
                    reps_str,
                    camps_str,
                    start_date,
                    end_date,
                    is_all_dates,
                    inclem,
                    env_m,
                    sl_payment
                    );
            }


            
           

            // Runs before any rows are appended, so that the rows written by FillMagPart below
            // land in salesbyreptablestot after this step.
            DeleteComparingData("salesbyreptablestot");
            DataTable Mag_tab = null;
            DataTable Env_tab = null;


            // Mag_tab stays null under env_only. Each FillMagPart call below is guarded by the
            // same flag, so a null table is never passed in.
            if (!env_only)
            {

                Mag_tab = GetMagPart1(
                    is_all_dates,
                        reps_str,
                        publ_str,
                        start_date,
                        end_date,
                        sl_payment  
                    );
            }

            if (!mag_only)
            {
                // incl_covers is passed on so that the envelope rows are written into
                // CoversPartTable1 and then merged with CoversPartTable.
                Env_tab = GetEnvPart1(
                    incl_covers,
                        year,
                        is_all_dates,
                        inclem,
                        env_m,
                        reps_str,
                        camps_str,
                        start_date,
                        end_date,
                        solo_included,
                        solo_only,
                        sl_payment
                    );
            }






            // FillMagPart is used for both parts. Both tables expose the columns Publ, shortname,
            // UName, SubT and Flag that it reads.
            if (!env_only)
            {
                FillMagPart(Mag_tab);
                
            }
            if (!mag_only)
            {
                FillMagPart(Env_tab);
            }


            // The output is the rows written to salesbyreptablestot, not the return value.
            return null;
        }

        /// <summary>
        /// Same flow as GetSalesByRepSumData2, except that both parts always run and grand totals
        /// are added at the end. A non-blank div switches the magazine part to GetMagPartFR. div
        /// must be non-null because it is trimmed.
        /// </summary>
        public DataTable GetSalesByRepSumData1(
            int year,
            string reps_str,
            string publ_str,
            string camps_str,
            string start_date,
            string end_date,
            bool solo_included,
            bool solo_only,
            bool all_dates,
            bool covers_incl,
            string sl_payment,
            string div)
        {
            if (covers_incl)
            {
                GetCoversSalesByRepPubl(year,
                    reps_str,
                    camps_str,
                    start_date,
                    end_date,
                    all_dates,
                    sl_payment
                    );
            }

            DeleteComparingData("salesbyreptablestot");



            DataTable Mag_tab;
            if (div.Trim() == string.Empty)
            {
                Mag_tab = GetMagPart(
                    year,
                        reps_str,
                    publ_str,
                    start_date,
                    end_date,
                    all_dates,
                    sl_payment
                    );
            }
            else
            {
                Mag_tab = GetMagPartFR(
                    year,
                       reps_str,
                   publ_str,
                   start_date,
                   end_date,
                   all_dates,
                   sl_payment,
                   div
                   );
            }
            DataTable Env_tab = GetEnvPart(
                year,
                reps_str,
                camps_str,
                start_date,
                end_date,
                solo_included,
                solo_only,
                all_dates,
                covers_incl,
                sl_payment
                );

            {
                // These bare blocks only group statements. Both appends always run, magazine rows
                // first.
                FillMagPart(Mag_tab);
            }
            {
                FillMagPart(Env_tab);
            }

            // The grand totals must be read after both parts are written, because they are summed
            // from the total rows already stored in salesbyreptablestot.
            DataTable gr_tot = GetGrandTotal();
            UpdateByGramdTotal(gr_tot);






            return null;

        }

        /// <summary>
        /// Loads the whole salesbyreptablestot table into a DataSet to get its schema. It then adds
        /// one row per source row with Name "ZZGrand" and Flag "ME", and the adapter inserts them.
        /// </summary>
        private void UpdateByGramdTotal(DataTable dt_source)
        {
            string sql = "select * from salesbyreptablestot";
            DataTable dt = new DataTable();


            SqlConnection conn = new SqlConnection(m_conn_str);
            // SqlDataAdapter.Fill opens and closes the closed connection by itself, so no explicit
            // Open is needed.
            SqlDataAdapter dapt = new SqlDataAdapter(new SqlCommand(sql, conn));
            DataSet KDS = new DataSet();
            dapt.Fill(KDS, "salesbyreptablestot");

            // The builder must exist before Update, because it supplies the INSERT command for the
            // new rows.
            SqlCommandBuilder cmd_updt_ins_del_commands = new SqlCommandBuilder(dapt);

            for (int ii = 0; ii < dt_source.Rows.Count; ii++)
            {
                DataRow curr_R = KDS.Tables["salesbyreptablestot"].NewRow();
                curr_R["Name"] = "ZZGrand";
                curr_R["REP"] = dt_source.Rows[ii]["rep"].ToString();
                curr_R["REPNAME"] = dt_source.Rows[ii]["repname"].ToString();
                decimal c_subt;
                c_subt = 0;
                try
                {
                    // A null Grand becomes an empty string, the conversion throws, and the catch
                    // stores 0.
                    c_subt = Convert.ToDecimal(dt_source.Rows[ii]["Grand"].ToString());
                }
                catch
                {
                    c_subt = 0;
                }
                curr_R["SubTotal"] = c_subt;
                curr_R["Flag"] = "ME";
                KDS.Tables["salesbyreptablestot"].Rows.Add(curr_R);
            }
            // Only the newly added rows are sent. The rows loaded by Fill are unchanged, so they
            // produce no statements.
            dapt.Update(KDS, "salesbyreptablestot");
        }

        /// <summary>
        /// Sums subtotal per rep over the total rows named aztotal or zxtotal. GetEnvPart1 stores
        /// its envelope totals as "ZXTotal", so matching them here relies on a case-insensitive
        /// collation.
        /// </summary>
        private DataTable GetGrandTotal()
        {
            string sql = "select REP, repname, sum(subtotal) as Grand from salesbyreptablestot\r\n" +
"            where Name = 'aztotal' or Name = 'zxtotal' group by REP, REPNAME";
            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dapt = new SqlDataAdapter(new SqlCommand(sql, conn));
            dapt.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Drops the first character of Name for display, for example "ZPO-Solo" becomes "PO-Solo"
        /// and "ZZGrand" becomes "ZGrand". It still orders by the full stored name, so the prefixes
        /// control the row order.
        /// </summary>
        private DataTable GetGetSalesByRepSumDataFinal()
        {
            string sql = "select Flag, REP, repname, substring(name, 2,LEN(name)) as Name, sum(subtotal) as KKK\r\n" +
                "                  from salesbyreptablestot group by rep,repname, name,Flag order by name";
            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dapt = new SqlDataAdapter(new SqlCommand(sql, conn));
            dapt.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Appends every row of dt_source to salesbyreptablestot. Publ becomes Name, shortname
        /// becomes REP, UName becomes REPNAME, and SubT becomes SubTotal. A SubT that cannot be
        /// converted is stored as 0. dt_source must not be null.
        /// </summary>
        private void FillMagPart(DataTable dt_source)
        {
            string sql = "select * from salesbyreptablestot";
            DataTable dt = new DataTable();


            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dapt = new SqlDataAdapter(new SqlCommand(sql, conn));
            DataSet KDS = new DataSet();
            dapt.Fill(KDS, "salesbyreptablestot");

            SqlCommandBuilder cmd_updt_ins_del_commands = new SqlCommandBuilder(dapt);

            for (int ii = 0; ii < dt_source.Rows.Count; ii++)
            {
                DataRow curr_R = KDS.Tables["salesbyreptablestot"].NewRow();
                // DataRow lookups by column name are not case-sensitive. That lets the lower-case
                // publ and flag columns from GetSpecTable be read here as Publ and Flag.
                curr_R["Name"] = dt_source.Rows[ii]["Publ"].ToString();
                curr_R["REP"] = dt_source.Rows[ii]["shortname"].ToString();
                curr_R["REPNAME"] = dt_source.Rows[ii]["UName"].ToString();
                decimal c_subt;
                c_subt = 0;
                try
                {
                    c_subt = Convert.ToDecimal(dt_source.Rows[ii]["SubT"].ToString());
                }catch
                {
                    c_subt = 0;
                }
                curr_R["SubTotal"] = c_subt;
                curr_R["Flag"] = dt_source.Rows[ii]["Flag"].ToString();
                KDS.Tables["salesbyreptablestot"].Rows.Add(curr_R);
            }
            dapt.Update(KDS, "salesbyreptablestot");
        }

        /// <summary>
        /// Envelope part for the salesbyreptablestot flow. Publ gets a 'Z' prefix, and a "ZXTotal"
        /// row per rep is appended. With incl_covers, the query writes into CoversPartTable1
        /// instead of returning rows, and the result is then read back merged with CoversPartTable.
        /// </summary>
        private DataTable GetEnvPart1(
            bool incl_covers,
            int year,
            bool is_all_dates,
            bool inclem,
            string m_env,
            string reps_str,
            string camps_str,
            string start_date,
            string end_date,
            bool is_solo_included,
            bool solo_only,
            string sl_payment)
        {
            

            // The connection is attached further down, after all list parameters have been added
            // to this command.
            SqlCommand cmd = new SqlCommand();
            string pay_det_str = " and eo.paymentdetail IN("+AddInListParameters(cmd, "@pay", sl_payment)+") ";




            string into_str = "";
            if (incl_covers)
            {
                // SELECT ... INTO creates CoversPartTable1, so that table must not already exist
                // when this runs.
                into_str = " into CoversPartTable1 ";
            }
            else
            {
                into_str = "";
            }
            string sql = "";
            string camp_str = "";
            string rep_str = "";
            string where_env_m_str = "";
            //environment part 1 included--------------------------------------
            if (m_env == string.Empty)
            {
                where_env_m_str = "";
            }
            else
            {
                where_env_m_str = " and eo.mailing_id in(" + AddInListParameters(cmd, "@mailing", m_env) + ") ";
            }
 
            if (camps_str.Trim() == string.Empty)
            {
                if (solo_only)
                {
                    camp_str = " and ea.campaign is null ";
                }
                else
                {
                    camp_str = "";
                }
            }
            else
            {
                if (!is_solo_included)
                {
                    camp_str = " and ea.campaign in (" + AddListParameters(cmd, "@camp", camps_str) + ") ";
                }
                else
                {
                    camp_str = " and (ea.campaign in (" + AddListParameters(cmd, "@camp", camps_str) + ") or ea.campaign is null) ";
                }
            }
            // An empty rep list keeps every assigned rep, but still drops rows that have no
            // assigned user.
            if (reps_str.Trim() == string.Empty)
            {
                rep_str = " and u.id <> -100 ";
            }
            else
            {
                rep_str = " and u.id in (" + AddInListParameters(cmd, "@rep", reps_str) + ") ";
            }

            if (!inclem)
            {         
                if (!is_all_dates)
                {
                    // @startdate and @enddate here are real parameters, added further down. They
                    // are compared with the created date as style-111 text, so they should be in
                    // yyyy/mm/dd form. A null date becomes DBNULL, and then no rows match. The
                    // ORDER BY on shortname is required by the run-grouping totals loop below.
                    sql = "select 'E' as Flag, u.shortname, (u.fname + ' ' + u.lname) as UName, case when ea.campaign is null then 'ZPO-Solo' else 'Z'+ea.campaign  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) \r\n" +
"--else sum(eo.SubTotal)  end  as SubT @intoparam  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as SubT @intoparam  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"where CONVERT(varchar(10), eo.date_created, 111) between @startdate and @enddate and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'\r\n" +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only, u.shortname, u.fname, u.lname, ea.campaign, eo.status order by u.shortname, ea.campaign ";



                }
                else
                {
                    // The all-dates variant filters on em.mailingyear instead of a date range. The
                    // substituted fragments each start with a space, which keeps them apart from
                    // the year value.
                    sql = "select 'E' as Flag, u.shortname, (u.fname + ' ' + u.lname) as UName, case when ea.campaign is null then 'ZPO-Solo' else 'Z'+ea.campaign  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) \r\n" +
"--else sum(eo.SubTotal)  end  as SubT @intoparam  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as SubT @intoparam  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"where  eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'" +
"  and em.mailingyear = " + year.ToString() +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only,  u.shortname, u.fname, u.lname, ea.campaign, eo.status order by u.shortname, ea.campaign ";


                }


            }
            else
            {

				
               
                if (!is_all_dates)
                {
                    // With inclem, the mailing code is appended inside the Z-prefixed Publ, for
                    // example "ZSpring(A1)". em.code joins the GROUP BY.
                    sql = "select 'E' as Flag, u.shortname, (u.fname + ' ' + u.lname) as UName, case when ea.campaign is null then ('ZPO-Solo' + '('+ em.code) + ')' else ('Z'+ea.campaign + '(' + em.code + ')')  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0))\r\n" +
"--else sum(eo.SubTotal)  end  as SubT  @intoparam from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as SubT @intoparam  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"where CONVERT(varchar(10), eo.date_created, 111) between @startdate and @enddate and eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'      \r\n" +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only, u.shortname, u.fname, u.lname, em.code, ea.campaign, eo.status order by u.shortname, ea.campaign ";


                }
                else
                {
                    sql = "select 'E' as Flag, u.shortname, (u.fname + ' ' + u.lname) as UName, case when ea.campaign is null then ('ZPO-Solo' + '('+ em.code) + ')' else ('Z'+ea.campaign + '(' + em.code + ')')  end as Publ, case when ea.campaign is not null \r\n" +
"then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0))\r\n" +
"--else sum(eo.SubTotal)  end  as SubT @intoparam  from envelope_order eo\r\n" +
"else sum((eo.solo * eo.rate_solo) + (eo.print_only * eo.rate_po))  end  as SubT @intoparam  from envelope_order eo\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"where  eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'" +
" and em.mailingyear = " + year.ToString() +
"@wherecamp @whererep @whereenvm @paymentparamstr  group by eo.solo, eo.rate_solo, eo.rate_po, eo.print_only, u.shortname, u.fname, u.lname, em.code, ea.campaign, eo.status order by u.shortname, ea.campaign ";


                }
            }




            // Only text markers are replaced here. The date values go to SQL Server as parameters.
            sql = sql.Replace("@wherecamp", camp_str);
            sql = sql.Replace("@whererep", rep_str);
            sql = sql.Replace("@whereenvm", where_env_m_str);
            // An empty into_str leaves a plain SELECT that returns rows into dt.
            sql = sql.Replace("@intoparam", into_str);
            sql = sql.Replace("@paymentparamstr", pay_det_str);



            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = sql;
            cmd.Connection = conn;
            // These date parameters are added for every variant, including the all-dates ones that
            // do not use them.
            cmd.Parameters.AddWithValue("@startdate", (object)start_date ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@enddate", (object)end_date ?? DBNull.Value);
            SqlDataAdapter dapt = new SqlDataAdapter(cmd);
            // With incl_covers, this Fill receives no rows, because the SELECT writes into
            // CoversPartTable1.
            dapt.Fill(dt);







            if (incl_covers)
            {
                // Replaces the (empty) result with the merged covers data, grouped per flag, rep,
                // name and Publ.
                dt = GetSpecTable();
            }
            //env totals prt 1
            List<ExtentionDataForSalesByRepSumData> tot_lst = new List<ExtentionDataForSalesByRepSumData>();
            // Run-length grouping: consecutive rows with the same upper-cased shortname are summed
            // into one total. For example, rows ab 10, ab 5, cd 7 give ab 15 and cd 7. A rep whose
            // rows are not consecutive gets one total per run.
            int i = 0;
            while (i < dt.Rows.Count)
            {
                decimal cur_tot;
                cur_tot = 0;
                string cur_rep = dt.Rows[i]["shortname"].ToString().ToUpper();
                string cur_repname = dt.Rows[i]["UName"].ToString();
                ExtentionDataForSalesByRepSumData edt = new ExtentionDataForSalesByRepSumData();
                do
                {
                    decimal cur_val;
                    cur_val = 0;
                    try
                    {
                        // A null or unreadable SubT counts as 0.
                        cur_val = Convert.ToDecimal(dt.Rows[i]["SubT"].ToString());
                    }
                    catch
                    {
                        cur_val = 0;
                    }
                    cur_tot += cur_val;

                    i = i + 1;
                } while ((i != dt.Rows.Count) && ((dt.Rows[i]["shortname"].ToString().ToUpper() == cur_rep) && (i < dt.Rows.Count)));
                edt.REP = cur_rep;
                edt.RepName = cur_repname;
                edt.Tot = cur_tot;
                tot_lst.Add(edt);
            }


            // The total rows are added only to this DataTable. They reach the database later
            // through FillMagPart, where GetGrandTotal finds them by name.
            foreach (ExtentionDataForSalesByRepSumData edt in tot_lst)
            {

                DataRow nr = dt.NewRow();
                nr["shortname"] = edt.REP;
                nr["UName"] = edt.RepName;
                // "ZXTotal" sorts after "ZPO-Solo" and after 'Z' campaigns that begin with a
                // letter before X.
                nr["Publ"] = "ZXTotal";
                nr["SubT"] = edt.Tot;
                nr["Flag"] = "E";
                dt.Rows.Add(nr);

            }



            return dt;
        }

        /// <summary>
        /// Merges the two covers tables with UNION ALL and sums subt per flag, shortname, UName and
        /// publ. Both tables must exist and have these columns.
        /// </summary>
        private DataTable GetSpecTable()
        {
            string sql = @"select flag, shortname, UName, publ, sum(subt) as SubT from 
(select flag, shortname, UName, publ, subt from CoversPartTable union all
select flag, shortname, UName, publ, subt from CoversPartTable1) x group by flag, shortname, UName, publ";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            // A CommandTimeout of 0 lets the query run without a time limit.
            SqlDataAdapter dapt = new SqlDataAdapter(new SqlCommand(sql, conn) { CommandTimeout = 0 });
            dapt.Fill(dt);
            return dt;
        }



    }
}
