/*
 * Builds and runs report queries against a SQL Server database and returns each result as a
 * DataTable; the file also holds a descending integer comparer and two small record types. The
 * production report methods pick one of several fixed query texts based on the active-only flag
 * and the assignee filter. They then splice filter fragments into the text by replacing
 * placeholder tokens. Comma-separated lists from callers go through AddListParameters, which turns
 * each item into a numbered command parameter and returns the parameter names for an IN list. Each
 * query method creates its own SqlCommand and SqlConnection from the stored connection string and
 * fills the table through a SqlDataAdapter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    /// <summary>
    /// Orders integers from largest to smallest, the reverse of the default int ordering; e.g.
    /// sorting 3, 1, 2 with it gives 3, 2, 1.
    /// </summary>
    public class SortIntDescending : System.Collections.Generic.IComparer<int>
    {
        /// <summary>
        /// Implemented explicitly, so Compare can be called only through an IComparer&lt;int&gt;
        /// reference, such as when the comparer is passed to a sort method. It returns -1 when a is
        /// greater so that larger values come first, 1 when a is smaller and 0 when they are equal.
        /// </summary>
        int System.Collections.Generic.IComparer<int>.Compare(int a, int b)
        {
            if (a > b)
                return -1;
            if (a < b)
                return 1;
            else return 0;
        }
    }

    public class DocketSearch1
    {
        public int DockNum { get; set; }
        public string Name { get; set; }
    }
    public class DocketSearch2
    {
        public int DockNum { get; set; }
        public int Header { get; set; }
    }
}

namespace VELNOZO.CRM.Utils
{
    /// <summary>
    ///ReportData related methods
    /// </summary>
    public class SqlUtilsReports
    {
        /// <summary>
        /// Connection string for every query. Only the one-argument constructor sets it, so an
        /// instance made with the parameterless constructor has no connection string when a query
        /// runs.
        /// </summary>
        private string m_conn_str;

        public SqlUtilsReports()
        {
        }

        public SqlUtilsReports(string conn_str)
        {
            m_conn_str = conn_str;
        }

        /// <summary>
        /// Returns production rows for the given mailings, joined with sales, contact, user,
        /// release, category, page, payment and tag data, and sorted by company name, release id
        /// and category. selected_mailings, tag_ids and selected_payments are comma-separated
        /// lists. tag_ids must not be null because Trim is called on it. An r_id of 0 means all
        /// assignees, and any other value keeps only rows whose sh.assignedto equals it.
        /// active_only adds rs.active = 'Y'.
        /// </summary>
        public DataTable GetProductionByMailingTable(string tag_ids, string selected_mailings, string selected_payments, bool active_only, int r_id, bool is_all_payments, int active_index)
        {
            // Maps active_index to a condition on sd.contractCanceled: 0 excludes only 'ZZZ', 1
            // excludes the eight listed codes, 2 keeps only 'C', and any other value keeps only
            // 'P'. For 0 and 1 the explicit is-null test lets null values pass, since a <>
            // comparison with null is never true.
            string active_param_str = "";
            if (active_index == 0)
            {
                active_param_str = " (sd.contractCanceled <> 'ZZZ' or sd.contractCanceled is null) ";
            }
            else if (active_index == 1)
            {
                active_param_str = " ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            }
            else if (active_index == 2)
            {
                active_param_str = " sd.contractCanceled = 'C' ";
            }
            else
            {
                active_param_str = " sd.contractCanceled = 'P' ";
            }

            DataTable resutl = new DataTable();
            SqlCommand cmd = new SqlCommand();
            // The mailing list becomes parameters first, and the returned names, such as
            // @mailing0,@mailing1, later replace the @selectedmailings token. An empty list yields
            // NULL, so mailinggroup in (NULL) matches no row.
            selected_mailings = AddListParameters(cmd, "mailing", selected_mailings);
            string tag_param_str = "";
            // A blank tag list adds no tag condition at all, unlike a blank mailing list, which
            // filters every row out.
            if (tag_ids.Trim() != string.Empty)
            {
                tag_param_str = " and rs.MailingTagID in(" + AddListParameters(cmd, "tag", tag_ids) + ") ";
            }

            string payments_param_str = "";
            // When is_all_payments is set, selected_payments is never read and no payment
            // parameters are added. Otherwise an empty payment list gives ptd.ptd_id in (NULL) and
            // no rows.
            if (is_all_payments)
            {
                payments_param_str = "";
            }
            else
            {
                payments_param_str = " and ptd.ptd_id in (" + AddListParameters(cmd, "payment", selected_payments) + ") ";
            }
            // Four query texts follow that differ only in the assignee filter and the rs.active
            // test; they share the same columns, joins and placeholders. In each one, subtotal is
            // circulation times rate, gst multiplies that by 0.05 when release_day is the text
            // 'GST' and by 0.13 otherwise, and total adds the two. E.g. circulation 1000 at rate 2
            // gives a subtotal of 2000, then gst 100 and total 2100, or gst 260 and total 2260.
            string query = "";
            if (active_only == false)
            {
                if (r_id == 0)
                {
                    query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup, displaycode,  (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

--where (sd.contractCanceled <> 'C' or sd.contractCanceled is null) and mailinggroup in (@selectedmailings) and sd.release_id <> -1 AND ptd.ptd_id in (@selectedpayments)
where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str
order by companyname, rs.id, category";
                    // The tokens are plain text, not SQL parameters, so they are swapped by string
                    // replacement before execution. The inserted fragments carry the real
                    // parameter names already added to cmd.
                    query = query.Replace("@selectedmailings", selected_mailings);
                    query = query.Replace("@payments_param_str", payments_param_str);
                    query = query.Replace("@tag_param_str", tag_param_str);
                }
                else
                {
                    // r_id is written into the text as its decimal digits; e.g. 42 gives
                    // sh.assignedto = 42.
                    query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup, displaycode,  
(rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and sh.assignedto = " + r_id + " order by companyname, rs.id, category";
                    query = query.Replace("@selectedmailings", selected_mailings);
                    query = query.Replace("@payments_param_str", payments_param_str);
                    query = query.Replace("@tag_param_str", tag_param_str);
                }
            }
            else
            {
                if (r_id == 0)
                {
                    // This variant and the next add rs.active = 'Y', so only rows whose release
                    // schedule entry is marked 'Y' remain.
                    query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup, displaycode,  
(rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

--where (sd.contractCanceled <> 'C' or sd.contractCanceled is null) and mailinggroup in (@selectedmailings) and sd.release_id <> -1 AND ptd.ptd_id in (@selectedpayments) and rs.active = 'Y'
where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and rs.active = 'Y'
order by companyname, rs.id, category";
                }
                else
                {
                    query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup, displaycode,
 (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and rs.active = 'Y' and sh.assignedto = " + r_id + " order by companyname, rs.id, category";
                }
                // Both active-only variants share this single replacement step, done in the same
                // order as in the branches above.
                query = query.Replace("@selectedmailings", selected_mailings);
                query = query.Replace("@payments_param_str", payments_param_str);
                query = query.Replace("@tag_param_str", tag_param_str);
            }

            // The active condition is substituted last and in every branch. The where clause
            // begins with this token, so if it stayed in the text, execution would fail on an
            // undeclared variable.
            query = query.Replace("@active_param_str", active_param_str);

            // The connection is not opened here; SqlDataAdapter.Fill opens a closed connection for
            // the fill and closes it again. Query errors surface as a SqlException from Fill.
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = query;
            cmd.Connection = conn;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(resutl);
            return resutl;
        }

        /// <summary>
        /// Returns time tracking rows with each user's full name, company, work date, mailing name
        /// and hours cast to int, ordered by user name, mailing and company. A blank u_ids covers
        /// all users, and otherwise only the listed user ids are kept. u_ids must not be null
        /// because Trim is called on it.
        /// </summary>
        public DataTable GetSummaryTimeData(string st_date, string end_date, string u_ids, string publ)
        {
            SqlCommand cmd = new SqlCommand();
            string query = "";
            if (u_ids.Trim() == string.Empty)
            {
                // Date_of_Work is converted with style 111 into yyyy/mm/dd text and compared as a
                // string, so st_date and end_date must use that same format for BETWEEN to order
                // correctly. MailingName is matched by prefix. Because users is left joined, a row
                // without a matching user gets a null FullName.
                query = @"select (u.fname + ' ' + u.lname) as FullName, ttt.Company, Cast(Date_Of_Work as Date) as DateWork, MailingName, Cast(Hours as int) as Hours from TimeTrackingTable ttt
left join users u on u.id = ttt.UserID
where CONVERT(varchar(10), Date_of_Work, 111) between @stdate and @enddate and MailingName like (@publ + '%') order by u.fname, u.lname, ttt.MailingName, ttt.Company";
            }
            else
            {
                query = @"select (u.fname + ' ' + u.lname) as FullName, ttt.Company, Cast(Date_Of_Work as Date) as DateWork, MailingName, Cast(Hours as int) as Hours from TimeTrackingTable ttt
left join users u on u.id = ttt.UserID
where u.id in(@ids) and CONVERT(varchar(10), Date_of_Work, 111) between @stdate and @enddate and MailingName like (@publ + '%') order by u.fname, u.lname, ttt.MailingName, ttt.Company";
                // Only this branch adds uid parameters. @ids is replaced with their names, or with
                // NULL when the list holds no usable item, which returns no rows.
                query = query.Replace("@ids", AddListParameters(cmd, "uid", u_ids));
            }

            DataTable resutl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = query;
            cmd.Connection = conn;
            // The three scalar filters are sent as real parameters, and a null input is sent as an
            // empty string rather than DBNull. An empty publ turns the LIKE into a bare '%', which
            // matches any non-null mailing name.
            cmd.Parameters.AddWithValue("@stdate", (object)st_date ?? string.Empty);
            cmd.Parameters.AddWithValue("@enddate", (object)end_date ?? string.Empty);
            cmd.Parameters.AddWithValue("@publ", (object)publ ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(resutl);
            return resutl;
        }

        /// <summary>
        /// Gives the same report as GetProductionByMailingTable, with one more filter. When r_id is
        /// 0, a non-blank rep_ids keeps only rows assigned to those ids. rep_ids is read only when
        /// r_id is 0, and must not be null in that case.
        /// </summary>
        public DataTable GetProductionByMailingTable1(string tag_ids, string rep_ids, string selected_mailings, string selected_payments, bool active_only, int r_id, bool is_all_payments, int active_index)
        {
            // Uses the same active_index mapping as GetProductionByMailingTable.
            string active_param_str = "";
            if (active_index == 0)
            {
                active_param_str = " (sd.contractCanceled <> 'ZZZ' or sd.contractCanceled is null) ";
            }
            else if (active_index == 1)
            {
                active_param_str = " ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            }
            else if (active_index == 2)
            {
                active_param_str = " sd.contractCanceled = 'C' ";
            }
            else
            {
                active_param_str = " sd.contractCanceled = 'P' ";
            }

            DataTable resutl = new DataTable();
            SqlCommand cmd = new SqlCommand();
            // Parameters are added to cmd in the order mailing, tag, payment, then rep. Each list
            // uses its own prefix, so names such as @mailing0 and @tag0 never clash within the
            // command.
            selected_mailings = AddListParameters(cmd, "mailing", selected_mailings);
            string tag_param_str = "";
            if (tag_ids.Trim() != string.Empty)
            {
                tag_param_str = " and rs.MailingTagID in(" + AddListParameters(cmd, "tag", tag_ids) + ") ";
            }
            string payments_param_str = "";
            if (is_all_payments)
            {
                payments_param_str = "";
            }
            else
            {
                payments_param_str = " and ptd.ptd_id in (" + AddListParameters(cmd, "payment", selected_payments) + ") ";
            }

            string query = "";
            if (active_only == false)
            {
                if (r_id == 0)
                {
                    if (rep_ids.Trim() == string.Empty)
                    {
                        query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup,  displaycode,
 (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

--where (sd.contractCanceled <> 'C' or sd.contractCanceled is null) and mailinggroup in (@selectedmailings) and sd.release_id <> -1 AND ptd.ptd_id in (@selectedpayments)
where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str
order by companyname, rs.id, category";
                    }
                    else
                    {
                        // The rep list is turned into @rep parameters while the query string is
                        // being built. A list holding only commas passes the blank check but
                        // yields in(NULL), and so returns no rows.
                        query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup,  displaycode, 
 (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and sh.assignedto in(" + AddListParameters(cmd, "rep", rep_ids) + ") order by companyname, rs.id, category";
                    }

                    query = query.Replace("@selectedmailings", selected_mailings);
                    query = query.Replace("@payments_param_str", payments_param_str);
                    query = query.Replace("@tag_param_str", tag_param_str);
                }
                else
                {
                    // A nonzero r_id filters on that single assignee and leaves rep_ids unread.
                    query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup,  displaycode,
 (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and sh.assignedto = " + r_id + " order by companyname, rs.id, category";
                    query = query.Replace("@selectedmailings", selected_mailings);
                    query = query.Replace("@payments_param_str", payments_param_str);
                    query = query.Replace("@tag_param_str", tag_param_str);
                }
            }
            else
            {
                if (r_id == 0)
                {
                    if (rep_ids.Trim() == string.Empty)
                    {
                        // This active-only branch mirrors the one above, with rs.active = 'Y'
                        // appended.
                        query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup,  displaycode, 
 (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and rs.active = 'Y'
order by companyname, rs.id, category";
                    }
                    else
                    {
                        query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup, displaycode, 
 (rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and sh.assignedto in(" + AddListParameters(cmd, "rep", rep_ids) + ") order by companyname, rs.id, category";
                    }
                }
                else
                {
                    query = @"select mt.Name as TagName, pt.pt_text, ptd.ptd_text, rs.id as releaseid, p.id as prodid, cd.id as leadid, companyname, sd.adsize, sd.runOut, sd.cleapDeals as CleapDeals,
sd.exclusive,rs.circulation, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, pr.page, sd.coverlogo, p.artso_method, mailinggroup, displaycode,  
(rs.circulation * sd.rate) as subtotal, 
            Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End as gst, 
                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                 Then (rs.circulation * sd.rate) * 0.05
                 Else (rs.circulation * sd.rate) * 0.13
                 End) as total
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where @active_param_str and mailinggroup in (@selectedmailings) and sd.release_id <> -1 @payments_param_str @tag_param_str and rs.active = 'Y' and sh.assignedto = " + r_id + " order by companyname, rs.id, category";
                }
                query = query.Replace("@selectedmailings", selected_mailings);
                query = query.Replace("@payments_param_str", payments_param_str);
                query = query.Replace("@tag_param_str", tag_param_str);
            }

            // As in the first report, the active condition must be replaced in every branch before
            // execution.
            query = query.Replace("@active_param_str", active_param_str);

            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = query;
            cmd.Connection = conn;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(resutl);
            return resutl;
        }

        private static string AddListParameters(SqlCommand cmd, string prefix, string list)
        {
            List<string> names = new List<string>();
            // A null list is treated as empty. Splitting happens before the quotes are stripped,
            // so a comma inside a quoted item still splits it.
            foreach (string item in (list ?? string.Empty).Split(','))
            {
                string value = item.Trim();
                // Quotes are stripped only when both ends are quotes and the item has at least two
                // characters. An item made of just two quotes becomes an empty string, and because
                // the emptiness check sits in the else branch, it is still added as a parameter.
                if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                else if (value.Length == 0)
                    continue;
                // The number comes from names.Count, so skipped items leave no gaps in the
                // numbering. Calling this twice with the same prefix on one command would add
                // duplicate names, so each list on a command needs its own prefix.
                string name = "@" + prefix + names.Count;
                // Every value is added as a string, so comparisons against numeric columns such as
                // ids rely on SQL Server converting the text.
                cmd.Parameters.AddWithValue(name, value);
                names.Add(name);
            }
            // NULL is returned for an empty list so that the IN clause stays valid SQL. Since x in
            // (NULL) is never true, that clause then matches no rows.
            return names.Count == 0 ? "NULL" : string.Join(",", names);
        }
    }
}
