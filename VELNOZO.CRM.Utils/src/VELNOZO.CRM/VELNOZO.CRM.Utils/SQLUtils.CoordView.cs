/*
 * Runs one SQL Server batch that returns a coordinator work list as a DataTable. The batch
 * combines four SELECTs: magazine sales, envelope insert dockets, envelope orders without a zone,
 * and envelope covers. GetCoordView turns its arguments into SQL fragments and splices each one
 * into placeholder tokens in the query texts with string.Replace. It then joins the four texts
 * with UNION and sorts the result by the Diff day count. ToIntList reduces comma-separated id
 * lists to their integer pieces before they go into IN clauses. Each SELECT must keep the same
 * column count and order, because UNION pairs columns by position.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Splits on commas, trims each piece, keeps only the pieces int.TryParse accepts and
        /// rejoins them with commas. For example " 3, x ,12" gives "3,12". The kept text is the
        /// trimmed original, not the parsed number, so "+5" stays "+5" and "007" stays "007". If no
        /// piece parses, as with an empty string, the result is empty. A null list throws, so
        /// callers must normalize null first, as GetCoordView does for coordList and repList.
        /// </summary>
        private static string ToIntList(string list)
        {
            // The parsed n is thrown away and only the success of parsing matters. A value outside
            // the Int32 range, such as 99999999999, fails TryParse and is dropped.
            return string.Join(",", list.Split(',').Select(v => v.Trim()).Where(v => { int n; return int.TryParse(v, out n); }));
        }

        /// <summary>
        /// Returns the combined rows for one mailing year, narrowed by optional filters.
        /// mailingList, coordList and repList are comma-separated integer lists, and an empty list
        /// means no restriction. filter matches company names and, when it is numeric, docket
        /// numbers. A publ_id of -1 means any publication. camp and panel narrow only the envelope
        /// insert and cover branches. show_appr_index 0 keeps unapproved rows, 1 keeps approved
        /// rows, and any other value keeps both. mailingList must be non-null, because it is
        /// trimmed without the null normalization the other text arguments get.
        /// </summary>
        public DataTable GetCoordView(int year, string mailingList, string coordList, string repList, string filter, int publ_id, string camp, string panel, int show_appr_index)
        {
            string apprcondstr = "";
            // mailingcondstr is rebuilt before each branch is spliced. The magazine branch filters
            // on releaseschedule columns, while the envelope branches filter on envelope_mailing,
            // so one fragment cannot serve all four.
            string mailingcondstr = "";
            // Null text arguments become empty strings so the Trim checks below treat them as "no
            // filter" instead of throwing.
            if (coordList == null)
                coordList = "";
            if (repList == null)
                repList = "";
            if (filter == null)
                filter = "";
            if (camp == null)
                camp = "";
            if (panel == null)
                panel = "";

            // This approval fragment is spliced only into the cover branch, through the
            // @covapprcondstr token. It tests appr.Approval from the left-joined apprcoversdocket
            // row.
            if(show_appr_index == 0)
            {
                // A plain appr.Approval <> 'Y' would drop rows where Approval is NULL, since a
                // comparison with NULL is never true. The IS NULL test keeps covers that have no
                // approval row or no approval value.
                apprcondstr = " and (appr.Approval <> 'Y' or appr.Approval IS NULL) ";
            }
            else if (show_appr_index == 1)
            {
                // Only cover rows whose appr.Approval is exactly 'Y' pass.
                apprcondstr = " and appr.Approval = 'Y' ";
            }
            else
            {
                // Any index other than 0 or 1, for example 2, leaves the cover branch without an
                // approval restriction.
                apprcondstr = "";
            }

            // Makes the same three-way choice on the Approved flag of the latest
            // EnvelopeDocketStatus row. It reaches only the insert branch, through
            // @insertApprcond, so the magazine and zone-less branches are never filtered by
            // approval.
            string eds_apprcondstr = "";
            if (show_appr_index == 0)
            {
                // When a docket has no status row, the left join leaves eds.Approved NULL, and the
                // IS NULL test counts such dockets as unapproved.
                eds_apprcondstr = " and ( eds.Approved = 0 or eds.Approved IS NULL) ";
            }
            else if (show_appr_index == 1)
            {
                // Only a status row whose Approved is exactly 1 passes. NULL and 0 are both
                // excluded.
                eds_apprcondstr = " and  eds.Approved = 1 ";
            }
            else
            {
                // Other index values leave the insert branch unfiltered by docket approval.
                eds_apprcondstr = "";
            }

            // Each fragment here is either empty or a complete " and ..." clause with spaces on
            // both sides. That lets it drop straight into a WHERE that already has at least one
            // condition.
            string filtercondstr = "";
            string publcondstr = "";
            string camccondstr = "";
            string panelcondstr = "";
            // The two docket filters stay empty when filter is blank, so neither a docket nor a
            // company-name restriction reaches the envelope and cover branches.
            string insdocketfilter = "";
            string covdocketfilter = "";
            // publ_id is an int, so its text holds only digits and an optional sign. The clause
            // uses the rs alias and is spliced into the magazine branch only.
            if (publ_id != -1) { publcondstr = " and rs.publication_id = " + publ_id.ToString() + " "; }
            // Campaign and panel are compared through the named parameters @campValue and
            // @panelValue, which are added to the command at the end. The Trim is only used for
            // the emptiness test; the untrimmed value is what gets compared. These clauses use the
            // ea alias and reach only the insert and cover branches.
            if (camp.Trim() != string.Empty) { camccondstr = " and ea.campaign = @campValue "; }
            // Like the campaign clause, this goes only into the insert and cover branches; the
            // zone-less branch has no @panelcondstr token.
            if (panel.Trim() != string.Empty) { panelcondstr = " and ea.panel = @panelValue "; }
            // A filter of only spaces counts as empty, so it adds no company or docket restriction
            // to any branch.
            if (filter.Trim() != string.Empty)
            {
                // Single quotes are doubled because the filter is written inside a quoted LIKE
                // literal. The doubled text is also what the numeric check below receives.
                filter = filter.Replace("'", "''");
                // Matches the text anywhere in the company name. % and _ typed in the filter act
                // as LIKE wildcards. The magazine branch always uses this name-only clause, even
                // when the filter is numeric.
                filtercondstr = " and cd.companyname like('%" + filter + "%') ";
                int docketNum;
                // int.TryParse accepts surrounding spaces and leading zeros. So " 0042" compares
                // docket number 42 but searches company names for ' 0042'.
                if(int.TryParse(filter, out docketNum))
                {
                    // For a numeric filter such as "1234", this becomes ((edo.DocketNumber = 1234)
                    // or (company name like '%1234%')). Both envelope-order branches, insert and
                    // zone-less, receive this clause.
                    insdocketfilter = " and ((edo.DocketNumber = " + docketNum.ToString() + ") or (cd.companyname like('%" + filter + "%'))) ";
                    // The cover branch keeps its docket number in envelope_cover_docket, so the
                    // same test is written against ecd.docketnum.
                    covdocketfilter = " and ((ecd.docketnum = " + docketNum.ToString() + ") or (cd.companyname like('%" + filter + "%'))) ";
                }
                else
                {
                    // A non-numeric filter such as "Acme" cannot be a docket number, so both
                    // docket filters fall back to the company-name match.
                    insdocketfilter = filtercondstr;
                    covdocketfilter = filtercondstr;
                }
            }

            // Filters on salesheader.coordID, the same column every branch joins to u1 to build
            // the Coord display name.
            string coordcondstr = @"";
            if (coordList.Trim() != string.Empty)
            {
                // For coordList "4, 7,abc", ToIntList yields "4,7" and the clause becomes " and
                // sh.coordID in (4,7) ".
                coordcondstr = " and sh.coordID in (" + ToIntList(coordList) + ") ";
            }
            string repcondstr = @"";
            // repList uses the same shape as the coordinator list, but on a different column.
            if (repList.Trim() != string.Empty)
            {
                // Every branch joins u through sh.assignedto, so this selects rows by assigned
                // user, whose shortname appears as REP.
                repcondstr = " and u.id in (" + ToIntList(repList) + ") ";
            }

            // Magazine branch, TypeData 'M'. Its inner joins mean a sale appears only if it has a
            // production row, a release schedule, a publication and an assigned user. SubTotal is
            // circulation times rate. When the production jira_id is non-empty, TotalCirculations
            // sums circulation over every sale whose production row shares that jira_id. Diff
            // counts days from now to the release due date and turns negative once that date has
            // passed. AdSize is cast to varchar(100) to line up with the text AdSize of the
            // envelope branches.
            string mag_query_Str = @"select distinct do.Name as DesignOpt, 999 as BannerEnum, (rs.circulation * sd.rate) as SubTotal, rs.circulation as TotalCirculation,(case when p.jira_id is not null and p.jira_id != '' then (select sum(sd1.circulation) from salesdetails sd1 inner join
production p1 on p1.salesdetail_id = sd1.id where p1.jira_id = p.jira_id) else rs.circulation end) as TotalCirculations, sd.acct_note, '' as Campaign,'' as Panel,ps.shortname as prodshortname,ps.name as prodname,'' as UploadingDate,rs.CPWeek as InHomeDate,cd.ARC, cd.Tier,'production' as jira_table_name,p.id as jira_table_id,p.jira_id,'' as Appr, '' as CreativeCompleted, '' as Printing, '' as Bindery, '' as SToPrint,  
case when sd.contractCanceled = '' OR sd.contractCanceled is null then 'Active' 
     when sd.contractCanceled = 'C' then 'Cancelled' else 'Pending' end as OrdSt, 
cd.clientStatus as ClStID, cd.artemail as ArtEMail, cd.companyname As Companyname, cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr, cd.city as City, cd.province as Province, cd.postalcode as Post, cd.phone1 as Phone, cd.artphone as ArtPhone, 
cd.fax as Fax, cd.email as Email,
c.category as Category, cs.statusName as ClientStatus, rs.displaycode as Mailing, 

--sd.adsize as AdSize,
CAST(sd.adsize AS VARCHAR(100))as AdSize,  

sd.exclusive, 
p.art_so As ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName, pr.page as Page, sd.entry_date as EntryDate,sd.mag_sales_modify_date as ModifiedDate, sd.ModificationReason, (DATEDIFF(day, GETDATE(), rs.due_date)) as Diff, rs.due_date as DueDate,'' as ASAP,

'' as Docket, '' as EnvStatus,

sd.id as SID, 

rs.id as releaseid, p.id as prodid, cd.id as leadid, 'M' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, p.proof as SentToCL, p.art_in as ARTIn, '' as DocketName, '' as FileName, '' as SheetNum, '' as Location, '' as DocketMailing, '' as DocketZone, '' as DocketUserName
,'N/A' as CoverType
,  ISNULL(bt.Name,'') as BookingType, ISNULL(mg.mailingName, '') AS IssueNo,
'' as BindInstr ,  
ISNULL(sd.ArtNotes, '') as ArtNotes, '' as DocketDrops , '' as DocketType , '' AS ArtApprovalForSolo  
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id 
inner join releaseschedule rs on rs.id = sd.release_id 
inner join publications ps on rs.publication_id = ps.id 
left join mailinggroup mg on rs.mailinggroup = mg.mailingGroupId 
left join categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join designOptions do on sd.designOpt_id = do.ID 
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where rs.mailingGroup <> -1 and  ((sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) @coordconstr @repcondstr @mailingcondstr @filtercondstr @publcondstr ";

            // The magazine branch picks releases by release_month_num and mailingyear. For
            // mailingList "1,2" the clause is " and rs.release_month_num in (1,2) and
            // rs.mailingyear = " followed by the year.
            if (mailingList.Trim() != string.Empty)
            {
                mailingcondstr = " and rs.release_month_num in (" + ToIntList(mailingList) + ") and rs.mailingyear = " + year.ToString() + " ";
            }
            else
            {
                // With an empty month list, every magazine release of the given year is kept.
                mailingcondstr = " and rs.mailingyear = " + year.ToString() + " ";
            } 

            // The magazine and both envelope-order branches spell this token @coordconstr, but the
            // cover branch uses @coordcondstr. Each Replace must match its own query's spelling,
            // or the token reaches SQL Server as an undeclared variable.
            mag_query_Str = mag_query_Str.Replace("@coordconstr", coordcondstr);
            mag_query_Str = mag_query_Str.Replace("@repcondstr", repcondstr);
            // mailingcondstr still holds the releaseschedule form at this point; it is overwritten
            // before each later branch is spliced.
            mag_query_Str = mag_query_Str.Replace("@mailingcondstr", mailingcondstr);
            mag_query_Str = mag_query_Str.Replace("@filtercondstr", filtercondstr);
            // @publcondstr appears only in the magazine text, so publ_id never narrows the
            // envelope or cover rows.
            mag_query_Str = mag_query_Str.Replace("@publcondstr", publcondstr);


            //******* Insert **********************// 

            string insert_query_Str = @"select distinct do.Name as DesignOpt, 999 as BannerEnum, eo.subtotal as SubTotal, eo.totalqty as TotalCirculation,(case when edo.jira_id is not null and edo.jira_id != '' then (select sum(eo1.totalqty) from envelope_order eo1 left join envelopedocket edo1 on edo1.DocketOrderID = eo1.order_num and edo1.DocketMailingID = eo1.mailing_id where edo1.jira_id = edo.jira_id) else eo.totalqty end) as TotalCirculations,'', ISNULL(ea.Campaign,'') as Campaign, ISNULL(ea.panel,'') as Panel,ps.shortname as prodshortname,ps.name as prodname,ers.inserting_date as UploadingDate,ers.mailing_date as InHomeDate,cd.ARC,cd.Tier,'envelopedocket' as jira_table_name,edo.id as jira_table_id,edo.jira_id,eds.Approved as Appr, eds.CreativeCompleted as CreativeCompleted, eds.Printing as Printing, eds.Bindery as Bindery, eds.SToPrint as SToPrint,  
case when eo.status = '' OR eo.status is null then 'Active'  
     when eo.status = 'C' then 'Cancelled' else 'Pending' end as OrdSt,  
cd.clientStatus as ClStID, cd.artemail as ArtEMail, cd.companyname as CompanyName, cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr, cd.city as City, cd.province as Province, cd.postalcode as Post, cd.phone1 as Phone, cd.artphone as ArtPhone,
cd.fax as Fax, cd.email as Email,
c.category as Category, cl.statusname as ClientStatus, CAST('MSE' + '-' + ea.campaign + '-' + ea.panel + '-' + FORMAT(em.date, 'MMM') + '-' + CAST(em.mailingyear AS varchar) AS varchar) as Mailing, 

(isNull(es.description, '') + ' ' + isNull(es.size, '')) as AdSize, 
--'-999' as AdSize, 

'None' as exclusive, '' as ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName,  

'-999'  as Page, 
--(isNull(es.description, '') + ' ' + isNull(es.size, '')) as Page, 

eo.date_created as EntryDate, eo.date_modified as ModifiedDate, eo.ModificationReason,       
(DATEDIFF(day, GETDATE(), Min(ers.i_signoff_date))) as Diff,  

Min(ers.i_signoff_date) as DueDate, 
--edo.DueDate as DueDate,

'' as ASAP,
edo.DocketNumber as Docket, 

case 
--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' 

--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' 
-- New added (26-04-2019)
--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'

when edo.NonActive = 1 
then 'Cancelled' 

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


else 'Unknown' end  as EnvStatus,
'-999' as SID, em.id as releaseid, '-999' as prodid, cd.id as leadid, 'I' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, '' as SentToCL, '' as ARTIn, edo.name as DocketName, edo.FileName as FileName, edo.sheets as SheetNum, edo.location as Location, '' as DocketMailing, '' as DocketZone, edo.PrevDockNum as DocketUserName
,'N/A' as CoverType,  
isnull(bt.Name,'') as BookingType ,  CAST(ISNULL(ers.IssueNum, '') as varchar(2) ) as IssueNo ,  
CASE WHEN LEN(ISNULL(ef.Name, ''))>0  THEN ISNULL(ef.Name, '') ELSE ISNULL(ebm.Name, '') END AS BindInstr, 
ISNULL(edo.ArtRecNotes,'') as ArtNotes, 
'' as DocketDrops , 'IAMF' as DocketType , '' AS ArtApprovalForSolo 
from envelope_order eo 
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join publications ps on ps.id = em.publicationid
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = eo.stock_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
left join envelope_bindery_instr ebm on ebm.ID = edo.binderyinstrid 
LEFT JOIN envelope_folding_table ef on ef.Id = edo.folding_id  
left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign  AND ers.panel = ea.panel 
left join users u on u.id = sh.assignedto
left join users u1 on sh.coordID = u1.id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID  and eds.id=(select max(id) from EnvelopeDocketStatus where  DocketID=edo.DocketNumber ) 
left join booking_types bt on ISNULL(edo.bookingType_id, 1) = bt.Id
--and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)
left join designOptions do on edo.designOpt_id = do.ID
where ea.zone is not null ";

            // The insert branch, TypeData 'I', starts from envelope_order with only left joins and
            // keeps orders whose area has a zone. It reads docket progress from the
            // EnvelopeDocketStatus row with the highest id for the docket. Its EnvStatus CASE
            // returns the first WHEN that holds, so order matters: NonActive = 1 gives Cancelled.
            // A docket with no flags set, or with no status row at all, gives In Production,
            // because every test in the first of those WHENs admits NULL.
            if (mailingList.Trim() != string.Empty)
            {
                // The envelope branches filter on the month and year of envelope_mailing. For
                // mailingList "3, 4" this gives " and Month(em.date) in (3,4) and em.mailingyear =
                // " plus the year. Month returns 1 to 12, so list values outside that range match
                // nothing.
                mailingcondstr = " and Month(em.date) in (" + ToIntList(mailingList) + ") and em.mailingyear = " + year.ToString() + " ";
            }
            else
            {
                // An empty month list keeps every envelope mailing of the year.
                mailingcondstr = " and em.mailingyear = " + year.ToString() + " ";
            }
            // The status exclusion and the filter tokens are appended after "where ea.zone is not
            // null", followed by the GROUP BY. Grouping lets Diff and DueDate both use
            // Min(ers.i_signoff_date), the earliest insert sign-off among the release-schedule
            // rows matched for the order's campaign and panel. SQL Server requires every
            // non-aggregated SELECT expression to appear in the GROUP BY, so a column added to
            // this SELECT needs a matching entry here.
            insert_query_Str += " and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'  ) or eo.status is null) @coordconstr @repcondstr @mailingcondstr @campcondstr @panelcondstr @insdocketcondstr  @insertApprcond " +

            @"
            group by  edo.NonActive, ebm.name, ef.name, CAST('MSE' + '-' + ea.campaign + '-' + ea.panel + '-' + FORMAT(em.date, 'MMM') + '-' + CAST(em.mailingyear AS varchar) AS varchar), do.Name, eo.subtotal, eo.totalqty,ea.panel,em.id,ps.shortname,edo.id,edo.jira_id,u1.fname, u1.lname,ps.name, cd.artemail, cd.companyname, cd.contactname, c.category, cl.statusname,  es.size, es.description,edo.DocketNumber, u.shortname, eo.date_created,eo.date_modified,eo.ModificationReason, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, eds.ApprToPrint, eds.Mailed, eds.DelVer, cd.address, cd.city, cd.province, cd.postalcode, cd.phone1, cd.artphone, cd.fax, cd.email, cd.id, cd.artname, cd.clientstatus, eo.status, ea.campaign, edo.name, edo.FileName, edo.sheets, edo.location, edo.DueDate, edo.PrevDockNum, ers.mailing_date, ers.inserting_date, ers.IssueNum, cd.ARC, cd.Tier, bt.Name, edo.ArtRecNotes, (u.fname + ' ' + u.lname)";

            // The same coordinator and rep fragments built for the magazine branch are reused
            // unchanged. Both join sh the same way here, through eo.header_id.
            insert_query_Str = insert_query_Str.Replace("@coordconstr", coordcondstr);
            insert_query_Str = insert_query_Str.Replace("@repcondstr", repcondstr);
            // mailingcondstr now holds the Month(em.date) form built just above.
            insert_query_Str = insert_query_Str.Replace("@mailingcondstr", mailingcondstr);
            // insdocketfilter tests edo.DocketNumber and falls back to the company name. It is
            // also reused for the zone-less branch.
            insert_query_Str = insert_query_Str.Replace("@insdocketcondstr", insdocketfilter);
            // The campaign and panel clauses reference @campValue and @panelValue, which stay as
            // SQL parameters rather than being replaced with text.
            insert_query_Str = insert_query_Str.Replace("@campcondstr", camccondstr);
            insert_query_Str = insert_query_Str.Replace("@panelcondstr", panelcondstr);
            // The docket approval fragment sits after the other filters and before GROUP BY, so it
            // removes rows before they are grouped.
            insert_query_Str = insert_query_Str.Replace("@insertApprcond", eds_apprcondstr);

            // The zone-less branch, TypeData 'S', reads envelope orders whose area has no zone and
            // whose OrderTypeId is NULL or below 8. This includes orders with no matching area
            // row, since a missed left join also leaves ea.zone NULL. It has no GROUP BY.
            // InHomeDate, DueDate and Diff come from database functions keyed by docket number and
            // mailing id. BannerEnum defaults to 3, and the Mailing label falls back to drop area
            // id 1 when the docket has no SoloCampArea_id.
            string other_insert_query_Str = @"select distinct do.Name as DesignOpt, Isnull(edo.BannerEnum, 3) as BannerEnum, 
eo.subtotal as SubTotal, eo.totalqty as TotalCirculation,
(case when edo.jira_id is not null and edo.jira_id != '' then (select sum(eo1.totalqty) from envelope_order eo1 left join envelopedocket edo1 on edo1.DocketOrderID = eo1.order_num and edo1.DocketMailingID = eo1.mailing_id where edo1.jira_id = edo.jira_id) else eo.totalqty end) as TotalCirculations,'',
'' AS Campaign, '' as Panel,ps.shortname as prodshortname,ps.name as prodname,ers.inserting_date as UploadingDate,

--case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End as InHomeDate,
--(select top 1 [SoloreqDate] from soloreqdates where docket =edo.DocketNumber order by [SoloreqDate]) as InHomeDate, 
--(SELECT dbo.[CalculateInHomeDate](edo.DocketNumber)) as InHomeDate, 
(SELECT dbo.[CalculateInHomeDateByDocketandMailing](edo.DocketNumber, eo.mailing_id)) as InHomeDate, 

cd.ARC,cd.Tier,'envelopedocket' as jira_table_name,edo.id as jira_table_id,edo.jira_id,eds.Approved as Appr, eds.CreativeCompleted as CreativeCompleted, eds.Printing as Printing, eds.Bindery as Bindery, eds.SToPrint as SToPrint, 
case when eo.status = '' OR eo.status is null then 'Active'  
     when eo.status = 'C' then 'Cancelled' else 'Pending' end as OrdSt, 
cd.clientStatus as ClStID, cd.artemail as ArtEMail, cd.companyname as CompanyName, cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr, cd.city as City, cd.province as Province, cd.postalcode as Post, cd.phone1 as Phone, cd.artphone as ArtPhone,
cd.fax as Fax, cd.email as Email,
c.category as Category, cl.statusname as ClientStatus, CAST('PO&SOLO' + '-' + esa.Area + '-' + FORMAT(em.date, 'MMM') + '-' + CAST(em.mailingyear AS varchar) AS varchar) as Mailing,

 (isNull(es.description, '') + '   ' + isNull(es.size, ''))  as Adsize, 
--'-999' as AdSize, 

'None' as exclusive, '' as ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName, 

'-999' as Page, 
--(isNull(es.description, '') + '   ' + isNull(es.size, '')) as Page, 

eo.date_created as EntryDate, eo.date_modified as ModifiedDate, eo.ModificationReason,      
--(DATEDIFF(day, GETDATE(), case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End)) as Diff, 
--(DATEDIFF(day, GETDATE(), edo.DueDate)) as Diff, 

--(DATEDIFF(day, GETDATE(), 
--(SELECT dbo.[CalculateDueDate](dbo.CalculateShipDeadline((select top 1 [SoloreqDate] from soloreqdates where docket =edo.DocketNumber order by [SoloreqDate]),  
--IIF(seq.SoloCampAreaId is NULL, 1, iif(seq.SoloCampAreaId =0,1,seq.SoloCampAreaId)))))  
---)) as Diff, 
--DATEDIFF(day, GETDATE(), dbo.[CalculateDueDateByDocket](edo.DocketNumber)) as Diff, 
DATEDIFF(day, GETDATE(), dbo.[CalculateDueDateByDocketandMailing](edo.DocketNumber, eo.mailing_id)) as Diff, 

--DateAdd(day, -7, case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End) as DueDate, 
 --NULL as DueDate , 
--edo.DueDate as DueDate,
--(case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End) as DueDate,

--(SELECT dbo.[CalculateDueDate](dbo.CalculateShipDeadline((select top 1 [SoloreqDate] from soloreqdates where docket =edo.DocketNumber order by [SoloreqDate]),  
--IIF(seq.SoloCampAreaId is NULL, 1, iif(seq.SoloCampAreaId =0,1,seq.SoloCampAreaId)))))  as DueDate,
--(SELECT dbo.[CalculateDueDateByDocket](edo.DocketNumber)) as DueDate, 
(SELECT dbo.[CalculateDueDateByDocketandMailing](edo.DocketNumber, eo.mailing_id)) as DueDate,  


edo.ASAP,
edo.DocketNumber as Docket, 

case 
--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' 

--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' 
-- New added (26-04-2019)
--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'

when edo.NonActive = 1 
then 'Cancelled' 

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


else 'Unknown' end  as EnvStatus,

'-999' as SID, '' as releaseid, '-999' as prodid, cd.id as leadid, 'S' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, '' as SentToCL, '' as ARTIn, edo.name as DocketName, edo.FileName as FileName, edo.sheets as SheetNum, edo.location as Location, '' as DocketMailing, '' as DocketZone, edo.PrevDockNum as DocketUserName
, 'N/A' as CoverType
,IsNull(bt.Name,'') as BookingType, CAST(ISNULL(ers.IssueNum, '') as varchar(2) ) as IssueNo ,
CASE WHEN LEN(ISNULL(ef.Name, ''))>0  THEN ISNULL(ef.Name, '') ELSE ISNULL(ebm.Name, '') END AS BindInstr , 
--ISNULL(edo.ArtRecNotes, '') as ArtNotes 
(SELECT TOP 1 isnull(ArtNotes,'') FROM SharedSoloDocket where docket=edo.DocketNumber) as ArtNotes ,
dbo.CalculateDocketDrops(edo.docketNumber) as DocketDrops ,
dbo.ContainsInsertOrAddressedMediaFullfill(edo.docketNumber)   as DocketType ,
dbo.GetArtApprovalForSolo(edo.docketNumber)   AS ArtApprovalForSolo  
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join publications ps on ps.id = em.publicationid
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = eo.stock_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id  
--left join SoloReqdates seq on seq.Docket = edo.DocketNumber and seq.Id =(select top 1 Id from SoloReqdates where docket= edo.DocketNumber order by SoloreqDate)

left join envelope_bindery_instr ebm on ebm.ID = edo.binderyinstrid 
LEFT JOIN envelope_folding_table ef on ef.Id = edo.folding_id  
--left join ExtSoloReqDates esd on esd.mailing_id = eo.mailing_id and esd.docket_num = edo.DocketNumber
left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign  AND ers.panel = ea.panel
left join users u on u.id = sh.assignedto
left join users u1 on sh.coordID = u1.id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID  and eds.id=(select max(id) from EnvelopeDocketStatus where  DocketID=edo.DocketNumber ) 
--and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)
left join designOptions do on edo.designOpt_id = do.ID
--left join EnvSoloArea esa on ISNULL(edo.SoloCampArea_id, 1) = esa.id  
left join EnvSoloDropArea esa on ISNULL(edo.SoloCampArea_id, 1) = esa.id
left join booking_types bt on ISNULL(edo.bookingType_id, 1) = bt.Id 
where ((eo.OrderTypeId is not null and eo.OrderTypeId <8) or eo.OrderTypeId is null)  and ea.zone is null ";

            // This branch repeats the insert branch's EnvStatus CASE. Example: Approved,
            // CreativeCompleted and ApprToPrint at 1, with CreativeRevision and OnProof at 0, fail
            // Approved because CreativeCompleted is 1. They also fail Ready To Print, which needs
            // one of the two to be unset, and land on Ready To Print/Mail. Clauses shaped like (x
            // <> 1 or x = 1) hold only when x is not NULL. So Approved = 1 with a NULL
            // CreativeRevision skips those branches and ends at the closing Approved test.
            if (mailingList.Trim() != string.Empty)
            {
                // Same month-and-year filter on envelope_mailing as the insert branch. It is
                // rebuilt here only because mailingcondstr is reassigned per branch.
                mailingcondstr = " and Month(em.date) in (" + ToIntList(mailingList) + ") and em.mailingyear = " + year.ToString() + " ";
            }
            else
            {
                // An empty month list keeps every zone-less mailing of the year.
                mailingcondstr = " and em.mailingyear = " + year.ToString() + " ";
            }

            // Tokens and the status exclusion are appended after the zone and order-type test.
            // There are no campaign, panel or approval tokens, so those arguments never narrow
            // this branch.
            other_insert_query_Str += @" @coordconstr @repcondstr @mailingcondstr @insdocketcondstr and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)";
            other_insert_query_Str = other_insert_query_Str.Replace("@coordconstr", coordcondstr);
            other_insert_query_Str = other_insert_query_Str.Replace("@repcondstr", repcondstr);
            other_insert_query_Str = other_insert_query_Str.Replace("@mailingcondstr", mailingcondstr);
            // Both envelope-order branches therefore match the numeric filter against
            // edo.DocketNumber.
            other_insert_query_Str = other_insert_query_Str.Replace("@insdocketcondstr", insdocketfilter);

            //******* cover block **********************// 
            string cov_query_Str = @"select distinct do.Name as DesignOpt, 999 as BannerEnum, eco.subtotal as SubTotal,eco.qty as TotalCirculation,(case when max(appr.jira_id) is not null and max(appr.jira_id) != '' then (select sum(eco1.qty) from envelope_cover_order eco1 left join envelope_cover_order_area ecoa1 on ecoa1.OrderID = eco1.ID
left join envelope_area ea1 on ea1.id = ecoa1.zoneid
left join envelope_cover_docket ecd1 on ecd1.MailingID = eco1.mailing_id and ecd1.Zone = ea1.zone left join apprcoversdocket appr1 on appr1.docketnum = ecd1.DocketNum and appr1.coverid = eco1.cover_id where appr1.jira_id = max(appr.jira_id)) else eco.qty end) as TotalCirculations,'', ISNULL(ea.campaign,'') as Campaign ,ISNULL(ea.panel,'') as Panel,ps.shortname as prodshortname,ps.name as prodname,ers.inserting_date as UploadingDate,ers.mailing_date as InHomeDate,cd.ARC,cd.Tier,'apprcoversdocket' as jira_table_name,max(appr.ID) as jira_table_id,max(appr.jira_id) as jira_id,eds.Approved as Appr, eds.CreativeCompleted as CreativeCompleted, eds.Printing as Printing, eds.Bindery as Bindery, eds.SToPrint as SToPrint, 
case when eco.status = '' OR eco.status is null then 'Active'  
     when eco.status = 'C' then 'Cancelled' else 'Pending' end as OrdSt, 
cd.clientStatus as ClStID, cd.artemail as ArtEMail, cd.companyname as CompanyName,cd.contactname as ContactName, cd.artname as ArtContact, cd.address as Addr, cd.city as City, cd.province as Province, cd.postalcode as Post, cd.phone1 as Phone, cd.artphone as ArtPhone,
cd.fax as Fax, cd.email as Email,
c.category as Category, cl.statusName as ClientStatus, CAST('MSE' + '-' + ea.campaign + '-' + ea.panel + '-' + FORMAT(em.date, 'MMM') + '-' + CAST(em.mailingyear AS varchar) AS varchar) as Mailing, '-999' as AdSize, 'None' as exclusive, '' as ArtSOff, u.shortname as REP, (u.fname + ' ' + u.lname) as RepFullName, eo.Name as Page,
eco.datecreated as EntryDate,eco.datemod as ModifiedDate, eco.ModificationReason, (DATEDIFF(day, GETDATE(), Min(ers.e_signoff_date))) as Diff, Min(ers.e_signoff_date) as DueDate,'' as ASAP, ecd.DocketNum as Docket,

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

else 'Unknown' end  as EnvStatus,

'-999' as SID, '' as releaseid, '-999' as prodid, cd.id as leadid, 'C' as TypeData, (u1.fname + ' ' + u1.lname) as Coord, '' as SentToCL, '' as ARTIn, ecd.name as DocketName, ' ' as FileName, ecd.sheets as SheetNum, ecd.location as Location, em.code as DocketMailing, ecd.zone as DocketZone, ecd.Name as DocketUserName
, ect.Name as CoverType
, ISNULL(bt.Name,'') as BookingType , CAST(ISNULL(ers.IssueNum, '') as varchar(2) ) as IssueNo ,
'' as BindInstr , 
ISNULL(ecd.ArtNotes, '') as ArtNotes,
'' as DocketDrops , '' AS DocketType, 
'' as ArtApprovalForSolo  
from envelope_cover_order eco

left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
left join envelope_area ea on ea.id = ecoa.zoneid
left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Zone = ea.zone 
left join envelope_mailing em on em.id = eco.mailing_id
left join publications ps on ps.id = em.publicationid 
left join envelope_release_schedule ers on ers.mailing_id = eco.mailing_id and ers.campaign = ea.campaign AND ers.panel = ea.panel
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_cover eo on eo.ID = eco.cover_id
left join categories c on c.id = sh.category_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join users u on u.id = sh.assignedto
left join users u1 on sh.coordID = u1.id
left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID  and eds.id=(select max(id) from EnvelopeDocketStatus where  DocketID=ecd.DocketNum ) 
--and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
left join designOptions do on eco.designOpt_id = do.id
left join envelope_coverType ect on eco.coverType_id = ect.id
left join booking_types bt on ISNULL(eco.bookingType_id, 1) = bt.Id

where ea.zone is not null ";

            // The cover branch, TypeData 'C', reads envelope_cover_order rows whose area has a
            // zone. It finds the cover docket by mailing and zone and takes status from the latest
            // EnvelopeDocketStatus row for that docket. Its EnvStatus CASE has no Cancelled test.
            // apprcoversdocket may match several rows, so jira_table_id and jira_id are max()
            // values. TotalCirculations sums qty over cover orders whose approval row carries that
            // maximum jira_id. Page shows the cover name, and Diff and DueDate use the earliest
            // e_signoff_date.
            if (mailingList.Trim() != string.Empty)
            {
                // Covers use the same Month(em.date) and em.mailingyear filter as the
                // envelope-order branches, joined through eco.mailing_id.
                mailingcondstr = " and Month(em.date) in (" + ToIntList(mailingList) + ") and em.mailingyear = " + year.ToString() + " ";
            }
            else
            {
                // An empty month list keeps every cover mailing of the year.
                mailingcondstr = " and em.mailingyear = " + year.ToString() + " ";
            }
            // This text uses the @coordcondstr and @covdocketcondstr spellings. The approval token
            // follows the status exclusion and comes before GROUP BY. An EnvStatus worked case:
            // CreativeRevision 1 and Printing 1 with Approved NULL fail every production and
            // approval test. They reach ERROR, which catches revision or proof flags combined with
            // later-stage flags but no approval.
            cov_query_Str += @" @coordcondstr @repcondstr @mailingcondstr @campcondstr @panelcondstr @covdocketcondstr and ((eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) @covapprcondstr 
            group by CAST('MSE' + '-' + ea.campaign + '-' + ea.panel + '-' + FORMAT(em.date, 'MMM') + '-' + CAST(em.mailingyear AS varchar) AS varchar), do.Name, eco.subtotal, eco.qty,ea.panel,ps.shortname,u1.fname, u1.lname,ps.name, ecd.DocketNum, cd.artemail, cd.companyname, eo.Name, c.category, cl.statusName, cd.contactname, u.shortname,eco.datecreated,eco.datemod,eco.ModificationReason,eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.Printing, eds.SToPrint, eds.Apprtoprint, eds.mailed, eds.DelVer, cd.artphone, cd.address, cd.city, cd.province, cd.phone1, cd.fax, cd.email,cd.artname, cd.id, cd.postalcode, cd.clientstatus, eco.status, ea.campaign, ecd.sheets, ecd.location, em.code, ecd.zone, ecd.name, ers.mailing_date, ers.inserting_date, ers.IssueNum, cd.ARC,cd.Tier,bt.Name, (u.fname + ' ' + u.lname), ect.Name, ecd.ArtNotes";

            // This Replace must use the cover spelling @coordcondstr; the fragment itself is the
            // same one the other branches receive.
            cov_query_Str = cov_query_Str.Replace("@coordcondstr", coordcondstr);
            cov_query_Str = cov_query_Str.Replace("@repcondstr", repcondstr);
            cov_query_Str = cov_query_Str.Replace("@mailingcondstr", mailingcondstr);
            // With show_appr_index 0, a cover with no apprcoversdocket row passes, because its
            // appr.Approval is NULL.
            cov_query_Str = cov_query_Str.Replace("@covapprcondstr", apprcondstr);
            // covdocketfilter compares ecd.docketnum, the docket found by mailing and zone, and
            // falls back to the company name.
            cov_query_Str = cov_query_Str.Replace("@covdocketcondstr", covdocketfilter);
            // Campaign and panel narrow covers through the left-joined area row, so covers whose
            // area has no campaign drop out when camp is given.
            cov_query_Str = cov_query_Str.Replace("@campcondstr", camccondstr);
            cov_query_Str = cov_query_Str.Replace("@panelcondstr", panelcondstr);
           
            // SET DATEFIRST 1 makes Monday weekday 1 for everything evaluated in this batch.
            // FORMAT, Month and DATEDIFF by day, used directly here, do not depend on it. UNION
            // without ALL removes rows identical in every column, and result column names come
            // from the magazine SELECT. ORDER BY applies to the whole union: furthest due dates
            // come first, overdue rows with negative Diff follow, and NULL Diff rows come last
            // because SQL Server sorts NULL lowest.
            string final_qq_stringStr = @"SET DATEFIRST 1;" + mag_query_Str + " union " + insert_query_Str + " union " + other_insert_query_Str + " union " + cov_query_Str + " order by Diff Desc ";
                      
            DataTable result_table = new DataTable();
            // m_conn_str is the class's connection string. The connection is not opened here;
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again when done.
            SqlConnection SqlConn = new SqlConnection(m_conn_str);
            // CommandTimeout 0 makes the command wait without any time limit, so a slow union
            // blocks the caller until the server finishes.
            SqlCommand SqlCmd = new SqlCommand(final_qq_stringStr, SqlConn)
            {
                CommandTimeout = 0
            };
            // Both parameters are always added, even when empty. SQL references @campValue and
            // @panelValue only when the matching clause was spliced in. AddWithValue infers an
            // nvarchar type from the string.
            SqlCmd.Parameters.AddWithValue("@campValue", camp);
            SqlCmd.Parameters.AddWithValue("@panelValue", panel);
            // The adapter wraps the single command; the whole four-branch batch returns one result
            // set.
            SqlDataAdapter SqlDa = new SqlDataAdapter(SqlCmd);

            // Fill adds one column per result column, named as in the first SELECT. For example,
            // the company column is Companyname even though the envelope branches alias it
            // CompanyName.
            SqlDa.Fill(result_table);

            // The table holds rows of all four kinds, told apart by the TypeData value M, I, S or
            // C.
            return result_table;
        }
    }
}
