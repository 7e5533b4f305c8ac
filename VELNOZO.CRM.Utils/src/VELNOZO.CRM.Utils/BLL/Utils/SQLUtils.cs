/*
 * Builds and runs SQL Server queries that report envelope cover orders, their dockets and
 * production status, and revenue totals derived from them. Each query is run through a
 * SqlDataAdapter on the connection string m_conn_str. Optional filters are added by choosing a SQL
 * fragment from a type code and splicing it into the statement text, while the filter values are
 * sent as named parameters. For revenue, GetCoversDataForRevRep or its FR variant clears and
 * rebuilds working data first. GetFinalCoversRevenueData then sums the unstuffcoversorder1 table,
 * which MakeTempCoversTable creates with SELECT INTO.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        public DataTable GetCoversDataProdViewNew(string mailings, string camps, int year, string type, string panel, bool show_cancel_cover)
        {
            // The fragment is pasted into the SQL text at the @type_param_str token, so it needs
            // its leading space and leading "and". It may name only parameters that are bound
            // below (@camps, @panel).
            string type_param_str = "";

            if (type == "1") // Campaign
            {
                // Example: type "1" with camps "" adds no filter, so every campaign in the mailing
                // is returned.
                if (camps != string.Empty)
                {
                    type_param_str = " and ea.campaign = @camps ";
                }
                else
                {
                    type_param_str = "";
                }
            }
            else if (type == "2") // Zone/Panel
            {
                if (panel != string.Empty)
                {
                    // With type "2", camps carries the zone code. For example, camps "Z4" with
                    // panel "B" filters on both the zone and the panel.
                    type_param_str = " and ea.zone = @camps and ea.panel = @panel ";
                }
                else
                {
                    type_param_str = " and ea.zone = @camps ";
                }
            }
            else if (type == "88") // Panel
            {
                // Only the panel is filtered here; camps is still bound below but is not
                // referenced by this fragment.
                type_param_str = " and ea.panel = @panel ";
            }
            else if (type == "0") // All
            {
                type_param_str = "";
            }
            else
            {
                // Any unrecognized type code falls back to a zone filter on camps.
                type_param_str = " and ea.zone = @camps ";
            }

            string SQL = "";

            // The active view drops orders whose status is C, L, Q, A, R, S or D. It keeps orders
            // with no status through the explicit IS NULL test, because comparing NULL with <> is
            // never true.
            if (!show_cancel_cover)
            {

                // The DockStatus CASE is tested top to bottom and the first matching WHEN wins, so
                // reordering branches changes the labels. A docket with no EnvelopeDocketStatus
                // row has all eds columns NULL and lands in the first branch, 'In Production'.
                // Example: Approved = 1, CreativeCompleted = 1 and ApprToPrint NULL, with later
                // stages NULL, misses 'Approved' and matches 'Ready To Print'. With ApprToPrint =
                // 1 as well, it falls through to 'Ready To Print/Mail'. OnProof = 1, Approved NULL
                // and Printing = 1 reaches 'ERROR'.
                SQL = @"select distinct (Select count(distinct ID) from envelope_cover_order_area where OrderID = eco.ID ) as totalzone,
IsNull(eco.ArtworkRate,0.0) as ArtworkRate,
d.Name as ArtworkPack, ea.panel,eco.datecreated as CRMBookingDate,em.code as mailing,max(appr.ID) as ID,max(appr.jira_id) as jira_id,eco.status as OrdSt, ea.active as ZActive, appr.approval, u.shortname AS REP, u.fname + ' ' + u.lname as RepFullName, u1.shortname as Coord, u3.shortname as DigCoord, eco.rate As Rate, 
ecd.DocketNum , isnull(drq.RunNumber,'') as  RunNumber, isnull(drq.QtyPerDocket, 0) as QtyPerDocket, 
ecd.Active, ecd.Sheets as Sheets, ecd.Instr as Instr,  
ecd.Name as DocketName,  
eds.OnProof, eds.CreativeCompleted,eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing , eds.ApprToPrint, eds.Mailed, eds.DelVer, 
case 
--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' 

--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' 
-- New added (26-04-2019)
--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'On Proof Depending'

when eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print/Mail'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Sent To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Printed'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Stock'

when (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) 
then 'Mailed'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 
then 'Delivery Verified'

--New Added (26-04-2019)
when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   
then 'ERROR' 

when eds.Approved = 1 then 'Approved'



else 'Unknown' end  as DockStatus,
ecd.Instr, ecd.Location, ecd.Name as dname, em.code, ec.Name, eco.cover_id as ECID, ea.zone as zones,

case when flag = 2 then isnull(ea.circulation,0) + isnull(ea.circulationapt,0) when flag = 0 then isnull(ea.circulationapt,0) when flag = 1 then isnull(ea.circulation,0) end as QTY,
case when flag = 2 then (isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then isnull(ea.circulationapt,0) * eco.rate when flag = 1 then isnull(ea.circulation,0) * eco.rate end  as SubT,
--eco.qty, eco.subtotal as SubT, 
cd.companyname, cd.division as cldiv, cd.id as ClID, cs.statusID as ClStatID, c.category, cs.statusName, ea.campaign,cd.ARC, cd.Tier 
, ect.Name as CoverType
,bt.Name as BookingType, bt.ID as BookingTypeID, u1.UserName as UserName , u1.Email AS UserEmail 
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
left join booking_types bt on ISNULL(eco.bookingType_id, 1) = bt.Id 
left join DocketRunNumberQty drq on drq.Docket= ecd.DocketNum  
where ea.Year = em.mailingyear and cd.id is not null and  ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status IS null) and cd.id is not null and ecoa.ZoneID = ea.id and em.mailingyear = " + year.ToString() + " and em.id = @mailing @type_param_str " +

" group by u1.username, u1.email, bt.Name, bt.Id, eco.id, ea.id,eco.ArtworkRate,d.Name, ea.panel,eco.datecreated,em.code,cd.Tier,cd.ARC,ecd.Name,eco.status, ea.active, eco.mailing_id, em.code, ec.name, ea.zone,ea.circulation,ea.circulationAPT, cd.companyname, cd.division, ecd.docketnum, drq.RunNumber, drq.QtyPerDocket, eco.order_num,u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, u3.shortname, " +

" appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id, u.fname + ' ' + u.lname, ect.Name";
            }
            else
            {
                // The cancelled view keeps only status 'C' and otherwise shares the joins and
                // derived columns of the active query. QTY follows the order's flag: 2 adds
                // circulation and circulationapt, 0 uses circulationapt and 1 uses circulation.
                // Any other flag gives NULL. SubT is QTY times rate; for example, 1200 and 300 at
                // rate 0.05 with flag 2 give QTY 1500 and SubT 75. The status join takes each
                // docket's row with the highest ID. The WHERE tests on ea and ecoa discard rows
                // those left joins did not match.
                SQL = @"select distinct (Select count(distinct ID) from envelope_cover_order_area where OrderID = eco.ID ) as totalzone,
eco.ArtworkRate,d.Name as ArtworkPack, ea.panel,eco.datecreated as CRMBookingDate,em.code as mailing,eco.status as OrdSt,max(appr.ID) as ID,max(appr.jira_id) as jira_id, ea.active as ZActive, appr.approval, u.shortname AS REP,u.fname + ' ' + u.lname as RepFullName, ecd.Name as DocketName, u1.shortname as Coord, u3.shortname as DigCoord,  eco.rate As Rate, 
ecd.DocketNum , isnull(drq.RunNumber,'') as  RunNumber, isnull(drq.QtyPerDocket, 0) as QtyPerDocket,
ecd.Active, ecd.Sheets as Sheets, ecd.Instr as Instr,  eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing , eds.ApprToPrint, eds.Mailed, eds.DelVer, ecd.Instr, ecd.Location, ecd.Name as dname, em.code, ec.Name, eco.cover_id as ECID, ea.zone as zones,

case when flag = 2 then isnull(ea.circulation,0) + isnull(ea.circulationapt,0) when flag = 0 then isnull(ea.circulationapt,0) when flag = 1 then isnull(ea.circulation,0) end as QTY,
case when flag = 2 then (isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then isnull(ea.circulationapt,0) * eco.rate when flag = 1 then isnull(ea.circulation,0) * eco.rate end  as SubT,
--eco.qty, eco.subtotal as SubT, 
cd.companyname, cd.division as cldiv, cd.id as ClID, cs.statusID as ClStatID, c.category, cs.statusName, ea.campaign, cd.ARC , cd.Tier
, ect.Name as CoverType
,bt.Name as BookingType, bt.ID as BookingTypeID, u1.UserName as UserName, u1.Email AS UserEmail 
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
left join booking_types bt on ISNULL(eco.bookingType_id, 1) = bt.Id 
left join DocketRunNumberQty drq on drq.Docket= ecd.DocketNum  
where ea.Year = em.mailingyear and cd.id is not null and  eco.status = 'C' and ecoa.ZoneID = ea.id and em.mailingyear = " + year.ToString() + " and em.id = @mailing @type_param_str " +

" group by  u1.username, u1.email,bt.Name, bt.ID, eco.id, ea.id,eco.ArtworkRate,d.Name, ea.panel,eco.datecreated,ecd.Name,em.code, eco.status, cd.ARC, cd.Tier, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, ea.circulation,ea.circulationAPT, cd.companyname, cd.division, ecd.docketnum, drq.RunNumber, drq.QtyPerDocket, eco.order_num,u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, u3.shortname, " +

" appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id,u.fname + ' ' + u.lname, ect.Name";
            }
            // The ordering is appended after the GROUP BY of whichever branch was chosen, so
            // results come back sorted by docket number.
            SQL = SQL + " order by ecd.docketnum";

            // This is a plain text replacement, not a parameter, so it must run before the command
            // is built. The token is the only place where the filter fragment enters the
            // statement.
            SQL = SQL.Replace("@type_param_str", type_param_str);

            DataTable coverData = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // CommandTimeout 0 lets the query run without a time limit, since ADO.NET treats zero
            // as no limit.
            SqlDataAdapter cmd = new SqlDataAdapter(new System.Data.SqlClient.SqlCommand(SQL, conn) { CommandTimeout = 0 });
            // Null inputs are bound as empty strings, so @mailing, @camps and @panel each get a
            // value even when the chosen fragment does not use them.
            cmd.SelectCommand.Parameters.AddWithValue("@mailing", mailings ?? "");
            cmd.SelectCommand.Parameters.AddWithValue("@camps", camps ?? "");
            cmd.SelectCommand.Parameters.AddWithValue("@panel", panel ?? "");
            // Fill opens the closed connection for the query and closes it again afterwards.
            cmd.Fill(coverData);

            return coverData;
        }


        DataTable GetFinalCoversProdView(int year, string camps, string type)
        {
            string type_param_str = "";

            if (type == "1") // Campaign
            {
                type_param_str = " and ea.campaign = @camps ";
            }
            else if (type == "2") // Zone/Panel
            {
                type_param_str = " and uf.zones = @camps ";
            }
            else if (type == "0") // All
            {
                type_param_str = "";
            }
            else
            {
                type_param_str = " and uf.zones = @camps ";
            }

            // The year is an int and is written into the text as digits. The filter fragment
            // follows it directly, so the fragment's leading space keeps the SQL valid.
            string SQL = "select distinct appr.approval, u.shortname AS REP, u1.shortname as Coord, uf.rate As Rate, ecd.DocketNum , ecd.Active, ecd.Sheets as Sheets, ecd.Instr as Instr,  eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.Printing , ecd.Instr, ecd.Location, ecd.Name as dname, em.code, ec.Name, uf.cover_id as ECID, uf.zones, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * uf.rate when flag = 0 then sum(isnull(ea.circulationapt,0)) * uf.rate when flag = 1 then sum(isnull(ea.circulation,0)) * uf.rate end  as SubT,  \r\n" +

            "cd.companyname, cd.id as ClID, cs.statusID as ClStatID, c.category, cs.statusName, ea.campaign \r\n" +
            "from UnstuffCoversorder uf\r\n" +
            "left join envelope_mailing em on em.id = uf.mailing_id\r\n" +
            "left join envelope_cover ec on ec.ID = uf.cover_id\r\n" +
            "left join salesheader sh on sh.id = uf.header\r\n" +
            "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
            "left join envelope_cover_docket ecd on ecd.MailingID = uf.mailing_id and ecd.Zone = uf.zones\r\n" +
            "left join envelope_area ea on ea.zone = uf.zones\r\n" +
            "left join clientstatus cs on cs.statusId = cd.clientStatus\r\n\r\n" +

            "left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID \r\n" +
            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)\r\n" +

            "left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = uf.cover_id\r\n" +
            "left join users u on u.id = sh.assignedto\r\n" +
            "left join users u1 on u1.id = sh.coordID\r\n" +
            "left join categories c on c.id = sh.category_id\r\n" +
            "where ea.active = 'Y' and ea.Year = " + year.ToString() + " " + type_param_str + " group by appr.approval, uf.flag, ecd.DocketNum, ecd.Sheets, ecd.Instr, em.code, ec.Name, uf.cover_id, uf.zones, cd.companyname, " +

            "ea.campaign,ecd.Instr, ecd.Location, cs.statusName, ecd.name,uf.rate,eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.Printing,u.shortname, u1.shortname, c.category, ecd.Active, cd.id, cs.statusID order by uf.zones";

            DataTable coverData = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            // No CommandTimeout is set here, so this command uses the ADO.NET default timeout
            // rather than the unlimited one used above.
            SqlDataAdapter cmd = new SqlDataAdapter(new System.Data.SqlClient.SqlCommand { Connection = conn, CommandText = SQL });
            // Bound even for type "0", where no fragment refers to it.
            cmd.SelectCommand.Parameters.AddWithValue("@camps", camps ?? "");
            cmd.Fill(coverData);

            return coverData;
        }

        /// <summary>
        /// Runs three steps in order and then returns an empty DataTable, whatever those steps did.
        /// The steps are the call naming unstuffcoversorder1, the RevRep delete, and the rebuild
        /// for the year, mailings and campaigns.
        /// </summary>
        public DataTable GetCoversDataForRevRep(string mailings, string camps, int year) //Rev rep parameters
        {          
            // unstuffcoversorder1 is the table that GetFinalCoversRevenueData reads and
            // MakeTempCoversTable creates with SELECT INTO. SELECT INTO fails when the target
            // already exists, so this step has to come before any rebuild of that table.
            DropTempTable("unstuffcoversorder1");           
            DeleteUnstuffCoversDataRevRep();

            MakeTempCoversTableNew(year, mailings, camps);
            return new DataTable();
        }

        /// <summary>
        /// Same sequence as GetCoversDataForRevRep, with div passed on to the FR rebuild; the
        /// returned table is always empty.
        /// </summary>
        public DataTable GetCoversDataForRevRepFR(string mailings, string camps, int year, string div) //Rev rep parameters
        {
            DropTempTable("unstuffcoversorder1");
            DeleteUnstuffCoversDataRevRep();

            MakeTempCoversTableNewFR(year, mailings, camps, div);
            return new DataTable();
        }

        DataTable GetCoversOrder(string mailings)
        {
            DataTable coverPremiumData = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlcmd = new SqlCommand();
            sqlcmd.Connection = conn;

            string[] mailing_ids = (mailings ?? "").Split(',');
            string[] mailing_params = new string[mailing_ids.Length];
            for (int i = 0; i < mailing_ids.Length; i++)
            {
                mailing_params[i] = "@mailing" + i;
                sqlcmd.Parameters.AddWithValue(mailing_params[i], mailing_ids[i].Trim());
            }

            // Unlike the production query, there is no IS NULL alternative here. Orders with a
            // NULL status fail these comparisons and are not returned.
            string SQL = "select * from envelope_cover_order where mailing_id in(" + string.Join(",", mailing_params) + ") and status <> 'C' and status <> 'L' and status <> 'Q' and status <> 'A' and status <> 'R' and status <> 'S' and status <> 'D'";

            sqlcmd.CommandText = SQL;
            SqlDataAdapter cmd = new SqlDataAdapter(sqlcmd);
            cmd.Fill(coverPremiumData);

            return coverPremiumData;
        }

        /// <summary>
        /// Totals unstuffcoversorder1 per campaign, code and name: QTY and SubT are summed, and
        /// Rate is the average of the row rates. A blank or whitespace-only camp returns all
        /// campaigns; otherwise only rows matching the trimmed campaign are returned. camp must not
        /// be null, because Trim is called on it directly.
        /// </summary>
        private DataTable GetFinalCoversRevenueData(string camp)
        {
            string SQL = "";

            if (camp.Trim() != string.Empty)  
            {
                SQL = "select uf1.campaign, uf1.code, uf1.name, sum(uf1.QTY) as QTY, avg(uf1.rate) as Rate, sum(uf1.SubT) as SubT  \r\n" +
            "            from unstuffcoversorder1 uf1\r\n" +
            "            where campaign = @camp group by uf1.campaign, uf1.code, uf1.name order by code, name";
            }else
            {
                // The "--where rate > 0" text is a SQL comment that ends at the \r\n. The GROUP BY
                // on the next line still runs, and rows of every rate are included.
                SQL = "select uf1.campaign, uf1.code, uf1.name, sum(uf1.QTY) as QTY, avg(uf1.rate) as Rate, sum(uf1.SubT) as SubT  \r\n" +
                "from unstuffcoversorder1 uf1 --where rate > 0\r\n" +
                "group by uf1.campaign, uf1.code, uf1.name order by code, name";
            }

            DataTable coverRevenueData = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter cmd = new SqlDataAdapter(new System.Data.SqlClient.SqlCommand { Connection = conn, CommandText = SQL });
            // @camp is bound in both branches; the all-campaign query simply does not reference
            // it.
            cmd.SelectCommand.Parameters.AddWithValue("@camp", camp.Trim());
            cmd.Fill(coverRevenueData);

            return coverRevenueData;
        }

        /// <summary>
        /// Creates unstuffcoversorder1 from unstuffcoversorderrevrep with SELECT INTO. It writes
        /// one row per mailing, cover, zone, campaign and rate for active areas of the year. QTY
        /// and SubT follow the flag rules of the production views, with circulation summed per
        /// group, and Rev is SubT per thousand pieces. Example: flag 2 with circulation 1200,
        /// circulationapt 300 and rate 0.05 gives QTY 1500, SubT 75 and Rev 75 / 1500 * 1000 = 50.
        /// </summary>
        void MakeTempCoversTable(int year)
        {
            // NULLIF turns a zero circulation sum into NULL, so Rev comes out NULL instead of
            // raising a divide-by-zero error. Each "--" line inside the text is a SQL comment that
            // ends at its \r\n, so it drops out without touching the rest of the statement.
            string SQL = "select distinct uf.mailing_id, em.code,  uf.cover_id, ec.Name, uf.zones, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY,  ea.campaign, uf.rate,\r\n" +

            "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * uf.rate when flag = 0 then sum(isnull(ea.circulationapt,0)) * uf.rate when flag = 1 then sum(isnull(ea.circulation,0)) * uf.rate end  as SubT,\r\n\r\n" +

            "case when flag = 2 then((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * uf.rate) / nullif(sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)), 0) * 1000) \r\n\r\n" +

            "when flag = 0 then((sum(isnull(ea.circulationAPT,0)) * uf.rate) / nullif(sum(IsNull(ea.circulationAPT, 0)), 0) * 1000 )\r\n\r\n" +

            "when flag = 1 then((sum(isnull(ea.circulation,0)) * uf.rate) / nullif(sum(IsNull(ea.circulation, 0)), 0) * 1000 )\r\n\r\n" +

            "end as Rev\r\n          \r\n\r\n" +

            "--(sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * uf.rate) as SubT,\r\n\r\n" +

            "--((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * uf.rate) / (sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0))) * 1000) as Rev\r\n\r\n" +

            "--(sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0))) as QTY\r\n\r\n" +

            "into unstuffcoversorder1 from unstuffcoversorderrevrep uf\r\n\r\n" +

            "left join envelope_mailing em on em.id = uf.mailing_id\r\n" +
            "left join envelope_cover ec on ec.ID = uf.cover_id\r\n" +
            "left join envelope_area ea on ea.zone = uf.zones\r\n\r\n" +

            "where ea.active = 'Y' and ea.Year = " + year.ToString() + " group by uf.mailing_id, em.code,  uf.cover_id, uf.flag, ec.Name, uf.zones,ea.campaign, uf.rate order by em.code, ec.Name";

            DataTable coverRevenueData = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter cmd = new SqlDataAdapter(new System.Data.SqlClient.SqlCommand { Connection = conn, CommandText = SQL });
            // Fill is what executes the SELECT INTO. The statement creates the table on the server
            // instead of returning a result set, so coverRevenueData receives no rows.
            cmd.Fill(coverRevenueData);

        }
    }
}
