/*
 * Builds the per-rep sales tables for a sales-by-rep report: one method for envelope orders and
 * three variants for magazine sales details. Each method builds a SQL text from a template by
 * swapping @-named placeholders for filter fragments, then runs it through a SqlDataAdapter on a
 * new connection from m_conn_str. It then walks the returned rows, which the query orders by rep
 * shortname, and appends one subtotal row per rep. Filter lists go to AddInListParameters or
 * AddListParameters together with the shared command before its CommandText is set, and the start
 * and end dates are added as parameters afterwards. The queries produce shortname, UName, Publ,
 * SubT and Flag columns, with envelope rows flagged E and magazine rows M.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {        
        /// <summary>
        /// Returns envelope-order subtotals per rep and campaign, followed by one ZXTotal row per
        /// rep. An empty reps_str or camps_str adds no rep or campaign list match. all_dates swaps
        /// the date-range filter for a test on the mailing's year. With covers_incl, the query
        /// writes into CoversPartTable1 and the rows totalled are the ones GetSpecTable returns.
        /// </summary>
        private DataTable GetEnvPart(int year, string reps_str, string camps_str, string start_date, string end_date, bool is_solo_included, bool solo_only, bool all_dates, bool covers_incl, string sl_payment)
        {
            string sqlstr = "";

            // This one command receives every list parameter added below, so it must be the same
            // command that later gets the CommandText; a fresh command would not carry those
            // parameters.
            SqlCommand cmd1 = new SqlCommand();
            // The payment filter is always applied; the text the helper returns for sl_payment
            // becomes the body of the IN(...) clause.
            string paymentparamstr = " and eo.paymentdetail IN(" + AddInListParameters(cmd1, "@pay", sl_payment) + ") ";

            string intoparam = "";
            // SELECT ... INTO sends the result into CoversPartTable1 instead of back to the
            // adapter, so in this mode Fill gets no rows. SQL Server also requires that the target
            // table not exist yet.
            if(covers_incl)
            {
                intoparam = " into CoversPartTable1 ";
            }
            else
            {
                intoparam = "";
            }

            string wherecamp = "";
            string whererep = "";

            // With no campaigns listed, solo_only keeps only areas with no campaign; otherwise no
            // campaign condition is added. With campaigns listed, is_solo_included widens the
            // match so that null-campaign (solo) rows are also kept.
            if(camps_str.Trim() == string.Empty)
            {
                if (solo_only)
                {
                    wherecamp = " and ea.campaign is null ";
                }
                else
                {
                    wherecamp = "";
                }
            }
            else
            {
                if(!is_solo_included)
                {
                    wherecamp = " and ea.campaign in (" + AddListParameters(cmd1, "@camp", camps_str) + ") ";
                }
                else
                {
                    wherecamp = " and (ea.campaign in (" + AddListParameters(cmd1, "@camp", camps_str) + ") or ea.campaign is null) ";
                }
            }

            // An empty rep list still adds u.id <> -100. Because a comparison with NULL is never
            // true, this also drops orders whose header has no assigned user or no matching user
            // row.
            if (reps_str.Trim() == string.Empty)
            {
                whererep = " and u.id <> -100 ";
            }
            else
            {
                whererep = " and u.id in (" + AddInListParameters(cmd1, "@rep", reps_str) + ") ";
            }

            // In date mode, CONVERT style 111 renders the creation date as yyyy/mm/dd text and
            // BETWEEN compares it as text. Both bounds must therefore be passed in that same form,
            // and both are inclusive. A null bound is sent as NULL, and BETWEEN against NULL
            // matches no rows.
            if (!all_dates)
            {
                // Each result row is one rep, campaign and status group, so one rep and campaign
                // can give several rows. Campaign rows sum Rate times both area quantities; rows
                // with no campaign sum the order SubTotal and are labelled ZPO-Solo. The <> list
                // also drops null statuses. ORDER BY shortname keeps each rep's rows adjacent for
                // the totals loop.
                sqlstr = "select 'E' as Flag, u.shortname, (u.fname + ' ' + u.lname) as UName, case when ea.campaign is null then 'ZPO-Solo' else 'Z'+ea.campaign  end as Publ, case when ea.campaign is not null then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) else sum(eo.SubTotal)  end  as SubT @intoparam  from envelope_order eo\r\n" +
                         "left join salesheader sh on sh.id = eo.header_id\r\n" +
                         "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                         "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                         "left join users u on u.id = sh.assignedto\r\n" +
                         "where CONVERT(varchar(10), eo.date_created, 111) between @startdate and @enddate and eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'\r\n" +
                         "@wherecamp @whererep @paymentparamstr group by u.shortname, u.fname, u.lname, ea.campaign, eo.status\r\n" +
                         "order by u.shortname, ea.campaign ";

                // These @-names are text placeholders, not SQL parameters, and no parameter of
                // these names is added to cmd1. Each one must be replaced before the command runs.
                sqlstr = sqlstr.Replace("@wherecamp", wherecamp);
                sqlstr = sqlstr.Replace("@whererep", whererep);
                sqlstr = sqlstr.Replace("@intoparam", intoparam);
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);
            }
            else
            {
                // Year mode joins the mailing and filters on its mailingyear instead of the
                // creation date; the int year is written straight into the text.
                sqlstr = "select 'E' as Flag, u.shortname, (u.fname + ' ' + u.lname) as UName, case when ea.campaign is null then 'ZPO-Solo' else 'Z'+ea.campaign  end as Publ, case when ea.campaign is not null then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) else sum(eo.SubTotal)  end  as SubT @intoparam  from envelope_order eo\r\n" +
                         "left join salesheader sh on sh.id = eo.header_id\r\n" +
                         "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                         "left join envelope_area ea on ea.id = eoa.area_id\r\n" +                         
                         "left join users u on u.id = sh.assignedto\r\n" +
                         "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +

                         "where  eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and em.mailingyear = " + year.ToString() + " @wherecamp @whererep @paymentparamstr group by u.shortname, u.fname, u.lname, ea.campaign, eo.status order by u.shortname, ea.campaign ";
                sqlstr = sqlstr.Replace("@wherecamp", wherecamp);
                sqlstr = sqlstr.Replace("@whererep", whererep);
                sqlstr = sqlstr.Replace("@intoparam", intoparam);
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);
            }

            DataTable dt1 = null;

            dt1 = new DataTable();            
            // The connection starts closed; Fill opens it for the query and closes it again
            // afterwards.
            SqlConnection sqlConnec = new SqlConnection(m_conn_str);
            
            cmd1.CommandText = sqlstr;
            cmd1.Connection = sqlConnec;
            // A null bound is sent as DBNull.Value, so the parameter goes to the server as SQL
            // NULL rather than being left without a value.
            cmd1.Parameters.AddWithValue("@startdate", (object)start_date ?? DBNull.Value);
            cmd1.Parameters.AddWithValue("@enddate", (object)end_date ?? DBNull.Value);
            
            SqlDataAdapter da1 = new SqlDataAdapter(cmd1);
            

            // Fill creates the table's columns from the result set, so the column names used below
            // are the query's aliases.
            da1.Fill(dt1);

            // In covers mode, the rows to total come from GetSpecTable, and that table must have
            // shortname, UName, SubT, Publ and Flag columns for the loop and the new rows below.
            if (covers_incl)
            {
                dt1 = GetSpecTable();
            }

            List<ExtentionDataForSalesByRepSumData> sum_data = new List<ExtentionDataForSalesByRepSumData>();

            // Groups consecutive rows by upper-cased shortname and sums SubT per group. For
            // example, rows AB 100, ab 50 and CD 20 give AB 150 and CD 20. If another rep's row
            // sat between two rows of one rep, that rep would get two totals. The do-while always
            // consumes at least one row, so the outer loop ends, and an empty table gives no
            // totals.
            for (int i = 0; i < dt1.Rows.Count; )
            {
                decimal sum = 0;
                string cur_rep = dt1.Rows[i]["shortname"].ToString().ToUpper();
                // The display name comes from the first row of the group only.
                string cur_rep_longname = dt1.Rows[i]["UName"].ToString();

                ExtentionDataForSalesByRepSumData sum_one = new ExtentionDataForSalesByRepSumData();

                do
                {
                    decimal cur_sum = 0;
                    try
                    {
                        // A null SubT reads as an empty string, which Convert.ToDecimal rejects;
                        // the catch counts that value, and any other unparsable one, as 0.
                        cur_sum = Convert.ToDecimal(dt1.Rows[i]["SubT"].ToString());
                    }
                    catch
                    {
                        cur_sum = 0;
                    }

                    sum = sum + cur_sum;
                    i++;
                }
                while ((i != dt1.Rows.Count) && (dt1.Rows[i]["shortname"].ToString().ToUpper() == cur_rep) && i < dt1.Rows.Count);

                // REP holds the upper-cased shortname, so a total row's shortname can differ in
                // case from the data rows of its rep.
                sum_one.REP = cur_rep;
                sum_one.RepName = cur_rep_longname;
                sum_one.Tot = sum;

                sum_data.Add(sum_one);
            }

            // Totals are appended after all data rows, not after each rep's group, so the table
            // holds every data row first and then every total. ZXTotal shares the Z prefix of the
            // campaign labels.
            foreach (ExtentionDataForSalesByRepSumData sd in sum_data)
            {
                // NewRow takes the filled table's schema, so these column names must match the
                // query aliases or GetSpecTable's columns.
                DataRow row = dt1.NewRow();
                row["shortname"] = sd.REP;
                row["UName"] = sd.RepName;
                row["Publ"] = "ZXTotal";
                row["SubT"] = sd.Tot;
                row["Flag"] = "E";

                dt1.Rows.Add(row);
            }

            return dt1;
        }

        /// <summary>
        /// Returns magazine sales per rep, grouped by publication, mailing group, release month and
        /// mailing year, followed by one AZTotal row per rep. publ_str lists mailing groups and is
        /// always applied as an IN list. This variant takes no year, so its all-dates branch drops
        /// the date filter entirely.
        /// </summary>
        private DataTable GetMagPart1(bool is_all_dates, string reps_str, string publ_str, string start_date, string end_date, string sl_payment)
        {

            // This command keeps the default timeout, whereas GetMagPart and GetMagPartFR set
            // theirs to 0.
            SqlCommand cmd1 = new SqlCommand();
            string paymentparamstr = " and sd.paymenttypedetail_id in(" + AddInListParameters(cmd1, "@pay", sl_payment) + ") ";

            string sqlstr = "";

            string whererep = "";

            // Same rep rule as in GetEnvPart: an empty list still removes rows with no matching
            // user.
            if (reps_str.Trim() == string.Empty)
            {
                whererep = " and u.id <> -100 ";
            }
            else
            {
                whererep = " and u.id in (" + AddInListParameters(cmd1, "@rep", reps_str) + ")";
            }

            if (!is_all_dates)
            {
                // Publ joins A plus the publication shortname, mailing name, trimmed release month
                // and year with dashes. Under SQL Server's default settings, any null part makes
                // the whole label null. Only details whose contractCanceled is empty or null
                // count. entry_date is compared with the bounds directly, without style 111 text.
                // The -- comment in the text ends at its \r\n, and removing that break would
                // comment out the rest of the WHERE clause.
                sqlstr = "select u.shortname, (u.fname + ' ' +  u.lname) as UName, ('A'+pub.shortname + '-' + mg.mailingName + '-' +  RTRIM(rs.release_month) + '-' + CAST(rs.Mailingyear as varchar(4))) as Publ, sum(sd.subtotal) as SubT, 'M' as Flag from salesdetails sd\r\n" +
                "left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                "left join publications pub on pub.id = rs.publication_id\r\n" +
                "left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup\r\n" +
                "                where  u.shortname is not  null and (sd.contractCanceled = '' or sd.contractCanceled is null) --and u.active = 'Y'\r\n" +
                "                and sd.entry_date between @startdate and @enddate and rs.mailingGroup in(@publstr) @whereres @paymentparamstr\r\n" +
                "                group by u.shortname, u.fname, u.lname, pub.shortname,rs.release_month, rs.mailingYear,mg.mailingName\r\n" +
                "                order by u.shortname, Publ";

                sqlstr = sqlstr.Replace("@whereres", whererep);
                // The mailing-group list is added to cmd1 here, after the rep list, and its text
                // fills the IN(@publstr) slot.
                sqlstr = sqlstr.Replace("@publstr", AddInListParameters(cmd1, "@publ", publ_str));
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);
            }
            else
            {
                // All-dates mode runs the same query with no date condition.
                sqlstr = "select u.shortname, (u.fname + ' ' +  u.lname) as UName, ('A'+pub.shortname + '-' + mg.mailingName + '-' +  RTRIM(rs.release_month) + '-' + CAST(rs.Mailingyear as varchar(4))) as Publ, sum(sd.subtotal) as SubT, 'M' as Flag from salesdetails sd\r\n" +
                "left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                "left join publications pub on pub.id = rs.publication_id\r\n" +
                "left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup\r\n" +
                "               where u.shortname is not  null and (sd.contractCanceled = '' or sd.contractCanceled is null) --and u.active = 'Y'\r\n" +
                "                and rs.mailingGroup in(@publstr) @whereres @paymentparamstr\r\n" +
                "                group by u.shortname, u.fname, u.lname, pub.shortname,rs.release_month, rs.mailingYear,mg.mailingName\r\n" +
                "                order by u.shortname, Publ";

                sqlstr = sqlstr.Replace("@whereres", whererep);
                sqlstr = sqlstr.Replace("@publstr", AddInListParameters(cmd1, "@publ", publ_str));
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);
            }


            DataTable dt1 = new DataTable();
            SqlConnection sqlConnec = new SqlConnection(m_conn_str);

            cmd1.CommandText = sqlstr;
            cmd1.Connection = sqlConnec;
            cmd1.Parameters.AddWithValue("@startdate", (object)start_date ?? DBNull.Value);
            cmd1.Parameters.AddWithValue("@enddate", (object)end_date ?? DBNull.Value);
            
            SqlDataAdapter da1 = new SqlDataAdapter(cmd1);
            
            da1.Fill(dt1);

            // The same per-rep totalling as in GetEnvPart; totals here are labelled AZTotal and
            // flagged M.
            List<ExtentionDataForSalesByRepSumData> sum_data = new List<ExtentionDataForSalesByRepSumData>();

            for (int i = 0; i < dt1.Rows.Count; )
            {
                decimal sum = 0;
                string cur_rep = dt1.Rows[i]["shortname"].ToString().ToUpper();
                string cur_rep_longname = dt1.Rows[i]["UName"].ToString();

                ExtentionDataForSalesByRepSumData sum_one = new ExtentionDataForSalesByRepSumData();

                do
                {
                    decimal cur_sum = 0;
                    try
                    {
                        cur_sum = Convert.ToDecimal(dt1.Rows[i]["SubT"].ToString());
                    }
                    catch
                    {
                        cur_sum = 0;
                    }

                    sum = sum + cur_sum;
                    i++;
                }
                while ((i != dt1.Rows.Count) && (dt1.Rows[i]["shortname"].ToString().ToUpper() == cur_rep) && i < dt1.Rows.Count);

                sum_one.REP = cur_rep;
                sum_one.RepName = cur_rep_longname;
                sum_one.Tot = sum;

                sum_data.Add(sum_one);
            }

            foreach (ExtentionDataForSalesByRepSumData sd in sum_data)
            {
                DataRow row = dt1.NewRow();
                row["shortname"] = sd.REP;
                row["UName"] = sd.RepName;
                row["Publ"] = "AZTotal";
                row["SubT"] = sd.Tot;
                row["Flag"] = "M";

                dt1.Rows.Add(row);
            }

            return dt1;
        }

        /// <summary>
        /// Returns magazine sales per rep and publication name, followed by one AZTotal row per
        /// rep. In date mode, the contract date must be present, not in year 1900, and inside the
        /// yyyy/mm/dd text range. In all-dates mode, the release's mailing year must equal year. An
        /// empty publ_str adds pub.id &lt;&gt; -100, which also drops details whose release has no
        /// publication.
        /// </summary>
        private DataTable GetMagPart(int year, string reps_str, string publ_str, string start_date, string end_date, bool is_all_dates, string sl_payment)
        {
            string sqlstr = "";

            string wherepubl = "";
            string whererep = "";

            // A CommandTimeout of 0 lets the query run with no client-side time limit.
            SqlCommand cmd1 = new SqlCommand() { CommandTimeout = 0 };
            string paymentparamstr = " and sd.paymenttypedetail_id in(" + AddInListParameters(cmd1, "@pay", sl_payment) + ") ";

            if (publ_str.Trim() == string.Empty)
            {
                wherepubl = " and pub.id <> -100 ";
            }
            else
            {
                wherepubl = " and pub.id in (" + AddInListParameters(cmd1, "@publ", publ_str) + ")";
            }

            if (reps_str.Trim() == string.Empty)
            {
                whererep = " and u.id <> -100 ";
            }
            else
            {
                whererep = " and u.id in (" + AddInListParameters(cmd1, "@rep", reps_str) + ")";
            }

            if (!is_all_dates)
            {
                // contractCanceled must be null or match none of the seven codes, so an empty
                // value passes. As in GetMagPart1, the -- comment depends on the \r\n after it.
                sqlstr = "select u.shortname, (u.fname + ' ' +  u.lname) as UName, 'A'+pub.name as Publ, sum(sd.subtotal) as SubT, 'M' as Flag from salesdetails sd\r\n" +
                "left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                "left join publications pub on pub.id = rs.publication_id\r\n" +
                "                where sd.contractdate is not null and YEAR(sd.contractdate) <> 1900 and u.shortname is not  null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) --and u.active = 'Y'\r\n" +
                "                and CONVERT(varchar(10), sd.contractdate, 111) between @startdate and @enddate @wherepubl @whereres @paymentparamstr\r\n" +
                "                group by u.shortname, u.fname, u.lname, pub.name\r\n" +
                "                order by u.shortname, pub.name";

                sqlstr = sqlstr.Replace("@wherepubl", wherepubl);
                sqlstr = sqlstr.Replace("@whereres", whererep);
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);
            }
            else
            {
                // Same grouping, but the mailing-year test replaces the contract-date checks.
                sqlstr = "select u.shortname, (u.fname + ' ' +  u.lname) as UName, 'A'+pub.name as Publ, sum(sd.subtotal) as SubT, 'M' as Flag from salesdetails sd\r\n" +
                "left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                "left join publications pub on pub.id = rs.publication_id\r\n" +
                "                where  u.shortname is not  null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and rs.mailingyear = " + year.ToString() + " @wherepubl @whereres @paymentparamstr group by u.shortname, u.fname, u.lname, pub.name order by u.shortname, pub.name";

                sqlstr = sqlstr.Replace("@wherepubl", wherepubl);
                sqlstr = sqlstr.Replace("@whereres", whererep);
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);
            }
            

            DataTable dt1 = new DataTable();
            SqlConnection sqlConnec = new SqlConnection(m_conn_str);

            cmd1.CommandText = sqlstr;
            cmd1.Connection = sqlConnec;
            cmd1.Parameters.AddWithValue("@startdate", (object)start_date ?? DBNull.Value);
            cmd1.Parameters.AddWithValue("@enddate", (object)end_date ?? DBNull.Value);
            
            SqlDataAdapter da1 = new SqlDataAdapter(cmd1);

            da1.Fill(dt1);

            // Per-rep totals as above; ORDER BY u.shortname, pub.name keeps each rep's publication
            // rows together.
            List<ExtentionDataForSalesByRepSumData> sum_data = new List<ExtentionDataForSalesByRepSumData>();

            for (int i = 0; i < dt1.Rows.Count; )
            {
                decimal sum = 0;
                string cur_rep = dt1.Rows[i]["shortname"].ToString().ToUpper();
                string cur_rep_longname = dt1.Rows[i]["UName"].ToString();

                ExtentionDataForSalesByRepSumData sum_one = new ExtentionDataForSalesByRepSumData();

                do
                {
                    decimal cur_sum = 0;
                    try
                    {
                        cur_sum = Convert.ToDecimal(dt1.Rows[i]["SubT"].ToString());
                    }
                    catch
                    {
                        cur_sum = 0;
                    }                   

                    sum = sum + cur_sum;
                    i++;
                }
                while ((i != dt1.Rows.Count) && (dt1.Rows[i]["shortname"].ToString().ToUpper() == cur_rep) && i < dt1.Rows.Count);

                sum_one.REP = cur_rep;
                sum_one.RepName = cur_rep_longname;
                sum_one.Tot = sum;

                sum_data.Add(sum_one);
            }

            foreach (ExtentionDataForSalesByRepSumData sd in sum_data)
            {
                DataRow row = dt1.NewRow();
                row["shortname"] = sd.REP;
                row["UName"] = sd.RepName;
                row["Publ"] = "AZTotal";
                row["SubT"] = sd.Tot;
                row["Flag"] = "M";

                dt1.Rows.Add(row);
            }

            return dt1;
        }

        /// <summary>
        /// Variant of GetMagPart with an optional division filter that uses Magazines_Tag, joined
        /// through the release's MailingTagID. div must not be null because it is trimmed before
        /// any check; an empty or blank div adds no division condition.
        /// </summary>
        private DataTable GetMagPartFR(int year, string reps_str, string publ_str, string start_date, string end_date, bool is_all_dates, string sl_payment, string div)
        {
            string sqlstr = "";

            string wherepubl = "";
            string whererep = "";
            string divfiler = "";

            // A row passes if either the magazine tag's division or the assigned user's division
            // equals div. Sales by a user from another division therefore still appear for
            // magazines tagged with this one.
            if(div.Trim()!=string.Empty)
            {
                divfiler = " and (mt.Division = @div or u.user_division = @div) ";
            }

            SqlCommand cmd1 = new SqlCommand() { CommandTimeout = 0 };
            string paymentparamstr = " and sd.paymenttypedetail_id in(" + AddInListParameters(cmd1, "@pay", sl_payment) + ") ";

            if (publ_str.Trim() == string.Empty)
            {
                wherepubl = " and pub.id <> -100 ";
            }
            else
            {
                wherepubl = " and pub.id in (" + AddInListParameters(cmd1, "@publ", publ_str) + ")";
            }

            if (reps_str.Trim() == string.Empty)
            {
                whererep = " and u.id <> -100 ";
            }
            else
            {
                whererep = " and u.id in (" + AddInListParameters(cmd1, "@rep", reps_str) + ")";
            }

            if (!is_all_dates)
            {
                // In date mode, Publ holds the publication name with the A prefix stripped, and a
                // name that yields AZTotal becomes Mag.Total. The alias is lowercase publ, but
                // row["Publ"] below still finds it because DataTable column lookup falls back to a
                // case-insensitive match.
                sqlstr = "select u.shortname, (u.fname + ' ' +  u.lname) as UName, \r\n                " +
                "case 'A'+pub.Name when 'AZTotal' then 'Mag.Total' when 'ZXTotal' then 'Env.Total' when 'ZZGrand' then 'Grand Total' Else substring('A'+pub.Name, 2,LEN('A'+pub.Name)) END as publ,\r\n                " +
                "sum(sd.subtotal) as SubT, 'M' as Flag from salesdetails sd\r\n                " +
                "left join salesheader sh on sh.id = sd.salesheader_id\r\n                " +
                "left join users u on u.id = sh.assignedto\r\n                " +
                "left join releaseschedule rs on rs.id = sd.release_id\r\n                " +
                "left join publications pub on pub.id = rs.publication_id\r\n                " +
                "left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n                " +
                "where sd.contractdate is not null and YEAR(sd.contractdate) <> 1900 and u.shortname is not  null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) --and u.active = 'Y'\r\n                " +
                "and CONVERT(varchar(10), sd.contractdate, 111) between @startdate and @enddate @wherepubl @whereres @paymentparamstr @divparamstr\r\n                " +
                "group by u.shortname, u.fname, u.lname, pub.name\r\n                " +
                "order by u.shortname, pub.name";

                sqlstr = sqlstr.Replace("@wherepubl", wherepubl);
                sqlstr = sqlstr.Replace("@whereres", whererep);
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);

                // The placeholder is replaced even when div is empty, which leaves a blank where
                // it stood.
                sqlstr = sqlstr.Replace("@divparamstr", divfiler);
            }
            else
            {
                // The all-dates text keeps the A prefix on Publ, so the label format differs
                // between the two modes.
                sqlstr = "select u.shortname, (u.fname + ' ' +  u.lname) as UName, 'A'+pub.name as Publ, sum(sd.subtotal) as SubT, 'M' as Flag from salesdetails sd\r\n" +
                "left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                "left join publications pub on pub.id = rs.publication_id\r\n" +
                "left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n" +
                "                where  u.shortname is not  null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and rs.mailingyear = " + year.ToString() + " @wherepubl @whereres @paymentparamstr @divparamstr group by u.shortname, u.fname, u.lname, pub.name order by u.shortname, pub.name";

                sqlstr = sqlstr.Replace("@wherepubl", wherepubl);
                sqlstr = sqlstr.Replace("@whereres", whererep);
                sqlstr = sqlstr.Replace("@paymentparamstr", paymentparamstr);

                sqlstr = sqlstr.Replace("@divparamstr", divfiler);
            }

            DataTable dt1 = new DataTable();
            SqlConnection sqlConnec = new SqlConnection(m_conn_str);

            cmd1.CommandText = sqlstr;
            cmd1.Connection = sqlConnec;
            cmd1.Parameters.AddWithValue("@startdate", (object)start_date ?? DBNull.Value);
            cmd1.Parameters.AddWithValue("@enddate", (object)end_date ?? DBNull.Value);
            // @div is added whatever div holds; the text refers to it only when the division
            // filter was added.
            cmd1.Parameters.AddWithValue("@div", div);

            
            SqlDataAdapter da1 = new SqlDataAdapter(cmd1);

            da1.Fill(dt1);

            List<ExtentionDataForSalesByRepSumData> sum_data = new List<ExtentionDataForSalesByRepSumData>();

            // Per-rep totals as above; in date mode, the AZTotal label is the only Publ value that
            // carries the A prefix.
            for (int i = 0; i < dt1.Rows.Count; )
            {
                decimal sum = 0;
                string cur_rep = dt1.Rows[i]["shortname"].ToString().ToUpper();
                string cur_rep_longname = dt1.Rows[i]["UName"].ToString();

                ExtentionDataForSalesByRepSumData sum_one = new ExtentionDataForSalesByRepSumData();

                do
                {
                    decimal cur_sum = 0;
                    try
                    {
                        cur_sum = Convert.ToDecimal(dt1.Rows[i]["SubT"].ToString());
                    }
                    catch
                    {
                        cur_sum = 0;
                    }

                    sum = sum + cur_sum;
                    i++;
                }
                while ((i != dt1.Rows.Count) && (dt1.Rows[i]["shortname"].ToString().ToUpper() == cur_rep) && i < dt1.Rows.Count);

                sum_one.REP = cur_rep;
                sum_one.RepName = cur_rep_longname;
                sum_one.Tot = sum;

                sum_data.Add(sum_one);
            }

            foreach (ExtentionDataForSalesByRepSumData sd in sum_data)
            {
                DataRow row = dt1.NewRow();
                row["shortname"] = sd.REP;
                row["UName"] = sd.RepName;
                row["Publ"] = "AZTotal";
                row["SubT"] = sd.Tot;
                row["Flag"] = "M";

                dt1.Rows.Add(row);
            }

            return dt1;
        }
    }
}
