/*
 * Builds SQL Server queries over cover orders and their zones for purchase-order printouts,
 * per-rep reports and per-zone circulation totals, and marks selected orders as deleted. Most
 * methods put placeholder tokens in a SQL string, swap them for optional filter fragments, bind
 * the remaining values as parameters, and fill a DataTable through SqlDataAdapter. Several queries
 * join each order's zones into one comma-separated zones_st column with STUFF and FOR XML PATH.
 * The two MakeUnStuff methods split that column back into one row per zone and store the rows,
 * either by bulk copy through Bulc or by an adapter update. DeleteWebOrders checks every id with
 * IsRepCanDelOrder before one update marks the accepted ids, and the connection string m_conn_str
 * is the only state these methods share.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Linq;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using Telerik.Windows.Controls;

using System.Windows.Forms;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        #region Covers

        #region TEMP MakeInsertionOrderCoverData1NewFR
        /// <summary>
        /// Данные для Print Purchase Orders по положениям
        /// </summary>
        private System.Data.DataTable MakeInsertionOrderCoverData1NewFR(int mailing_id, string camp, string z_code, string year, int circ_filter, string div)
        {
            // Restricts areas to the requested division and to active ones. It reaches the query
            // by replacing the @frcondstr token below, and the real @div parameter it introduces
            // is bound further down.
            string frcondstr = " and ea.division = @div and ea.active = 'Y' ";




            String camp_param_str = "";
            // camp must not be null, since Trim on null throws. A blank or whitespace-only
            // campaign leaves the fragment empty, so no campaign filter is applied.
            if (camp.Trim() != String.Empty)
            {
                camp_param_str = " and ea.campaign = @camp ";
            }
            String zone_param_str = "";
            if (z_code.Trim() != String.Empty)
            {
                // z_code is placed as raw text inside IN(...), not bound as a parameter. It must
                // already be a list that SQL accepts there; a blank value drops the zone filter.
                zone_param_str = " and ea.code in(" + z_code + ") ";
            }

            // SubTotalC depends on eco.flag. Flag 2 prices houses plus apartments, 0 apartments
            // only and 1 houses only; any other flag gives NULL. For example, circulation 1000,
            // circulationAPT 200 and rate 0.05 give 60 for flag 2, 10 for flag 0 and 50 for flag
            // 1. isnull turns a missing count into 0 so the other count still adds. Rows that
            // agree on every grouped column merge into one, and their circulations are summed.
            String sql_query = "select distinct ea.zone + ' ' + ea.name + ' ' + ea.tag as DDD, 'ENVELOPE' as companyname, '' as statusName, em.code, '' as Name, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr, \r\n" +
                                "ea.circulation As HCIRC, ea.circulationAPT As ACIRC, case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubTotalC   \r\n" +
                            "from envelope_cover_order eco\r\n" +
                            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
                            "left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                            "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                            "left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
                            "left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Year = @year and ecd.Zone = ea.zone " +
                                "left join salesheader sh on sh.id = eco.header " +
                                "left join contactdetails cd on cd.id = sh.lead_id " +
                                "left join clientstatus cs on cs.statusId = cd.clientStatus " +
                            "where ea.Year = @year and eco.mailing_id in(" + mailing_id.ToString() + ") " +
                            " @camp_param_str @zone_param_str @frcondstr " +
                            "group by ea.zone, ea.name,ea.tag,cd.companyname,em.code, ecd.DocketNum,ecd.Name,ecd.Location,ecd.Instr,ea.circulation,ea.circulationAPT,eco.Flag,eco.rate ";


            // The tokens look like parameters but are replaced as plain text before the command is
            // built. If a token were left in, the server would treat it as an undeclared variable
            // and reject the query.
            sql_query = sql_query.Replace("@camp_param_str", camp_param_str);
            sql_query = sql_query.Replace("@zone_param_str", zone_param_str);
            sql_query = sql_query.Replace("@frcondstr", frcondstr);






            // Fill opens the closed connection for the query and closes it again afterwards, so no
            // explicit Open is needed here.
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(sql_query, conn);
            com.Parameters.AddWithValue("@year", year);
            com.Parameters.AddWithValue("@camp", camp);
            // A parameter whose value is null counts as not supplied and makes the command fail,
            // so a missing division is sent as an empty string.
            com.Parameters.AddWithValue("@div", div ?? String.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);
            return dt;


        }
        #endregion

        #region TEMP MakeInsertionOrderCoverData1New
        /// <summary>
        /// Данные для Print Purchase Orders по положениям
        /// </summary>
        private System.Data.DataTable MakeInsertionOrderCoverData1New(int mailing_id, string camp, string z_code, string year, int circ_filter)
        {
            // Same filter rules as the division variant: a null camp or z_code throws, and a blank
            // one drops its filter.
            String camp_param_str = "";
            if (camp.Trim() != String.Empty)
            {
                camp_param_str = " and ea.campaign = @camp ";
            }
            String zone_param_str = "";
            if (z_code.Trim() != String.Empty)
            {
                zone_param_str = " and ea.code in(" + z_code + ") ";
            }

            // Same rows and SubTotalC pricing as MakeInsertionOrderCoverData1NewFR, but with no
            // division condition. Active areas are required directly in the where clause, and the
            // company name is always the literal 'ENVELOPE'.
            String sql_query = "select distinct ea.zone + ' ' + ea.name + ' ' + ea.tag as DDD, 'ENVELOPE' as companyname, '' as statusName, em.code, '' as Name, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr, \r\n" +
                                "ea.circulation As HCIRC, ea.circulationAPT As ACIRC, case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubTotalC\r\n" +
                            "from envelope_cover_order eco\r\n" +
                            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
                            "left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                            "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                            "left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
                            "left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Year = @year and ecd.Zone = ea.zone " +
                                "left join salesheader sh on sh.id = eco.header " +
                                "left join contactdetails cd on cd.id = sh.lead_id " +
                                "left join clientstatus cs on cs.statusId = cd.clientStatus " +
                            "where ea.active='Y' and ea.Year = @year and eco.mailing_id in(" + mailing_id.ToString() + ") " +
                            " @camp_param_str @zone_param_str " +
                            " group by ea.zone, ea.name,ea.tag,cd.companyname,em.code, ecd.DocketNum,ecd.Name,ecd.Location,ecd.Instr,ea.circulation,ea.circulationAPT,eco.Flag,eco.rate ";


            sql_query = sql_query.Replace("@camp_param_str", camp_param_str);
            sql_query = sql_query.Replace("@zone_param_str", zone_param_str);






            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(sql_query, conn);
            com.Parameters.AddWithValue("@year", year);
            // @camp is bound even when the campaign fragment is absent. An extra parameter that
            // the text never mentions is accepted by SQL Server.
            com.Parameters.AddWithValue("@camp", camp);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);
            return dt;


        }
        #endregion


        #region TEMP MakeInsertionAndCoverOrderCoverData1New
        /// <summary>
        /// Данные для Print Purchase Orders только для положений
        /// </summary>
        private System.Data.DataTable MakeInsertionAndCoverOrderCoverData1New(int mailing_id, string camp, string z_code, string year, int circ_filter)
        {
            String camp_param_str = "";
            if (camp.Trim() != String.Empty)
            {
                camp_param_str = " and ea.campaign = @camp ";
            }
            String zone_param_str = "";
            if (z_code.Trim() != String.Empty)
            {
                zone_param_str = " and ea.code in(" + z_code + ") ";
            }


            // Unlike the two variants above, companyname comes from the lead's contact record and
            // Name from the cover. ec.name is therefore added to the group by, which splits rows
            // per cover name.
            String sql_query = "select distinct ea.zone + ' ' + ea.name + ' ' + ea.tag as DDD, cd.companyname as companyname, '' as statusName, em.code, ec.name as Name, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr,\r\n" +
                                "ea.circulation As HCIRC, ea.circulationAPT As ACIRC, case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubTotalC   \r\n" +
                                "from envelope_cover_order eco\r\n" +
                                "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
                                "left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                                "left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
                                "left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Year = @year and ecd.Zone = ea.zone " +
                                    "left join salesheader sh on sh.id = eco.header " +
                                    "left join contactdetails cd on cd.id = sh.lead_id " +
                                    "left join clientstatus cs on cs.statusId = cd.clientStatus " +
                                "where ea.active='Y' and ea.Year = @year and eco.mailing_id in(" + mailing_id.ToString() + ") " +
                                " @camp_param_str @zone_param_str " +
                                "group by ea.zone, ea.name,ea.tag,cd.companyname,em.code, ecd.DocketNum,ecd.Name,ecd.Location,ecd.Instr,ea.circulation,ea.circulationAPT,eco.Flag,eco.rate,ec.name ";


            sql_query = sql_query.Replace("@camp_param_str", camp_param_str);
            sql_query = sql_query.Replace("@zone_param_str", zone_param_str);






            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(sql_query, conn);
            com.Parameters.AddWithValue("@year", year);
            com.Parameters.AddWithValue("@camp", camp);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);
            return dt;
        }
        #endregion

        #region TEMP GetZonesForCoversNew
        /// <summary>
        /// Возвращает суммы по зонам для положений.
        /// </summary>
        private List<EnvelopsArea> GetZonesForCoversNew(string camp, string year)
        {
            String camp_param_str = "";
            if (camp.Trim() != String.Empty)
            {
                camp_param_str = " and campaign = @camp ";
            }

            List<EnvelopsArea> areas = new List<EnvelopsArea>();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand();
            com.Connection = conn;
            // Totals house plus apartment circulation of active areas per zone for one year,
            // ordered by zone. A zone whose counts are all NULL still gets 0 for each row through
            // IsNull.
            String str = "select sum(IsNull(circulation,0) + ISNULL(circulationAPT, 0)) as circ, zone from envelope_area where active='Y' and Year = @year @camp_param_str group by zone order by zone";

            str = str.Replace("@camp_param_str", camp_param_str);

            com.CommandText = str;
            com.Parameters.AddWithValue("@year", year);
            com.Parameters.AddWithValue("@camp", camp);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);
            // Builds one EnvelopsArea per zone row, in the query's zone order.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvelopsArea area = new EnvelopsArea();
                String zone = dt.Rows[i]["zone"].ToString();
                int circ = 0;
                try
                {
                    // Text that does not parse as an Int32, such as the empty string from a NULL
                    // sum, is caught and stored as 0 rather than ending the loop.
                    circ = Convert.ToInt32(dt.Rows[i]["circ"].ToString());
                }
                catch
                {
                    circ = 0;
                }

                area.Zone = zone;
                area.Circulation = circ;
                areas.Add(area);
            }

            return areas;

        }
        #endregion

        #region TEMP GetCoversOrdersNew
        /// <summary>
        /// Все заказанные положения (фактически)
        /// </summary>
        private List<CoversREPDTO> GetCoversOrdersNew()
        {
            List<CoversREPDTO> covers = new List<CoversREPDTO>();
            // STUFF with FOR XML PATH('') concatenates ",Z1,Z2" from the order's zones and removes
            // the first comma, giving "Z1,Z2". M.ID = eco.id keeps only this order's own zones.
            // NULL <> 'C' is not true in SQL, so the explicit "or eco.status is null" is what
            // keeps orders with no status.
            String sql_query = "select eco.order_num, eco.mailing_id, eco.cover_id, eco.docket, cd.companyname, eco.Approval,\r\n" +
                               "STUFF\r\n" +
                               "(\r\n" +
                                "   (\r\n" +
                                "      SELECT distinct ',' + ea.zone\r\n" +
                                "      FROM envelope_cover_order M\r\n" +
                                "      left join envelope_cover_order_area ecoa on ecoa.OrderID = M.ID\r\n" +
                                "      left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "      WHERE M.mailing_id = eco.mailing_id and M.cover_id = eco.cover_id and M.ID = eco.id\r\n" +
                                "      FOR XML PATH('')\r\n" +
                                "   ), 1, 1, ''\r\n" +
                                ")as zones\r\n" +
                                "from envelope_cover_order eco\r\n" +
                               "left join salesheader sh on sh.id = eco.header\r\n" +
                               "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                "where ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand();
            com.Connection = conn;
            com.CommandText = sql_query;
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CoversREPDTO rep = new CoversREPDTO();
                // These conversions are unguarded. A NULL mailing_id or cover_id becomes "" and
                // throws FormatException, which ends the whole method.
                rep.mailing_id = Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString());
                rep.cover_id = Convert.ToInt32(dt.Rows[i]["cover_id"].ToString());
                rep.zones = dt.Rows[i]["zones"].ToString();
                rep.company_name = dt.Rows[i]["companyname"].ToString();
                // DataTable column lookup ignores case when the name is unambiguous, so "Docket"
                // finds the eco.docket column.
                rep.docket = dt.Rows[i]["Docket"].ToString();
                rep.approval = dt.Rows[i]["Approval"].ToString();
                covers.Add(rep);
            }
            return covers;
        }
        #endregion

        #region TEMP MakeCoversDetTempNew
        /// <summary>
        /// Отчет по положениям для РЕПа
        /// </summary>
        private System.Data.DataTable MakeCoversDetTempNew(String year, String mailings, String camp, String reps, String sl_payment, bool is_fr, String div)
        {
            // Collects the SqlParameter objects that AddListParameters creates for each list
            // filter. They are attached to the command after the query text is complete.
            var listParameters = new List<SqlParameter>();
            String frconds = "";
            if (is_fr)
            {
                frconds = " and cd.division = @div ";
            }
            // The payment filter is applied regardless of what sl_payment contains, while the
            // campaign and rep filters are added only when their strings are non-blank.
            String payparamstr = " and eco.paymentdetail IN(" + AddListParameters(listParameters, "plist", sl_payment) + ")";
            String campparam_str = "";
            if (camp.Trim() != String.Empty)
            {
                campparam_str = " and ea.campaign in (" + AddListParameters(listParameters, "clist", camp) + ") ";
            }
            String repparam_str = "";
            if (reps.Trim() != String.Empty)
            {
                repparam_str = " and u.id in (" + AddListParameters(listParameters, "rlist", reps) + ") ";
            }


            // Rows group per order, payment type, client status, rep and cover, so SubT and QTY
            // sum over all of an order's areas. For example, flag 1 with areas of 1000 and 800
            // houses at rate 0.04 gives QTY 1800 and SubT 72. Orders with a NULL status fail the
            // <> comparisons and drop out. The ea.Year condition also removes rows whose area join
            // found nothing. Results are ordered by rep short name.
            String sql_query =
                                "select (pt_text + '-' + ptd_text) as paytext, em.code,  Cast(eco.order_num as varchar(max)) As OrderNum,  (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,\r\n" +
                                "c.statusName, ec.Name,\r\n" +
                                "case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,\r\n" +
                                "case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) when eco.flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, 'A' as TypeData\r\n" +
                                "\r\n" +
                                "\r\n" +
                                "from envelope_cover_order eco\r\n" +
                                "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
                                "left join salesheader sh on sh.id = eco.header\r\n" +
                                "left join users u on u.id = sh.assignedto\r\n" +
                                "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                                "left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                                "left join clientstatus c on c.statusId = cd.clientStatus\r\n" +
                                "left join envelope_cover ec on ec.ID = eco.cover_id\r\n" +
                                "\r\n" +
                                "left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\n" +
                                "left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n" +
                                "\r\n" +
                                "where eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' and ea.Year = @year and eco.mailing_id in(" + AddListParameters(listParameters, "mlist", mailings) + ") " +
                                "@campparam_str @repparam_str @payparamstr @frcondstr group by ptd.ptd_text, pt.pt_text, c.statusName, em.code, eco.order_num, eco.flag, eco.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name order by shortname";

            // Each placeholder is replaced by its fragment or by an empty string. The unused
            // branches then vanish from the text.
            sql_query = sql_query.Replace("@campparam_str", campparam_str);
            sql_query = sql_query.Replace("@repparam_str", repparam_str);
            sql_query = sql_query.Replace("@payparamstr", payparamstr);
            sql_query = sql_query.Replace("@frcondstr", frconds);



            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(sql_query, conn);
            // A timeout of 0 lets the report query run with no time limit.
            com.CommandTimeout = 0;
            // The list parameters go in first, followed by the fixed @year and @div. @div is bound
            // even when is_fr is false and the division fragment is empty.
            com.Parameters.AddRange(listParameters.ToArray());
            com.Parameters.AddWithValue("@year", year);
            com.Parameters.AddWithValue("@div", div ?? String.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);


            return dt;
        }
        #endregion


        #region TEMP MakeTempSunCovers1New
        /// <summary>
        /// Подсчитывает суммы положений для отчета по РЕПам
        /// </summary>
        private void MakeTempSunCovers1New(String year, String camp, String repcond, String sl_payment, String mailings, bool is_fr, String div)
        {
            var listParameters = new List<SqlParameter>();
            String frconds = "";
            if (is_fr)
            {
                frconds = " and cd.division = @div ";
            }

            String payparamstr = " and eco.paymentdetail in(" + AddListParameters(listParameters, "plist", sl_payment) + ") ";
            String campparam_str = "";
            if (camp.Trim() != String.Empty)
            {
                campparam_str = " and ea.campaign in (" + AddListParameters(listParameters, "clist", camp) + ") ";
            }

            // SELECT ... INTO creates CoverSumTempTable1 from the result, one row per order, zone,
            // cover, rate and rep. Its SubTotal column is created as decimal(23,10) with every
            // value NULL. The statement fails if a table of that name already exists, so the table
            // must be absent when this runs.
            String sql_query2 = "select distinct ea.zone as zones, eco.order_num, eco.cover_id, eco.rate, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,\r\n" +
                                "\r\n" +
                                "case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubTotalC,\r\n" +
                                "cast(NULL as decimal(23,10)) as SubTotal\r\n" +
                                "\r\n" +
                                "  into CoverSumTempTable1 from envelope_cover_order eco \r\n" +
                                "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n" +
                                "left join salesheader sh on sh.id = eco.header\r\n" +
                                "left join users u on u.id = sh.assignedto\r\n" +
                                "left join contactdetails cd on cd.id =sh.lead_id\r\n" +
                                "left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "where eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' and ea.Year = @year and eco.mailing_id in(" + AddListParameters(listParameters, "mlist", mailings) + ") " +
                                "@camp_param_str @rep_cond_param_str @payparamstr @frcondstr group by eco.flag, ea.zone, eco.order_num, eco.cover_id, eco.rate, u.fname, u.lname, u.shortname, cd.companyname";


            sql_query2 = sql_query2.Replace("@camp_param_str", campparam_str);
            // repcond is spliced in as raw SQL text rather than parameters. It must be a
            // where-clause fragment in the same " and ..." form as the others, or empty.
            sql_query2 = sql_query2.Replace("@rep_cond_param_str", repcond);
            sql_query2 = sql_query2.Replace("@payparamstr", payparamstr);
            sql_query2 = sql_query2.Replace("@frcondstr", frconds);






            DataTable dt2 = new DataTable();
            SqlConnection conn2 = new SqlConnection(m_conn_str);
            SqlCommand com2 = new SqlCommand(sql_query2, conn2);
            com2.Parameters.AddRange(listParameters.ToArray());
            com2.Parameters.AddWithValue("@year", year);
            com2.Parameters.AddWithValue("@div", div ?? String.Empty);
            SqlDataAdapter adapter2 = new SqlDataAdapter(com2);
            // The statement returns no result set, so dt2 stays empty. The effect of the call is
            // the new table on the server.
            adapter2.Fill(dt2);
        }
        #endregion


        #region TEMP MakeCoversOrdersDataForSalesByRepPublNew
        /// <summary>
        /// Положения за периол или за год для публикаций
        /// </summary>
        private System.Data.DataTable MakeCoversOrdersDataForSalesByRepPublNew(int year, String st_date, String end_date, bool all_date)
        {
            // The two query texts differ only in the where clause: all_date selects every order of
            // mailings in the given mailing year, otherwise orders created within the date range.
            // Both exclude the same status letters, and orders with a NULL status are excluded
            // too.
            String sql_query = "";
            if (all_date)
            {
                // The zones_st subquery matches only on mailing_id and cover_id. Each row
                // therefore lists the zones of every order for the same mailing and cover, not
                // just its own.
                sql_query = "select * ,\r\n" +
                                "STUFF\r\n" +
                                "(\r\n" +
                                "   (\r\n" +
                                "      SELECT distinct ',' + ea.zone\r\n" +
                                "      FROM envelope_cover_order M\r\n" +
                                "      left join envelope_cover_order_area ecoa on ecoa.OrderID = M.ID\r\n" +
                                "      left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "      WHERE M.mailing_id = eco.mailing_id and M.cover_id = eco.cover_id\r\n" +
                                "      FOR XML PATH('')\r\n" +
                                "   ), 1, 1, ''\r\n" +
                                ")as zones_st\r\n\r\n\r\n" +
                                "from envelope_cover_order eco\r\n" +
                                "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                                "where em.mailingyear = " + year.ToString() + " and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";
            }
            else
            {
                sql_query = "select * ,\r\n" +
                                "STUFF\r\n" +
                                "(\r\n" +
                                "   (\r\n" +
                                "      SELECT distinct ',' + ea.zone\r\n" +
                                "      FROM envelope_cover_order M\r\n" +
                                "      left join envelope_cover_order_area ecoa on ecoa.OrderID = M.ID\r\n" +
                                "      left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "      WHERE M.mailing_id = eco.mailing_id and M.cover_id = eco.cover_id\r\n" +
                                "      FOR XML PATH('')\r\n" +
                                "   ), 1, 1, ''\r\n" +
                                ")as zones_st\r\n\r\n\r\n" +
                                "from envelope_cover_order eco\r\n" +
                                "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                                "where CONVERT(varchar(10), eco.datecreated, 111) between @st_date and @end_date and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";
            }


            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand();
            com.Connection = conn;
            com.CommandText = sql_query;
            // Both date parameters are bound in either branch. The year branch never references
            // them, which SQL Server accepts.
            com.Parameters.AddWithValue("@st_date", st_date ?? String.Empty);
            com.Parameters.AddWithValue("@end_date", end_date ?? String.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);

            return dt;
        }
        #endregion

        /// <summary>
        /// Expands each cover order row into one row per zone and writes them all to
        /// UnstuffCoversOrderBulk through Bulc. It expects the columns produced by the select *
        /// queries above: flag, mailing_id, header, cover_id, order_num, rate, tax and zones_st.
        /// Because nothing is written until the loop finishes, a row that throws in an unguarded
        /// conversion aborts the whole batch.
        /// </summary>
        private void MakeUnStuffCoversOrderNewBulk(System.Data.DataTable covers_dt)
        {
            char[] delimiterChars = { ','};
            String str = "select * from UnstuffCoversOrder";
            DataTable newdt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(str, conn);
            com.CommandTimeout = 0;



            // SqlBulkCopy without column mappings matches columns by position. This column order
            // must therefore follow the column order of the destination table.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("order_num", typeof(int));
            dt.Columns.Add("mailing_id", typeof(int));
            dt.Columns.Add("cover_id", typeof(int));
            dt.Columns.Add("zones", typeof(string));
            dt.Columns.Add("rate", typeof(decimal));
            dt.Columns.Add("tax", typeof(int));
            dt.Columns.Add("header", typeof(int));
            dt.Columns.Add("Flag", typeof(int));





            for (int i = 0; i < covers_dt.Rows.Count; i++)
            {
                // A missing, empty or non-numeric flag is caught and stored as -1. A missing
                // column also throws and is caught by the same handler.
                int flag = -1;
                try
                {
                    flag = Convert.ToInt32(covers_dt.Rows[i]["flag"].ToString());
                }
                catch
                {
                    flag = -1;
                }

                // Unlike flag, rate and tax, these four values are not guarded. A NULL or
                // unparsable value throws FormatException out of the method.
                int mailing_id = Convert.ToInt32(covers_dt.Rows[i]["mailing_id"].ToString());
                int header = Convert.ToInt32(covers_dt.Rows[i]["header"].ToString());
                int cover_id = Convert.ToInt32(covers_dt.Rows[i]["cover_id"].ToString());
                int order_num = Convert.ToInt32(covers_dt.Rows[i]["order_num"].ToString());
                Decimal rate = 0;
                try
                {
                    rate = Convert.ToDecimal(covers_dt.Rows[i]["rate"].ToString());
                }
                catch
                {
                    rate = 0;
                }
                int tax = 0;
                try
                {
                    tax = Convert.ToInt32(covers_dt.Rows[i]["tax"].ToString());
                }
                catch
                {
                    tax = 0;
                }

                // "N1,N2,N3" yields three rows, one per zone, each with the same order values. An
                // order with no zones has an empty zones_st. Split then returns a single empty
                // string, so that order still produces one row with an empty zone.
                List<String> zones = covers_dt.Rows[i]["zones_st"].ToString().Trim().Split(delimiterChars).ToList();


                for (int j = 0; j < zones.Count; j++)
                {
                    System.Data.DataRow dataRow = dt.NewRow();
                    // Column names are matched without regard to case here, so "flag" sets the
                    // Flag column.
                    dataRow["flag"] = flag;
                    dataRow["order_num"] = order_num;
                    dataRow["header"] = header;
                    dataRow["mailing_id"] = mailing_id;
                    dataRow["cover_id"] = cover_id;
                    dataRow["rate"] = rate;
                    dataRow["tax"] = tax;
                    dataRow["zones"] = zones[j];
                    dt.Rows.Add(dataRow);
                }
            }
            // All expanded rows are sent in a single call once every input row has been processed.
            Bulc(dt);
        }

        /// <summary>
        /// Does the same per-zone expansion as MakeUnStuffCoversOrderNewBulk but writes through an
        /// adapter update into UnstuffCoversOrder. It first loads that table's current rows, which
        /// also gives the DataSet its schema.
        /// </summary>
        private void MakeUnStuffCoversOrderNew(System.Data.DataTable covers_dt)
        {
            char[] delimiterChars = { ',' };
            String str = "select * from UnstuffCoversOrder";


            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(str, conn);
            com.CommandTimeout = 0;
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            DataSet set = new DataSet();
            adapter.Fill(set, "UnstuffCoversOrder");





            // The command builder derives the INSERT command from the adapter's select statement.
            // It must exist before Update is called.
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

            for (int i = 0; i < covers_dt.Rows.Count; i++)
            {
                int flag = -1;
                try
                {
                    flag = Convert.ToInt32(covers_dt.Rows[i]["flag"].ToString());
                }
                catch
                {
                    flag = -1;
                }

                int mailing_id = Convert.ToInt32(covers_dt.Rows[i]["mailing_id"].ToString());
                int header = Convert.ToInt32(covers_dt.Rows[i]["header"].ToString());
                int cover_id = Convert.ToInt32(covers_dt.Rows[i]["cover_id"].ToString());
                int order_num = Convert.ToInt32(covers_dt.Rows[i]["order_num"].ToString());
                Decimal rate = 0;
                try
                {
                    rate = Convert.ToDecimal(covers_dt.Rows[i]["rate"].ToString());
                }
                catch
                {
                    rate = 0;
                }
                int tax = 0;
                try
                {
                    tax = Convert.ToInt32(covers_dt.Rows[i]["tax"].ToString());
                }
                catch
                {
                    tax = 0;
                }

                List<String> zones = covers_dt.Rows[i]["zones_st"].ToString().Trim().Split(delimiterChars).ToList();


                for (int j = 0; j < zones.Count; j++)
                {
                    // New rows come from the loaded table so they carry its column schema. Each
                    // one becomes an INSERT when the adapter is updated.
                    System.Data.DataRow dataRow = set.Tables["UnstuffCoversOrder"].NewRow();
                    dataRow["flag"] = flag;
                    dataRow["order_num"] = order_num;
                    dataRow["header"] = header;
                    dataRow["mailing_id"] = mailing_id;
                    dataRow["cover_id"] = cover_id;
                    dataRow["rate"] = rate;
                    dataRow["tax"] = tax;
                    dataRow["zones"] = zones[j];
                    set.Tables["UnstuffCoversOrder"].Rows.Add(dataRow);
                }
            }
           
            // Only rows added in the loop are written back, one INSERT each. Rows loaded by Fill
            // are unchanged, so they produce no statements.
            adapter.Update(set, "UnstuffCoversOrder");
        }

        /// <summary>
        /// Writes the whole table to UnstuffCoversOrderBulk on a connection it opens and closes
        /// itself.
        /// </summary>
        private void Bulc(System.Data.DataTable dt)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            conn.Open();

            // TableLock takes a bulk-update lock on the destination, and FireTriggers runs its
            // insert triggers. UseInternalTransaction wraps each batch in its own transaction.
            // With the default batch size every row forms one batch, so a failure leaves none of
            // the rows written.
            SqlBulkCopyOptions bo = SqlBulkCopyOptions.TableLock |
                        SqlBulkCopyOptions.FireTriggers | SqlBulkCopyOptions.UseInternalTransaction;

            // An internal transaction cannot be combined with an external one, so the transaction
            // argument is null.
            SqlBulkCopy sbc = new SqlBulkCopy(conn, bo, null);
            // A timeout of 0 lets the copy run with no time limit.
            sbc.BulkCopyTimeout = 0;
            sbc.DestinationTableName = "UnstuffCoversOrderBulk";
            sbc.WriteToServer(dt);
            conn.Close();
        }

        #region TEMP MakeCoversOrdersDataForSalesByRepMailingsNew
        /// <summary>
        /// Положения за периол или за год выбранных мейлингов
        /// </summary>
        private System.Data.DataTable MakeCoversOrdersDataForSalesByRepMailingsNew(int year, String st_date, String end_date, bool all_date, String mailings)
        {
            // The command is created before the query text because AddInListParameters receives it
            // while the mailing filter is being built.
            SqlCommand com = new SqlCommand();
            String sql_query = "";
            String mailings_param = "";
            // A blank mailings string applies no mailing filter, and a null one throws on Trim.
            if (mailings.Trim() == String.Empty)
            {
                mailings_param = "";
            }
            else
            {
                mailings_param = " and eco.mailing_id in (" + AddInListParameters(com, "@mailing", mailings) + ") ";
            }
            if (all_date)
            {
                // Same query pair as MakeCoversOrdersDataForSalesByRepPublNew: the year form or
                // the creation-date range form, each followed by the optional mailing placeholder.
                // zones_st again collects zones across all orders for the same mailing and cover.
                sql_query = "select * ,\r\n" +
                                "STUFF\r\n" +
                                "(\r\n" +
                                "   (\r\n" +
                                "      SELECT distinct ',' + ea.zone\r\n" +
                                "      FROM envelope_cover_order M\r\n" +
                                "      left join envelope_cover_order_area ecoa on ecoa.OrderID = M.ID\r\n" +
                                "      left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "      WHERE M.mailing_id = eco.mailing_id and M.cover_id = eco.cover_id\r\n" +
                                "      FOR XML PATH('')\r\n" +
                                "   ), 1, 1, ''\r\n" +
                                ")as zones_st\r\n\r\n" +
                                "from envelope_cover_order eco\r\n" +
                                "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                                "where em.mailingyear = " + year.ToString() + " and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' @mailingsparam_str";
            }
            else
            {
                sql_query = "select * ,\r\n" +
                                "STUFF\r\n" +
                                "(\r\n" +
                                "   (\r\n" +
                                "      SELECT distinct ',' + ea.zone\r\n" +
                                "      FROM envelope_cover_order M\r\n" +
                                "      left join envelope_cover_order_area ecoa on ecoa.OrderID = M.ID\r\n" +
                                "      left join envelope_area ea on ea.id = ecoa.ZoneID\r\n" +
                                "      WHERE M.mailing_id = eco.mailing_id and M.cover_id = eco.cover_id\r\n" +
                                "      FOR XML PATH('')\r\n" +
                                "   ), 1, 1, ''\r\n" +
                                ")as zones_st\r\n" +
                                "from envelope_cover_order eco\r\n" +
                                "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                                "where CONVERT(varchar(10), eco.datecreated, 111) between @st_date and @end_date and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' @mailingsparam_str";
            }
            // The placeholder is swapped for the IN fragment, or removed when no mailings were
            // given.
            sql_query = sql_query.Replace("@mailingsparam_str", mailings_param);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            com.Connection = conn;
            com.CommandText = sql_query;
            com.Parameters.AddWithValue("@st_date", st_date ?? String.Empty);
            com.Parameters.AddWithValue("@end_date", end_date ?? String.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(com);
            adapter.Fill(dt);

            return dt;
        }
        #endregion

        #region TEMP DeleteWebOrders
        // an order can be deleted while nothing has set its status yet (salesdetails: contractCanceled)
        private bool IsRepCanDelOrder(int id, String type)
        {
            // Type is compared without regard to case. "M" reads contractCanceled from
            // salesdetails, "E" and "C" read the status of the matching order table, and any other
            // value falls back to digital_order.
            String sql_query = "select status from digital_order where id = @id";
            if (type.ToUpper() == "M")
                sql_query = "select contractCanceled as status from salesdetails where id = @id";
            else if (type.ToUpper() == "E")
                sql_query = "select status from envelope_order where id = @id";
            else if (type.ToUpper() == "C")
                sql_query = "select status from envelope_cover_order where id = @id";
            DataTable dt = new DataTable();
            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql_query, cn);
            cmd.Parameters.AddWithValue("@id", id);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            // Returns false when no row has that id. A NULL status becomes an empty string through
            // ToString, so it counts the same as a blank one.
            return dt.Rows.Count > 0 && dt.Rows[0]["status"].ToString().Trim() == String.Empty;
        }

        /// <summary>
        /// Удаление заказов выбранных в Приемнике
        /// </summary>
        public bool DeleteWebOrders(List<int> order_id, String type, out List<int> bad_id)
        {

            // bad_id is filled in every case, including when the method returns true, so the
            // caller can tell which ids were refused.
            bad_id = new List<int>();
            List<int> id_code = new List<int>();

            String str_id = "";
            String contr_status = "";
            String table_name = "";
            // Runs one status query per id before any update. Every id ends up in exactly one of
            // the two lists.
            foreach (int id in order_id)
            {
                if (!IsRepCanDelOrder(id, type))
                {
                    bad_id.Add(id);
                }
                else
                {
                    id_code.Add(id);
                }
            }
            // Returns false only when no id passed. An empty order_id list also returns false,
            // because both counts are 0.
            if (order_id.Count == bad_id.Count)
            {
                return false;
            }
            // Joins the accepted ids into a comma list, e.g. [4, 7, 9] becomes "4,7,9". At least
            // one id is present here, so the IN list is never empty.
            for (int i = 0; i < id_code.Count; i++)
            {
                str_id += id_code[i].ToString();
                if (i < id_code.Count - 1)
                {
                    str_id += ",";
                }
            }
            contr_status = "";
            table_name = "";
            // Chooses the table and column with the same type mapping IsRepCanDelOrder used to
            // check the status.
            if (type.ToUpper() == "M")
            {
                table_name = "salesdetails";
                contr_status = "contractCanceled";
            }
            else if (type.ToUpper() == "E")
            {
                table_name = "envelope_order";
                contr_status = "status";
            }
            else if (type.ToUpper() == "C")
            {
                table_name = "envelope_cover_order";
                contr_status = "status";
            }
            else
            {
                table_name = "digital_order";
                contr_status = "status";
            }
            // Table and column names cannot be SQL parameters, so they are substituted as text.
            // Their values come only from the fixed choices above.
            String sql_query = "update @tableparamstr set @fieldparamstr = 'D' where id in( " + str_id + ")";
            sql_query = sql_query.Replace("@fieldparamstr", contr_status);
            sql_query = sql_query.Replace("@tableparamstr", table_name);
            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cn.Open();
            cmd.CommandText = sql_query;
            // A failing update is reported in a message box and not rethrown, so the method still
            // returns true after it.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            cn.Close();
            return true;
        }
        #endregion


        #endregion

    }
}
