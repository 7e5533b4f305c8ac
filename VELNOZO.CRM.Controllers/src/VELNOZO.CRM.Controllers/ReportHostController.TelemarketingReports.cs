/*
 * Builds the data behind three telemarketing reports: two call-in reports and a leads report. Each
 * method reads the date range, rep selection and user from the shared datePickerViewModel, runs
 * SQL queries or typed table adapters against connectionString, and passes the filled tables to a
 * report view model. The view model receives them as named ReportDataSource entries, together with
 * an .rdlc path under m_st_path and, for some reports, start and end date parameters. Rep filters
 * given as a comma-separated id string go through BuildIdParameterList and AddIdParameters, which
 * must both receive the same string so the placeholders in the SQL match the parameters on the
 * command. The end of the range is moved to 23:59:59.997 of the end day so that rows from the
 * whole day fall inside BETWEEN.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using System.Runtime.CompilerServices;
using Microsoft.Reporting.WinForms;

using System.Data.SqlClient;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Controllers
{
    /// <seealso cref="VELNOZO.CRM.Common.Base.Controllers.ControllerBase" />
    /// <seealso cref="VELNOZO.CRM.Presentation.ViewModel.Controllers.IReportHostController" />
    public partial class ReportHostController : VELNOZO.CRM.Common.Base.Controllers.ControllerBase, VELNOZO.CRM.Presentation.ViewModel.Controllers.IReportHostController
    {
        #region Report Oprions


        /// <summary>
        /// Fills the Callin2 report with a detail table of call-in leads and a per-rep summary of
        /// leads given and sold. The IsAllMRep flag decides whether the rep filter is optional
        /// (applied only when SelectedReps is non-empty) or always applied. Apart from that and the
        /// order in which the report model is set up, both branches build the same two queries.
        /// </summary>
        private void InitilizeTelemarketingCallIn2Report()
        {

            // The unformatted dates are kept for the report parameters, which use a day-first
            // format, unlike the month-first strings sent to SQL.
            DateTime StartDate = datePickerViewModel.SelectedStartDate;
            DateTime EndDate = datePickerViewModel.SelectedEndDate;
            string fromdate;
            string todate;
            if (datePickerViewModel.IsAllMRep)
            {
                // Query bounds are passed as text. The start is midnight of the start day, and the
                // end is the end day followed by 23:59:59.997, the last value SQL Server datetime
                // can hold before the next midnight, so BETWEEN covers the whole end day.
                fromdate = datePickerViewModel.SelectedStartDate.ToString("MM-dd-yyyy");
                todate = datePickerViewModel.SelectedEndDate.ToString("MM-dd-yyyy' 23:59:59.997'");

                VELNOZO.CRM.Domain.user U = datePickerViewModel.SelectedUser;
                // Comma-separated rep ids; in this branch an empty string means no rep filter is
                // added.
                string repIDs = datePickerViewModel.SelectedReps;

                string str;

                // Typed tables from the report dataset; the column aliases selected below must
                // match their column names for values to land in the existing columns.
                VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable ds = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable();
                VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.SummeryDataTable dsc = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.SummeryDataTable();

                SqlDataAdapter myAdapter = new SqlDataAdapter();
                SqlDataAdapter myAdapter1 = new SqlDataAdapter();

                // Detail query: one row per matching sales header of a call-in lead, with the
                // logger and assigned rep names built as trimmed first name, a space and trimmed
                // last name.
                str = "select cd.id, cd.datelogged, cd.companyname, cg.display as clientcategory, cd.city,";
                str += "sh.stage, sh.leadsourceid, sh.leadsourcedetailsid,";
                str += "(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby,";
                str += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,";
                str += "cs.display, cd.contactname, cd.phone1, ";
                // These meeting columns come from the single meeting chosen by the join further
                // down, so they are null when the rep has no Phone Call meeting for the lead.
                str += "meet.id as meeting, meet.timedate as MeetDate, meet.probability as Prob, mres.Name as MeetResult, ";
                // Text of the lead's latest sale note, picked by the highest seq_id.
                str += "(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 where  s2.leadid = cd.id)) as notes, ";
                // Logged date of that same latest note; the users join inside the subquery does
                // not change which seq_id is the maximum.
                str += "(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,  ";
                // ActivityDate is the later of the newest active meeting date and the newest sale
                // note date, both cut to the date part. MAX over the UNION ALL skips a side with
                // no rows, so a lead whose meeting falls two days before its last note gets the
                // note's date.
                str += "( \r\n" +
                    "                                               SELECT  MAX(dt) FROM (\r\n" +
                    "                                                        Select Max(Cast(me.timedate as date)) as dt from meetings me\r\n" +
                    "                                                        left join contactdetails cd2 on cd2.id = me.leadid\r\n" +
                    "                                                        where cd2.id = cd.id and me.active = 'Y'\r\n" +
                    "\r\n" +
                    "                                                        UNION ALL\r\n" +
                    "                                                        Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln\r\n" +
                    "                                                        left join contactdetails cd2 on cd2.id = sln.leadid\r\n" +
                    "                                                        where cd2.id = cd.id \r\n" +
                    "                                               ) as dtdd) \r\n" +
                    "                                               as ActivityDate, ";
                // LastActivity gives the joined meeting's type only when that meeting's timedate
                // equals the latest full timestamp among the lead's active meetings and sale
                // notes. Times are not cut to the date here, so a later note on the same day makes
                // it null.
                str += "( \r\n" +
                   "                                              SELECT  meet.type  where timedate= \r\n" +
                   "                                               ( \r\n" +
                   "                                               SELECT MAX(dt) FROM (\r\n" +
                   "                                                        Select Max(me.timedate) as dt from meetings me\r\n" +
                   "                                                        left join contactdetails cd2 on cd2.id = me.leadid\r\n" +
                   "                                                        where cd2.id = cd.id and me.active = 'Y'\r\n" +
                   "\r\n" +
                   "                                                        UNION ALL\r\n" +
                   "                                                        Select Max(sln.loggeddate) as dt from salenotes sln\r\n" +
                   "                                                        left join contactdetails cd2 on cd2.id = sln.leadid\r\n" +
                   "                                                        where cd2.id = cd.id \r\n" +
                   "                                               ) as dtdd\r\n" +
                   "                                               )\r\n" +
                   "                                               ) as LastActivity ";
                // The inner joins drop leads with no sales header or no matching loggedby user;
                // the left joins keep leads without an assigned rep or call-in source.
                str += "from contactdetails cd inner join ";
                str += "salesheader sh on sh.lead_id = cd.id inner join ";
                str += "users u1 on u1.id = cd.loggedby left join ";
                str += "users u2 on u2.id = sh.assignedto left join ";
                str += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                // Joins at most one meeting per row: the lowest-id Phone Call meeting between the
                // assigned rep and the lead, whatever its date.
                str += "left join meetings meet on meet.userid = sh.assignedto and meet.leadid = sh.lead_id and meet.id = (select MIN(m1.id) from meetings m1 where m1.userid = sh.assignedto and m1.leadid = sh.lead_id and m1.type = 'Phone Call') ";
                str += "left join MeetingsResult mres on mres.ID = meet.meetingresid ";
                str += "left join dbo.categories categ on categ.id = sh.category_id left outer join dbo.categorygroup as cg" +
                    "\ton cd.categorygroupid = cg.id ";
                // A lead counts when either its logged date or its sales header creation date
                // falls in the range, so a lead logged earlier but given a header in range is
                // included.
                str += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) ";
                // The IN list is added only when reps are selected, and the matching parameters
                // are added under the same condition further down. Changing one without the other
                // leaves placeholders without values.
                if (repIDs != "")
                {
                    // For "5,7" this appends u2.id in(@id0,@id1).
                    str += " and u2.id in(" + BuildIdParameterList(repIDs) + ") ";
                }
                // Only rows with lead source 2, client status 1 and an active sales header are
                // kept; the summary query repeats these conditions.
                str += " and cd.clientStatus = 1 and sh.leadsourceid = 2 and sh.active = 'Y' order by datelogged";


                SqlCommand objCommand = new SqlCommand();
                objCommand = new SqlCommand(str);
                // AddWithValue sends the bounds as strings, so SQL Server converts them to dates
                // during the comparison and reads the month-first text according to the session's
                // date format setting.
                objCommand.Parameters.AddWithValue("@from", fromdate);
                objCommand.Parameters.AddWithValue("@to", todate);
                if (repIDs != "")
                {
                    AddIdParameters(objCommand, repIDs);
                }

                // Each command gets its own new connection; SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again when it is done.
                objCommand.Connection = new SqlConnection(connectionString);
                myAdapter.SelectCommand = objCommand;

                // Placing the typed table in a DataSet with EnforceConstraints off stops
                // constraint checks on that table while Fill loads the rows.
                DataSet dsd = new DataSet();
                dsd.Tables.Add(ds);
                dsd.EnforceConstraints = false;

          

                try
                {
                    myAdapter.Fill(ds);
                }
                catch (Exception ex)
                {
                }

                // let's run the summery report
                string sum = "select rep, sum(given) as given, sum(sold) as sold from(";
                // Summary: the inner UNION gives each rep one row with the count of matching leads
                // as given and one row with the count of those at stage P as sold. The outer GROUP
                // BY rep adds them, so (rep X, 10, 0) and (rep X, 0, 3) become (rep X, 10, 3).
                sum += "select ";
                sum += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,";
                // given counts every lead that passes the shared date, source, status and active
                // filters.
                sum += "count(*) as given, 0 as sold ";
                sum += "from contactdetails cd inner join ";
                sum += "salesheader sh on sh.lead_id = cd.id inner join ";
                sum += "users u1 on u1.id = cd.loggedby left join ";
                sum += "users u2 on u2.id = sh.assignedto left join ";
                sum += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                sum += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) ";
                if (repIDs != "")
                {
                    // The same @id names appear in both halves of the UNION; one set of parameters
                    // on the command serves every occurrence.
                    sum += " and u2.id in(" + BuildIdParameterList(repIDs) + ") ";
                }
                sum += "and sh.leadsourceid = 2 and cd.clientStatus = 1 and sh.active = 'Y' ";
                // Grouped on the raw first and last name but labelled with the trimmed
                // concatenation, which the outer query then groups on.
                sum += "group by u2.fname, u2.lname ";
                sum += "union ";
                sum += "select ";
                sum += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep, ";
                sum += "0 as given, count(*) as sold ";
                sum += "from contactdetails cd inner join ";
                sum += "salesheader sh on sh.lead_id = cd.id inner join ";
                sum += "users u1 on u1.id = cd.loggedby left join ";
                sum += "users u2 on u2.id = sh.assignedto left join ";
                sum += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                sum += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) ";
                if (repIDs != "")
                {
                    sum += " and u2.id in(" + BuildIdParameterList(repIDs) + ") ";
                }
                sum += "and  cd.clientStatus = 1 and sh.leadsourceid = 2 ";
                // sold adds only the stage P condition to otherwise equal filters and joins, so
                // for any rep sold never exceeds given.
                sum += "and stage = 'P' and sh.active = 'Y' ";
                sum += "group by u2.fname, u2.lname ) as data ";
                sum += "group by rep ";
                sum += "order by rep";


                SqlCommand objCommand1 = new SqlCommand();
                objCommand1 = new SqlCommand(sum);
                objCommand1.Parameters.AddWithValue("@from", fromdate);
                objCommand1.Parameters.AddWithValue("@to", todate);
                // Parameters are added once, even though the IN list appears twice in this query.
                if (repIDs != "")
                {
                    AddIdParameters(objCommand1, repIDs);
                }

                objCommand1.Connection = new SqlConnection(connectionString);
                myAdapter1.SelectCommand = objCommand1;

                // An exception from this fill propagates to the caller.
                myAdapter1.Fill(dsc);

                // ReportViewer matches these names to the dataset names declared in the .rdlc, so
                // they must stay in step with Callin2.rdlc.
                ReportDataSource reportDataSource = new ReportDataSource() { Name = "CallInData_DataTable1", Value = ds };
                ReportDataSource reportDataSource1 = new ReportDataSource() { Name = "CallInData_summary", Value = dsc };
                // The report file is resolved under m_st_path, so the Reports folder must sit
                // beneath that path.
                this.telemarketingCallin2ReportViewModel.Model.ReportPath = this.m_st_path + "\\Reports\\Callin2.rdlc";
                // The header dates use dd-MM-yyyy, independent of the month-first strings used in
                // the SQL.
                ReportParameter reportParameter = new ReportParameter("startdate", StartDate.ToString("dd-MM-yyyy"));
                ReportParameter reportParameter1 = new ReportParameter("enddate", EndDate.ToString("dd-MM-yyyy"));

                this.telemarketingCallin2ReportViewModel.Model.ReportParameters = new ReportParameter[]
                {
                reportParameter,
                reportParameter1
                };

                // Data sources are appended to the model's collection rather than replacing it.
                this.telemarketingCallin2ReportViewModel.Model.ReportDataSources.Add(reportDataSource);
                this.telemarketingCallin2ReportViewModel.Model.ReportDataSources.Add(reportDataSource1);
            }
            else
            {
                // Same text bounds as the other branch: midnight of the start day through
                // 23:59:59.997 of the end day.
                string from = datePickerViewModel.SelectedStartDate.ToString("MM-dd-yyyy");
                string to = datePickerViewModel.SelectedEndDate.ToString("MM-dd-yyyy' 23:59:59.997'");

                VELNOZO.CRM.Domain.user U = datePickerViewModel.SelectedUser;
                // Here the rep filter is always applied. An empty IDs string still yields
                // in(@id0), with @id0 bound to an empty string.
                string IDs = datePickerViewModel.SelectedReps;

                string str;

                VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable ds = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable();
                VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.SummeryDataTable dsc = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.SummeryDataTable();

                SqlDataAdapter myAdapter = new SqlDataAdapter();
                SqlDataAdapter myAdapter1 = new SqlDataAdapter();

                str = "select cd.id, cd.datelogged, cd.companyname, cg.display as clientcategory, cd.city,";
                str += "sh.stage, sh.leadsourceid, sh.leadsourcedetailsid,";
                str += "(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby,";
                str += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,";
                str += "cs.display, cd.contactname, cd.phone1, ";
                str += "meet.id as meeting, meet.timedate as MeetDate, meet.probability as Prob, mres.Name as MeetResult, ";
                str += "(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 where  s2.leadid = cd.id)) as notes, ";
                str += "(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,  ";
                str += "( \r\n" +
                    "                                               SELECT MAX(dt) FROM (\r\n" +
                    "                                                        Select Max(Cast(me.timedate as date)) as dt from meetings me\r\n" +
                    "                                                        left join contactdetails cd2 on cd2.id = me.leadid\r\n" +
                    "                                                        where cd2.id = cd.id and me.active = 'Y'\r\n" +
                    "\r\n" +
                    "                                                        UNION ALL\r\n" +
                    "                                                        Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln\r\n" +
                    "                                                        left join contactdetails cd2 on cd2.id = sln.leadid\r\n" +
                    "                                                        where cd2.id = cd.id \r\n" +
                    "                                               ) as dtdd) \r\n" +
                    "                                               as ActivityDate, ";
                str += "( \r\n" +
                   "                                              SELECT  meet.type  where timedate= \r\n" +
                   "                                               ( \r\n" +
                   "                                               SELECT MAX(dt) FROM (\r\n" +
                   "                                                        Select Max(me.timedate) as dt from meetings me\r\n" +
                   "                                                        left join contactdetails cd2 on cd2.id = me.leadid\r\n" +
                   "                                                        where cd2.id = cd.id and me.active = 'Y'\r\n" +
                   "\r\n" +
                   "                                                        UNION ALL\r\n" +
                   "                                                        Select Max(sln.loggeddate) as dt from salenotes sln\r\n" +
                   "                                                        left join contactdetails cd2 on cd2.id = sln.leadid\r\n" +
                   "                                                        where cd2.id = cd.id \r\n" +
                   "                                               ) as dtdd\r\n" +
                   "                                               )\r\n" +
                   "                                               ) as LastActivity ";
                str += "from contactdetails cd inner join ";
                str += "salesheader sh on sh.lead_id = cd.id inner join ";
                str += "users u1 on u1.id = cd.loggedby left join ";
                str += "users u2 on u2.id = sh.assignedto left join ";
                str += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                str += "left join meetings meet on meet.userid = sh.assignedto and meet.leadid = sh.lead_id and meet.id = (select MIN(m1.id) from meetings m1 where m1.userid = sh.assignedto and m1.leadid = sh.lead_id and m1.type = 'Phone Call') ";
                str += "left join MeetingsResult mres on mres.ID = meet.meetingresid ";
                str += "left join dbo.categories categ on categ.id = sh.category_id left outer join dbo.categorygroup as cg" +
                    "\ton cd.categorygroupid = cg.id ";
                // Same detail query as the other branch, but the rep IN list is unconditional and
                // the closing filters are written in a different order.
                str += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) and u2.id in(" + BuildIdParameterList(IDs) + ") and sh.leadsourceid = 2 and cd.clientStatus = 1 and sh.active = 'Y' order by datelogged";


                SqlCommand objCommand = new SqlCommand();
                objCommand = new SqlCommand(str);
                objCommand.Parameters.AddWithValue("@from", from);
                objCommand.Parameters.AddWithValue("@to", to);
                // Must use the same IDs string passed to BuildIdParameterList above, so that every
                // @id placeholder receives a value.
                AddIdParameters(objCommand, IDs);


                objCommand.Connection = new SqlConnection(connectionString);

                DataSet dsd = new DataSet();
                dsd.Tables.Add(ds);
                dsd.EnforceConstraints = false;
           
                myAdapter.SelectCommand = objCommand;



                try
                {
                    myAdapter.Fill(ds);
                }
                catch (Exception ex)
                {
                }

                // let's run the summery report
                string sum = "select rep, sum(given) as given, sum(sold) as sold from(";
                sum += "select ";
                sum += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,";
                sum += "count(*) as given, 0 as sold ";
                sum += "from contactdetails cd inner join ";
                sum += "salesheader sh on sh.lead_id = cd.id inner join ";
                sum += "users u1 on u1.id = cd.loggedby left join ";
                sum += "users u2 on u2.id = sh.assignedto left join ";
                sum += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                sum += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) and u2.id in(" + BuildIdParameterList(IDs) + ") ";
                sum += "and sh.leadsourceid = 2 and cd.clientStatus = 1 and sh.active = 'Y' ";
                sum += "group by u2.fname, u2.lname ";
                sum += "union ";
                sum += "select ";
                sum += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep, ";
                sum += "0 as given, count(*) as sold ";
                sum += "from contactdetails cd inner join ";
                sum += "salesheader sh on sh.lead_id = cd.id inner join ";
                sum += "users u1 on u1.id = cd.loggedby left join ";
                sum += "users u2 on u2.id = sh.assignedto left join ";
                sum += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                sum += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to)  and u2.id in(" + BuildIdParameterList(IDs) + ") ";
                sum += "and cd.clientStatus = 1 and sh.leadsourceid = 2 ";
                sum += "and stage = 'P' and sh.active = 'Y' ";
                sum += "group by u2.fname, u2.lname ) as data ";
                sum += "group by rep ";
                sum += "order by rep";


                SqlCommand objCommand1 = new SqlCommand();
                objCommand1 = new SqlCommand(sum);
                objCommand1.Parameters.AddWithValue("@from", from);
                objCommand1.Parameters.AddWithValue("@to", to);
                // One set of @id parameters covers both IN lists of the summary query.
                AddIdParameters(objCommand1, IDs);

                objCommand1.Connection = new SqlConnection(connectionString);
                myAdapter1.SelectCommand = objCommand1;

                myAdapter1.Fill(dsc);

                // let's load the report
                ReportDataSource reportDataSource = new ReportDataSource() { Name = "CallInData_DataTable1", Value = ds };
                ReportDataSource reportDataSource1 = new ReportDataSource() { Name = "CallInData_summary", Value = dsc };

                this.telemarketingCallin2ReportViewModel.Model.ReportDataSources.Add(reportDataSource);
                this.telemarketingCallin2ReportViewModel.Model.ReportDataSources.Add(reportDataSource1);
                this.telemarketingCallin2ReportViewModel.Model.ReportPath = this.m_st_path + "\\Reports\\Callin2.rdlc";
                ReportParameter reportParameter = new ReportParameter("startdate", StartDate.ToString("dd-MM-yyyy"));
                ReportParameter reportParameter1 = new ReportParameter("enddate", EndDate.ToString("dd-MM-yyyy"));

                this.telemarketingCallin2ReportViewModel.Model.ReportParameters = new ReportParameter[]
                {
                reportParameter,
                reportParameter1
                };

                this.telemarketingCallin2ReportViewModel.Model.ReportDataSources.Add(reportDataSource);
                this.telemarketingCallin2ReportViewModel.Model.ReportDataSources.Add(reportDataSource1);
            }
        }

        /// <summary>
        /// Fills the simpler Callin report from one detail table, by one of three paths. With all
        /// users selected and no rep ids it uses a typed table adapter; with rep ids it runs a
        /// query filtered by the id list; otherwise it runs a query filtered by the selected user's
        /// first and last name. The query paths do not filter on client status or active headers as
        /// the Callin2 queries do, and no path sets report parameters.
        /// </summary>
        private void InitilzeTelemarketingCallIn1Report()
        {
            if (datePickerViewModel.IsAllUsers)
            {

                String IDs = datePickerViewModel.RepsSingleIds;
                // Because of Trim, a string of only spaces also counts as no reps; RepsSingleIds
                // must not be null, since Trim is called on it.
                if (IDs.Trim() == string.Empty)
                {
                    // Uses the typed adapter's own query, which receives the start date and an end
                    // computed as the next midnight minus 3 ms.
                    VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.CallInDataTableAdapter tableAdapter = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.CallInDataTableAdapter();
                    tableAdapter.Connection = new SqlConnection(connectionString);
                    VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable dataTable = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable();
                    tableAdapter.ClearBeforeFill = true;
                    // For an end date at midnight, AddDays(1).AddMilliseconds(-3) gives
                    // 23:59:59.997 of that same day, the same bound the string-based branches use.
                    tableAdapter.Fill(dataTable, datePickerViewModel.SelectedStartDate, datePickerViewModel.SelectedEndDate.AddDays(1).AddMilliseconds(-3));
                    ReportDataSource reportDataSource = new ReportDataSource() { Name = "CallInData_DataTable1", Value = dataTable };

                    telemarketingCallin1ReportViewModel.Model.ReportDataSources.Add(reportDataSource);
                    telemarketingCallin1ReportViewModel.Model.ReportPath = m_st_path + "\\Reports\\Callin.rdlc";
                }
                else
                {
                    string from = datePickerViewModel.SelectedStartDate.ToString("MM-dd-yyyy");
                    string to = datePickerViewModel.SelectedEndDate.ToString("MM-dd-yyyy' 23:59:59.997'");

                    VELNOZO.CRM.Domain.user U = datePickerViewModel.SelectedUser;
                    string str;

                    SqlDataAdapter myAdapter = new SqlDataAdapter();


                    VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable ds = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable();

                    // Shorter column list than Callin2: no meeting, note, activity or category
                    // columns, so those columns of the shared typed table stay null.
                    str = "select cd.id, cd.datelogged, cd.companyname, cd.city,";
                    str += "sh.stage, sh.leadsourceid, sh.leadsourcedetailsid,";
                    str += "(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby,";
                    str += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,";
                    str += "cs.display, cd.contactname, cd.phone1 ";
                    str += "from contactdetails cd inner join ";
                    str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    str += "users u1 on u1.id = cd.loggedby left join ";
                    str += "users u2 on u2.id = sh.assignedto left join ";
                    str += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                    // Filters on the rep id list and lead source 2 only.
                    str += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) and u2.id in(" + BuildIdParameterList(IDs) + ") and sh.leadsourceid = 2 order by datelogged";


                    SqlCommand objCommand = new SqlCommand();
                    objCommand = new SqlCommand(str);
                    objCommand.Parameters.AddWithValue("@from", from);
                    objCommand.Parameters.AddWithValue("@to", to);
                    AddIdParameters(objCommand, IDs);


                    objCommand.Connection = new SqlConnection(connectionString);

                    myAdapter.SelectCommand = objCommand;


                    myAdapter.Fill(ds);

                    ReportDataSource reportDataSource = new ReportDataSource() { Name = "CallInData_DataTable1", Value = ds };

                    telemarketingCallin1ReportViewModel.Model.ReportDataSources.Add(reportDataSource);
                    telemarketingCallin1ReportViewModel.Model.ReportPath = m_st_path + "\\Reports\\Callin.rdlc";
                }
            }
            else
            {
                string from = datePickerViewModel.SelectedStartDate.ToString("MM-dd-yyyy");
                string to = datePickerViewModel.SelectedEndDate.ToString("MM-dd-yyyy' 23:59:59.997'");

                VELNOZO.CRM.Domain.user U = datePickerViewModel.SelectedUser;
                string str;

                SqlDataAdapter myAdapter = new SqlDataAdapter();


                VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable ds = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.CallInDataDataTable();

                // The user's last name goes into fname and the first name into lname, and the
                // parameters below swap them back, so @fname receives U.fname and @lname receives
                // U.lname. SelectedUser must not be null here.
                string fname = U.lname;
                string lname = U.fname;

                str = "select cd.id, cd.datelogged, cd.companyname, cd.city,";
                str += "sh.stage, sh.leadsourceid, sh.leadsourcedetailsid,";
                str += "(rtrim(u1.fname) + ' ' + rtrim(u1.lname)) as loggedby,";
                str += "(rtrim(u2.fname) + ' ' + rtrim(u2.lname)) as rep,";
                str += "cs.display, cd.contactname, cd.phone1 ";
                str += "from contactdetails cd inner join ";
                str += "salesheader sh on sh.lead_id = cd.id inner join ";
                str += "users u1 on u1.id = cd.loggedby left join ";
                str += "users u2 on u2.id = sh.assignedto left join ";
                str += "callinsource cs on cs.callin_id = sh.leadsourcedetailsid ";
                // Matches the assigned rep by exact first and last name rather than by id, so
                // every user sharing both names is included.
                str += "where (cd.datelogged between @from and @to or sh.date_created between @from and @to) and u2.fname = @fname and u2.lname = @lname and sh.leadsourceid = 2 order by datelogged";


                SqlCommand objCommand = new SqlCommand();
                objCommand = new SqlCommand(str);
                objCommand.Parameters.AddWithValue("@from", from);
                objCommand.Parameters.AddWithValue("@to", to);
                // A null name part becomes an empty string, which matches only users whose stored
                // name part is empty.
                objCommand.Parameters.AddWithValue("@fname", lname ?? string.Empty);
                objCommand.Parameters.AddWithValue("@lname", fname ?? string.Empty);


                objCommand.Connection = new SqlConnection(connectionString);

                myAdapter.SelectCommand = objCommand;


                myAdapter.Fill(ds);

                ReportDataSource reportDataSource = new ReportDataSource() { Name = "CallInData_DataTable1", Value = ds };

                telemarketingCallin1ReportViewModel.Model.ReportDataSources.Add(reportDataSource);
                telemarketingCallin1ReportViewModel.Model.ReportPath = m_st_path + "\\Reports\\Callin.rdlc";
            }
        }


        /// <summary>
        /// Fills the telemarketing lead report from two typed table adapters, one for leads and one
        /// for meetings. Both are limited to the selected date range and SelectedSalesRepId, and
        /// the method sets start and end date parameters in dd-MM-yyyy form.
        /// </summary>
        private void InitilizeTelemarketingLeadsReport()
        {
            DateTime StartDate = datePickerViewModel.SelectedStartDate;
            DateTime EndDate = datePickerViewModel.SelectedEndDate;

            VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.TelemarketingDataTable dataTable = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.TelemarketingDataTable();
            VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.meetingsDataTable meetingsTable = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSet.meetingsDataTable();

            VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.TelemarketingLeadsTableAdapter tableAdapter = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.TelemarketingLeadsTableAdapter();
            tableAdapter.Connection = new SqlConnection(connectionString);
            VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.TelemarketingMeetingsTableAdapter meetingsTableAdapter = new VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.TelemarketingMeetingsTableAdapter();
            meetingsTableAdapter.Connection = new SqlConnection(connectionString);

            // The report path is set before the fills, so the model holds the path even if a fill
            // throws.
            this.telemarketingLeadsReportViewModel.Model.ReportPath = m_st_path + "\\Reports\\TelemarketingLeadReport.rdlc";
            // The two adapters take their arguments in different orders: leads take start, end and
            // rep id, while meetings take rep id, start and end.
            tableAdapter.Fill(dataTable, datePickerViewModel.SelectedStartDate, datePickerViewModel.SelectedEndDate.AddDays(1).AddMilliseconds(-3), datePickerViewModel.SelectedSalesRepId);
            meetingsTableAdapter.Fill(meetingsTable, datePickerViewModel.SelectedSalesRepId, datePickerViewModel.SelectedStartDate, datePickerViewModel.SelectedEndDate.AddDays(1).AddMilliseconds(-3));

            // These names must match the dataset names in TelemarketingLeadReport.rdlc.
            ReportDataSource reportDataSource = new ReportDataSource() { Name = "AdminReportData_TelemarketingLeads", Value = dataTable };
            ReportDataSource reportDataSource1 = new ReportDataSource() { Name = "AdminReportData_TelemarketingMeetings", Value = meetingsTable };

            ReportParameter reportParameter = new ReportParameter("startdate", StartDate.ToString("dd-MM-yyyy"));
            ReportParameter reportParameter1 = new ReportParameter("enddate", EndDate.ToString("dd-MM-yyyy"));

            telemarketingLeadsReportViewModel.Model.ReportDataSources.Add(reportDataSource);
            telemarketingLeadsReportViewModel.Model.ReportDataSources.Add(reportDataSource1);

            telemarketingLeadsReportViewModel.Model.ReportParameters = new[] { reportParameter, reportParameter1 };
        }

        private static string BuildIdParameterList(string ids)
        {
            string[] parts = (ids ?? string.Empty).Split(',');
            string[] names = new string[parts.Length];
            for (int index = 0; index < parts.Length; index++)
            {
                names[index] = "@id" + index;
            }
            return string.Join(",", names);
        }

        private static void AddIdParameters(SqlCommand command, string ids)
        {
            string[] parts = (ids ?? string.Empty).Split(',');
            for (int index = 0; index < parts.Length; index++)
            {
                // The values stay strings, so the comparison with u2.id relies on SQL Server
                // converting between the two types.
                command.Parameters.AddWithValue("@id" + index, parts[index].Trim());
            }
        }
        #endregion      
    }
}
