/*
 * Reads and writes the envelope-campaign tables of a SQL Server database. It looks up envelope
 * areas (zones) by year, campaign, panel, zone or free-text filter, and it reads order types,
 * stocks, design options and mailing codes per docket. Its writes link zones to reps, set an
 * order's type, update an existing envelope order with its area rows, and append new contract
 * orders. Each method builds its own SqlConnection from m_conn_str, the only shared state, and a
 * SqlDataAdapter opens and closes that connection around Fill or Update. Row edits rely on
 * SqlCommandBuilder to derive UPDATE or INSERT statements from the adapter's SELECT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;
namespace VELNOZO.CRM.Utils {
    public partial class SQLUtils {
        /// <summary>
        /// Inserts one Zone_Rep row linking a zone of the given type to a rep for a date range,
        /// unless a row with the same type, zone, rep and start date already exists. The statement
        /// is run through adapter.Fill, which executes it and leaves result_table empty.
        /// </summary>
        public void AddEnvZonesToRepforJasperReport(char type, int EnvAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate) {
            // End_Dt is not part of the existence check. A second call that differs only in end
            // date inserts nothing and does not change the stored end date.
            var query = @" IF NOT EXISTS (SELECT * FROM [dbo].[Zone_Rep] 
                   WHERE Zone_Tp = @Zone_Tp
                   AND Zone_Id = @Zone_Id
                   AND Rep_id = @Rep_id
                   AND Start_Dt = @Start_Dt)
 INSERT INTO [dbo].[Zone_Rep] ([Zone_Tp],[Zone_Id],[Rep_id],[Start_Dt],[End_Dt]) VALUES (@Zone_Tp, @Zone_Id, @Rep_id, @Start_Dt, @End_Dt)";
            var result_table = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(query, conn);
            // The char becomes a one-character string; GetRepAreaList treats type 'I' rows as
            // envelope areas and all others as rows of the areas table.
            cmd.Parameters.AddWithValue("@Zone_Tp", type.ToString());
            cmd.Parameters.AddWithValue("@Zone_Id", EnvAreaIDs);
            cmd.Parameters.AddWithValue("@Rep_id", SelectedRep);
            // Dates are sent as invariant-culture yyyyMMdd text, so 5 March 2024 becomes
            // "20240305" regardless of the machine's culture settings.
            cmd.Parameters.AddWithValue("@Start_Dt", SDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            cmd.Parameters.AddWithValue("@End_Dt", EDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result_table);
        }
        /// <summary>
        /// Returns every Zone_Rep row for the rep plus RepName (first and last name joined with no
        /// separator) and an Area label. Zone_Tp 'I' takes zone followed by tag from envelope_area,
        /// and any other type takes the area column from the areas table. Both joins match on the
        /// same zone_id, and only the CASE decides which value is shown. The left joins keep
        /// Zone_Rep rows whose user or zone has no match.
        /// </summary>
        public DataTable GetRepAreaList(int repId) {
            string qString = $@" SELECT c.*, u.fname + u.lname as RepName, case when Zone_Tp = 'I' then ea.zone + ea.tag else a.area end as Area FROM [dbo].[Zone_Rep] c left join bratevia.[dbo].[users] u on u.id = c.Rep_id left join bratevia.[dbo].[envelope_area] ea on ea.id = c.zone_id left join bratevia.[dbo].areas a on a.id = c.zone_id where rep_id = " + repId.ToString();
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Returns full envelope_area rows for one year and campaign ordered by code. With
        /// active_only, only rows with active = 'Y' are returned. The year is written into the text
        /// as an integer, and the campaign is a parameter where null is sent as an empty string.
        /// The result matches GetPanelsByCampaign.
        /// </summary>
        public DataTable GetPanelsByCanpaign(int mailing_year, string campaign, bool active_only) {
            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + " and campaign = @campaign order by  code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + " and campaign = @campaign ORDER BY code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Returns areas of the year and campaign that have an active release-schedule row for
        /// mailing_id with the same year, campaign and panel. active_only is not read: both the
        /// area and the schedule row must always be active. Because of the inner join, an area is
        /// returned once for each matching schedule row. The columns of both tables come back.
        /// </summary>
        public DataTable GetPanelsByCanpaignandSchedule(int mailing_year, int mailing_id, string campaign, bool active_only) {
            string qString;
            qString = "select * from envelope_area ea INNER JOIN envelope_release_schedule ers ON ers.year= ea.year and ers.campaign=ea.campaign and ers.panel=ea.panel and ers.mailing_id= " + mailing_id.ToString() + " where ers.active='Y' AND ea.active = 'Y' and ea.Year = " + mailing_year.ToString() + " and ea.campaign = @campaign ORDER BY code";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }

        /// <summary>
        /// Filters by year and panel only, so areas from every campaign that use that panel name
        /// are returned, ordered by code.
        /// </summary>
        public DataTable GetAreasZonesByPanel(int mailing_year, string panel, bool active_only) {

            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + "and panel = @panel order by  code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + "and panel = @panel ORDER BY code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@panel", panel ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Returns the areas of one campaign and panel for a mailing year. For the listed campaign
        /// names it returns at once an empty DataTable that has no columns and runs no query. The
        /// comparison is case-sensitive, so "solo" still queries.
        /// </summary>
        public DataTable GetAreasZonesByPanelMailingId(int mailing_year, string camp, string panel, int mailingId, bool active_only) {
            DataTable result = new DataTable();
            if (camp == "PrintOnly" || camp == "Solo" || camp == "Addressed" || camp == "MediaDistribution" || camp == "MOBO" || camp == "Fulfillment")
                return result;
            string qString = "";
            // Years before 2023 filter envelope_area alone and honour active_only. From 2023 on,
            // active_only is ignored and per-mailing activation decides which zones appear.
            if (mailing_year < 2023) {
                if (!active_only)
                    qString = "select * from envelope_area  where Year = " + mailing_year.ToString() + " and campaign = @camp and panel = @panel order by  code";
                else
                    qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + " and campaign = @camp and panel = @panel ORDER BY code";
            } else {
                // The WHERE tests on eza.active and eza.MailingId discard rows that found no
                // activation record, so this left join acts as an inner join. A zone is listed
                // only when it is active itself and activated for mailingId. The embedded \r\n is
                // plain whitespace to SQL.
                qString = "select * from envelope_area ea  left join EnvZoneLevelActivationPerMailing eza ON eza.MailingYear = ea.Year\r\n                            and eza.Campaign= ea.campaign and eza.Panel= ea.panel and eza.ZoneId = ea.id   \r\n                            where  eza.active = 'Y' and ea.active='Y' and  eza.MailingId=" + mailingId.ToString() + " and ea.Year = " + mailing_year.ToString() + " and ea.campaign = @camp and ea.panel = @panel ORDER BY code";
            }

            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@camp", camp ?? "");
            cmd.Parameters.AddWithValue("@panel", panel ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Same filter and ordering as GetPanelsByCanpaign: areas of one year and campaign,
        /// optionally only active ones.
        /// </summary>
        public DataTable GetAreasZonesByCanpaign(int mailing_year, string campaign, bool active_only) {

            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + "and campaign = @campaign order by  code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + "and campaign = @campaign ORDER BY code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Narrows the year and campaign query to one zone value. A null zone or campaign is sent
        /// as an empty string, so only rows with an empty value in that column match.
        /// </summary>
        public DataTable GetAreasZonesByCanpaignZones(int mailing_year, string campaign, string zone, bool active_only) {
            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + "and campaign = @campaign and zone = @zone order by code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + "and campaign = @campaign and zone = @zone order by code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign ?? "");
            cmd.Parameters.AddWithValue("@zone", zone ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Despite the name, it returns full envelope_area rows for the year ordered by code, not a
        /// distinct campaign list. A campaign appears once per area it has.
        /// </summary>
        public DataTable GetCampaignsByMailingYear(int mailing_year, bool active_only) {
            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + " order by  code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + " ORDER BY code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Returns every area row of the year and campaign, not distinct panels. Callers that need
        /// panel names must collapse repeated values themselves.
        /// </summary>
        public DataTable GetPanelsByCampaign(int mailing_year, string campaign, bool active_only) {
            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + " and campaign = @campaign order by  code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + " and campaign = @campaign ORDER BY code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }        
        /// <summary>
        /// Returns the areas of one campaign and panel in a year, ordered by code, optionally only
        /// active ones.
        /// </summary>
        public DataTable GetZonesByPanel(int mailing_year, string campaign, string panel, bool active_only) {
            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = " + mailing_year.ToString() + " and campaign = @campaign and panel = @panel order by  code";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = " + mailing_year.ToString() + " and campaign = @campaign and panel = @panel ORDER BY code";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign ?? "");
            cmd.Parameters.AddWithValue("@panel", panel ?? "");
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Free-text search within a year. The trimmed filter is wrapped in % on the server and
        /// matched as a substring of name, code, campaign or tag. For example, "north" matches a
        /// name "Northgate" under a case-insensitive collation. Any % or _ typed by the user also
        /// acts as a LIKE wildcard. A null filter throws at Trim.
        /// </summary>
        public DataTable GetEnvelopsAreas(string filter, string year, bool active_only) {

            string qString;
            if (!active_only)
                qString = "select * from envelope_area where Year = @year and (name like ('%' + @filter + '%') or code like ('%' + @filter + '%') or campaign like ('%' + @filter + '%') or tag like ('%' + @filter + '%')) order by code, name";
            else
                qString = "select * from envelope_area where active = 'Y' and Year = @year and (name like ('%' + @filter + '%') or code like ('%' + @filter + '%') or campaign like ('%' + @filter + '%') or tag like ('%' + @filter + '%')) order by code, name";

            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            // Year is sent as a string parameter and compared with the Year column by SQL Server's
            // implicit conversion.
            cmd.Parameters.AddWithValue("@year", year ?? "");
            cmd.Parameters.AddWithValue("@filter", filter.Trim());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }

        /// <summary>
        /// Mailing-aware search. Int32.Parse throws FormatException on a non-numeric year;
        /// otherwise the parsed value only picks the branch, and the original text goes into the
        /// query. For example, "2022" takes the older branch. In that branch active_only = false
        /// applies no mailing restriction at all.
        /// </summary>
        public DataTable GetEnvelopsAreas(string filter, string year, int mailing_id, bool active_only) {

            var i_year = Int32.Parse(year);
            string qString = "";
            if (i_year < 2023) {
                if (!active_only)
                    qString = "select * from envelope_area where Year = " + year + " and (name like ('%' + @filter + '%') or code like ('%' + @filter + '%') or campaign like ('%' + @filter + '%') or tag like ('%' + @filter + '%')) order by code, name";
                else
                    qString = "select * from envelope_area where active = 'Y' and Year = " + year + " and (name like ('%' + @filter + '%') or code like ('%' + @filter + '%') or campaign like ('%' + @filter + '%') or tag like ('%' + @filter + '%'))" +
                        " and campaign in (select campaign from envelope_release_schedule where mailing_id = " + mailing_id.ToString() + @" and active='Y' and year=" + year + ")" +
                        " and panel in    (select panel from    envelope_release_schedule where mailing_id = " + mailing_id.ToString() + @" and active='Y' and year=" + year + ")" +
                        " order by code, name";
            } else {
                // From 2023 on, active_only is ignored. Results must also have their id activated
                // for the mailing in EnvZoneLevelActivationPerMailing, and they are ordered by
                // code only.
                qString = @"select * from envelope_area ea where ea.active = 'Y' and ea.Year = " + year + @" and (ea.name like ('%' + @filter + '%') or ea.code like ('%' + @filter + '%') or ea.campaign like ('%' + @filter + '%') or ea.tag like ('%' + @filter + '%'))" +
                    " and ea.campaign in (select campaign from envelope_release_schedule where mailing_id = " + mailing_id.ToString() + @" and active='Y' and year=" + year + ")" +
                    " and ea.panel in    (select panel from    envelope_release_schedule where mailing_id = " + mailing_id.ToString() + @" and active='Y' and year=" + year + ")" +
                    @" and ea.Id in 
                                  (select zoneid from EnvZoneLevelActivationPerMailing 
                                    where mailingid  = " + mailing_id.ToString() + " and active='Y' and year=" + year + ") " +
                    " order by code";
            }


            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            // Only the filter is a parameter here; year and mailing_id are written into the
            // command text.
            cmd.Parameters.AddWithValue("@filter", filter.Trim());
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Returns every envelope_stock row, unfiltered and unordered.
        /// </summary>
        public DataTable GetStocks() {
            var qString = "select * from envelope_stock";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);

            return result;
        }
        /// <summary>
        /// Lists order types by name, leaving out any row with Id 0 or below.
        /// GetOrderTypeByOrderNum reports Id 0 as 'None' when an order has no type.
        /// </summary>
        public DataTable GetOrderTypes() {
            var qString = "select * from EnvelopOrderType WHERE Id>0 order by name";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);
            return result;
        }
        /// <summary>
        /// Runs the same query as GetOrderTypes, so both lists contain identical rows.
        /// </summary>
        public DataTable GetOrderTypesForEdit() {
            var qString = "select * from EnvelopOrderType WHERE Id>0 order by name";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);
            return result;
        }
        /// <summary>
        /// Returns at most one row holding the type of the order with this number. A missing or
        /// unmatched OrderTypeId yields Id 0, Name 'None' and Notes ''. When no envelope_order row
        /// has the number, the table is empty. Without ORDER BY, if that number's rows carry
        /// different types, which one is returned is not fixed.
        /// </summary>
        public DataTable GetOrderTypeByOrderNum(int order_num) {
            var qString = @"select distinct top 1 Isnull(eot.Id, 0) AS Id, Isnull(eot.Name,'None') AS Name,
Isnull(eot.Notes, '') AS Notes from envelope_order eo 
LEFT JOIN EnvelopOrderType eot ON eo.OrderTypeId= eot.Id
where order_num =@order_num";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(qString, conn);
            cmd.Parameters.AddWithValue("@order_num", order_num);
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(result);
            return result;
        }
        /// <summary>
        /// Sets OrderTypeId on every envelope_order row with this order_num, since several rows can
        /// share a number. No matching row is not an error.
        /// </summary>
        public void SaveOrderTypeIdwithOrderNum(int newOrderTypeid, int order_num) {
            string query = @"update envelope_order SET orderTypeId=@OrderTypeId where order_num =@Order_num";
            // The using block disposes the connection even when ExecuteNonQuery throws.
            using (var conn = new SqlConnection(m_conn_str)) {
                conn.Open();
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@OrderTypeId", newOrderTypeid);
                cmd.Parameters.AddWithValue("@Order_num", order_num);

                try {
                    cmd.ExecuteNonQuery();
                } catch (Exception ex) {
                    // Writes only the inner exception, which may be null and print an empty line.
                    // The bare throw then rethrows the original exception with its stack trace
                    // intact.
                    Console.WriteLine(ex.InnerException);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns every EnvSoloDropArea row, unfiltered.
        /// </summary>
        public DataTable GetSoloCampaign() {

            var qString = "select * from EnvSoloDropArea";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);
            return result;
        }

        /// <summary>
        /// Returns every designOptions row, unfiltered.
        /// </summary>
        public DataTable GetDesignList() {
            var qString = "select * from designOptions";
            var result = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(result);

            return result;
        }

        /// <summary>
        /// Builds a comma-separated list of the mailing codes linked to the item's docket. The year
        /// argument is not read. An item without a docket, or a docket with no rows, gives "".
        /// </summary>
        public string GetCoordMMailings(CoordViewDataDTO item, int year) {
            string result = "";
            if (!item.Docket.HasValue)
                return result;
            // DISTINCT over code and DocketNumber reduces to distinct codes, because every row has
            // the same docket number. The left join keeps docket rows whose mailing is missing;
            // their NULL code becomes an empty entry through DBNull.ToString.
            var qString = @"select distinct em.code, edo.DocketNumber from envelopedocket edo
left join envelope_mailing em on em.id = edo.DocketMailingID
where edo.DocketNumber =  " + item.Docket.ToString();
            var resultTable = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(resultTable);
            if (resultTable.Rows.Count == 0)
                return result;
            // A comma follows every code except the last, so codes M1 and M2 give "M1,M2". There
            // is no ORDER BY, so the sequence is not fixed.
            for (int i = 0; i < resultTable.Rows.Count; i++) {
                result += resultTable.Rows[i]["code"].ToString();
                if (i < resultTable.Rows.Count - 1)
                    result += ",";
            }

            return result;
        }

        /// <summary>
        /// Same comma-joined mailing-code lookup as GetCoordMMailings, built from the docket of an
        /// output-view item. The year argument is not read here either.
        /// </summary>
        public string GetOutputMMailings(OutputViewDataDTO item, int year) {
            string result = "";
            var qString = @"select distinct em.code, edo.DocketNumber from envelopedocket edo
left join envelope_mailing em on em.id = edo.DocketMailingID
where edo.DocketNumber =  " + item.Docket.ToString();
            var resultTable = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(qString, conn));
            adapter.Fill(resultTable);
            if (resultTable.Rows.Count == 0)
                return result;
            for (int i = 0; i < resultTable.Rows.Count; i++) {
                result += resultTable.Rows[i]["code"].ToString();
                if (i < resultTable.Rows.Count - 1)
                    result += ",";
            }
            return result;
        }

        /// <summary>
        /// Loads the envelope_order row with eo.Id and overwrites its editable columns from eo. It
        /// then rewrites each area row through UpdateEnvZones, and finally saves the order through
        /// a builder-generated UPDATE. If no row has that id, nothing is written, area rows
        /// included.
        /// </summary>
        public void SaveEnvOrders(EnvelopsOrder eo, List<EnvelopsOrderArea> eoal, bool is_standard_stock) {
            var query = "select * from envelope_order where id = " + eo.Id.ToString() + " order by id";
            var result_table = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(query, conn));
            var data_set = new DataSet();
            adapter.Fill(data_set, "envelope_order");

            if (data_set.Tables[0].Rows.Count > 0) {
                // The builder attaches itself to the adapter and supplies the UPDATE command used
                // by adapter.Update. It must exist before Update is called.
                var builder = new SqlCommandBuilder(adapter);
                if (eo.Contract_number != null)
                    data_set.Tables["envelope_order"].Rows[0]["contract_number"] = eo.Contract_number;
                else
                    data_set.Tables["envelope_order"].Rows[0]["contract_number"] = System.DBNull.Value;
                // Exactly one stock form is kept. A standard stock stores stock_id and clears
                // custom_stock to "". A custom stock stores its text and sets stock_id to 0.
                if (is_standard_stock) {
                    data_set.Tables["envelope_order"].Rows[0]["stock_id"] = eo.Stock_id;
                    data_set.Tables["envelope_order"].Rows[0]["custom_stock"] = "";
                }
                else {
                    data_set.Tables["envelope_order"].Rows[0]["custom_stock"] = eo.Custom_stock;
                    data_set.Tables["envelope_order"].Rows[0]["stock_id"] = 0;
                }

                data_set.Tables["envelope_order"].Rows[0]["status"] = eo.Status;
                // Nullable order fields are written as DBNull when they have no value, so the
                // column is cleared rather than left unchanged.
                if (eo.Print_only.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["print_only"] = eo.Print_only;
                else
                    data_set.Tables["envelope_order"].Rows[0]["print_only"] = System.DBNull.Value;
                data_set.Tables["envelope_order"].Rows[0]["paymentdetail"] = eo.Payment_details_id;
                if (eo.Payment_promotion_id.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["paymentpromotionid"] = eo.Payment_promotion_id;
                else
                    data_set.Tables["envelope_order"].Rows[0]["paymentpromotionid"] = System.DBNull.Value;
                if (eo.Rate.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["rate"] = eo.Rate;
                else
                    data_set.Tables["envelope_order"].Rows[0]["rate"] = System.DBNull.Value;
                data_set.Tables["envelope_order"].Rows[0]["totalqty"] = eo.Quantity;
                data_set.Tables["envelope_order"].Rows[0]["hst"] = eo.Hst;
                data_set.Tables["envelope_order"].Rows[0]["terms"] = eo.Terms;
                data_set.Tables["envelope_order"].Rows[0]["subtotal"] = eo.SubTotal;
                data_set.Tables["envelope_order"].Rows[0]["total"] = eo.Total;
                if (eo.Bill_amount.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["bill_amount"] = eo.Bill_amount;
                else
                    data_set.Tables["envelope_order"].Rows[0]["bill_amount"] = System.DBNull.Value;
                if (eo.Bill_date.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["bill_date"] = eo.Bill_date;
                else
                    data_set.Tables["envelope_order"].Rows[0]["bill_date"] = System.DBNull.Value;
                if (eo.Cheque_number.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["cheque_number"] = eo.Cheque_number;
                else
                    data_set.Tables["envelope_order"].Rows[0]["cheque_number"] = System.DBNull.Value;
                if (eo.Shipping.HasValue)
                    data_set.Tables["envelope_order"].Rows[0]["shipping"] = eo.Shipping;
                else
                    data_set.Tables["envelope_order"].Rows[0]["shipping"] = System.DBNull.Value;
                // Uses the local clock of the machine running this code, not the database server's
                // time.
                data_set.Tables["envelope_order"].Rows[0]["date_modified"] = System.DateTime.Now;

                // Area rows are saved one by one on their own connections before the order row. If
                // the later order update fails, those area changes stay written.
                for (int j = 0; j < eoal.Count; j++)
                    UpdateEnvZones(eoal[j]);
                // Update sends only modified rows. The builder's default concurrency check
                // compares original values, so a row changed by someone else since Fill raises
                // DBConcurrencyException.
                adapter.Update(data_set, "envelope_order");
            }
        }

        /// <summary>
        /// Loads one envelope_order_area row and sets quantity to ReassignQuantity. runout becomes
        /// 1 or 0 and runout_rep true or false, both from IsRunOut. If no row has eoa.Id, Rows[0]
        /// throws, which stops SaveEnvOrders before the order row is saved.
        /// </summary>
        private void UpdateEnvZones(EnvelopsOrderArea eoa) {
            var query = "select * from envelope_order_area where id = " + eoa.Id.ToString();
            var result_table = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(query, conn));
            var data_set = new DataSet();
            adapter.Fill(data_set, "envelope_order_area");
            var builder = new SqlCommandBuilder(adapter);
            data_set.Tables["envelope_order_area"].Rows[0]["quantity"] = eoa.ReassignQuantity;
            int runout = 0;
            bool runout_rep = false;
            if (eoa.IsRunOut) {
                runout = 1;
                runout_rep = true;
            }
            data_set.Tables["envelope_order_area"].Rows[0]["runout"] = runout;
            data_set.Tables["envelope_order_area"].Rows[0]["runout_rep"] = runout_rep;
            adapter.Update(data_set, "envelope_order_area");
        }

        /// <summary>
        /// Appends one new envelope_order row per entry of envelops_order_list and sends them all
        /// in a single Update as builder-generated INSERTs. It reads the whole table to work out
        /// new ids. For each order it also passes every entry of envelops_order_area_list to
        /// SaveEnvOrderMailingArea with that order's id.
        /// </summary>
        public void SaveEnvContracts(List<EnvelopsOrder> envelops_order_list, List<EnvelopsArea> order_area_list, List<EnvelopsMailing> envelops_mailings_list, List<EnvelopsOrderArea> envelops_order_area_list) {
            var query = @"select * from envelope_order order by id";
            var result_table = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            var adapter = new SqlDataAdapter(new SqlCommand(query, conn));
            var data_set = new DataSet();
            adapter.Fill(data_set, "envelope_order");
            int order_id = 0;
            // An empty table starts ids at 1.
            if (data_set.Tables[0].Rows.Count == 0)
                order_id = 1;
            else {
                // Relies on ORDER BY id so the last row holds the highest id. With ids 1 to 41
                // stored, the first new order gets 42 and the next 43.
                order_id = Convert.ToInt32(data_set.Tables[0].Rows[data_set.Tables[0].Rows.Count - 1]["id"].ToString());
                order_id++;
            }
            var builder = new SqlCommandBuilder(adapter);
            for (int i = 0; i < envelops_order_list.Count; i++) {
                string status = "";
                var eo_row = data_set.Tables["envelope_order"].NewRow();
                eo_row["id"] = order_id;
                eo_row["header_id"] = envelops_order_list[i].Header_id;
                if (envelops_order_list[i].Contract_number != null)
                    eo_row["contract_number"] = envelops_order_list[i].Contract_number;
                else
                    eo_row["contract_number"] = System.DBNull.Value;

                // Status codes are translated: "1" becomes "P", "2" becomes "C", and anything else
                // is stored as "".
                if (envelops_order_list[i].Status == "1")
                    status = "P";
                else if (envelops_order_list[i].Status == "2")
                    status = "C";
                else
                    status = "";
                eo_row["status"] = status;

                eo_row["mailing_id"] = envelops_order_list[i].Mailing_id;
                eo_row["stock_id"] = envelops_order_list[i].Stock_id;
                if (envelops_order_list[i].Print_only.HasValue)
                    eo_row["print_only"] = envelops_order_list[i].Print_only;
                else
                    eo_row["print_only"] = System.DBNull.Value;

                if (envelops_order_list[i].Rate.HasValue)
                    eo_row["rate"] = envelops_order_list[i].Rate;
                else
                    eo_row["rate"] = System.DBNull.Value;
                if (envelops_order_list[i].Cheque_number.HasValue)
                    eo_row["cheque_number"] = envelops_order_list[i].Cheque_number;
                else
                    eo_row["cheque_number"] = System.DBNull.Value;
                // The (object) cast gives both branches of the conditional a common type so
                // DBNull.Value can be chosen.
                eo_row["shipping"] = envelops_order_list[i].Shipping.HasValue ? (object)envelops_order_list[i].Shipping : System.DBNull.Value;
                eo_row["hst"] = envelops_order_list[i].Hst;

                if (envelops_order_list[i].SubTotal.HasValue)
                    eo_row["subtotal"] = envelops_order_list[i].SubTotal;
                else
                    eo_row["subtotal"] = System.DBNull.Value;
                if (envelops_order_list[i].Total.HasValue)
                    eo_row["total"] = envelops_order_list[i].Total;
                else
                    eo_row["total"] = System.DBNull.Value;
                if (envelops_order_list[i].Bill_date.HasValue)
                    eo_row["bill_date"] = envelops_order_list[i].Bill_date;
                else
                    eo_row["bill_date"] = System.DBNull.Value;
                if (envelops_order_list[i].Bill_amount.HasValue)
                    eo_row["bill_amount"] = envelops_order_list[i].Bill_amount;
                else
                    eo_row["bill_amount"] = System.DBNull.Value;
                // When Quantity is null, totalqty is not assigned and keeps the new row's column
                // default.
                if (envelops_order_list[i].Quantity.HasValue)
                    eo_row["totalqty"] = envelops_order_list[i].Quantity;
                eo_row["tcirculation"] = envelops_order_list[i].TCirculation;
                eo_row["taptcirculation"] = envelops_order_list[i].TAPTCirculation;
                eo_row["terms"] = envelops_order_list[i].Terms;
                eo_row["date_created"] = envelops_order_list[i].Date_created;
                eo_row["paymentdetail"] = envelops_order_list[i].Payment_details_id;
                if (envelops_order_list[i].Payment_promotion_id.HasValue)
                    eo_row["paymentpromotionid"] = envelops_order_list[i].Payment_promotion_id;
                else
                    eo_row["paymentpromotionid"] = System.DBNull.Value;
                eo_row["custom_stock"] = envelops_order_list[i].Custom_stock;
                eo_row["enteredby"] = envelops_order_list[i].EnteredBy;
                data_set.Tables["envelope_order"].Rows.Add(eo_row);
                // SaveEnvOrderMailingArea runs before the order rows are inserted at the final
                // Update. At that point the order_id it receives exists only in the in-memory
                // DataSet.
                for (int j = 0; j < envelops_order_area_list.Count; j++) {
                    EnvelopsOrderArea eoa = envelops_order_area_list[j];
                    SaveEnvOrderMailingArea(order_id, eoa);
                }
                // Each order takes the next consecutive id.
                order_id++;
            }
            // One Update inserts all rows added above. If it fails, the area rows already saved
            // for those ids remain in the database.
            adapter.Update(data_set, "envelope_order");
        }
    }
}
