/*
 * Builds a report for one mailing that combines insertion-order dockets and cover dockets, using
 * the database tables Dummy2 and dummy22 as work space. GetInsertionAndCoverOrderData1 runs the
 * steps in a fixed order. It drops both tables and fills Dummy2 with insertion rows filtered by
 * campaign, zone codes and quantity. It then copies those rows into dummy22 with a list of mailing
 * codes per docket and appends cover rows. Next it tags zones whose every row has a location as
 * completed, flags zones that contain cover rows, and reads the filtered result back. The helpers
 * share nothing in memory except m_conn_str, so each step depends on the tables left by the one
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{

    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the final dummy22 rows for the mailing. campaign and z_code must not be null
        /// because Trim is called on both; blank means no filter. circ_filter picks whether
        /// quantity or quantity_a must be positive, and later whether ACirc &gt; 0 is required.
        /// show_flag picks completed, uncompleted or all zones. year and circ_filter are also
        /// passed to the cover-data helper.
        /// </summary>
        public DataTable GetInsertionAndCoverOrderData1(int mailing_id, string campaign, string z_code, int circ_filter, int show_flag, string year)
        {
            // Both tables are created below by SELECT ... INTO, which fails on SQL Server when the
            // target table already exists. Dropping them first lets the method run repeatedly.
            DropTempTable("Dummy2");
            DropTempTable("Dummy22");

            DataTable dt = new DataTable();

            // add_cond is spliced into each query at the @ccond marker. For example, circ_filter 0
            // gives " and ea.active = 'Y'  and eoa.quantity > 0 and eoa.quantity is not null ".
            // Any other value tests quantity_a instead.
            string add_cond = " and ea.active = 'Y' ";
            if (circ_filter == 0)
                add_cond += " and eoa.quantity > 0 and eoa.quantity is not null ";
            else
                add_cond += " and eoa.quantity_a > 0 and eoa.quantity_a is not null ";

            // All four queries share one select list. In DockStatus the first matching WHEN wins,
            // so a row with CreativeCompleted 1 and all other flags 0 is 'Confirmed'. With
            // CreativeReceived 1 as well, the same row is 'In Production'. A NULL flag makes every
            // "<> 1" test on it false, and the "= 1 or <> 1" test holds only when CreativeReceived
            // is not null. A row with CreativeCompleted 1 and the rest NULL therefore reaches
            // 'Unknown'.
            string cmd_text = "";
            // Set only by the branches whose text contains the @zcodestr marker, so the zone list
            // is substituted only where it exists.
            bool make_z_cond = false;

            if ((campaign.Trim() == string.Empty) && (z_code.Trim() == string.Empty))
            {//Без учета компаний и зон
                // No campaign and no zone filter. SubTotalC is solo*rate_solo + print_only*rate_po
                // + sum(quantity+quantity_a)*rate, with NULLs as 0. For example, solo 2 at 10 plus
                // 150 pieces at 0.5 gives 20 + 0 + 75 = 95. The status row joined is the highest
                // ID for the docket. Orders whose status is one of the listed letters are
                // excluded. The ea.code and ed.* tests in WHERE drop rows that found no area or
                // docket.
                cmd_text = "select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,\r\ned.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,\r\ned.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a, (ea.circulation + ea.circulationAPT) As Circ,\r\nea.circulation as HCirc, ea.circulationAPT as ACirc,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,\r\n\r\ncase when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\nwhen eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.Approved = 1 then 'Approved'\r\n\r\nelse 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,\r\n((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC\r\n\r\ninto Dummy2 from envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join categories c on c.id = sh.category_id\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join clientstatus cl on cl.statusId = cd.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\n where em.id = " + mailing_id.ToString() + " @ccond and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname,  ea.code, ea.name";
            }
            else if ((campaign.Trim() != string.Empty) && (z_code.Trim() == string.Empty))
            {//С учетом компании, но без учета зоны
                // Adds ea.campaign = @campaign to the filter and has no zone list.
                cmd_text = "select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,\r\ned.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,\r\ned.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a, (ea.circulation + ea.circulationAPT) As Circ,\r\nea.circulation as HCirc, ea.circulationAPT as ACirc,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,\r\n\r\ncase when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\nwhen eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.Approved = 1 then 'Approved'\r\n\r\nelse 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,\r\n((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC\r\n\r\n\r\ninto Dummy2 from envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join categories c on c.id = sh.category_id\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join clientstatus cl on cl.statusId = cd.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\n where em.id = " + mailing_id.ToString() + " @ccond and ea.campaign = @campaign and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname, ea.code, ea.name";
            }
            else if ((campaign.Trim() == string.Empty) && (z_code.Trim() != string.Empty))
            {//Без учета компании, но с учетом зоны
                make_z_cond = true;
                // Adds ea.code in(@zcodestr) and has no campaign test.
                cmd_text = "select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,\r\ned.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,\r\ned.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a,  (ea.circulation + ea.circulationAPT) As Circ,\r\nea.circulation as HCirc, ea.circulationAPT as ACirc,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,\r\n\r\ncase when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\nwhen eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.Approved = 1 then 'Approved'\r\n\r\nelse 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,\r\n((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC\r\n\r\n\r\n\r\ninto Dummy2 from envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join categories c on c.id = sh.category_id\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join clientstatus cl on cl.statusId = cd.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\nwhere em.id = " + mailing_id.ToString() + " and ea.code in(@zcodestr)  @ccond and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname, ea.code, ea.name";
            }
            else
            {//С учетом компании и с учетом зоны
                make_z_cond = true;
                // Applies both the campaign test and the zone-code list.
                cmd_text = "select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,\r\ned.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,\r\ned.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a, (ea.circulation + ea.circulationAPT) As Circ,\r\nea.circulation as HCirc, ea.circulationAPT as ACirc,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,\r\n\r\ncase when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\nwhen eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.Approved = 1 then 'Approved'\r\n\r\nelse 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,\r\n((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC\r\n\r\ninto Dummy2 from envelope_order eo\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join categories c on c.id = sh.category_id\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join clientstatus cl on cl.statusId = cd.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\n where em.id = " + mailing_id.ToString() + " and ea.campaign = @campaign and ea.code in(@zcodestr)  @ccond and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname, ea.code, ea.name";
            }
            // @ccond is a text marker, not a SQL parameter, so it must be replaced before the text
            // is given to the command.
            cmd_text = cmd_text.Replace("@ccond", add_cond);

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand select_command = new SqlCommand();
            select_command.Connection = conn;
            if (make_z_cond == true)
                cmd_text = cmd_text.Replace("@zcodestr", AddListParameters(select_command, "@zcode", z_code));
            select_command.CommandText = cmd_text;
            // Added in all four branches, including the ones whose text has no @campaign
            // reference.
            select_command.Parameters.AddWithValue("@campaign", campaign);
            SqlDataAdapter da = new SqlDataAdapter(select_command);
            // Fill opens and closes the connection itself. Running the SELECT ... INTO here is
            // what creates and fills Dummy2.
            da.Fill(dt);


            // Cover rows come from a separate helper. year is used only there.
            DataTable dt1 = MakeInsertionAndCoverOrderCoverData1New(mailing_id, campaign, z_code, year, circ_filter);

            // Creates dummy22 from Dummy2. It must run after Dummy2 exists and before any cover
            // rows are inserted. Its return value is not needed.
            GetInsOrderFinalData(show_flag);

            JointInsertionAndCovers(dt1);

            // Runs before CoversGroup so that the zone names read there already carry any "
            // (Completed)" suffix. UpdateGroups then matches them.
            CalculateCompletedStatus();

            List<string> groups = CoversGroup();

            // No cover zones means nothing needs the SizeFlag2 mark.
            if (groups.Count > 0)
                UpdateGroups(groups);

            // Reads the finished dummy22 with the show_flag and circ_filter filters applied.
            return GetInsOrderFinalData1(show_flag, circ_filter);
        }

        /// <summary>
        /// Sets SizeFlag2 = 'X' on every dummy22 row, insertion or cover, whose Zone equals one of
        /// the given names. The caller passes the zones that hold cover rows.
        /// </summary>
        private void UpdateGroups(List<string> gr)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = conn;
            // One connection and one command serve all updates.
            conn.Open();
            for (int i = 0; i < gr.Count; i++)
            {
                string zn = gr[i];
                string cmd = "update dummy22 set SizeFlag2 = 'X' where Zone = @zone";
                command.CommandText = cmd;
                // Clearing is needed because AddWithValue appends: without it a second @zone would
                // pile up on each pass.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@zone", zn);
                command.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Returns the distinct Zone values of dummy22 rows with SizeFlag 'A', which
        /// JointInsertionAndCovers sets on every cover row. The list is empty when no cover rows
        /// were inserted.
        /// </summary>
        private List<string> CoversGroup()
        {
            //Выбираем все зоны для ковров
            string cmd_text = "select distinct zone from dummy22 where SizeFlag = 'A'";

            List<string> result = new List<string>();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(cmd_text, conn));
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The query returns a column named zone. DataRow lookup by name falls back to a
                // case-insensitive match, so "Zone" finds it.
                string zone = dt.Rows[i]["Zone"].ToString();
                result.Add(zone);
            }

            return result;
        }

        /// <summary>
        /// Reads dummy22 sorted by zone, sizeflag and companyname, so within a zone the 'A' cover
        /// rows come before the 'Z' insertion rows. Completion is detected by the "(Completed)"
        /// text that UpdateComplStatus appends to Zone.
        /// </summary>
        private DataTable GetInsOrderFinalData1(int show_flag, int circ_filter)
        {
            string completed_param_str = "";

            // show_flag 1 keeps completed zones and 2 keeps the others. Any other value, including
            // 0, applies no filter.
            if (show_flag == 1)//Только завершенные группы
                completed_param_str = " where Zone like('%completed%') ";
            else if (show_flag == 2)// Только незавершенные группы
                completed_param_str = " where Zone not like('%completed%') ";
            else//Все группы
                completed_param_str = "";

            string cmd_text = "";
            // With circ_filter 0 only the completion filter applies. The marker is replaced by an
            // empty string when there is none.
            if (circ_filter == 0)
                cmd_text = "select * from dummy22 @completed_param_str order by zone, sizeflag, companyname";
            else
            {
                // The WHERE keyword must appear exactly once. For example, show_flag 2 and
                // circ_filter 1 give "select * from dummy22  where Zone not like('%completed%')
                // and ACirc > 0 order by ...". show_flag 0 and circ_filter 1 take the first form.
                if (completed_param_str == string.Empty)
                    cmd_text = "select * from dummy22 where ACirc > 0 order by zone, sizeflag, companyname";
                else
                    cmd_text = "select * from dummy22 @completed_param_str and ACirc > 0 order by zone, sizeflag, companyname";
            }
            cmd_text = cmd_text.Replace("@completed_param_str", completed_param_str);

            DataTable ins_result = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(cmd_text, conn));
            da.Fill(ins_result);

            return ins_result;
        }

        /// <summary>
        /// Appends one dummy22 row per cover row that has a docket number. Columns map as DDD to
        /// Zone, Dname to DockName, Name to Size and code to MM. SizeFlag is fixed to 'A', which
        /// CoversGroup and the final sort rely on.
        /// </summary>
        private void JointInsertionAndCovers(DataTable dt)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = conn;
            // One open connection is reused for all inserts, and the parameters are cleared each
            // time so @zone and the others are not added twice.
            conn.Open();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string Zone = dt.Rows[i]["DDD"].ToString();
                string companyname = dt.Rows[i]["companyname"].ToString();
                string statusName = dt.Rows[i]["statusName"].ToString();
                string Name = dt.Rows[i]["code"].ToString();
                string Dname = dt.Rows[i]["Name"].ToString();

                // A DBNull or empty DocketNum gives an empty string, so cover rows without a
                // docket are left out of the report.
                if (dt.Rows[i]["DocketNum"].ToString() != string.Empty)
                {
                    int Docket = 0;
                    // If parsing fails, TryParse leaves 0, so bad numbers become 0 rather than
                    // throwing. The same holds for HCirc, ACirc and SubTotalC.
                    int.TryParse(dt.Rows[i]["DocketNum"].ToString(), out Docket);
                    string DName = dt.Rows[i]["Dname"].ToString();
                    string Location = dt.Rows[i]["Location"].ToString();
                    string Instr = dt.Rows[i]["Instr"].ToString();
                    int HCirc = 0;
                    int.TryParse(dt.Rows[i]["HCirc"].ToString(), out HCirc);
                    int ACirc = 0;
                    int.TryParse(dt.Rows[i]["ACirc"].ToString(), out ACirc);
                    decimal SubTotalC = 0;
                    decimal.TryParse(dt.Rows[i]["SubTotalC"].ToString(), out SubTotalC);

                    // DockStatus and SizeFlag2 start empty. Columns not named here, such as QTY,
                    // are not set by this insert.
                    string cmd = "Insert into Dummy22 (Zone, Docket, DockName, companyname, statusName, Size, Instructions, Location, HCirc, ACirc, MM, DockStatus, SizeFlag, SizeFlag2, SubTotalC) Values(@zone, @docket, @dockname, @companyname, @statusname, @size, @instr, @location, @hcirc, @acirc, @mm, '', 'A', '', @subtotal)";
                    command.CommandText = cmd;
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@zone", Zone);
                    command.Parameters.AddWithValue("@docket", Docket);
                    command.Parameters.AddWithValue("@dockname", DName);
                    command.Parameters.AddWithValue("@companyname", companyname);
                    command.Parameters.AddWithValue("@statusname", statusName);
                    command.Parameters.AddWithValue("@size", Dname);
                    command.Parameters.AddWithValue("@instr", Instr);
                    command.Parameters.AddWithValue("@location", Location);
                    command.Parameters.AddWithValue("@hcirc", HCirc);
                    command.Parameters.AddWithValue("@acirc", ACirc);
                    command.Parameters.AddWithValue("@mm", Name);
                    command.Parameters.AddWithValue("@subtotal", SubTotalC);
                    command.ExecuteNonQuery();
                }
            }
            conn.Close();
        }

        /// <summary>
        /// Returns cover docket rows for one year from UnstuffCoversOrder, joined to areas by zone
        /// and to cover dockets by mailing, zone and year. camp and z_code must not be null; blank
        /// skips that filter. The output columns are DDD, companyname (always 'ENVELOPE'),
        /// statusName (empty), code, Name (empty), DocketNum, DName, Location, Instr, HCIRC and
        /// ACIRC.
        /// </summary>
        private DataTable MakeInsertionOrderCoverData1(string camp, string z_code, string year, int circ_filter)
        {
            SqlCommand select_command = new SqlCommand();
            string camp_param_str = "";
            string zone_param_str = "";
            // Each filter is a text fragment that is either inserted at its marker or replaced by
            // an empty string.
            if (camp.Trim() != string.Empty)
                camp_param_str = " and ea.campaign = @camp ";
            if (z_code.Trim() != string.Empty)
                zone_param_str = " and ea.code in(" + AddListParameters(select_command, "@zcode", z_code) + ") ";

            // DISTINCT collapses several order rows for one zone when all output columns match.
            // The WHERE test on ea.Year drops rows whose zone found no area.
            string cmd_text = "select distinct ea.zone + ' ' + ea.name + ' ' + ea.tag as DDD, 'ENVELOPE' as companyname, '' as statusName, em.code, '' as Name, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr, ea.circulation As HCIRC, ea.circulationAPT As ACIRC   from UnstuffCoversOrder un\r\nleft join envelope_area ea on ea.zone = un.zones\r\nleft join envelope_mailing em on em.id = un.mailing_id\r\nleft join envelope_cover ec on ec.ID = un.cover_id\r\nleft join envelope_cover_docket ecd on ecd.MailingID = un.mailing_id and ecd.Zone = un.zones and ecd.Year = @year left join salesheader sh on sh.id = un.header left join contactdetails cd on cd.id = sh.lead_id left join clientstatus cs on cs.statusId = cd.clientStatus where ea.Year = @year @camp_param_str @zone_param_str";
            cmd_text = cmd_text.Replace("@camp_param_str", camp_param_str);
            cmd_text = cmd_text.Replace("@zone_param_str", zone_param_str);

            DataTable cover_result = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            select_command.Connection = conn;
            select_command.CommandText = cmd_text;
            select_command.Parameters.AddWithValue("@year", year);
            // Added even when camp is blank and the text has no @camp reference.
            select_command.Parameters.AddWithValue("@camp", camp);
            SqlDataAdapter da = new SqlDataAdapter(select_command);
            da.Fill(cover_result);

            return cover_result;
        }

        /// <summary>
        /// Appends " (Completed)" to every zone in dummy22 whose rows all have a non-blank
        /// location. Cover rows count too, so they must already be inserted when this runs.
        /// </summary>
        private void CalculateCompletedStatus()
        {
            string cmd_text = "select * from dummy22 order by zone";
            DataTable ins_final = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(cmd_text, conn));
            da.Fill(ins_final);

            List<string> res_zones = new List<string>();

            int i = 0;
            // Rows are sorted by zone, and each pass of the outer loop walks one run of rows with
            // the same upper-cased Zone. The do-while body runs at least once, so i always
            // advances and the loop ends. For example, zone A1 with locations "Shelf 3" and "" is
            // not completed. Zone B2 with two filled locations is recorded. An empty table records
            // nothing.
            while (i < ins_final.Rows.Count)
            {
                string cmp_str = ins_final.Rows[i]["Zone"].ToString().ToUpper();
                string cur_zone = ins_final.Rows[i]["Zone"].ToString();
                bool all_generated = true;
                //Цикл проверка
                do
                {
                    // A DBNull location gives an empty string, so it counts as missing just like a
                    // blank one.
                    if (ins_final.Rows[i]["location"].ToString().Trim() == string.Empty)
                    {
                        all_generated = false;
                    }
                    i++;
                } while ((i != ins_final.Rows.Count) && (ins_final.Rows[i]["Zone"].ToString().ToUpper() == cmp_str) && ((i < ins_final.Rows.Count)));

                // The zone is recorded with the spelling of its first row, which UpdateComplStatus
                // then matches with =.
                if (all_generated == true)
                    res_zones.Add(cur_zone);
            }

            // Runs even when the list is empty; the update loop then does nothing.
            UpdateComplStatus(res_zones);
        }

        /// <summary>
        /// Renames each listed zone in dummy22 by appending " (Completed)", so B2 becomes "B2
        /// (Completed)". GetInsOrderFinalData1 filters on this text, and CoversGroup reads the
        /// renamed values.
        /// </summary>
        private void UpdateComplStatus(List<string> completed_zones)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = conn;
            conn.Open();
            for (int i = 0; i < completed_zones.Count; i++)
            {
                string zone = completed_zones[i];
                // Every row of the zone is updated at once, insertion and cover rows alike.
                string cmd = "update dummy22 set Zone = Zone + ' ' + '(Completed)' where Zone = @zone";
                command.CommandText = cmd;
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@zone", zone);
                command.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Creates dummy22 as a copy of Dummy2 with an added MM column. show_flag plays no part in
        /// the query. Fill is used only to execute the SELECT ... INTO.
        /// </summary>
        private DataTable GetInsOrderFinalData(int show_flag)
        {
            // For each row, MM joins the distinct mailing codes of all Dummy2 rows with the same
            // Docket. FOR XML PATH('') concatenates ",M1,M2", and STUFF(..., 1, 1, '') drops the
            // first comma to leave "M1,M2". A docket with no mailing code gets NULL.
            string cmd_text = "SELECT --distinct\r\n    *,\r\n    STUFF\r\n    (\r\n        (\r\n            SELECT distinct ',' + em.code\r\n            FROM Dummy2 M\r\n            left join envelopedocket ed on ed.DocketNumber = M.Docket\r\n            left join envelope_mailing em on em.id = ed.DocketMailingID\r\n            WHERE M.Docket = P.Docket\r\n            --ORDER BY em.code\r\n            FOR XML PATH('')\r\n        ), 1, 1, ''\r\n    ) AS MM\r\n into dummy22 FROM\r\n    Dummy2 P  order by companyname, zone";
            DataTable ins_final = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(cmd_text, conn));
            da.Fill(ins_final);

            // The result is always null, and the only call in this file ignores it.
            return null;
        }
    }
}
