/*
 * Loads lists of client contacts into DataTables, either for one assigned rep or for a filtered
 * search across reps, tags, lead sources, status groups, free text and a logged-date range. Each
 * row carries the contact with its sales header, assigned user, coordinator, category and lead
 * source details. Both methods build SQL text from a template whose placeholder tokens, such as
 * @statgrcond, @lastactivities and @lastorders, are swapped for condition fragments and correlated
 * subqueries with String.Replace. @stage, and in the search also @search, stay in the text as real
 * command parameters. Each row also gets two computed columns: UUY, the latest activity date, and
 * LastOrder, the latest order date for that contact. Each call builds a fresh SqlConnection from
 * m_conn_str and lets SqlDataAdapter.Fill open and close it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace VELNOZO.CRM.Utils
{
    /// <summary>
    /// This is the class providing all the SQL queries.
    /// </summary>
    public partial class SQLUtils
    {

        /// <summary>
        /// Returns one row per distinct contact whose active sales header is assigned to rep and
        /// sits in the given stage, ordered by company name. st_gr picks a client status filter,
        /// and stage "P" selects a wider column set than other stages.
        /// </summary>
        public DataTable GetClientsByRepNew(string stage, int rep, int st_gr)
        {
            // statgrcond is a SQL fragment starting with " and" that goes after the stage test in
            // the WHERE clause; an empty string means no status filter.
            string statgrcond = "";
            // Group 1 keeps contacts with no status or with statuses 1, 5, 6, 7, 8, 9, 10 and 12,
            // and group 2 keeps 2, 3, 4 and 11. Values 3 through 12 each filter on exactly that
            // one status, so for example st_gr 3 returns a subset of st_gr 2.
            if (st_gr == 1)
            {
                // The "is null" test is needed because an IN list never matches a NULL status, so
                // contacts without a status would otherwise drop out of group 1.
                statgrcond = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            }
            else if (st_gr == 2)
            {
                statgrcond = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (st_gr == 3)
            {
                statgrcond = " and cd.clientStatus in(3) ";

            }
            else if (st_gr == 4)
            {
                statgrcond = " and cd.clientStatus in(4) ";
            }
            else if (st_gr == 5)
            {
                statgrcond = " and cd.clientStatus in(5) ";
            }
            else if (st_gr == 6)
            {
                statgrcond = " and cd.clientStatus in(6) ";
            }
            else if (st_gr == 7)
            {
                statgrcond = " and cd.clientStatus in(7) ";
            }
            else if (st_gr == 8)
            {
                statgrcond = " and cd.clientStatus in(8) ";
            }
            else if (st_gr == 9)
            {
                statgrcond = " and cd.clientStatus in(9) ";
            }
            else if (st_gr == 10)
            {
                statgrcond = " and cd.clientStatus in(10) ";
            }
            else if (st_gr == 11)
            {
                statgrcond = " and cd.clientStatus in(11) ";
            }
            else if (st_gr == 12)
            {
                statgrcond = " and cd.clientStatus in(12) ";
            }
            else
            {
                // Any st_gr outside 1 to 12, including 0 or a negative value, leaves the status
                // unfiltered.
                statgrcond = "";
            }
            // The table starts empty, so a query that finds no rows returns an empty table rather
            // than null.
            DataTable datatable = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);

            // Both branches below replace this value with a SELECT chosen by stage. "P" adds
            // SourceDisp and the source alias sour and reads leadsourcedisplay from the source
            // table; other stages take leadsourcedisplay from sh.LeadSourceName. rep is
            // concatenated into the text as a number rather than passed as a parameter.
            string repactivitycond = "and (cd.clientStatus is null or cd.clientStatus in(1,2,5,6,7,8,9,10))";

            //#region Get last Activity date================================================
            string lastactivities = @"(
    SELECT MAX(dt) FROM (
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id 
            ) as dt
) as UUY";
            //#endregion

            //#region Get Last order date ======================
            string lastorders = @"(
    SELECT MAX(dt) FROM (
            SELECT MAX(
                CAST(
                    CAST(rs.mailingYear AS CHAR(4)) +
                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
                AS DATE)
            ) as dt FROM salesheader sh2
            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id
            left join releaseschedule rs on rs.id = sd.release_id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_order eo on eo.header_id=sh2.id
            left join envelope_mailing em on eo.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_cover_order eco on eco.header=sh2.id
            left join envelope_mailing em on eco.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)
            
            
            UNION ALL
            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2
            left join digital_order do on do.header_id=sh2.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)
            
            
    ) as dt
) as LastOrder
";
            //#endregion


            if (stage == "P")
                repactivitycond = "select distinct cd.*, " + @"u1.shortname as coord, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName as SourceDisp,
@lastactivities,@lastorders

	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid --left join
	--salesdetails sd on sd.salesheader_id = sh.id left join
	--releaseschedule rs on rs.id = sd.release_id 
	LEFT join source sour on sour.id = cd.leadsource
    left join users u1 on u1.id = sh.coordID
    
    --left join envelope_order eo on eo.header_id = sh.id
    --left join envelope_mailing em on em.id = eo.mailing_id 
  	
	where assignedto = " + rep + " and sh.stage = @stage @statgrcond and sh.active = 'Y' order by cd.companyname";
            else repactivitycond = @"select distinct cd.*, u1.shortname as coord,  sh.dateassigned, sh.LeadSourceName as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, @lastactivities,@lastorders
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid
    left join users u1 on u1.id = sh.coordID
	where assignedto = " + rep + " and sh.stage = @stage @statgrcond and sh.active = 'Y' order by cd.companyname";

            // The lastactivities subquery is correlated on cd.id. It returns the later of the
            // newest active meeting date and the newest sale note logged date, as column UUY. A
            // side with no rows yields a NULL MAX, which the outer MAX over the UNION ALL ignores.
            repactivitycond = repactivitycond.Replace("@statgrcond", statgrcond);
            repactivitycond = repactivitycond.Replace("@lastactivities", lastactivities);
            // lastorders returns, as LastOrder, the latest of four dates per contact: print
            // release month, envelope mailing date, envelope cover mailing date and digital order
            // month. The release month is built as an eight-digit yyyymmdd string from the year
            // and the two-digit padded month, with day fixed at 01, then cast to DATE. Each source
            // skips rows whose status is C, P, L, Q, A, R, S or D and keeps NULL status; the
            // column is NULL when no source has a date.
            repactivitycond = repactivitycond.Replace("@lastorders", lastorders);

            // The command text now holds only @stage as a parameter marker.
            SqlCommand myCommand = new SqlCommand(repactivitycond, myConnection);
            // A null stage is sent as an empty string, and because null is not "P" it also took
            // the non-P template.
            myCommand.Parameters.AddWithValue("@stage", stage ?? string.Empty);
            // A CommandTimeout of 0 lets the command run with no time limit.
            myCommand.CommandTimeout = 0;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            myCommand.CommandTimeout = 0;
            // Fill opens the connection if it is closed, runs the query and adds columns from the
            // result set, including UUY and LastOrder. It then closes the connection it opened.
            myDataAdapter.Fill(datatable);

            return datatable;
        }

        /// <summary>
        ///  Search query, with all filters applied.
        /// </summary>
        public DataTable GetClientsSearchNew(string reps_ids, string stage, string search, bool is_restrict, int st_gr, string tag_fliter, string leadsource_ids, string leadsourcedetail_ids, bool adminRole = false, bool blnDateRange = false, DateTime? startDate = null, DateTime? endDate = null)
        {
            // Searches across all reps and returns distinct contacts with active sales headers in
            // the given stage. Optional filters cover rep ids, tag ids, status group, lead source
            // and lead source detail ids, free text and a logged-date window. It returns null only
            // when stage is "P", is_restrict is true and the trimmed search is shorter than five
            // characters; otherwise it returns a filled, possibly empty, DataTable. reps_ids,
            // tag_fliter and search must not be null, because Trim is called on them.
            string repscond = "";
            if (reps_ids.Trim() != string.Empty)
            {
                // The id string goes through ToIdList and is spliced into an IN list on
                // sh.assignedto; a blank or whitespace-only reps_ids adds no rep filter.
                repscond = " and sh.assignedto in (" + ToIdList(reps_ids) + ") ";
            }
            string tagcond = "";
            if (tag_fliter.Trim() != string.Empty)
            {
                // Tag ids filter on t.ID through the contactdetails_tag and Tags joins. A contact
                // with several tags can match through any one of them, and DISTINCT folds the
                // repeated rows, since no tag column is selected.
                tagcond = " and t.ID in (" + ToIdList(tag_fliter) + ") ";
            }

            // Here statgrcond also carries the active test, the status group and the lead source
            // filters, so it collects every " and" fragment except those for reps, tags and dates.
            string statgrcond = " ";
            statgrcond += " and sh.active='Y' ";
            // Group 1 is every contact whose status is NULL or outside 2, 3, 4, 7, 11, 13, 24 and
            // 25, and group 2 is exactly that set, so the two groups split all contacts. Values 4,
            // 7, 8, 24 and 25 each pick one status, and any other value, such as 3 or 0, leaves
            // the status unfiltered.
            if (st_gr == 1)
            {
                statgrcond += " and (cd.clientStatus is null or cd.clientStatus not in(2,3,4,7,11,13,24,25)) "; // clients
            }
            else if (st_gr == 2)
            {
                statgrcond += " and cd.clientStatus in(2,3,4,7,11,13,24,25) ";//prospect
            }
            else if (st_gr == 4)
            {
                statgrcond += " and cd.clientStatus in(4) ";//hot
            }
            else if (st_gr == 7)
            {
                statgrcond += " and cd.clientStatus in(7) ";//maybe
            }
            else if (st_gr == 8)
            {
                statgrcond += " and cd.clientStatus in(8) ";//lb
            }
            else if (st_gr == 24)
            {
                statgrcond += " and cd.clientStatus in(24) ";//lead
            }
            else if (st_gr == 25)
            {
                statgrcond += " and cd.clientStatus in(25) "; // no addresses
            }

            /*Lead Source filter  */
            if (leadsource_ids != null && leadsource_ids != "")
            {

                // Only null or an empty string skips this filter; a whitespace-only value is still
                // passed to ToIdList.
                statgrcond = statgrcond + " and cd.leadsource in (" + ToIdList(leadsource_ids) + ") ";

            }

            /*Lead Source Detail filter  */
            if (leadsourcedetail_ids != null && leadsourcedetail_ids != "")
            {
                // Lead source detail ids are matched against cd.callinsourceid, using the same
                // null-or-empty check as the lead source filter.
                statgrcond = statgrcond + " and cd.callinsourceid in (" + ToIdList(leadsourcedetail_ids) + ") ";

            }

            DataTable datatable = new DataTable();

            string dateRangeCond = "";
            // The window applies only when blnDateRange is set and both dates are given; a missing
            // date drops the filter without any error.
            if (blnDateRange && startDate != null && endDate != null)
            {
                // Dates are written as invariant ISO 8601 literals with milliseconds, which SQL
                // Server reads the same way under any language or date format setting. The upper
                // bound is endDate plus one day, inclusive. An end date at midnight therefore
                // covers everything logged during that day, and also a row stamped exactly at the
                // next midnight.
                dateRangeCond = dateRangeCond + " and cd.datelogged >= '" + startDate.Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' and  cd.datelogged <= '" + endDate.Value.AddDays(1).ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "' ";
            }
            else
            {
                dateRangeCond = "";
            }

            SqlConnection myConnection = new SqlConnection(m_conn_str);

            string repactivitycond = "";

            // This is the same correlated last-activity subquery as in GetClientsByRepNew, giving
            // UUY. The lastorders text that follows matches the one there, except that its
            // release-schedule branch does not exclude status A. A release with contractCanceled
            // 'A' therefore still counts toward LastOrder here.
            string lastactivities = @"(
    SELECT MAX(dt) FROM (
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id 
            ) as dt
) as UUY";

            //#region Get Last order date ======================
            string lastorders = @"(
    SELECT MAX(dt) FROM (
            SELECT MAX(
                CAST(
                    CAST(rs.mailingYear AS CHAR(4)) +
                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
                AS DATE)
            ) as dt FROM salesheader sh2
            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id
            left join releaseschedule rs on rs.id = sd.release_id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_order eo on eo.header_id=sh2.id
            left join envelope_mailing em on eo.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_cover_order eco on eco.header=sh2.id
            left join envelope_mailing em on eco.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)
            
            
            UNION ALL
            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2
            left join digital_order do on do.header_id=sh2.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)
            
            
    ) as dt
) as LastOrder ";


            // Stage "P" templates select SourceDisp and read CallInDisp from
            // sh.LeadSourceDetailsName. Other stages read CallInDisp from the callinsource display
            // and have no SourceDisp column.
            if (stage == "P")
            {

                // The length test uses the trimmed text: under is_restrict, "abcd" (4 characters)
                // returns null while "abcde" (5) runs. With is_restrict false, an empty search
                // lists everything in the stage.
                if ((search.Trim() == string.Empty  || search.Trim().Length < 5) && is_restrict)
                {
                    // Callers must treat null as "search not run", which differs from an empty
                    // table.
                    return null;
                }

                // A blank search drops the text condition entirely; @search is still added as a
                // parameter below, but this query does not reference it.
                if (search.Trim() == string.Empty)
                {
                    repactivitycond = @"select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName As SourceDisp,
                    --cl.display as CallInDisp, sour.display as SourceDisp,
@lastactivities,@lastorders


	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid --left join
	--salesdetails sd on sd.salesheader_id = sh.id left join
	--releaseschedule rs on rs.id = sd.release_id 
    LEFT join source sour on sour.id = cd.leadsource

    left join users u1 on u1.id = sh.coordID

    --left join envelope_order eo on eo.header_id = sh.id
    --left join envelope_mailing em on em.id = eo.mailing_id

    left join contactdetails_tag ct on ct.ContactID = cd.id
    left join Tags t on ct.TagID = t.ID
		
	where sh.active='Y' and sh.stage = @stage @statgrcond @repsidscondstr @tagcond  @dateRangeCond order by cd.companyname";
                }
                else if (search.Contains("*"))
                {
                   
                    // A search containing "*" is used as the user's own LIKE pattern, with each
                    // "*" turned into "%". For example, "Smi*" becomes "Smi%" and matches only
                    // values starting with Smi, because no "%" is added around it.
                    search = search.Replace("*", "%");
                    // The pattern must match at least one of company name, contact name, address,
                    // city or province.
                    repactivitycond = @"select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName As SourceDisp,
                        --cl.display as CallInDisp, sour.display as SourceDisp,  

@lastactivities,@lastorders

	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid left join
	--salesdetails sd on sd.salesheader_id = sh.id --left join
	--releaseschedule rs on rs.id = sd.release_id 
    source sour on sour.id = cd.leadsource

    --left join envelope_order eo on eo.header_id = sh.id
    --left join envelope_mailing em on em.id = eo.mailing_id
     
    left join contactdetails_tag ct on ct.ContactID = cd.id
    left join Tags t on ct.TagID = t.ID
    left join users u1 on u1.id = sh.coordID
		
	where (cd.companyname like (@search) or cd.contactname like (@search) or cd.address like (@search) or cd.city like (@search) or cd.province like (@search)) and sh.active='Y' and sh.stage = @stage @statgrcond @repsidscondstr @tagcond @dateRangeCond order by cd.companyname";
                }
                else
                {

                    // Without "*", the text is wrapped in "%" so it matches anywhere: "Smith"
                    // becomes "%Smith%". The untrimmed search is used, so leading or trailing
                    // spaces stay part of the pattern.
                    search = "%" + search + "%";
                    repactivitycond = @"select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName As SourceDisp,
                        --cl.display as CallInDisp, sour.display as SourceDisp,  

@lastactivities,@lastorders

	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid --left join
	--salesdetails sd on sd.salesheader_id = sh.id left join
	--releaseschedule rs on rs.id = sd.release_id 
    LEFT join source sour on sour.id = cd.leadsource
    left join users u1 on u1.id = sh.coordID

    --left join envelope_order eo on eo.header_id = sh.id
    --left join envelope_mailing em on em.id = eo.mailing_id
    
    left join contactdetails_tag ct on ct.ContactID = cd.id
    left join Tags t on ct.TagID = t.ID

    
		
	where (cd.companyname like (@search) or cd.contactname like (@search) or cd.address like (@search) or cd.city like (@search) or cd.province like (@search)) and sh.active='Y' and sh.stage = @stage @statgrcond @repsidscondstr @tagcond @dateRangeCond order by cd.companyname";
                }
            }
            else
            {
                // Non-"P" stages skip the is_restrict check, so a short or empty search here
                // always runs.
                if (search.Trim() == string.Empty)
                {

                    repactivitycond = @"select distinct cd.*, u1.shortname as coord , sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, 
                    @lastactivities,@lastorders 
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid

    left join contactdetails_tag ct on ct.ContactID = cd.id
    left join Tags t on ct.TagID = t.ID
    left join users u1 on u1.id = sh.coordID

	where sh.active='Y' and sh.stage = @stage @statgrcond @repsidscondstr @tagcond @dateRangeCond order by cd.companyname";
                }
                else if (search.Contains("*"))
                {
                    // The same wildcard rule applies as in the "P" branch: "*" becomes "%" with
                    // nothing added around it.
                    search = search.Replace("*", "%");
                    repactivitycond = @"select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, @lastactivities, @lastorders
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid
    
    left join contactdetails_tag ct on ct.ContactID = cd.id
    left join Tags t on ct.TagID = t.ID     
    left join users u1 on u1.id = sh.coordID

	where (cd.companyname like (@search) or cd.contactname like (@search) or cd.address like (@search) or cd.city like (@search) or cd.province like (@search)) and sh.active='Y' and sh.stage = @stage @statgrcond @repsidscondstr @tagcond @dateRangeCond order by cd.companyname";
                }
                else
                {

                    // This is the same contains match as in the "P" branch.
                    search = "%" + search + "%";
                    repactivitycond = @"select distinct cd.*, u1.shortname as coord,  sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, @lastactivities, @lastorders 
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid

    left join contactdetails_tag ct on ct.ContactID = cd.id
    left join Tags t on ct.TagID = t.ID     
    left join users u1 on u1.id = sh.coordID

	where (cd.companyname like (@search) or cd.contactname like (@search) or cd.address like (@search) or cd.city like (@search) or cd.province like (@search)) and sh.active='Y' and sh.stage = @stage @statgrcond @repsidscondstr @tagcond @dateRangeCond order by cd.companyname";

                }
            }

            // Each token is replaced by plain text, so each fragment must start with " and" or be
            // empty; an empty fragment just leaves spaces. @stage and @search stay in place for
            // the parameters added below.
            repactivitycond = repactivitycond.Replace("@statgrcond", statgrcond);
            repactivitycond = repactivitycond.Replace("@tagcond", tagcond);
            repactivitycond = repactivitycond.Replace("@repsidscondstr", repscond);
            repactivitycond = repactivitycond.Replace("@lastactivities", lastactivities);
            repactivitycond = repactivitycond.Replace("@lastorders", lastorders);
            // The date fragment carries its own quoted literals, because the dates are not passed
            // as parameters.
            repactivitycond = repactivitycond.Replace("@dateRangeCond", dateRangeCond);
            SqlCommand myCommand = new SqlCommand(repactivitycond, myConnection);
            myCommand.Parameters.AddWithValue("@stage", stage ?? string.Empty);
            // At this point search holds the final LIKE pattern, including any "%" added above.
            myCommand.Parameters.AddWithValue("@search", search);
            // A CommandTimeout of 0 means no time limit.
            myCommand.CommandTimeout = 0;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            myCommand.CommandTimeout = 0;
            // As in GetClientsByRepNew, Fill opens the connection if needed, loads the rows and
            // closes it again.
            myDataAdapter.Fill(datatable);
            return datatable;
        }
    }
}
