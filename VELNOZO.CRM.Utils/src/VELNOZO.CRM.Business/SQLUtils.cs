/*
 * Runs SQL Server queries for dockets, print orders, cover orders and zones, and returns the
 * results as DataTables, lists, strings or integers. Each public method builds its own
 * SqlConnection from the m_conn_str field, so callers need no setup or call order beyond that
 * field being set. Several methods parse the XML kept in envelope_po_docket.docket_data, whose
 * root holds Docket elements carrying DocketNum and QtyPerDocket attributes, to find a docket or
 * total its quantity across print orders. Wherever a docket's current status is needed, the
 * EnvelopeDocketStatus row with the highest ID for that docket is used. GetExistingPrintOrder
 * calls GetRunOrder once for each matching print order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Xml;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one row per docket and stock group for the given mailing year, with summed order
        /// quantities and the docket's latest status flags, sorted by company name; passing null
        /// for sizes returns every stock.
        /// </summary>
        public DataTable GetSoloAwaiting(int year, List<int> sizes)
        {
            // Stays empty when sizes is null, so the query is then not filtered on StockID.
            string sizes_cond_str = "";

            if (sizes != null)
            {
                string sizes_str = "";
                // Joins the ids with commas and no trailing comma, e.g. [3, 7] gives "3,7".
                for (int i = 0; i < sizes.Count; i++)
                {
                    sizes_str += sizes[i].ToString().Trim();
                    if (i < sizes.Count - 1) sizes_str += ",";
                }

                // With [3, 7] this becomes " and envd.StockID in(3,7) " and is inserted right
                // after the campaign filter, before the group by.
                sizes_cond_str = " and envd.StockID in(" + sizes_str + ") ";
            }

            // Read all information from the selected range
            string get_product_str = @"select  eo.size as Stock, es.id as SizeID, es.description + ' ' + ISNULL(es.size, '') as Size1, cd.companyname,  envd.DocketNumber, envd.PrevDockNum, envd.Name, envd.Sheets, envd.Instructions, Case When envd.UpdatedSoloReqDate is null Then envd.SoloReqDate Else envd.UpdatedSoloReqDate End as SoloReqate, envd.DocketOrderID, 
sum(eo.print_only) as PO, sum(eo.solo) as Solo, sum(distinct envd.inventory) as OverPrint, sum(eo.subtotal) as SubT, sum(eo.total) as Tot, 
envd.Location, envd.nonactive, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing,

(
  select distinct c.category from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join categories c on c.id = sh.category_id
  where order_num = envd.DocketOrderID and mailing_id = envd.DocketMailingID
) as Category,
(
  select distinct stat.statusName from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join contactdetails cd on cd.id = lead_id
  left join clientstatus stat on stat.statusId = cd.clientStatus
  where order_num = envd.DocketOrderID and mailing_id = envd.DocketMailingID
  
) as StatusName,
(
  select distinct u.shortname from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join users u on u.id = sh.assignedto
  where order_num = envd.DocketOrderID and mailing_id = envd.DocketMailingID
) as REP,
(
  select distinct u.shortname from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join users u on u.id = sh.coordID
  where order_num = envd.DocketOrderID and mailing_id = envd.DocketMailingID
) as Coord,
(
   select sum(quantity_d) from envelope_docket_inventory where DocketID = envd.DocketNumber
) AS DocketINV,
(
   select eft.Name from envelope_folding_table eft where eft.id = envd.folding_id
) as Folding,
(
   select epf.Name from envelope_perf_table epf where epf.id = envd.perf_id
) as Perf,
(
   select ect.Name from envelope_scoring_table ect where ect.id = envd.scoring_id
) as Scoring




from envelopedocket envd
left join envelope_mailing em on em.id = envd.DocketMailingID
left join envelope_order eo on eo.order_num = envd.DocketOrderID and eo.mailing_id = envd.DocketMailingID
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = envd.StockID

left join EnvelopeDocketStatus eds on envd.DocketNumber = eds.DocketID 

and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where envd.DocketNumber = DocketID)

where em.mailingyear = @year  and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.campaign is null " + sizes_cond_str + @" group by eo.size, es.id, es.description, cd.companyname, envd.DocketMailingID, envd.DocketNumber, envd.DocketOrderID, envd.PrevDockNum, envd.Name, envd.Sheets, envd.Instructions, envd.SoloReqDate, envd.UpdatedSoloReqDate, envd.Location, envd.NonActive, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.Printing, eds.SToPrint, es.size, envd.folding_id, envd.perf_id, envd.scoring_id order by cd.companyname";

            // Create DataTable
            DataTable dt = new DataTable();

            // Fill opens the closed connection itself and closes it again afterwards, so Open is
            // not called here.
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_product_str, con);
            // Only the year travels as a parameter; the size list is already part of the query
            // text.
            cmd.Parameters.AddWithValue("@year", year);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Collects the distinct docket numbers named in print-order XML for print orders whose
        /// ship date falls in the given year, keeping the order in which they are first seen.
        /// </summary>
        public List<int> GetPrintsDockets(int year)
        {
            List<int> docket_nums = new List<int>();

            string get_print_data = @"select po.docket_data from envelope_po_docket po
left join envelope_print_order epo on epo.ID = po.po_id
where YEAR(epo.date_to_ship) = " + year.ToString();

            // Create DataTable
            DataTable dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_print_data, con);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            // With no print orders in that year the empty list is returned and no XML is parsed.
            if (dt.Rows.Count == 0) return docket_nums;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string docket_data = dt.Rows[i]["docket_data"].ToString();
                XmlDocument doc = new XmlDocument();
                // Each docket_data value must be well-formed XML, because LoadXml throws
                // otherwise.
                doc.LoadXml(docket_data);

                // The root element is expected to be named PO_Order; its direct Docket children
                // are the only ones read.
                XmlElement el = (XmlElement)(doc.SelectSingleNode("PO_Order"));

                XmlNodeList dockets_list = el.SelectNodes("Docket");
                foreach (XmlElement start_el in dockets_list)
                {
                    // The DocketNum attribute must hold an integer; the same number appearing in
                    // several print orders is added only once.
                    int order_num = Convert.ToInt32(start_el.GetAttribute("DocketNum"));
                    if (!docket_nums.Contains(order_num))
                        docket_nums.Add(order_num);
                }

            }

            return docket_nums;
        }

        /// <summary>
        /// Returns the print order with the given run number, joined with its supplier's company
        /// name and print stock name.
        /// </summary>
        public DataTable GetPrintOrderByRunNumber(string run_number)
        {
            string get_print_data = @"select epo.run_number, es.company_name, epo.sheet_size, epo.date_ordered, epo.date_to_ship, epo.quantity, epo.sheet_count, ps.Name 
from envelope_print_order epo
left join envelope_supplier es on es.ID = epo.supplier_id
left join PrintStock ps on ps.ID = epo.print_stock where epo.run_number = @run_number";

            // Create DataTable
            DataTable dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_print_data, con);
            // A null run number is sent as an empty string, so the parameter always has a value.
            cmd.Parameters.AddWithValue("@run_number", run_number ?? "");

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the cover dockets of one mailing whose Zone is in the given zone list, each
        /// joined to its latest status row and ordered by DocketNum.
        /// </summary>
        public DataTable GetCoversDocketsByMailing(int mailing_id, string zones)
        {
            SqlCommand sql_com = new SqlCommand();
            // The command is created before its text because AddInListParameters receives it; the
            // string it returns goes inside the Zone in(...) clause.
            string zones_in = AddInListParameters(sql_com, "@zone", zones);

            // The named status columns come first, followed by every column from both joined
            // tables through the star.
            string select_str = @"select eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, eds.ApprToPrint, eds.Mailed, eds.DelVer, * from envelope_cover_docket
            left join EnvelopeDocketStatus eds on envelope_cover_docket.DocketNum = eds.DocketID 
            and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where envelope_cover_docket.DocketNum = DocketID)
            where MailingID = " + mailing_id.ToString() + " and Zone in(" + zones_in + ") order by DocketNum";

            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            sql_com.CommandText = select_str;
            sql_com.Connection = connect;
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);

            return table;
        }

        /// <summary>
        /// Returns zone, year and circulation for each area linked to the cover order with this ID;
        /// an order with no linked areas still gives one row of nulls because of the left joins.
        /// </summary>
        public DataTable GetZonesByCoverOrderID(int id)
        {
            string select_str = @"select ea.zone, ea.Year, ea.circulation from envelope_cover_order co
            left join envelope_cover_order_area ecoa on ecoa.OrderID = co.ID
            left join envelope_area ea on ea.id = ecoa.ZoneID where co.ID = " + id.ToString() ;

            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            SqlCommand sql_com = new SqlCommand(select_str, connect);
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);

            return table;
        }

        /// <summary>
        /// Same result as GetZonesByCoverOrderID, except that the order is matched on order_num
        /// rather than on its ID.
        /// </summary>
        public DataTable GetZonesByCoverOrderNum(int order_num)
        {
            string select_str = @"select ea.zone, ea.Year, ea.circulation from envelope_cover_order co
            left join envelope_cover_order_area ecoa on ecoa.OrderID = co.ID
            left join envelope_area ea on ea.id = ecoa.ZoneID where co.order_num = " + order_num.ToString();

            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            SqlCommand sql_com = new SqlCommand(select_str, connect);
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);

            return table;
        }

        /// <summary>
        /// Returns the single newest status row for a docket, or an empty table when the docket has
        /// no status rows.
        /// </summary>
        public DataTable GetDockStatusByDocket(int docket_num)
        {
            string select_str = @"select * from envelopedocketstatus 
            where ID = (select MAX(id) from envelopedocketstatus where DocketID = " + docket_num.ToString() + ")";

            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            SqlCommand sql_com = new SqlCommand(select_str, connect);
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);

            return table;
        }

        /// <summary>
        /// Turns a docket's status flags, passed as "True"/"False" strings, into one label; only
        /// the exact string "True" counts as set.
        /// </summary>
        private string GetDocketStatusLegends(string revision_str, string onproof, string adm_pros, string artin, string approved, string printing, string bindery, string senttoprint)
        {
            string s_result = "";
            // Checks run top to bottom and the first match wins, e.g. all flags "False" gives "In
            // Production".
            if (revision_str != "True" && onproof != "True" && approved != "True" && senttoprint != "True" && printing != "True" && bindery != "True")
            {
                s_result = "In Production";
            }
            else if (revision_str == "True" && onproof != "True" && approved != "True" && senttoprint != "True" && printing != "True" && bindery != "True")
            {
                s_result = "In Production";
            }
            else if (revision_str != "True" && onproof == "True" && approved != "True" && senttoprint != "True" && printing != "True" && bindery != "True")
            {
                // Only OnProof set, with no approval or print steps, gives "On Proof Depending";
                // OnProof and CreativeRevision set together fall to the else block and give "In
                // Production".
                s_result = "On Proof Depending";
            }
            else if (approved == "True" && adm_pros != "True" && senttoprint != "True" && printing != "True" && bindery != "True")
            {
                // From here on approval decides the result, and adm_pros separates "Approved" from
                // the later stages; e.g. approved "True" and adm_pros "False" with the print flags
                // unset gives "Approved".
                s_result = "Approved";
            }
            else if (approved == "True" && adm_pros == "True" && senttoprint != "True" && printing != "True" && bindery != "True")
            {
                s_result = "Ready To Print";
            }
            else if (approved == "True" && adm_pros == "True" && senttoprint == "True" && printing != "True" && bindery != "True")
            {
                // Example: approved, adm_pros and senttoprint "True" with printing and bindery
                // "False" gives "Sent To Print"; printing "True" moves it to "Printed", and
                // bindery "True" to "In Stock".
                s_result = "Sent To Print";
            }
            else if (approved == "True" && adm_pros == "True" && printing == "True" && bindery != "True")
            {
                s_result = "Printed";
            }
            else if (approved == "True" && adm_pros == "True" && bindery == "True")
            {
                s_result = "In Stock";
            }
            else
            {
                // Reached only when no branch above matched, e.g. when revision or proof flags are
                // combined with print steps.
                if ((onproof == "True" || revision_str == "True") && (approved != "True" && senttoprint != "True" && printing != "True" && bindery != "True"))
                {
                    s_result = "In Production";
                }
                else if ((revision_str == "True" || onproof == "True") && (approved == "False" && (senttoprint == "True" || printing == "True" || bindery == "True")))
                {
                    // "ERROR" needs approved to be exactly "False"; an empty or null approved
                    // value falls through to "Unknown".
                    s_result = "ERROR";
                }
                else
                {
                    s_result = "Unknown";
                }
            }

            // A combination left as "Unknown" while approved is "True", e.g. approved and bindery
            // "True" with adm_pros "False", is reported as "Approved".
            if (s_result == "Unknown" && approved == "True")
            {
                s_result = "Approved";
            }

            return s_result;
        }

        /// <summary>
        /// Returns every status row of a docket that has an OperationDate, oldest first, as its
        /// change history.
        /// </summary>
        public DataTable GetDocketsHistory(string docket_num)
        {

            string getsCampaigns = @"SELECT  DocketID, CreativeReceived, CreativeRevision, CreativeCompleted, Approved, SToPrint, Printing, Bindery, OnProof, ApprToPrint, Mailed, DelVer, OperationDate, UserName from envelopedocketstatus eds
            where eds.DocketID = @docket_num  and eds.OperationDate IS NOT NULL Order by eds.OperationDate";


            DataTable table_camp = new DataTable();
            SqlConnection connectCampaigns = new SqlConnection(m_conn_str);
            SqlCommand sqlCommandCamp = new SqlCommand(getsCampaigns, connectCampaigns);
            // A null docket number is sent as DBNull, and since DocketID = NULL matches no row,
            // the table comes back empty.
            sqlCommandCamp.Parameters.AddWithValue("@docket_num", (object)docket_num ?? DBNull.Value);

            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommandCamp);
            sqlDataAdapter.Fill(table_camp);
            return table_camp;
        }

        /// <summary>
        /// Returns quantities per active zone ('Y') of a cover order, grouped by flag, zone and
        /// cover fields.
        /// </summary>
        public DataTable GetIndivCoversDataActive(int order_num)
        {
            // Flag picks what counts toward QTY: 2 adds circulation and circulationapt, 0 takes
            // circulationapt only, 1 takes circulation only, and any other flag gives NULL; e.g.
            // circulation 1200 and circulationapt 300 give 1500 with flag 2. A null designOpt_id
            // is returned as 5.
            string select_str = @"select eco.mailing_id, eco.cover_id, ea.active, eco.Flag, ea.zone, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, eco.coverType_id, IsNull(eco.designOpt_id, 5) as designOpt_id
from envelope_cover_order eco
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
left join envelope_area ea on ea.id = ecoa.ZoneID
where ecoa.ZoneID = ea.id and eco.order_num = " + order_num.ToString() + " and ea.active = 'Y' group by eco.flag, ea.zone, ea.active,eco.mailing_id, eco.cover_id, eco.coverType_id, IsNull(eco.designOpt_id, 5) ";


            // The where condition ecoa.ZoneID = ea.id drops orders that have no matching area, so
            // the left joins act here like inner joins.
            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            SqlCommand sql_com = new SqlCommand(select_str, connect);
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);
            return table;
        }

        /// <summary>
        /// Returns the inactive zones ('N') of a cover order one row per area, without grouping,
        /// and with the area id included.
        /// </summary>
        public DataTable GetIndivCoversDataInActive(int order_num)
        {
            // QTY follows the same flag rule as GetIndivCoversDataActive but is computed per area
            // instead of summed.
            string select_str = @"select ea.id, eco.mailing_id, eco.cover_id, ea.active, eco.Flag, ea.zone, case when flag = 2 then isnull(ea.circulation,0) + isnull(ea.circulationapt,0) when flag = 0 then isnull(ea.circulationapt,0) when flag = 1 then isnull(ea.circulation,0) end as QTY, eco.coverType_id, IsNull(eco.designOpt_id, 5) as designOpt_id
from envelope_cover_order eco
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
left join envelope_area ea on ea.id = ecoa.ZoneID
where ecoa.ZoneID = ea.id and eco.order_num = " + order_num.ToString() + " and ea.active = 'N' ";

            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            SqlCommand sql_com = new SqlCommand(select_str, connect);
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);
            return table;
        }

        /// <summary>
        /// Returns the ids of the active areas with this zone name in the given year as a
        /// comma-separated string.
        /// </summary>
        public string GetZonesIds(int year, string zone)
        {
            string s_result = "";
            string get_print_data = "select id, zone from envelope_area where year = " + year.ToString() + "  and active = 'Y' and zone = @zone";

            // Create DataTable
            DataTable dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_print_data, con);
            cmd.Parameters.AddWithValue("@zone", zone ?? "");

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            // Rows with ids 14 and 22 give "14,22"; no matching rows give "".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string id = dt.Rows[i]["id"].ToString();
                s_result += id;
                if (i < dt.Rows.Count - 1) s_result += ",";
            }
            return s_result;
        }

        /// <summary>
        /// Reports whether any print order's XML holds a Docket element with this DocketNum,
        /// stopping at the first one found.
        /// </summary>
        public bool IsDocketExistsInPO(string docket, ref List<DocketPOXMLData> l)
        {
            string get_print_data = @"select * from envelope_po_docket";

            // Create DataTable
            DataTable dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_print_data, con);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            // Every envelope_po_docket row is loaded and parsed, since the query has no filter.
            if (dt.Rows.Count == 0) return false;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string docket_data = dt.Rows[i]["docket_data"].ToString();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(docket_data);

                // The docket value is placed straight into the XPath predicate, so the match
                // compares the attribute text exactly.
                XmlElement x_el = (XmlElement)(doc.DocumentElement.SelectSingleNode(string.Format("Docket[@DocketNum='{0}']",
                  docket)));
                if (x_el != null) return true;

            }

            return false;
        }

        /// <summary>
        /// Like IsDocketExistsInPO, but it also adds the printed quantity of every matching print
        /// order to the docket's entry in l.
        /// </summary>
        public bool IsDocketExistsInPO1(string docket, ref List<DocketPOXMLData> l)
        {
            string sq = "\"";
            // The LIKE pattern is %DocketNum="<docket>"%; the closing quote keeps docket 12 from
            // matching 123, and the XML check below confirms each candidate row.
            string get_print_data = @"select * from envelope_po_docket where docket_data like('%DocketNum=" + sq + "' + @docket + '" + sq + "%')";

            // Create DataTable
            DataTable dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_print_data, con);
            cmd.Parameters.AddWithValue("@docket", docket ?? "");

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            if (dt.Rows.Count == 0) return false;
            // Stays false unless at least one row actually holds the docket as a direct child of
            // its root.
            bool b_exists = false;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string docket_data = dt.Rows[i]["docket_data"].ToString();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(docket_data);

                XmlElement x_el = (XmlElement)(doc.DocumentElement.SelectSingleNode(string.Format("Docket[@DocketNum='{0}']",
                  docket)));

                if (x_el != null)
                {
                    b_exists = true;
                    // QtyPerDocket must be an integer here; unlike GetPreviousRemaining1, a blank
                    // value is not treated as zero.
                    int temp_qty = Convert.ToInt32(x_el.GetAttribute("QtyPerDocket"));
                    // Entries are matched by their exact Docket string; l is filled in place and
                    // must not be null.
                    DocketPOXMLData exists_docket = l.Where(p => p.Docket == docket).FirstOrDefault();

                    if (exists_docket == null)
                    {
                        exists_docket = new DocketPOXMLData();
                        exists_docket.Docket = docket;
                        exists_docket.PrintedQty = temp_qty;
                        l.Add(exists_docket);
                    }
                    else
                    {
                        // Quantities add up across print orders and earlier calls, e.g. an
                        // existing 100 plus rows of 500 and 250 gives 850.
                        exists_docket.PrintedQty = exists_docket.PrintedQty + temp_qty;
                    }
                }


            }
            return b_exists;
        }

        /// <summary>
        /// Lists the run numbers of print orders whose XML contains the docket; -1 means every
        /// print order, any other value leaves out that po_id.
        /// </summary>
        public List<ExistedPrintDockets> GetExistingPrintOrder(int order_num, string docket)
        {
            List<ExistedPrintDockets> l = new List<ExistedPrintDockets>();
            string get_print_data = "";
            if (order_num != -1)
            {
                get_print_data = "select * from envelope_po_docket where po_id <> " + order_num.ToString();
            }
            else
            {
                get_print_data = "select * from envelope_po_docket";
            }

            // Create DataTable
            DataTable dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(get_print_data, con);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            if (dt.Rows.Count == 0) return l;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string docket_data = dt.Rows[i]["docket_data"].ToString();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(docket_data);

                XmlElement x_el = (XmlElement)(doc.DocumentElement.SelectSingleNode(string.Format("Docket[@DocketNum='{0}']",
                  docket)));

                if (x_el != null)
                {
                    // For each match the run number is fetched with a separate query through
                    // GetRunOrder.
                    int se = Convert.ToInt32(dt.Rows[i]["po_id"].ToString());
                    string run_number = GetRunOrder(se);
                    ExistedPrintDockets p = new ExistedPrintDockets();
                    // The ID is the row's position in the query result, not a running count, so
                    // matches in rows 0 and 3 get IDs 0 and 3.
                    p.ID = i;
                    p.RunNumber = run_number;
                    l.Add(p);
                }
            }
            return l;
        }

        /// <summary>
        /// Same purpose as GetExistingPrintOrder, but reads the Docket column of
        /// envelope_po_docket_data instead of parsing XML, and returns each run number only once.
        /// </summary>
        public List<ExistedPrintDockets> GetExistingPrintOrderNoXML(int order_num, string docket)
        {
            List<ExistedPrintDockets> l = new List<ExistedPrintDockets>();
            string get_print_data = "";
            if (order_num != -1)
            {
                // isnull turns a missing print order or run number into '', so GetString below
                // never meets DBNull; the docket is a parameter while po_id is part of the query
                // text.
                get_print_data = "select distinct isnull(epo.run_number,'') from envelope_po_docket_data epdd LEFT JOIN envelope_print_order epo ON  epdd.po_id = epo.ID where epdd.Docket = @docket AND po_id <> " + order_num.ToString();
            }
            else
            {
                get_print_data = "select distinct isnull(epo.run_number,'') from envelope_po_docket_data epdd LEFT JOIN envelope_print_order epo ON  epdd.po_id = epo.ID where epdd.Docket = @docket";
            }

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                // The reader needs an open connection, unlike the adapter-based methods; the using
                // block closes it again.
                conn.Open();

                SqlCommand cmd = new SqlCommand(get_print_data, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@docket", (object)docket ?? DBNull.Value);

                int count = 0;
                using (SqlDataReader sqlDataReader = cmd.ExecuteReader())
                {
                    while (sqlDataReader.Read())
                    {
                        ExistedPrintDockets p = new ExistedPrintDockets();
                        // IDs here are numbered in sequence 0, 1, 2 in read order.
                        p.ID = count;
                        p.RunNumber = sqlDataReader.GetString(0);
                        l.Add(p);

                        count++;
                    }
                }
            }
            return l;
        }

        /// <summary>
        /// Returns the run number of the print order with this ID, or "" when there is no such row.
        /// </summary>
        private string GetRunOrder(int order_id)
        {
            string s_result = "";

            // Create first query
            String get_query_str = "select run_number from envelope_print_order where id = " + order_id.ToString();

            // Create DataTable
            DataTable dt_cond = new DataTable();

            SqlConnection connect_cond = new SqlConnection(m_conn_str);
            SqlCommand sql_com_cond = new SqlCommand(get_query_str, connect_cond);

            SqlDataAdapter reader_cond = new SqlDataAdapter(sql_com_cond);
            reader_cond.Fill(dt_cond);

            if (dt_cond.Rows.Count == 0) return "";

            return dt_cond.Rows[0]["run_number"].ToString();
        }

        /// <summary>
        /// this method has performance issue
        /// to improve performance call stored procedure from this method
        /// </summary>
        public int GetPreviousRemaining1(int po_id, string docket_num, int flag)
        {
            // Create first query
            string get_query_str = "";
            // Flag 1 keeps only other print orders whose XML text mentions the docket; any other
            // flag loads every row, and the docket parameter is then not referenced by the query.
            if (flag == 1)
            {
                get_query_str = "select * from envelope_po_docket where po_id <> " + po_id.ToString() + " and docket_data like '%DocketNum=\"' + @docket_num + '\"%'";
            }
            else
            {
                get_query_str = "select * from envelope_po_docket";
            }

            // Create DataTable
            DataTable dt_cond = new DataTable();

            SqlConnection connect_cond = new SqlConnection(m_conn_str);
            SqlCommand sql_com_cond = new SqlCommand(get_query_str, connect_cond);
            sql_com_cond.Parameters.AddWithValue("@docket_num", docket_num ?? "");

            SqlDataAdapter reader_cond = new SqlDataAdapter(sql_com_cond);
            reader_cond.Fill(dt_cond);

            // No candidate rows means nothing has been printed elsewhere, so 0 is returned.
            if (dt_cond.Rows.Count == 0) return 0;

            int i_previous = 0;

            for (int i = 0; i < dt_cond.Rows.Count; i++)
            {
                string docket_data = dt_cond.Rows[i]["docket_data"].ToString();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(docket_data);

                XmlElement x_el = (XmlElement)(doc.DocumentElement.SelectSingleNode(string.Format("Docket[@DocketNum='{0}']",
                  docket_num)));

                // Each print order whose XML holds the docket adds its QtyPerDocket to the running
                // total, e.g. 400 and 150 give 550.
                if (x_el != null)
                {
                    string s_temp_qty = x_el.GetAttribute("QtyPerDocket");
                    int i_temp_qty = 0;
                    // A blank or missing QtyPerDocket attribute counts as 0 instead of failing the
                    // conversion.
                    if (s_temp_qty.Trim() == string.Empty) i_temp_qty = 0;
                    else i_temp_qty = Convert.ToInt32(s_temp_qty.Trim());

                    i_previous += i_temp_qty;
                }
            }

            return i_previous;
        }

        /// <summary>
        /// this method is improved logic of GetPreviousRemaining1 method
        /// this method internally executes stored procedure
        /// </summary>
        public int GetPreviousRemaining2(int po_id, string docket_num, int flag)
        {
            // Calls the GetPreviousRemainingByDocket stored procedure for the docket and po_id;
            // the flag is not sent to it.
            int iPrevRemainingQty = 0;
            int iDocketNumber = 0;

            try
            {
                // A docket string that is null or not a number, e.g. "A12", is sent as docket 0.
                iDocketNumber = int.Parse(docket_num);
            }
            catch (Exception)
            {
                iDocketNumber = 0;
            }

            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();

                    SqlCommand sqlCommand = new SqlCommand("GetPreviousRemainingByDocket", conn)
                    {
                        CommandType = CommandType.StoredProcedure,
                        Parameters =    {
                        new SqlParameter("@DocketNumber", iDocketNumber),
                        new SqlParameter("@po_id", po_id),
                        }
                    };

                    // ExecuteScalar must return an int; a null result or any other failure is
                    // caught below, so the method then returns 0.
                    iPrevRemainingQty = (int)sqlCommand.ExecuteScalar();
                }
            }
            catch (Exception)
            {
            }

            return iPrevRemainingQty;
        }

        /// <summary>
        /// Finds the coordinator of the sales record behind a docket and returns the full and short
        /// name; both stay "" when no row is found.
        /// </summary>
        public void GetCoordDataByDocket(int docket_num, out string full_name, out string short_name)
        {
            // The out values are set first so they are assigned on every path, including when the
            // query finds nothing.
            full_name = "";
            short_name = "";

            // Create first query
            String get_query_str = @"select distinct u.fname + ' ' + u.lname as Coord, u.shortname as Short from envelopedocket edo 
               left join envelope_order eo on eo.order_num = edo.DocketOrderID
               left join salesheader sh on sh.id = eo.header_id
               left join users u on u.id = sh.coordID
               where DocketNumber = " + docket_num.ToString();

            // Create DataTable
            DataTable dt_cond = new DataTable();

            SqlConnection connect_cond = new SqlConnection(m_conn_str);
            SqlCommand sql_com_cond = new SqlCommand(get_query_str, connect_cond);

            SqlDataAdapter reader_cond = new SqlDataAdapter(sql_com_cond);
            reader_cond.Fill(dt_cond);

            // Only the first row is used when more than one coordinator comes back; a DBNull value
            // turns into "" through ToString.
            if (dt_cond.Rows.Count > 0)
            {
                full_name = dt_cond.Rows[0]["Coord"].ToString();
                short_name = dt_cond.Rows[0]["Short"].ToString();
            }
        }

        /// <summary>
        /// Returns a docket's details, its bindery instruction name and its latest status flags.
        /// </summary>
        public DataTable GetUpdatedDock(int docket_num)
        {
            // The filter on eds.ID requires a status row, so a docket with no status history
            // returns an empty table even though the status is left joined.
            string select_str = @"select distinct ed.NonActive,  ed.Name as DockName,ed.PrevDockNum,ed.Instructions,ed.ArtRecNotes,ed.Sheets,ed.Location,ed.BinderyInstrID, ebi.Name, eds.CreativeRevision, eds.OnProof, eds.CreativeCompleted, eds.CreativeReceived, eds.Approved, eds.Printing, eds.Bindery, eds.SToPrint, eds.ApprToPrint, eds.Mailed, eds.DelVer from envelopedocket ed
left join envelopedocketstatus eds on eds.DocketID = ed.DocketNumber
left join envelope_bindery_instr ebi on ebi.ID = ed.BinderyInstrID
where ed.DocketNumber = " + docket_num.ToString() + " and eds.ID = (select MAX(id) from envelopedocketstatus where DocketID = " + docket_num.ToString() + ")";

            DataTable table = new DataTable();
            SqlConnection connect = new SqlConnection(m_conn_str);
            SqlCommand sql_com = new SqlCommand(select_str, connect);
            SqlDataAdapter da = new SqlDataAdapter(sql_com);
            da.Fill(table);

            return table;
        }




    }
}
