/*
 * Builds and runs SQL Server queries for the CRM's covers, sales and envelope revenue reports, and
 * rebuilds the covers breakdown tables. Each method opens its own SqlConnection from m_conn_str
 * and fills or updates through a SqlDataAdapter or SqlCommand. The SQL is written as text with
 * @-named placeholders, which are replaced one by one with String.Replace before execution. Some
 * placeholders become condition fragments, some become lists produced by AddInListParameters or
 * AddListParameters, and a few stay as real command parameters such as @div, @camp, @panel or
 * @stdate. Callers that rebuild a covers table would run the matching Delete method before the
 * matching MakeUnStuff method, because the MakeUnStuff methods only add rows.
 */
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Windows;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Expands each row of covers_dt into one row per comma-separated zone in
        /// UnstuffCoversOrderRevRep, copying flag, order_num, header, mailing_id, cover_id, rate
        /// and tax unchanged into each new row. For example, a row whose zones value is "A1,B2"
        /// produces two inserted rows that differ only in zones.
        /// </summary>
        private void MakeUnStuffCoversOrderRevRep(DataTable covers_dt)
        {
            char[] charSeparators = new char[] { ',' };
            string selectcmd = "select * from UnstuffCoversOrderRevRep";
            DataTable covers_unstuffed_dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(selectcmd, conn) { CommandTimeout = 0 });
            DataSet ds = new DataSet();
            // Fill loads every existing row of the table and opens and closes the connection
            // itself. Those rows are left unchanged, so the later Update sends only the newly
            // added rows, as inserts.
            ad.Fill(ds, "UnstuffCoversOrderRevRep");
            // The builder derives the adapter's INSERT command from the select statement. It must
            // exist before Update, or Update cannot save the added rows.
            SqlCommandBuilder cb = new SqlCommandBuilder(ad);

            for (int i = 0; i < covers_dt.Rows.Count; i++)
            {
                int flag = -1;
                // Missing or non-numeric flag values become -1, and rate and tax below fall back
                // to 0. The four id columns that follow have no fallback, so a bad value there
                // throws a FormatException and nothing is written for any row.
                try { flag = Convert.ToInt32(covers_dt.Rows[i]["flag"].ToString()); } catch { flag = -1; }                
                int mailing_id = Convert.ToInt32(covers_dt.Rows[i]["mailing_id"].ToString());
                int header = Convert.ToInt32(covers_dt.Rows[i]["header"].ToString());
                int cover_id = Convert.ToInt32(covers_dt.Rows[i]["cover_id"].ToString());
                int order_num = Convert.ToInt32(covers_dt.Rows[i]["order_num"].ToString());

                decimal rate = 0;
                try { rate = Convert.ToDecimal(covers_dt.Rows[i]["rate"].ToString()); } catch { rate = 0; }

                int tax = 0;
                try { tax = Convert.ToInt32(covers_dt.Rows[i]["tax"].ToString()); } catch { tax = 0; }

                // The whole string is trimmed but each piece is not, so "A1, B2" yields "A1" and "
                // B2". An empty zones value still yields one row, with an empty zone.
                List<string> zones = covers_dt.Rows[i]["zones"].ToString().Trim().Split(charSeparators).ToList();
                for (int j = 0; j < zones.Count; j++)
                {
                    DataRow x = ds.Tables["UnstuffCoversOrderRevRep"].NewRow();
                    x["flag"] = flag;
                    x["order_num"] = order_num;
                    x["header"] = header;
                    x["mailing_id"] = mailing_id;
                    x["cover_id"] = cover_id;
                    x["rate"] = rate;
                    x["tax"] = tax;
                    x["zones"] = zones[j];

                    ds.Tables["UnstuffCoversOrderRevRep"].Rows.Add(x);
                }               
            }

            // Inserts all added rows. With CommandTimeout 0 on the select, and with the inserts
            // generated by the builder, the step has no select time limit.
            ad.Update(ds, "UnstuffCoversOrderRevRep");
        }

        /// <summary>
        /// Same expansion as the RevRep variant, but it reads from and inserts into
        /// UnstuffCoversOrder: one inserted row per comma-separated zone of each input row, with
        /// flag defaulting to -1 and rate and tax to 0 when they cannot be parsed.
        /// </summary>
        private void MakeUnStuffCoversOrder(DataTable covers_dt)
        {
            char[] charSeparators = new char[] { ',' };
            string selectcmd = "select * from UnstuffCoversOrder";
            DataTable covers_unstuffed_dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(selectcmd, conn) { CommandTimeout = 0 });
            DataSet ds = new DataSet();
            ad.Fill(ds, "UnstuffCoversOrder");
            SqlCommandBuilder cb = new SqlCommandBuilder(ad);

            for (int i = 0; i < covers_dt.Rows.Count; i++)
            {
                int flag = -1;
                try { flag = Convert.ToInt32(covers_dt.Rows[i]["flag"].ToString()); } catch { flag = -1; }

                int mailing_id = Convert.ToInt32(covers_dt.Rows[i]["mailing_id"].ToString());
                int header = Convert.ToInt32(covers_dt.Rows[i]["header"].ToString());
                int cover_id = Convert.ToInt32(covers_dt.Rows[i]["cover_id"].ToString());
                int order_num = Convert.ToInt32(covers_dt.Rows[i]["order_num"].ToString());

                decimal rate = 0;
                try { rate = Convert.ToDecimal(covers_dt.Rows[i]["rate"].ToString()); } catch { rate = 0; }

                int tax = 0;
                try { tax = Convert.ToInt32(covers_dt.Rows[i]["tax"].ToString()); } catch { tax = 0; }

                List<string> zones = covers_dt.Rows[i]["zones"].ToString().Trim().Split(charSeparators).ToList();
                for (int j = 0; j < zones.Count; j++)
                {
                    DataRow x = ds.Tables["UnstuffCoversOrder"].NewRow();
                    x["flag"] = flag;
                    x["order_num"] = order_num;
                    x["header"] = header;
                    x["mailing_id"] = mailing_id;
                    x["cover_id"] = cover_id;
                    x["rate"] = rate;
                    x["tax"] = tax;
                    x["zones"] = zones[j];

                    ds.Tables["UnstuffCoversOrder"].Rows.Add(x);
                }                
            }

            ad.Update(ds, "UnstuffCoversOrder");
        }

        /// <summary>
        /// Removes every row from UnstuffCoversOrderRevRep, using the default command timeout. It
        /// would be run before MakeUnStuffCoversOrderRevRep so that the new breakdown does not add
        /// to old rows.
        /// </summary>
        private void DeleteUnstuffCoversDataRevRep()
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comd = new SqlCommand();
            comd.Connection = conn;

            conn.Open();

            string cmd = "Delete from UnstuffCoversOrderRevRep";
            comd.CommandText = cmd;

            comd.ExecuteNonQuery();

            conn.Close();
        }

        /// <summary>
        /// Removes every row from UnstuffCoversOrder, using the default command timeout, ahead of
        /// MakeUnStuffCoversOrder.
        /// </summary>
        private void DeleteUnstuffCoversData()
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comd = new SqlCommand();
            comd.Connection = conn;

            conn.Open();

            string cmd = "Delete from UnstuffCoversOrder";
            comd.CommandText = cmd;

            comd.ExecuteNonQuery();

            conn.Close();
        }

        /// <summary>
        /// Removes every row from UnstuffCoversOrderBulk. CommandTimeout 0 lets the delete run
        /// without a time limit, unlike the other two delete methods.
        /// </summary>
        private void DeleteUnstuffCoversDataBulk()
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comd = new SqlCommand();
            comd.Connection = conn;

            conn.Open();   

            string cmd = "Delete from UnstuffCoversOrderBulk";
            comd.CommandText = cmd;
            comd.CommandTimeout = 0;

            comd.ExecuteNonQuery();

            conn.Close();
        }


        /// <summary>
        /// Returns one table per sales rep that merges publication sales (Flag 'A') with envelope
        /// orders (Flag 'Z'), using the same 17 output columns in both halves. Sales rows are
        /// filtered by entry_date and payment type detail, and envelope rows by date_created. The
        /// status filter and the optional rep filter apply to both halves.
        /// </summary>
        public DataTable GerSalesByRepJoint(string paymentTypesSelected, DateTime startDate, DateTime endDate, string st_date, string end_date, string reps, int type_id)
        {
            SqlCommand cmd = new SqlCommand();
            string r_params_str = "";
            // A blank reps string adds no rep filter, so all reps are returned. Otherwise the same
            // assignedto IN list is spliced into both halves of the union.
            if (reps.Trim() != string.Empty)
            {
                r_params_str = " and sh.assignedto in(" + AddInListParameters(cmd, "rep", reps) + ") ";
            }

            string type_params_m_str = "";
            string type_params_e_str = "";

            // type_id -99 keeps everything except status 'P'. Zero keeps rows whose status is null
            // or outside the listed codes. Any other value keeps only status 'C'.
            if (type_id == -99)
            {
                type_params_m_str = " sd.contractCanceled <> 'P' ";
                type_params_e_str = " eo.status <> 'P' ";
            }
            else if (type_id == 0)
            {
                // The envelope list leaves out 'A', so for type_id 0 envelope orders with status
                // 'A' are kept while sales rows with 'A' are dropped.
                type_params_m_str = " ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) ";
                type_params_e_str = " ((eo.status != 'C' and eo.status != 'P' and eo.status != 'L' and eo.status != 'Q' and eo.status != 'R' and eo.status != 'S' and eo.status != 'D') or eo.status is null) ";                
            }
            else
            {
                type_params_m_str = " sd.contractCanceled = 'C' ";
                type_params_e_str = " eo.status = 'C' ";
            }

            // In the sales half, tax is 5% when release_day is 'GST' and 13% otherwise. For
            // example, circulation 1000 at rate 0.2 gives SuBT 200, HST 26 and Total 226. In the
            // envelope half, eo.hst is a percentage of quantity*rate + rate_po*print_only +
            // solo*rate_solo + shipping. For example, 700 pieces at 0.1 plus 20 print-only plus 10
            // shipping gives SuBT 100, and with hst 13 that is HST 13 and Total 113. UNION removes
            // duplicate rows, and the ordering puts each rep's 'A' rows before the 'Z' rows.
            string query = "select sd.entry_date As EntryDate, cd.companyname As ClientName, rs.displaycode as Mailing, rs.circulation As QTY, Null As ZQTY, Null as ZQTYA,  Null As Solo, Null AS PO,  \r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End As HST,  sd.rate As Rate, null as RatePO, null As RateSolo, (rs.circulation * sd.rate) as SuBT, \r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End) As Total, p.name As Publ, (u.fname + ' '+ u.lname) as REP, \r\n(pt.pt_text + ' ' + ptd.ptd_text) As Payment, 'A' as Flag from contactdetails cd \r\ninner join salesheader sh on sh.lead_id = cd.id \r\ninner join salesdetails sd on sd.salesheader_id = sh.id \r\ninner join users u on sh.assignedto = u.id \r\ninner join releaseschedule rs on sd.release_id = rs.id \r\ninner join publications p on p.id = rs.publication_id \r\ninner join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id \r\ninner join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\nwhere  @type_params_m_str @r_params_str\r\nand sd.entry_date between '@startdate' and '@enddate' and ptd.ptd_id in (@paymenttypes) --order by ClientName, Mailing\r\n--sd.adsize,\r\n\r\nunion --all\r\n\r\nselect eo.date_created As EntryDate, cd.companyname As ClientName, em.code As Mailing, \r\n(sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) as QTY,  \r\nsum(isnull(eoa.quantity,0)) as ZQTY, sum(isnull(eoa.quantity_a,0)) as ZQTYA,  eo.solo As Solo, eo.print_only AS PO, \r\n((isnull(eo.hst,0)*(((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)))/100)) as HST,\r\nisnull(eo.rate,0) as Rate, isnull(eo.rate_po,0) as RatePO, isnull(eo.rate_solo,0) as RateSolo,\r\n(((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)))) As SuBT,\r\n((isnull(eo.hst,0)*(((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)))/100)) + ((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)) As Total,\r\n'ENV' As Publ,\r\n(u.fname + ' ' + u.lname) as REP, Null As Payment, 'Z' As Flag\r\n\r\nfrom envelope_order eo\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join users u on u.id = sh.assignedto\r\nwhere @type_params_e_str @r_params_str and eo.date_created between @stdate and '@enddate'\r\ngroup by u.fname, u.lname, ea.campaign, eo.order_num, eo.hst, cd.companyname, em.code, eo.solo, eo.print_only,eo.rate, eo.rate_po, eo.rate_solo,eo.shipping, eo.date_created\r\norder by REP, Flag, ClientName,Mailing--u.fname, u.lname, ea.campaign, eo.order_num  ";
            // The sales half wraps these placeholders in quotes, so the text inserted here is a
            // date literal in yyyy-MM-dd HH:mm:ss form.
            query = query.Replace("@startdate", FormatUniversalDate(startDate));
            query = query.Replace("@enddate", FormatUniversalDate(endDate));
            query = query.Replace("@paymenttypes", AddInListParameters(cmd, "ptype", paymentTypesSelected));

            query = query.Replace("@enddate", end_date);

            // Condition fragments are spliced in last. Their placeholder names do not overlap the
            // date and payment-type names, so the order of these replacements does not change the
            // result.
            query = query.Replace("@r_params_str", r_params_str);
            query = query.Replace("@type_params_m_str", type_params_m_str);
            query = query.Replace("@type_params_e_str", type_params_e_str);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.Connection = conn;
            cmd.CommandText = query;
            SqlDataAdapter ad = new SqlDataAdapter(cmd); ;
            // Only the envelope half uses @stdate, as a real parameter. A null st_date is sent as
            // an empty string.
            ad.SelectCommand.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);

            ad.Fill(dt);

            return dt;
        }

        /// <summary>
        /// The "u" format gives "yyyy-MM-dd HH:mm:ssZ", and removing the final character drops the
        /// Z. The DateTime value is formatted as it is, with no time-zone conversion.
        /// </summary>
        private string FormatUniversalDate(DateTime datetime)
        {
            string target = datetime.ToString("u");
            return target.Remove(target.Length - 1, 1);
        }

        /// <summary>
        /// Returns the summed envelope subtotal, quantity times rate, for the given mailings,
        /// restricted to clients whose contact Division equals div. Orders whose status is one of
        /// the listed codes are excluded, while status 'P' and null are kept.
        /// </summary>
        public decimal GetTotalSubTotalsForEnvRevSummaryFR(string mailings, int ishause, string camp, string div)
        {
            SqlCommand cmd = new SqlCommand();
            string query = "";
            string campcond = "";
            // A blank camp excludes only the 'Dummy' campaign. Otherwise the sum is limited to the
            // listed campaigns.
            if (camp.Trim() == string.Empty)
            {
                campcond = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                campcond = " and ea.campaign in(" + AddListParameters(cmd, "camp", camp) + ")";
            }

            // Division is compared through the @div parameter, which is bound further down.
            string frcondstr = " and cd.Division = @div ";

            // 1 sums quantity over areas with circulation above 0. 2 sums quantity_a over areas
            // with circulationAPT above 0. Any other value sums both quantities with nulls as 0
            // and has no circulation test. The filters on ea drop orders that have no matching
            // area row, even though the joins are left joins.
            if (ishause == 1)
            {
                query = "select SUM(eoa.quantity * eo.rate) as SubT\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond @frcondstr";
            }
            else if (ishause == 2)
            {
                query = "select  SUM(eoa.quantity_a * eo.rate) as SubT\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond @frcondstr";
            }
            else
            {
                // IsNull keeps a missing quantity or quantity_a from turning the whole product
                // null. Without it, a row with only one kind of quantity would add nothing to the
                // sum.
                query = "select SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond @frcondstr";
            }

            query = query.Replace("@mailingsstr", AddInListParameters(cmd, "mailing", mailings));
            query = query.Replace("@campcond", campcond);
            query = query.Replace("@frcondstr", frcondstr);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.Connection = conn;
            cmd.CommandText = query;
            SqlDataAdapter ad = new SqlDataAdapter(cmd); ;
            ad.SelectCommand.Parameters.AddWithValue("@div", div ?? string.Empty);

            ad.Fill(dt);

            // SUM with no GROUP BY always returns one row, but its value is null when nothing
            // matches. The null reaches Convert as an empty string, which throws, so the method
            // returns 0 in that case.
            decimal sum = 0;
            if (dt.Rows.Count > 0)
            {
                try
                {
                    sum = Convert.ToDecimal(dt.Rows[0]["SubT"].ToString());
                }
                catch
                {
                    sum = 0;
                }
            }

            return sum;
        }

        /// <summary>
        /// Same three ishause cases and campaign rule as the FR variant, without the division
        /// filter or the salesheader and contactdetails joins. An empty match gives a null SUM, and
        /// the method returns 0.
        /// </summary>
        public decimal GetTotalSubTotalsForEnvRevSummary(string mailings, int ishause, string camp)
        {
            SqlCommand cmd = new SqlCommand();
            string query = "";
            string campcond = "";
            if (camp.Trim() == string.Empty)
            {
                campcond = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                campcond = " and ea.campaign in(" + AddListParameters(cmd, "camp", camp) + ")";
            }

            if (ishause == 1)
            {
                query = "select SUM(eoa.quantity * eo.rate) as SubT\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond";
            }
            else if(ishause == 2)
            {
                query = "select  SUM(eoa.quantity_a * eo.rate) as SubT\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond";
            }
            else
            {
                query = "select SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond";
            }
            
            query = query.Replace("@mailingsstr", AddInListParameters(cmd, "mailing", mailings));
            query = query.Replace("@campcond", campcond);
            
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.Connection = conn;
            cmd.CommandText = query;
            SqlDataAdapter ad = new SqlDataAdapter(cmd); ;

            ad.Fill(dt);

            decimal sum = 0;
            if (dt.Rows.Count > 0)
            {
                try
                {
                    sum = Convert.ToDecimal(dt.Rows[0]["SubT"].ToString());
                }
                catch 
                { 
                    sum = 0;
                }
            }

            return sum;
        }

        /// <summary>
        /// Sums SubT over unstuffcoversorder1, over all rows or only the listed campaigns. No rows,
        /// or a null sum, gives 0 through the catch below.
        /// </summary>
        public decimal GetCoversTotalSubTotalForCoversRevSum(string camp)
        {
            SqlCommand cmd = new SqlCommand();
            string query = "";
            if (camp.Trim() != string.Empty)
            {
                query = "select  sum(uf1.SubT) as SubT  \r\n            from unstuffcoversorder1 uf1\r\n            where campaign in(" + AddListParameters(cmd, "camp", camp) + ")";
            }
            else
            {
                query = "select sum(uf1.SubT) as SubT  \r\n                from unstuffcoversorder1 uf1";
            }    

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.Connection = conn;
            cmd.CommandText = query;
            SqlDataAdapter ad = new SqlDataAdapter(cmd); ;

            ad.Fill(dt);

            decimal sum = 0;
            if (dt.Rows.Count > 0)
            {
                try
                {
                    sum = Convert.ToDecimal(dt.Rows[0]["SubT"].ToString());
                }
                catch
                {
                    sum = 0;
                }
            }

            return sum;
        }

        public DataTable GetSelectedSchedule(int year, string camp, int mailing_id)
        {
            string query = "select ers.ID, ers.stage_ID, ers.e_signoff_date, ers.i_signoff_date, ers.inserting_date, ers.mailing_date, erst.display from envelope_release_schedule ers\r\nleft join envelope_release_stage erst on erst.id = ers.stage_ID\r\nwhere ers.mailing_id = " + mailing_id.ToString() +" and ers.campaign = @camp and ers.year = " + year.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand() { Connection = conn, CommandText = query }); ;
            ad.SelectCommand.Parameters.AddWithValue("@camp", camp ?? string.Empty);

            ad.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Like GetSelectedSchedule, but it also returns IssueNum and can filter by panel. A null
        /// panel throws on Trim before the try block is entered.
        /// </summary>
        public DataTable GetSelectedScheduleByCampaignPanel(int year, string camp, string panel, int mailing_id)
        {
            string query = "select ers.ID, ers.stage_ID, ers.e_signoff_date, ers.i_signoff_date, ers.inserting_date, ers.mailing_date, erst.display, ers.IssueNum from envelope_release_schedule ers\r\nleft join envelope_release_stage erst on erst.id = ers.stage_ID\r\nwhere ers.mailing_id = " + mailing_id.ToString() + " and ers.campaign = @camp and ers.year = " + year.ToString();

            // A blank panel means no panel filter, so every panel for that mailing, campaign and
            // year is returned.
            if (panel.Trim().Length > 0)
            {
                query = query + " and ers.panel = @panel"; 
            }

            DataTable dt = new DataTable();
            // Any exception while connecting or filling is caught and dt is returned as it stands,
            // so a failure looks the same to the caller as an empty result.
            try
            {
                SqlConnection conn = new SqlConnection(m_conn_str);
                SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand() { Connection = conn, CommandText = query }); ;
                ad.SelectCommand.Parameters.AddWithValue("@camp", camp ?? string.Empty);
                // @panel is bound even when the text has no panel condition. SQL Server accepts a
                // parameter that the statement does not reference.
                ad.SelectCommand.Parameters.AddWithValue("@panel", panel);

                ad.Fill(dt);
            }
            catch (Exception)
            {
            }
            
            return dt;
        }

        /// <summary>
        /// Returns all active stages ('Y'), sorted by their display text.
        /// </summary>
        public DataTable GetAllStages()
        {
            string query = "select * from envelope_release_stage where active = 'Y' order by display";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand() { Connection = conn, CommandText = query }); ;

            ad.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Returns per-zone insert revenue ('INS' rows, grouped from envelope orders by mailing
        /// code and area) combined with covers rows ('COV') from unstuffcoversorder1 in one table.
        /// The ishause cases and the division and status filters follow
        /// GetTotalSubTotalsForEnvRevSummaryFR. COV rows have null Inserts and QTY.
        /// </summary>
        public DataTable GetDatawithCoversForEnvSummaryRevenueFR(string mailings, int ishause, string camp, string year, string div)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand() { Connection = conn };
            string query = "";
            string campcond = "";
            string coverscampcond = "";
            // With no campaign, inserts skip 'Dummy' but covers are not filtered. With campaigns,
            // both halves use the same parameter list, created once, and the covers half needs its
            // own WHERE because its select has no other condition.
            if (camp.Trim() == string.Empty)
            {
                campcond = " and ea.campaign <> 'Dummy' ";
                coverscampcond = "";
            }
            else
            {
                string campParams = AddListParameters(cmd, "camp", camp);
                campcond = " and ea.campaign in(" + campParams + ")";
                coverscampcond = " where  campaign in (" + campParams + ")";
            }

            string frcondstr = " and cd.Division = @div ";

            if (ishause == 1)
            {
                // Revenue is SubT per thousand of circulation. For example, SubT 150 over
                // circulation 3000 gives 50. The circulation above 0 test keeps the division from
                // being by zero. KKK, the zone's byte length, sorts shorter zone codes ahead of
                // longer ones within a code, so "A9" comes before "A10".
                query = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulation As Circ, COUNT(*) as Inserts, SUM(eoa.quantity) As QTY, AVG(eo.rate) as Rate, em.code, SUM(eoa.quantity * eo.rate) as SubT, ((SUM(eoa.quantity * eo.rate) / ea.circulation) * 1000) as Revenue, DATALENGTH(ea.zone) as KKK\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nwhere  eo.mailing_id in(@mailingsstr) and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond @frcondstr  group by  em.code, ea.code, ea.name, ea.tag, ea.circulation, ea.zone union select 'COV' as Dummy, zones as Zone1, Name as Zone, QTY as Circ, null as Inserts, null as QTY, rate as rate, code as code, SubT as SubT, REV as Revenue, DATALENGTH(zones) as KKK from unstuffcoversorder1  @coverscampcond order by code, KKK, ea.zone, Dummy";
            }
            else if (ishause == 2)
            {
                query = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulationAPT As Circ, COUNT(*) as Inserts, SUM(eoa.quantity_a) As QTY, AVG(eo.rate) as Rate, em.code, SUM(eoa.quantity_a * eo.rate) as SubT, ((SUM(eoa.quantity_a * eo.rate) / ea.circulationAPT) * 1000) as Revenue, DATALENGTH(ea.zone) as KKK\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nwhere  eo.mailing_id in(@mailingsstr) and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond @frcondstr group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.zone union select 'COV' as Dummy, zones as Zone1, Name as Zone, QTY as Circ, null as Inserts, null as QTY, rate as rate, code as code, SubT as SubT, REV as Revenue, DATALENGTH(zones) as KKK from unstuffcoversorder1  @coverscampcond order by code, KKK, ea.zone, Dummy";
            }
            else
            {
                // Circulation is circulation plus circulationAPT with nulls as 0. NULLIF turns a
                // zero total into null, so Revenue becomes null rather than failing with a
                // divide-by-zero error.
                query = "select 'INS' as Dummy, ea.zone as Zone1, (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0)) As Circ, COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT, ((SUM((IsNull(eoa.quantity_a,0) + IsNull(eoa.quantity,0)) * eo.rate) / NULLIF(IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0), 0) * 1000)) as Revenue, DATALENGTH(ea.zone) as KKK\r\nfrom envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nwhere eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond @frcondstr group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.circulation, ea.zone union select 'COV' as Dummy, zones as Zone1, Name as Zone, QTY as Circ, null as Inserts, null as QTY, rate as rate, code as code, SubT as SubT, REV as Revenue, DATALENGTH(zones) as KKK from unstuffcoversorder1   @coverscampcond order by code,  KKK, ea.zone, Dummy";
            }

            query = query.Replace("@mailingsstr", AddInListParameters(cmd, "mailing", mailings));
            query = query.Replace("@campcond", campcond);
            query = query.Replace("@coverscampcond", coverscampcond);
            query = query.Replace("@frcondstr", frcondstr);
            cmd.CommandText = query;
            SqlDataAdapter ad = new SqlDataAdapter(cmd); ;
            ad.SelectCommand.Parameters.AddWithValue("@div", div ?? string.Empty);

            // UNION rather than UNION ALL removes rows that are identical in every column across
            // both halves.
            ad.Fill(dt);


            return dt;
        }
    }
}
