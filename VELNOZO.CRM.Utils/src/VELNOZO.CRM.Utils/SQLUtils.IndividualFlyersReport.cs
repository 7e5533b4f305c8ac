/*
 * Builds and runs a per-docket status report for one mailing, optionally narrowed by a
 * comma-separated list of user ids, a campaign and a division. GetDataForIndicFlyers passes a null
 * division to GetDataForIndicFlyersFR. That method picks one of four nearly identical SQL texts
 * according to which of users and campaign are blank, fills in their placeholders, binds
 * parameters and runs the query so that its rows land in the IndivFlyersRequest_Temp table. It
 * then calls MakeFinalDataForIndicFlyers and returns what GetFinalDataIndivFlyers gives, so those
 * two must run after the SELECT ... INTO. SplitIdList and BuildIdParameterList turn the user list
 * into numbered @uid parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using System.Windows.Media.Animation;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Telerik.Windows.Controls;
using System.Windows;
using System.Timers;
using System.Web;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection.Emit;
using System.Runtime.ConstrainedExecution;
using Newtonsoft.Json;
using System.Security.Cryptography;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        // every division
        public DataTable GetDataForIndicFlyers(int mailing_id, string users, string campaign)
        {
            // Passing null for div leaves both division placeholders empty, so dockets from every
            // division are included and the REP lookup is not limited by user division. users and
            // campaign are passed on unchanged and must not be null, because the callee calls Trim
            // on both.
            return GetDataForIndicFlyersFR(mailing_id, users, campaign, null);
        }

         /// <summary>
         /// users is a comma-separated id list and campaign a campaign value; a users or campaign
         /// that is empty after Trim means no filter of that kind, and a null div means no division
         /// filter. The query only writes IndivFlyersRequest_Temp. The returned table comes from
         /// GetFinalDataIndivFlyers, which is called after that write and after
         /// MakeFinalDataForIndicFlyers.
         /// </summary>
         public DataTable GetDataForIndicFlyersFR(int mailing_id, string users, string campaign, string div)
        {
            // These calls come first because the SELECT ... INTO below creates
            // IndivFlyersRequest_Temp, and SQL Server rejects SELECT INTO when the target table
            // already exists.
            DropTempTable("IndivFlyersRequest_Temp");
            // The query in this method never names IndivFlyersRequest_Temp_Final. It is passed
            // here, before MakeFinalDataForIndicFlyers runs, alongside the table this query
            // creates.
            DropTempTable("IndivFlyersRequest_Temp_Final");

            // When div is set, this text becomes part of the outer WHERE and compares each area's
            // division with the @div parameter. Because ea comes from a left join, testing it in
            // WHERE drops dockets with no matching area row, and QTYZ then sums only the matching
            // areas' quantities.
            string div_str = div == null ? "" : " and ea.division = @div ";
            // The counterpart for the REP subquery keeps only assigned users whose user_division
            // equals @div. It does not remove dockets: a docket whose assigned user is in another
            // division still appears, with REP null, because the scalar subquery finds no row.
            string ser_div_str = div == null ? "" : " and u.user_division = @div ";

            // Each of the four branches below assigns query, since together they cover every
            // combination of blank and non-blank users and campaign.
            string query = string.Empty;
            // Stays empty unless a branch with a user filter fills it. Its length sets how many
            // @uid parameters get bound below, so the branches without @users1 bind none.
            string[] userIds = new string[0];

   
            // Branch choice, where blank means empty after Trim. Both blank gives no user or
            // campaign filter. Only users set limits REP to the listed ids. Only campaign set adds
            // ea.campaign = @campaign to the outer WHERE. Both set applies both filters. For
            // example, users " " and campaign "X" trim to "" and "X" and take the third branch.
            // Trim throws NullReferenceException if either argument is null.
            if (users.Trim() == string.Empty && campaign.Trim() == string.Empty)
            {
                 // Per docket: DocketNumber as DockenNumber, PrevDockNum as UserName, the stock
                 // description as Size, inventory, instructions, and QTYZ. QTYZ sums quantity plus
                 // quantity_a over the docket's area rows for this mailing, counting nulls as 0,
                 // so areas 100+20 and 50+null give 170. SOLO, PrintOnly and Stock read
                 // envelope_order rows for the same order and mailing. CompanyName, CLStatus and
                 // REP follow header_id to the lead, its client status and the assigned user,
                 // using DISTINCT so repeated order rows collapse. ORD_S is the order number only
                 // while its status is none of the listed codes, otherwise null.
                 query = @"select ed.DocketNumber as DockenNumber, ed.PrevDockNum as UserName, est.description as Size, ed.Inventory as Inventory, ed.Instructions, sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) as QTYZ,
(select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as SOLO,
(select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as PrintOnly,
(select size from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid ) as Stock,
(select distinct cd.companyname from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CompanyName,

(select distinct cl.statusName from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
left join clientstatus cl on cl.statusId = cd.clientStatus
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CLStatus,

(select distinct u.shortname from envelope_order 
left join salesheader sh on sh.id = header_id 
left join users u on u.id = sh.assignedto  
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID @ufrcondstr   ) as REP,

(select distinct order_num from envelope_order 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID and status <> 'C' and status <> 'L' and status <> 'Q' and status <> 'A' and status <> 'R' and status <> 'S' and status <> 'D' and mailing_id = @mailingid) as ORD_S, 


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

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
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


else 'Unknown' end  as DockStatus




into IndivFlyersRequest_Temp from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_stock est on est.id = ed.StockID

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID) 

where ed.NonActive = 0 @frcondstr and ed.DocketMailingID = " + mailing_id.ToString() + @" group by ed.DocketOrderID, ed.DocketNumber, ed.DocketMailingID, ed.PrevDockNum,  est.description, ed.Inventory, ed.Instructions,eds.CreativeCompleted, eds.CreativeReceived, eds.Approved, eds.SToPrint, eds.Printing, eds.Bindery, eds.CreativeRevision, eds.OnProof, eds.ApprToPrint, eds.Mailed, eds.DelVer";
                 // @mailingid is a text placeholder, not a bound parameter: the integer's digits
                 // are written into the SQL, matching the value already concatenated into the
                 // outer WHERE. Replace changes every occurrence, so the SOLO, PrintOnly, Stock
                 // and ORD_S subqueries all get the number; mailing_id 42 turns mailing_id =
                 // @mailingid into mailing_id = 42.
                 query = query.Replace("@mailingid", mailing_id.ToString());
  

            }

            else if (users.Trim() != string.Empty && campaign.Trim() == string.Empty)
            {
                 // DockStatus is the same CASE as in the other branches. SQL Server tests WHEN
                 // clauses top to bottom and keeps the first match, so their order decides
                 // overlaps. The status row is the one with the largest ID for the docket; if
                 // there is none, every eds column is null and the first WHEN matches, giving 'In
                 // Production'. In that first WHEN, the CreativeCompleted and ApprToPrint tests
                 // accept 1, other values and null alike. It therefore only asks that
                 // CreativeRevision, OnProof, Approved, SToPrint, Printing, Bindery, Mailed and
                 // DelVer are all not 1.
                 query = @"select ed.DocketNumber as DockenNumber, ed.PrevDockNum as UserName, est.description as Size, ed.Inventory as Inventory, ed.Instructions, sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) as QTYZ,
(select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as SOLO,
(select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as PrintOnly,
(select size from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid ) as Stock,
(select distinct cd.companyname from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CompanyName,

(select distinct cl.statusName from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
left join clientstatus cl on cl.statusId = cd.clientStatus
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CLStatus,

(select distinct u.shortname from envelope_order 
left join salesheader sh on sh.id = header_id 
left join users u on u.id = sh.assignedto  
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID and u.id in (@users1) @ufrcondstr   ) as REP,

(select distinct order_num from envelope_order 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID and status <> 'C' and status <> 'L' and status <> 'Q' and status <> 'A' and status <> 'R' and status <> 'S' and status <> 'D' and mailing_id = @mailingid) as ORD_S,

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

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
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


else 'Unknown' end  as DockStatus




into IndivFlyersRequest_Temp from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_stock est on est.id = ed.StockID

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID) 

where ed.NonActive = 0 @frcondstr and ed.DocketMailingID = " + mailing_id.ToString() + @" group by ed.DocketOrderID, ed.DocketNumber, ed.DocketMailingID, ed.PrevDockNum, est.description, ed.Inventory, ed.Instructions, eds.CreativeCompleted, eds.CreativeReceived, eds.Approved, eds.Printing, eds.SToPrint, eds.Bindery, eds.CreativeRevision, eds.OnProof, eds.ApprToPrint, eds.Mailed, eds.DelVer";
                 // Same text substitution as the first branch. It runs before @users1 is replaced,
                 // and the two placeholder names do not overlap, so the order of the two Replace
                 // calls does not matter.
                 query = query.Replace("@mailingid", mailing_id.ToString());
                 // For example, "12, 7,,30" yields ["12", "7", "30"]. The array keeps the input
                 // order, which ties each value to @uid0, @uid1 and @uid2 in the loop that binds
                 // them.
                 userIds = SplitIdList(users);
                 // The IN list is built from parameter names only, so the ids reach SQL Server as
                 // parameter values rather than as SQL text; for three ids the REP subquery reads
                 // u.id in (@uid0, @uid1, @uid2). The user test sits inside REP, so it narrows
                 // which short name REP shows and does not drop dockets.
                 query = query.Replace("@users1", BuildIdParameterList(userIds));

            }
            else if (users.Trim() == string.Empty && campaign.Trim() != string.Empty)
            {
         
                 // The middle WHENs of DockStatus need Approved = 1 and climb by the furthest flag
                 // set: Approved, Ready To Print, Ready To Print/Mail, Sent To Print, Printed, In
                 // Stock, then Mailed and Delivery Verified. Tests like (x = 1 or x <> 1 or x is
                 // null) accept any value. Trace Approved = 1, CreativeCompleted = 1, ApprToPrint
                 // = 1 and the rest null: 'Approved' fails because CreativeCompleted is 1, and
                 // 'Ready To Print' fails its check that one of the two is not 1. 'Ready To
                 // Print/Mail' then matches.
                 query = @"select ed.DocketNumber as DockenNumber, ed.PrevDockNum as UserName, est.description as Size, ed.Inventory as Inventory, ed.Instructions, sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) as QTYZ,
(select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as SOLO,
(select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as PrintOnly,
(select size from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid ) as Stock,
(select distinct cd.companyname from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CompanyName,

(select distinct cl.statusName from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
left join clientstatus cl on cl.statusId = cd.clientStatus
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CLStatus,

(select distinct u.shortname from envelope_order 
left join salesheader sh on sh.id = header_id 
left join users u on u.id = sh.assignedto  
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID @ufrcondstr) as REP,

(select distinct order_num from envelope_order 
where order_num = ed.DocketOrderID and status <> 'C' and status <> 'L' and status <> 'Q' and status <> 'A' and status <> 'R' and status <> 'S' and status <> 'D' and mailing_id = @mailingid) as ORD_S,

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

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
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

else 'Unknown' end  as DockStatus




into IndivFlyersRequest_Temp from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_stock est on est.id = ed.StockID
left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID) 

where ed.NonActive = 0 @frcondstr and ed.DocketMailingID = " + mailing_id.ToString() + @" and ea.campaign = @campaign group by ed.DocketOrderID, ed.DocketMailingID, ed.DocketNumber, ed.PrevDockNum, est.description, ed.Inventory, ed.Instructions, eds.CreativeCompleted, eds.CreativeReceived, eds.Approved, eds.Printing, eds.SToPrint, eds.Bindery, eds.CreativeRevision, eds.OnProof, eds.ApprToPrint, eds.Mailed, eds.DelVer";
                // The campaign-only branch binds no @uid parameters, so only @mailingid needs text
                // replacement; @campaign remains a real parameter bound later. Its ORD_S subquery
                // has no mailing_id = ed.DocketMailingID test, but the outer WHERE already fixes
                // DocketMailingID to the same number as @mailingid, so the result is the same.
                query = query.Replace("@mailingid", mailing_id.ToString());

            }
            else if (users.Trim() != string.Empty && campaign.Trim() != string.Empty)
            {
   
                // Near the end of DockStatus, the second 'In Production' WHEN catches OnProof or
                // CreativeRevision set, without approval and with no later flag. 'ERROR' catches
                // the same unapproved case with SToPrint, Printing, Bindery, Mailed or DelVer set.
                // With OnProof = 1, Printing = 1 and Approved null, every earlier WHEN fails on
                // Printing or Approved, giving 'ERROR'. The last WHEN gives 'Approved' to approved
                // rows no earlier WHEN placed, such as Approved = 1 and Printing = 1 with
                // CreativeCompleted and ApprToPrint unset. Anything left is 'Unknown'.
                query = @"select ed.DocketNumber as DockenNumber, ed.PrevDockNum as UserName, est.description as Size, ed.Inventory as Inventory, ed.Instructions, sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) as QTYZ,
(select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as SOLO,
(select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid) as PrintOnly,
(select size from envelope_order where order_num = ed.DocketOrderID and mailing_id = @mailingid ) as Stock,
(select distinct cd.companyname from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CompanyName,

(select distinct cl.statusName from envelope_order 
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id 
left join clientstatus cl on cl.statusId = cd.clientStatus
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID) as CLStatus,

(select distinct u.shortname from envelope_order 
left join salesheader sh on sh.id = header_id 
left join users u on u.id = sh.assignedto  
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID and u.id in (@users1) @ufrcondstr  ) as REP,

(select distinct order_num from envelope_order 
where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID and status <> 'C' and status <> 'L' and status <> 'Q' and status <> 'A' and status <> 'R' and status <> 'S' and status <> 'D' and mailing_id = @mailingid) as ORD_S,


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

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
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


else 'Unknown' end  as DockStatus



into IndivFlyersRequest_Temp from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_stock est on est.id = ed.StockID

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID) 

where ed.NonActive = 0 @frcondstr and ed.DocketMailingID = " + mailing_id.ToString() + @"and ea.campaign = @campaign group by ed.DocketOrderID, ed.DocketMailingID, ed.DocketNumber, ed.PrevDockNum, est.description, ed.Inventory, ed.Instructions, eds.CreativeCompleted, eds.CreativeReceived, eds.Approved, eds.Printing, eds.SToPrint, eds.Bindery, eds.CreativeRevision, eds.OnProof, eds.ApprToPrint, eds.Mailed, eds.DelVer";
                // As in every branch, the query groups by the docket columns and by each status
                // flag, because the CASE reads those flags next to the SUM for QTYZ. Since the eds
                // join keeps at most one status row per docket, grouping by the flags does not
                // split a docket's area rows. @mailingid is replaced before @users1, as in the
                // users-only branch.
                query = query.Replace("@mailingid", mailing_id.ToString());
                // With both filters set, the ids are split and bound exactly as in the users-only
                // branch. The campaign test goes into the outer WHERE and the user test into REP.
                userIds = SplitIdList(users);
                // Must run after SplitIdList so that the @uid names written here match the
                // parameters bound in the loop below, one per id and in the same order.
                query = query.Replace("@users1", BuildIdParameterList(userIds));

            }

            // These placeholders are filled after the branch-specific text, so every branch shares
            // one rule. When div is null both are replaced with empty strings and no @div token
            // remains. The names cannot collide: @ufrcondstr does not contain @frcondstr, because
            // the character after @ is u.
            query = query.Replace("@frcondstr", div_str);
            // @ufrcondstr appears only inside the REP subquery of each branch, so the
            // user-division test there never changes which dockets are returned.
            query = query.Replace("@ufrcondstr", ser_div_str);


            DataTable dt = new DataTable();
            // Connects with the class's m_conn_str field.
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            // By this point the text holds only named parameters @div, @campaign and @uidN as
            // tokens; the mailing id is already literal digits.
            SqlCommand command = new SqlCommand(query, m_conn);
            // @div is bound in every case. With div null, the empty string is only a non-null
            // value for a parameter the text no longer references.
            command.Parameters.AddWithValue("@div", div ?? string.Empty);
            // @campaign is bound in every branch but referenced only when campaign was non-blank.
            // The value is passed as given, not trimmed, even though the branch test trimmed it.
            command.Parameters.AddWithValue("@campaign", campaign);
            // Binds @uid0 to @uid(n-1) in the same order BuildIdParameterList named them; in
            // branches without a user filter userIds is empty and the loop does nothing. Each
            // value is bound as a string.
            for (int i = 0; i < userIds.Length; i++)
            {
                // "@uid" + i must match BuildIdParameterList's format exactly; if one changes
                // without the other, the SQL names a parameter with no bound value and SQL Server
                // rejects the command.
                command.Parameters.AddWithValue("@uid" + i, userIds[i]);
            }
            // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
            // again afterwards, which is why the connection is never opened explicitly here.
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            // Fill runs the command, and its SELECT ... INTO writes IndivFlyersRequest_Temp on the
            // server before the next two calls run.
            adapter.Fill(dt);
               // Runs only after Fill has returned, so IndivFlyersRequest_Temp exists and holds
               // this call's rows when it starts.
               MakeFinalDataForIndicFlyers();
               // The method's result is whatever GetFinalDataIndivFlyers returns.
               return GetFinalDataIndivFlyers();


        }

        /// <summary>
        /// Splits on commas, trims each piece and drops empty ones, so "5, ,9," gives ["5", "9"].
        /// Values are not checked to be numbers; they go on as strings. Callers here reach it only
        /// after Trim has shown the list is not blank.
        /// </summary>
        private static string[] SplitIdList(string list)
        {
            // Select runs before Where, so pieces made only of spaces are trimmed to empty and
            // then removed.
            return list.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        private static string BuildIdParameterList(string[] ids)
        {
            // The index Select passes is the position after SplitIdList removed empty pieces, so
            // the numbering has no gaps and lines up with the binding loop.
            return string.Join(", ", ids.Select((v, i) => "@uid" + i));
        }






    }
}
