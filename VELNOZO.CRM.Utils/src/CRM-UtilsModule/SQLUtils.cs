/*
 * Builds and runs SQL Server queries for rep-level customer retention, customer detail lists and
 * mailing-group lists, all through the connection string in m_conn_str. The retention methods work
 * in stages: ExtCustomerRet and NewCustomerRet use SELECT ... INTO to create ExtRetTemp and
 * NewRetTemp with one row per rep; GetFinalExtRet and GetFinalNewRet read those tables back with a
 * Retention percentage; GetRepsFromExtData and GetRepsFromNewData take the ids of reps with lost
 * customers from them. GetExtCustomerRetDataDetails then uses that id list to list the matching
 * customers, so the INTO step has to run before any reader. The two mailing-list methods only
 * build a SqlCommand and leave running it to the caller.
 */
using VELNOZO.CRM.Service.Contracts;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one row per customer counted as lost in ExtRetTemp: company, source display,
        /// client date, rep short name and full name. It only limits the results to reps whose
        /// ExtRetTemp row has LostCustomers above zero, so ExtRetTemp must already be filled by
        /// ExtCustomerRet for the same dates.
        /// </summary>
        public DataTable GetExtCustomerRetDataDetails(String st_date, String end_date)
        {
            // Comma-joined rep ids read from ExtRetTemp, such as "3,7,12", or an empty string when
            // no rep has lost customers.
            string repids = GetRepsFromExtData();
            // SQL Server rejects an empty IN () list, so a placeholder id keeps the statement
            // valid when the list is blank.
            if(repids.Trim() == string.Empty)
            {
                repids = "-999";
            }

            // A customer qualifies when its client date is on or before the start date, its sales
            // header is active with stage 'P' and one of the listed sources, and it has a release
            // month or envelope mailing on or after the start date but none between start and end
            // date. A release month is turned into a date from the year text, the two-digit month
            // and '01', so month 3 becomes the year followed by '0301'. MAX over no rows is NULL,
            // so the IS NULL test means no envelope mailing falls in the range.
            string sqlcmd = @"SELECT distinct  cd.companyname, ss.display, cd.clientdate, u.shortname, (u.fname + ' ' + u.lname) as REP FROM contactdetails cd
	left join salesheader sh on cd.id=sh.lead_id
	left join users u on u.id = sh.assignedto
	left join source ss on ss.id = sh.leadsourceid
	where sh.active = 'Y' and sh.stage = 'P' and cd.clientdate <= @stdate and sh.LeadSourceID in(2,6,7)
	and sh.assignedto in(@repsid)
	
	and (
		EXISTS(select cd1.id
			from contactdetails cd1 inner join 
			salesheader sh on sh.lead_id = cd1.id inner join 
			salesdetails sd on sh.id = sd.salesheader_id inner join
			releaseschedule rs on rs.id = sd.release_id
			where (
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE) >= @stdate
			)
			and cd.id = cd1.id
		)
		OR (select MAX(em.date)
			from contactdetails cd2 
			left join salesheader sh on sh.lead_id = cd2.id
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
			where CAST(em.date as DATE) >= @stdate AND cd.id = cd2.id
		) IS NOT NULL
	)
	and NOT EXISTS(select cd1.id
			from contactdetails cd1 inner join 
			salesheader sh on sh.lead_id = cd1.id inner join 
			salesdetails sd on sh.id = sd.salesheader_id inner join
			releaseschedule rs on rs.id = sd.release_id
			where (
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE) between @stdate and @enddate
			)
			and cd.id = cd1.id
		)
		and (select MAX(em.date)
			from contactdetails cd2 
			left join salesheader sh on sh.lead_id = cd2.id
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
			where CAST(em.date as DATE) between @stdate and @enddate AND cd.id = cd2.id
		) IS NULL and u.mdiversion = 1 and u.active = 'Y'
		
		order by u.shortname";
            // The id list is pasted in as text because it is a comma list; only @stdate and
            // @enddate stay real parameters.
            sqlcmd = sqlcmd.Replace("@repsid", repids);
                        
            DataTable tmp_dt = new DataTable();
            // The connection is not opened here; SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again afterwards.
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            // A CommandTimeout of 0 lets the nested EXISTS and MAX subqueries run with no time
            // limit.
            SqlCommand m_cmd = new SqlCommand(sqlcmd, m_conn) { CommandTimeout = 0, CommandText = sqlcmd };
            // A null date goes in as an empty string so that the parameter still carries a value.
            // SQL Server converts the string when it compares it with the date columns.
            m_cmd.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);
            m_cmd.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(m_cmd);
            
            da.Fill(tmp_dt);


            return tmp_dt;
        }

        /// <summary>
        /// Reads every repid from ExtRetTemp where LostCustomers is above zero, in id order, and
        /// joins them with commas. Returns an empty string when no row matches.
        /// </summary>
        private string GetRepsFromExtData()
        {
            string sqlcmd = @"select repid from ExtRetTemp  where LostCustomers > 0 order by repid";
            DataTable tmp_dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlcmd, m_conn) { CommandText = sqlcmd });
            da.Fill(tmp_dt);

            string repids = "";
            // A comma goes only between items, so rows 3, 7 and 12 give "3,7,12" with no trailing
            // comma.
            for(int i = 0; i < tmp_dt.Rows.Count; i++)
            {
                repids += tmp_dt.Rows[i]["repid"].ToString();
                if(i < tmp_dt.Rows.Count-1)
                {
                    repids += ",";
                }
            }

            return repids;
        }


        /// <summary>
        /// Same as GetRepsFromExtData, but reads NewRetTemp, which NewCustomerRet creates.
        /// </summary>
        private string GetRepsFromNewData()
        {
            string sqlcmd = @"select repid from NewRetTemp  where LostCustomers > 0 order by repid";
            DataTable tmp_dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlcmd, m_conn) { CommandText = sqlcmd });
            da.Fill(tmp_dt);

            string repids = "";
            for (int i = 0; i < tmp_dt.Rows.Count; i++)
            {
                repids += tmp_dt.Rows[i]["repid"].ToString();
                if (i < tmp_dt.Rows.Count - 1)
                {
                    repids += ",";
                }
            }

            return repids;
        }

        /// <summary>
        /// Returns every NewRetTemp column plus Retention, the share of new customers not lost, as
        /// a percentage. With TotalNewCustomers 20 and LostCustomers 5 it gives 100 * (20 - 5) / 20
        /// = 75; a zero total gives 0 so that nothing is divided by zero. The decimal casts keep
        /// the division from truncating to an integer.
        /// </summary>
        private DataTable GetFinalNewRet()
        {
            string sqlcmd = @"select *, case when TotalNewCustomers = 0 then 0 else 100* (Cast(TotalNewCustomers as decimal) - Cast(LostCustomers as decimal))/Cast(TotalNewCustomers  as decimal) end as Retention from NewRetTemp";
            DataTable tmp_dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlcmd, m_conn) { CommandText = sqlcmd });
            da.Fill(tmp_dt);

            return tmp_dt;
        }

        /// <summary>
        /// Same calculation as GetFinalNewRet over ExtRetTemp, using TotalExistingCustomers as the
        /// base. For example, 8 existing and 2 lost give 100 * 6 / 8 = 75.
        /// </summary>
        private DataTable GetFinalExtRet()
        {
            string sqlcmd = @"select *, case when TotalExistingCustomers = 0 then 0 else 100* (Cast(TotalExistingCustomers as decimal) - Cast(LostCustomers as decimal))/Cast(TotalExistingCustomers  as decimal) end as Retention from ExtRetTemp";
            DataTable tmp_dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlcmd, m_conn) { CommandText = sqlcmd });
            da.Fill(tmp_dt);

            return tmp_dt;
        }

        /// <summary>
        /// Creates NewRetTemp with one row per active rep having mdiversion 1: shortname, RepID,
        /// Rep name, TotalNewCustomers and LostCustomers for customers whose client date falls
        /// between the start and end dates. SELECT ... INTO creates the table, so SQL Server raises
        /// an error if NewRetTemp already exists when this runs.
        /// </summary>
        private void NewCustomerRet(string st_date, string end_date, string selected_reps)
        {
            DataTable dtb = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlCommand m_cmd = new SqlCommand() { CommandTimeout = 0, Connection = m_conn };

            string repscond = "";
            // selected_reps must be non-null because Trim is called on it. A blank value leaves
            // out the rep filter, so every active rep with mdiversion 1 gets a row.
            if (selected_reps.Trim() != string.Empty)
            {
                repscond = " and u.id in (" + ToIdList(selected_reps) + ")";
            }

            // TotalNewCustomers counts a rep's active stage 'P' headers from the listed sources
            // with a client date in range and with a release month or envelope mailing on or after
            // the start date. LostCustomers applies the same test and also requires that no
            // release month and no envelope mailing fall between the start and end dates. Each
            // count is a correlated subquery on u.id, so a rep with no customers still gets a row
            // with zeros.
            string sqlcmd = @"SELECT u.shortname, u.id as RepID, RTrim(Coalesce(u.fname + ' ','') + Coalesce(u.lname, '')) as 'Rep',
	(SELECT COUNT(*) FROM contactdetails cd
	left join salesheader sh on cd.id=sh.lead_id
	where sh.active = 'Y' and sh.stage = 'P' and cd.clientdate BETWEEN @stdate and @enddate and sh.LeadSourceID in(2,6,7)
	and sh.assignedto = u.id
	and (
			EXISTS(select cd1.id
				from contactdetails cd1 inner join 
				salesheader sh on sh.lead_id = cd1.id inner join 
				salesdetails sd on sh.id = sd.salesheader_id inner join
				releaseschedule rs on rs.id = sd.release_id
				where (
					CAST(
						CAST(rs.mailingYear AS CHAR(4)) +
						RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
						RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
					AS DATE) >= @stdate
				)
				and cd.id = cd1.id
			)
			OR (select MAX(em.date)
				from contactdetails cd2 
				left join salesheader sh on sh.lead_id = cd2.id
				left join envelope_order eo on eo.header_id=sh.id
				left join envelope_mailing em on eo.mailing_id=em.id
				where CAST(em.date as DATE) >= @stdate AND cd.id = cd2.id
			) IS NOT NULL
		)	
	) as TotalNewCustomers,
	(SELECT COUNT(*) FROM contactdetails cd
	left join salesheader sh on cd.id=sh.lead_id
	where sh.active = 'Y' and sh.stage = 'P' and cd.clientdate BETWEEN @stdate and @enddate and sh.LeadSourceID in(2,6,7)
	and sh.assignedto = u.id
	
	and (
			EXISTS(select cd1.id
				from contactdetails cd1 inner join 
				salesheader sh on sh.lead_id = cd1.id inner join 
				salesdetails sd on sh.id = sd.salesheader_id inner join
				releaseschedule rs on rs.id = sd.release_id
				where (
					CAST(
						CAST(rs.mailingYear AS CHAR(4)) +
						RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
						RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
					AS DATE) >= @stdate
				)
				and cd.id = cd1.id
			)
			OR (select MAX(em.date)
				from contactdetails cd2 
				left join salesheader sh on sh.lead_id = cd2.id
				left join envelope_order eo on eo.header_id=sh.id
				left join envelope_mailing em on eo.mailing_id=em.id
				where CAST(em.date as DATE) >= @stdate AND cd.id = cd2.id
			) IS NOT NULL
		)	
	and NOT EXISTS(select cd1.id
			from contactdetails cd1 inner join 
			salesheader sh on sh.lead_id = cd1.id inner join 
			salesdetails sd on sh.id = sd.salesheader_id inner join
			releaseschedule rs on rs.id = sd.release_id
			where (
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE) between @stdate and @enddate
			)
			and cd.id = cd1.id
		)
		and (select MAX(em.date)
			from contactdetails cd2 
			left join salesheader sh on sh.lead_id = cd2.id
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
			where CAST(em.date as DATE) between @stdate and @enddate AND cd.id = cd2.id
		) IS NULL
	) as LostCustomers
into NewRetTemp FROM users u
WHERE u.mdiversion = 1 and u.active = 'Y' @repscond
order by u.shortname ASC";

            // Swaps the placeholder for the rep filter text, or for nothing, before the command
            // text is set.
            sqlcmd = sqlcmd.Replace("@repscond", repscond);

            m_cmd.CommandText = sqlcmd;
            m_cmd.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);
            m_cmd.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(m_cmd);
            // Fill is used here only to run the statement; the rows go into NewRetTemp, and dtb
            // gets no rows.
            da.Fill(dtb);
        }

        /// <summary>
        /// Creates ExtRetTemp in the same way as NewCustomerRet, but for existing customers, whose
        /// client date is on or before the start date. As with any SELECT ... INTO, ExtRetTemp must
        /// not already exist when this runs.
        /// </summary>
        private void ExtCustomerRet(string st_date, string end_date, string selected_reps)
        {

            
            DataTable dtb = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlCommand m_cmd = new SqlCommand() { CommandTimeout = 0, Connection = m_conn };

            string repscond = "";
            if (selected_reps.Trim() != string.Empty)
            {
                repscond = " and u.id in (" + ToIdList(selected_reps) + ")";
            }

            // TotalExistingCustomers counts customers whose client date is on or before the start
            // date and who have a release month or envelope mailing on or after it. LostCustomers
            // narrows that set to customers with no release month and no envelope mailing between
            // the start and end dates. These are the same conditions that
            // GetExtCustomerRetDataDetails uses to list the customers one by one.
            string sqlcmd = @"SELECT u.shortname, u.id as RepID, RTrim(Coalesce(u.fname + ' ','') + Coalesce(u.lname, '')) as 'Rep',
	(SELECT COUNT(*) FROM contactdetails cd
	left join salesheader sh on cd.id=sh.lead_id
	where sh.active = 'Y' and sh.stage = 'P' and cd.clientdate <= @stdate and sh.LeadSourceID in(2,6,7)
	and sh.assignedto = u.id
	and (
			EXISTS(select cd1.id
				from contactdetails cd1 inner join 
				salesheader sh on sh.lead_id = cd1.id inner join 
				salesdetails sd on sh.id = sd.salesheader_id inner join
				releaseschedule rs on rs.id = sd.release_id
				where (
					CAST(
						CAST(rs.mailingYear AS CHAR(4)) +
						RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
						RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
					AS DATE) >= @stdate
				)
				and cd.id = cd1.id
			)
			OR (select MAX(em.date)
				from contactdetails cd2 
				left join salesheader sh on sh.lead_id = cd2.id
				left join envelope_order eo on eo.header_id=sh.id
				left join envelope_mailing em on eo.mailing_id=em.id
				where CAST(em.date as DATE) >= @stdate AND cd.id = cd2.id
			) IS NOT NULL
		)
	) as TotalExistingCustomers,
	(SELECT COUNT(*) FROM contactdetails cd
	left join salesheader sh on cd.id=sh.lead_id
	where sh.active = 'Y' and sh.stage = 'P' and cd.clientdate <= @stdate and sh.LeadSourceID in(2,6,7)
	and sh.assignedto = u.id
	
	and (
		EXISTS(select cd1.id
			from contactdetails cd1 inner join 
			salesheader sh on sh.lead_id = cd1.id inner join 
			salesdetails sd on sh.id = sd.salesheader_id inner join
			releaseschedule rs on rs.id = sd.release_id
			where (
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE) >= @stdate
			)
			and cd.id = cd1.id
		)
		OR (select MAX(em.date)
			from contactdetails cd2 
			left join salesheader sh on sh.lead_id = cd2.id
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
			where CAST(em.date as DATE) >= @stdate AND cd.id = cd2.id
		) IS NOT NULL
	)
	and NOT EXISTS(select cd1.id
			from contactdetails cd1 inner join 
			salesheader sh on sh.lead_id = cd1.id inner join 
			salesdetails sd on sh.id = sd.salesheader_id inner join
			releaseschedule rs on rs.id = sd.release_id
			where (
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE) between @stdate and @enddate
			)
			and cd.id = cd1.id
		)
		and (select MAX(em.date)
			from contactdetails cd2 
			left join salesheader sh on sh.lead_id = cd2.id
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
			where CAST(em.date as DATE) between @stdate and @enddate AND cd.id = cd2.id
		) IS NULL
	) as LostCustomers
into ExtRetTemp FROM users u
WHERE u.mdiversion = 1 and u.active = 'Y' @repscond
order by u.shortname ASC";

            // An empty repscond removes the placeholder entirely, which leaves the WHERE clause
            // ending at u.active = 'Y'.
            sqlcmd = sqlcmd.Replace("@repscond", repscond);

            m_cmd.CommandText = sqlcmd;
            m_cmd.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);
            m_cmd.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(m_cmd);
            // Runs the INTO statement, which fills ExtRetTemp for GetFinalExtRet and
            // GetRepsFromExtData; dtb itself stays empty.
            da.Fill(dtb);
        }

        /// <summary>
        /// Returns one row per customer whose client date lies between the given dates, using only
        /// its highest-id active stage 'P' sales header. Each row carries category, rep and
        /// logged-by names, the sum of detail subtotals, several derived dates, and revenue split
        /// by order type. selected_reps must be non-null, and a blank value means all reps.
        /// </summary>
        public DataTable NewCl1New(String st_date, String end_date, String selected_reps)
        {


            string repscond = "";
            // The rep filter lands right after clientdate is not null in the WHERE clause, so it
            // needs its leading "and".
            if (selected_reps.Trim() != string.Empty)
            {
                repscond = " and u.id in(" + ToIdList(selected_reps) + ") ";
            }

            DataTable dtb = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlCommand m_cmd = new SqlCommand();
            m_cmd.Connection = m_conn;

            // last_activity is the latest of four dates: the first day of a release month, an
            // envelope order mailing date, an envelope cover order mailing date, and a digital
            // order Month, each ignoring rows whose status or contractCanceled code is in its
            // excluded list. MMM is the later of the newest active meeting date and the newest
            // sale note date. MagazineRev sums details across all of the customer's headers, while
            // EnvelopeRev, SoloRev, PORev and DigitalRev use only the selected header. The
            // DISTINCT meetings join matches at most one row per lead and user, so it does not
            // multiply the summed revenue.
            string sqlcmd = "select cg.display as categorygroup,cs.category, cd.id, u.shortname, (u.fname + ' ' + u.lname) as UName, (u1.fname + ' ' + u1.lname) as LBY, cd.companyname, cd.clientdate, s.display, sum(sd.subtotal) as revenue,  \r\n\r\n                     \r\n                      " +
                            @"(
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
            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'S' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)
            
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
) as last_activity,
 
(
    SELECT MAX(dt) FROM (
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id 
            ) as dt
) as MMM,

ISNULL((
		SELECT SUM(subtotal) FROM salesheader sh
		LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
		WHERE sh.lead_id = cd.id and (sd.contractCanceled NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D') or sd.contractCanceled IS NULL)
),0) as 'MagazineRev',
(
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_order eo
		WHERE eo.header_id = sh.id and eo.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D') and eo.totalqty > (eo.solo + eo.print_only)
	),0)+
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_cover_order eco
		WHERE eco.header = sh.id and eco.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D')
	),0)
) as 'EnvelopeRev',
ISNULL((
	SELECT SUM(subtotal) FROM envelope_order eo
	WHERE eo.header_id = sh.id
	and eo.status NOT IN ('C', 'P') and eo.solo > 0 and (eo.print_only <= 500 and eo.totalqty = (eo.print_only + eo.solo))
),0) as 'SoloRev',
ISNULL((
	SELECT SUM(subtotal) FROM envelope_order eo
	WHERE eo.header_id = sh.id
	and eo.status NOT IN ('C', 'P') and eo.print_only > 0 and (eo.solo = 0 and eo.totalqty = (eo.print_only + eo.solo))
),0) as 'PORev',
ISNULL((
		SELECT SUM(subtotal) FROM digital_order do
		WHERE do.header_id = sh.id and do.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D')
),0) as 'DigitalRev'
                       
 


                      from contactdetails cd inner join 
                      salesheader sh on sh.lead_id = cd.id left join 
                      salesdetails sd on sd.salesheader_id = sh.id left join 
                      categories cs on cs.id = sh.category_id left join 
                      categorygroup cg on cg.id = cs.categorygroup left join 
                      users u on u.id = sh.assignedto left join
                      source s on s.id = sh.leadsourceid
                      left join users u1 on u1.id = cd.loggedby
                      left join (select distinct leadid, userid from meetings) me on me.leadid = cd.id and me.userid = sh.assignedto 

                      where clientdate is not null @rep_cond_str and clientdate between @stdate and @enddate and sh.stage = 'P' and sh.active = 'Y' and sh.id = (select MAX(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between @stdate and @enddate  )  group by sh.id, cd.id,cg.display, cs.category, u.shortname, u.fname, u.lname, u1.fname, u1.lname,  cd.companyname, s.display,  cd.clientdate order by u.shortname, cd.companyname";
            // Replaces the placeholder with the rep IN list, or with nothing when no reps were
            // chosen.
            sqlcmd = sqlcmd.Replace("@rep_cond_str", repscond);

            m_cmd.CommandText = sqlcmd;
            m_cmd.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);
            m_cmd.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(m_cmd);
            // Fill opens and closes the connection itself; CommandTimeout is left at its default
            // here.
            da.Fill(dtb);


            return dtb;
        }

        /// <summary>
        /// A shorter form of NewCl1New that keeps the same customer, date, stage and highest-header
        /// filters. It returns only id, rep and logged-by names, company, client date, source and
        /// the summed detail subtotal.
        /// </summary>
        public DataTable NewCl1(String st_date, String end_date, String selected_reps)
        {


            string repscond = "";
            if (selected_reps.Trim() != string.Empty)
            {
                // Same rep filter as NewCl1New; a null selected_reps makes Trim throw before any
                // query is sent.
                repscond = " and u.id in(" + ToIdList(selected_reps) + ") ";
            }

            DataTable dtb = new DataTable();
            SqlConnection m_conn = new SqlConnection(this.m_conn_str);
            SqlCommand m_cmd = new SqlCommand();
            m_cmd.Connection = m_conn;

            // Grouping by cd.id and the name columns folds the detail lines of the chosen header
            // into one revenue total per customer.
            string sqlcmd = "select  cd.id, u.shortname, (u.fname + ' ' + u.lname) as UName, (u1.fname + ' ' + u1.lname) as LBY, cd.companyname, cd.clientdate, s.display, sum(sd.subtotal) as revenue\r\n" +
                            "                      from contactdetails cd inner join \r\n" +
                            "                      salesheader sh on sh.lead_id = cd.id left join \r\n" +
                            "                      salesdetails sd on sd.salesheader_id = sh.id left join \r\n" +
                            "                      users u on u.id = sh.assignedto left join\r\n" +
                            "                      source s on s.id = sh.leadsourceid\r\n" +
                            "                      left join users u1 on u1.id = cd.loggedby\r\n\r\n" +
                            "                      where clientdate is not null @rep_cond_str and clientdate between @stdate and @enddate and sh.stage = 'P' and sh.active = 'Y' and sh.id = (select MAX(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between @stdate and @enddate  )  group by cd.id, u.shortname, u.fname, u.lname, u1.fname, u1.lname,  cd.companyname, s.display,  cd.clientdate order by u.shortname, cd.companyname";
            // Fills the single placeholder in the WHERE clause before the command text is
            // assigned.
            sqlcmd = sqlcmd.Replace("@rep_cond_str", repscond);

            m_cmd.CommandText = sqlcmd;
            m_cmd.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);
            m_cmd.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(m_cmd);
            da.Fill(dtb);


            return dtb;
        }



        /// <summary>
        /// Builds, but does not run, a query for distinct active mailing groups in the given years,
        /// with display built as shortname plus '-' plus mailingname, sorted by display. The div
        /// argument must be non-null because Trim is called on it.
        /// </summary>
        public SqlCommand GetMailingsListByYearsFR(String years_str, int publ_id, string div)
        {
            string publ_cond = "";
            string div_cond = "";
            // A publ_id of -99 drops the publication filter, so groups from every publication are
            // returned.
            if (publ_id != -99)
            {
                publ_cond = " and rs.publication_id = " + publ_id.ToString() + " ";
            }

            if (div.Trim() != string.Empty)
            {
                div_cond = "";
            }

            String sqlcmd =
                @"select distinct mg.mailinggroupid, shortname,release_month_num, mailingname,
(shortname + '-' + mailingname) as display, release_month
from mailinggroup mg inner join 
releaseschedule rs on mg.mailinggroupid = rs.mailinggroup inner join 
publications p on p.id = rs.publication_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
where mg.mailingyear in (@mailingyears) and mg.mailinggroupid is not null and rs.active = 'Y' @publidparamstr @divparamstr order by display";

            // The years list replaces @mailingyears inside the IN clause, and the two condition
            // strings replace their placeholders, empty ones leaving nothing behind.
            sqlcmd = sqlcmd.Replace("@mailingyears", ToIdList(years_str)).Replace("@divparamstr", div_cond).Replace("@publidparamstr", publ_cond);
            // The command has no connection, so the caller must set Connection before executing
            // it.
            return new SqlCommand(sqlcmd);
        }

        /// <summary>
        /// Builds an unexecuted command listing distinct active mailing groups for the given years
        /// and one publication, sorted by display.
        /// </summary>
        public SqlCommand GetMailingsListByYears(String years_str, int publ_id)
        {
            // The publication id is an int, so its text form is added straight into the WHERE
            // clause.
            String sqlcmd =
                @"select distinct mg.mailinggroupid, shortname,release_month_num, mailingname,
(shortname + '-' + mailingname) as display, release_month
from mailinggroup mg inner join 
releaseschedule rs on mg.mailinggroupid = rs.mailinggroup inner join 
publications p on p.id = rs.publication_id
where mg.mailingyear in (@mailingyears) and mg.mailinggroupid is not null and rs.active = 'Y' and rs.publication_id = " + publ_id.ToString() + " order by display";
            // Only the years list needs substituting; as in GetMailingsListByYearsFR, the returned
            // command has no connection.
            sqlcmd = sqlcmd.Replace("@mailingyears", ToIdList(years_str));

            return new SqlCommand(sqlcmd);
        }
    }
}
