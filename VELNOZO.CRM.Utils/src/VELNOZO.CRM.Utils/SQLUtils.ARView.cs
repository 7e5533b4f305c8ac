/*
 * Builds and runs one report query that returns a DataTable of rows from four sources: sales
 * details that have a production row, envelope orders in a zone, envelope orders with no zone, and
 * envelope cover orders, tagged by TypeData 'M', 'I', 'S' and 'C'. GetARView turns its arguments
 * into optional WHERE fragments and pastes them into each SELECT by replacing @-prefixed tokens in
 * the SQL text. It then joins the four SELECTs with UNION and sorts by days until due. List
 * arguments become SQL parameters through ToInParameters, which appends to one parameter list
 * shared by all four SELECTs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Returns the combined report rows. fdate and tdate are optional date bounds, filter
        /// matches company name or docket number, repList and campList are comma-separated lists,
        /// publ_id of -1 means any publication, and show_appr_index picks the cover approval
        /// filter. filter, repList and campList must not be null, because Trim is called on each.
        /// Every fragment built below starts with " and ", so it can be appended to a WHERE clause
        /// or be empty without breaking the SQL.
        /// </summary>
        public DataTable GetARView(DateTime? fdate, DateTime? tdate, string filter, string repList, int publ_id, string campList, int show_appr_index)
        {
            // Only the cover query uses this fragment, because only that SELECT joins
            // apprcoversdocket as appr.
            string approvedTypeFilter = "";
            if(show_appr_index == 0)
            {
                // In SQL a NULL Approval fails "<> 'Y'", so the IS NULL test is needed to keep
                // rows that have no approval value in the "not approved" set.
                approvedTypeFilter = " and (appr.Approval <> 'Y' or appr.Approval IS NULL) ";
            }
            else
            {
                // Any value other than 0 or 1, such as 2 or -1, leaves the string empty, so cover
                // rows are not filtered on approval at all.
                if(show_appr_index == 1)
                {
                    approvedTypeFilter = " and appr.Approval = 'Y' ";
                }
                else
                {
                    approvedTypeFilter = "";
                }
            }

            // Each fragment starts empty so that a token whose condition was not requested is
            // replaced by nothing. The query text then still parses.
            string publCondStr = "";
            string filtercondstr = "";
            string coordconstr = "";
            string campcondstr = "";
            string insdocketcondstr = "";
            string covdocketcondstr = "";
            string clientStatusCond = "";

            // Applied to all four SELECTs. Leads with a NULL clientStatus pass, and any other
            // status must be one of the listed ids.
            clientStatusCond = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";

            // Shared by both ToInParameters calls and by all four SELECTs. SQL Server lets one
            // parameter be referenced several times, so each name is added only once even though
            // the union uses it up to four times.
            List<SqlParameter> listParameters = new List<SqlParameter>();

            // publ_id is an int, so its ToString output is plain digits. The fragment references
            // rs, which only the production SELECT joins, so it is pasted into that query alone.
            if (publ_id != -1)
            {
                publCondStr = " and rs.publication_id = " + publ_id.ToString() + " ";
            }
            // A list of only whitespace counts as empty and adds no campaign condition. The
            // fragment is used by the zone envelope and cover queries, not by the production or
            // no-zone queries.
            if (campList.Trim() != string.Empty)
            {
                // Returns a text list of parameter names such as "@camp0, @camp1" and adds one
                // SqlParameter per item to listParameters.
                string campParams = ToInParameters(campList, "camp", listParameters);
                // This tests the raw list text, not the parsed items. When that text appears
                // anywhere in campList, rows whose ea.campaign is NULL are also kept.
                if (campList.Contains("Print & Solo"))
                {
                    campcondstr = " and (ea.campaign in (" + campParams + ") or ea.campaign IS NULL)";
                }
                else
                {
                    campcondstr = " and ea.campaign in (" + campParams + ") ";
                }
            }


            // The LIKE fragment uses the @filter parameter, which is added to the command later
            // whether or not filter is empty. The pattern uses the untrimmed filter text.
            if (filter.Trim() != string.Empty)
            {
                filtercondstr = " and cd.companyname like('%' + @filter + '%') ";

                int docketnumber = -1;
                
                // int.TryParse accepts leading and trailing spaces and leading zeros. For example,
                // filter "00123" gives docketnumber 123, so the docket conditions test for 123
                // while the name test still looks for "00123". The number is written straight into
                // the SQL text as digits. A docket match or a company-name match keeps the row.
                if (int.TryParse(filter, out docketnumber))
                {
                    insdocketcondstr = " and ((edo.DocketNumber = " + docketnumber.ToString() + ") or (cd.companyname like('%' + @filter + '%'))) ";
                    covdocketcondstr = " and ((ecd.docketnum = " + docketnumber.ToString() + ") or (cd.companyname like('%' + @filter + '%'))) ";
                }
                else
                {
                    // For text that is not a number, both envelope docket conditions fall back to
                    // the company-name test alone.
                    insdocketcondstr = filtercondstr;
                    covdocketcondstr = filtercondstr;
                }
            }

            
            if (repList.Trim() != string.Empty)
            {
                // The rep list is matched against u.id, which every SELECT joins on
                // salesheader.assignedto. The same fragment is pasted into all four queries.
                coordconstr = " and u.id in (" + ToInParameters(repList, "rep", listParameters) + ") ";

            }
            

            // Production rows. The inner joins keep only sales details that have a production row,
            // an assigned user, a release schedule and a publication. The envelope-only columns
            // are constant empty strings, so every SELECT in the union returns the same column
            // count in the same order. A column added here must be added to all four. Diff is
            // DATEDIFF in days from now to rs.due_date, so it is positive for future due dates.
            // Rows whose contractCanceled is one of the listed letters are dropped, and a NULL
            // contractCanceled is kept.
            string prod_query =
                @"select distinct sd.subtotal as SubTotal, ps.name as prodname,rs.CPWeek as InHomeDate,cd.ARC,cd.Tier,'production' as jira_table_name,
p.id as jira_table_id,p.jira_id,'' as Appr, '' as CreativeCompleted, '' as Printing, '' as Bindery, '' as SToPrint, 
case p.finappr when 1 then 'true' when 0 then 'false' else '' end as ApprToPrint, cd.artemail as ArtEMail, cd.companyname As Companyname, cd.contactname as ContactName,
cd.artname as ArtContact, cd.address as Addr, cd.city as City, cd.province as Province, cd.postalcode as Postal, cd.phone1 as Phone, cd.artphone as ArtPhone,
cd.fax as Fax, cd.email as Email, p.art_so As ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName, pr.page as Page, 
(DATEDIFF(day, GETDATE(), rs.due_date)) as Diff, rs.due_date as DueDate,
'' as Docket, '' as DockStatus, rs.displaycode as Mailing, sd.id as SID, p.id as prodid, cd.id as leadid, 'M' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, '' as DocketUserName,
'' as Campaign

from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id 
inner join releaseschedule rs on rs.id = sd.release_id 
inner join publications ps on rs.publication_id = ps.id 
left join categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
where rs.mailingGroup <> -1 and  ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) @coordconstr @filtercondstr @publcondstr @clientStatusCond ";

            // Only the date part of fdate is written, so the lower bound is midnight at the start
            // of that day.
            if (fdate != null)
            {
                prod_query += @" and (rs.due_date >= '" + fdate.Value.ToString("MM/dd/yyyy") + @"') ";
            }

            if (tdate != null)
            {

                // The upper bound is also midnight at the start of tdate. A due_date that carries
                // a time later that same day falls outside the range.
                prod_query += @" and (rs.due_date <= '" + tdate.Value.ToString("MM/dd/yyyy") + @"') ";
            }

            
            // The tokens are plain text in the SQL string. Each one must be replaced before
            // execution, or SQL Server would read a leftover token such as @publcondstr as an
            // undeclared variable and fail. The date conditions are appended before this, so they
            // sit after the token fragments in the WHERE clause.
            prod_query = prod_query.Replace("@coordconstr", coordconstr);
            prod_query = prod_query.Replace("@filtercondstr", filtercondstr);
            prod_query = prod_query.Replace("@publcondstr", publCondStr);
            prod_query = prod_query.Replace("@clientStatusCond", clientStatusCond);

            // Envelope orders that have a zone. The envelopedocket join is keyed on order number
            // and mailing, and eds is only the status row with the highest ID for that docket.
            // SubTotal and the sign-off DueDate are aggregated per GROUP BY group. DockStatus
            // takes the first WHEN that matches. For example, with CreativeRevision 0, OnProof 0,
            // Approved 1, CreativeCompleted 1, ApprToPrint 1 and the rest NULL, the earlier
            // branches fail on Approved or CreativeCompleted and the result is 'Ready To
            // Print/Mail'. Reordering the WHEN branches changes the results.
            string ins_query =
                @"select distinct SUM(ISNull(eo.subtotal,0)) as SubTotal, '' as prodname, ers.mailing_date as InHomeDate,cd.ARC,cd.Tier,'envelopedocket' as jira_table_name,
edo.id as jira_table_id,edo.jira_id,eds.Approved as Appr, eds.CreativeCompleted as CreativeCompleted, eds.Printing as Printing, eds.Bindery as Bindery, eds.SToPrint as SToPrint, 
eds.ApprToPrint, cd.artemail as ArtEMail, cd.companyname As Companyname, cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr,
cd.city as City, cd.province as Province, cd.postalcode as Postal, cd.phone1 as Phone, cd.artphone as ArtPhone, cd.fax as Fax, cd.email as Email, 
'' as ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName,   (isNull(es.description, '') + ' ' + isNull(es.size, '')) as Page,         
(DATEDIFF(day, GETDATE(), Min(ers.i_signoff_date))) as Diff,  Min(ers.i_signoff_date) as DueDate, edo.DocketNumber as Docket, 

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
else 'Unknown' end  as DockStatus, em.code as Mailing,
'-999' as SID, '-999' as prodid, cd.id as leadid, 'I' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, edo.PrevDockNum as DocketUserName,
ea.Campaign


from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = eo.stock_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign  AND ers.panel = ea.panel 
left join users u on u.id = sh.assignedto
left join users u1 on sh.coordID = u1.id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)
where ea.zone is not null ";

            // This WHERE test runs on each row before grouping, so the Min sign-off date and the
            // SUM only cover rows inside the date range.
            if(fdate != null)
            {
                ins_query += @" and ers.i_signoff_date >= '" + fdate.Value.ToString("MM/dd/yyyy") + @"' ";
            }

            if (tdate != null)
            {
                ins_query += @" and ers.i_signoff_date <= '" + tdate.Value.ToString("MM/dd/yyyy") + @"' ";
            }

            

            // Orders whose status is one of the listed letters are dropped, and a NULL status is
            // kept. Every non-aggregated column in the SELECT list must also appear in the GROUP
            // BY. Adding a column to the SELECT without adding it here makes the query fail.
            ins_query += @" and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'  ) or eo.status is null) @coordconstr @campcondstr @insdocketcondstr @clientStatusCond  group by edo.id , ea.Campaign, ers.mailing_date, edo.jira_id,u1.fname,em.code, u1.lname, cd.artemail, cd.companyname, cd.contactname, cd.artname , cd.address, cd.city , cd.province , cd.postalcode, cd.phone1, cd.artphone,cd.fax , cd.email , es.size, es.description,edo.DocketNumber, u.shortname, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.id, edo.PrevDockNum, cd.ARC,cd.Tier, (u.fname + ' ' + u.lname)";

            // @covdocketcondstr does not appear in this SELECT, so the zone envelope query gets
            // its docket test from insdocketcondstr.
            ins_query = ins_query.Replace("@coordconstr", coordconstr);
            ins_query = ins_query.Replace("@insdocketcondstr", insdocketcondstr);
            ins_query = ins_query.Replace("@campcondstr", campcondstr);
            ins_query = ins_query.Replace("@clientStatusCond", clientStatusCond);

            // Envelope orders with no zone. In a CASE branch, a test such as "CreativeRevision <>
            // 1 or CreativeRevision = 1" is false when the column is NULL, so those branches need
            // the flag present. When eds has no matching row, all flags are NULL, the first branch
            // matches and DockStatus is 'In Production'. DueDate is UpdatedSoloReqDate when set,
            // otherwise SoloReqDate, and Diff counts days to that date. ExtSoloReqDates is joined
            // only for the date filter below. This SELECT has no campaign token.
            string solo_query =
                @"select distinct sum(isnull(eo.subtotal,0)) as SubTotal, '' as prodname, ers.mailing_date as InHomeDate,cd.ARC,cd.Tier,'envelopedocket' as jira_table_name,
edo.id as jira_table_id,edo.jira_id,eds.Approved as Appr, eds.CreativeCompleted as CreativeCompleted, eds.Printing as Printing, eds.Bindery as Bindery, eds.SToPrint as SToPrint, 
eds.ApprToPrint, cd.artemail as ArtEMail, cd.companyname As Companyname, cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr, cd.city as City, cd.province as Province, 
cd.postalcode as Postal, cd.phone1 as Phone, cd.artphone as ArtPhone, cd.fax as Fax, cd.email as Email,
'' as ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName, (isNull(es.description, '') + '   ' + isNull(es.size, '')) as Page, 
DATEDIFF(day, GETDATE(), case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End) as Diff, 
case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End as DueDate, edo.DocketNumber as Docket,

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
else 'Unknown' end  as DockStatus, em.code as Mailing,

'-999' as SID, '-999' as prodid, cd.id as leadid, 'S' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, edo.PrevDockNum as DocketUserName,
ea.Campaign

from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = eo.stock_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
left join ExtSoloReqDates esd on esd.mailing_id = eo.mailing_id and esd.docket_num = edo.DocketNumber
left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign  AND ers.panel = ea.panel
left join users u on u.id = sh.assignedto
left join users u1 on sh.coordID = u1.id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)
where ea.zone is null ";

            // A row passes when either the docket's own request date or the ExtSoloReqDates date
            // meets the bound. For example, with fdate in March, a docket date in February and an
            // extension date in April, the row is kept.
            if (fdate != null)
            {
                solo_query += @" and ((case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End >= '" + fdate.Value.ToString("MM/dd/yyyy") + @"') or (case when esd.updated_solo_req_date is null then esd.solo_req_date else esd.updated_solo_req_date end >= '" + fdate.Value.ToString("MM/dd/yyyy") + @"'))  ";
            }

            if (tdate != null)
            {
                solo_query += @" and ((case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End <= '" + tdate.Value.ToString("MM/dd/yyyy") + @"') or (case when esd.updated_solo_req_date is null then esd.solo_req_date else esd.updated_solo_req_date end <= '" + tdate.Value.ToString("MM/dd/yyyy") + @"')) ";
            }

            


            // The token fragments are appended after the date conditions, in front of the status
            // test. UpdatedSoloReqDate and SoloReqDate are in the GROUP BY because DueDate uses
            // them without an aggregate.
            solo_query += " @coordconstr @insdocketcondstr @clientStatusCond and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) group by edo.id , ea.Campaign, ers.mailing_date,em.code, edo.jira_id,u1.fname, u1.lname, cd.artemail, cd.companyname, cd.contactname, cd.artname , cd.address, cd.city , cd.province , cd.postalcode, cd.phone1, cd.artphone,cd.fax , cd.email ,es.size, es.description,edo.DocketNumber, u.shortname, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.id, edo.PrevDockNum, cd.ARC,cd.Tier, (u.fname + ' ' + u.lname), edo.UpdatedSoloReqDate, edo.SoloReqDate";

            // Only these three tokens appear in the no-zone SELECT. The campaign fragment is never
            // applied here.
            solo_query = solo_query.Replace("@coordconstr", coordconstr);
            solo_query = solo_query.Replace("@clientStatusCond", clientStatusCond);
            solo_query = solo_query.Replace("@insdocketcondstr", insdocketcondstr);

            // Cover orders that have a zone. The cover docket is found by mailing and zone, and
            // eds is again the newest status row for that docket. apprcoversdocket can match
            // several rows per group, so jira_table_id and jira_id take the MAX. DueDate and Diff
            // use the e_signoff_date instead of the i_signoff_date used for envelope orders.
            // DocketUserName comes from the cover docket's Name.
            string cov_query =
               @"select distinct sum(isnull(eco.subtotal,0)) as SubTotal, '' as prodname, ers.mailing_date as InHomeDate,cd.ARC,cd.Tier,'apprcoversdocket' as jira_table_name,max(appr.ID) as jira_table_id,
max(appr.jira_id) as jira_id,eds.Approved as Appr, eds.CreativeCompleted as CreativeCompleted, eds.Printing as Printing, eds.Bindery as Bindery, eds.SToPrint as SToPrint, 
eds.ApprToPrint,  cd.artemail as ArtEMail, cd.companyname As Companyname, cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr, cd.city as City, 
cd.province as Province, cd.postalcode as Postal, cd.phone1 as Phone, cd.artphone as ArtPhone,cd.fax as Fax, cd.email as Email,
'' as ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName, eo.Name as Page,
(DATEDIFF(day, GETDATE(), Min(ers.e_signoff_date))) as Diff, Min(ers.e_signoff_date) as DueDate, ecd.DocketNum as Docket,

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
else 'Unknown' end  as DockStatus,em.code as Mailing,

'-999' as SID, '-999' as prodid, cd.id as leadid, 'C' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, ecd.Name as DocketUserName,
ea.Campaign

from envelope_cover_order eco
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
left join envelope_area ea on ea.id = ecoa.zoneid
left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Zone = ea.zone 
left join envelope_mailing em on em.id = eco.mailing_id
left join envelope_release_schedule ers on ers.mailing_id = eco.mailing_id and ers.campaign = ea.campaign AND ers.panel = ea.panel
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_cover eo on eo.ID = eco.cover_id
left join categories c on c.id = sh.category_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join users u on u.id = sh.assignedto
left join users u1 on sh.coordID = u1.id
left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id



where ea.zone is not null ";

            // As with the other grouped queries, the date range is applied to each row before
            // Min(ers.e_signoff_date) is computed.
            if (fdate != null)
            {
                cov_query += @" and ers.e_signoff_date >= '" + fdate.Value.ToString("MM/dd/yyyy") + @"' ";
            }

            if (tdate != null)
            {
                cov_query += @" and ers.e_signoff_date <= '" + tdate.Value.ToString("MM/dd/yyyy") + @"' ";
            }

            
            
            // @covapprcondstr appears only in this SELECT. It is replaced by the approval fragment
            // chosen from show_appr_index, or by nothing.
            cov_query += @" @coordconstr @campcondstr @covdocketcondstr @clientStatusCond and ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) @covapprcondstr group by ea.Campaign, u1.fname, u1.lname, ecd.DocketNum,em.code, eo.Name, ecd.Name, cd.artemail, cd.companyname, cd.contactname, cd.artname , cd.address, cd.city , cd.province , cd.postalcode, cd.phone1, cd.artphone,cd.fax , cd.email , u.shortname,eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.Printing, eds.SToPrint, eds.Apprtoprint, eds.mailed, eds.DelVer, cd.id, ea.campaign, ers.mailing_date, cd.ARC,cd.Tier, (u.fname + ' ' + u.lname)";

            // All five tokens in the cover text are replaced, including the cover-specific docket
            // condition built from ecd.docketnum.
            cov_query = cov_query.Replace("@coordconstr", coordconstr);
            cov_query = cov_query.Replace("@covapprcondstr", approvedTypeFilter);
            cov_query = cov_query.Replace("@clientStatusCond", clientStatusCond);
            cov_query = cov_query.Replace("@covdocketcondstr", covdocketcondstr);
            cov_query = cov_query.Replace("@campcondstr", campcondstr);

            // UNION (not UNION ALL) also removes duplicate rows, both across sources and within
            // one source. ORDER BY applies to the whole union and names the shared Diff alias. For
            // example, a row due in 10 days (Diff 10) sorts before one that was due 3 days ago
            // (Diff -3).
            string query = prod_query + " union " + ins_query + " union " + solo_query + " union " + cov_query + " order by Diff Desc ";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // A CommandTimeout of 0 makes ADO.NET wait for the query with no time limit.
            SqlCommand cmd = new SqlCommand(query, conn) { CommandTimeout = 0 };
            // Always added, even when filter is empty. The fragments that reference @filter are
            // only present when filter has non-space text.
            cmd.Parameters.AddWithValue("@filter", filter);
            // The names do not collide, because the list parameters carry the prefixes camp and
            // rep plus an index.
            cmd.Parameters.AddRange(listParameters.ToArray());
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill opens the closed connection, runs the union and closes the connection again,
            // loading all rows into dt.
            da.Fill(dt);
            return dt;
        }

        private static string ToInParameters(string list, string prefix, List<SqlParameter> parameters)
        {
            List<string> names = new List<string>();
            int i = 0;
            // Each pass reads one item and leaves i just past the comma that ends it. A bare
            // trailing comma therefore ends the loop with no extra item.
            while (i < list.Length)
            {
                while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                object value;
                // A quoted item is read character by character so that commas inside quotes stay
                // part of the value, as in "'Print & Solo, East'".
                if (i < list.Length && list[i] == '\'')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        // Reaching the end without a closing quote throws, with prefix given as
                        // the parameter name in the exception.
                        if (i >= list.Length) throw new ArgumentException("Unterminated value in list.", prefix);
                        if (list[i] == '\'')
                        {
                            // Two quotes in a row add one literal quote and the loop keeps
                            // reading. A single quote closes the value.
                            if (i + 1 < list.Length && list[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(list[i++]);
                    }
                    value = sb.ToString();
                    while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                    // After the closing quote only whitespace may come before the comma or the
                    // end. Text such as "'a' b" throws.
                    if (i < list.Length && list[i] != ',') throw new ArgumentException("Malformed list value.", prefix);
                }
                else
                {
                    // A bare item runs to the next comma, or to the end of the list, and is
                    // trimmed. Empty text gives an empty-string value, so "1,,2" and "1, " each
                    // add a parameter whose value is "".
                    int end = list.IndexOf(',', i);
                    if (end < 0) end = list.Length;
                    string token = list.Substring(i, end - i).Trim();
                    i = end;
                    int number;
                    value = int.TryParse(token, out number) ? (object)number : token;
                }
                // Steps over the comma. After the last item this moves i past the end and ends the
                // loop.
                i++;
                // Names are numbered by how many items this call has read so far, starting at 0,
                // giving @rep0, @rep1 and so on. The prefix keeps names from two calls on the same
                // list apart.
                string name = "@" + prefix + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, value));
            }
            return string.Join(", ", names);
        }

        
    }
}
