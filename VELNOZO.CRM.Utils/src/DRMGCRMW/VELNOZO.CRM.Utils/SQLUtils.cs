/*
 * Builds SQL Server queries for CRM reports and runs them on the connection string in m_conn_str,
 * returning DataTables. The simple lookups, preset companies and mailing years, each run one
 * select. GetAdminReports builds a sales-summary query from its filters and stores the result with
 * SELECT INTO in a per-report table, tempRep1 to tempRep5. It then passes the year list and table
 * name to MakePivot or MakePivotRate, which read that table back and spread yearly totals into one
 * column per year plus a total. The pivot methods rely on that table having been filled first and
 * on the column names the admin query gives it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        public DataTable GetPresetedCompaniesForReport(string filter, int list_id, int user_id)
        {
            string qry = "";

            // Null, empty and whitespace-only filters all take the unfiltered query, so that text
            // contains no @filter placeholder.
            if (filter == null || filter.Trim() == string.Empty)
            {
                qry = "select * from PresetStatisticCompany where ListID = " + list_id.ToString() +
                " and UserID = " + user_id.ToString() +
                " order by companyname";
            }
            else
            {
                 // The '%' wildcards are joined around the parameter value inside SQL, so a filter
                 // of 'ab' matches any company name containing 'ab' anywhere.
                 qry = "select * from PresetStatisticCompany where ListID = " + list_id.ToString() +
                " and UserID = " + user_id.ToString() +
                " and CompanyName like('%' + @filter + '%') order by companyname";
            }

            DataTable dt = new DataTable();
            SqlConnection scon = new SqlConnection(m_conn_str);
            SqlCommand scomm = new SqlCommand(qry, scon);
            // A whitespace-only filter still gets a parameter here even though the chosen query
            // text does not reference it.
            if (filter != null)
            {
                scomm.Parameters.AddWithValue("@filter", filter);
            }
            SqlDataAdapter sda = new SqlDataAdapter(scomm);
            // Fill opens the closed connection itself and closes it again after reading, so no
            // explicit Open is needed.
            sda.Fill(dt);
            return dt;
        }



        /// <summary>
        /// Returns every row of the mailingyear table with the highest mailingyear first.
        /// </summary>
        public DataTable GetMailingsYears()
        {
            string qry = "select * from mailingyear order by mailingyear desc";
            DataTable dt = new DataTable();
            SqlConnection scon = new SqlConnection(m_conn_str);
            SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(qry, scon));
            sda.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Builds a sales-summary report with one column per year in list. years, comps, repsids
        /// and sel_months are comma-style lists used in in(...) filters, report_type chooses the
        /// grouping, payment_type must equal sd.paymenttypedetail_id and contr_type chooses the
        /// contract-status filter. comps, repsids, years and sel_months must not be null because
        /// Trim is called on each.
        /// </summary>
        public DataTable GetAdminReports(List<int> list, int report_type, string years, int payment_type, int rep_id, string comps, bool is_details, string sel_months, int contr_type, string repsids)
        {
            string qry = "";
            string temp_table = "";
            string sel_month = "";
            string contrtypestr = "";
            // One command object is used for the whole method, so whatever AddListParameters
            // attaches here stays on it when it later runs both the drop and the SELECT INTO.
            SqlCommand scomm = new SqlCommand();
            if (comps.Trim() != string.Empty)
            {
                // When non-blank, comps is replaced by the string AddListParameters returns, and
                // that string later fills the in(@comps) list.
                comps = AddListParameters(scomm, "comp", comps);
            }
            if (repsids.Trim() != string.Empty)
            {
                repsids = AddListParameters(scomm, "rep", repsids);
            }
            if (years.Trim() != string.Empty)
            {
                years = AddListParameters(scomm, "year", years);
            }
            // contr_type 0 excludes the statuses C, L, Q, A, R, S and D, 1 keeps only C, 2 keeps
            // only P, and any other value keeps every row.
            if (contr_type == 0)
            {
                // The 'or ... is null' arm is needed because a NULL contractCanceled makes every
                // <> and != test unknown, which would drop rows that have no status.
                contrtypestr = "((sd.contractCanceled <> 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q'" +
                    " and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null)";
            }
            else if(contr_type == 1)
            {
                contrtypestr = "sd.contractCanceled = 'C'";
            }
            else if (contr_type == 2)
            {
                contrtypestr = "sd.contractCanceled = 'P'";
            }
            else
            {
                // This matches every status except the literal 'dummy', and the null arm keeps
                // rows with no status, so in effect nothing is filtered.
                contrtypestr = "(sd.contractCanceled <> 'dummy' or sd.contractCanceled is null)";
            }

            if (sel_months.Trim() == string.Empty)
            {
                // With no months chosen, the predicate passes every release_month except the
                // literal 'dummy'; under SQL null logic a NULL release_month does not pass.
                sel_month = "rs.release_month <> 'dummy'";
            }
            else
            {
                // The month list goes through AddListParameters, and its returned string is placed
                // inside in(...).
                sel_month = "rs.release_month in(" + AddListParameters(scomm, "month", sel_months) + ")";
            }

            // report_type chooses what the Name and LEADID columns describe: 1 is a publication, 2
            // is the lead's contact company, 3 is a category and 4 is the company. Each sums
            // subtotal, rounded to whole units as SUBINT, per rep and mailing year.
            if (report_type == 1)
            {
                temp_table = "tempRep1";
                if (repsids.Trim() == string.Empty)
                {
                    // Each report type has four texts chosen by two switches: chosen reps add
                    // sh.assignedto in(...) and chosen companies add publ.companyid in(@comps).
                    // The company variant overwrites the text just assigned.
                    qry =
                    "select sd.paymenttypedetail_id, publ.name AS Name, rs.publication_id as LEADID, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                       "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                       "left join salesheader sh on sh.id = sd.salesheader_id " +
                       "left join releaseschedule rs on rs.id = sd.release_id " +
                       "left join publications publ on publ.id = rs.publication_id " +
                       "left join users u on u.id = sh.assignedto " +
                       "left join company comp on comp.companyID = publ.companyID " +
                     "where @contrtypestr and @sel_month and rs.mailingYear "+
                        " in (@selectedyears) "+
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                     " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, rs.publication_id, publ.name, comp.companyShortName, rs.mailingYear order by name";

                    if (comps.Trim() != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, publ.name AS Name, rs.publication_id as LEADID, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join company comp on comp.companyID = publ.companyID " +
                      "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, rs.publication_id, publ.name, comp.companyShortName, rs.mailingYear order by name";
                        // Only the company variant contains @comps, so it is filled here; the
                        // tokens shared by all variants are filled after the branch.
                        qry = qry.Replace("@comps",comps);
                    }
                }
                else
                {
                    // repsids here is the string returned by AddListParameters at the top, joined
                    // directly into the in(...) list.
                    qry =
                            "select sd.paymenttypedetail_id, rs.publication_id as LEADID, publ.name AS Name, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name', " +
                             "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                             "left join salesheader sh on sh.id = sd.salesheader_id " +
                             "left join releaseschedule rs on rs.id = sd.release_id " +
                             "left join publications publ on publ.id = rs.publication_id " +
                             "left join users u on u.id = sh.assignedto " +
                             "left join company comp on comp.companyID = publ.companyID " +
                           "where @contrtypestr and @sel_month and rs.mailingYear " +
                               " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                               " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, rs.publication_id, publ.name, comp.companyShortName, rs.mailingYear order by name";

                    if (comps.Trim() != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, rs.publication_id as LEADID, publ.name AS Name, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join company comp on comp.companyID = publ.companyID " +
                      "where @contrtypestr and @sel_month and rs.mailingYear " +
                            " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                            " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, rs.publication_id, publ.name, comp.companyShortName, rs.mailingYear order by name";
                        qry = qry.Replace("@comps", comps);
                    }
                }
            }
            else if (report_type == 2)
            {
                // LEADID is the sales header's lead_id and Name comes from
                // contactdetails.companyname, so amounts roll up per lead.
                temp_table = "tempRep2";
                if (repsids.Trim() == string.Empty)
                {
                    qry =
                    "select sd.paymenttypedetail_id, cd.companyname AS Name, sh.lead_id as LEADID, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                       "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                       "left join salesheader sh on sh.id = sd.salesheader_id " +
                       "left join releaseschedule rs on rs.id = sd.release_id " +
                       "left join contactdetails cd on cd.id = sh.lead_id " +
                       "left join users u on u.id = sh.assignedto " +
                       "left join publications publ on publ.id = rs.publication_id " +
                       "left join company comp on comp.companyID = publ.companyID " +
                     "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                     " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.lead_id, cd.companyname, comp.companyShortName, rs.mailingYear order by cd.companyname";
                    if (comps.Trim() != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, cd.companyname AS Name, sh.lead_id as LEADID, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join contactdetails cd on cd.id = sh.lead_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                      "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.lead_id, cd.companyname, comp.companyShortName, rs.mailingYear order by cd.companyname";
                        qry = qry.Replace("@comps", comps);
                    }
                }
                else
                {
                    qry =
                            "select sd.paymenttypedetail_id, cd.companyname AS Name, sh.lead_id as LEADID, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                             "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                             "left join salesheader sh on sh.id = sd.salesheader_id " +
                             "left join releaseschedule rs on rs.id = sd.release_id " +
                             "left join contactdetails cd on cd.id = sh.lead_id " +
                             "left join users u on u.id = sh.assignedto " +
                             "left join publications publ on publ.id = rs.publication_id " +
                             "left join company comp on comp.companyID = publ.companyID " +
                           "where @contrtypestr and @sel_month and rs.mailingYear " +
                               " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                               " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.lead_id, cd.companyname, comp.companyShortName, rs.mailingYear order by cd.companyname";
                    if (comps.Trim() != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, cd.companyname AS Name, sh.lead_id as LEADID, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join contactdetails cd on cd.id = sh.lead_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                      "where @contrtypestr and @sel_month and rs.mailingYear " +
                            " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                            " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.lead_id, cd.companyname, comp.companyShortName, rs.mailingYear order by cd.companyname";
                        qry = qry.Replace("@comps", comps);
                    }
                }
            }
            else if (report_type == 3)
            {
                // LEADID and Name come from the sales header's category, so amounts roll up per
                // category, rep and division.
                temp_table = "tempRep3";
                if (repsids.Trim() == string.Empty)
                {
                    qry =
                        "select sd.paymenttypedetail_id, sh.category_id as LEADID, c.category AS Name, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join categories c on c.id = sh.category_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                    "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                     " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.category_id, c.category, comp.companyShortName, rs.mailingYear order by c.category";
                    if (comps.Trim() != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, sh.category_id as LEADID, c.category AS Name, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join categories c on c.id = sh.category_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                    "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.category_id, c.category, comp.companyShortName, rs.mailingYear order by c.category";
                        qry = qry.Replace("@comps", comps);
                    }
                }
                else
                {
                    qry =
                            "select sd.paymenttypedetail_id, sh.category_id as LEADID, c.category AS Name, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name', " +
                             "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                             "left join salesheader sh on sh.id = sd.salesheader_id " +
                             "left join releaseschedule rs on rs.id = sd.release_id " +
                             "left join categories c on c.id = sh.category_id " +
                             "left join users u on u.id = sh.assignedto " +
                             "left join publications publ on publ.id = rs.publication_id " +
                             "left join company comp on comp.companyID = publ.companyID " +
                          "where @contrtypestr and @sel_month and rs.mailingYear " +
                               " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                               " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.category_id, c.category, comp.companyShortName, rs.mailingYear order by c.category";
                    if (comps!= string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, sh.category_id as LEADID, c.category AS Name, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name'," +
                        " Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join categories c on c.id = sh.category_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                      "where @contrtypestr and @sel_month and rs.mailingYear " +
                            " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                            " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, sh.category_id, c.category, comp.companyShortName, rs.mailingYear order by c.category";
                        qry = qry.Replace("@comps", comps);
                    }
                }
            }
            else if (report_type == 4)
            {
                // LEADID, Name and Division all come from the company that owns the publication,
                // so amounts roll up per company and rep.
                temp_table = "tempRep4";
                if (repsids.Trim() == string.Empty)
                {
                    qry =
                        "select sd.paymenttypedetail_id, comp.companyId as LEADID, comp.companyName AS Name, comp.companyShortName AS Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                    "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                     " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, comp.companyID, comp.CompanyName, comp.companyShortName, rs.mailingYear order by comp.companyShortName";
                    if (comps.Trim() != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, comp.companyId as LEADID, comp.companyName AS Name, comp.companyShortName As Division, u.shortname As REP, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                    "where @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, comp.CompanyId, comp.companyName, comp.companyShortName, rs.mailingYear order by comp.companyShortName";
                        qry = qry.Replace("@comps", comps);
                    }
                }
                else
                {
                    qry =
                            "select sd.paymenttypedetail_id, comp.companyID as LEADID, comp.companyName AS Name, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name', " +
                             "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                             "left join salesheader sh on sh.id = sd.salesheader_id " +
                             "left join releaseschedule rs on rs.id = sd.release_id " +
                             "left join users u on u.id = sh.assignedto " +
                             "left join publications publ on publ.id = rs.publication_id " +
                             "left join company comp on comp.companyID = publ.companyID " +
                          "where @contrtypestr and @sel_month and rs.mailingYear " +
                               " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                               " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, comp.companyID, comp.CompanyName, comp.companyShortName, rs.mailingYear order by comp.companyShortName";
                    if (comps != string.Empty)
                    {
                        qry =
                        "select sd.paymenttypedetail_id, comp.companyId as LEADID, comp.companyName AS Name, comp.companyShortName As Division, u.shortname AS Rep, (u.fname + ' ' + u.lname) as 'REP Name', " +
                        "Cast(Round(SUM(sd.subtotal),0) as int) as SUBINT, rs.mailingYear into @temptable from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                      "where @contrtypestr and @sel_month and rs.mailingYear " +
                            " in (@selectedyears) and sh.assignedto in(" + repsids + ") " +
                            " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                            " and publ.companyid in(@comps) group by u.shortname, u.fname, u.lname, sd.paymenttypedetail_id, comp.companyId, comp.companyName, comp.companyShortName, rs.mailingYear order by comp.companyShortName";
                        qry = qry.Replace("@comps", comps);
                    }
                }
            }else
            {
                // Every report_type other than 1 to 4 builds the rate query into tempRep5. It
                // groups by year, rep, publication and ad size and keeps TotSub, the summed
                // subtotal, and TotRate, the sum of subtotal divided by circulation per line.
                temp_table = "tempRep5";
                if (repsids.Trim() == string.Empty)
                {
                    // The sd.circulation > 0 test limits rows to positive circulation, the divisor
                    // of TotRate.
                    qry = "select u.id, rs.mailingYear, u.shortname, (u.fname + ' ' + u.lname) as RepName, publ.name, sd.adsize, Cast(SUM(Subtotal) as int) as TotSub, " +
                        "Cast(SUM(sd.Subtotal / sd.Circulation) as decimal(18,5)) as TotRate " +
                        "into @temptable  from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "where @contrtypestr " +
                        " and sd.circulation > 0 and @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " group by rs.mailingYear, u.id, u.shortname, u.fname, u.lname, publ.name, sd.adsize order by " +
                        "rs.mailingYear desc, u.shortname, publ.name";

                    // Unlike the query above, this variant joins company; the publ.companyid it
                    // filters on comes from publications.
                    if (comps.Trim() != string.Empty)
                    {
                        qry = "select u.id, rs.mailingYear, u.shortname, (u.fname + ' ' + u.lname) as RepName, publ.name, sd.adsize, Cast(SUM(Subtotal) as int) as TotSub, " +
                        "Cast(SUM(sd.Subtotal / sd.Circulation) as decimal(18,5)) as TotRate " +
                        "into @temptable  from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                        "where @contrtypestr " +
                        " and publ.companyid in(@comps) and sd.circulation > 0 and @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " group by rs.mailingYear, u.id, u.shortname, u.fname, u.lname, publ.name, sd.adsize order by " +
                        "rs.mailingYear desc, u.shortname, publ.name";
                        qry = qry.Replace("@comps", comps);
                    }
                }
                else
                {
                    qry = "select u.id, rs.mailingYear, u.shortname, (u.fname + ' ' + u.lname) as RepName, publ.name, sd.adsize, Cast(SUM(Subtotal) as int) as TotSub, " +
                        "Cast(SUM(sd.Subtotal / sd.Circulation) as decimal(18,5)) as TotRate " +
                        "into @temptable  from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                        "where @contrtypestr " +
                        " and  sh.assignedto in(" + repsids + ") " +
                        " and  sd.circulation > 0 and @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " group by rs.mailingYear, u.id, u.shortname, u.fname, u.lname, publ.name, sd.adsize order by " +
                        "rs.mailingYear desc, u.shortname, publ.name";

                    if (comps != string.Empty)
                    {
                        qry = "select u.id, rs.mailingYear, u.shortname, (u.fname + ' ' + u.lname) as RepName, publ.name, sd.adsize, Cast(SUM(Subtotal) as int) as TotSub, " +
                        "Cast(SUM(sd.Subtotal / sd.Circulation) as decimal(18,5)) as TotRate " +
                        "into @temptable  from salesdetails sd " +
                        "left join salesheader sh on sh.id = sd.salesheader_id " +
                        "left join users u on u.id = sh.assignedto " +
                        "left join releaseschedule rs on rs.id = sd.release_id " +
                        "left join publications publ on publ.id = rs.publication_id " +
                        "left join company comp on comp.companyID = publ.companyID " +
                        "where @contrtypestr " +
                        " and publ.companyid in(@comps) and  sh.assignedto in(" + repsids + ") " +
                        " and  sd.circulation > 0 and @contrtypestr and @sel_month and rs.mailingYear " +
                        " in (@selectedyears) " +
                        " and sd.paymenttypedetail_id = " + payment_type.ToString() +
                        " group by rs.mailingYear, u.id, u.shortname, u.fname, u.lname, publ.name, sd.adsize order by " +
                        "rs.mailingYear desc, u.shortname, publ.name";
                        qry = qry.Replace("@comps", comps);
                    }
                }
            }


            // Every branch's text contains all four of these tokens, so any report type gets its
            // years, table name, month predicate and contract predicate by plain text replacement.
            qry = qry.Replace("@selectedyears", years);
            qry = qry.Replace("@temptable", temp_table);
            qry = qry.Replace("@sel_month", sel_month);
            qry = qry.Replace("@contrtypestr", contrtypestr);
            SqlConnection scon = new SqlConnection(m_conn_str);

            scomm.Connection = scon;
            // The connection is opened by hand because the drop and the SELECT INTO must run one
            // after the other on the same command and connection.
            scon.Open();

            // The dropped table matches the temp_table chosen above; SELECT INTO fails if its
            // target already exists, so the previous run's table must go first.
            string drop_temp_str = "";
            if (report_type == 1)
            {
                drop_temp_str = "Drop Table tempRep1";
            }else if(report_type == 2)
            {
                drop_temp_str = "Drop Table tempRep2";
            }else if(report_type == 3)
            {
                drop_temp_str = "Drop Table tempRep3";
            }
            else if (report_type == 4)
            {
                drop_temp_str = "Drop Table tempRep4";
            }
            else
            {
                drop_temp_str = "Drop Table tempRep5";
            }
            scomm.CommandText = drop_temp_str;
            // When the table does not exist yet, the drop raises an error; the empty catch lets it
            // pass so the SELECT INTO still runs.
            try
            {
                scomm.ExecuteNonQuery();
            }
            catch
            {

            }

            // Fill is used only to execute the SELECT INTO, which yields no result rows; dt2 is
            // not read afterwards.
            scomm.CommandText = qry;
            SqlDataAdapter sda2 = new SqlDataAdapter(scomm);
            DataTable dt2 = new DataTable();
            sda2.Fill(dt2);
            // The report table now exists in the database, so the pivot methods can read it on
            // their own connections.
            scon.Close();

            DataTable dt = null;
            // Only a report_type of exactly 5 goes to MakePivotRate; every other value goes to
            // MakePivot. Both get an empty filter, so the pivot has no where clause.
            if (report_type != 5)
            {
                dt = MakePivot(list, temp_table, "");
            }
            else
            {
                dt = MakePivotRate(list, temp_table, "",false);
            }
           
            return dt;
        }

        /// <summary>
        /// Reads temprep5 and lays out, for each year in list, a summed rate column and a formatted
        /// subtotal column, followed by Total Sub and Total Rate across all listed years. With
        /// isSummary false there is one row per rep, publication and ad size; with true, one row
        /// per rep. filter must not be null because Trim is called on it.
        /// </summary>
        public DataTable MakePivotRate(List<int> list, string temp_table, string filter, bool isSummary)
        {
            // Sorts the caller's list in place with SortIntDescending; the resulting order is the
            // left-to-right order of the year columns.
            list.Sort(new SortIntDescending());

            string column_string = "";
            if (!isSummary)
            {
             column_string  = "select id, shortname, RepName as [Rep Name], name as Publication, adsize as AdSize,";
            }
            else
            {
                column_string = "select id, shortname, RepName as [Rep Name],";
            }
            


            string sub_string = "";
            string total_string = "";

            // Money style 1 formats with thousands separators and two decimals, and Replace then
            // removes '.00', so 1234567 shows as 1,234,567 while 1234.5 stays 1,234.50.
            string sum_string = "Replace(Convert(varchar,convert(Money,(";
            string second_top_str = "";
            for (int i = 0; i < list.Count; i++)
            {

                string MyInt = list[i].ToString();

                // For a year Y this adds [Y SumRate] and [Y SumSubTotal]; rows of other years add
                // 0, so each column totals only its own year. Each pair ends with a comma, which
                // the Total Sub expression that follows relies on.
                sub_string += " Sum(CASE WHEN [mailingYear] = " + MyInt + " THEN [TotRate]  ELSE 0 END) AS [" + MyInt + " SumRate]"
                          + ", Replace(Convert(varchar,convert(Money,Sum(CASE WHEN [mailingYear] = " + MyInt + " THEN [TotSub]  ELSE 0 END)),1),'.00','') AS [" + MyInt + " SumSubTotal],";



                total_string += " Sum(CASE WHEN [mailingYear] = " + MyInt + " THEN [TotRate]  ELSE 0 END) ";
                second_top_str += "Sum(CASE WHEN [mailingYear] = " + MyInt + " THEN [TotSub]  ELSE 0 END)";

                // The plus sign goes only between terms, so two years give 'a+b' and one year
                // gives a lone term; an empty list leaves '()', which does not parse.
                if (i < list.Count - 1)
                {
                    total_string += "+";
                    second_top_str += "+";
                }

            }

            // Total Rate stays numeric while Total Sub is a formatted string; Total Rate comes
            // last with no trailing comma, ending the select list before FROM.
            total_string = "(" + total_string + ") as [Total Rate]";

            sum_string = sum_string + second_top_str + ")),1),'.00','') as [Total Sub],";


            // The detailed layout also groups and filters on publication name and ad size; the
            // summary layout leaves both out.
            if (!isSummary)
            {
            if (filter.Trim() == string.Empty)
            {
                column_string += " " + sub_string + " " + sum_string + total_string + " FROM temprep5 group by id, shortname, RepName, name, adsize order by shortname, name";
                }
                else
                {
                    // The filter is applied with where before grouping, so it selects source rows
                    // and the sums cover only rows whose rep or publication text matches.
                    column_string += " " + sub_string + " " + sum_string + total_string + " FROM temprep5 where shortname like('%' + @filter + '%') or " +
                    "RepName like('%' + @filter + '%') or " +
                    "name like('%' + @filter + '%')  group by id, shortname, RepName, name, adsize order by shortname, name";
                }
            }
            else
            {
                if (filter.Trim() == string.Empty)
                {
                    column_string += " " + sub_string + " " + sum_string + total_string + " FROM temprep5 group by id, shortname, RepName order by shortname";
                }
                else
                {
                    column_string += " " + sub_string + " " + sum_string + total_string + " FROM temprep5 where shortname like('%' + @filter + '%') or " +
                    "RepName like('%' + @filter + '%')  group by id, shortname, RepName order by shortname";
                }
            }

            DataTable dt = new DataTable();
            SqlConnection scon = new SqlConnection(m_conn_str);
            SqlCommand scomm = new SqlCommand(column_string, scon);
            // @filter is always added; when the filter is blank the text does not reference it.
            scomm.Parameters.AddWithValue("@filter", filter);
            SqlDataAdapter sda = new SqlDataAdapter(scomm);
            sda.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Turns the SUBINT rows of temp_table into one row per LEADID, name, division and rep,
        /// with a '$'-formatted column per year in list and a Total. filter must not be null
        /// because Trim is called on it.
        /// </summary>
        public DataTable MakePivot(List<int> list, string temp_table, string filter)
        {
            // Sorts the caller's list in place; this order sets both the PIVOT IN list and the
            // displayed column order.
            list.Sort(new SortIntDescending());

            string pivot_string = "";
            string pivot_in_string = "";
            string second_top_str = "";
            List<string> pivot_list_total = new List<string>(); ;
            for (int p = 0; p < list.Count; p++)
            {
                int year = list[p];
                pivot_list_total.Add("[" + year.ToString() + "]");

                pivot_in_string += "[" + year.ToString() + "]";
                // Each year column shows '$' plus the formatted sum, so 1500 gives '$1,500'. A
                // year with no sales is NULL after the pivot, and '$' + NULL stays NULL under SQL
                // Server's default concatenation setting.
                pivot_string += "'$' + replace(Convert(varchar,convert(Money,[" + year.ToString() + "]),1),'.00','') as '" + year.ToString() + "'";
                if (p < list.Count - 1)
                {
                    pivot_string += ",";
                    pivot_in_string += ",";
                }
            }

            // The Total wraps each year in IsNull(...,0), so missing years count as zero: 1500 and
            // NULL give '$1,500'.
            second_top_str = "replace('$'+Convert(varchar,convert(Money,  (";
            for (int i = 0; i < pivot_list_total.Count; i++)
            {
                second_top_str += "IsNull(" + pivot_list_total[i] + ",0)";
                if (i < pivot_list_total.Count - 1)
                {
                    second_top_str += "+";
                }
            }

            second_top_str += ")),1), '.00','')";



            string qry = "";
            if (filter.Trim() == string.Empty)
            {
                // PIVOT groups by every source column other than subint and mailingYear, including
                // paymenttypedetail_id, so each distinct combination becomes one row. Mailing
                // years not in list get no column.
                qry = " SELECT LEADID as LEADID, name As Name, Division, rep As Rep, [Rep Name] as 'Rep Name', @pivotstr , (@pivottotal) as Total " +
                 "FROM @temptable " +
                 "PIVOT " +
                 "( " +
                 "  SUM(subint) " +
                 "  FOR [mailingYear] IN (@pivotIN) " +
                 "  " +
                 ") " +
                 "as p order by name";
            }
            else
            {

                // This where clause runs after the pivot, so it hides whole rows but leaves the
                // year totals of the rows it keeps unchanged.
                qry = " SELECT LEADID as LEADID, name As Name, Division, rep As Rep, [Rep Name] as 'Rep Name', @pivotstr , (@pivottotal) as Total " +
                 "FROM @temptable " +
                 "PIVOT " +
                 "( " +
                 "  SUM(subint) " +
                 "  FOR [mailingYear] IN (@pivotIN) " +
                 "  " +
                 ") " +
                 "as p where name like('%' + @filter + '%') or Division like('%' + @filter + '%') or [Rep Name] like('%' + @filter + '%') or rep like('%' + @filter + '%') order by name";
            }

            // @pivotstr and @pivottotal share a prefix but neither contains the other, so
            // replacing one never changes the other; @filter is left in place for the real
            // parameter.
            qry = qry.Replace("@pivotstr", pivot_string);
            qry = qry.Replace("@pivotIN", pivot_in_string);
            qry = qry.Replace("@pivottotal", second_top_str);
            qry = qry.Replace("@temptable", temp_table);

            DataTable dt = new DataTable();
            SqlConnection scon = new SqlConnection(m_conn_str);
            SqlCommand scomm = new SqlCommand(qry, scon);
            scomm.Parameters.AddWithValue("@filter", filter);
            SqlDataAdapter sda = new SqlDataAdapter(scomm);
            sda.Fill(dt);
            return dt;
        }
    }
}
