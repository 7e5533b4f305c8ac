/*
 * Builds and runs one SQL query that lists envelope dockets with company, rep, stock, inventory
 * and a computed production status. The list can be narrowed by optional date, mailing, campaign,
 * panel and text filters. GetOutputView first turns each non-empty filter argument into a SQL
 * fragment. It then takes a fixed query text holding @-named tokens and swaps each token for its
 * fragment, or for an empty string, with string.Replace. The tokens are plain text, not command
 * parameters, so every one must be replaced before execution; the SqlCommand that the list helpers
 * receive while fragments are built is the one that later runs the finished text.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.WebSockets;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the grouped docket rows ordered by company name, then docket number.
        /// mailingList, campList, panelList and filter are all trimmed before use, so none may be
        /// null, and a blank one adds no condition. fdate and tdate bound the sign-off date only
        /// when mailingList is blank, so a mailing selection overrides any date range.
        /// </summary>
        public DataTable GetOutputView(DateTime? fdate, DateTime? tdate, string filter, string mailingList, string campList, string panelList)
        {
            // Each fragment starts empty so an unused filter erases its token. Each non-empty
            // fragment begins with " and " so it can follow the fixed status test at the end of
            // the WHERE clause.
            string filtercondstr = "";
            string campcondstr = "";
            string panelcondstr = "";
            string mailingcondstr = "";
            // Created before any fragment because AddListParameters and AddInListParameters are
            // handed this command; CommandTimeout 0 lets the query run with no time limit in
            // ADO.NET.
            SqlCommand cmd = new SqlCommand() { CommandTimeout = 0 };
            if (campList.Trim() != String.Empty)
            {
                // The query shows a NULL campaign as 'Print & Solo' through ISNULL. When that name
                // appears anywhere in campList, rows with no campaign are OR-ed in; otherwise they
                // drop out, since NULL never matches IN.
                if (campList.Contains("Print & Solo"))
                {

                    campcondstr = " and (ea.campaign in (" + AddListParameters(cmd, "campitem", campList) + ") or ea.campaign IS NULL)";
                }
                else
                {
                    campcondstr = " and ea.campaign in (" + AddListParameters(cmd, "campitem", campList) + ") ";
                }
            }
            // Panels use the same helper as campaigns but with their own "panelitem" prefix, so
            // the two lists cannot collide in the command.
            if (panelList.Trim() != String.Empty)
            {
                panelcondstr = " and ea.panel in (" + AddListParameters(cmd, "panelitem", panelList) + ") ";
            }
            // Mailings go through AddInListParameters and are matched against ed.DocketMailingID
            // on the docket itself rather than a column of the area table.
            if (mailingList.Trim() != String.Empty)
            {
                mailingcondstr = " and ed.DocketMailingID in (" + AddInListParameters(cmd, "mailingitem", mailingList) + ") ";
            }
            if (filter.Trim() != String.Empty)
            {
                // Doubling single quotes keeps the text inside the '%...%' literal it is spliced
                // into. For example, O'Neil becomes O''Neil and the condition reads
                // like('%O''Neil%').
                filter = filter.Replace("'", "''");

                filtercondstr = " and cd.companyname like('%" + filter + "%') ";
                int x;
                // A filter that parses as an int also matches the docket number exactly. For
                // example, "123" gives ((ed.DocketNumber = 123) or (cd.companyname
                // like('%123%'))); the docket side is written from x, so it carries no quotes.
                if (int.TryParse(filter, out x))
                {
                    filtercondstr = " and ((ed.DocketNumber = " + x.ToString() + ") or (cd.companyname like('%" + filter + "%'))) ";
                }
            }

            // Company ID, name, client status and rep are correlated subqueries matched on the
            // docket's order and mailing, each using DISTINCT, so each must yield at most one
            // value per pair or SQL Server raises an error. Inventory sums
            // envelope_docket_inventory in its own subquery. Stock reads the order size while
            // excluding the same seven status codes that the WHERE clause excludes.
            string strsql = "";
            // DockStatus is a CASE over the latest EnvelopeDocketStatus row, since the join keeps
            // only MAX(ID) per docket. Branches are tried top to bottom and the first match wins.
            // For example, Approved = 1 with every other flag 0 or NULL fails the first three
            // branches and lands on 'Approved'. A docket with no status row has every flag NULL
            // and gets 'In Production'. An order status of NULL passes the WHERE test, which keeps
            // dockets with no matched order.
            strsql = @"select distinct (
  select distinct sh.lead_id from envelope_order 
  left join salesheader sh on sh.id = header_id
  
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
) as CompanyID,
(
  select distinct cd.companyname from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join contactdetails cd on cd.id = lead_id
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
) as CompanyName,
(
  select distinct stat.statusName from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join contactdetails cd on cd.id = lead_id
  left join clientstatus stat on stat.statusId = cd.clientStatus
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
) as ClientStatus,
ed.DocketNumber, ed.DocketOrderID, ed.NonActive, 
(
   select sum(quantity_d) from envelope_docket_inventory where DocketID = ed.DocketNumber
) AS Inventory,
ed.PrevDockNum AS DocketUserName, ed.Inventory as dockInventory,
(
  select size from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C'and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D' 
) as Stock,
(est.description + '   ' + isnull(est.size,'')) as size, 'production' as jira_table_name, ed.jira_id,
eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, eds.ApprToPrint, eds.Mailed, eds.DelVer, 
(
  select distinct u.shortname from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join users u on u.id = sh.assignedto
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
) as REP,
'-999' as prodid,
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

when eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.apprtoprint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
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



else 'Unknown' end  as DockStatus, ISNULL(ea.campaign, 'Print & Solo') as campaign
from EnvelopeDocket ed
left join envelope_bindery_instr ebm on ebm.ID = ed.binderyinstrid
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketMailingID = (select MAX(DocketMailingID) from EnvelopeDocket where DocketMailingID = eo.mailing_id)
--and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign
left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)
left join envelope_stock est on est.id = ed.StockID
left join envelope_docket_inventory edi on edi.DocketID = ed.DocketNumber
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id
where ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'  ) or eo.status is null) @FDatecondstr @TDatecondstr @mailingcondstr @campcondstr @panelcondstr @filtercondstr  
group by ed.jira_id,ed.DocketOrderID, ed.DocketNumber, ea.campaign, ed.Inventory, ed.PrevDockNum, ed.DocketMailingID, ed.NonActive, eds.OnProof,est.description, est.size, eds.Approved, eds.bindery, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.SToPrint, eds.Printing, eds.OperationDate, eds.ApprToPrint, eds.Mailed, eds.DelVer order by CompanyName, ed.DocketNumber";


            // Date bounds are applied only when no mailing is selected. The dates are formatted
            // MM/dd/yyyy and compared as string literals with ers.e_signoff_date. Because ers is
            // left-joined, a bound drops dockets without a matching release schedule row, since a
            // NULL date never satisfies >= or <=.
            if (mailingList.Trim() == String.Empty)
            {
                if (fdate.HasValue)
                {
                    strsql = strsql.Replace("@FDatecondstr", " and ers.e_signoff_date >= '" + fdate.Value.ToString("MM/dd/yyyy") + "' ");
                }
                else
                {
                    // The token is cleared even with no bound given; a leftover @FDatecondstr
                    // would stay in the SQL text and break execution.
                    strsql = strsql.Replace("@FDatecondstr", "");
                }

                if (tdate.HasValue)
                {
                    strsql = strsql.Replace("@TDatecondstr", " and ers.e_signoff_date <= '" + tdate.Value.ToString("MM/dd/yyyy") + "' ");
                }
                else
                {
                    strsql = strsql.Replace("@TDatecondstr", "");
                }
            }
            else
            {
                // With a mailing selection both date tokens are cleared, so fdate and tdate have
                // no effect on the result.
                strsql = strsql.Replace("@FDatecondstr", "");
                strsql = strsql.Replace("@TDatecondstr", "");
            }

            // These four replacements run whichever date branch was taken; an empty fragment
            // simply deletes its token from the WHERE clause.
            strsql = strsql.Replace("@mailingcondstr", mailingcondstr);
            strsql = strsql.Replace("@campcondstr", campcondstr);
            strsql = strsql.Replace("@panelcondstr", panelcondstr);
            strsql = strsql.Replace("@filtercondstr", filtercondstr);


            // Fill creates the table's columns from the result set, so the column names follow the
            // SELECT aliases, such as CompanyName, DockStatus and campaign.
            DataTable dt = new DataTable();





            // The connection is left closed here; SqlDataAdapter.Fill opens a closed connection
            // for the call and closes it again when done.
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = strsql;
            cmd.Connection = conn;
            SqlDataAdapter adap = new SqlDataAdapter(cmd);
            // Every row the query returns is loaded into dt in the ORDER BY sequence before dt is
            // returned.
            adap.Fill(dt);
            return dt;
        }
    }
}
