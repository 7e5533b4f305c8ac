/*
 * Builds and runs SQL Server queries for a CRM: an envelope revenue summary, two client lists, and
 * a recalculation of each client's account class. Comma-separated lists from callers go through
 * SplitSqlList and AddListParameters. These turn each item into a numbered command parameter and
 * return the parameter names to place inside an IN(...) clause. Query text carries "@..."
 * placeholder tokens that string.Replace fills before the command runs, while caller values travel
 * as SqlParameters. CalculateArc reads class letters per client and calls UpdateARC once per
 * client to write each one back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Splits a comma-separated list into items, reading SQL-style single quotes: a quoted item
        /// may hold commas and whitespace, and a doubled quote inside it stands for one quote.
        /// Outside quotes, all whitespace is dropped, even inside a token. Example: "'O''Neil', 12
        /// , ,x" gives O'Neil, 12 and x, because the empty unquoted item between the two commas is
        /// skipped.
        /// </summary>
        private static List<string> SplitSqlList(string list)
        {
            List<string> items = new List<string>();
            StringBuilder sb = new StringBuilder();
            // quoted records that the current item had a quote, so an explicitly empty '' item is
            // still kept. inQuote tracks whether the scan is inside a quoted span.
            bool quoted = false, inQuote = false;
            // A null list is treated as empty and yields an empty list.
            string text = list ?? string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // Inside quotes every character, including a comma, is copied as is, so it does
                // not end the item.
                if (inQuote)
                {
                    if (c == '\'')
                    {
                        // A doubled quote is copied as one quote, and i is advanced past the
                        // second quote. Any other quote closes the quoted span. Text after a
                        // closing quote is still appended, so 'ab'c gives abc.
                        if (i + 1 < text.Length && text[i + 1] == '\'') { sb.Append('\''); i++; }
                        else inQuote = false;
                    }
                    else sb.Append(c);
                }
                else if (c == '\'') { inQuote = true; quoted = true; }
                else if (c == ',')
                {
                    // The item is kept if it has text or was quoted. Resetting quoted afterwards
                    // stops one item's quote from saving the next empty item.
                    if (sb.Length > 0 || quoted) items.Add(sb.ToString());
                    sb.Clear();
                    quoted = false;
                }
                else if (!char.IsWhiteSpace(c)) sb.Append(c);
            }
            // Flushes the last item, which has no trailing comma. An unterminated quote keeps
            // everything after it as the final item.
            if (sb.Length > 0 || quoted) items.Add(sb.ToString());
            return items;
        }

        private static string AddListParameters(SqlCommand cmd, string prefix, string list)
        {
            List<string> names = new List<string>();
            foreach (string item in SplitSqlList(list))
            {
                // The index comes from names.Count, so names stay unique within one call. Calling
                // twice with the same prefix on one command would repeat names.
                string name = (prefix.StartsWith("@") ? prefix : "@" + prefix) + names.Count;
                cmd.Parameters.AddWithValue(name, item);
                names.Add(name);
            }
            // An empty list returns "NULL", so IN(NULL) matches no rows instead of producing
            // invalid SQL.
            return names.Count == 0 ? "NULL" : string.Join(", ", names);
        }

        /// <summary>
        /// Returns one result set that combines insert rows ('INS'), grouped per mailing code and
        /// envelope area, with cover rows ('COV') read from unstuffcoversorder1. ishause chooses
        /// which circulation and quantity columns are used. Orders whose status is C, L, Q, A, R, S
        /// or D are excluded, and orders with a null status are kept. mailings and camp are comma
        /// lists that become parameters.
        /// </summary>
        public DataTable GetDatawithCoversForEnvSummaryRevenue(string mailings, int ishause, string camp, string year)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            string sqlstr = "";
            string campcond = "";
            string coverscampcond = "";
            SqlCommand cmd = new SqlCommand() { Connection = conn };

            // A null camp throws here. A blank camp excludes the 'Dummy' campaign from insert rows
            // and leaves cover rows unfiltered.
            if (camp.Trim() == string.Empty)
            {
                campcond = " and ea.campaign <> 'Dummy' ";
                coverscampcond = "";
            }
            else
            {
                // The same parameter names serve both the insert filter and the cover filter, so
                // the campaign values are added to the command only once.
                string campParams = AddListParameters(cmd, "camp", camp);
                campcond = " and ea.campaign in(" + campParams + ")";
                coverscampcond = " where campaign in (" + campParams + ")";
            }

            // ishause 1 uses circulation and quantity. ishause 2 uses circulationAPT and
            // quantity_a. Any other value adds the two together with nulls counted as zero.
            if (ishause == 1)
            {
                // Revenue is the subtotal per thousand of circulation. Example: SubT 500 over Circ
                // 20000 gives 25. KKK is the byte length of the zone, and sorting by it before the
                // zone text puts shorter zones first, so "9" comes before "10".
                sqlstr = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulation As Circ, " +
                    "COUNT(*) as Inserts, SUM(eoa.quantity) As QTY, AVG(eo.rate) as Rate, em.code, " +
                    "SUM(eoa.quantity * eo.rate) as SubT, ((SUM(eoa.quantity * eo.rate) / ea.circulation) * 1000) as Revenue, DATALENGTH(ea.zone) as KKK\r\n" +
                    "from envelope_order eo\r\n" +
                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                    "\r\n" +
                    "where eo.mailing_id in(@mailingsstr) and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond " +
                    " group by  em.code, ea.code, ea.name, ea.tag, ea.circulation, ea.zone " +
                    "union " +
                    "select 'COV' as Dummy, zones as Zone1, Name as Zone, QTY as Circ, null as Inserts, " +
                    "null as QTY, rate as rate, code as code, SubT as SubT, REV as Revenue, DATALENGTH(zones) as KKK from unstuffcoversorder1  @coverscampcond order by code, KKK, ea.zone, Dummy";
            }
            else if (ishause == 2)
            {
                // Same shape as the first branch, but area filtering and the division use
                // circulationAPT and quantity_a.
                sqlstr = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulationAPT As Circ, " +
                    "COUNT(*) as Inserts, SUM(eoa.quantity_a) As QTY, AVG(eo.rate) as Rate, em.code, " +
                    "SUM(eoa.quantity_a * eo.rate) as SubT, ((SUM(eoa.quantity_a * eo.rate) / ea.circulationAPT) * 1000) as Revenue, DATALENGTH(ea.zone) as KKK\r\n" +
                    "from envelope_order eo\r\n" +
                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                    "\r\n" +
                    "where eo.mailing_id in(@mailingsstr) and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" +
                    " group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.zone " +
                    "union " +
                    "select 'COV' as Dummy, zones as Zone1, Name as Zone, QTY as Circ, null as Inserts, null as QTY, rate as rate, code as code, SubT as SubT, " +
                    "REV as Revenue, DATALENGTH(zones) as KKK from unstuffcoversorder1  @coverscampcond order by code, KKK, ea.zone, Dummy";
            }
            else
            {
                // Here no circulation > 0 filter applies. NULLIF turns a combined circulation of
                // zero into NULL, so Revenue becomes NULL instead of raising a divide-by-zero
                // error.
                sqlstr = "select 'INS' as Dummy, ea.zone as Zone1, (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0)) As Circ, " +
                    "COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, " +
                    "SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT, ((SUM((IsNull(eoa.quantity_a,0) + IsNull(eoa.quantity,0)) * eo.rate) / NULLIF(IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0), 0) * 1000)) as Revenue, DATALENGTH(ea.zone) as KKK\r\n" +
                    "from envelope_order eo\r\n" +
                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                    "\r\n" +
                    "where eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond " +
                    " group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.circulation, ea.zone " +
                    "union " +
                    "select 'COV' as Dummy, zones as Zone1, Name as Zone, QTY as Circ, null as Inserts, null as QTY, rate as rate, code as code, SubT as SubT, " +
                    "REV as Revenue, DATALENGTH(zones) as KKK from unstuffcoversorder1  @coverscampcond order by code,  KKK, ea.zone, Dummy";
            }

            // The placeholders are plain text tokens, not SQL parameters; the values themselves
            // are bound through cmd.Parameters. An empty mailings list becomes IN(NULL), so only
            // the cover rows come back.
            sqlstr = sqlstr.Replace("@mailingsstr", AddListParameters(cmd, "mailing", mailings));
            sqlstr = sqlstr.Replace("@campcond", campcond);
            sqlstr = sqlstr.Replace("@coverscampcond", coverscampcond);

            cmd.CommandText = sqlstr;
            // SqlDataAdapter.Fill opens the closed connection and closes it again after reading.
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Gives each client in stage 'P' a class letter from the sum of qualifying order
        /// subtotals, then stores it through UpdateARC. Only clients with at least one qualifying
        /// row are returned, so other clients keep their stored arc. Each client causes one
        /// separate UPDATE round trip.
        /// </summary>
        public void CalculateArc()
        {
            // Four branches gather subtotals from salesdetails, envelope_order,
            // envelope_cover_order and digital_order, each with payment detail 1 and a positive
            // subtotal. Because they are joined with UNION, rows identical in all four columns are
            // counted once. Thresholds: 60000 or more gives A, 30000 gives B, 10000 gives C, 2500
            // gives D, and anything lower gives E. Example: subtotals 20000 and 15000 sum to
            // 35000, which gives B.
            string strSQLStatement =
                "SELECT\r\n" +
                "  Case When Sum(SubTotal) >= 60000\r\n" +
                "       Then 'A'\r\n" +
                "       When Sum(SubTotal) >= 30000 And Sum(SubTotal) < 60000\r\n" +
                "       Then 'B'\r\n" +
                "       When Sum(SubTotal) >= 10000 And Sum(SubTotal) < 30000\r\n" +
                "       Then 'C'\r\n" +
                "       When Sum(SubTotal) >= 2500 And Sum(SubTotal) < 10000\r\n" +
                "       Then 'D'\r\n" +
                "       Else 'E'\r\n" +
                "  End As Account_Class,\r\n" +
                "  Clt_Id\r\n" +
                "FROM\r\n" +
                "  (\r\n" +
                "   SELECT\r\n" +
                "     Replace(cd.companyname, ',', ';') As Client,\r\n" +
                "     sd.subtotal As SubTotal,\r\n" +
                "     cd.id As Clt_Id,\r\n" +
                "     sd.id As Id\r\n" +
                "   FROM\r\n" +
                "             contactdetails cd\r\n" +
                "   LEFT JOIN salesheader sh     ON sh.lead_id = cd.id\r\n" +
                "   LEFT JOIN salesdetails sd    ON sd.salesheader_id = sh.id\r\n" +
                "   LEFT JOIN releaseschedule rs ON rs.id = sd.release_id\r\n" +
                "   WHERE\r\n" +
                "       sh.stage = 'P'\r\n" +
                "   AND IsNull(sd.subtotal, 0) > 0\r\n" +
                "   AND IsNull(sd.contractCanceled, '') = ''\r\n" +
                "   AND sd.paymenttypedetail_id = 1\r\n" +
                "   AND Cast(rs.mailingYear As Char(4))\r\n" +
                "        + Right('0' + Cast(rs.release_month_num As Varchar), 2)\r\n" +
                "    >= Cast(Year(DateAdd(m, -2, SysDateTime())) - 1 As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "   AND Cast(rs.mailingYear As Char(4))\r\n" +
                "        + Right('0' + Cast(rs.release_month_num As Varchar), 2)\r\n" +
                "     < Cast(Year(DateAdd(m, -2, SysDateTime())) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "\r\n" +
                "   UNION\r\n" +
                "\r\n" +
                "   SELECT\r\n" +
                "     Replace(cd.companyname, ',', ';') As Client,\r\n" +
                "     eo.subtotal As SubTotal,\r\n" +
                "     cd.id As Clt_Id,\r\n" +
                "     eo.id As Id\r\n" +
                "   FROM\r\n" +
                "             contactdetails cd\r\n" +
                "   LEFT JOIN salesheader sh      ON sh.lead_id = cd.id\r\n" +
                "   LEFT JOIN envelope_order eo   ON eo.header_id = sh.id\r\n" +
                "   LEFT JOIN envelope_mailing em ON em.id = eo.mailing_id\r\n" +
                "   WHERE\r\n" +
                "       sh.stage = 'P'\r\n" +
                "   AND IsNull(eo.subtotal, 0) > 0\r\n" +
                "   AND eo.status = ''\r\n" +
                "   AND eo.paymentdetail = 1\r\n" +
                "   AND Cast(Year(em.date) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(em.date) As Varchar), 2)\r\n" +
                "    >= Cast(Year(DateAdd(m, -2, SysDateTime())) - 1 As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "   AND Cast(Year(em.date) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(em.date) As Varchar), 2)\r\n" +
                "     < Cast(Year(DateAdd(m, -2, SysDateTime())) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "\r\n" +
                "   UNION\r\n" +
                "\r\n" +
                "   SELECT\r\n" +
                "     Replace(cd.companyname, ',', ';') As Client,\r\n" +
                "     co.subtotal As SubTotal,\r\n" +
                "     cd.id As Clt_Id,\r\n" +
                "     co.ID As Id\r\n" +
                "   FROM\r\n" +
                "             contactdetails cd\r\n" +
                "   LEFT JOIN salesheader sh          ON sh.lead_id = cd.id\r\n" +
                "   LEFT JOIN envelope_cover_order co ON co.header = sh.id\r\n" +
                "   LEFT JOIN envelope_mailing em     ON em.id = co.mailing_id\r\n" +
                "   WHERE\r\n" +
                "       sh.stage = 'P'\r\n" +
                "   AND IsNull(co.subtotal, 0) > 0\r\n" +
                "   AND co.status = ''\r\n" +
                "   AND co.paymentdetail = 1\r\n" +
                "   AND Cast(Year(em.date) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(em.date) As Varchar), 2)\r\n" +
                "    >= Cast(Year(DateAdd(m, -2, SysDateTime())) - 1 As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "   AND Cast(Year(em.date) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(em.date) As Varchar), 2)\r\n" +
                "     < Cast(Year(DateAdd(m, -2, SysDateTime())) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "\r\n" +
                "   UNION\r\n" +
                "\r\n" +
                "   SELECT\r\n" +
                "     Replace(cd.companyname, ',', ';') As Client,\r\n" +
                "     do.subtotal As SubTotal,\r\n" +
                "     cd.id As Clt_Id,\r\n" +
                "     do.ID As Id\r\n" +
                "   FROM\r\n" +
                "             contactdetails cd\r\n" +
                "   LEFT JOIN salesheader sh    ON sh.lead_id = cd.id\r\n" +
                "   LEFT JOIN digital_order do  ON do.header_id = sh.id\r\n" +
                "   WHERE\r\n" +
                "       sh.stage = 'P'\r\n" +
                "   AND IsNull(do.subtotal, 0) > 0\r\n" +
                "   AND do.status = ''\r\n" +
                "   AND do.paymentdetail = 1\r\n" +
                "   AND Cast(Year(do.Month) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(do.Month) As Varchar), 2)\r\n" +
                "    >= Cast(Year(DateAdd(m, -2, SysDateTime())) - 1 As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "   AND Cast(Year(do.Month) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(do.Month) As Varchar), 2)\r\n" +
                "     < Cast(Year(DateAdd(m, -2, SysDateTime())) As Char(4))\r\n" +
                "        + Right('0' + Cast(Month(DateAdd(m, -2, SysDateTime())) As Varchar), 2)\r\n" +
                "  ) a\r\n" +
                "GROUP BY\r\n" +
                "  Clt_Id\r\n" +
                "ORDER BY\r\n" +
                "  Account_Class,\r\n" +
                "  Clt_Id";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // Fill opens and closes the connection for this read.
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(strSQLStatement, conn));
            da.Fill(dt);

            // Rows are written one at a time. A failing update shows a message and the loop moves
            // on to the next client.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Clt_Id goes through its string form, so a null id makes Convert.ToInt32 throw.
                int lead_id = Convert.ToInt32(dt.Rows[i]["Clt_Id"].ToString());
                string arc = dt.Rows[i]["Account_Class"].ToString().Trim();
                UpdateARC(lead_id, arc);
            }
        }

        /// <summary>
        /// Writes one client's arc by id. A null arc is stored as an empty string. If no row
        /// matches the id, nothing is changed and nothing is reported.
        /// </summary>
        private void UpdateARC(int lead_id, string arc)
        {
            SqlConnection conn_ = new SqlConnection(m_conn_str);
            SqlCommand cmdstr = new SqlCommand();
            cmdstr.Connection = conn_;
            // The connection opens outside the try block, so a failure to open propagates to the
            // caller instead of showing a message.
            conn_.Open();
            string sql_ = "UPDATE contactdetails SET arc = @arc where id = @id";
            cmdstr.CommandText = sql_;
            cmdstr.Parameters.AddWithValue("@arc", arc ?? string.Empty);
            cmdstr.Parameters.AddWithValue("@id", lead_id);

            // Errors from the UPDATE are caught, shown in a message box, and not rethrown, so the
            // caller cannot tell that the write failed.
            try
            {
                cmdstr.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // This runs after the catch as well, so the connection is closed whether or not the
            // update failed.
            conn_.Close();
        }

        /// <summary>
        /// Returns up to 200 rows, ordered by company name, of stage 'P' clients whose assigned
        /// user is active and whose clientStatus is null or in the listed set. There is one row for
        /// each client and sales header pair that passes the filter. rep_id is a comma list of
        /// assignee ids, and filter is a substring of the company name. UUY holds the latest order
        /// date.
        /// </summary>
        public DataTable GetClientsLight(string rep_id, string filter)
        {
            SqlCommand cmd = new SqlCommand();
            string rep_cond = "";
            // A null rep_id or filter throws on Trim. Blank values add no condition.
            if (rep_id.Trim() != string.Empty)
                rep_cond = " and sh.assignedto in(" + AddListParameters(cmd, "rep", rep_id.ToString()) + ") ";
            
            string filter_cond = "";
            // The trimmed filter is bound as @filter and wrapped in '%' on the server side, so it
            // matches anywhere in companyname.
            if (filter.Trim() != string.Empty)
            {
                filter_cond = " and companyname like ('%' + @filter + '%') ";
                cmd.Parameters.AddWithValue("@filter", filter.Trim());
            }

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // UUY takes the MAX of four per-source maxima, and MAX skips the NULL branches, so UUY
            // is NULL only when no source has a date. Salesdetails dates are built as YYYYMMDD on
            // the first day of the release month; month 7 becomes "07" followed by "01". Statuses
            // C, P, L, Q, A, R, S and D are excluded, and null statuses are kept.
            string sqlstr = "select top 200 cd.id, cd.companyname, cd.datelogged, cd.contactname, cd.city, cd.phone1, cd.email, u.shortname, sh.active,\r\n" +
                            "(\r\n" +
                            "    SELECT MAX(dt) FROM (\r\n" +
                            "            SELECT MAX(\r\n" +
                            "                CAST(\r\n" +
                            "                    CAST(rs.mailingYear AS CHAR(4)) +\r\n" +
                            "                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n" +
                            "                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n" +
                            "                AS DATE)\r\n" +
                            "            ) as dt FROM salesheader sh2\r\n" +
                            "            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id\r\n" +
                            "            left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                            "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                            "            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null)\r\n" +
                            "            \r\n" +
                            "            UNION ALL\r\n" +
                            "            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n" +
                            "            left join envelope_order eo on eo.header_id=sh2.id\r\n" +
                            "            left join envelope_mailing em on eo.mailing_id=em.id\r\n" +
                            "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                            "            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)\r\n" +
                            "            \r\n" +
                            "            UNION ALL\r\n" +
                            "            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n" +
                            "            left join envelope_cover_order eco on eco.header=sh2.id\r\n" +
                            "            left join envelope_mailing em on eco.mailing_id=em.id\r\n" +
                            "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                            "            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' ) or eco.status is null)\r\n" +
                            "            \r\n" +
                            "            \r\n" +
                            "            UNION ALL\r\n" +
                            "            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2\r\n" +
                            "            left join digital_order do on do.header_id=sh2.id\r\n" +
                            "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                            "            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)\r\n" +
                            "            \r\n" +
                            "            \r\n" +
                            "    ) as dt\r\n" +
                            ") as UUY\r\n" +
                            "from contactdetails cd\r\n" +
                            "left join salesheader sh on sh.lead_id = cd.id\r\n" +
                            "left join users u on u.id = sh.assignedto\r\n" +
                            "where u.active = 'Y' and sh.stage = 'P' and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) @repparamstr @filterparamstr order by cd.companyname";
            
            // These are text placeholders. The real parameters they bring in (@rep0 and so on, and
            // @filter) are already bound on cmd.
            sqlstr = sqlstr.Replace("@repparamstr", rep_cond);
            sqlstr = sqlstr.Replace("@filterparamstr", filter_cond);

            // cmd was created earlier without a connection so that parameters could be added while
            // building the conditions. The connection and final text are attached only now.
            cmd.Connection = conn;
            cmd.CommandText = sqlstr;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Lists clients whose latest-known sales stage equals stage, optionally narrowed by a
        /// clientStatus group st_gr. UUY is the latest activity date from active meetings and sales
        /// notes, and LastOrder is the latest order date across the four order sources.
        /// </summary>
        public DataTable GetClientsNew(string stage, int st_gr)
        {
            string st_cond = "";
            // Group 1 is null or the listed set, and group 2 is 2, 3, 4 and 11. Groups 3 to 12
            // select that single status. Any other value, such as 0, applies no status filter.
            if (st_gr == 1) st_cond = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            else if (st_gr == 2) st_cond = " and cd.clientStatus in(2,3,4,11) ";
            else if (st_gr == 3) st_cond = " and cd.clientStatus in(3) ";
            else if (st_gr == 4) st_cond = " and cd.clientStatus in(4) ";
            else if (st_gr == 5) st_cond = " and cd.clientStatus in(5) ";
            else if (st_gr == 6) st_cond = " and cd.clientStatus in(6) ";
            else if (st_gr == 7) st_cond = " and cd.clientStatus in(7) ";
            else if (st_gr == 8) st_cond = " and cd.clientStatus in(8) ";
            else if (st_gr == 9) st_cond = " and cd.clientStatus in(9) ";
            else if (st_gr == 10) st_cond = " and cd.clientStatus in(10) ";
            else if (st_gr == 11) st_cond = " and cd.clientStatus in(11) ";
            else if (st_gr == 12) st_cond = " and cd.clientStatus in(12) ";
            else st_cond = "";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            
            string sqlstr = "";
            // Latest active meeting or sales note date per client. MAX ignores NULLs, so the
            // result is NULL only when neither source has a row.
            string acts = "(\r\n" +
                "    SELECT MAX(dt) FROM (\r\n" +
                "            Select Max(Cast(me.timedate as date)) as dt from meetings me\r\n" +
                "            left join contactdetails cd2 on cd2.id = me.leadid\r\n" +
                "            where cd2.id = cd.id and me.active = 'Y'\r\n" +
                "\r\n" +
                "            UNION ALL\r\n" +
                "            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln\r\n" +
                "            left join contactdetails cd2 on cd2.id = sln.leadid\r\n" +
                "            where cd2.id = cd.id \r\n" +
                "            ) as dt\r\n" +
                ") as UUY";
            // Uses the same last-order-date logic and status exclusions as UUY in GetClientsLight,
            // with the salesdetails month turned into the first day of that month.
            string ords = "(\r\n" +
                    "    SELECT MAX(dt) FROM (\r\n" +
                    "            SELECT MAX(\r\n" +
                    "                CAST(\r\n" +
                    "                    CAST(rs.mailingYear AS CHAR(4)) +\r\n" +
                    "                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n" +
                    "                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n" +
                    "                AS DATE)\r\n" +
                    "            ) as dt FROM salesheader sh2\r\n" +
                    "            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id\r\n" +
                    "            left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                    "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                    "            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null)\r\n" +
                    "            \r\n" +
                    "            UNION ALL\r\n" +
                    "            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n" +
                    "            left join envelope_order eo on eo.header_id=sh2.id\r\n" +
                    "            left join envelope_mailing em on eo.mailing_id=em.id\r\n" +
                    "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                    "            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)\r\n" +
                    "            \r\n" +
                    "            UNION ALL\r\n" +
                    "            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n" +
                    "            left join envelope_cover_order eco on eco.header=sh2.id\r\n" +
                    "            left join envelope_mailing em on eco.mailing_id=em.id\r\n" +
                    "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                    "            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)\r\n" +
                    "            \r\n" +
                    "            \r\n" +
                    "            UNION ALL\r\n" +
                    "            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2\r\n" +
                    "            left join digital_order do on do.header_id=sh2.id\r\n" +
                    "            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n" +
                    "            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)\r\n" +
                    "\r\n" +
                    "            \r\n" +
                    "    ) as dt\r\n" +
                    ") as LastOrder\r\n";

            // stage is compared case-sensitively, so only "P" takes this branch. A null stage
            // takes the other branch and is bound as an empty string.
            if (stage == "P")
            {
                // This variant joins only the sales header with the highest id per client, so each
                // client gets one header. The "--" comment lines end in line breaks, and
                // @lastactives and @lastorders must stay after such a break so the inserted
                // subqueries are not commented out.
                sqlstr = "select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName As SourceDisp,\r\n                 --cl.display as CallInDisp, \r\n                " +
                        "--sour.display as SourceDisp,\r\n                @lastactives,@lastorders\r\n\r\n" +
                        "                from contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id and sh.id = (select MAX(salesheader.id) as ddd from salesheader where cd.id = lead_id)  left join\r\n    users u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid --left join\r\n\t--salesdetails sd on sd.salesheader_id = sh.id left join\r\n\t--releaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n    left join users u1 on u1.id = sh.coordID\r\n\r\n    --left join envelope_order eo on eo.header_id = sh.id\r\n    --left join envelope_mailing em on em.id = eo.mailing_id\r\n\t\t\r\n" +
                        "\twhere   sh.stage = @stage @statgrcond  order by cd.companyname";
            }
            else
            {
                // This variant joins every sales header of the client. DISTINCT removes only fully
                // identical rows, so a client with several headers at this stage can appear once
                // per header.
                sqlstr = "select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, \r\n                sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName As SourceDisp, \r\n                --cl.display as CallInDisp, \r\n                @lastactives,@lastorders \r\n\r\n\r\n\r\n\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n    left join users u1 on u1.id = sh.coordID\r\n\twhere sh.stage = @stage @statgrcond order by cd.companyname";
            }

            // Plain text substitution. @stage is left in the text because it is a real parameter
            // bound below.
            sqlstr = sqlstr.Replace("@statgrcond", st_cond);
            sqlstr = sqlstr.Replace("@lastactives", acts);
            sqlstr = sqlstr.Replace("@lastorders", ords);

            SqlCommand selectCommand2 = new SqlCommand(sqlstr, conn);
            // A CommandTimeout of 0 removes the time limit, so a slow query waits for as long as
            // it takes.
            selectCommand2.CommandTimeout = 0;
            // Stage is the only value bound as a parameter here. The status group and subqueries
            // are fixed text chosen in code.
            selectCommand2.Parameters.AddWithValue("@stage", stage ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(selectCommand2);

            selectCommand2.CommandTimeout = 0;

            da.Fill(dt);

            return dt;
        }
    }
}
