/*
 * Builds and runs SQL Server queries that return contacts as DataTables, filtered by sales stage
 * and by a numeric client-status group, and optionally by assigned rep, tag ids and free-text
 * search. Each method first turns st_gr into a WHERE fragment. It then picks a query by whether
 * stage is "P", which gives a grouped query with release and envelope-mailing aggregates, or
 * anything else, which gives a plain distinct join. Fragments are spliced into placeholder tokens
 * by string replacement before the command is built. Only @stage1 and @search12 are bound as real
 * parameters; every other token is text and must be replaced before execution, since SQL Server
 * would read a leftover one as an undeclared variable.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Returns contacts whose sales header has the given stage, narrowed by status group st_gr.
        /// Stage "P" uses the aggregated query joined to the latest sales header per contact; any
        /// other stage, including null, uses the plain join.
        /// </summary>
        public DataTable GetClients(string stage, int st_gr)
        {
            // Fragment appended after the stage test in the WHERE clause; it starts with ' and '
            // so it can follow directly, or stays empty to add no status filter.
            String st_gr_condition_str = "";

            // Group 1 keeps no status or status 1, 5–10 or 12, group 2 keeps 2, 3, 4 and 11, and
            // values 3 to 12 keep just that status. For example st_gr 2 gives ' and
            // cd.clientStatus in(2,3,4,11) ', so a status-3 contact shows under both group 2 and
            // group 3.
            if (st_gr == 1)
            {
                // The null test is needed because IN never matches NULL, so contacts without a
                // status would otherwise drop out of group 1.
                st_gr_condition_str = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            }
            else if (st_gr == 2)
            {
                st_gr_condition_str = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (st_gr == 3)
            {
                st_gr_condition_str = " and cd.clientStatus in(3) ";
            }
            else if (st_gr == 4)
            {
                st_gr_condition_str = " and cd.clientStatus in(4) ";
            }
            else if (st_gr == 5)
            {
                st_gr_condition_str = " and cd.clientStatus in(5) ";
            }
            else if (st_gr == 6)
            {
                st_gr_condition_str = " and cd.clientStatus in(6) ";
            }
            else if (st_gr == 7)
            {
                st_gr_condition_str = " and cd.clientStatus in(7) ";
            }
            else if (st_gr == 8)
            {
                st_gr_condition_str = " and cd.clientStatus in(8) ";
            }
            else if (st_gr == 9)
            {
                st_gr_condition_str = " and cd.clientStatus in(9) ";
            }
            else if (st_gr == 10)
            {
                st_gr_condition_str = " and cd.clientStatus in(10) ";
            }
            else if (st_gr == 11)
            {
                st_gr_condition_str = " and cd.clientStatus in(11) ";
            }
            else if (st_gr == 12)
            {
                st_gr_condition_str = " and cd.clientStatus in(12) ";
            }
            else
            {
                // Any other st_gr, such as 0 or a negative number, applies no status filter.
                st_gr_condition_str = "";
            }



            String sql_s = "";
            // Exact, case-sensitive comparison: only "P" takes the aggregated branch, while "p" or
            // null falls to the plain query.
            if (stage == "P")
            {
                // The salesheader join keeps only the header with the highest id for each contact.
                // Rows fan out over sales details, releases and envelope mailings, and the GROUP
                // BY over the contact columns collapses them again. MMY and MMM are separate
                // maxima of year and month; LastActivity joins them as text, with STR padding the
                // year to ten characters and the month trimmed. UUY instead builds one date per
                // row before taking the latest: month 7 becomes '07' and the day is fixed at '01'.
                sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, sour.display as SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct,\r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY\r\n\r\n                from contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id and sh.id = (select MAX(salesheader.id) as ddd from salesheader where cd.id = lead_id)  left join\r\n    users u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n\t\t\r\n\twhere   sh.stage = @stage1 @statgrcond group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, s.display,u.shortname, cl.display, sour.display, cd.ExternalReference,cd.Division, cd.Country, cd.customNum order by cd.companyname";
            }
            else
            {
              // Joins every sales header of the contact, not only the latest, and returns no
              // aggregates. DISTINCT removes identical rows, but a contact with several headers at
              // this stage that differ in dateassigned or rep still appears once per combination.
              sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n\twhere sh.stage = @stage1 @statgrcond order by cd.companyname";
            }


            DataTable table = new DataTable();
            // The using block disposes the connection even if the query throws.
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                // This is text substitution, not a parameter: the fragment comes only from the
                // fixed strings above, and the token must be gone before the command is created.
                sql_s = sql_s.Replace("@statgrcond", st_gr_condition_str);

                SqlCommand command = new SqlCommand(sql_s, conn);
                // A null stage is sent as an empty string, which matches only headers whose stage
                // is empty.
                command.Parameters.AddWithValue("@stage1", stage ?? string.Empty);

                // CloseConnection ties the connection to the reader, so closing the reader also
                // closes the connection.
                SqlDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                table.Load(reader);

                return table;

            }
        }

        /// <summary>
        /// Same as GetClients, but limited to headers assigned to rep that are marked active 'Y'.
        /// Both branches join every matching header rather than only the latest.
        /// </summary>
        public DataTable GetClientsByRep(string stage, int rep, int st_gr)
        {
            // Built the same way as in GetClients; the ladders must be kept in step for a status
            // group to mean the same in every view.
            String st_gr_condition_str = "";

            if (st_gr == 1)
            {
                st_gr_condition_str = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            }
            else if (st_gr == 2)
            {
                st_gr_condition_str = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (st_gr == 3)
            {
                st_gr_condition_str = " and cd.clientStatus in(3) ";
            }
            else if (st_gr == 4)
            {
                st_gr_condition_str = " and cd.clientStatus in(4) ";
            }
            else if (st_gr == 5)
            {
                st_gr_condition_str = " and cd.clientStatus in(5) ";
            }
            else if (st_gr == 6)
            {
                st_gr_condition_str = " and cd.clientStatus in(6) ";
            }
            else if (st_gr == 7)
            {
                st_gr_condition_str = " and cd.clientStatus in(7) ";
            }
            else if (st_gr == 8)
            {
                st_gr_condition_str = " and cd.clientStatus in(8) ";
            }
            else if (st_gr == 9)
            {
                st_gr_condition_str = " and cd.clientStatus in(9) ";
            }
            else if (st_gr == 10)
            {
                st_gr_condition_str = " and cd.clientStatus in(10) ";
            }
            else if (st_gr == 11)
            {
                st_gr_condition_str = " and cd.clientStatus in(11) ";
            }
            else if (st_gr == 12)
            {
                st_gr_condition_str = " and cd.clientStatus in(12) ";
            }
            else
            {
                st_gr_condition_str = "";
            }

            string sql_s = "";
            if (stage == "P")
            {
                // rep is concatenated as its integer text, so 42 gives 'assignedto = 42'.
                // CallInDisp and SourceDisp come from the header's LeadSourceDetailsName and
                // LeadSourceName, so those columns also appear in the GROUP BY. With no
                // latest-header limit, a contact with several active headers for this rep forms
                // one group per distinct dateassigned.
                sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName as SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct,\r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY\r\n\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n\tLEFT join source sour on sour.id = cd.leadsource\r\n    \r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id \r\n  \t\r\n\twhere assignedto = " + rep.ToString() + " and sh.stage = @stage1 @statgrcond and sh.active = 'Y' group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, s.display,u.shortname, sh.LeadSourceDetailsName, sh.LeadSourceName, cd.ExternalReference,cd.Division,cd.CustomNum, cd.Country order by cd.companyname";
            }
            else
            {
                // Here leadsourcedisplay and CallInDisp both come from the sales header's own name
                // columns rather than the source and call-in lookups.
                sql_s = "select distinct cd.*, sh.dateassigned, sh.LeadSourceName as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp \r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n\twhere assignedto = " + rep.ToString() + " and sh.stage = @stage1 @statgrcond and sh.active = 'Y' order by cd.companyname";
            }


            DataTable table = new DataTable();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                // The command captures the text when it is created, so the status fragment has to
                // be spliced in before SqlCommand is built.
                sql_s = sql_s.Replace("@statgrcond", st_gr_condition_str);

                SqlCommand command = new SqlCommand(sql_s, conn);
                command.Parameters.AddWithValue("@stage1", stage ?? string.Empty);

                SqlDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                table.Load(reader);



                return table;

            }
        }


        /// <summary>
        /// Searches contacts by stage. reps_ids and tag_fliter are comma-separated id lists, search
        /// is matched with LIKE against company name, contact name, address, city and province, and
        /// is_restrict requires a search of at least five characters for stage "P". All three
        /// strings are trimmed before use, so none may be null. Unlike the other methods this one
        /// fills the table through a SqlDataAdapter and can return null.
        /// </summary>
        public DataTable GetClientsSearch(String reps_ids, string stage, String search, Boolean is_restrict, int st_gr, string tag_fliter)
        {

            string repsidscondstr = "";

            // A blank list adds no rep filter; otherwise the list goes into an IN clause on
            // sh.assignedto.
            if (reps_ids.Trim() != string.Empty)
            {
                // The regex drops every character other than digits, commas, whitespace and
                // hyphens, so '3, 7x;9' becomes '3, 79'.
                repsidscondstr = " and sh.assignedto in (" + Regex.Replace(reps_ids, @"[^0-9,\s-]", "") + ") ";
            }

            string tagscondstr = "";

            if (tag_fliter.Trim() != string.Empty)
            {
                // Stripped the same way as the rep list. A contact qualifies if any one of its
                // tags is in the list.
                tagscondstr = " and t.ID in (" + Regex.Replace(tag_fliter, @"[^0-9,\s-]", "") + ") ";
            }

            string st_gr_condition_str = "";

            // Same status groups as the other two methods.
            if (st_gr == 1)
            {
                st_gr_condition_str = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            }
            else if (st_gr == 2)
            {
                st_gr_condition_str = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (st_gr == 3)
            {
                st_gr_condition_str = " and cd.clientStatus in(3) ";
            }
            else if (st_gr == 4)
            {
                st_gr_condition_str = " and cd.clientStatus in(4) ";
            }
            else if (st_gr == 5)
            {
                st_gr_condition_str = " and cd.clientStatus in(5) ";
            }
            else if (st_gr == 6)
            {
                st_gr_condition_str = " and cd.clientStatus in(6) ";
            }
            else if (st_gr == 7)
            {
                st_gr_condition_str = " and cd.clientStatus in(7) ";
            }
            else if (st_gr == 8)
            {
                st_gr_condition_str = " and cd.clientStatus in(8) ";
            }
            else if (st_gr == 9)
            {
                st_gr_condition_str = " and cd.clientStatus in(9) ";
            }
            else if (st_gr == 10)
            {
                st_gr_condition_str = " and cd.clientStatus in(10) ";
            }
            else if (st_gr == 11)
            {
                st_gr_condition_str = " and cd.clientStatus in(11) ";
            }
            else if (st_gr == 12)
            {
                st_gr_condition_str = " and cd.clientStatus in(12) ";
            }
            else
            {
                st_gr_condition_str = "";
            }


            DataTable table_output = new DataTable();

            // The connection is never opened here; SqlDataAdapter.Fill opens it for the call and
            // closes it again because it was closed beforehand.
            SqlConnection conn = new SqlConnection(m_conn_str);

            String sql_s = "";
            if (stage == "P")
            {
                // Applies only to stage "P" with is_restrict set. A blank search, or one under
                // five characters after trimming, returns null instead of a table; '  abcd ' trims
                // to four characters and yields null.
                if ((search.Trim() == string.Empty || search.Trim().Length<5) && is_restrict)
                {
                    return null;
                }

                // With no search text there are no LIKE conditions, so every contact at the stage
                // that passes the status, rep and tag filters is listed.
                if (search.Trim() == string.Empty)
                {
                    sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, sour.display as SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct,\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY\r\n\r\n\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id and sh.id = (select MAX(salesheader.id) as ddd from salesheader where cd.id = lead_id) left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\t\t\r\n\twhere sh.stage = @stage1 @statgrcond @repsidscondstr @tagcond group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, sour.display, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, s.display,u.shortname, cl.display, sour.display, cd.ExternalReference,cd.Division,cd.CustomNum, cd.Country order by cd.companyname";
                }
                else if(search.Contains("*"))
                {
                    // An asterisk switches to user-placed wildcards: each '*' becomes '%' and the
                    // text is matched as given. 'Smi*' therefore matches values starting with Smi,
                    // while text without '*' is matched anywhere inside the column.
                    search = search.Replace("*", "%");

                    // Adds the tag joins to the aggregated "P" query; a contact with several tags
                    // yields several rows until the GROUP BY collapses them.
                    sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, sour.display as SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct,\r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY\r\n\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id and sh.id = (select MAX(salesheader.id) as ddd from salesheader where cd.id = lead_id) left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n     \r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\t\t\r\n\twhere (cd.companyname like ('@search12') or cd.contactname like ('@search12') or cd.address like ('@search12') or cd.city like ('@search12') or cd.province like ('@search12')) and sh.stage = @stage1 @statgrcond @repsidscondstr @tagcond group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, s.display,u.shortname, cl.display, sour.display, cd.ExternalReference,cd.Division,cd.CustomNum , cd.Country order by cd.companyname";
                }
                else
                {
                    // Same as the wildcard query, except each LIKE pattern carries surrounding '%'
                    // marks that are rewritten below into a contains match.
                    sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp, sour.display as SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct,\r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY\r\n\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id and sh.id = (select MAX(salesheader.id) as ddd from salesheader where cd.id = lead_id) left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n    \r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n    \r\n\t\t\r\n\twhere (cd.companyname like ('%@search12%') or cd.contactname like ('%@search12%') or cd.address like ('%@search12%') or cd.city like ('%@search12%') or cd.province like ('%@search12%')) and sh.stage = @stage1 @statgrcond @repsidscondstr @tagcond group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, s.display,u.shortname, cl.display, sour.display, cd.ExternalReference,cd.Division,cd.CustomNum , cd.Country order by cd.companyname";
                }

            }
            else
            {

                // Non-"P" stages ignore is_restrict, so a search of any length is accepted.
                if (search.Trim() == string.Empty)
                {
                    // Plain join plus tags. No tag columns are selected, so DISTINCT collapses
                    // rows that differ only by tag.
                    sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp \r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\twhere sh.stage = @stage1 @statgrcond @repsidscondstr @tagcond order by cd.companyname";
                }
                else if (search.Contains("*"))
                {
                    search = search.Replace("*", "%");

                    // The LIKE patterns hold the quoted '@search12' token, which is turned into
                    // the bare parameter below.
                    sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp \r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n    \r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID     \r\n\r\n\twhere (cd.companyname like ('@search12') or cd.contactname like ('@search12') or cd.address like ('@search12') or cd.city like ('@search12') or cd.province like ('@search12')) and sh.stage = @stage1 @statgrcond @repsidscondstr @tagcond order by cd.companyname";
                }
                else
                {
                    sql_s = "select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp \r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID     \r\n\r\n\twhere (cd.companyname like ('%@search12%') or cd.contactname like ('%@search12%') or cd.address like ('%@search12%') or cd.city like ('%@search12%') or cd.province like ('%@search12%')) and sh.stage = @stage1 @statgrcond @repsidscondstr @tagcond order by cd.companyname";
                }


            }

            // Each fragment is either empty or starts with ' and ', so the WHERE clause stays
            // valid when a filter is absent.
            sql_s = sql_s.Replace("@statgrcond", st_gr_condition_str);
            sql_s = sql_s.Replace("@tagcond", tagscondstr);
            sql_s = sql_s.Replace("@repsidscondstr", repsidscondstr);
            // Rewrites ('%@search12%') as ('%' + @search12 + '%'), so search 'ace' matches any
            // value containing 'ace'. This keeps the search text out of the SQL text.
            sql_s = sql_s.Replace("'%@search12%'", "'%' + @search12 + '%'");
            // For the wildcard branch the quoted token becomes the bare parameter, whose value
            // already holds the '%' signs from the '*' replacement. Neither pattern is a substring
            // of the other, so the two replacements do not interfere.
            sql_s = sql_s.Replace("'@search12'", "@search12");

            // A CommandTimeout of 0 lets the command wait without limit instead of the default 30
            // seconds.
            SqlCommand command = new SqlCommand(sql_s, conn) { CommandTimeout = 0 };
            command.Parameters.AddWithValue("@stage1", stage ?? string.Empty);
            // search is bound untrimmed, so leading or trailing spaces take part in the LIKE
            // match. When the query has no LIKE conditions the parameter is sent but unused.
            command.Parameters.AddWithValue("@search12", search);

            SqlDataAdapter da = new SqlDataAdapter(command);

            da.Fill(table_output);

            // An empty table, not null, comes back when nothing matches; null comes only from the
            // length check above.
            return table_output;
        }
    }
}
