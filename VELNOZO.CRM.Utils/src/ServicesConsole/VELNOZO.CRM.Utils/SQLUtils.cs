/*
 * Reads and rebuilds envelope-cover report data in SQL Server, using one connection string,
 * m_conn_str, that every method opens its own connection with. Zone circulation and the cover list
 * are read into DTOs. The CoverDocketClients table is emptied, refilled from a list and read back
 * sorted by client. The two order and production views first clear and repopulate the
 * UnstuffCoversorder staging table, then query it. The newer production view instead filters cover
 * orders by zone, mailing and panel, and splits them by cancellation status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region Covers

        private List<EnvelopsArea> GetZonesForCovers(string camp, string year)
        {
            // camp must not be null, since Trim is called on it; a blank or whitespace campaign
            // adds no filter, so all active zones for the year are summed.
            string camp_param_str = "";
            if (camp.Trim() != String.Empty)
            {
                camp_param_str = " and campaign = @campaign ";
            }

            var zlist = new List<EnvelopsArea>();

            var dtbl = new System.Data.DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlCommand cmd = new SqlCommand { Connection = conn };

            // @camp_param_str is a text placeholder swapped out before execution, not a SQL
            // parameter; with camp "" the query becomes "... active = 'Y'  group by zone ...".
            string sql = "select sum(IsNull(circulation,0) + ISNULL(circulationAPT, 0)) as circ, zone from envelope_area where Year = @year and active = 'Y' @camp_param_str group by zone order by zone";
            sql = sql.Replace("@camp_param_str", camp_param_str);
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@year", year);
            // @campaign is bound only when its clause was inserted, so the parameter list always
            // matches the query text.
            if (camp_param_str != "")
            {
                cmd.Parameters.AddWithValue("@campaign", camp);
            }

            // Fill opens and closes the connection itself when it is handed a closed one, so no
            // explicit Open is needed here.
            var da = new SqlDataAdapter(cmd);
            da.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                EnvelopsArea e = new EnvelopsArea();
                string z = dtbl.Rows[i]["zone"].ToString();
                // A circ value that does not convert, such as DBNull, which becomes an empty
                // string, or a sum beyond the int range, is stored as 0 rather than failing the
                // whole list; "1250" becomes 1250.
                int qty = 0;
                try
                {
                    qty = Convert.ToInt32(dtbl.Rows[i]["circ"].ToString());
                }
                catch
                {
                    qty = 0;
                }

                e.Zone = z;
                e.Circulation = qty;

                zlist.Add(e);
            }

            return zlist;

        }

        /// <summary>
        /// Loads every envelope_cover row as an ID and Name pair; ID has no fallback, so a null or
        /// non-numeric ID throws.
        /// </summary>
        private List<EnvCoverDTO> GetCoversForReport()
        {
            List<EnvCoverDTO> cover_list = new List<EnvCoverDTO>();
            var dtbl = new System.Data.DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlCommand cmd = new SqlCommand { Connection = conn };

            string sql = "select * from envelope_cover";
            cmd.CommandText = sql;

            var da = new SqlDataAdapter(cmd);
            da.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                EnvCoverDTO newdto = new EnvCoverDTO();
                newdto.ID = Convert.ToInt32(dtbl.Rows[i]["ID"].ToString());
                newdto.Name = dtbl.Rows[i]["Name"].ToString();                
                cover_list.Add(newdto);
            }

            return cover_list;
        }

        /// <summary>
        /// Removes every row of CoversRepTable; the connection is opened explicitly because
        /// ExecuteNonQuery, unlike Fill, needs an open connection.
        /// </summary>
        private void DeleteCoversRepData()
        {
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlCommand cmd = new SqlCommand { Connection = conn };
            conn.Open();
            string sql = "Delete from CoversRepTable";
            cmd.CommandText = sql;

            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Replaces the whole contents of CoverDocketClients with one row per list item. An empty
        /// list leaves the table empty and returns an empty table.
        /// </summary>
        public System.Data.DataTable MakeCoversDocketClients(List<CoversDocketData> covers_data)
        {
            // Deleting first means the following Fill loads an empty table, which gives the
            // schema, and the dataset then holds only the rows added below.
            DeleteCoversDocketClients();
            string sql = "select * from CoverDocketClients";
            var dtbl = new System.Data.DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn));
            DataSet myDataSet = new DataSet();

            da.Fill(myDataSet, "CoverDocketClients");
            // The command builder derives an INSERT from the adapter's SELECT; Update below needs
            // it to write the added rows.
            SqlCommandBuilder SqlCmdBuilder = new SqlCommandBuilder(da);

            for (int i = 0; i < covers_data.Count; i++)
            {
                DataRow drow = myDataSet.Tables["CoverDocketClients"].NewRow();
                drow["Cover"] = covers_data[i].Cover;
                drow["Client"] = covers_data[i].Client;
                drow["REP"] = covers_data[i].REP;

                myDataSet.Tables["CoverDocketClients"].Rows.Add(drow);

            }

            // Update sends only rows in the Added state, so each list item becomes one INSERT; the
            // result is then re-read from the database rather than returned from the dataset.
            da.Update(myDataSet, "CoverDocketClients");

            return GetCoverDocketCliets();
        }

        private void DeleteCoversDocketClients()
        {
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlCommand cmd = new SqlCommand { Connection = conn };
            conn.Open();
            string sql = "Delete from CoverDocketClients";
            cmd.CommandText = sql;

            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Returns the full CoverDocketClients table sorted by its client column.
        /// </summary>
        private System.Data.DataTable GetCoverDocketCliets()
        {
            string sql = "select * from CoverDocketClients order by client";
            var dtbl = new System.Data.DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn));

            da.Fill(dtbl);

            return dtbl;
        }

        /// <summary>
        /// Order matters: the staging table is cleared, the orders for mailings are fetched and
        /// written into it, and only then does MakeCoversOrder read UnstuffCoversorder. Skipping
        /// the delete would mix earlier rows into the result.
        /// </summary>
        public System.Data.DataTable GetCoversOrderData(string mailings, string camps, int year, int show_code)
        {
            DeleteUnstuffCoversData();
            var _data = this.GetCoversOrder(mailings);
            MakeUnStuffCoversOrder(_data);

            return MakeCoversOrder(year, camps, show_code);
        }

        /// <summary>
        /// Joins the staged order rows to mailing, cover, client, docket and area data and sums
        /// area circulation into QTY per docket, cover and zone.
        /// </summary>
        private System.Data.DataTable MakeCoversOrder(int year, string camp, int show_code)
        {
            string show_param_str = "";

            // show_code 1 keeps only rows whose docket Location has content, 2 keeps only rows
            // with an empty or null Location, and any other value applies no Location filter.
            if (show_code == 1)
                show_param_str = " and DATALENGTH(ecd.Location) > 0 and ecd.Location is not null ";
            else if (show_code == 2)
                show_param_str = " and (DATALENGTH(ecd.Location) = 0 or ecd.Location is null) ";
            else
                show_param_str = "";

            string camp_param_str = "";
            // camp must not be null; a blank campaign leaves out the campaign clause and its
            // parameter.
            if (camp.Trim() == string.Empty)
            {
                camp_param_str = "";
            }
            else
            {
                camp_param_str = " and ea.campaign = @campaign ";
            }
            // year is written into the text as an int, and the two placeholders are replaced
            // below. With both clauses empty, the text reads "where ea.Year = 2023  group by ...".
            // Because the WHERE tests ea.Year, staged zones with no matching envelope_area row
            // drop out despite the left join.
            string sql = "select distinct ecd.DocketNum, ecd.Instr, ecd.Location, ecd.name as dname,  em.code, ec.Name,  uf.zones, sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) as QTY, cd.companyname, cs.statusName, ea.campaign \r\n" +
                        "--into unstuffcoversorder2\r\n" +
                        "from UnstuffCoversorder uf\r\n" +
                        "left join envelope_mailing em on em.id = uf.mailing_id\r\n" +
                        "left join envelope_cover ec on ec.ID = uf.cover_id\r\n" +
                        "left join salesheader sh on sh.id = uf.header\r\n" +
                        "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                        "left join envelope_cover_docket ecd on ecd.MailingID = uf.mailing_id and ecd.Zone = uf.zones\r\n" +
                        "left join envelope_area ea on ea.zone = uf.zones\r\n" +
                        "left join clientstatus cs on cs.statusId = cd.clientStatus\r\n" +
                        "\r\n" +
                        "where ea.Year = " + year.ToString() + "@camp_param_str @show_param_str " +
                        "group by ecd.DocketNum, em.code, ec.Name, uf.zones, cd.companyname, ea.campaign,ecd.Instr, ecd.Location, cs.statusName, ecd.name order by uf.zones";
            sql = sql.Replace("@camp_param_str", camp_param_str);
            sql = sql.Replace("@show_param_str", show_param_str);

            var dtbl = new System.Data.DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandText = sql;
            if (camp_param_str != "")
            {
                cmd.Parameters.AddWithValue("@campaign", camp);
            }
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dtbl);

            return dtbl;
        }

        /// <summary>
        /// Uses the same staging sequence as GetCoversOrderData: clear, fetch, repopulate. It then
        /// hands the year, campaigns and type to GetFinalCoversProdView.
        /// </summary>
        public System.Data.DataTable GetCoversDataProdView(string mailings, string camps, int year, string type)
        {
            DeleteUnstuffCoversData();
            var _data = this.GetCoversOrder(mailings);
            MakeUnStuffCoversOrder(_data);

            return GetFinalCoversProdView(year, camps, type);
        }

        /// <summary>
        /// Builds a production view straight from the cover order tables without the staging table.
        /// When IsShowCancelCovers is false, it keeps orders whose status is null or not one of C,
        /// L, Q, A, R, S, D. When it is true, it keeps only status C. Both branches limit results
        /// to mailings of year and to the given conditions.
        /// </summary>
        public System.Data.DataTable GetCoversDataProdViewNewWithCondition(List<EnvProdViewSelection> conditions, int year, bool IsShowCancelCovers)
        {
            string CancelCondition = "";
            var parameters = new List<SqlParameter>();
            if (!IsShowCancelCovers)
            {
                // QTY and SubT depend on the order flag: 2 uses house plus APT circulation, 1 only
                // circulation, 0 only APT, and any other flag gives null. For example, with 1000
                // and 200 circulation, rate 0.05 and flag 2, QTY is 1200 and SubT is 60. The
                // EnvelopeDocketStatus join keeps only the row with the highest ID per docket, and
                // totalzone counts the order's area rows.
                CancelCondition = @"select distinct (Select count(distinct ID) from envelope_cover_order_area where OrderID = eco.ID ) as totalzone,
eco.ArtworkRate,d.Name as ArtworkPack, eco.datecreated as CRMBookingDate,em.code as mailing,max(appr.ID) as ID,max(appr.jira_id) as jira_id,eco.status as OrdSt,ea.Division, ea.active as ZActive, appr.approval, u.shortname AS REP, u1.shortname as Coord, u3.shortname as DigCoord, eco.rate As Rate, ecd.DocketNum , ecd.Active, ecd.Sheets as Sheets, ecd.Instr as Instr,  eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing , eds.ApprToPrint, eds.Mailed, eds.DelVer, ecd.Instr, ecd.Location, ecd.Name as dname, em.code, ec.Name, eco.cover_id as ECID, ea.zone as zones,

case when flag = 2 then isnull(ea.circulation,0) + isnull(ea.circulationapt,0) when flag = 0 then isnull(ea.circulationapt,0) when flag = 1 then isnull(ea.circulation,0) end as QTY,
case when flag = 2 then (isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then isnull(ea.circulationapt,0) * eco.rate when flag = 1 then isnull(ea.circulation,0) * eco.rate end  as SubT,
--eco.qty, eco.subtotal as SubT, 
cd.companyname, cd.division as cldiv, cd.id as ClID, cs.statusID as ClStatID, c.category, cs.statusName, ea.campaign, cd.ARC, cd.Tier 
, ect.Name as CoverType

from envelope_cover_docket ecd
right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = sh.assignedto
left join envelope_area ea on ea.zone = ecd.zone
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID
left join categories c on c.id = sh.category_id
left join clientstatus cs on cs.statusId = cd.clientStatus
left join users u1 on u1.id = sh.coordID
left join users u3 on u3.id = sh.digcoordid
left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
left join designOptions d on eco.designOpt_id = d.id
left join envelope_coverType ect on eco.coverType_id = ect.id
where ea.Year = em.mailingyear and cd.id is not null and  ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status IS null) and ecoa.ZoneID = ea.id ";

                CancelCondition = CancelCondition + " and em.mailingyear = " + year.ToString();
                // The "(1=0)" seed lets every condition be appended with "or". An empty list
                // yields "((1=0))", which matches no rows. Two conditions give "((1=0) or (ea.zone
                // = @zone0 and em.id = 5) or (ea.zone = @zone1 and em.id = 7 and ea.panel =
                // @panel1 ))".
                CancelCondition = CancelCondition + " and ((1=0)";
                for (int i = 0; i < conditions.Count; i++)
                {
                    string zone = conditions[i].zone;
                    string panel = conditions[i].panel;
                    int mailing_id = conditions[i].mailing_id;

                    // Parameter names carry the loop index so each condition binds its own zone
                    // and panel; a null zone is bound as an empty string. mailing_id is an int and
                    // is written into the text directly.
                    CancelCondition = CancelCondition + " or (ea.zone = @zone" + i.ToString() + " and em.id = " + mailing_id.ToString();
                    parameters.Add(new SqlParameter("@zone" + i.ToString(), zone ?? string.Empty));
                    // A null or empty panel adds no panel test, so that condition matches every
                    // panel of the zone.
                    if (panel != null && panel != "")
                    {
                        CancelCondition = CancelCondition + " and ea.panel = @panel" + i.ToString() + " ";
                        parameters.Add(new SqlParameter("@panel" + i.ToString(), panel));
                    }
                    CancelCondition = CancelCondition + ")";
                }
                // SQL Server requires every non-aggregated selected column to appear in GROUP BY,
                // so a column added to the select list must be added here as well. Only appr.ID
                // and appr.jira_id are aggregated, with max, which collapses multiple approval
                // rows for a docket and cover into one.
                CancelCondition = CancelCondition + ") group by eco.id, ea.id, eco.ArtworkRate,d.Name,eco.datecreated,em.code,cd.ARC,cd.Tier,ea.Division,eco.status, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, ea.circulation,ea.circulationAPT, cd.companyname, cd.division, ecd.docketnum, eco.order_num,u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, u3.shortname,  appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id, ect.Name";
            }
            else
            {
                CancelCondition = @"select distinct (Select count(distinct ID) from envelope_cover_order_area where OrderID = eco.ID ) as totalzone,
eco.ArtworkRate,d.Name as ArtworkPack,eco.datecreated as CRMBookingDate,em.code as mailing,eco.status as OrdSt,max(appr.ID) as ID,max(appr.jira_id) as jira_id, ea.active as ZActive,ea.Division, appr.approval, u.shortname AS REP, u1.shortname as Coord, u3.shortname as DigCoord,  eco.rate As Rate, ecd.DocketNum , ecd.Active, ecd.Sheets as Sheets, ecd.Instr as Instr,  eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing , eds.ApprToPrint, eds.Mailed, eds.DelVer, ecd.Instr, ecd.Location, ecd.Name as dname, em.code, ec.Name, eco.cover_id as ECID, ea.zone as zones,

case when flag = 2 then isnull(ea.circulation,0) + isnull(ea.circulationapt,0) when flag = 0 then isnull(ea.circulationapt,0) when flag = 1 then isnull(ea.circulation,0) end as QTY,
case when flag = 2 then (isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then isnull(ea.circulationapt,0) * eco.rate when flag = 1 then isnull(ea.circulation,0) * eco.rate end  as SubT,
--eco.qty, eco.subtotal as SubT, 
cd.companyname, cd.division as cldiv, cd.id as ClID, cs.statusID as ClStatID, c.category, cs.statusName, ea.campaign, cd.ARC , cd.Tier
,ect.Name as CoverType

from envelope_cover_docket ecd
right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = sh.assignedto
left join envelope_area ea on ea.zone = ecd.zone
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID
left join categories c on c.id = sh.category_id
left join clientstatus cs on cs.statusId = cd.clientStatus
left join users u1 on u1.id = sh.coordID
left join users u3 on u3.id = sh.digcoordid
left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
left join designOptions d on eco.designOpt_id = d.id
left join envelope_coverType ect on eco.coverType_id = ect.id
where ea.Year = em.mailingyear and cd.id is not null and  eco.status = 'C' and ecoa.ZoneID = ea.id and em.mailingyear = " + year.ToString()
;
                // Same condition chain as the other branch, with the same empty-list result of no
                // rows.
                CancelCondition = CancelCondition + " and ((1=0)";
                for (int i = 0; i < conditions.Count; i++)
                {
                    string zone = conditions[i].zone;
                    int mailing_id = conditions[i].mailing_id;
                    string panel = conditions[i].panel;
                    CancelCondition = CancelCondition + " or (ea.zone = @zone" + i.ToString() + " and em.id = " + mailing_id.ToString() ;
                    parameters.Add(new SqlParameter("@zone" + i.ToString(), zone ?? string.Empty));
                    if(panel != null && panel != "")
                    {
                        CancelCondition = CancelCondition + " and ea.panel = @panel" + i.ToString() + " ";
                        parameters.Add(new SqlParameter("@panel" + i.ToString(), panel));
                    }
                    CancelCondition = CancelCondition + ")";
                }
                // This GROUP BY list is the same as the other branch's, and must be kept in step
                // with this branch's select list.
                CancelCondition = CancelCondition +  ") group by eco.id, ea.id, eco.ArtworkRate,d.Name,eco.datecreated,em.code,cd.ARC, cd.Tier,ea.Division,eco.status, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, ea.circulation,ea.circulationAPT, cd.companyname, cd.division, ecd.docketnum, eco.order_num,u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, u3.shortname,  appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id, ect.Name";
            }

            var dtbl = new System.Data.DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            // CommandTimeout 0 removes the time limit for this query; the parameters collected
            // while building the conditions are bound next.
            SqlCommand cmd = new SqlCommand(CancelCondition, conn) { CommandTimeout = 0 };
            cmd.Parameters.AddRange(parameters.ToArray());
            SqlDataAdapter da1 = new SqlDataAdapter(cmd);
            da1.Fill(dtbl);

            return dtbl;
        }        
        #endregion
    }
}
