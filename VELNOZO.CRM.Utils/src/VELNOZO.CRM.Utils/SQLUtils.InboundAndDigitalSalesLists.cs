/*
 * Builds and runs two SQL reports: a list of inbound leads that have gone quiet, and a filtered
 * list of digital orders for one year. Each method assembles its statement from fixed SQL text
 * plus optional filter fragments chosen from its arguments. The inbound list passes the finished
 * text to querySql and returns its rows. The digital list runs its own SqlCommand on m_conn_str,
 * binds the cancellation reason and the date bounds as parameters, and fills a DataTable through a
 * SqlDataAdapter.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Mail;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region Public SQL Methods


        /* code fro getting inbound sales list + filters */
        public DataRowCollection GetInboundSalesListNoSale(string leadSourceIds, int teamId, int repId, bool isShowCompleted, int weeks)
        {
            // TOP 10 must sit between "select" and the column list, so the statement is started
            // here and the columns are appended afterwards.
            string sql = @"select ";

            // In LOCAL mode the result is capped at ten rows, and the whole WHERE block below is
            // skipped, so no filter argument has any effect.
            if (Config.MODE == "LOCAL")
            {
                sql += " top 10 ";
            }

            // The first OUTER APPLY keeps only the newest active sales header per contact (highest
            // sh.id), so each contact yields one row. sn is the assigned rep's latest note on the
            // lead and mtg is that rep's latest active meeting; both feed the inactivity tests
            // below. The notes column instead takes the latest active note by anyone.
            // minutes_since is null when the rep has logged no note.
            sql += @"
	                (CASE sh.stage
	                WHEN 'P' THEN 'Client'
	                WHEN 'S' THEN 'Lead'
	                ELSE 'Not Assigned' END) as Stage,
                    (select top(1) note from salenotes ln where ln.leadid=cd.id and ln.active='Y' order by seq_id desc) as notes,
	                sup.shortname as mgr, u.fname+' '+u.lname as rep,
	                cd.companyname,cd.city, s.display as leadSource, cs.display as leadSouceDetail,
	                sh.dateassigned as DateAssigned,
                    cd.clientStatus,
                    cd.id as lead_id,
	                DATEDIFF(mi, sn.loggedDate, GETDATE()) as minutes_since
                from contactdetails cd
                OUTER APPLY
	                (
	                SELECT  TOP 1 *
	                FROM    salesheader sh
	                WHERE   sh.lead_id = cd.id and sh.active='Y'
	                ORDER BY sh.id DESC
	                ) sh
                left join source s on s.id = sh.LeadSourceID
                left join callinsource cs on cs.callin_id = sh.LeadSourceDetailsID
                left join users u on u.id = sh.assignedto
                left join users sup on sup.id = u.supervisorId
                OUTER APPLY
	                (
	                SELECT  TOP 1 *
	                FROM    salenotes s2
	                WHERE   s2.loggedBy = u.id and s2.leadid = cd.id
	                ORDER BY s2.seq_id DESC
	                ) sn
                OUTER APPLY
	                (
	                SELECT  TOP 1 *
	                FROM    meetings m2
	                WHERE   m2.userid = u.id and m2.leadid = cd.id and m2.active = 'Y'
	                ORDER BY m2.id DESC
	                ) mtg	
                ";

            if (Config.MODE != "LOCAL")
            {
                // Every non-local result is limited to contacts whose clientstatus is 1.
                sql += @"WHERE 
                 --sup.shortname IN ('JGE', 'GTAE', 'BANM', 'GHO', 'SWO') and 
                 cd.clientstatus = 1 ";

                // This sets the newer edge of the age window: the header must be at least `weeks`
                // weeks old. It opens a parenthesis that the next fragment closes. For example,
                // weeks = 3 requires date_created <= today minus 3 weeks.
                sql += @" and 
                     (
	                    CAST(sh.date_created as DATE) <= DATEADD(wk, -" + weeks + ", CAST(GETDATE() as DATE))";

                // The older edge depends on weeks. With weeks = 1 the header must be younger than
                // 2 weeks, giving a window of 1 to 2 weeks. Otherwise the header must be younger
                // than 24 weeks, so weeks = 3 keeps headers created between 3 and 24 weeks ago.
                if (weeks == 1)
                {
					// 1 week, only show leads made in prior 2 weeks
					sql += @"
                    ) 
                     and 
                     (
	                    CAST(sh.date_created as DATE) > DATEADD(wk, -" + (1 + weeks).ToString() + ", CAST(GETDATE() as DATE))";
				}
                else
                {
					// > 1 week, only show leads made in prior 24 weeks
					sql += @"
                    ) 
                     and 
                     (
	                    CAST(sh.date_created as DATE) > DATEADD(wk, -" + 24.ToString() + ", CAST(GETDATE() as DATE))";
				}

                // ISNULL(...,0) turns a missing note into SQL Server's zero date, which makes the
                // minute difference very large. A lead whose rep never logged a note therefore
                // counts as inactive. The threshold in minutes comes from
                // Config.getInboundSalesInterval(weeks).
                sql += @"
                    ) 
                -- no activity or sale in weeks
                and DATEDIFF(mi, ISNULL(sn.loggedDate,0), GETDATE()) >= " + Config.getInboundSalesInterval(weeks);
                // This applies the same inactivity threshold to the rep's latest meeting date, so
                // both the note and the meeting must be old enough.
                sql += @"
                and DATEDIFF(mi, ISNULL(mtg.timedate,0), GETDATE()) >= " + Config.getInboundSalesInterval(weeks);

                // lead source filter
                if (leadSourceIds != null && leadSourceIds != "" && leadSourceIds.IndexOf("-99")<0)
                {
                    // The source filter is skipped when the list is empty or contains -99, so that
                    // value returns every lead source.
                    sql += " and sh.LeadSourceID in (" + ToSafeIdList(leadSourceIds) + ") ";
                }

                // rep filter
                if (repId > 0)
                {
                    // repId and teamId are concatenated as integers; zero or a negative value
                    // leaves the filter out.
                    sql += " and sh.assignedto in (" + repId + ") ";
                }

                // manager filter
                if (teamId > 0)
                {
                    // The team is matched through the assigned rep's supervisor, not through a
                    // team column on the header.
                    sql += " and sup.id in (" + teamId + ") ";
                }

                if(!isShowCompleted)
                {
                    // This drops leads with future work: a quote, a note or a meeting dated from
                    // now on, or magazine, envelope, envelope-cover or digital activity in or
                    // after the current month. The month start comes from DATEADD(month,
                    // DATEDIFF(month, 0, GETDATE()), 0). A magazine release is built as year +
                    // two-digit month + "01"; for example, month 3 gives "…0301". The MAX(...) IS
                    // NULL tests are true when no row passes the date condition.
                    sql += @"
                        -- check notes/future activities
                        AND NOT EXISTS(
	                        SELECT id from quotes q
	                        WHERE q.header_id = sh.id AND q.date_created >= GETDATE()
                        )
                        AND NOT EXISTS(
	                        SELECT sn.seq_id from salenotes sn
	                        WHERE sn.leadid = cd.id AND sn.loggedDate >= GETDATE() AND sn.loggedBy = u.id
                        )
                        AND NOT EXISTS(
	                        SELECT m.id from meetings m
	                        WHERE m.leadid = cd.id AND CAST(m.timedate as DATE) >= GETDATE() AND m.userid = u.id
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
		                        AS DATE) >= DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0)
	                        )
	                        and cd.id = cd1.id)

                        -- check envelope activity
                        and (select MAX(em.date)
	                        from contactdetails cd2 
	                        left join salesheader sh on sh.lead_id = cd2.id
	                        left join envelope_order eo on eo.header_id=sh.id
	                        left join envelope_mailing em on eo.mailing_id=em.id
	                        where CAST(em.date as DATE) >= DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0) AND cd.id = cd2.id
                        ) IS NULL

                        -- check envelope cover activity
                        and (select MAX(em.date)
	                        from contactdetails cd2 
	                        left join salesheader sh on sh.lead_id = cd2.id
	                        left join envelope_cover_order eco on eco.header=sh.id
	                        left join envelope_mailing em on eco.mailing_id=em.id
	                        where CAST(em.date as DATE) >= DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0) AND cd.id = cd2.id
                        ) IS NULL

                        -- check digital order activity
                        and (select MAX(do.Month)
	                        from contactdetails cd2 
	                        left join salesheader sh on sh.lead_id = cd2.id
	                        left join digital_order do on do.header_id = sh.id
	                        where CAST(do.Month as DATE) >= DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0) AND cd.id = cd2.id
                        ) IS NULL

                    ";
                }

            }

            // In SQL Server a descending sort places NULL last, so contacts with no active header
            // come after all assigned ones.
            sql += " order by sh.dateassigned desc";

            // The caller receives the rows of the first result produced by querySql.
            return querySql(sql);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each string filter is overwritten by its SQL fragment when it is non-blank. A blank
        /// value stays empty, so its placeholder disappears from the query. These strings must not
        /// be null, because Trim is called on each one.
        /// </summary>
        public DataTable GetDigitalSalesListData(int year, string products_ids, string months, string reps, int selected_status, int sales_gr, string tags_ids, string enteredby, string filter, DateTime? from, DateTime? to, bool all_dates, OrderCancelledReason SelectedCancellationReason)
        {
            if (products_ids.Trim() != string.Empty)
                products_ids = " and dg.product_id in (" + ToSafeIdList(products_ids) + ") ";

            // The months are month numbers (1 to 12), compared with Month(dg.Month) within the
            // chosen year.
            if (months.Trim() != string.Empty)
                months = " and Month(dg.Month) in (" + ToSafeIdList(months) + ") ";

            if (reps.Trim() != string.Empty)
                reps = " and sh.assignedto in (" + ToSafeIdList(reps) + ") ";

            var status_query = "";
            // With 0, Q, A, R, S and D are excluded, and null statuses also drop out because <>
            // against NULL is not true. With 1, C and L are excluded as well, but null is kept
            // explicitly. With 2 only C is kept, and any other value keeps only P.
            if (selected_status == 0)
                status_query = " and dg.status <> 'Q' and dg.status <> 'A' and dg.status <> 'R' and dg.status <> 'S' and dg.status <> 'D'  ";
            else if (selected_status == 1)
                status_query = " and ((dg.status <> 'C' and dg.status <> 'L' and dg.status <> 'Q' and dg.status <> 'A' and dg.status <> 'R' and dg.status <> 'S' and dg.status <> 'D') or dg.status is null) ";
            else if (selected_status == 2)
                status_query = " and dg.status = 'C' ";
            else
                status_query = " and dg.status = 'P' ";


            var sales_gr_query = "";
            // Sales group 1 means a null status or status 1 or 5 to 10, and group 2 means statuses
            // 2, 3, 4 and 11. Groups 3 to 12 each select that single status, and any other value
            // adds no condition.
            if (sales_gr == 1)
                sales_gr_query = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10)) ";
            else if (sales_gr == 2)
                sales_gr_query = " and cd.clientStatus in(2,3,4,11) ";
            else if (sales_gr == 3)
                sales_gr_query = " and cd.clientStatus in(3) ";
            else if (sales_gr == 4)
                sales_gr_query = " and cd.clientStatus in(4) ";
            else if (sales_gr == 5)
                sales_gr_query = " and cd.clientStatus in(5) ";
            else if (sales_gr == 6)
                sales_gr_query = " and cd.clientStatus in(6) ";
            else if (sales_gr == 7)
                sales_gr_query = " and cd.clientStatus in(7) ";
            else if (sales_gr == 8)
                sales_gr_query = " and cd.clientStatus in(8) ";
            else if (sales_gr == 9)
                sales_gr_query = " and cd.clientStatus in(9) ";
            else if (sales_gr == 10)
                sales_gr_query = " and cd.clientStatus in(10) ";
            else if (sales_gr == 11)
                sales_gr_query = " and cd.clientStatus in(11) ";
            else if (sales_gr == 12)
                sales_gr_query = " and cd.clientStatus in(12) ";

            else
                sales_gr_query = "";

            // The tag join can repeat an order once per tag of its contact; the DISTINCT in the
            // query collapses those repeats.
            if (tags_ids.Trim() != string.Empty)
                tags_ids = " and ct.TagID in(" + ToSafeIdList(tags_ids) + ") ";

            if (enteredby.Trim() != string.Empty)
                enteredby = " and dg.entered_by in(" + ToSafeIdList(enteredby) + ") ";

            //Reason
            var reason_query = "";
            // The reason name is bound as @reason and matched as a substring through LIKE '%' +
            // @reason + '%'.
            if (SelectedCancellationReason != null && SelectedCancellationReason.Name.Trim() != string.Empty)
                reason_query = " and dg.reason like '%' + @reason + '%'";


            if (filter.Trim() != string.Empty)
            {
                // The company filter accepts either spelling of a quoted name. Doubling the quote
                // matches a literal apostrophe, and stripping it matches the name without one, so
                // "O'Neil" finds both "O'Neil" and "ONeil".
                var n_filter_1 = filter.Replace("'", "''");
                var n_filter_2 = filter.Replace("'", "");
                filter = " and ((cd.CompanyName like('%"+ n_filter_1 + "%'))  or (cd.CompanyName like('%"+ n_filter_2 +"%') )) ";
            }

            var datefilter = "";
            if (!all_dates)
            {
                // A null @from or @to leaves that end of the range open. Only the date part of
                // date_created is compared.
                datefilter = " and (@from is null or CAST(dg.date_created as Date) >= @from) and (@to is null or CAST(dg.date_created as Date) <= @to) ";
            }


            // The @-prefixed tokens here are text placeholders replaced before execution; they
            // never reach SQL Server as parameters. The year is concatenated as an integer. A null
            // booking type is joined to booking type 1.
            var query = @"select distinct cd.id as CustomNum,cd.division,sh.LeadSourceName,sh.LeadSourceDetailsName, dg.header_id as HeaderID, dg.id as ID, dg.date_created as DateCreated, dg.date_modified as DateModified, dg.status as Status, dg.contract_number as ContractNumber, dg.tracking_number as TrackNumber, dg.quantity as QTY,                
                              dg.price as Price, dg.tax as Tax, dg.subtotal as SubT, dg.total as Total, dg.commission as Commission, dg.discount as Discount, dg.order_num as Order_num, dg.Month as MonthO, dg.Fee, dg.Note,
                              cd.CompanyName as CompanyName,  dp.Product_name as ProductName, u2.fname + ' '  + u2.lname as EnteredBy, cls.StatusName, u.fname + ' '  + u.lname as REP, (pt_text + '-' + ptd_text) as PaymentDisplayText, pp.name as PaymentPromotionText,
                              pm.PaymentMethod, c.display as category, bt.Name as BookingType, bt.ID as BookingTypeID
from digital_order dg
left join salesheader sh on sh.id = dg.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join PaymentMethod pm on pm.ID = dg.paymentmethod
left join categories categ on categ.id = sh.category_id
left join categorygroup c on c.id = cd.categorygroupid
left join clientstatus cls on cls.statusId = cd.clientStatus
left join paymenttypedetail ptd on ptd.ptd_id = dg.paymentdetail
left join paymentpromotion pp on pp.pp_id = dg.paymentpromotionid
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join contactdetails_tag ct on ct.ContactID = cd.id
left join users u2 on u2.id = dg.entered_by
left join Digital_Products dp on dp.ID = dg.product_id
left join booking_types bt on ISNULL(dg.bookingType_id, 1) = bt.Id
where Year(dg.Month) = " + year + @" @monthscondstr @productcondstr @repscondstr @statuscondstr @statusgrcondstr @covercondstr @filtercondstr @datecondstr @cancellation_readon_str order by cd.CompanyName";


            // The placeholder names differ from their first differing letter onward (for example
            // @statusc and @statusg), so each Replace touches only its own token.
            query = query.Replace("@monthscondstr", months)
                .Replace("@productcondstr", products_ids)
                .Replace("@repscondstr", reps)
                .Replace("@statuscondstr", status_query)
                .Replace("@statusgrcondstr", sales_gr_query)
                .Replace("@covercondstr", tags_ids)
                .Replace("@filtercondstr", filter)
                .Replace("@datecondstr", (all_dates) ? "" : datefilter)
                .Replace("@cancellation_readon_str", reason_query);

            var dt = new DataTable();
            var conn = new SqlConnection(m_conn_str);
            // A CommandTimeout of 0 lets the query run with no time limit.
            var cmd = new SqlCommand(query, conn) { CommandTimeout = 0 };
            // @reason is added only when its fragment is in the text, and likewise @from and @to
            // only when the date filter is present. A null bound is sent as DBNull so that the "is
            // null" test in SQL succeeds.
            if (reason_query != "")
                cmd.Parameters.AddWithValue("@reason", SelectedCancellationReason.Name.Trim());
            if (!all_dates)
            {
                cmd.Parameters.Add("@from", SqlDbType.Date).Value = (object)from ?? DBNull.Value;
                cmd.Parameters.Add("@to", SqlDbType.Date).Value = (object)to ?? DBNull.Value;
            }
            var da = new SqlDataAdapter(cmd);
            // Fill opens the closed connection for the query and closes it again afterwards.
            da.Fill(dt);
            return dt;
        }

        // keeps only the numeric entries of a comma separated id list
        #endregion
    }
}
