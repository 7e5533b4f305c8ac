/*
 * Builds the flyers-requested report by using the server table FlyersRequiredTable as a staging
 * area. It empties the table through CleanFlyersReq, selects active docket rows for the chosen
 * mailings, and filters them by campaign and panels, or by division when no campaign is given.
 * Each row gets a status computed from its latest status record and the list of mailing codes that
 * share its docket, and the rows are bulk-copied into the table. Cover rows are then inserted by
 * JoinFlyers, and the whole table is read back sorted. The steps must run in this order, and the
 * result is whatever the staging table holds when it is finally read. BindValueList turns
 * comma-separated input lists into numbered SQL parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    /// <summary>
    /// SQLUtils contains the SQL procedures and functions
    /// </summary>
    public partial class SQLUtils
    {        
        #region Helper SQL Procs

        /// <summary>
        /// Returns the finished report table. The server-side FlyersRequiredTable is rewritten as a
        /// side effect, so calling code receives its full contents rather than only the rows
        /// selected here. The mailings and panels_str arguments are comma lists parsed by
        /// BindValueList. A non-blank campaign selects the campaign query; otherwise div is used.
        /// </summary>
        public DataTable GetTableForFlyersRequestedReportNewFR(string mailings, string campaign, string year, string div, string panels_str)
        {
            string panels_param_str = "";   // Get from all sectors 
            // Compares against string.Empty directly, so a null panels_str passes this test and is
            // later read as an empty list by BindValueList.
            if (panels_str != string.Empty)
                panels_param_str = " and ea.panel in(@panelslist) ";

            // Filled only in the division branch. In the campaign branch it stays empty, so the
            // @frcondstr placeholder is removed from that query.
            string lsr_param_str = "";
            // Clean flyers table
            CleanFlyersReq();
            // Built in one of two branches, then completed by text replacement of the @-prefixed
            // placeholders before any parameter is bound.
            string sql_str = "";
            // Calling Trim means a null campaign throws NullReferenceException here. A value made
            // only of spaces counts as blank and selects the division branch.
            if (campaign.Trim() == string.Empty) // At first - by division
            {
                lsr_param_str = " and ea.division = @div ";
                // One row per active docket of the selected mailings, restricted to the division.
                // Orders with status C, L, Q, A, R, S or D are excluded, while a null status is
                // kept. Only the EnvelopeDocketStatus row with the highest ID per docket feeds the
                // DockStatus CASE, and the first WHEN that matches wins. Because SQL compares NULL
                // as unknown, a test such as (x <> 1 or x = 1) holds only for a non-null x. A
                // docket with no status row gets all-null flags and so falls into the first 'In
                // Production' branch.
                sql_str = "select distinct 'Z' as Flag, eo.size as szz, stat.statusName, con.companyname AS CompanyName, em.code AS Mailing, es.description AS Stock, isnull(dr.RunNumber,'') as RunNumber, ed.DocketNumber as FFF, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, \r\n       u.shortname AS REP, eo.tcirculation as HCirc, eo.taptcirculation as APTCirc, eo.print_only as PrintOnly,\r\n       eo.totalqty AS QTY, ed.size AS Size, ed.Sheets AS Sheets,eds.CreativeCompleted as Completed, eds.OnProof as Proof,\r\n       eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery, eds.ApprToPrint as ApprToPrint, eds.Mailed as Mailed, eds.DelVer as DelVer, ed.Location as Location, ed.Instructions as Instr,\r\n\r\n\r\ncase \r\n--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n-- New added (26-04-2019)\r\n--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'On Proof Depending'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Approved'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print/Mail'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Sent To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Printed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Stock'\r\n\r\nwhen (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Mailed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\nthen 'Delivery Verified'\r\n\r\n--New Added (26-04-2019)\r\nwhen (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\nthen 'ERROR'         \r\n\r\nwhen eds.Approved = 1 then 'Approved'\r\n\r\nelse 'Unknown' end  as DockStatus\r\n\r\n\r\n       from EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails con on con.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_mailing em on em.id = ed.DocketMailingID\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join clientstatus stat on stat.statusId = con.clientStatus \r\nleft join DocketRunNumberQty dr ON dr.Docket = ed.docketnumber \r\n\r\nleft join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\nwhere DocketMailingID in(@selected_mailings) and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @frcondstr order by con.companyname";
            }
            else
            {
                // Same select list and status CASE as the division query. Here ea.campaign must
                // equal @campaign, and the panel fragment is inserted at @panelsparamsstr. Worked
                // example: with Approved = 1, CreativeCompleted = 1, ApprToPrint = 1,
                // CreativeRevision = 0, OnProof = 0 and the rest null, the first matching branch
                // is 'Ready To Print/Mail'. If CreativeRevision and OnProof were null instead,
                // every earlier branch fails and the final 'when eds.Approved = 1' returns
                // 'Approved'.
                sql_str = "select distinct 'Z' as Flag, eo.size as szz, stat.statusName, con.companyname AS CompanyName, em.code AS Mailing, es.description AS Stock, isnull(dr.RunNumber,'') as RunNumber, ed.DocketNumber as FFF, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, \r\n       u.shortname AS REP, eo.tcirculation as HCirc, eo.taptcirculation as APTCirc, eo.print_only as PrintOnly,\r\n       eo.totalqty AS QTY, ed.size AS Size, ed.Sheets AS Sheets,eds.CreativeCompleted as Completed, eds.OnProof as Proof,\r\n       eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery, eds.ApprToPrint as ApprToPrint, eds.Mailed as Mailed, eds.DelVer as DelVer, ed.Location as Location, ed.Instructions as Instr,\r\n\r\ncase \r\n--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n-- New added (26-04-2019)\r\n--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'On Proof Depending'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Approved'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print/Mail'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Sent To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Printed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Stock'\r\n\r\nwhen (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Mailed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\nthen 'Delivery Verified'\r\n\r\n--New Added (26-04-2019)\r\nwhen (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\nthen 'ERROR'          \r\n\r\nwhen eds.Approved = 1 then 'Approved'\r\nelse 'Unknown' end  as DockStatus\r\n\r\n\r\n\r\n    from EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails con on con.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_mailing em on em.id = ed.DocketMailingID\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join clientstatus stat on stat.statusId = con.clientStatus \r\nleft join DocketRunNumberQty dr ON dr.Docket = ed.docketnumber \r\nleft join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\nwhere DocketMailingID in(@selected_mailings) and ea.campaign = @campaign @panelsparamsstr  and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @frcondstr order by con.companyname";
                sql_str = sql_str.Replace("@panelsparamsstr", panels_param_str);
            }
            
            // Runs for both branches: it inserts the division filter, or removes the placeholder
            // in the campaign query.
            sql_str = sql_str.Replace("@frcondstr", lsr_param_str);

            /// get the data for the corresponding flyers
            DataTable flyers_tbl = new DataTable();
            // The connection is not opened here. SqlDataAdapter.Fill opens and closes it on its
            // own, and it is opened explicitly only for the bulk copy.
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // Each list item becomes its own parameter. For example, "10,12" adds @mailing0 = 10
            // and @mailing1 = 12, and the text becomes in(@mailing0,@mailing1). An empty list
            // returns an empty string, leaving in() in the query, which SQL Server rejects.
            sql_str = sql_str.Replace("@selected_mailings", BindValueList(cmd, "@mailing", mailings));
            // Panel parameters are added whenever panels are given. In the division query there is
            // no @panelslist text to replace, so those parameters go unreferenced.
            if (panels_str != string.Empty)
                sql_str = sql_str.Replace("@panelslist", BindValueList(cmd, "@panel", panels_str));
            cmd.CommandText = sql_str;
            // Added in both branches, even though only the campaign query refers to @campaign.
            cmd.Parameters.AddWithValue("@campaign", campaign);
            // A null div is sent as an empty string, which is not the same as SQL NULL, so
            // ea.division = @div then matches only empty divisions.
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            // The timeout is in seconds. It is set on the same command object the adapter uses, so
            // it takes effect even though the adapter was created first.
            cmd.CommandTimeout = 1200;  // 20 minutes
            adapter.Fill(flyers_tbl);
            // Now get the multi docks if any
            flyers_tbl.Columns.Add("MM");
            // Issues one extra query per report row through GetMultiDocks, so the cost grows with
            // the row count.
            for (int jj = 0; jj < flyers_tbl.Rows.Count; jj++)
            {
                // FFF carries ed.DocketNumber. If it were DBNull, ToString gives an empty string
                // and Convert.ToInt32 throws FormatException, which stops the whole report.
                int doc = Convert.ToInt32(flyers_tbl.Rows[jj]["FFF"].ToString().Trim());
                // Returns the codes of every mailing that uses this docket number, joined by
                // commas. For example, a docket used in two mailings yields "X,Y".
                string mdocks = GetMultiDocks(doc);
                flyers_tbl.Rows[jj]["MM"] = mdocks;
            }

            // Bulk copy to flyers table
            conn.Open();
            // TableLock takes a bulk-update lock on the table for the copy. FireTriggers runs the
            // table's insert triggers. UseInternalTransaction wraps each batch in its own
            // transaction; with the default batch size that is one batch, so a failed write leaves
            // no rows.
            SqlBulkCopyOptions bulkCopyOptions = ((SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers)
                        | SqlBulkCopyOptions.UseInternalTransaction);
            // No column mappings are set, so SqlBulkCopy matches columns by position.
            // FlyersRequiredTable must therefore list its columns in the same order as the select
            // list, followed by MM.
            SqlBulkCopy bulkCopy = new SqlBulkCopy(conn, bulkCopyOptions, null);
            // This is the same table that CleanFlyersReq emptied and that GetFinalRequitredFlyers
            // reads back.
            bulkCopy.DestinationTableName = "FlyersRequiredTable";
            bulkCopy.WriteToServer(flyers_tbl);
            conn.Close();

            // Also always add the cover flyers
            DataTable cover_flyers = MakeCoverFlyersNewFR(mailings, campaign, year, div, panels_str);
            // Inserts the cover rows after the docket rows have been copied, so both kinds end up
            // in the staging table before it is read.
            JoinFlyers(cover_flyers);

            // Reads back the whole staging table, not just the rows written by this call.
            return GetFinalRequitredFlyers();

        }
        private static string BindValueList(SqlCommand cmd, string prefix, string list)
        {
            // A null list is parsed as empty, which yields no parameters and an empty return
            // value.
            list = list ?? string.Empty;
            List<string> names = new List<string>();
            StringBuilder token = new StringBuilder();
            bool inQuote = false, quoted = false;
            // The loop runs one step past the end of the string, so the final item is flushed even
            // though it has no trailing comma.
            for (int i = 0; i <= list.Length; i++)
            {
                // Characters are collected until an unquoted comma or the end of the string is
                // reached. A comma inside quotes is kept as part of the item.
                if (i < list.Length && (inQuote || list[i] != ','))
                {
                    char c = list[i];
                    if (c == '\'')
                    {
                        // Inside quotes, two quotes in a row add one literal quote and skip the
                        // second. Any other quote toggles quoting and marks the item as quoted.
                        if (inQuote && i + 1 < list.Length && list[i + 1] == '\'') { token.Append(c); i++; }
                        else { inQuote = !inQuote; quoted = true; }
                    }
                    else if (inQuote || !char.IsWhiteSpace(c))
                        token.Append(c);
                    // Skips the flush below, so only a separator or the end of the string emits an
                    // item.
                    continue;
                }
                // Reached at each unquoted comma and once at the end of the string.
                string text = token.ToString();
                // Blank unquoted items such as the gap in "1,,2" are dropped. A quoted empty item
                // '' is kept and binds an empty string.
                if (quoted || text.Length > 0)
                {
                    string name = prefix + names.Count;
                    int number;
                    // Only unquoted text that parses as an int is bound as a number, so '5' in
                    // quotes stays the string "5".
                    if (!quoted && int.TryParse(text, out number))
                        cmd.Parameters.AddWithValue(name, number);
                    else
                        cmd.Parameters.AddWithValue(name, text);
                    names.Add(name);
                }
                token.Clear();
                quoted = false;
            }
            // The names are numbered from 0 with no gaps, so a list of three items yields
            // prefix0,prefix1,prefix2.
            return string.Join(",", names);
        }

        /// <summary>
        /// Returns everything currently in the staging table.
        /// </summary>
        private DataTable GetFinalRequitredFlyers()
        {
            // Rows are sorted by Flag first. The docket rows carry 'Z', so they come after any
            // rows whose Flag sorts before it, such as the 'A' used by MakeCoverFlyers, and within
            // each flag the rows are sorted by company name.
            string sql_str = "select * from FlyersRequiredTable order by flag, companyname";
            // get the data for the required flyers to print
            DataTable flyers_tbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql_str, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            // Fill opens and closes the connection itself, so no explicit Open or Close is needed.
            adapter.Fill(flyers_tbl);
            return flyers_tbl;
        }

        /// <summary>
        /// Inserts one FlyersRequiredTable row per row of dt. CompanyName is always 'ENVELOPE' and
        /// DockStatus is a single space. dt must contain the columns Flag, RunNumber, DocketNum,
        /// DName, Location, Instr, DDD, BPP_OR_CouponSingle and InHomeDate; a missing column throws
        /// ArgumentException.
        /// </summary>
        private void JoinFlyers(DataTable dt)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = conn;
            conn.Open();
            // All inserts share one open connection, but each insert commits on its own, since no
            // transaction wraps the loop.
            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                string mflag = dt.Rows[ii]["Flag"].ToString();
                string mrn = dt.Rows[ii]["RunNumber"].ToString();
                string m_doc = dt.Rows[ii]["DocketNum"].ToString();
                string mdname = dt.Rows[ii]["DName"].ToString();
                string mloc = dt.Rows[ii]["Location"].ToString();
                string minstr = dt.Rows[ii]["Instr"].ToString();
                int mqty = 0;
                try
                {
                    // A DDD that is DBNull, not numeric, or outside the int range makes the
                    // conversion throw, and the catch records the quantity as 0.
                    mqty = Convert.ToInt32(dt.Rows[ii]["DDD"].ToString());
                }
                catch (Exception)
                {
                    mqty = 0;
                }
                // Values are read through ToString, so DBNull columns are inserted as empty
                // strings rather than NULL.
                string mbpp_cs = dt.Rows[ii]["BPP_OR_CouponSingle"].ToString();
                string minhome_str = dt.Rows[ii]["InHomeDate"].ToString();
                // Every value is sent as a parameter except the two constants written directly
                // into the statement.
                string sql_insert_str = "insert into FlyersRequiredTable (Flag, CompanyName, RunNumber ,Docket, DocketName, Location, Instr, QTY, DockStatus, BPP_OR_CouponSingle, InHomeDate) values (@flag,'ENVELOPE',@run_number,@docket,@docket_name,@location,@instr,@qty,' ', @bpp_cs , @inhome)";
                command.CommandText = sql_insert_str;
                // The command object is reused on every pass, so the previous row's parameters
                // must be cleared before the new ones are added.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@flag", mflag);
                command.Parameters.AddWithValue("@run_number", mrn);
                command.Parameters.AddWithValue("@docket", m_doc);
                command.Parameters.AddWithValue("@docket_name", mdname);
                command.Parameters.AddWithValue("@location", mloc);
                command.Parameters.AddWithValue("@instr", minstr);
                command.Parameters.AddWithValue("@qty", mqty);
                command.Parameters.AddWithValue("@bpp_cs", mbpp_cs);
                command.Parameters.AddWithValue("@inhome", minhome_str);
                command.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Returns one row per mailing code and cover docket for the given year, optionally limited
        /// to a campaign. The columns Flag 'A', companyname 'ENVELOPE', DocketNum, DName, Location,
        /// Instr and DDD are named to match what JoinFlyers reads, while RunNumber,
        /// BPP_OR_CouponSingle and InHomeDate are not selected here.
        /// </summary>
        private DataTable MakeCoverFlyers(string campaign, string year)
        {
            string campaign_param_str = "";
            // Calling Trim means a null campaign throws. A blank campaign adds no campaign filter,
            // so areas from every campaign count.
            if (campaign.Trim() != string.Empty)
                campaign_param_str = " and ea.campaign = @campaign ";

            // DDD depends on un.flag: 2 sums home plus APT circulation, 1 sums home only, and any
            // other value sums APT only. SUM(DISTINCT) adds each distinct value once, so three
            // areas with circulation 500, 500 and 300 give 800, not 1300. Because the WHERE clause
            // tests ea.Year, orders with no matching area are dropped despite the left join.
            string sql_str = "select distinct 'A' as 'Flag', 'ENVELOPE' as companyname, '' as statusName, em.code, '' as Name, ecd.DocketNum, ecd.Name As DName, ecd.Location, ecd.Instr\r\n, case when un.flag = 2 then sum(distinct (ea.circulation + ea.circulationAPT)) when un.flag = 1 then sum(distinct ea.circulation) else sum(distinct ea.circulationAPT) end  as DDD\r\n\r\n  from UnstuffCoversOrder un\r\nleft join envelope_area ea on ea.zone = un.zones\r\nleft join envelope_mailing em on em.id = un.mailing_id\r\nleft join envelope_cover ec on ec.ID = un.cover_id\r\nleft join envelope_cover_docket ecd on ecd.MailingID = un.mailing_id and ecd.Zone = un.zones and ecd.Year = @year where ea.Year = @year @camp_param_str  group by em.code, ecd.DocketNum, ecd.Name, ecd.Location, ecd.Instr, un.flag ".Replace("@camp_param_str", campaign_param_str);
            // get the data from orders
            DataTable pdata_tbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql_str, conn);
            cmd.Parameters.AddWithValue("@campaign", campaign);
            // A null year is sent as an empty string, which matches only rows whose year equals
            // that string.
            cmd.Parameters.AddWithValue("@year", year ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);            
            adapter.Fill(pdata_tbl);

            return pdata_tbl;
        }

        /// <summary>
        /// Returns the mailing codes of every EnvelopeDocket row with this docket number, joined by
        /// commas with no trailing comma. It returns an empty string when there are no rows.
        /// </summary>
        private string GetMultiDocks(int dock_num)
        {
            // get the data from docs
            DataTable pdata_tbl = new DataTable();
            // The docket number is an int, so concatenating it adds only digits to the SQL text.
            string sql_str = "select em.code As Code from EnvelopeDocket ed\r\n                left join envelope_mailing em on em.id = DocketMailingID \r\n                where DocketNumber = " + dock_num.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql_str, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(pdata_tbl);
            string ret_str = "";
            // A row whose left-joined code is NULL still adds an empty entry. For example, codes
            // X, NULL and Y give "X,,Y".
            for (int jj = 0; jj < pdata_tbl.Rows.Count; jj++)
            {
                ret_str += pdata_tbl.Rows[jj]["Code"].ToString();
                // The comma is added after every code except the last, so a single code is
                // returned with no separator.
                if (jj < pdata_tbl.Rows.Count - 1)
                    ret_str += ",";
            }
            return ret_str;
        }
        #endregion Helper procs
    }
}
