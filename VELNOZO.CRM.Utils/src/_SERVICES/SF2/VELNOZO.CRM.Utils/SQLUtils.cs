/*
 * Reads a solo job board from SQL Server and writes web cover orders and digital orders, as one
 * part of the partial SQLUtils class. GetSoloBoard runs one grouped query over dockets, their
 * orders, statements of mailing and each docket's latest status row for a date range, maps each
 * result row to a WebSoloJobBoard, and then runs one more query per row to attach its extra solo
 * request dates. AddWebCoverOrder0 gets a sales header once and passes it to AddWebCoverOrder for
 * every item. That method resolves the item's dockets through GetDockets, inserts the order
 * through InsertCoverOrder, and then writes docket detail rows and zone link rows that use the new
 * order id. The two digital order methods insert one digital_order row per month or per DTO, and
 * every method builds its own SqlConnection from m_conn_str.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns board rows whose effective solo request date falls between from and to, in
        /// company name order; when mdi is 1 and IsSoloForAll returns false, only rows whose sales
        /// header is assigned to user_id are returned.
        /// </summary>
        private List<WebSoloJobBoard> GetSoloBoard(string from, string to, int mdi, int user_id)
        {
            List<WebSoloJobBoard> li = new List<WebSoloJobBoard>();
            // Stays empty unless the user filter applies, so the @paramuserstr token below is then
            // replaced by nothing.
            string paramuserstr = "";
            // Example: mdi 1 and user_id 42 give " and sh.assignedto = 42 ", which is spliced into
            // the WHERE clause as text, since a parameter can carry only a value and not a SQL
            // fragment.
            if (mdi == 1 && !IsSoloForAll())
                paramuserstr = " and sh.assignedto = " + user_id.ToString() + " ";
            // DockStatus is a CASE that is tested from top to bottom on the flags of the docket's
            // latest EnvelopeDocketStatus row (the MAX(ID) subquery), and the first branch that
            // matches wins. An approved docket that matches no earlier branch falls through to
            // 'Approved'. Proof or revision without approval, but with any print, bindery, mailed
            // or delivery flag set, gives 'ERROR'. A docket with no status row gets 'Unknown'. The
            // @paramuserstr token is swapped for the user filter before the command is built.
            string str = "select distinct som.ID as SOMID, som.Err,\r\ncase when sum(som.psc_ordered) > 0 and sum(som.psc_delivered)/sum(som.psc_ordered) >= 0.8 then 'Verified'\r\nwhen sum(som.psc_ordered) > 0 and sum(som.psc_delivered)/sum(som.psc_ordered) < 0.8 and sum(som.psc_delivered)/sum(som.psc_ordered) > 0 then 'In Progress'\r\nelse 'In Transit' end as Tracked,\r\ned.DocketNumber, case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as SoloReqDate, som.date_deposit as DepositeDate, cd.companyname, (sc.description + ' ' + ISNULL(sc.size,'')) as Size, eo.size as stock,\r\nsum(ed.Inventory) as Inv, sum(eo.Print_Only) as PO, sum(solo) as Solo,\r\ncase \r\n--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n-- New added (26-04-2019)\r\n--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'On Proof Depending'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Approved'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print/Mail'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Sent To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Printed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Stock'\r\n\r\nwhen (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Mailed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\nthen 'Delivery Verified'\r\n\r\n--New Added (26-04-2019)\r\nwhen (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\nthen 'ERROR'         \r\n\r\nwhen eds.Approved = 1 then 'Approved'\r\n \r\nelse 'Unknown' end  as DockStatus \r\nfrom envelopedocket ed\r\n\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_stock sc on sc.id = eo.stock_id\r\nleft join statement_of_mailing_details somd on somd.Key_number = ed.DocketNumber \r\nleft join statement_of_mailing som on som.id = somd.SOMID \r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\nand eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\n\r\nwhere ea.id is null and ((eo.status <> 'C' and eo.status <> 'P' and  eo.status <> 'L' and  eo.status <> 'Q' and  eo.status <> 'R' and  eo.status <> 'S' and  eo.status <> 'D') or eo.status is null)\r\nand CAST(case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as DATE) between @fromstrparam and @tostrparam @paramuserstr\r\nGroup by som.ID,som.Err,ed.DocketNumber, ed.SoloReqDate, ed.UpdatedSoloReqDate, som.date_deposit, cd.companyname, sc.description, sc.size, eo.size, \r\neds.CreativeCompleted, eds.CreativeReceived, eds.Approved, eds.Printing, eds.Bindery, eds.Approved, eds.CreativeRevision, eds.OnProof,eds.Stoprint,eds.apprtoprint,eds.Mailed,eds.DelVer order by cd.companyname".Replace("@paramuserstr", paramuserstr);
            // Receives the grouped rows; Fill opens and closes the connection itself, so con is
            // never opened explicitly here.
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            // The WHERE clause keeps only dockets whose order has no linked envelope_area row,
            // drops orders whose status is one of the listed codes while keeping dockets with no
            // order at all, and compares the date part of the updated request date, or of the
            // original one when that is null.
            SqlCommand boardCmd = new SqlCommand(str, con);
            // A null from or to is sent as an empty string, so each parameter always carries a
            // non-null value.
            boardCmd.Parameters.AddWithValue("@fromstrparam", from ?? "");
            boardCmd.Parameters.AddWithValue("@tostrparam", to ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(boardCmd);
            adapter.Fill(dt);
            // Each result row becomes one WebSoloJobBoard, in the order the query returned.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WebSoloJobBoard wsch = new WebSoloJobBoard();
                string temp = "";
                int inv;
                int po;
                int solo;
                // SUM over only NULL values returns NULL, and DBNull converts to an empty string,
                // so a docket with no order data counts as 0 instead of failing in
                // Convert.ToInt32.
                temp = dt.Rows[i]["Inv"].ToString();
                if (temp == string.Empty)
                {
                    inv = 0;
                }
                else
                {
                    inv = Convert.ToInt32(temp);
                }
                temp = dt.Rows[i]["PO"].ToString();
                if (temp == string.Empty)
                {
                    po = 0;
                }
                else
                {
                    po = Convert.ToInt32(temp);
                }
                temp = dt.Rows[i]["Solo"].ToString();
                if (temp == string.Empty)
                {
                    solo = 0;
                }
                else
                {
                    solo = Convert.ToInt32(temp);
                }
                // Example: Inv 1000, PO 200 and Solo empty give a QTYTotal of 1200.
                wsch.QTYTotal = inv + po + solo;
                // The query already picked the updated request date when one is set; here it is
                // parsed back from its string form and written as yyyy-MM-dd, or as an empty
                // string when there is none.
                temp = dt.Rows[i]["SoloReqDate"].ToString();
                if (temp == string.Empty)
                {
                    wsch.SoloReqDate = "";
                }
                else
                {
                    DateTime time = Convert.ToDateTime(temp);
                    wsch.SoloReqDate = time.ToString("yyyy-MM-dd");
                }
                // DepositeDate comes from the statement of mailing joined through the docket
                // number, so it is empty when no statement matches.
                temp = dt.Rows[i]["DepositeDate"].ToString();
                if (temp == string.Empty)
                {
                    wsch.DepositeDate = "";
                }
                else
                {
                    DateTime time = Convert.ToDateTime(temp);
                    wsch.DepositeDate = time.ToString("yyyy-MM-dd");
                }
                wsch.CompanyName = dt.Rows[i]["companyname"].ToString();
                wsch.Docket = dt.Rows[i]["DocketNumber"].ToString();
                wsch.Size = dt.Rows[i]["Size"].ToString();
                // The query aliases this column as lower-case stock, and DataTable column lookup
                // falls back to a case-insensitive match, so "Stock" still resolves.
                wsch.Stock = dt.Rows[i]["Stock"].ToString();
                // Holds the CASE label worked out in the query, such as 'Printed' or 'Unknown'.
                wsch.DocketStatus = dt.Rows[i]["DockStatus"].ToString();
                wsch.Errors = dt.Rows[i]["Err"].ToString();
                // Tracked is 'Verified' when the summed delivered count divided by the summed
                // ordered count is at least 0.8, 'In Progress' when that ratio is above 0 but
                // below 0.8, and 'In Transit' otherwise, which includes a zero or missing ordered
                // sum.
                wsch.Tracked = dt.Rows[i]["Tracked"].ToString();
                // Starts empty, so a docket with no extension rows gets an empty list rather than
                // null.
                wsch.ExtSoloReqDates = new List<ExtSoloReqDates>();
                // One extra query runs for each board row, keyed by the docket number read from
                // the current row.
                string extq = "select ID,solo_req_date, SoloQty from ExtSoloReqDates where docket_num=@docketparam";
                DataTable dtsoloext = new DataTable();
                SqlCommand extCmd = new SqlCommand(extq, con);
                // The raw cell object is passed, so a null docket number binds as DBNull and
                // matches no rows.
                extCmd.Parameters.AddWithValue("@docketparam", dt.Rows[i]["DocketNumber"]);
                SqlDataAdapter adapterext = new SqlDataAdapter(extCmd);
                adapterext.Fill(dtsoloext);
                for (int j = 0; j < dtsoloext.Rows.Count; j++)
                {
                    ExtSoloReqDates esr = new ExtSoloReqDates();
                    esr.solo_req_date = dtsoloext.Rows[j]["solo_req_date"].ToString();
                    int id = 0;
                    // TryParse leaves 0 when the text does not parse, and the same id variable is
                    // reused below for SoloQty.
                    int.TryParse(dtsoloext.Rows[j]["ID"].ToString(), out id);
                    esr.ID = id;
                    int.TryParse(dtsoloext.Rows[j]["SoloQty"].ToString(), out id);
                    esr.SoloQty = id;
                    wsch.ExtSoloReqDates.Add(esr);
                }
                li.Add(wsch);
            }
            return li;
        }

        /// <summary>
        /// Fetches the sales header once so that every cover item in litems is filed under it, then
        /// returns the new order ids as boxed ints in the same order as the items. An empty list
        /// still fetches a header and returns an empty ArrayList.
        /// </summary>
        public ArrayList AddWebCoverOrder0(List<CoverSalesData> litems, int client_id, int rep_id)
        {
            ArrayList list = new ArrayList();
            int order = 0;
            string key_id;
            int header = GetHeaderID(client_id, rep_id, out key_id);
            for (int i = 0; i < litems.Count; i++)
            {
                order = AddWebCoverOrder(litems[i], client_id, rep_id, header);
                list.Add(order);
            }
            return list;
        }

        /// <summary>
        /// Добавление отдельного заказа на каверы
        /// </summary>
        public int AddWebCoverOrder(CoverSalesData litem, int client_id, int rep_id, int header)
        {
            // Zero is the result when the new identity text does not parse.
            int id = 0;
            string ids_zones = "";
            string rep_name = GetNameByRep(rep_id);
            string docket_id_list = "";
            // Builds a comma-separated zone id list; for example, zone IDs 3, 7 and 9 give
            // "3,7,9".
            for (int i = 0; i < litem.ZonesList.Count; i++)
            {
                string id_zone = litem.ZonesList[i].ID.ToString();
                ids_zones += id_zone;
                if (i < litem.ZonesList.Count - 1)
                {
                    ids_zones += ",";
                }
            }
            // Looks up the docket numbers for these zones in the item's mailing and year, returned
            // as one comma-joined string.
            docket_id_list = GetDockets(Convert.ToInt32(litem.MailingID), litem.Year, ids_zones);
            char[] mas = { ',' };
            // Splitting an empty docket string yields one empty element, which the TryParse below
            // skips.
            List<string> items_dockets = docket_id_list.Split(mas).ToList(); ;
            // The order row is inserted before the detail and zone rows because AddCoverZones
            // needs the new order id; the full docket string is also stored on the order row
            // itself.
            string order = InsertCoverOrder(litem, header, rep_id, docket_id_list);
            int.TryParse(order, out id);
            for (int i = 0; i < items_dockets.Count; i++)
            {
                int d_id;
                if (int.TryParse(items_dockets[i], out d_id))
                {
                    // One detail row is added per numeric docket number, tagged with the rep's
                    // name from GetNameByRep.
                    AddCoverDocketToDetails(d_id, rep_name);
                }
            }
            for (int i = 0; i < litem.ZonesList.Count; i++)
            {
                int zone_id = litem.ZonesList[i].ID;
                // Here the id is parsed with Convert.ToInt32, which throws if the identity text is
                // not numeric, unlike the TryParse used for the return value.
                AddCoverZones(zone_id, Convert.ToInt32(order));
            }

            return id;
        }

        /// <summary>
        /// Prices the order from either a given rate or a given subtotal, with -1 marking the
        /// missing one, then inserts it and returns the new identity as text.
        /// </summary>
        private string InsertCoverOrder(CoverSalesData item, int header, int rep_id, string dockets)
        {
            // Approval, Tracking, Flag, Commission and application get fixed values, and
            // SCOPE_IDENTITY() returns the identity created by this insert in the same batch.
            string str = "insert into envelope_cover_order (order_num, mailing_id, cover_id, header, tax, hst, rate, subtotal, total, qty, status, datecreated, EnterBy, Docket, Approval, Tracking, Flag, Commission, paymentdetail, paymentmethodid, application)\r\n                              values(@ordernumparam, @mailingidparam, @coveridparam, @headerparam, @taxparam, @hstparam, @rateparam, @subtotalparam, @totalparam, @qtyparam, @statusparam, @datecreatedparam, @enterbyparam, @docketparam, 'N', '', 2, 0, @paymentdetailparam, @paymentmethodparam, 'WEBSO');SELECT SCOPE_IDENTITY()";
            decimal hst = 0;
            decimal rate = 0;
            decimal subtotal;
            subtotal = 0;
            decimal total;
            total = 0;
            // Rate given: for example, rate 0.25 times 4000 zones gives a subtotal of 1000.00,
            // rounded to cents.
            if (item.OrderSubtotal == -1 && item.Rate != -1)
            {
                subtotal = item.Rate * item.ZonesQuantity;
                subtotal = decimal.Round(subtotal, 2);
                rate = item.Rate;
            }
            // Subtotal given: for example, 1000 over 4000 zones gives a rate of 0.25, kept to ten
            // decimal places; a ZonesQuantity of 0 throws DivideByZeroException here.
            if (item.Rate == -1 && item.OrderSubtotal != -1)
            {
                rate = item.OrderSubtotal / item.ZonesQuantity;
                rate = decimal.Round(rate, 10);
                subtotal = item.OrderSubtotal;
            }
            // When neither value is -1, none of these branches runs, and rate and subtotal stay at
            // their initial 0.
            if (item.Rate == -1 && item.OrderSubtotal == -1)
            {
                subtotal = 0;
                rate = 0;
            }
            // Tax is a percentage; for example, subtotal 1000 and Tax 13 give an hst of 130 and a
            // total of 1130.00. Only the total is rounded, not hst.
            hst = subtotal * item.Tax / 100;
            total = subtotal + hst;
            total = decimal.Round(total, 2);

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = connection;
            connection.Open();
            cmd.CommandText = str;
            cmd.Parameters.AddWithValue("@ordernumparam", item.OrderNum);
            cmd.Parameters.AddWithValue("@mailingidparam", item.MailingID);
            cmd.Parameters.AddWithValue("@coveridparam", item.ProductID);
            cmd.Parameters.AddWithValue("@headerparam", header);
            cmd.Parameters.AddWithValue("@taxparam", item.Tax);
            cmd.Parameters.AddWithValue("@hstparam", hst);
            cmd.Parameters.AddWithValue("@rateparam", rate);
            cmd.Parameters.AddWithValue("@subtotalparam", subtotal);
            cmd.Parameters.AddWithValue("@totalparam", total);
            cmd.Parameters.AddWithValue("@qtyparam", item.ZonesQuantity);
            cmd.Parameters.AddWithValue("@statusparam", item.Status);
            cmd.Parameters.AddWithValue("@datecreatedparam", DateTime.Now);
            cmd.Parameters.AddWithValue("@enterbyparam", rep_id);
            cmd.Parameters.AddWithValue("@docketparam", dockets);
            cmd.Parameters.AddWithValue("@paymentdetailparam", item.PaymentType);
            cmd.Parameters.AddWithValue("@paymentmethodparam", item.PaymentMethod);
            // ExecuteScalar returns the first column of the first result, which is the
            // SCOPE_IDENTITY value from the batch.
            object obj = cmd.ExecuteScalar();
            connection.Close();

            return obj.ToString();
        }
        /// <summary>
        /// Returns the docket numbers of envelope_cover_docket rows for the mailing and year whose
        /// zone maps to one of the area ids in ids, joined with commas. ids is spliced into IN
        /// (...) as text, so an empty ids string gives "in()", which SQL Server rejects.
        /// </summary>
        private string GetDockets(int mailing_id, int year, string ids)
        {
            string str = "select DocketNum  from envelope_cover_docket ecd\r\nleft join envelope_area ea on ea.zone = ecd.Zone\r\nwhere ecd.Year = " + year.ToString() + " and ecd.MailingID = " + mailing_id.ToString() + " and ea.id in(" + ids + ") and ea.Year = " + year.ToString();
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(str, con));
            adapter.Fill(dt);
            string dockets = "";
            // Joins the numbers with commas and no trailing separator; duplicates are kept, and no
            // rows give an empty string.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dockets += dt.Rows[i]["DocketNum"].ToString();
                if (i < dt.Rows.Count - 1)
                {
                    dockets += ",";
                }
            }

            return dockets;
        }
        /// <summary>
        /// Inserts one link row between a cover order and a zone; AddWebCoverOrder calls it once
        /// per zone in the item.
        /// </summary>
        private void AddCoverZones(int zone_id, int order_id)
        {
            string sqltext = "insert into envelope_cover_order_area (OrderId, ZoneID) values(" + order_id.ToString() + ", " + zone_id.ToString() + ")";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand();
            com.Connection = con;
            con.Open();
            com.CommandText = sqltext;
            com.ExecuteNonQuery();
            con.Close();
        }

        /// <summary>
        /// Adds one digital_order row per entry in l_m, all sharing the order-level fields of item.
        /// The whole table is loaded only so the DataSet has its schema, and the SqlCommandBuilder
        /// attached to the adapter generates the INSERT that Update uses.
        /// </summary>
        public void SaveWebDigitalOrder(DigitalOrderDTO item, List<DigitalMonths> l_m, bool fee_for_first)
        {
            string sqltext = "select * from digital_order";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sqltext, con));
            DataSet ds = new DataSet();
            adapter.Fill(ds, "digital_order");
            // The builder must exist before Update is called, because it supplies the adapter's
            // insert command.
            SqlCommandBuilder scb = new SqlCommandBuilder(adapter);
            for (int i = 0; i < l_m.Count; i++)
            {
                DataRow dr = ds.Tables["digital_order"].NewRow();
                dr["Fee"] = l_m[i].Fee;
                dr["subtotal"] = l_m[i].SubTotal;
                dr["total"] = l_m[i].Total;
                int year = Convert.ToInt32(l_m[i].Year);
                int month = l_m[i].Month_Num;
                // Each row is dated to the first day of its month; a Month_Num outside 1 to 12
                // makes the DateTime constructor throw.
                DateTime mon = new DateTime(year, month, 1);
                dr["Month"] = mon;
                dr["MonthDisp"] = l_m[i].Month_Num_Str;
                // The creation date comes from the application machine's clock, with the time part
                // removed.
                dr["date_created"] = DateTime.Today;
                // Nullable order fields are stored as DBNull so the column receives a database
                // NULL.
                if (item.ContractDate == null)
                {
                    dr["contract_date"] = DBNull.Value;
                }
                else
                {
                    dr["contract_date"] = item.ContractDate;
                }
                if (item.FranchiseRate == null)
                {
                    dr["franchise_rate"] = DBNull.Value;
                }
                else
                {
                    dr["franchise_rate"] = item.FranchiseRate;
                }
                dr["entered_by"] = item.EnteredBy;
                dr["status"] = item.Status;
                dr["header_id"] = item.SalesHeaderID;
                if (item.ContractNumber == null)
                {
                    dr["contract_number"] = DBNull.Value;
                }
                else
                {
                    dr["contract_number"] = item.ContractNumber;
                }
                dr["product_id"] = item.PruductID;
                // Every row stores the total number of months, not a per-row count; for example,
                // three months give 3 on each of the three rows.
                dr["quantity"] = l_m.Count;
                dr["price"] = item.Price;
                dr["tax"] = item.Tax;
                dr["paymentmethod"] = item.PaymentMethodID;
                dr["paymentdetail"] = item.PaymentDetail;
                dr["commission"] = item.Commission;
                dr["discount"] = item.Discount;
                dr["order_num"] = item.OrderNum;
                dr["Note"] = item.Notes;
                // Rows are only added to the local table here; nothing reaches the database until
                // Update runs.
                ds.Tables["digital_order"].Rows.Add(dr);
            }
            // Sends one INSERT for each added row; an empty l_m adds no rows, so nothing is
            // written.
            adapter.Update(ds, "digital_order");
        }
        /// <summary>
        /// Inserts one digital_order row per DTO with its own parameterized command and returns the
        /// identity values in input order, as the objects ExecuteScalar gave back.
        /// </summary>
        public ArrayList SaveWebDigitalOrder1(List<DigitalOrderDTO> iteml)
        {
            ArrayList arr = new ArrayList();
            string sqltext = "select * from digital_order";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sqltext, con));
            DataSet ds = new DataSet();
            adapter.Fill(ds, "digital_order");
            SqlCommandBuilder scb = new SqlCommandBuilder(adapter);
            SqlCommand finalCmd = null;
            for (int i = 0; i < iteml.Count; i++)
            {
                // date_created is taken from the database server through GETDATE(), unlike
                // SaveWebDigitalOrder, which uses the application's date.
                sqltext = "insert into digital_order (Application,Fee,subtotal,total,Month,MonthDisp,date_created,contract_date,franchise_rate,entered_by,status,header_id,contract_number,product_id,quantity,price,tax,paymentmethod,paymentdetail,commission,discount,order_num,Note)\r\n                                      values(@Applicationparam, @Feeparam, @subtotalparam, @totalparam, @Monthparam, @MonthDispparam, GETDATE(), @contract_dateparam, @franchise_rateparam, @entered_byparam, @statusparam, @header_idparam, @contract_numberparam, @product_idparam, @quantityparam, @priceparam, @taxparam, @paymentmethodparam, @paymentdetailparam,@commissionparam,@discountparam,@order_numparam,@noteparam);SELECT SCOPE_IDENTITY()";
                finalCmd = new SqlCommand();
                finalCmd.Connection = con;
                // The shared connection is opened for each item and closed after its insert, so
                // the Close below must run before the next Open, which throws on an already-open
                // connection.
                con.Open();
                finalCmd.CommandText = sqltext;
                finalCmd.Parameters.AddWithValue("@Applicationparam", "WEBSO");
                finalCmd.Parameters.AddWithValue("@Feeparam", iteml[i].Fee);
                finalCmd.Parameters.AddWithValue("@subtotalparam", iteml[i].SubTotal);
                finalCmd.Parameters.AddWithValue("@totalparam", iteml[i].Total);
                int year = Convert.ToInt32(iteml[i].Year);
                int month = iteml[i].MonthNum;
                // Month is stored as the first day of the DTO's month; MonthNum must be in 1 to
                // 12.
                DateTime mon = new DateTime(year, month, 1);
                finalCmd.Parameters.AddWithValue("@Monthparam", mon);
                finalCmd.Parameters.AddWithValue("@MonthDispparam", iteml[i].MonthDisp);
                if (iteml[i].ContractDate == null)
                {
                    finalCmd.Parameters.AddWithValue("@contract_dateparam", DBNull.Value);
                }
                else
                {
                    finalCmd.Parameters.AddWithValue("@contract_dateparam", iteml[i].ContractDate);
                }
                if (iteml[i].FranchiseRate == null)
                {
                    finalCmd.Parameters.AddWithValue("@franchise_rateparam", DBNull.Value);
                }
                else
                {
                    finalCmd.Parameters.AddWithValue("@franchise_rateparam", iteml[i].FranchiseRate);
                }
                finalCmd.Parameters.AddWithValue("@entered_byparam", iteml[i].EnteredBy);
                finalCmd.Parameters.AddWithValue("@statusparam", iteml[i].Status);
                finalCmd.Parameters.AddWithValue("@header_idparam", iteml[i].SalesHeaderID);
                if (iteml[i].ContractNumber == null)
                {
                    finalCmd.Parameters.AddWithValue("@contract_numberparam", DBNull.Value);
                }
                else
                {
                    finalCmd.Parameters.AddWithValue("@contract_numberparam", iteml[i].ContractNumber);
                }
                finalCmd.Parameters.AddWithValue("@product_idparam", iteml[i].PruductID);
                // Each row's quantity is the number of DTOs in the whole call; for example, a list
                // of four gives 4 on every row.
                finalCmd.Parameters.AddWithValue("@quantityparam", iteml.Count);
                finalCmd.Parameters.AddWithValue("@priceparam", iteml[i].Price);
                finalCmd.Parameters.AddWithValue("@taxparam", iteml[i].Tax);
                finalCmd.Parameters.AddWithValue("@paymentmethodparam", iteml[i].PaymentMethodID);
                finalCmd.Parameters.AddWithValue("@paymentdetailparam", iteml[i].PaymentDetail);
                finalCmd.Parameters.AddWithValue("@commissionparam", iteml[i].Commission);
                finalCmd.Parameters.AddWithValue("@discountparam", iteml[i].Discount);
                finalCmd.Parameters.AddWithValue("@order_numparam", iteml[i].OrderNum);
                // Notes is also mapped to DBNull when null, so the parameter is always sent with a
                // value.
                if (iteml[i].Notes == null)
                {
                    finalCmd.Parameters.AddWithValue("@noteparam", DBNull.Value);
                }
                else
                {
                    finalCmd.Parameters.AddWithValue("@noteparam", iteml[i].Notes);
                }
                // Returns the SCOPE_IDENTITY of this item's insert, which is added to the result
                // list in the same order as the input.
                object rid = finalCmd.ExecuteScalar();
                con.Close();
                arr.Add(rid);
            }

            return arr;
        }
    }
}
