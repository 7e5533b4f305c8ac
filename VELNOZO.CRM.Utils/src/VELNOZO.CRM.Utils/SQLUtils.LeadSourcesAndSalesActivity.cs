/*
 * Reads CRM data from SQL Server, with every method following one pattern: build a query string,
 * create a SqlConnection from m_conn_str, fill a DataTable through a SqlDataAdapter, and return
 * the table or values taken from its rows. Fill opens the connection when it is closed and closes
 * it again afterwards, so no method calls Open itself. Lookup methods link leads, sales headers,
 * orders and reps. List methods return reference tables. Two report methods splice filter
 * fragments into a large SQL template before binding date parameters. GetOpenOrdersRep requires a
 * fixed call order: drop the temp table, rebuild it, then read from it.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the lead_id of the salesheader row whose id is shid. A NULL lead_id turns into
        /// an empty string through ToString, and Convert.ToInt32 throws on that string rather than
        /// returning a value.
        /// </summary>
        public int GetLeadIDBySHID(int shid)
        {
            string qry = "select lead_id from salesheader where id = " + shid.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            // A missing header is reported as -1 so that callers can tell it apart from a real
            // lead id.
            if (dt.Rows.Count == 0)
            {
                return -1;
            }
            return Convert.ToInt32(dt.Rows[0]["lead_id"].ToString());
        }

        /// <summary>
        /// Finds the user assigned to the sales header that owns the order with id order_id, and
        /// returns that user's whole users row. The query has no ORDER BY, so when several rows
        /// match, the row returned is whichever one the server yields first. Returns null for an
        /// unknown type or when nothing matches.
        /// </summary>
        public DataRow GetRepForRecentActiveSalesHeaderByOrder(string type, int order_id)
        {
            // Only the four letters M, E, C and D pick an order table. Returning here guarantees
            // that the trailing "left join" in the query text is always completed by one of the
            // branches below.
            if (type != "M" && type != "E" && type != "C" && type != "D")
            {
                return null;
            }
            // The joins are written as left joins, but the WHERE clause below tests od.id. Users
            // whose header has no matching order row therefore drop out, and the query behaves
            // like an inner join.
            string qry = "select u.* from users u left join salesheader sh on sh.assignedto=u.id left join ";
            if (type == "M")
            {
                qry += " salesdetails od on sh.id = od.salesheader_id ";
            }
            else if (type == "E")
            {
                qry += " envelope_order od on sh.id = od.header_id ";
            }
            else if (type == "C")
            {
                // envelope_cover_order links to its header through a column named header, not
                // header_id. The report queries further down join it the same way.
                qry += " envelope_cover_order od on sh.id = od.header ";
            }
            else if (type == "D")
            {
                qry += " digital_order od on sh.id = od.header_id ";
            }
            // order_id is an int, so its text holds only digits and an optional minus sign.
            qry += "where od.id = " + order_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            return dt.Rows[0];
        }

        /// <summary>
        /// Returns the highest id among active ('Y') headers of the lead, because the rows are
        /// sorted by id in descending order and only the first is read. Example: headers 10 (Y), 15
        /// (N) and 12 (Y) give 12. Returns 0 when there is no such header.
        /// </summary>
        public int GetRecentActiveSalesHeaderByLead(int lead_id)
        {
            string qry = "select id from salesheader where active = 'Y' and lead_id = " + lead_id.ToString() + " order by id desc";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            // int.TryParse sets ret_val to 0 on failure, so 0 is the result both when there are no
            // rows and when the id cannot be parsed.
            int ret_val = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                int.TryParse(dt.Rows[0]["id"].ToString(), out ret_val);
            }
            return ret_val;
        }

        /// <summary>
        /// Collects every header id for the lead, whether active or not, in the order the server
        /// returns them. Returns an empty list when the lead has no headers.
        /// </summary>
        public List<int> GetSalesHeadersByLead(int lead_id)
        {
            List<int> retVal = new List<int>();
            string qry = "select id from salesheader where lead_id = " + lead_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                retVal.Add(Convert.ToInt32(dt.Rows[i]["id"].ToString()));
            }

            return retVal;
        }

        /// <summary>
        /// Returns every lead source, including inactive ones, sorted by display text.
        /// GetLeadSourcesList is the same query limited to active = 'Y'.
        /// </summary>
        public DataTable GetAllLeadSourcesList()
        {
            DataTable dt = new DataTable();
            string qry = "select id, display, active from source order by display";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns all category groups, active and inactive, sorted by display text.
        /// </summary>
        public DataTable GetCatGroupsAll()
        {
            DataTable dt = new DataTable();
            string qry = "select id, display, active from categorygroup order by display";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns only the sources flagged active = 'Y', in the same column layout as
        /// GetAllLeadSourcesList.
        /// </summary>
        public DataTable GetLeadSourcesList()
        {
            DataTable dt = new DataTable();
            string qry = "select id, display, active from source where active = 'Y' order by display";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns the active call-in detail entries for one source, as callin_id and display pairs
        /// sorted by display text.
        /// </summary>
        public DataTable GetLeadSourcesDetailsBySource(int source_id)
        {
            DataTable dt = new DataTable();
            string qry = "select callin_id, display from callinsource where active = 'Y' and source_id = " + source_id.ToString() + " order by display";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns every column of every callinsource row, with no active or source filter.
        /// </summary>
        public DataTable GetLeadSourcesDetailsBySourceAll()
        {
            DataTable dt = new DataTable();
            string qry = "select * from callinsource order by display";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns only categories that belong to a group, sorted by category.
        /// </summary>
        public DataTable GetCatAll()
        {
            DataTable dt = new DataTable();
            string qry = "select * from categories where categorygroup is not null order by category";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Every out value is preset to -99 or "" so that all four are assigned even when the lead
        /// does not exist. The left joins keep the contact row when its source or call-in source is
        /// missing. In that case the id column is NULL, ToString gives "", Convert.ToInt32 throws,
        /// and the catch restores -99; the matching name becomes "". Example: a lead with
        /// leadsource 4 and no callinsourceid yields leadsource_id 4, leadsourcedet_id -99 and
        /// leadsourcedet_name "".
        /// </summary>
        public void GetLeadSourceDataByLeadID(int lead_id, out int leadsource_id,
            out string leadsource_name, out int leadsourcedet_id, out string leadsourcedet_name)
        {
            leadsource_id = -99;
            leadsourcedet_id = -99;
            leadsourcedet_name = "";
            leadsource_name = "";
            DataTable dt = new DataTable();
            string qry = @"select cd.companyname, s.id as sid, s.display as sname, c.callin_id as cid, c.display as cname from contactdetails cd
            left join source s on s.id = cd.leadsource
            left join callinsource c on c.callin_id = cd.callinsourceid
            where cd.id = " + lead_id.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                try
                {
                    leadsource_id = Convert.ToInt32(dt.Rows[0]["sid"].ToString());
                }
                catch
                {
                    leadsource_id = -99;
                }
                try
                {
                    leadsourcedet_id = Convert.ToInt32(dt.Rows[0]["cid"].ToString());
                }
                catch
                {
                    leadsourcedet_id = -99;
                }
                leadsource_name = dt.Rows[0]["sname"].ToString();
                leadsourcedet_name = dt.Rows[0]["cname"].ToString();
            }
        }

        /// <summary>
        /// Returns all active page requests sorted by page name.
        /// </summary>
        public DataTable GetActivePages()
        {
            DataTable dt = new DataTable();
            string qry = "select * from pagerequest where active = 'Y' order by page";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Lists each page id referenced in ExclusivePageAdminTable once, together with its page
        /// name. Because of the left join, an id with no pagerequest row keeps a NULL page, and SQL
        /// Server sorts NULLs first in ascending order.
        /// </summary>
        public DataTable GetPagesFromAdminData()
        {
            DataTable dt = new DataTable();
            string qry = @"select distinct ep.PageID, pr.page from ExclusivePageAdminTable ep
                              left join pagerequest pr on pr.id = ep.PageID order by pr.page";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns the whole territory table with no ordering.
        /// </summary>
        public DataTable GetAllTerritory()
        {
            string qry = "select * from territory";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns the two newest notes for the lead by seq_id, inactive notes included. The active
        /// column is returned to the caller but not used as a filter. The rep column is the logging
        /// user's first and last name joined with a space.
        /// </summary>
        public DataTable Get2LastSNotesByLeadID(int lead_id)
        {
            string qry = @"select top 2 sn.seq_id, sn.loggedDate, u.fname + ' ' + u.lname as rep, sn.note, sn.active  from salenotes sn
left join users u on u.id = sn.loggedBy
where sn.leadid = " + lead_id.ToString() + " order by sn.seq_id desc";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Builds the next customer number: the first three alphanumeric characters of the company
        /// name, followed by a three-digit counter, in upper case. Example: "Ab-c Co" is stripped
        /// to "AbcCo", giving the prefix "Abc". If ABC007 is the highest existing number, the
        /// counter substring is "007", which becomes 7, then 8, and the result is "ABC008". Returns
        /// "" when fewer than three characters remain after stripping, or when the stored counter
        /// is not numeric.
        /// </summary>
        public string GetNextCuctomNum(string company_name)
        {
            string ret_val = "";
            //remove all indeterminate charcters from string
            var regexItem = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9]");
            // After this replace only ASCII letters and digits remain, so the LIKE pattern built
            // below contains no quotes, spaces or wildcard characters.
            company_name = regexItem.Replace(company_name, "");

            // Names such as "A&B" shrink to two characters here and get no number.
            if (company_name.Trim().Length >= 3)
            {
                company_name = company_name.Substring(0, 3);
                DataTable dt = new DataTable();
                string qry =
                    "select Max(substring(customnum, 4,3)) from contactdetails where customnum like('@cstr%')";
                qry = qry.Replace("@cstr", company_name);
                SqlConnection conn = new SqlConnection(m_conn_str);
                SqlCommand cmnd = new SqlCommand(qry, conn);
                SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
                adapter.Fill(dt);
                // MAX over zero matching rows still returns one row holding NULL, so Rows[0]
                // exists. Its ToString is empty, which means no number has been issued for this
                // prefix yet, and the counter starts at 001.
                if (dt.Rows[0][0].ToString() == string.Empty)
                {
                    ret_val = company_name + "001";
                    return ret_val.ToUpper();
                }

                ret_val = dt.Rows[0][0].ToString();
                string format = "000.##";
                int res;
                try
                {
                    res = Convert.ToInt32(ret_val);
                }
                catch
                {
                    return "";
                }
                res++;
                // With the "000.##" format an integer is padded to at least three digits: 8
                // becomes "008", while 1000 stays "1000".
                ret_val = res.ToString(format);
                ret_val = company_name + ret_val;
                return ret_val.ToUpper();
            }
            return "";
        }



        /// <summary>
        /// Builds one summary row per active user with mdiversion = 1. Each row holds counts of
        /// records, notes, meetings by type, sales headers and quotes, plus summed order and quote
        /// subtotals, all limited to the date range. type_id only affects the four order subtotal
        /// sums that make up SubT. -99 excludes status 'P'. 0 excludes the eight listed codes but
        /// keeps NULL. Any other value keeps only 'C'. The magazine orders in salesdetails test
        /// contractCanceled; the other three order kinds test status.
        /// </summary>
        public DataTable GetSalesActivityNew(string st_date, string end_date, string reps, int type_id)
        {
            string type_param_m_str = "";
            string type_param_e_str = "";
            string type_param_c_str = "";
            string type_param_d_str = "";
            if (type_id == -99)
            {
                type_param_m_str = " and sd.contractCanceled <> 'P' ";
                type_param_e_str = " and eo.status <> 'P' ";
                type_param_c_str = " and eco.status <> 'P' ";
                type_param_d_str = " and dig.status <> 'P' ";

            }
            else if (type_id == 0)
            {
                type_param_m_str = " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) ";
                type_param_e_str = " and ((eo.status != 'C' and eo.status != 'P' and eo.status != 'L' and eo.status != 'Q' and eo.status != 'A' and eo.status != 'R' and eo.status != 'S' and eo.status != 'D') or eo.status is null) ";
                type_param_c_str = " and ((eco.status != 'C' and eco.status != 'P' and eco.status != 'L' and eco.status != 'Q' and eco.status != 'A' and eco.status != 'R' and eco.status != 'S' and eco.status != 'D') or eco.status is null) ";
                type_param_d_str = " and ((dig.status != 'C' and dig.status != 'P' and dig.status != 'L' and dig.status != 'Q' and dig.status != 'A' and dig.status != 'R' and dig.status != 'S' and dig.status != 'D') or dig.status is null) ";
            }
            else
            {
                type_param_m_str = " and sd.contractCanceled = 'C' ";
                type_param_e_str = " and eo.status = 'C' ";
                type_param_c_str = " and eco.status = 'C' ";
                type_param_d_str = " and dig.status = 'C' ";
            }

            string rep_param_str = "";
            // An empty or whitespace reps string leaves the filter blank, so all qualifying users
            // are reported.
            if (reps.Trim() != string.Empty)
            {
                // Only digits and commas survive the regex, so "12, 15;x" becomes "12,15" inside
                // the IN list.
                rep_param_str = " and u.id in(" + System.Text.RegularExpressions.Regex.Replace(reps, "[^0-9,]", "") + ") ";
            }
            // The @rep_param_str and @type_param_* tokens are placeholders for plain text
            // replacement and are not SQL parameters; only @dstart and @dend are bound. CallIn and
            // Reassigned are ratios for LeadSourceID 2 and 21. The numerator counts headers in
            // stage 'S' whose lead has a meeting with meetingresid other than -1 (at any date) or
            // a note inside the range. The denominator counts all such headers. Example: 3 of 4
            // gives 0.75. NULLIF turns a zero denominator into NULL, so the ratio is NULL rather
            // than a divide-by-zero error.
            string qry =
                                @"SELECT u.shortname, u.fname, u.lname, (u2.fname + ' ' + u2.lname) as Super, u.lastLogDate as LastLogin,
(
    SELECT COUNT(*) from contactdetails cd
    WHERE cd.loggedby = u.id and cd.datelogged BETWEEN @dstart AND @dend
) as RecordsAdded,
(
    SELECT COUNT(*) from salenotes sn
    WHERE sn.loggedBy = u.id and sn.loggedDate BETWEEN @dstart AND @dend
) as NotesCreated,
(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.datecreated BETWEEN @dstart AND @dend and m.type = 'Meeting'
) as ActivitiesLoggedMeeting,

(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.datecreated BETWEEN @dstart AND @dend and m.type = 'EMail'
) as ActivitiesLoggedEMail,


(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.datecreated BETWEEN @dstart AND @dend and m.type = 'Task'
) as ActivitiesLoggedTask,

(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.datecreated BETWEEN @dstart AND @dend and m.type = 'Phone Call'
) as ActivitiesLoggedPhoneCall,

(
   Select COUNT(*) from contactdetails cd
   left join salesheader sh on sh.lead_id=cd.id
   WHERE sh.assignedto = u.id and sh.date_created BETWEEN @dstart AND @dend
   and sh.LeadSourceID = 6 and sh.stage='S'
) as SelfGen,

(
    CONVERT(decimal(8,2), (
        SELECT COUNT(*) from contactdetails cd
        left join salesheader sh on sh.lead_id=cd.id
        WHERE sh.assignedto = u.id and sh.date_created BETWEEN @dstart AND @dend
        and sh.LeadSourceID = 2 and sh.stage='S'
        and (
            exists ( SELECT m.id from meetings m where m.leadid=cd.id AND m.meetingresid <> -1)
            OR
            exists ( SELECT sn.seq_id from salenotes sn where sn.leadid=cd.id AND sn.loggedDate BETWEEN @dstart AND @dend )
        )
    ))/
    CONVERT(decimal(8,2), (
        NULLIF((
        SELECT COUNT(*) from contactdetails cd
        left join salesheader sh on sh.lead_id=cd.id
        WHERE sh.assignedto = u.id and sh.date_created BETWEEN @dstart AND @dend
        and sh.LeadSourceID = 2 and sh.stage='S'
        ),0)
    ))
) as CallIn,
(
    CONVERT(decimal(8,2), (
        SELECT COUNT(*) from contactdetails cd
        left join salesheader sh on sh.lead_id=cd.id
        WHERE sh.assignedto = u.id and sh.date_created BETWEEN @dstart AND @dend
        and sh.LeadSourceID = 21 and sh.stage='S'
        and (
            exists ( SELECT m.id from meetings m where m.leadid=cd.id AND m.meetingresid <> -1)
            OR
            exists ( SELECT sn.seq_id from salenotes sn where sn.leadid=cd.id AND sn.loggedDate BETWEEN @dstart AND @dend )
        )
    ))/
    CONVERT(decimal(8,2), (
        NULLIF((
        SELECT COUNT(*) from contactdetails cd
        left join salesheader sh on sh.lead_id=cd.id
        WHERE sh.assignedto = u.id and sh.date_created BETWEEN @dstart AND @dend
        and sh.LeadSourceID = 21 and sh.stage='S'
        ),0)
    ))
) as Reassigned,

(
    SELECT COUNT(*) from contactdetails cd
    left join salesheader sh on sh.lead_id=cd.id
    WHERE sh.assignedto = u.id and sh.active = 'Y' and cd.clientdate BETWEEN @dstart AND @dend
) as CustomersSold,

IsNull((SELECT sum(sd.subtotal) from contactdetails cd
    left join salesheader sh on sh.lead_id=cd.id
    left join salesdetails sd on sd.salesheader_id = sh.id
    WHERE sh.assignedto = u.id @type_param_m_str and sd.entry_date BETWEEN @dstart AND @dend
    ),0) +
    IsNull((SELECT sum(eo.subtotal) from contactdetails cd
    left join salesheader sh on sh.lead_id=cd.id
    left join envelope_order eo on eo.header_id = sh.id
    WHERE sh.assignedto = u.id @type_param_e_str and eo.date_created BETWEEN @dstart AND @dend
    ),0) +
    IsNull((SELECT sum(eco.subtotal) from contactdetails cd
    left join salesheader sh on sh.lead_id=cd.id
    left join envelope_cover_order eco on eco.header = sh.id
    WHERE sh.assignedto = u.id @type_param_c_str and eco.datecreated BETWEEN @dstart AND @dend
),0) +

IsNull((SELECT sum(dig.subtotal) from contactdetails cd
    left join salesheader sh on sh.lead_id=cd.id
    left join digital_order dig on dig.header_id = sh.id
    WHERE sh.assignedto = u.id @type_param_d_str and dig.date_created BETWEEN @dstart AND @dend),0)

as SubT,
(
   select COUNT(*) from Quotes q
   left join salesheader sh on sh.id = q.header_id 
   where sh.assignedto = u.id and q.active <> 'N' and q.date_created between @dstart and @dend
) as Quotes,
IsNull((
   select sum(subtotal) from quote_details qd
   left join Quotes q on q.ID = qd.quote_id
   left join salesheader sh on sh.id = q.header_id 
   where sh.assignedto = u.id and q.active <> 'N' and q.date_created between @dstart and @dend
),0) as QSubT

FROM users u
left join users u2 on u.supervisorId = u2.id
WHERE u.active = 'Y' and u.mdiversion = 1 @rep_param_str
ORDER BY u.shortname asc";

            // All substitutions must happen before the SqlCommand is created, because the command
            // takes the final text. None of the placeholder names is a prefix of another, so the
            // order of the replacements does not matter.
            qry = qry.Replace("@rep_param_str", rep_param_str);
            qry = qry.Replace("@type_param_m_str", type_param_m_str);
            qry = qry.Replace("@type_param_e_str", type_param_e_str);
            qry = qry.Replace("@type_param_c_str", type_param_c_str);
            qry = qry.Replace("@type_param_d_str", type_param_d_str);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            // AddWithValue binds the strings as nvarchar, and SQL Server converts them to the
            // column's type when comparing. A null date becomes "". BETWEEN includes both ends of
            // the range.
            cmnd.Parameters.AddWithValue("@dstart", st_date ?? "");
            cmnd.Parameters.AddWithValue("@dend", end_date ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }




        /// <summary>
        /// Produces the same kind of per-user summary with a narrower column set. Meetings are
        /// counted by timedate instead of datecreated. CustomersSold is not limited to active
        /// headers. SubT sums only salesdetails, envelope and envelope cover subtotals, with no
        /// status filter. Rows are selected by the contact's clientdate, not by order dates.
        /// </summary>
        public DataTable GetSalesActivity(string st_date, string end_date, string reps)
        {
            string rep_param_str = "";
            if (reps.Trim() != string.Empty)
            {
                rep_param_str = " and u.id in(" + System.Text.RegularExpressions.Regex.Replace(reps, "[^0-9,]", "") + ") ";
            }
            string qry =
                                @"SELECT u.shortname, u.fname, u.lname, (u2.fname + ' ' + u2.lname) as Super, u.lastLogDate as LastLogin,
(
    SELECT COUNT(*) from contactdetails cd
    WHERE cd.loggedby = u.id and cd.datelogged BETWEEN @dstart AND @dend
) as RecordsAdded,
(
    SELECT COUNT(*) from salenotes sn
    WHERE sn.loggedBy = u.id and sn.loggedDate BETWEEN @dstart AND @dend
) as NotesCreated,
(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.timedate BETWEEN @dstart AND @dend and m.type = 'Meeting'
) as ActivitiesLoggedMeeting,

(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.timedate BETWEEN @dstart AND @dend and m.type = 'EMail'
) as ActivitiesLoggedEMail,


(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.timedate BETWEEN @dstart AND @dend and m.type = 'Task'
) as ActivitiesLoggedTask,

(
    SELECT COUNT(*) from meetings m
    WHERE m.userid = u.id and m.timedate BETWEEN @dstart AND @dend and m.type = 'Phone Call'
) as ActivitiesLoggedPhoneCall,

(
    SELECT COUNT(*) from contactdetails cd
    left join salesheader sh on sh.lead_id=cd.id
    WHERE sh.assignedto = u.id and cd.clientdate BETWEEN @dstart AND @dend
) as CustomersSold,

IsNull((SELECT sum(sd.subtotal) from contactdetails cd
left join salesheader sh on sh.lead_id=cd.id
left join salesdetails sd on sd.salesheader_id = sh.id
WHERE sh.assignedto = u.id and cd.clientdate BETWEEN @dstart AND @dend
),0) + 

IsNull((SELECT sum(eo.subtotal) from contactdetails cd
left join salesheader sh on sh.lead_id=cd.id
left join envelope_order eo on eo.header_id = sh.id
WHERE sh.assignedto = u.id and cd.clientdate BETWEEN @dstart AND @dend
),0) +

IsNull((SELECT sum(eco.subtotal) from contactdetails cd
left join salesheader sh on sh.lead_id=cd.id
left join envelope_cover_order eco on eco.header = sh.id
WHERE sh.assignedto = u.id and cd.clientdate BETWEEN @dstart AND @dend
),0)

as SubT

FROM users u
left join users u2 on u.supervisorId = u2.id
WHERE u.active = 'Y' and u.mdiversion = 1 @rep_param_str
ORDER BY u.shortname asc";

            qry = qry.Replace("@rep_param_str", rep_param_str);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            cmnd.Parameters.AddWithValue("@dstart", st_date ?? "");
            cmnd.Parameters.AddWithValue("@dend", end_date ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// The display code is passed as a parameter, and null is sent as "". Every matching
        /// releaseschedule row is returned.
        /// </summary>
        public DataTable GetReleaseByDisplayCode(string dc)
        {
            DataTable dt = new DataTable();
            string qry = "select * from releaseschedule where displaycode = @dc order by displaycode";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            cmnd.Parameters.AddWithValue("@dc", dc ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        public DataTable GetReleaseByYearMonthPubl(int year, int publ, int month, string div)
        {
            string div_param = "";
            if (div.Trim() != string.Empty)
                div_param = " and mt.Division = @div ";
            DataTable dt = new DataTable();
            string qry = @"select mg.mailingName as MName, * from releaseschedule rs 
            left join mailinggroup mg on mg.mailinggroupid = rs.mailingGroup 
            left join Magazines_Tag mt on mt.ID = rs.MailingTagID 
            where rs.mailingyear = " + year.ToString() + " and rs.publication_id = " + publ.ToString() + " and rs.release_month_num = " + month.ToString() + " and rs.active = 'Y' @divparamstr order by rs.displaycode";
            qry = qry.Replace("@divparamstr", div_param);
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            cmnd.Parameters.AddWithValue("@div", div);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns true when at least one users row has this username, and false when none does. A
        /// null name is looked up as "".
        /// </summary>
        public bool IsUserNameexists(string user_name)
        {
            DataTable dt = new DataTable();
            string qry = "select * from users where username = @user_name";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            cmnd.Parameters.AddWithValue("@user_name", user_name ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lists each publication, once per name and id, that has an active release with
        /// mailingYear 2014. The WHERE clause on rs columns removes publications without such a
        /// release, even though the join is written as a left join. The row is read with "ID" while
        /// the query selects "id"; this works because DataRow column lookup falls back to a
        /// case-insensitive match.
        /// </summary>
        public List<PublicationsDTO> GetPublicationsActiveIn2014()
        {
            List<PublicationsDTO> retList = new List<PublicationsDTO>();
            DataTable dt = new DataTable();
            string qry1 = @"select distinct pub.name, pub.id from publications pub
left join releaseschedule rs on rs.publication_id = pub.id
where rs.mailingYear = 2014 and rs.active = 'Y'";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry1, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                PublicationsDTO dto = new PublicationsDTO();
                dto.FullName = dt.Rows[i]["name"].ToString();
                dto.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                retList.Add(dto);
            }
            return retList;
        }

        /// <summary>
        /// product 0, 1 and 2 select Magazine, Envelope and Envelope Cover. Any other value means
        /// no product filter. DropTempTable("OpenOrdersData") and MakeTempOpenOrders run before the
        /// read, so the result is whatever MakeTempOpenOrders leaves in openordersdata for this
        /// call.
        /// </summary>
        public DataTable GetOpenOrdersRep(int product)
        {

            DropTempTable("OpenOrdersData");
            string wproduct = "";
            if (product == 0)
            {
                wproduct = "where product = 'Magazine' ";
            }
            else if (product == 1)
            {
                wproduct = "where product = 'Envelope' ";
            }
            else if (product == 2)
            {
                wproduct = "where product = 'Envelope Cover' ";
            }
            else
            {
                wproduct = "";
            }
            MakeTempOpenOrders();
            return GetFinalOpenOrders(wproduct);
        }

        /// <summary>
        /// product_param is either a complete WHERE clause or "", in which case every row of
        /// openordersdata is returned. The rows are sorted by month.
        /// </summary>
        private DataTable GetFinalOpenOrders(string product_param)
        {
            string qry = @"select * from openordersdata @product_param_str order by month";
            qry = qry.Replace("@product_param_str", product_param);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmnd = new SqlCommand(qry, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmnd);
            adapter.Fill(dt);
            return dt;
        }
    }
}
