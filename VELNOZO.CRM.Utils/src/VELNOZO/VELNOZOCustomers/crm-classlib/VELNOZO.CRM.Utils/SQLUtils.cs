/*
 * Data-access helpers for a CRM database, each method building one SQL query, filling a DataTable
 * or DataSet through a SqlDataAdapter on a new SqlConnection from m_conn_str, then returning the
 * table, a count, an id list or DTOs. Supervisor reassignment (UpdateSupers) is the only write
 * path: it reloads each user row and saves the changed supervisorId through a SqlCommandBuilder.
 * The dashboard methods share a window running from the first day of the previous month to today,
 * and the transfer-candidate methods share a filter that drops eight listed status codes. No state
 * is shared between calls other than the connection string, and the adapter opens and closes each
 * connection itself.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Applies a batch of team changes: every entry flagged Removed == "Y" has its supervisor
        /// cleared, and every other entry gets SupervisorID as its supervisor. Each entry costs one
        /// select and one update round trip, with no transaction around the batch.
        /// </summary>
        public void UpdateSupers(List<NewTeamDTO> l)
        {
            // The match is exact, so "y", null or any other value puts the entry in the assignment
            // list below.
            List<NewTeamDTO> l_r = l.Where(p => p.Removed == "Y").ToList();

            List<NewTeamDTO> l_a = l.Where(p => p.Removed != "Y").ToList();

            // All clears run before any assignment. If an ID appears in both lists, it ends with
            // the supervisor from the later assignment.
            for (int i = 0; i < l_r.Count; i++)
            {
                InitSupers(l_r[i].ID);
            }

            for (int i = 0; i < l_a.Count; i++)
            {
                MakeNewTeams(l_a[i].ID, l_a[i].SupervisorID);
            }
        }

        /// <summary>
        /// Loads the single users row for id into a DataSet, sets supervisorId to DBNull, and
        /// writes it back with an UPDATE that the adapter generates.
        /// </summary>
        private void InitSupers(int id)
        {
            string q = "select * from users where id = " + id.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            DataSet ds = new DataSet();
            // Fill opens the connection if it is closed and closes it again afterwards, so no
            // explicit Open or Close is needed.
            da.Fill(ds, "users");

            // The builder is never read, but constructing it binds it to the adapter. That binding
            // is what lets da.Update generate the UPDATE from the select. It needs the users
            // select to return the table's key column.
            SqlCommandBuilder builder = new SqlCommandBuilder(da);

            // If no user has this id, Rows[0] throws before anything is written.
            ds.Tables["users"].Rows[0]["supervisorId"] = DBNull.Value;
            // Only rows whose state is Modified are sent, so this writes exactly the one changed
            // row.
            da.Update(ds, "users");
        }

        /// <summary>
        /// Same load, modify and save sequence as InitSupers, but it stores super_id instead of
        /// NULL in supervisorId.
        /// </summary>
        private void MakeNewTeams(int id, int super_id)
        {
            string q = "select * from users where id = " + id.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            DataSet ds = new DataSet();
            da.Fill(ds, "users");

            SqlCommandBuilder builder = new SqlCommandBuilder(da);

            ds.Tables["users"].Rows[0]["supervisorId"] = super_id;
            da.Update(ds, "users");
        }

        /// <summary>
        /// Returns monthly budget rows for active users matching mdiversion = 1, for one year and
        /// product. It can be narrowed to a comma-separated list of user ids and, when is_fr is
        /// set, to one division.
        /// </summary>
        public System.Data.DataTable GetUsersBudget(int year, int product, string reps_ids, bool is_fr, string div)
        {
            string fr_cond_str = "";

            // The condition text and the @div parameter added further down are both gated on
            // is_fr, so they must change together.
            if (is_fr)
            {
                fr_cond_str = " and u.user_division = @div ";
            }

            string user_cond_str = "";
            List<string> rep_id_list = new List<string>();
            // An empty or blank reps_ids means no user filter. A null reps_ids throws here on
            // Trim.
            if (reps_ids.Trim() != string.Empty)
            {
                rep_id_list = reps_ids.Split(',').Select(r => r.Trim()).ToList();
                // Each id gets its own numbered parameter. For example, "5, 7" yields " and u.id
                // in(@rep0, @rep1) ", and the loop below binds "5" to @rep0 and "7" to @rep1.
                user_cond_str = " and u.id in(" + string.Join(", ", rep_id_list.Select((r, idx) => "@rep" + idx.ToString())) + ") ";
            }


            // The right join keeps users with no budget rows. The "or ... is null" tests keep
            // those users, whose ub columns are all null, from being removed by the year and
            // product filters.
            string q = @"select u.id as IDU, u.fname + ' ' +  u.lname as REP, Year as Year, MONTH as Month, product, Budget as Budget, USER_ID as UID from users_budget ub
            right join users u on u.id = ub.user_id
            where u.mdiversion = 1 and u.active = 'Y' and  (ub.year = " + year.ToString() + " or ub.year is null) and (ub.product = " + product.ToString() + " or ub.product is null) @user_cond_str @frcondstr order by u.id, Month ";
            // The @user_cond_str and @frcondstr tokens are text markers swapped by string
            // replacement, not SQL parameters. An empty condition string simply removes the
            // marker.
            q = q.Replace("@user_cond_str", user_cond_str);
            q = q.Replace("@frcondstr", fr_cond_str);

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);
            if (is_fr)
            {
                cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            }
            // The index i here must match the idx used to build the @repN names above.
            for (int i = 0; i < rep_id_list.Count; i++)
            {
                cmd.Parameters.AddWithValue("@rep" + i.ToString(), rep_id_list[i]);
            }

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;

        }

        /// <summary>
        /// Returns the rep's active sales headers assigned between the first of last month and
        /// today, newest first, with company, contact, category, client status and lead-source
        /// names.
        /// </summary>
        public DataTable PopulateClientDashList(int user_id)
        {
            DateTime ddd = DateTime.Now;

            DateTime d2;

            // The start is the first day of the previous month. In March it is the first of
            // February of the same year. In January it falls back to the first of December of the
            // previous year, because month - 1 would be 0.
            if (ddd.Month != 1)
            {
                d2 = new DateTime(ddd.Year, ddd.Month - 1, 1);
            }
            else
            {
                d2 = new DateTime(ddd.Year - 1, 12, 1);
            }

            DateTime ed = ddd;

            // Both bounds are written as yyyy/MM/dd strings and inlined between quotes in the SQL
            // text, with no time part.
            string s_date = d2.ToString("yyyy/MM/dd");
            string e_date = ed.ToString("yyyy/MM/dd");

            // The left joins keep contacts without matches, but the WHERE tests on assignedto and
            // sh columns then drop any contact without a matching salesheader row.
            string q = @"select sh.stage, cd.id as lead_id, cd.companyname as companyname, cd.contactname as contact,  sh.dateassigned as dateassigned, categ.category as category, clstat.statusName as status, 
    sh.LeadSourceDetailsName as LeadSourceDetails, sh.LeadSourceName as LeadSource
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categories categ on categ.id = sh.category_id
	left join clientstatus clstat on clstat.statusId = cd.clientStatus
	  	
	where assignedto = " + user_id.ToString() + @" and sh.active = 'Y' and sh.dateassigned between '" + s_date + "' and '" + e_date + "' order by sh.dateassigned DESC";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }          

        /// <summary>
        /// Same query and date window as PopulateClientDashList, narrowed to headers in stage 'S'.
        /// </summary>
        public DataTable PopulateLeadsDashList(int user_id)
        {
            DateTime ddd = DateTime.Now;

            DateTime d2;

            if (ddd.Month != 1)
            {
                d2 = new DateTime(ddd.Year, ddd.Month - 1, 1);
            }
            else
            {
                d2 = new DateTime(ddd.Year - 1, 12, 1);
            }

            DateTime ed = ddd;

            string s_date = d2.ToString("yyyy/MM/dd");
            string e_date = ed.ToString("yyyy/MM/dd");

            // The aliases differ from PopulateClientDashList: LeadSourceDetailsName comes back as
            // LeadSource and LeadSourceName as LeadSourceGR, and there is no stage column. Callers
            // read these names.
            string q = @"select cd.id as lead_id, cd.companyname as companyname, cd.contactname as contact,  sh.dateassigned as dateassigned, categ.category as category, clstat.statusName as status, 
    sh.LeadSourceDetailsName as LeadSource, sh.LeadSourceName as LeadSourceGR
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categories categ on categ.id = sh.category_id
	left join clientstatus clstat on clstat.statusId = cd.clientStatus
	  	
	where assignedto = " + user_id.ToString() + @" and sh.stage = 'S' and sh.active = 'Y' and sh.dateassigned between '" + s_date + "' and '" + e_date + "' order by sh.dateassigned DESC";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns call-in leads for one rep in the fixed division value. These are leads whose
        /// contact was logged, or whose header was created, between the first of last month and
        /// today. It adds the first phone-call meeting and the latest note.
        /// </summary>
        public DataTable PopulateDashCallIn2(int user_id)
        {
            DateTime ddd = DateTime.Now;

            DateTime d2;

            if (ddd.Month != 1)
            {
                d2 = new DateTime(ddd.Year, ddd.Month - 1, 1);
            }
            else
            {
                d2 = new DateTime(ddd.Year - 1, 12, 1);
            }

            DateTime ed = ddd;

            string s_date = d2.ToString("yyyy/MM/dd");
            string e_date = ed.ToString("yyyy/MM/dd");

            // notes and LastD both come from the salenotes row with the highest seq_id for the
            // lead. The meeting join takes the lowest meeting id of type 'Phone Call' for that rep
            // and lead, so it adds at most one meeting per header.
            string q = @"select sh.dateassigned, cd.id, cd.datelogged, cd.companyname, cd.city,sh.stage, sh.leadsourceid, sh.leadsourcedetailsid,(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby,(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,cs.display, cd.contactname, cd.phone1, meet.id as meeting, meet.timedate as MeetDate, meet.probability as Prob, mres.Name as MeetResult, 
(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 where  s2.leadid = cd.id)) as notes, 
(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD  

from contactdetails cd 
inner join salesheader sh on sh.lead_id = cd.id 
inner join users u1 on u1.id = cd.loggedby 
left join users u2 on u2.id = sh.assignedto 
left join callinsource cs on cs.callin_id = sh.leadsourcedetailsid 
left join meetings meet on meet.userid = sh.assignedto and meet.leadid = sh.lead_id and meet.id = (select MIN(m1.id) from meetings m1 where m1.userid = sh.assignedto and m1.leadid = sh.lead_id and m1.type = 'Phone Call') 
left join MeetingsResult mres on mres.ID = meet.meetingresid 
where u2.user_division = 'VELNOZO' and (cd.datelogged between '@start_date' and '@end_date' or sh.date_created between '@start_date' and '@end_date') and u2.id in(@user_id_str) and sh.leadsourceid = 2 order by sh.dateassigned DESC";
            // The tokens sit inside quotes in the SQL, so these replacements inline the literal
            // dates and the user id as text.
            q = q.Replace("@start_date", s_date);
            q = q.Replace("@end_date", e_date);
            q = q.Replace("@user_id_str", user_id.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns one row per quote for the rep created between the first of last month and today,
        /// limited to stage ids 1 to 3. Subt is the sum of the quote's detail subtotals.
        /// </summary>
        public DataTable PopulateDashQoutes(int user_id)
        {
            DateTime ddd = DateTime.Now;

            DateTime d2;

            if (ddd.Month != 1)
            {
                d2 = new DateTime(ddd.Year, ddd.Month - 1, 1);
            }
            else
            {
                d2 = new DateTime(ddd.Year - 1, 12, 1);
            }

            DateTime ed = ddd;

            string s_date = d2.ToString("yyyy/MM/dd");
            string e_date = ed.ToString("yyyy/MM/dd");

            // Every non-aggregated select column appears in the GROUP BY, so adding a selected
            // column also needs a matching GROUP BY entry. Quotes whose active is NULL are
            // excluded too, since NULL <> 'N' is not true.
            string q = @"select q.active, q.add_terms, q.notes, q.stage_id, q.ID, q.date_created, q.date_modified, q.quote_name, q.probability, q.presentation_date, cd.companyname, sh.stage, q.closing_date,
sum(qd.subtotal) as Subt, qs.stage as qstage, sh.dateassigned, cd.id as lead_id
from quotes q
left join quote_stages qs on qs.ID = q.stage_id
left join salesheader sh on sh.id = q.header_id
left join users u on u.id = sh.assignedto
left join contactdetails cd on cd.id = sh.lead_id
left join quote_details qd on qd.quote_id = q.ID
where u.id = " + user_id.ToString() + @" and q.date_created between '@start_date' and '@end_date' and qs.ID in(1,2,3) and q.active <> 'N' group by q.date_created, q.date_modified, q.quote_name, q.probability, q.presentation_date, cd.companyname, sh.stage, q.id, q.closing_date, qs.stage, sh.dateassigned, cd.id, q.active, q.add_terms, q.notes, q.stage_id order by q.date_created, cd.companyname";
            // Same in-quote token replacement as PopulateDashCallIn2. The date window is computed
            // here as in the other dashboard methods.
            q = q.Replace("@start_date", s_date);
            q = q.Replace("@end_date", e_date);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns a single-row table whose SubT column holds the rep's salesdetails subtotal for
        /// the given entry-date range, counting only rows with a null or empty contractCanceled.
        /// </summary>
        public DataTable GetDashTotalMagazines(int user, string date_from, string date_to)
        {
            // isnull turns the SUM of no rows into 0, so the table always has one row with a
            // number.
            string q = @"select isnull(sum(sd.subtotal),0) as SubT from salesdetails sd
left join salesheader sh on sh.id = sd.salesheader_id
where sh.assignedto = @user_cond and sd.entry_date between @from_cond and @end_cond and (sd.contractCanceled is null or sd.contractCanceled = '')";
            // Only the user id is inlined. The dates stay real parameters, and replacing
            // @user_cond leaves @from_cond and @end_cond untouched because the names differ.
            q = q.Replace("@user_cond", user.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            // The dates are sent as strings for the server to convert in the BETWEEN. A null bound
            // is sent as the empty string.
            cmd.Parameters.AddWithValue("@from_cond", date_from ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_cond", date_to ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Sums envelope_order subtotals for the rep's stage 'P' headers in the date range,
        /// excluding eight listed status codes. It counts only orders with no envelope_order_area
        /// row for their order_num and mailing_id.
        /// </summary>
        public DataTable GetDashInsertionPO(int user, string date_from, string date_to)
        {
            // The filters match GetDashInsertion except NOT EXISTS versus EXISTS. Together the two
            // sums split the matching orders with no overlap.
            string q = @"select isnull(sum(eo.subtotal),0) as SubT from envelope_order eo
left join salesheader sh on sh.id = eo.header_id
where sh.assignedto = @user_cond and sh.stage = 'P' and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) 
and eo.date_created between @from_cond and @end_cond
and not exists 
(
    select 1 from envelope_order_area eoa where eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
)";
            q = q.Replace("@user_cond", user.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // A CommandTimeout of 0 lets this query run with no time limit. The other methods keep
            // the default.
            SqlCommand cmd = new SqlCommand(q, conn) { CommandTimeout = 0 };
            cmd.Parameters.AddWithValue("@from_cond", date_from ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_cond", date_to ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Counterpart of GetDashInsertionPO that sums only orders which do have a matching
        /// envelope_order_area row.
        /// </summary>
        public DataTable GetDashInsertion(int user, string date_from, string date_to)
        {
            string q = @"select isnull(sum(eo.subtotal),0) as SubT from envelope_order eo
left join salesheader sh on sh.id = eo.header_id
where sh.assignedto = @user_cond and sh.stage = 'P' and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) 
and eo.date_created between @from_cond and @end_cond
and exists 
(
    select 1 from envelope_order_area eoa where eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
)";
            q = q.Replace("@user_cond", user.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            cmd.Parameters.AddWithValue("@from_cond", date_from ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_cond", date_to ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Sums envelope_cover_order subtotals for the rep's headers created in the date range,
        /// counting only rows whose status is NULL or empty.
        /// </summary>
        public DataTable GetDashCovers(int user, string date_from, string date_to)
        {
            string q = @"select isnull(sum(subtotal),0)  as SubT from envelope_cover_order eco 
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
where eco.datecreated between @from_cond and @end_cond and sh.assignedto = @user_cond and ((eco.status is null) or (eco.status = ''))";
            q = q.Replace("@user_cond", user.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            cmd.Parameters.AddWithValue("@from_cond", date_from ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_cond", date_to ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Sums digital_order subtotals for the rep's headers in the date range, again only where
        /// status is NULL or empty. The result is one SubT row that defaults to 0.
        /// </summary>
        public DataTable GetDashDigital(int user, string date_from, string date_to)
        {
            string q = @"select isnull(sum(subtotal),0) as SubT from digital_order do
left join salesheader sh on sh.id = do.header_id
where do.date_created between @from_cond and @end_cond and ((do.status is null) or (do.status = '')) and sh.assignedto = @user_cond";
            q = q.Replace("@user_cond", user.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            cmd.Parameters.AddWithValue("@from_cond", date_from ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_cond", date_to ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Counts the rep's active stage 'S' headers with a contact, assigned between the first of
        /// last month and today.
        /// </summary>
        public int GetPipeLeads(int user_id)
        {
            DateTime ddd = DateTime.Now;

            DateTime d2;

            if (ddd.Month != 1)
            {
                d2 = new DateTime(ddd.Year, ddd.Month - 1, 1);
            }
            else
            {
                d2 = new DateTime(ddd.Year - 1, 12, 1);
            }

            DateTime ed = ddd;

            string s_date = d2.ToString("yyyy/MM/dd");
            string e_date = ed.ToString("yyyy/MM/dd");

            // COUNT(*) always yields exactly one row, so the Rows[0] read below cannot miss.
            string q = @"select COUNT(*) as QTY from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
where sh.assignedto = @user_cond and sh.dateassigned between '@from_cond' and '@end_cond' and sh.active = 'Y' and sh.stage = 'S'";
            q = q.Replace("@from_cond", s_date);
            q = q.Replace("@end_cond", e_date);
            q = q.Replace("@user_cond", user_id.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            // The count is read as text and parsed back into an int.
            return Convert.ToInt32(dt.Rows[0]["QTY"].ToString());
        }

        /// <summary>
        /// Counts the rep's stage 'S' headers assigned in the same window whose contact carries the
        /// fixed tag ID 6. Unlike GetPipeLeads, it does not test sh.active.
        /// </summary>
        public int GetPipeHPLeads(int user_id)
        {
            DateTime ddd = DateTime.Now;

            DateTime d2;

            if (ddd.Month != 1)
            {
                d2 = new DateTime(ddd.Year, ddd.Month - 1, 1);
            }
            else
            {
                d2 = new DateTime(ddd.Year - 1, 12, 1);
            }

            DateTime ed = ddd;

            string s_date = d2.ToString("yyyy/MM/dd");
            string e_date = ed.ToString("yyyy/MM/dd");

            // One row is counted per join match, so a contact with several such headers for the
            // rep is counted once per header.
            string q = @"select count(*) as QTY from contactdetails cd 
left join contactdetails_tag ct on ct.ContactID = cd.id
left join tags t on t.ID = ct.TagID
left join salesheader sh on sh.lead_id = cd.id
left join users u on u.id = sh.assignedto
where t.ID = 6 and sh.stage = 'S'  and sh.dateassigned between '@from_cond' and '@end_cond'  and sh.assignedto = @user_cond";
            q = q.Replace("@from_cond", s_date);
            q = q.Replace("@end_cond", e_date);
            q = q.Replace("@user_cond", user_id.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0]["QTY"].ToString());
        }

        /// <summary>
        /// Reports whether any envelope_print_order row other than the one with this id already
        /// uses run_number. Excluding the row's own id lets a record keep its number when saved
        /// again.
        /// </summary>
        public bool CheckDuplicateRunNumber(int id, string run_number)
        {
            string q = @"select COUNT(*) as Q from envelope_print_order where run_number = @run_number and ID <> " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            // A null run_number is compared as the empty string.
            cmd.Parameters.AddWithValue("@run_number", run_number ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            // The count comes back as text, and any value other than "0" returns true.
            if (dt.Rows[0]["Q"].ToString() == "0")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the active ReleaseStatus rows ordered by Status_ID.
        /// </summary>
        public DataTable GetMagStatuses()
        {
            string q = "select * from ReleaseStatus where active = 'Y' order by Status_ID";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns all users columns for the id. The table is empty when no row matches.
        /// </summary>
        public DataTable GetUsersDataByID(int id)
        {
            string q = "select * from users where id = " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns all contactdetails columns for the id. The table is empty when no row matches.
        /// </summary>
        public DataTable GetClientsDataByID(int id)
        {
            string q = "select * from contactdetails where id = " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns all meetings columns for the id. The table is empty when no row matches.
        /// </summary>
        public DataTable GetMettingDataById(int id)
        {
            string q = "select * from meetings where id = " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists the active releases of one publication and mailing year whose mailing group is
        /// active, mapping each row to a ReleaseDto of division and release id.
        /// </summary>
        public List<ReleaseDto> GetMailingDivision(int year, int publicationId)
        {
            // The WHERE test on mg.mailingActive drops releases with no matching mailinggroup,
            // even though the join is a left join.
            string q = @"select mt.division, rs.id from releaseschedule rs
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup
where rs.active = 'Y' and rs.publication_id = " + publicationId.ToString() + " and mg.mailingActive = 'Y' and rs.mailingYear = " + year.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);
            List<ReleaseDto> l = new List<ReleaseDto>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ReleaseDto r = new ReleaseDto();
                // DataTable column lookup falls back to a case-insensitive match, so "Division"
                // finds the division column. A NULL division becomes the empty string.
                r.Division = dt.Rows[i]["Division"].ToString();
                r.ReleaseId = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                l.Add(r);
            }

            return l;
        }

        public DataTable GetReleaseListByYearAndPblicationFR(int year, int publicationId, string div)
        {
            string q = @"select mt.division, rs.id, mg.mailingName, rs.displaycode, rs.circulation  from releaseschedule rs
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup
where mt.Division = @div and  rs.active = 'Y' and rs.publication_id = " + publicationId.ToString() + " and mg.mailingActive = 'Y' and rs.mailingYear = " + year.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns the lead's attachment metadata, oldest first, with the creating and modifying
        /// users' full names and the company name.
        /// </summary>
        public DataTable GetAttachments(int lead_id)
        {
            string q = @"select atth.id, atth.contactdetails_id, atth.user_id, atth.date_created,atth.attachment_id, atth.content_type, atth.user_id_mod, atth.date_modified, atth.description, u1.fname + ' ' + u1.lname as enteredby, u2.fname + ' ' + u2.lname as modifiedby, cd.companyname from contactdetails_attachments atth
           left join contactdetails cd on cd.id = atth.contactdetails_id
           left join users u1 on u1.id = atth.user_id
           left join users u2 on u2.id = atth.user_id_mod where atth.contactdetails_id = " + lead_id.ToString() + " order by atth.date_created";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the id of the salesheader linking this lead to this rep. It throws when none
        /// exists. With several matches and no ORDER BY, which id is read first is not fixed.
        /// </summary>
        public int GetSalesheaderByLeadAndAssign(int lead_id, int rep_id)
        {
            string q = @"select id from salesheader where lead_id = " + lead_id.ToString() + " and assignedto = " + rep_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(q, conn));
            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0]["id"].ToString());
        }

        /// <summary>
        /// Collects ids of the header's envelope cover orders whose mailing date is later than
        /// oper_date, excluding eight listed status codes. NULL status passes through the OR
        /// branch.
        /// </summary>
        public List<int> GetCovSalesDetailsTransfersCandidates(int salesheader_id, string oper_date)
        {
            string q = @"select em.code, eco.id as sales_id from envelope_cover_order eco
left join envelope_mailing em on em.id = eco.mailing_id
where em.date > @date_cond_str and eco.header = " + salesheader_id.ToString() + " and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            // oper_date travels as a string that the server converts for the comparison with
            // em.date. Null is sent as the empty string.
            cmd.Parameters.AddWithValue("@date_cond_str", oper_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            List<int> l = new List<int>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                l.Add(Convert.ToInt32(dt.Rows[i]["sales_id"].ToString()));
            }

            return l;
        }

        /// <summary>
        /// Same as GetCovSalesDetailsTransfersCandidates but for envelope_order rows, which
        /// reference the header through header_id instead of header.
        /// </summary>
        public List<int> GetEnvSalesDetailsTransfersCandidates(int salesheader_id, string oper_date)
        {
            string q = @"select em.code, eo.id as sales_id from envelope_order eo
left join envelope_mailing em on em.id = eo.mailing_id
where em.date > @date_cond_str and header_id = " + salesheader_id.ToString() + " and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            cmd.Parameters.AddWithValue("@date_cond_str", oper_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            List<int> l = new List<int>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                l.Add(Convert.ToInt32(dt.Rows[i]["sales_id"].ToString()));
            }

            return l;
        }

        /// <summary>
        /// Collects ids of the header's magazine sales details whose release month starts after
        /// oper_date, excluding eight listed contractCanceled codes while keeping NULL and other
        /// values.
        /// </summary>
        public List<int> GetMagSalesDetailsTransfersCandidates(int salesheader_id, string oper_date)
        {
            // The release date is built as year, two-digit month and '01'. RIGHT('0' + month, 2)
            // pads month 7 to '07' and leaves 11 as '11', giving an eight-digit string that casts
            // to DATETIME.
            string q = @"select distinct sh.lead_id, sd.id as sales_id, sd.release_id, sd.salesheader_id, rs.displaycode from salesdetails sd
left join releaseschedule rs on rs.id = sd.release_id
left join salesheader sh on sh.id = sd.salesheader_id
where CAST(CAST(rs.mailingYear AS VARCHAR(4)) + RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) + '01'  AS DATETIME) > @date_cond_str and sd.salesheader_id = " + salesheader_id.ToString() + " and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null)";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q, conn);
            cmd.Parameters.AddWithValue("@date_cond_str", oper_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            List<int> l = new List<int>();

            // DISTINCT is applied to the whole selected row, so the returned ids are not
            // deduplicated on their own.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                l.Add(Convert.ToInt32(dt.Rows[i]["sales_id"].ToString()));
            }

            return l;
        }
    }
}
