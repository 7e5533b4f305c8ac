/*
 * Reads and reshapes envelope-mailing data from SQL Server for reports and pick lists. Most
 * methods build a query, fill a DataTable through SqlDataAdapter on a new connection from
 * m_conn_str, and return it or a list built from it. The individual-flyers steps run in order:
 * MakeFinalDataForIndicFlyers adds and fills PrintQTY and MM on IndivFlyersRequest_Temp, calling
 * GetMailingsInfo for each row, then copies the rows that have a REP into
 * IndivFlyersRequest_Temp_Final, which GetFinalDataIndivFlyers reads later. Comma-separated filter
 * lists go through SplitSqlInList, and SqlInListParamNames and AddSqlInListParams must get the
 * same string and prefix so placeholder names and bound values line up.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Prepares the temp flyer table and returns whatever GetNotNullRepsForIndividualFlyers
        /// fills. IndivFlyersRequest_Temp must already exist with DockenNumber, Solo, PrintOnly,
        /// Inventory and QTYZ columns. Each row's PrintQTY and MM are written back before the rows
        /// are copied into the final table.
        /// </summary>
        private DataTable MakeFinalDataForIndicFlyers()
        {
            string query;
            // The ALTER adds both columns in one statement. An error from it, such as when the
            // columns already exist from an earlier run, is swallowed by the empty catch below, so
            // the rest of the method still runs.
            query = "Alter table IndivFlyersRequest_Temp Add PrintQTY int, MM varchar(max) ";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = query;
            try { cmd.ExecuteNonQuery(); } catch { }
            conn.Close();

            // The connection is opened again and held for the whole loop. Fill keeps an already
            // open connection open, and each ExecuteNonQuery below needs an open one; it is closed
            // only after the last update.
            conn.Open();

            query = "select * from IndivFlyersRequest_Temp";
            cmd = new SqlCommand(query, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adapter.Fill(ds, "IndivFlyersRequest_Temp");

            // The loop reads the in-memory copy filled above, so the updates it sends do not
            // change the rows it is iterating over.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                //get docket num
                int docket_num;
                int solo;
                int prnonly;
                int inventory;
                int qtyz;
                // DockenNumber has no fallback. A null, blank or non-integer value makes
                // Convert.ToInt32 throw, and the exception leaves the method and stops the
                // remaining updates.
                docket_num = Convert.ToInt32(ds.Tables[0].Rows[i]["DockenNumber"].ToString());
                // Each quantity falls back to 0 when it cannot be read. A DBNull cell gives an
                // empty string from ToString, which Convert.ToInt32 rejects, so null quantities
                // count as 0.
                try { solo = Convert.ToInt32(ds.Tables[0].Rows[i]["Solo"].ToString()); } catch { solo = 0; }
                try { prnonly = Convert.ToInt32(ds.Tables[0].Rows[i]["PrintOnly"].ToString()); } catch { prnonly = 0; }
                try { inventory = Convert.ToInt32(ds.Tables[0].Rows[i]["Inventory"].ToString()); } catch { inventory = 0; }
                try { qtyz = Convert.ToInt32(ds.Tables[0].Rows[i]["QTYZ"].ToString()); } catch { qtyz = 0; }

                int print_qty;

                // Example: Solo 100, PrintOnly null, Inventory 50 and QTYZ 25 read as 100, 0, 50
                // and 25, giving a PrintQTY of 175.
                print_qty = solo + prnonly + inventory + qtyz;
                //find mailings
                string mm;
                // GetMailingsInfo opens its own connection for each row, separate from the one
                // held open here.
                mm = GetMailingsInfo(docket_num);

                string update;

                // Both numbers are ints from Convert, so only digits enter the text; MM goes in as
                // the @mm parameter. Every temp row with this DockenNumber gets the same values,
                // so a duplicate docket is rewritten each time it comes up.
                update = "Update IndivFlyersRequest_Temp set PrintQTY = " + print_qty.ToString() + ", MM=@mm  where DockenNumber = " + docket_num.ToString();

                cmd.CommandText = update;
                // cmd is reused for every row, so the previous row's @mm is removed and each
                // execution carries only this row's value.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@mm", mm);

                // A failed update for one row is ignored and the loop moves on to the next row.
                try { cmd.ExecuteNonQuery(); } catch { }


            }

            conn.Close();

            return GetNotNullRepsForIndividualFlyers();
        }

        private DataTable GetNotNullRepsForIndividualFlyers()
        {
            string query;

            // SELECT INTO creates IndivFlyersRequest_Temp_Final from the rows that have a REP, so
            // that table must not exist yet or the statement fails. It returns no result set, so
            // the DataTable filled here has no rows; the copied data is read later through
            // GetFinalDataIndivFlyers.
            query = "select * into IndivFlyersRequest_Temp_Final from IndivFlyersRequest_Temp where REP is not null order by rep";

            DataTable table = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            // Fill opens the closed connection itself and closes it again, the same pattern the
            // other query methods here use.
            Adapter.Fill(table);

            return table;
        }

        private DataTable GetFinalDataIndivFlyers()
        {
            string query;

            // Reads the table made by GetNotNullRepsForIndividualFlyers, so that step must have
            // run first. Rows with a null ORD_S are left out and the rest come sorted by rep.
            query = "select * from IndivFlyersRequest_Temp_Final where ORD_S is not null order by rep";

            DataTable table = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            return table;
        }

        /// <summary>
        /// Function returns string with mailings
        /// </summary>
        /// <param name="docket_num"></param>
        /// <returns></returns>
        private string GetMailingsInfo(int docket_num)
        {
            string query;

            // The left join keeps dockets that have no matching envelope_mailing row, and their
            // code comes back null. docket_num is an int, so only digits enter the query text.
            query = @"select em.code, * from EnvelopeDocket ed
left join envelope_mailing em on em.id = ed.DocketMailingID
where DocketNumber = " + docket_num.ToString();

            DataTable table = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            //process results
            string results;

            results = "";
            // Codes are joined in row order with a comma between them and none trailing: codes A1,
            // B2 and C3 give "A1,B2,C3". No rows give "". A null code adds an empty entry, so A1,
            // null and C3 give "A1,,C3".
            for (int i = 0; i < table.Rows.Count; i++)
            {
                string mailing;
                mailing = table.Rows[i]["code"].ToString();
                results = results + mailing;
                if (i < table.Rows.Count - 1) { results = results + ","; }
            }

            return results;
        }

        /// <summary>
        /// Returns distinct campaign and division pairs for one year; with active_only, only rows
        /// whose active flag is 'Y' count. A campaign listed under two divisions appears twice.
        /// </summary>
        public DataTable GetCampaignsByYear(int year, bool active_only)
        {
            DataTable table = new DataTable();

            string query;

            if (!active_only)
            {
                query = "select distinct campaign, division from envelope_area where Year = " + year.ToString();
            }
            else
            {
                query = "select distinct campaign, division from envelope_area where active = 'Y' and Year = " + year.ToString();
            }

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            return table;
        }

        public DataTable GetPanelListByCamps(string campaigns)
        {
            DataTable table = new DataTable();
            // campaigns is a comma-separated list, possibly with single-quoted items, turned into
            // placeholders @camp0, @camp1 and so on; AddSqlInListParams then binds the same split
            // values under the same names. CampPanel reads "(EAST)P1" for campaign EAST and panel
            // P1, and the group by gives one row per campaign and panel pair.
            string query = "SELECT '(' + campaign + ')' + panel AS CampPanel, panel FROM envelope_area where campaign in (" + SqlInListParamNames(campaigns, "camp") + ") group by campaign,panel";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            AddSqlInListParams(cmd, campaigns, "camp");
            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);
            Adapter.Fill(table);
            return table;
        }

        public DataTable GetPanelListByCampsAndYear(string campaigns, int mailingYear)
        {
            DataTable table = new DataTable();
            // Same as GetPanelListByCamps, but limited to active rows of mailingYear.
            string query = "SELECT '(' + campaign + ')' + panel AS CampPanel, panel FROM envelope_area where active='Y' AND Year=" + mailingYear.ToString() + " and campaign in (" + SqlInListParamNames(campaigns, "camp") + ") group by campaign,panel";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            AddSqlInListParams(cmd, campaigns, "camp");
            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);
            Adapter.Fill(table);
            return table;
        }

        public DataTable GetZoneListByPanels(string panels)
        {
            DataTable table = new DataTable();
            // Works like the panel list one level down. Panels are bound as @panel0, @panel1 and
            // so on, and PanelZone reads "(P1)Z3" for panel P1 and zone Z3.
            string query = "SELECT '(' + panel + ')' + zone AS PanelZone, zone AS Zone FROM envelope_area where panel in (" + SqlInListParamNames(panels, "panel") + ") group by panel,zone";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            AddSqlInListParams(cmd, panels, "panel");
            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);
            Adapter.Fill(table);
            return table;
        }

        public DataTable GetZoneListByPanelsAndYear(string panels, int mailingYear)
        {
            DataTable table = new DataTable();
            // Same as GetZoneListByPanels, but limited to active rows of mailingYear.
            string query = "SELECT '(' + panel + ')' + zone AS PanelZone, zone AS Zone FROM envelope_area where  active='Y' AND year=" + mailingYear.ToString() + " and panel in (" + SqlInListParamNames(panels, "panel") + ") group by panel,zone";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            AddSqlInListParams(cmd, panels, "panel");
            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);
            Adapter.Fill(table);
            return table;
        }

        public List<CampaignsDTO> GetCampaignsPanelsByYear1(int year, bool active_only)
        {
            DataTable table = new DataTable();

            string query;

            if (!active_only)
            {
                // Distinct rows here can differ only by division, yet each DTO carries just Panel
                // and Campaign, so such rows produce DTOs with equal values.
                query = "select distinct panel, campaign, division from envelope_area where Year = " + year.ToString();
            }
            else
            {
                query = "select distinct panel, campaign, division from envelope_area where active = 'Y' and Year = " + year.ToString();
            }

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            List<CampaignsDTO> results = new List<CampaignsDTO>();

            for (int i = 0; i < table.Rows.Count; i++)
            {
                CampaignsDTO campaign = new CampaignsDTO();

                campaign.Panel = table.Rows[i]["panel"].ToString();
                campaign.Campaign = table.Rows[i]["campaign"].ToString();

                results.Add(campaign);
            }

            return results;

        }
        /// <summary>
        /// Function returns distinct campaigns
        /// </summary>
        /// <param name="active_only"></param>
        /// <returns></returns>
        public DataTable GetAllCampaigns(bool active_only)
        {
            DataTable table = new DataTable();

            string query;

            if (!active_only)
            {
                // Same as GetCampaignsByYear but across every year, so a campaign and division
                // pair that spans years appears once.
                query = "select distinct campaign, division from envelope_area";
            }
            else
            {
                query = "select distinct campaign, division from envelope_area where active = 'Y'";
            }

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            return table;
        }

        /// <summary>
        /// Function returns distinct campaigns
        /// </summary>
        /// <param name="active_only"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public DataTable GetAllCampaigns2(bool active_only, int year)
        {
            DataTable table = new DataTable();

            string query;

            if (!active_only)
            {
                // Only the campaign column is selected, so each campaign appears once for the
                // year, however many divisions it has.
                query = "select distinct campaign from envelope_area where year = " + year.ToString();
            }
            else
            {
                query = "select distinct campaign from envelope_area where active = 'Y' and Year = " + year.ToString();
            }

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            return table;
        }



        public DataTable GetEnvelopeZonesByYearCampaign(int year, string campaign, bool active_only)
        {
            string query;

            // campaign is inlined as a literal with each single quote doubled, so AB'C becomes
            // 'AB''C'; the year is an int. With active_only the flag condition is appended after
            // the campaign test.
            query = "select distinct id,zone,circulation from envelope_area where Year = " + year.ToString() + " and campaign = '" + campaign.Replace("'", "''") + "'";

            if (active_only)
            {
                query = query + " and active='Y'";
            }


            return querySqlToTable(query);
        }

        /// <summary>
        /// panel, when not empty, is a comma list that limits the result to those panels. The
        /// filter enters the query only when campaign is non-blank; with a blank campaign, every
        /// area of the year is returned.
        /// </summary>
        public DataTable GetListZonesByYearCampaign(int year, string campaign, bool active_only, string panel)
        {
            string panel_prm_str = "";

            if (panel != string.Empty)
            {
                panel_prm_str = " and panel in(" + SqlInListParamNames(panel, "panel") + ") ";
            }



            DataTable table = new DataTable();

            string query;

            if (campaign.Trim() == string.Empty)
            {
                if (!active_only)
                {
                    query = "select active, code, name, division from envelope_area where year = " + year.ToString() + " order by code";
                }
                else
                {
                    query = "select active, code, name, division from envelope_area where active = 'Y' and year = " + year.ToString() + " order by code";
                }
            }
            else
            {
                if (!active_only)
                {
                    query = "select active, code, name, division from envelope_area where year = " + year.ToString() + " and campaign = @campaign @panelparamstr order by code";
                }
                else
                {
                    query = "select active, code, name, division from envelope_area where active = 'Y' and year = " + year.ToString() + " and campaign = @campaign @panelparamstr order by code";
                }

                // @panelparamstr is a text marker replaced before the command is built, not a real
                // parameter, and it becomes nothing when panel is empty. @campaign stays as a real
                // parameter bound below.
                query = query.Replace("@panelparamstr", panel_prm_str);
            }



            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign);
            // The bound names match the placeholders because both calls split the same panel
            // string with the prefix panel.
            if (panel != string.Empty) { AddSqlInListParams(cmd, panel, "panel"); }

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            return table;
        }


        /// <summary>
        /// Totals Weight, QTY and QTYA per campaign, zone and FSA code for one mailing. Four query
        /// forms are chosen by which of campaign and z_code are blank: no filter, campaign only,
        /// z_code list only, or both. Orders with status C, L, Q, A, R, S or D are excluded, along
        /// with inactive dockets.
        /// </summary>
        public DataTable GetInsertionWeightDataSum(int mailing_id, string campaign, string z_code, int circ_filter, bool is_fr, string div)
        {
            DataTable table = new DataTable();



            string query;

            //filter for fr division
            string fr_cond_str = "";
            // With is_fr, the division must equal div. Otherwise no division or active filter
            // applies here, unlike GetInsertionWeightData, which then requires active areas.
            if (is_fr)
            {
                fr_cond_str = " and ea.division = @div ";
            }

            // Set only when z_code is non-blank. It decides both whether @zcodestr is replaced and
            // whether the zc parameters are bound, and these two must stay in step.
            bool isInList = false;

            //filter orders for circ
            string circ_cond_str = "";

            //0 - regular circ, 1 - circ usa
            if (circ_filter == 0)
            {
                // Any circ_filter other than 0 selects the quantity_a test, so only 0 means the
                // regular quantity.
                circ_cond_str = " and eoa.quantity > 0 and eoa.quantity is not null ";
            }
            else
            {
                circ_cond_str = " and eoa.quantity_a > 0 and eoa.quantity_a is not null ";
            }


            if (campaign.Trim() == string.Empty && z_code.Trim() == string.Empty)
            {

                // Each row's weight is the stock weight for the order's size, else the docket
                // weight, else 0, and the sums run over every order row in the group. The
                // ed.NonActive = 0 and campaign tests in the where clause drop orders with no
                // docket or no area, even though those joins are left joins.
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, Sum(isnull(esw.weight, isnull(ed.weight, 0))) as Weight, Sum(isnull(eoa.quantity,0)) as QTY, Sum(isNull(eoa.quantity_a, 0)) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join envelope_stock es on es.id = ed.StockID
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + @" and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr group by ea.campaign, ea.zone, ea.code order by Campaign, Zone, FSA";


            }
            else if (campaign.Trim() != string.Empty && z_code.Trim() == string.Empty)
            {
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, Sum(isnull(esw.weight, isnull(ed.weight, 0))) as Weight, Sum(isnull(eoa.quantity,0)) as QTY, Sum(isNull(eoa.quantity_a, 0)) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join envelope_stock es on es.id = ed.StockID
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + @" and ea.campaign = @campaign and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr  group by ea.campaign, ea.zone, ea.code order by Campaign, Zone, FSA";
            }
            else if (campaign.Trim() == string.Empty && z_code.Trim() != string.Empty)
            {
                isInList = true;
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, Sum(isnull(esw.weight, isnull(ed.weight, 0))) as Weight, Sum(isnull(eoa.quantity,0)) as QTY, Sum(isNull(eoa.quantity_a, 0)) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join envelope_stock es on es.id = ed.StockID
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + " and ea.code in(@zcodestr) " + " and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr group by ea.campaign, ea.zone, ea.code order by Campaign, Zone, FSA";



            }
            else
            {
                isInList = true;
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, Sum(isnull(esw.weight, isnull(ed.weight, 0))) as Weight, Sum(isnull(eoa.quantity,0)) as QTY, Sum(isNull(eoa.quantity_a, 0)) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join envelope_stock es on es.id = ed.StockID
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + " and ea.campaign = @campaign and ea.code in(@zcodestr) " + " and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr group by ea.campaign, ea.zone, ea.code order by Campaign, Zone, FSA";

            }

            // The markers are replaced as plain text before the command is created, so @campaign,
            // @div and the @zc names are the only real parameters.
            query = query.Replace("@ccond", circ_cond_str);
            query = query.Replace("@frcondstr", fr_cond_str);

            if (isInList)
            {
                query = query.Replace("@zcodestr", SqlInListParamNames(z_code, "zc"));
            }



            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign);
            // A null div is sent as DBNull so the parameter is still present; with is_fr and a
            // null div, the equality test matches no rows.
            cmd.Parameters.AddWithValue("@div", (object)div ?? DBNull.Value);
            if (isInList) { AddSqlInListParams(cmd, z_code, "zc"); }

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            //make dummy column
            table.Columns.Add("Dummy", typeof(decimal));
            //fill dummy column
            int i = 0;
            // Rows arrive ordered by Campaign, Zone and FSA, so each campaign and zone pair forms
            // one run. Every row gets 0 and the last row of each run gets 8: rows (C1,Z1),
            // (C1,Z1), (C1,Z2) get 0, 8, 8. An empty table skips the loop.
            while (i < table.Rows.Count)
            {
                //start zone
                string zone = table.Rows[i]["Zone"].ToString();
                string campaign_code = table.Rows[i]["Campaign"].ToString();
                do
                {
                    //fill 0
                    table.Rows[i]["Dummy"] = 0;
                    i = i + 1;
                    // Leaving at the end leaves i equal to Rows.Count, so the i - 1 below marks
                    // the final row and the outer loop then ends.
                    if (i == table.Rows.Count) { break; }
                } while (table.Rows[i]["Zone"].ToString() == zone && table.Rows[i]["Campaign"].ToString() == campaign_code);

                //End Zone
                table.Rows[i - 1]["Dummy"] = 8;
            }

            return table;
        }



        /// <summary>
        /// Same filters and end-of-run marking as GetInsertionWeightDataSum, but it returns one row
        /// per order area with company name, client status, docket, previous docket and size
        /// instead of sums.
        /// </summary>
        public DataTable GetInsertionWeightData(int mailing_id, string campaign, string z_code, int circ_filter, bool is_fr, string div)
        {
            DataTable table = new DataTable();

            //filter for fr division
            string fr_cond_str = " and ea.active = 'Y' ";
            // Here the default keeps only active areas. With is_fr the division test replaces it,
            // so inactive areas of that division are included.
            if (is_fr)
            {
                fr_cond_str = " and ea.division = @div ";
            }

            bool isInList = false;

            //filter orders for circ
            string circ_cond_str = "";

            //0 - regular circ, 1 - circ usa
            if (circ_filter == 0)
            {
                circ_cond_str = " and eoa.quantity > 0 and eoa.quantity is not null ";
            }
            else
            {
                circ_cond_str = " and eoa.quantity_a > 0 and eoa.quantity_a is not null ";
            }

            string query;

            if (campaign.Trim() == string.Empty && z_code.Trim() == string.Empty)
            {

                // The left joins through salesheader, contactdetails and clientstatus leave
                // CompanyName and Status null when no match exists, and the row still appears.
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, cd.companyname as CompanyName, cl.statusName as Status, ed.DocketNumber as Dock, ed.PrevDockNum as UDock, es.description as Size, 
isnull(esw.weight, isnull(ed.weight, 0)) as Weight, isnull(eoa.quantity,0) as QTY, isnull(eoa.quantity_a, 0) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + @" and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr order by Campaign, Zone, FSA";


            }
            else if (campaign.Trim() != string.Empty && z_code.Trim() == string.Empty)
            {
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, cd.companyname as CompanyName, cl.statusName as Status, ed.DocketNumber as Dock, ed.PrevDockNum as UDock, es.description as Size, 
isnull(esw.weight, isnull(ed.weight, 0)) as Weight, isnull(eoa.quantity,0) as QTY, isnull(eoa.quantity_a, 0) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + @" and ea.campaign = @campaign and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr order by Campaign, Zone, FSA";
            }
            else if (campaign.Trim() == string.Empty && z_code.Trim() != string.Empty)
            {
                isInList = true;
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, cd.companyname as CompanyName, cl.statusName as Status, ed.DocketNumber as Dock, ed.PrevDockNum as UDock, es.description as Size, 
isnull(esw.weight, isnull(ed.weight, 0)) as Weight, isnull(eoa.quantity,0) as QTY, isnull(eoa.quantity_a, 0) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + " and ea.code in(@zcodestr) " + " and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr order by Campaign, Zone, FSA";


            }
            else
            {
                isInList = true;
                query = @"select  ea.campaign as Campaign, ea.zone as Zone, ea.code as FSA, cd.companyname as CompanyName, cl.statusName as Status, ed.DocketNumber as Dock, ed.PrevDockNum as UDock, es.description as Size, 
isnull(esw.weight, isnull(ed.weight, 0)) as Weight, isnull(eoa.quantity,0) as QTY, isnull(eoa.quantity_a, 0) as QTYA
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
where campaign is not null and em.id = " + mailing_id.ToString() + " and ea.campaign = @campaign and ea.code in(@zcodestr) " + " and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.NonActive = 0 @ccond @frcondstr order by Campaign, Zone, FSA";

            }

            // Same plain-text marker replacement as in the sum report; the zc names are added only
            // when a z_code list is in the query.
            query = query.Replace("@ccond", circ_cond_str);
            query = query.Replace("@frcondstr", fr_cond_str);

            if (isInList)
            {
                query = query.Replace("@zcodestr", SqlInListParamNames(z_code, "zc"));
            }



            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign);
            cmd.Parameters.AddWithValue("@div", (object)div ?? DBNull.Value);
            if (isInList) { AddSqlInListParams(cmd, z_code, "zc"); }

            SqlDataAdapter Adapter = new SqlDataAdapter(cmd);

            Adapter.Fill(table);

            //make dummy column
            table.Columns.Add("Dummy", typeof(decimal));
            //fill dummy column
            int i = 0;
            // Same end-of-run marking as in GetInsertionWeightDataSum. Rows here are per order, so
            // one run can hold several rows for the same FSA.
            while (i < table.Rows.Count)
            {
                //start zone
                string zone = table.Rows[i]["Zone"].ToString();
                string campaign_code = table.Rows[i]["Campaign"].ToString();
                do
                {
                    //fill 0
                    table.Rows[i]["Dummy"] = 0;
                    i = i + 1;
                    if (i == table.Rows.Count) { break; }
                } while (table.Rows[i]["Zone"].ToString() == zone && table.Rows[i]["Campaign"].ToString() == campaign_code);

                //End Zone
                table.Rows[i - 1]["Dummy"] = 8;
            }

            return table;
        }

        /// <summary>
        /// Splits a comma list and ignores commas inside single quotes. Each quote flips the quoted
        /// state, so a doubled quote flips twice and stays inside. Items are trimmed, outer quotes
        /// are stripped and doubled quotes are undone: "'A','B''C', D" gives A, B'C and D. An empty
        /// string gives one empty item, and a lone quote is kept as it is.
        /// </summary>
        private static List<string> SplitSqlInList(string list)
        {
            List<string> items = new List<string>();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char c in list)
            {
                if (c == '\'') { quoted = !quoted; }
                if (c == ',' && !quoted) { items.Add(sb.ToString()); sb.Length = 0; }
                else { sb.Append(c); }
            }
            // The text after the last comma is always added, so "A,B," gives A, B and an empty
            // item.
            items.Add(sb.ToString());
            for (int i = 0; i < items.Count; i++)
            {
                string v = items[i].Trim();
                if (v.Length >= 2 && v[0] == '\'' && v[v.Length - 1] == '\'')
                {
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                }
                items[i] = v;
            }
            return items;
        }

        private static string SqlInListParamNames(string list, string prefix)
        {
            int count = SplitSqlInList(list).Count;
            string[] names = new string[count];
            for (int i = 0; i < count; i++) { names[i] = "@" + prefix + i.ToString(); }
            return string.Join(",", names);
        }

        /// <summary>
        /// Binds each split item as a string under the same names SqlInListParamNames produced.
        /// Both must get the same list and prefix, or the query refers to names that have no value.
        /// </summary>
        private static void AddSqlInListParams(SqlCommand cmd, string list, string prefix)
        {
            List<string> items = SplitSqlInList(list);
            for (int i = 0; i < items.Count; i++) { cmd.Parameters.AddWithValue("@" + prefix + i.ToString(), items[i]); }
        }


    }
}
