/*
 * Builds T-SQL text by substituting values into templates and runs it through ADO.NET for two
 * jobs: telemarketing lead and sale reports, and the copying of release schedules, areas and their
 * sales. The reports use two database tables, summarytemptable and detailstemptable, which are
 * created by SELECT INTO and then read back, so the calls have a fixed order.
 * MakeTelemarketingPercentRep1 drops both tables and rebuilds the summary.
 * MakeTelemarketingPercentRep2 then creates and fills the details, and
 * MakeTeleDetailsTableForManagement reads them. The schedule methods copy rows between years,
 * sub-zones and split releases through executeSql, querySql and executeScalar, after putting text
 * through EscapeSqlText and id lists through ToIdList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Creates summarytemptable with one row per active user and two counts. lead counts leads
        /// whose newest sales header is assigned to that user at stage 'S' with dateassigned in
        /// range. sold counts leads whose newest header is at stage 'P' with clientdate in range.
        /// Only active headers and contacts with clientStatus 1 are counted. SELECT INTO fails if
        /// the table already exists, so it has to be dropped first. sources_str and
        /// source_details_str can narrow both counts.
        /// </summary>
        private void MakeSumTempTableSales(string start_date, string end_date, string sources_str, string source_details_str, string selected_reps)
        {
            string rep_cond = "";
            // selected_reps must be non-null because Trim is called on it. Empty or whitespace
            // text gives every active user a row.
            if (selected_reps.Trim() == string.Empty)
            {
                rep_cond = "";
            }
            else
            {
                // Here the rep filter limits which users get a row (u.id). MakeSumTempTable
                // instead filters on the rep each header is assigned to.
                rep_cond = " and u.id in(" + ToIdList(selected_reps) + ") ";
            }

            string query = "";
            // An empty source list selects the query with no source filter. Any other value
            // selects the query that adds leadsourceid IN (...) to both counts.
            if (sources_str.Trim() == string.Empty)
            {
                // Each count uses only the header with the highest id for each lead (the
                // max(sh5.id) subquery), so a lead is counted once at most. For example, a lead
                // with header 10 at stage 'S' and header 14 at stage 'P' is judged by header 14
                // alone and can appear only in sold.
                query = @"select u.id, u.fname, u.lname,
( select count(*)
	from contactdetails cd
	left outer join salesheader sh4 on cd.id = sh4.lead_id
	--where CONVERT(varchar(10),sh4.dateassigned,111) between '@startdate' and '@enddate' 
    where sh4.dateassigned between '@startdate' and '@enddate' 
   and sh4.active='Y' --AND cd.active='Y' 
	and sh4.id = (select max(sh5.id) from salesheader sh5 where cd.id = sh5.lead_id)
	and sh4.assignedto = u.id and cd.clientStatus = 1 
	and sh4.stage = 'S' 
) as lead,
( select count(*)
	from contactdetails cd2
	left outer join salesheader sh2 on cd2.id = sh2.lead_id
	--where CONVERT(varchar(10),clientdate,111) between '@startdate' and '@enddate'
    where clientdate between '@startdate' and '@enddate' 
    and sh2.active='Y' --AND cd.active='Y' 
	and sh2.id = (select max(sh3.id) from salesheader sh3 where cd2.id = sh3.lead_id)
	and sh2.assignedto = u.id and cd2.clientStatus = 1 
	and sh2.stage = 'P'
) as sold
into summarytemptable
from users u
where u.active = 'Y' @repscond order by lname asc ";
                // The dates go inside the quoted literals '@startdate' and '@enddate', and
                // EscapeSqlText doubles any quote so the value stays within them. A null date
                // comes back as null, and String.Replace then removes the placeholder, leaving an
                // empty literal.
                query = query.Replace("@startdate", EscapeSqlText(start_date));
                query = query.Replace("@enddate", EscapeSqlText(end_date));
                query = query.Replace("@repscond", rep_cond);
            }
            else
            {
                // The source filters sit inside each count subquery, before its closing
                // parenthesis, so they narrow the counts and not the list of users.
                query = @"select u.id, u.fname, u.lname,
( select count(*)
	from contactdetails cd
	left outer join salesheader sh4 on cd.id = sh4.lead_id
    left outer join source sour on sour.id = cd.leadsource
	--where CONVERT(varchar(10),sh4.dateassigned,111) between '@startdate' and '@enddate' 
    where sh4.dateassigned between '@startdate' and '@enddate'  
    and sh4.active ='Y' --AND cd.active='Y' 
	and sh4.id = (select max(sh5.id) from salesheader sh5 where cd.id = sh5.lead_id)
	and sh4.assignedto = u.id and cd.clientStatus = 1 
	and sh4.stage = 'S' --and sh4.leadsourceid in (@sourcestr)
    and sh4.leadsourceid in (@sourcestr) ";
                // The detail filter is added only when details are given. Without it, the
                // @sourcedetailstr placeholder never appears in the text, so its replacement
                // further down can be skipped.
                if (!string.IsNullOrEmpty(source_details_str))
                {
                    query += " and sh4.LeadSourceDetailsID in (@sourcedetailstr) ";
                }

                // The lead subquery is closed only after the optional detail clause, so that
                // clause filters the lead count and not the outer query.
                query += @") as lead,
( select count(*)
	from contactdetails cd2
	left outer join salesheader sh2 on cd2.id = sh2.lead_id
    left outer join source sour on sour.id = cd2.leadsource
	--where CONVERT(varchar(10),clientdate,111) between '@startdate' and '@enddate'
    where clientdate between '@startdate' and '@enddate'
	and sh2.id = (select max(sh3.id) from salesheader sh3 where cd2.id = sh3.lead_id) 
    and sh2.active='Y' --AND cd.active='Y' 
	and sh2.assignedto = u.id and cd2.clientStatus = 1 
	and sh2.stage = 'P' and sh2.leadsourceid in (@sourcestr) ";
                if (!string.IsNullOrEmpty(source_details_str))
                {
                    query += " and sh2.LeadSourceDetailsID in (@sourcedetailstr) ";
                }

                query += @") as sold
into summarytemptable
from users u
where u.active = 'Y' @repscond order by lname asc ";
                query = query.Replace("@startdate", EscapeSqlText(start_date));
                query = query.Replace("@enddate", EscapeSqlText(end_date));
                // The order of these replacements does not matter, because no placeholder is a
                // prefix of another: @sourcestr and @sourcedetailstr differ right after "@source".
                query = query.Replace("@sourcestr", ToIdList(sources_str));
                if ((source_details_str != null) && (source_details_str != ""))
                {
                    query = query.Replace("@sourcedetailstr", ToIdList(source_details_str));
                }
                query = query.Replace("@repscond", rep_cond);
            }

            DataTable Dt = new DataTable();
            SqlConnection connn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(query, connn);
            SqlDataAdapter ad = new SqlDataAdapter(comm);

            // Fill runs the SELECT INTO and opens and closes the connection itself, since the
            // connection is passed in closed. The rows end up in summarytemptable, and the local
            // DataTable is not returned.
            ad.Fill(Dt);
        }

        /// <summary>
        /// Drops both report tables, rebuilds summarytemptable for telemarketers through
        /// MakeSumTempTable and returns only the users with a lead count above zero. A user with
        /// lead 0 but sold above 0 is therefore left out.
        /// </summary>
        public DataTable MakeTelemarketingPercentRep1(string start_date, string end_date, string selected_reps)
        {
            // DropTempTable ignores errors, so these calls also succeed on a first run when the
            // tables do not exist yet. Dropping detailstemptable here is what lets the next
            // MakeTelemarketingPercentRep2 call create it again with SELECT INTO.
            DropTempTable("summarytemptable");
            DropTempTable("detailstemptable");
            MakeSumTempTable(start_date, end_date, selected_reps);
            string q = "select * from summarytemptable where lead > 0";
            DataTable Dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(q, conn);
            SqlDataAdapter adap = new SqlDataAdapter(com);

            adap.Fill(Dt);
            return Dt;
        }

        /// <summary>
        /// Builds detailstemptable for the users in telemar_id and returns its rows sorted by the
        /// telemarketer's first name. detailstemptable must not exist when this runs, which is true
        /// after MakeTelemarketingPercentRep1 has dropped it. If the table is still there, the
        /// SELECT INTO in FillTempDetailTable1 fails.
        /// </summary>
        public DataTable MakeTelemarketingPercentRep2(string start_date, string end_date, string telemar_id, string selected_reps)
        {
            // The order is fixed. The first call creates the table through SELECT INTO, and the
            // second appends to it with INSERT INTO, which needs the table to exist already.
            FillTempDetailTable1(start_date, end_date, telemar_id, selected_reps);
            FillTempDetailTable2(start_date, end_date, telemar_id, selected_reps);
            string q = "select * from detailstemptable order by fname";
            DataTable Dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(q, conn);
            SqlDataAdapter adap = new SqlDataAdapter(com);

            adap.Fill(Dt);
            return Dt;
        }

        /// <summary>
        /// Creates detailstemptable with one row per contact that meets all of these: logged by a
        /// user in telemar_id, datelogged in range, clientStatus 1, and newest sales header at
        /// stage 'S' with lead source 7. Each row holds the logging user, the assigned rep, the
        /// text and date of the lead's note with the highest seq_id, and the time of its latest
        /// active meeting.
        /// </summary>
        private void FillTempDetailTable1(string start_date, string end_date, string telemar_id, string selected_reps)
        {
            string rep_cond = "";
            if (selected_reps.Trim() == string.Empty)
            {
                rep_cond = "";
            }
            else
            {
                // Unlike the summary query, this rep filter tests sh.assignedto, the rep the lead
                // is assigned to, rather than the user who logged it.
                rep_cond = " and sh.assignedto in(" + ToIdList(selected_reps) + ") ";
            }
            // Users u is joined through cd.loggedby, so fname and lname name the telemarketer.
            // Users u1 is joined through sh.assignedto and supplies the assigned rep as FName1 and
            // LName1.
            string query_str = @"select cd.id as CompID, u.id as UID,  u.fname, u.lname, cd.datelogged, cd.clientdate,  cd.companyname, cd.contactname, cd.phone1, cd.email, cd.city, sh.stage, u1.fname as FName1, u1.lname as LName1,
(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastNotes,
(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,
(Select Max(me.timedate) as dt from meetings me
            where me.leadid = cd.id and me.active = 'Y') as LastActivity   
into detailstemptable  from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
left join users u on u.id = cd.loggedby
left join users u1 on u1.id = sh.assignedto
left join source sour on sour.id = sh.leadsourceid
--where loggedby in(@telemarid)  and CONVERT(varchar(10),datelogged,111) between '@startdate' and '@enddate' and sh.stage = 'S' and sh.leadsourceid = 7
where loggedby in(@telemarid)  and datelogged between '@startdate' and '@enddate' and cd.clientStatus = 1 and sh.stage = 'S' and sh.leadsourceid = 7 @repscond
and sh.id = (select max(sh3.id) from salesheader sh3 where cd.id = sh3.lead_id)
";


            query_str = query_str.Replace("@startdate", EscapeSqlText(start_date));
            query_str = query_str.Replace("@enddate", EscapeSqlText(end_date));
            query_str = query_str.Replace("@telemarid", ToIdList(telemar_id));
            query_str = query_str.Replace("@repscond", rep_cond);
            DataTable Dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(query_str, conn);
            SqlDataAdapter adap = new SqlDataAdapter(com);
            
            adap.Fill(Dt);
        }

        /// <summary>
        /// Appends the sold rows to detailstemptable: contacts logged by the telemar_id users whose
        /// newest header is at stage 'P' with lead source 7, selected by clientdate instead of
        /// datelogged. It must run after FillTempDetailTable1 has created the table.
        /// </summary>
        private void FillTempDetailTable2(string start_date, string end_date, string telemar_id, string selected_reps)
        {
            string rep_cond = "";
            if (selected_reps.Trim() == string.Empty)
            {
                rep_cond = "";
            }
            else
            {
                rep_cond = " and sh.assignedto in(" + ToIdList(selected_reps) + ") ";
            }

            // The column list names the columns FillTempDetailTable1 created, in the same order as
            // the values selected here, so both sets of rows share one layout. Adding a column to
            // one query needs the same change in the other.
            string query_str = @"Insert Into detailstemptable (CompID, UID, fname, lname, datelogged, clientdate, companyname, contactname, phone1, email, city, stage, FName1, LName1, LastNotes, LastD,LastActivity)  select cd.id, u.id, u.fname, u.lname, cd.datelogged, cd.clientdate, cd.companyname, cd.contactname, cd.phone1,cd.email, cd.city, sh.stage,u1.fname as FName1, u1.lname as LName1,
(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastNotes,
(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,
(Select Max(me.timedate) as dt from meetings me
            where me.leadid = cd.id and me.active = 'Y') as LastActivity    
from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
left join users u on u.id = cd.loggedby
left join users u1 on u1.id = sh.assignedto
left join source sour on sour.id = sh.leadsourceid
--where loggedby in(@telemarid)  and CONVERT(varchar(10),clientdate,111) between '@startdate' and '@enddate' and sh.stage = 'P' and sh.leadsourceid = 7
where loggedby in(@telemarid)  and clientdate between '@startdate' and '@enddate' and sh.stage = 'P' and cd.clientStatus = 1 and sh.leadsourceid = 7 @repscond
and sh.id = (select max(sh3.id) from salesheader sh3 where cd.id = sh3.lead_id)
";


            query_str = query_str.Replace("@startdate", EscapeSqlText(start_date));
            query_str = query_str.Replace("@enddate", EscapeSqlText(end_date));
            query_str = query_str.Replace("@telemarid", ToIdList(telemar_id));
            query_str = query_str.Replace("@repscond", rep_cond);

            DataTable Dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(query_str, conn);
            SqlDataAdapter adap = new SqlDataAdapter(com);

            adap.Fill(Dt);
        }


        /// <summary>
        /// Reads detailstemptable, which MakeTelemarketingPercentRep2 fills, and adds three money
        /// totals per contact: Mag, Env and Env1. flag picks the date column in the fifth output
        /// position: true gives ddd.datelogged, false gives ddd.dateassigned.
        /// </summary>
        public DataTable MakeTeleDetailsTableForManagement(bool flag)
        {
            string condition = "";
            if (flag)
            {
                condition = "ddd.datelogged";
            }
            else
            {
                condition = "ddd.dateassigned";
            }

            DataTable Dt = new DataTable();

            // Mag sums salesdetails.subtotal over the contact's headers, skipping contractCanceled
            // codes C, L, Q, A, R, S and D; the "or is null" keeps rows with no code, since a
            // comparison with NULL is unknown. Env sums (quantity + quantity_a) * rate per
            // envelope order area, with the same codes excluded on eo.status. Env1 sums print_only
            // * rate_po + solo * rate_solo with each null factor read as 0, and has no status
            // filter. For example, print_only 1000, rate_po 0.05 and solo NULL give 50 + 0 = 50.
            // Only Mag uses isnull, so Env and Env1 are NULL when nothing matches.
            string query_str = @"select ddd.CompID, ddd.UID, ddd.fname, ddd.lname, @cond_str, ddd.clientdate, ddd.companyname, ddd.contactname, ddd.phone1, ddd.email, ddd.city, ddd.stage, ddd.FName1, ddd.LName1, ddd.LastNotes, ddd.LastD,ddd.LastActivity, 
(
   select isnull(Sum(subtotal),0) from salesdetails sd
   left join salesheader sh on sh.id = sd.salesheader_id
   left join contactdetails cd on cd.id = sh.lead_id
   where ddd.CompID = cd.id and ((sd.contractCanceled <> 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null)
) as Mag,
(
   select sum((eoa.quantity + eoa.quantity_a) * eo.rate) from envelope_order_area eoa
left outer join envelope_order eo on eo.order_num = eoa.order_id and eoa.mailing_id = eo.mailing_id
left join salesheader sh1 on sh1.id = eo.header_id
left join contactdetails cd1 on cd1.id = sh1.lead_id
   
   
   where ddd.CompID = cd1.id and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)
) as Env,

(select sum((isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)))) from envelope_order eo
left join salesheader sh2 on sh2.id = eo.header_id
left join contactdetails cd2 on cd2.id = sh2.lead_id

where ddd.CompID = cd2.id 
) as Env1

from detailstemptable ddd order by companyname";

            // Only one of the two fixed column names chosen above is put into this query, so no
            // caller text reaches it.
            query_str = query_str.Replace("@cond_str", condition);


            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(query_str, conn);
            SqlDataAdapter adap = new SqlDataAdapter(com);
            
            adap.Fill(Dt);

            return Dt;
        }

        /// <summary>
        /// Creates summarytemptable for telemarketers, with one row per active user. lead counts
        /// the contacts that user logged (cd.loggedby) with datelogged in range and source 7 on the
        /// newest header, at any stage. sold counts those with clientdate in range whose newest
        /// header is at stage 'P' with source 7. Both counts need clientStatus 1.
        /// MakeTelemarketingPercentRep1 drops the table first, since SELECT INTO needs it absent.
        /// </summary>
        private void MakeSumTempTable(string start_date, string end_date, string selected_reps)
        {
            string rep_cond = "";
            string rep_cond_2 = "";
            if (selected_reps.Trim() == string.Empty)
            {
                rep_cond = "";
                rep_cond_2 = "";
            }
            else
            {
                // Two conditions are needed because the two subqueries name the header table
                // differently (sh4 and sh2). With a rep filter, every active user still gets a
                // row, but the counts cover only leads assigned to the chosen reps.
                string rep_ids = ToIdList(selected_reps);
                rep_cond = " and sh4.assignedto in (" + rep_ids + ") ";
                rep_cond_2 = " and sh2.assignedto in (" + rep_ids + ") ";
            }

            string query_str = @"select u.id, u.fname, u.lname,
( select count(*)
	from contactdetails cd
	left outer join salesheader sh4 on cd.id = sh4.lead_id
    left outer join source sour on sour.id = cd.leadsource
	--where CONVERT(varchar(10),datelogged,111) between '@startdate' and '@enddate' 
    where datelogged between '@startdate' and '@enddate'  
	and sh4.id = (select max(sh5.id) from salesheader sh5 where cd.id = sh5.lead_id)
	and cd.loggedby = u.id and cd.clientStatus = 1 
	--and sh4.stage = 'S' and cd.leadsource = 7
    and sh4.leadsourceid = 7 @repscond
) as lead,
( select count(*)
	from contactdetails cd2
	left outer join salesheader sh2 on cd2.id = sh2.lead_id
    left outer join source sour on sour.id = cd2.leadsource
	--where CONVERT(varchar(10),clientdate,111) between '@startdate' and '@enddate'
    where clientdate between '@startdate' and '@enddate'
	and sh2.id = (select max(sh3.id) from salesheader sh3 where cd2.id = sh3.lead_id)
	and cd2.loggedby = u.id and cd2.clientStatus = 1 
	and sh2.stage = 'P' and sh2.leadsourceid = 7 @rrrp
) as sold
into summarytemptable
from users u
where u.active = 'Y' order by lname asc ";


            query_str = query_str.Replace("@startdate", EscapeSqlText(start_date));
            query_str = query_str.Replace("@enddate", EscapeSqlText(end_date));
            query_str = query_str.Replace("@repscond", rep_cond);
            // @rrrp holds the sh2 form of the same rep filter. Both placeholders are always
            // replaced, with empty text when no reps are selected.
            query_str = query_str.Replace("@rrrp", rep_cond_2);

            DataTable Dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand com = new SqlCommand(query_str, conn);
            SqlDataAdapter adap = new SqlDataAdapter(com);
            
            adap.Fill(Dt);
        }


        /// <summary>
        /// Drops the named table. Any error from the DROP, for example when the table does not
        /// exist, is ignored, so callers can drop without checking first. Open runs outside the
        /// try, so a failure to connect still throws.
        /// </summary>
        private void DropTempTable(string name)
        {
            string drop_query = "Drop Table " + name;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sql = new SqlCommand();
            sql.Connection = conn;
            conn.Open();

            sql.CommandText = drop_query;
            try
            {
                sql.ExecuteNonQuery();
            }
            catch
            { }
            finally
            {
                conn.Close();
            }
        }

        #region

        /// <summary>
        /// Reports whether a connection can be opened with m_conn_str. Any exception from Open
        /// gives false and success gives true, and the connection is closed either way.
        /// </summary>
        public bool CheckConnection()
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sql = new SqlCommand();
            sql.Connection = conn;
            try
            {
                conn.Open();
            }
            catch
            {
                conn.Close();
                return false;
            }
            conn.Close();

            return true;
        }

        /// <summary>
        /// Writes the new status to the contact first. Status ids 2, 3 and 4 also call
        /// UpdateSalesHeaderStat for the same lead, while any other id changes only the contact
        /// details.
        /// </summary>
        public void UpdateClientStatusFromList(int lead_id, int stat_id)
        {
            UpdateClientStatusInContDetail(lead_id, stat_id);
            if ((stat_id == 3) || (stat_id == 4) || (stat_id == 2))
            {
                UpdateSalesHeaderStat(lead_id);
            }
        }

        /// <summary>
        /// Passes the string lead id straight on. Unlike UpdateClientStatusFromList, it never calls
        /// UpdateSalesHeaderStat, whatever the status id.
        /// </summary>
        public void UpdateClientStatusFromList1(string lead_id, int stat_id)
        {
            UpdateClientStatusInContDetail1(lead_id, stat_id);
        }

        /// <summary>
        /// Sets clientdate to today's date, with no time part, on every contact id listed in
        /// lead_id. Errors from the UPDATE are ignored, but a failure to open the connection still
        /// throws because Open runs outside the try.
        /// </summary>
        public void UpdateClientDate(string lead_id)
        {
            DateTime date = DateTime.Today;
            // In a .NET custom format string, '/' means the current culture's date separator. The
            // text is therefore year, month and day joined by that separator.
            string str_date = date.ToString("yyyy/MM/dd");
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sql = new SqlCommand();
            sql.Connection = conn;
            conn.Open();

            string query_str = "UPDATE contactdetails SET clientdate = '" + str_date + "' where id in(" + ToIdList(lead_id) + ")";
            sql.CommandText = query_str;
            try
            {
                sql.ExecuteNonQuery();
            }
            catch
            { }
            finally
            {
                conn.Close();
            }        

        }

        /// <summary>
        /// Overwrites both clientdate and datelogged on one contact. A null argument writes SQL
        /// NULL, which clears that column instead of leaving it unchanged. Non-null values are
        /// quoted and written with DateTime.ToString() in the current culture's default format.
        /// </summary>
        public void UpdateExistingClientDate(int lead_id, DateTime? clientdate, DateTime? entryDate)
        {
            
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sql = new SqlCommand();
            sql.Connection = conn;
            conn.Open();

            string query_str = "UPDATE contactdetails SET clientdate = " + (clientdate.HasValue ? "'" + clientdate.ToString() + "'" : "NULL") + " , datelogged = " + (entryDate.HasValue ? "'" + entryDate.ToString() + "'" : "NULL") + " where id in(" + lead_id.ToString() + ")";
            sql.CommandText = query_str;
            try
            {
                sql.ExecuteNonQuery();
            }
            catch
            { }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Adds one clientMergeHistory row per candidate in a single multi-row INSERT. Each row is
        /// (masterClientId, candidate id, date, user_id), matched to the table's columns by
        /// position. For example, master 5, candidates 8 and 9 and user 2 give
        /// (5,8,'…',2),(5,9,'…',2). With an empty list, the statement ends at "values" with no
        /// rows.
        /// </summary>
        public void InsertMergeClientHistory(int masterClientId, List<ClientDetailsDto> MasterCanditatesList, DateTime date, int user_id)
        {
            string query_str = "Insert into clientMergeHistory values";
            foreach (ClientDetailsDto val in MasterCanditatesList)
            {
                query_str = query_str + "(" + masterClientId.ToString() + "," + val.id.ToString() + ",'" + date.ToString() + "'," + user_id.ToString() + "),";
            }
            // Each tuple is written with a comma after it, and TrimEnd removes the one after the
            // last tuple. The closing parenthesis stops the trim there.
            query_str = query_str.TrimEnd(',');

            executeSql(query_str);
        }

        /// <summary>
        /// Marks every envelope_area row for that year and campaign as inactive. The rows are kept;
        /// only active is set to 'N'.
        /// </summary>
        public void DeActiveEnvelopeArea(int year, string campaign)
        {
            string query_str = "update envelope_area set active = 'N' where Year=" + year.ToString() + " and campaign='" + EscapeSqlText(campaign) + "'";
            executeSql(query_str);
        }

        /// <summary>
        /// Inserts one release schedule row with active 'Y' and archive 0. due_date and CPWeek are
        /// optional: when null, their columns are left out of the INSERT rather than written as
        /// NULL. The table then fills those columns the way it fills any omitted column.
        /// </summary>
        public void AddReleaseSchedule(int mailingYear, int publication_id, int MailingTagID, string release_day, string mailingnum, DateTime? due_date,
            int release_month_num, string release_month, int area_id, string displaycode, int circulation, int mailingGroup, DateTime? CPWeek)
        {
            string query_str = @"insert into releaseschedule
                (";
                    // The column list and the value list are built in the same order, using the
                    // same HasValue tests, so the optional parts stay aligned. Changing one test
                    // without the other would shift every later value into the wrong column.
                    if (due_date.HasValue)
                    {
                        query_str+="due_date, ";
                    }

                    query_str += "release_month_num,release_month,release_day,publication_id,area_id,mailingnum,displaycode,circulation, active, archive, mailingYear, mailingGroup, ";

                    if (CPWeek.HasValue)
                    {
                        query_str += "CPWeek, ";
                    }

                    // MailingTagID always comes last. Every optional part before it can therefore
                    // end with a comma without leaving a stray comma before the closing
                    // parenthesis.
                    query_str +=" MailingTagID) ";

                    query_str += " values(";
                    if (due_date.HasValue)
                    {
                        query_str += "'" + due_date.ToString() + "',";
                    }
                    // Text fields are escaped and quoted, numbers are written with ToString, and
                    // archive is written as the literal 0.
                    query_str += release_month_num.ToString() + ",'" + EscapeSqlText(release_month) + "','" + EscapeSqlText(release_day) + "'," + publication_id.ToString() +
                        "," + area_id.ToString() + ",'" + EscapeSqlText(mailingnum) + "','" + EscapeSqlText(displaycode) + "'," + circulation.ToString() + ",'Y'," + 0.ToString() + "," + mailingYear.ToString() + "," + mailingGroup.ToString() + ",";

                    if (CPWeek.HasValue)
                    {
                        query_str += "'" + CPWeek.ToString()+ "',";
                    }

                    query_str += MailingTagID.ToString() + ")";

            executeSql(query_str);
        }

        /// <summary>
        /// Copies the schedule of the publication named publications from year from to year to, one
        /// mailing group at a time. Each group is copied into mailinggroup with the new year, and
        /// its schedule rows are copied under the new group id with their year text rewritten.
        /// Nothing is copied when the publication has no rows in the source year.
        /// </summary>
        public void ReplicateReleaseSchedule(string publications, int from, int to)
        {

            string query_str = "select distinct mailingGroup from releaseschedule rs left join publications p on p.id = rs.publication_id where rs.mailingYear = " + from.ToString() + " and p.name = '" + EscapeSqlText(publications) +"'";
            DataRowCollection rows = querySql(query_str);
            int mailingGroupId = 0;
            if (rows != null)
            {
                if (rows.Count > 0)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        // int.TryParse sets mailingGroupId to 0 when the value is NULL or not a
                        // number, so such a group is looked up as id 0.
                        int.TryParse(rows[i]["mailingGroup"].ToString(), out mailingGroupId);

                        query_str = @"insert into mailinggroup( mailingName, mailingActive, mailingYear
) select  mailingName, mailingActive, '" + to.ToString() + "' from mailinggroup where mailingGroupId = " + mailingGroupId.ToString();

                        // The value that executeScalar returns is used as the new group's id and
                        // becomes the mailingGroup of every row copied by the next statement.
                        int newMailingGroupId = executeScalar(query_str);

                        // Year text is rewritten by plain string replacement. In due_date and
                        // CPWeek, from becomes to, and then from-1 becomes to-1, so values in the
                        // year before the schedule year move along with it. displaycode gets only
                        // the first replacement. mailingYear is set to to, and status_id and
                        // MailingTagID are copied unchanged.
                        query_str = @"insert into releaseschedule(due_date, release_month_num, release_month, release_day, publication_id, area_id, mailingnum, displaycode, circulation, active, archive, mailingYear, 
                      rs.mailingGroup, rs.CPWeek, rs.status_id, rs.MailingTagID) select distinct replace(replace(rs.due_date,'" + from.ToString() + "','" + to.ToString() + "'),'" + (from-1).ToString() + "','" + (to-1).ToString() + "'), rs.release_month_num, rs.release_month, rs.release_day, rs.publication_id, rs.area_id, rs.mailingnum, replace(rs.displaycode,'" + from.ToString() + "','" + to.ToString() + "'), rs.circulation, rs.active, rs.archive, " + to.ToString() + ", \r\n                      " + newMailingGroupId.ToString() + ", replace(replace(CPWeek,'" + from.ToString() + "','" + to.ToString() + "'),'" + (from-1).ToString() + "','" + (to-1).ToString() + "'), status_id, MailingTagID from releaseschedule rs left join publications p on p.id = rs.publication_id where rs.mailingYear = " + from.ToString() + " and rs.mailingGroup = " + mailingGroupId.ToString() + " and p.name = '" + EscapeSqlText(publications) + "'";

                        executeSql(query_str);

                    }
                }
            }
        }


        /// <summary>
        /// Copies the area rows named area for the publication into a new sub-zone. The name gets a
        /// space and subarea appended, shortcode and display get subarea's first character, and
        /// circulation is replaced. For example, area "North" with subarea "East" gives "North
        /// East", with "E" added to the short code. subarea must not be empty, because Substring(0,
        /// 1) throws on empty text. The result of executeScalar is returned.
        /// </summary>
        public int createSubZone(string area,  int publication_id, string subarea, int circulation)
        {
            string query_str = @"insert into areas( area, shortcode, display, active, pub_id, circulation, territory, grouping) select  area + ' " + EscapeSqlText(subarea) + "', shortcode + '" + EscapeSqlText(subarea.Substring(0, 1)) + "', display + '" + EscapeSqlText(subarea.Substring(0, 1)) + "', active, pub_id, " + circulation.ToString() + ", territory, grouping from areas where area='" + EscapeSqlText(area) + "' and pub_id = " + publication_id.ToString();

            return executeScalar(query_str);
        }

        /// <summary>
        /// Copies one area's release schedule rows for the given year, publication and month
        /// numbers onto a sub-zone. area_id becomes subZoneID, circulation is replaced, and the
        /// sub-zone name is added after the area in displaycode. With pubcode "AB", area "N1" and
        /// subZone "East", the code "AB-N1-03" becomes "AB-N1 East-03".
        /// </summary>
        public void createSubReleaseSchedule(int year, string release_month_nums, int publication_id, string pubcode, string area, int subZoneID, string subZone, int circulation)
        {
            // The LIKE pattern ends with '-'. Area "N1" therefore matches "AB-N1-..." but not
            // "AB-N10-...", and not the "AB-N1 East-..." rows this insert creates.
            string query_str = @"insert into releaseschedule(due_date, release_month_num, release_month, release_day, publication_id, area_id, mailingnum, displaycode, circulation, active, archive, mailingYear, 
                    mailingGroup, CPWeek, status_id, MailingTagID)
                    SELECT due_date, release_month_num, release_month, release_day, publication_id, " + subZoneID.ToString() + ", mailingnum, replace(displaycode,'" + EscapeSqlText(pubcode) + "-" + EscapeSqlText(area) + "','" + EscapeSqlText(pubcode) + "-" + EscapeSqlText(area) + " " + EscapeSqlText(subZone) + "'), " + circulation.ToString() + ", active, archive, mailingYear, \r\n                    mailingGroup, CPWeek, status_id, MailingTagID\r\n                    FROM         releaseschedule WHERE     \r\n                   (mailingYear = " + year.ToString() + ") AND (publication_id = " + publication_id.ToString() + ") AND (displaycode LIKE '%" + EscapeSqlText(pubcode) + "-" + EscapeSqlText(area) + "-%') and release_month_num in (" + ToIdList(release_month_nums) + ")";

            executeSql(query_str);
        }

        /// <summary>
        /// Splits the sales booked on one area's releases between two sub-zone releases, in two
        /// passes. The first pass copies each active salesdetails row of an original release to
        /// both sub-zone releases with amounts halved, then deactivates the originals and the
        /// release. The second pass matches each original sales row to its two copies and copies
        /// its production rows to both. The passes must run in this order, because the second looks
        /// for the copies made by the first.
        /// </summary>
        public void splitReleaseSchedule(int year, string release_month_nums, int publication_id, string pubcode, string area, int subZoneID1, int subZoneID2)
        {
            // For each original release, id1 and id2 are the first releases in the same year,
            // publication and month whose area is subZoneID1 or subZoneID2, such as rows made by
            // createSubReleaseSchedule. Their displaycodes have the sub-zone name after the area,
            // so this LIKE pattern does not pick them up as originals.
            string query_str = "select id, (select top 1 id from releaseschedule rs1 where rs1.mailingYear = " + year.ToString() + " and rs1.publication_id = " + publication_id.ToString() + " and rs1.release_month_num = rs.release_month_num and rs1.area_id = " + subZoneID1.ToString() + ") as id1, (select top 1 id from releaseschedule rs1 where rs1.mailingYear = " + year.ToString() + " and rs1.publication_id = " + publication_id.ToString() + " and rs1.release_month_num = rs.release_month_num and rs1.area_id = " + subZoneID2.ToString() + ") as id2 from releaseschedule rs WHERE     \r\n                   (rs.mailingYear = " + year.ToString() + ") AND (rs.publication_id = " + publication_id.ToString() + ") AND (rs.displaycode LIKE '%" + EscapeSqlText(pubcode) + "-" + EscapeSqlText(area) + "-%') and rs.release_month_num in (" + ToIdList(release_month_nums) + ")";
            DataRowCollection rows = querySql(query_str);
            int release_id = 0;
            int release_id1 = 0;
            int release_id2 = 0;
            if (rows != null)
            {
                if (rows.Count > 0)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        DataRow row = rows[i];
                        int.TryParse(row["id"].ToString(), out release_id);
                        int.TryParse(row["id1"].ToString(), out release_id1);
                        // If a month has no sub-zone release, the value is NULL and TryParse turns
                        // it into 0. The copies for that month are then written with release_id 0.
                        int.TryParse(row["id2"].ToString(), out release_id2);

                        // Each copy keeps the sales header and most fields, but circulation,
                        // subtotal, gst, total, depostit and balance are divided by 2. For
                        // example, a subtotal of 300 becomes 150 on each sub-zone. application
                        // gets " from <original release id>" appended, which the second pass uses
                        // to find the copy.
                        query_str = @"INSERT INTO salesdetails
                      (salesheader_id, release_id, adsize, pagerequest, circulation, rate, subtotal, gst, total, depostit, balance, active, archive, mailingYear, exclusive, coverLogo, 
                      paymenttypedetail_id, paymentpromotion_id, entry_date, signedcontract, contractdate, contractNumber, trackingNumber, contractLength, runOut, contractCanceled, reasonCanceled, EnterBy, 
                      trackingNumberINT, cleapDeals, overwritecom, sales_division, date_cancelled, PaymentMethodID, acct_note, mag_sales_modify_date, modby_id, application, 
                      mgrnote)
SELECT     salesheader_id, " + release_id1.ToString() + @", adsize, pagerequest, circulation / 2 AS Expr1, rate, subtotal / 2 AS Expr2, gst / 2 AS Expr3, total / 2 AS Expr4, depostit / 2 AS Expr5, 
                      balance / 2 AS Expr6, active, archive, mailingYear, exclusive, coverLogo, paymenttypedetail_id, paymentpromotion_id, entry_date, signedcontract, contractdate, contractNumber, 
                      trackingNumber, contractLength, runOut, contractCanceled, reasonCanceled, EnterBy, trackingNumberINT, cleapDeals, overwritecom, sales_division, date_cancelled, 
                      PaymentMethodID, acct_note, mag_sales_modify_date, modby_id, application + ' from " + release_id.ToString() + @"', mgrnote
FROM         salesdetails AS salesdetails_1
WHERE     (release_id = " + release_id.ToString() + ") AND (active = 'Y')";

                        executeSql(query_str);

                        query_str = @"INSERT INTO salesdetails
                      (salesheader_id, release_id, adsize, pagerequest, circulation, rate, subtotal, gst, total, depostit, balance, active, archive, mailingYear, exclusive, coverLogo, 
                      paymenttypedetail_id, paymentpromotion_id, entry_date, signedcontract, contractdate, contractNumber, trackingNumber, contractLength, runOut, contractCanceled, reasonCanceled, EnterBy, 
                      trackingNumberINT, cleapDeals, overwritecom, sales_division, date_cancelled, PaymentMethodID, acct_note, mag_sales_modify_date, modby_id, application, 
                      mgrnote)
SELECT     salesheader_id, " + release_id2.ToString() + @", adsize, pagerequest, circulation / 2 AS Expr1, rate, subtotal / 2 AS Expr2, gst / 2 AS Expr3, total / 2 AS Expr4, depostit / 2 AS Expr5, 
                      balance / 2 AS Expr6, active, archive, mailingYear, exclusive, coverLogo, paymenttypedetail_id, paymentpromotion_id, entry_date, signedcontract, contractdate, contractNumber, 
                      trackingNumber, contractLength, runOut, contractCanceled, reasonCanceled, EnterBy, trackingNumberINT, cleapDeals, overwritecom, sales_division, date_cancelled, 
                      PaymentMethodID, acct_note, mag_sales_modify_date, modby_id, application + ' from " + release_id.ToString() + @"', mgrnote
FROM         salesdetails AS salesdetails_1
WHERE     (release_id = " + release_id.ToString() + ") AND (active = 'Y')";

                        executeSql(query_str);

                        // The originals are deactivated only after both copies, so that the
                        // copying SELECTs still see them as active. The rows are kept, which lets
                        // the second pass read them again.
                        query_str = "update salesdetails set active='N' where (release_id = " + release_id.ToString() + ") AND (active = 'Y')";

                        executeSql(query_str);

                        // The original release row is also marked inactive, leaving its sales on
                        // the two sub-zone releases.
                        query_str = "update releaseschedule set active='N' where id = " + release_id.ToString();

                        executeSql(query_str);
                    }
                }
            }

            if (rows != null)
            {
                if (rows.Count > 0)
                {
                    for (int i = 0; i < rows.Count; i++)
                    {
                        DataRow row = rows[i];
                        int.TryParse(row["id"].ToString(), out release_id);
                        int.TryParse(row["id1"].ToString(), out release_id1);
                        int.TryParse(row["id2"].ToString(), out release_id2);

                        // This query has no active filter, so it still finds the original rows
                        // deactivated in the first pass. A copy is matched by the release id in
                        // its application text, plus the same header, ad size, page request, year
                        // and payment type, and half the original's circulation (5000 matches
                        // 2500).
                        query_str = @"select id,(select id from salesdetails sd1 where sd1.application like '%" + release_id.ToString() + @"%' and sd1.adsize=sd.adsize and 
                    sd1.pagerequest = sd.pagerequest and sd1.mailingYear = sd.mailingYear and 
                    sd1.paymenttypedetail_id = sd.paymenttypedetail_id and sd1.circulation = sd.circulation/2 
                    and sd1.salesheader_id = sd.salesheader_id and sd1.release_id = " + release_id1.ToString() + @") as sd1,(select id from salesdetails sd2 where sd2.application like '%" + release_id.ToString() + @"%' and sd2.adsize=sd.adsize and 
                    sd2.pagerequest = sd.pagerequest and sd2.mailingYear = sd.mailingYear and 
                    sd2.paymenttypedetail_id = sd.paymenttypedetail_id and sd2.circulation = sd.circulation/2 
                    and sd2.salesheader_id = sd.salesheader_id and sd2.release_id = " + release_id2.ToString() + ") as sd2 from salesdetails sd where release_id = " + release_id.ToString();

                        DataRowCollection rows1 = querySql(query_str);
                        if (rows1 != null)
                        {
                            if (rows1.Count > 0)
                            {
                                int sales_id = 0;
                                int sales_id1 = 0;
                                int sales_id2 = 0;
                                for (int j = 0; j < rows1.Count; j++)
                                {
                                    DataRow row1 = rows1[j];
                                    int.TryParse(row1["id"].ToString(), out sales_id);
                                    int.TryParse(row1["sd1"].ToString(), out sales_id1);
                                    int.TryParse(row1["sd2"].ToString(), out sales_id2);
                                    // Each production row of the original sales row is copied to
                                    // both copies, with 'from <original sales id>' added to the
                                    // comment. A sales row that has no production rows produces no
                                    // copies.
                                    query_str = @"insert into production (salesdetail_id, art_in, art_so, approval, proof, rep, rep_id, dateassigned, due, status, comment, active, artso_method, file_name, finappr, finapprdate, jira_id)
select " + sales_id1.ToString() + @", art_in, art_so, approval, proof, rep, rep_id, dateassigned, due, status, comment + 'from " + sales_id.ToString() + @"', active, artso_method, file_name, finappr, finapprdate, jira_id
FROM         production where salesdetail_id = " + sales_id.ToString();

                                    executeSql(query_str);

                                    query_str = @"insert into production (salesdetail_id, art_in, art_so, approval, proof, rep, rep_id, dateassigned, due, status, comment, active, artso_method, file_name, finappr, finapprdate, jira_id)
select " + sales_id2.ToString() + @", art_in, art_so, approval, proof, rep, rep_id, dateassigned, due, status, comment + 'from " + sales_id.ToString() + @"', active, artso_method, file_name, finappr, finapprdate, jira_id
FROM         production where salesdetail_id = " + sales_id.ToString();

                                    executeSql(query_str);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so that text placed between single quotes in the built SQL
        /// stays one literal; for example, it's becomes it''s. Null is returned as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
    }
}
