/*
 * Fills typed tables of brateviaDataSet with report rows from SQL Server queries bounded by a date
 * range. Each adapter passes its own fixed query text and parameters to the shared protected Fill
 * of the base class. That Fill optionally clears the table, runs the query on the adapter's
 * Connection and returns the number of rows added. Connection must be assigned before any Fill is
 * called.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters
{
    /// <summary>
    ///     Base of the brateviaDataSet table adapters: a connection and the fill of a table from a query
    /// </summary>
    public abstract class ReportTableAdapter
    {
        protected ReportTableAdapter()
        {
            ClearBeforeFill = true;
        }

        /// <summary>
        /// Used by every query; SqlDataAdapter.Fill opens this connection if it is closed and
        /// closes it again afterwards.
        /// </summary>
        public SqlConnection Connection { get; set; }

        /// <summary>
        /// True by default, so each fill replaces the table's rows; when false, rows from
        /// successive fills accumulate.
        /// </summary>
        public bool ClearBeforeFill { get; set; }

        protected int Fill(DataTable table, string query, params SqlParameter[] parameters)
        {
            // The table is cleared before the query runs, so a failing query still leaves it
            // empty.
            if (ClearBeforeFill)
                table.Clear();
            var command = new SqlCommand(query, Connection);
            command.Parameters.AddRange(parameters);
            // Returns the number of rows added to the table, as SqlDataAdapter.Fill reports it.
            return new SqlDataAdapter(command).Fill(table);
        }
    }

    public class CallInDataTableAdapter : ReportTableAdapter
    {
        /// <summary>
        /// A lead is included when either its contact was logged or its sales header was created in
        /// the range. BETWEEN includes both ends, so a to value of midnight leaves out later times
        /// on that day. The left joins keep leads that have no assigned rep or no call-in source
        /// row.
        /// </summary>
        public int Fill(brateviaDataSet.CallInDataDataTable dataTable, DateTime from, DateTime to)
        {
            return Fill(dataTable,
                "select cd.id, cd.datelogged, cd.companyname, cd.city, sh.stage, sh.leadsourceid, sh.leadsourcedetailsid, " +
                "(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby, (rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep, " +
                "cs.display, cd.contactname, cd.phone1 " +
                "from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join users u1 on u1.id = cd.loggedby " +
                "left join users u2 on u2.id = sh.assignedto left join callinsource cs on cs.callin_id = sh.leadsourcedetailsid " +
                "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) " +
                "and cd.clientStatus = 1 and sh.leadsourceid = 2 and sh.active = 'Y' order by cd.datelogged",
                new SqlParameter("@from", from), new SqlParameter("@to", to));
        }
    }

    public class TelemarketingLeadsTableAdapter : ReportTableAdapter
    {
        /// <summary>
        /// A repId of zero or less lists every rep's leads; for example, 0 returns all reps and 7
        /// returns only leads assigned to user 7.
        /// </summary>
        public int Fill(brateviaDataSet.TelemarketingDataTable dataTable, DateTime from, DateTime to, int repId)
        {
            return Fill(dataTable,
                "select cd.id, cd.datelogged, cd.companyname, cd.contactname, cd.city, cd.phone1, sh.stage, " +
                "(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby, (rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep " +
                "from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id left join users u1 on u1.id = cd.loggedby " +
                "left join users u2 on u2.id = sh.assignedto " +
                "where cd.datelogged between @from and @to and (@rep <= 0 or sh.assignedto = @rep) and sh.active = 'Y' order by cd.datelogged",
                new SqlParameter("@from", from), new SqlParameter("@to", to), new SqlParameter("@rep", repId));
        }
    }

    public class TelemarketingMeetingsTableAdapter : ReportTableAdapter
    {
        /// <summary>
        /// Takes repId before the dates, unlike the leads adapter; a repId of zero or less again
        /// means all reps.
        /// </summary>
        public int Fill(brateviaDataSet.meetingsDataTable dataTable, int repId, DateTime from, DateTime to)
        {
            return Fill(dataTable,
                "select m.id, m.timedate, m.type, m.apstatus, m.probability, cd.companyname, cd.contactname, " +
                "(rtrim(u.fname) + ' ' + rtrim(u.lname)) as rep " +
                "from meetings m inner join contactdetails cd on cd.id = m.leadid left join users u on u.id = m.userid " +
                "where m.timedate between @from and @to and (@rep <= 0 or m.userid = @rep) and m.active = 'Y' order by m.timedate",
                new SqlParameter("@rep", repId), new SqlParameter("@from", from), new SqlParameter("@to", to));
        }
    }

    /// <summary>
    ///     Leads assigned to each active rep in the dates and the clients they made (the sales summary of SQLUtils.MakeSalesPercentRep1)
    /// </summary>
    public class LeadSalesPercentageSaleSummeryTableAdapter : ReportTableAdapter
    {
        /// <summary>
        /// For each active user, two correlated subqueries count only the contact's latest sales
        /// header (highest id). "lead" counts stage 'S' headers assigned in the range, and "sold"
        /// counts stage 'P' headers whose client date is in the range. Users with a lead count of
        /// zero are dropped even if they have sales. The rows are ordered by last name.
        /// </summary>
        public int Fill(brateviaDataSet.LeadSalesPercentageSaleSummeryDataTable dataTable, DateTime from, DateTime to)
        {
            return Fill(dataTable,
                "select * from (select u.id as assignedto, u.fname, u.lname, " +
                "(select count(*) from contactdetails cd left outer join salesheader sh4 on cd.id = sh4.lead_id " +
                "where sh4.dateassigned between @from and @to and sh4.active = 'Y' and sh4.id = (select max(sh5.id) from salesheader sh5 where cd.id = sh5.lead_id) " +
                "and sh4.assignedto = u.id and cd.clientStatus = 1 and sh4.stage = 'S') as lead, " +
                "(select count(*) from contactdetails cd2 left outer join salesheader sh2 on cd2.id = sh2.lead_id " +
                "where cd2.clientdate between @from and @to and sh2.active = 'Y' and sh2.id = (select max(sh3.id) from salesheader sh3 where cd2.id = sh3.lead_id) " +
                "and sh2.assignedto = u.id and cd2.clientStatus = 1 and sh2.stage = 'P') as sold " +
                "from users u where u.active = 'Y') as summary where lead > 0 order by lname",
                new SqlParameter("@from", from), new SqlParameter("@to", to));
        }
    }
}
