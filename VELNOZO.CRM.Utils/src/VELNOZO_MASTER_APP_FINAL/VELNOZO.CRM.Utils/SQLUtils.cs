/*
 * Stores and reads per-user preset selections of categories and page requests, and runs read-only
 * queries for sales headers, user settings, clients and a list of new inbound leads, all against
 * the database named by m_conn_str. The two save methods first pass their table name to
 * DeleteComparingData, then, unless their flag is set, insert one row per item over a single
 * opened connection. The load and lookup methods fill a DataTable through SqlDataAdapter.
 * MakeAutoHeaderFromActivities relies on GetMDI to read the user's mdiversion before it looks at
 * sales headers, and GetInboundSalesListNoNote builds its SQL from optional filters and hands it
 * to querySql.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Calls DeleteComparingData for exclusivepreset, then inserts one (userid, categid) row
        /// per category unless b is true; for example, u_id 7 with category IDs 3 and 5 yields rows
        /// (7,3) and (7,5).
        /// </summary>
        public void SavePresetExcliseve(List<CategsDTO> categs, int u_id, bool b)
        {
            DeleteComparingData("exclusivepreset");

            // When b is true, no rows are inserted, so only the DeleteComparingData call has any
            // effect.
            if (b == true)
            {
                return;
            }

            SqlConnection SqlCon = new SqlConnection(m_conn_str);

            // One command object is reused for every insert, and only its CommandText changes on
            // each pass through the loop.
            SqlCommand sqlquery = new SqlCommand();

            sqlquery.Connection = SqlCon;

            SqlCon.Open();

            for (int i = 0; i < categs.Count; i++)
            {
                int cat_id = categs[i].ID;
                string q = "insert into exclusivepreset (userid, categid) Values(" + u_id.ToString() + "," + cat_id.ToString() + ")";
                // Each insert has its own try block and there is no transaction, so a failed row
                // shows its message and the loop goes on; rows already inserted stay, and later
                // rows are still attempted.
                try
                {
                    sqlquery.CommandText = q;
                    sqlquery.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            sqlquery.Dispose();
            SqlCon.Close();
        }

        /// <summary>
        /// Follows the same flow as SavePresetExcliseve, but writes page request IDs into
        /// exclusivepreset1 as (userid, pageid); the local cat_id holds the page request ID here.
        /// </summary>
        public void SavePresetExcliseve1(List<PagesRequestDTO> pg1, int u_id, bool b)
        {
            DeleteComparingData("exclusivepreset1");

            if (b == true)
            {
                return;
            }

            SqlConnection SqlCon = new SqlConnection(m_conn_str);

            SqlCommand sqlquery = new SqlCommand();

            sqlquery.Connection = SqlCon;

            SqlCon.Open();

            for (int i = 0; i < pg1.Count; i++)
            {
                int cat_id = pg1[i].ID;
                string q = "insert into exclusivepreset1 (userid, pageid) Values(" + u_id.ToString() + "," + cat_id.ToString() + ")";
                try
                {
                    sqlquery.CommandText = q;
                    sqlquery.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

            SqlCon.Close();
        }

        /// <summary>
        /// Returns pageid with its page text for the user. The left join keeps preset rows whose
        /// page ID has no match in pagerequest, giving a null page. An empty result comes back as
        /// null rather than as an empty table, so callers must check for null.
        /// </summary>
        public DataTable LoadPresetExclusive1(int user_id)
        {
            string q = @"select pageid, c.page from exclusivepreset1
                             left join pagerequest c on c.id = pageid where userid = " + user_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection SqlCon = new SqlConnection(m_conn_str);
            SqlDataAdapter ada_ = new SqlDataAdapter(new SqlCommand(q, SqlCon));
            // Fill opens the closed connection itself and closes it again afterwards, which is why
            // no explicit Open is needed here.
            ada_.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return null;
            }

            return dt;
        }

        /// <summary>
        /// Category counterpart of LoadPresetExclusive1: categid with its category name from
        /// categories, or null when the user has no rows.
        /// </summary>
        public DataTable LoadPresetExclusive(int user_id)
        {
            string q = @"select categid, c.category from exclusivepreset
                             left join categories c on c.id = categid where userid = " + user_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection SqlCon = new SqlConnection(m_conn_str);
            SqlDataAdapter ada_ = new SqlDataAdapter(new SqlCommand(q, SqlCon));
            ada_.Fill(dt);

            if(dt.Rows.Count == 0)
            {
                return null;
            }

            return dt;
        }

        /// <summary>
        /// Returns true only when user rep_id has mdiversion 1 and no salesheader row exists yet
        /// for lead_id; an mdiversion of 2, for example, returns false before salesheader is ever
        /// queried.
        /// </summary>
        public bool MakeAutoHeaderFromActivities(int rep_id, int lead_id)
        {
            if(GetMDI(rep_id) != 1)
            {
                return false;
            }

            string q = "select * from salesheader where lead_id = " + lead_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection SqlCon = new SqlConnection(m_conn_str);
            SqlDataAdapter ada_ = new SqlDataAdapter(new SqlCommand(q, SqlCon));
            ada_.Fill(dt);

            if(dt.Rows.Count == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads mdiversion from the first matching user row. If no user matches, Rows[0] throws. A
        /// DBNull value becomes an empty string, which Convert.ToInt32 rejects with a
        /// FormatException.
        /// </summary>
        public int GetMDI(int rep_id)
        {
            string q = "select * from users where id = " + rep_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection SqlCon = new SqlConnection(m_conn_str);
            SqlDataAdapter ada_ = new SqlDataAdapter(new SqlCommand(q, SqlCon));
            ada_.Fill(dt);
            
            return Convert.ToInt32(dt.Rows[0]["mdiversion"].ToString());
        }

        /// <summary>
        /// Returns distinct lead and company pairs for headers at stage 'P', leaving out leads
        /// without a company name, sorted by company name.
        /// </summary>
        public DataTable GetPClients()
        {
            string q = @"select distinct sh.lead_id, cd.companyname from salesheader sh
                             left join contactdetails cd on cd.id = sh.lead_id
                             where sh.stage = 'P' and cd.companyname is not null order by cd.companyname";

            DataTable dt = new DataTable();
            SqlConnection SqlCon = new SqlConnection(m_conn_str);
            SqlDataAdapter ada_ = new SqlDataAdapter(new SqlCommand(q, SqlCon));
            ada_.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists contacts with clientstatus 1 whose latest header was created today and is older
        /// than Config.getNewInboundSalesInterval() minutes. leadSourceIds is used only when it is
        /// non-empty and contains no "-99": "4,7" adds LeadSourceID in (4,7), while "-99,4" leaves
        /// sources unfiltered. repId and teamId filter only when greater than 0.
        /// </summary>
        public DataRowCollection GetInboundSalesListNoNote(string leadSourceIds, int teamId, int repId, bool isShowCompleted)
        {
            // OUTER APPLY picks each contact's newest active salesheader by highest id, and the
            // date test then drops contacts whose header was not created today. The notes column
            // holds the latest active note by seq_id, and stage 'P' maps to Client, 'S' to Lead.
            string query = @"
                select DISTINCT 
	                (CASE sh.stage
	                WHEN 'P' THEN 'Client'
	                WHEN 'S' THEN 'Lead'
	                ELSE 'Not Assigned' END) as Stage,
                    sh.dateassigned as DateAssigned,
                    (select top(1) note from salenotes ln where ln.leadid=cd.id and ln.active='Y' order by seq_id desc) as notes,
                    sup.shortname as mgr, u.fname+' '+u.lname as rep,
                    cd.clientStatus,
	                cd.companyname,cd.city, categgr.display as category, sour.display as lead_source,
                    cd.id as lead_id,
	                DATEDIFF(mi, sh.date_created, GETDATE()) as minutes_since

                FROM contactdetails cd
                OUTER APPLY
	                (
	                SELECT  TOP 1 *
	                FROM    salesheader sh
	                WHERE   sh.lead_id = cd.id and sh.active='Y'
	                ORDER BY sh.id DESC
	                ) sh
                left join users u on sh.assignedto = u.id
                left join users sup on sup.id=u.supervisorId
                left join categories cat on cat.id = sh.category_id
                left join categorygroup categgr on categgr.id = cat.categorygroup
                left join source sour on sour.id = sh.LeadSourceID

                WHERE
                (
	                CAST(sh.date_created as DATE) = CAST(GETDATE() as DATE)
                ) 
                --and sup.shortname IN ('ABC', 'DEFG', 'HIJK', 'LMN', 'OPQ') 
                and cd.clientstatus = 1  
                " +
                (leadSourceIds != null && leadSourceIds != "" && (leadSourceIds.IndexOf("-99") < 0) ? " and sh.LeadSourceID in (" + leadSourceIds + ") " : "") + 
                (repId > 0 ? " and sh.assignedto in (" + repId + ") " : "") + 
                (teamId > 0 ? " and sup.id in (" + teamId + ") " : "") + @"
                -- 1 hour grace period
                and DATEDIFF(mi, sh.date_created, GETDATE()) > " + Config.getNewInboundSalesInterval();

                // With completed leads hidden, the query drops any lead that has one of these
                // since the header's creation date: a quote, a note logged by the assigned rep, or
                // a later meeting with that rep. It also drops leads with a magazine release or an
                // envelope, envelope cover or digital order dated today or later. A release date
                // is built as the first of its month; year Y with month 3 gives Y + "03" + "01".
                if(!isShowCompleted)
                {
                    query += @"
                -- check notes/future activities
                AND NOT EXISTS(
	                SELECT id from quotes q
	                WHERE q.header_id = sh.id AND q.date_created >= CAST(sh.date_created as DATE)
                )
                AND NOT EXISTS(
	                SELECT sn.seq_id from salenotes sn
	                WHERE sn.leadid = cd.id AND sn.loggedDate >= CAST(sh.date_created as DATE) AND sn.loggedBy = u.id
                )
                AND NOT EXISTS(
	                SELECT m.id from meetings m
	                WHERE m.leadid = cd.id AND CAST(m.timedate as DATE) > CAST(sh.date_created as DATE) AND m.userid = u.id
                )

                -- check magazine activity
                and not exists(select cd1.id
	                from contactdetails cd1 inner join 
	                salesheader sh on sh.lead_id = cd1.id inner join 
	                salesdetails sd on sh.id = sd.salesheader_id inner join
	                production p on p.salesdetail_id = sd.id inner join 
	                users u on sh.assignedto = u.id inner join 
	                releaseschedule rs on rs.id = sd.release_id left join
	                categories c on c.id = sh.category_id left join 
	                pagerequest pr on pr.id = sd.pagerequest left join 
	                paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
	                where (
		                CAST(
			                CAST(rs.mailingYear AS CHAR(4)) +
			                RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
			                RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
		                AS DATE) >= GETDATE()
	                )
	                and cd.id = cd1.id)

                -- check envelope activity
                and (select MAX(em.date)
	                from contactdetails cd2 
	                left join salesheader sh on sh.lead_id = cd2.id
	                left join envelope_order eo on eo.header_id=sh.id
	                left join envelope_mailing em on eo.mailing_id=em.id
	                where CAST(em.date as DATE) >= GETDATE() AND cd.id = cd2.id
                ) IS NULL

                -- check envelope cover activity
                and (select MAX(em.date)
	                from contactdetails cd2 
	                left join salesheader sh on sh.lead_id = cd2.id
	                left join envelope_cover_order eco on eco.header=sh.id
	                left join envelope_mailing em on eco.mailing_id=em.id
	                where CAST(em.date as DATE) >= GETDATE() AND cd.id = cd2.id
                ) IS NULL

                -- check digital order activity
                and (select MAX(do.Month)
	                from contactdetails cd2 
	                left join salesheader sh on sh.lead_id = cd2.id
	                left join digital_order do on do.header_id = sh.id
	                where CAST(do.Month as DATE) >= GETDATE() AND cd.id = cd2.id
                ) IS NULL
            ";
                }

            // Sorts by manager shortname, then by the rep's full name, matching the rep column.
            query += "order by sup.shortname, u.fname+' '+u.lname";

            // Returns the result of querySql for the assembled text as it is.
            return querySql(query);
        }
    }
}
