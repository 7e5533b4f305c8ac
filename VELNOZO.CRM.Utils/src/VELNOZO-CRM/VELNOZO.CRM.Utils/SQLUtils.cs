/*
 * Runs read and update queries against the CRM's SQL Server tables and returns decimal sums,
 * yes/no flags, DataTables or DTO lists. Most methods build their own SqlConnection from
 * m_conn_str. ChangePassword opens its connection itself, while the query methods leave opening
 * and closing to SqlDataAdapter.Fill. The four production-total methods share one join chain from
 * contactdetails through salesheader, salesdetails, production, users and releaseschedule. They
 * differ only in which contractCanceled codes they keep, which release filter the type string
 * selects, and whether a division clause is spliced in. Integer inputs are concatenated into the
 * SQL text, while most string inputs are bound as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Newtonsoft.Json;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Sums sd.subtotal for rows with paymenttypedetail_id = 1 whose contractCanceled is null
        /// or not one of C, L, Q, A, R, S, D, P. The rows are picked by release, by mailing group,
        /// or by mailing group plus tag, according to type, and narrowed by cd.division when is_fr
        /// is set.
        /// </summary>
        public decimal? GetSubtotalForCad(int prod_id, string type, int sub_id, bool is_fr, string division)
        {
            decimal? sub_total = 0;
            string q_str = "";
            string frparamstr = "";
            // The division clause is kept as text so it can be spliced into whichever of the three
            // query strings is chosen; the value itself is still bound as @division below.
            if(is_fr)
            {
                frparamstr = " and cd.division = @division ";
            }
            // type is compared as a string. "2" filters on release_id, "1" on rs.mailinggroup, and
            // anything else, such as "3" or null, takes the last branch, which matches
            // mailinggroup to sub_id and MailingTagID to prod_id.
            if (type == "2")
            {
                q_str = "select SUM(sd.subtotal) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  release_id = " + prod_id.ToString() +
                    " and sd.paymenttypedetail_id = 1 " +
                    " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null) @frparamstr";
            }
            else if (type == "1")
            {
                q_str = "select SUM(sd.subtotal) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + prod_id.ToString() +
                    " and sd.paymenttypedetail_id = 1 " +
                    " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null) @frparamstr";
            }
            else
            {
                q_str = "select SUM(sd.subtotal) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + sub_id.ToString() + " and rs.MailingTagID = " + prod_id.ToString() +
                    " and sd.paymenttypedetail_id = 1 " +
                    " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null) @frparamstr";
            }
            // The placeholder must be replaced before the command is built. When is_fr is false it
            // becomes an empty string, so the SQL never references @division and no parameter is
            // needed.
            q_str = q_str.Replace("@frparamstr",frparamstr);
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q_str, objConnection);
            // A null division is sent as an empty string, which matches only rows whose division
            // is empty.
            if (is_fr)
                cmd.Parameters.AddWithValue("@division", division ?? "");
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            DataSet tmpDataSet = new DataSet();
            DataTable tmpDataTable = new DataTable();
            tmpDataAdapter.Fill(tmpDataTable);
            // SUM with no GROUP BY always returns exactly one row, so this test passes even when
            // nothing matched; the no-match case shows up as a NULL value instead.
            if (tmpDataTable.Rows.Count > 0)
            {
                // A NULL sum arrives as DBNull, whose ToString is "", so Value is empty when no
                // rows matched.
                string Value = tmpDataTable.Rows[0][0].ToString().Trim();
                try
                {
                    // Convert.ToDecimal("") throws FormatException, and the catch below turns it
                    // into 0. For example, two matching rows of 100 and 250.5 give "350.5", which
                    // parses to 350.5.
                    sub_total = Convert.ToDecimal(Value);
                }
                catch
                {
                    return 0;
                }
            }
            return sub_total;
        }
        /// <summary>
        /// Sums an arbitrary column over rows whose contractCanceled is exactly 'P', which is the
        /// one code that GetProductionTotalValues and GetSubtotalForCad exclude. It uses the same
        /// type branching and optional division clause as GetSubtotalForCad.
        /// </summary>
        public decimal? GetProductionTotalValuesPending(int prod_id, string field, string type, int sub_id, bool is_fr, string division)
        {
            string q_str = "";
            string frparamstr = "";
            if (is_fr)
            {
                frparamstr = " and cd.division = @division ";
            }
            // Wraps the caller's column name in brackets so it is read as one identifier. A "]"
            // inside it is doubled, so "a]b" becomes "[a]]b]". A dotted value such as
            // "sd.subtotal" becomes the single name [sd.subtotal], not a table-qualified column,
            // and a null field throws here.
            field = "[" + field.Replace("]", "]]") + "]";
            if (type == "2")
            {
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  release_id = " + prod_id.ToString() + " @frparamstr and sd.contractCanceled = 'P'";
            }
            else if(type == "1")
            {
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + prod_id.ToString() + " @frparamstr and sd.contractCanceled = 'P'";
            }
            else
            {
                // In this branch the division placeholder sits between the mailinggroup and
                // MailingTagID conditions. Because every condition is ANDed, that position does
                // not change the result.
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + sub_id.ToString() + " @frparamstr and rs.MailingTagID = " + prod_id.ToString() + " and sd.contractCanceled = 'P'";
            }
            q_str = q_str.Replace("@frparamstr",frparamstr);
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q_str, objConnection);
            if (is_fr)
                cmd.Parameters.AddWithValue("@division", division ?? "");
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            DataSet tmpDataSet = new DataSet();
            DataTable tmpDataTable = new DataTable();
            tmpDataAdapter.Fill(tmpDataTable);
            // The single SUM row is always present, so an empty string, from a NULL sum, is what
            // signals that nothing matched; both paths return 0.
            if (tmpDataTable.Rows.Count > 0)
            {
                if(tmpDataTable.Rows[0][0].ToString().Trim() == "")
                {
                    return 0;
                }
                return Convert.ToDecimal(tmpDataTable.Rows[0][0].ToString());
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Sums an arbitrary column over the same non-cancelled set as GetSubtotalForCad:
        /// contractCanceled is null or not one of C, L, Q, A, R, S, D, P. Unlike GetSubtotalForCad,
        /// it has no paymenttypedetail_id = 1 filter.
        /// </summary>
        public decimal? GetProductionTotalValues(int prod_id, string field, string type, int sub_id, bool is_fr, string division)
        {
            string frparamstr = "";
            if (is_fr)
            {
                frparamstr = " and cd.division = @division ";
            }
            string q_str = "";
            field = "[" + field.Replace("]", "]]") + "]";
            if(type == "2")
            {
                // The two contractCanceled conditions together keep NULL statuses and drop the
                // eight listed codes. A 'P' row is removed only by the second condition, which is
                // why it is handled by the separate pending method.
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  release_id = " + prod_id.ToString() + " @frparamstr and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null)";
            }
            else if(type == "1")
            {
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + prod_id.ToString() + " @frparamstr and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null)";
            }
            else
            {
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + sub_id.ToString() + " @frparamstr and rs.MailingTagID = " + prod_id.ToString() + " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null)";
            }
            q_str = q_str.Replace("@frparamstr", frparamstr);
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q_str, objConnection);
            if (is_fr)
                cmd.Parameters.AddWithValue("@division", division ?? "");
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            DataSet tmpDataSet = new DataSet();
            DataTable tmpDataTable = new DataTable();
            tmpDataAdapter.Fill(tmpDataTable);
            // Convert.ToDecimal parses the text form of the sum with the current culture. An empty
            // string, from a NULL sum, is caught first and returns 0.
            if (tmpDataTable.Rows.Count > 0)
            {
                if (tmpDataTable.Rows[0][0].ToString().Trim() == "")
                {
                    return 0;
                }
                return Convert.ToDecimal(tmpDataTable.Rows[0][0].ToString());
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Overwrites users.password for one id with the value passed in, bound as a parameter. A
        /// null password is stored as an empty string. Nothing is returned, and nothing reports
        /// whether any row matched the id.
        /// </summary>
        public void ChangePassword(int id, string password)
        {
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = objConnection;
            // ExecuteNonQuery needs an open connection, unlike SqlDataAdapter.Fill, so the method
            // opens it here and closes it after the update.
            objConnection.Open();
            string query = "UPDATE users SET password =  @password where id = " + id.ToString();
            cmd.CommandText = query;
            cmd.Parameters.AddWithValue("@password", password ?? "");
            cmd.ExecuteNonQuery();
            objConnection.Close();
        }
        /// <summary>
        /// Returns true when no user other than the given id already has this shortname, so a user
        /// keeping their own shortname while editing is not counted. For example, user 5 saving
        /// shortname "JD", which only user 5 has, gives count 0 and returns true.
        /// </summary>
        public bool CheckShortNameDuplForEdit(string shortname, int id)
        {
            string q_str = "select count(*) as res from users where shortname = @shortname and id <> " + id.ToString();
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q_str, objConnection);
            cmd.Parameters.AddWithValue("@shortname", shortname ?? "");
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            DataTable tmpDataTable = new DataTable();
            tmpDataAdapter.Fill(tmpDataTable);
            // count(*) always yields one row, so reading Rows[0] directly is valid; the count is
            // compared as text, and only "0" means the name is free.
            if (tmpDataTable.Rows[0]["res"].ToString() == "0")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Returns true when no user has this shortname, meaning the name is free, and false when
        /// any row matches. All columns are fetched only to count the rows.
        /// </summary>
        public bool CheckShortNameDupl(string shortname)
        {
            string q_str = "select * from users where shortname = @shortname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(q_str, objConnection);
            cmd.Parameters.AddWithValue("@shortname", shortname ?? "");
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            DataTable tmpDataTable = new DataTable();
            tmpDataAdapter.Fill(tmpDataTable);
            if (tmpDataTable.Rows.Count > 0)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Pending-only sum like GetProductionTotalValuesPending, but with no division filter and
        /// only two branches. type "2" filters on release_id, and every other value, including "3",
        /// treats prod_id as a mailing group.
        /// </summary>
        public decimal? GetProductionPendingTotalValues(int prod_id, string field, string type)
        {
            string q_str = "";
            field = "[" + field.Replace("]", "]]") + "]";
            if(type == "2")
            {
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  release_id = " + prod_id.ToString() + " and sd.contractCanceled = 'P'";
            }
            else
            {
                q_str = "select SUM(" + field + ") from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + prod_id.ToString() + " and sd.contractCanceled = 'P'";
            }
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(q_str, objConnection));
            DataSet tmpDataSet = new DataSet();
            DataTable tmpDataTable = new DataTable();
            tmpDataAdapter.Fill(tmpDataTable);
            if (tmpDataTable.Rows.Count > 0)
            {
                if (tmpDataTable.Rows[0][0].ToString().Trim() == "")
                {
                    return 0;
                }
                return Convert.ToDecimal(tmpDataTable.Rows[0][0].ToString());
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Rebuilds ProdMap from display labels to SQL column expressions, one entry per label in l
        /// and in the same order. The expressions use the aliases from the production join chain:
        /// sd, pr, ptd, p, u and rs.
        /// </summary>
        public void MakeProduvtionMap(List<string> l)
        {
            this.ProdMap.Clear();
            string dbname = "";
            // Every branch assigns dbname, so no value carries over from the previous label.
            for(int i = 0; i < l.Count; i++)
            {
                string colname = l[i];
                // Labels are matched exactly and case-sensitively, so "Company Name" does not
                // match here and falls through to the default.
                if(colname == "company name")
                {
                    dbname = "companyname";
                }
                else if(colname == "category")
                {
                    dbname = "category";
                }
                else if (colname == "ad size")
                {
                    dbname = "sd.adsize";
                }
                else if (colname == "page request")
                {
                    dbname = "pr.page";
                }
                else if (colname == "cover logo")
                {
                    dbname = "sd.coverlogo";
                }
                else if (colname == "run out")
                {
                    dbname = "sd.runOut";
                }
                else if (colname == "exclusive")
                {
                    dbname = "sd.exclusice";
                }
                else if (colname == "subtotal")
                {
                    dbname = "sd.subtotal";
                }
                else if (colname == "pt")
                {
                    dbname = "ptd.ptd_shortname";
                }
                else if (colname == "sent to client")
                {
                    dbname = "p.proof";
                }
                else if (colname == "art in")
                {
                    dbname = "p.art_in";
                }
                else if (colname == "art sign off")
                {
                    dbname = "p.art_so";
                }
                else if (colname == "art sign off method")
                {
                    dbname = "p.artso_method";
                }
                else if (colname == "file name")
                {
                    dbname = "p.file_name";
                }
                else if (colname == "rep")
                {
                    dbname = "u.shortname";
                }
                else if (colname == "entry date")
                {
                    dbname = "sd.entry_date";
                }
                else if (colname == "coord")
                {
                    dbname = "coord";
                }
                else if (colname == "mailing")
                {
                    dbname = "rs.displaycode";;
                }
                else
                {
                    // Any label not listed above, including an empty one, maps to companyname.
                    dbname = "companyname";
                }
                // ProdMap is cleared at the start, so after this call it holds only the labels
                // from this list.
                this.ProdMap.Add(colname, dbname);
            }
        }
        /// <summary>
        /// Returns every CleapDeals row's id and description, sorted by description.
        /// </summary>
        public DataTable GetCleapDeals()
        {
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            string s_query = "select id, description from CleapDeals order by description";
            DataTable dtbl = new DataTable();
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Returns users with mdiversion = 1 whether or not they are active, sorted by first name;
        /// GetActiveSalesmans adds the active = 'Y' filter.
        /// </summary>
        public DataTable GetUsers()
        {
            DataTable dtbl = new DataTable();
            string s_query = "select id, supervisorId, fname, lname, shortname, user_division from users where mdiversion = 1 order by fname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Same meeting list as GetMeetings, limited to meetings whose timedate falls in the given
        /// year and month. month is compared to SQL MONTH, so it is expected to be 1 to 12, and
        /// other values match nothing.
        /// </summary>
        public DataTable GetMeetings1(string reps, int year, int month)
        {
            DataTable dtbl = new DataTable();
            // The text returned by ToIdList(reps) replaces @reps_str inside IN (...), so it
            // becomes raw SQL rather than a bound parameter. The text after -- is a SQL comment,
            // so rows are ordered by REP alone. DISTINCT merges only identical rows, so a lead
            // with several salesheader rows of different stages can repeat a meeting.
            string s_query = (@"select distinct sh.stage, m.type, m.leadid, m.id, m.probability, m.meetingresid, m.userid, m.timedate, (u.fname + ' ' + u.lname) As REP, cd.companyname,  cd.address, cd.phone1, cd.email, cd.leadsource, cd.contactname,cd.city from meetings m
            left join contactdetails cd on cd.id = m.leadid
            left join users u on u.id = m.userid
            left join salesheader sh on sh.lead_id = m.leadid
            where m.userid in (@reps_str) and m.active = 'Y' and companyname is not null and m.leadid is not null and YEAR(m.timedate) = "+ year.ToString() + " and MONTH(m.timedate) = " + month.ToString() + " order by REP--u.fname, u.lname").Replace("@reps_str", ToIdList(reps));
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }

        /// <summary>
        /// Counts meetings from now through seven days ahead (BETWEEN includes both ends) on leads
        /// whose salesheader is assigned to rep_id. The WHERE condition on sh drops meetings with
        /// no salesheader, and a lead with several headers is counted once per matching header.
        /// </summary>
        public int getCountOfNext7DaysMeetings(int rep_id)
        {
            int value = 0;
            string q = @"select count(m.id) as count from meetings m left join salesheader sh on sh.lead_id = m.leadid where m.timedate between GETDATE() and DateAdd(DD,7,GETDATE()) and  sh.assignedto = "+ rep_id.ToString();
            // querySql may return null, which is checked before the first row is read.
            DataRowCollection rows = querySql(q);
            if (rows != null && rows.Count > 0)
            {
                // If the count cannot be parsed, TryParse sets value to 0, so the method returns 0
                // instead of throwing.
                Int32.TryParse(rows[0]["count"].ToString(), out value);
            }
            return value;
        }

        /// <summary>
        /// Lists active meetings of the given reps that have a lead with a company name, joined
        /// with rep name, lead contact fields and sales stage, and ordered by rep full name.
        /// </summary>
        public DataTable GetMeetings(string reps)
        {
            DataTable dtbl = new DataTable();
            string s_query = @"select distinct sh.stage, m.type, m.leadid, m.id, m.probability, m.meetingresid, m.userid, m.timedate, (u.fname + ' ' + u.lname) As REP, cd.companyname,  cd.address, cd.phone1, cd.email, cd.leadsource, cd.contactname,cd.city from meetings m
            left join contactdetails cd on cd.id = m.leadid
            left join users u on u.id = m.userid
            left join salesheader sh on sh.lead_id = m.leadid
            where m.userid in (@reps_str) and m.active = 'Y' and companyname is not null and m.leadid is not null order by REP--u.fname, u.lname".Replace("@reps_str", ToIdList(reps));
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Returns active users of all divisions together with their mdiversion flag, sorted by
        /// first name.
        /// </summary>
        public DataTable GetActiveUsers()
        {
            DataTable dtbl = new DataTable();
            string s_query = "select id, fname, lname, shortname, mdiversion from users where active = 'Y' order by fname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Loads QBLogTable entries for one user whose log_date falls on any day from the from date
        /// through the to date, inclusive, and maps each row to a QBLogData in database order.
        /// </summary>
        public List<VELNOZO.CRM.Service.Contracts.DTO.QBLogData> GetLogData(int user_id, DateTime from, DateTime to)
        {
            DataTable dtbl = new DataTable();
            // Only the date parts of from and to are used, bound as parameters, while user_id is
            // concatenated as an integer.
            string s_query = "select * from QBLogTable where user_id = " + user_id.ToString() + " and log_date >= @fromparam and log_date < @endparam ";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(s_query, objConnection);
            cmd.Parameters.AddWithValue("@fromparam", from.Date);
            // Adding a day to the end date and comparing with < includes the whole last day. For
            // example, from and to on the same day gives the range from that midnight up to the
            // next midnight.
            cmd.Parameters.AddWithValue("@endparam", to.Date.AddDays(1));
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            tmpDataAdapter.Fill(dtbl);
            List<VELNOZO.CRM.Service.Contracts.DTO.QBLogData> retvals = new List<Service.Contracts.DTO.QBLogData>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                VELNOZO.CRM.Service.Contracts.DTO.QBLogData val = new QBLogData();
                val.log_date = Convert.ToDateTime(dtbl.Rows[i]["log_date"].ToString());
                val.log_text = dtbl.Rows[i]["log_text"].ToString();
                // The log_types column is copied into log_text_mask.
                val.log_text_mask = dtbl.Rows[i]["log_types"].ToString();
                retvals.Add(val);
            }
            return retvals;
        }
        /// <summary>
        /// With a team id, returns active users whose supervisorId equals that id, in no set order.
        /// The value -99 instead returns every active user with mdiversion = 1, sorted by first
        /// name.
        /// </summary>
        public DataTable GetREPSByTeam(int team_id)
        {
            DataTable dtbl = new DataTable();
            string s_query = "";
            // -99 is the only value that switches to the all-reps query; any other number,
            // including a negative one, is treated as a supervisor id.
            if (team_id != -99)
                s_query = "select user_division, id, fname, lname, shortname from users where active = 'Y' and supervisorId = " + team_id.ToString();
            else
                s_query = "select user_division, id, fname, lname, shortname from users where active = 'Y' and mdiversion = 1 order by fname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Inactive counterpart of GetREPSByTeam with the same -99 switch. active &lt;&gt; 'Y' does
        /// not match rows where active is NULL, so those users appear in neither method.
        /// </summary>
        public DataTable GetREPSByTeam1(int team_id)
        {
            DataTable dtbl = new DataTable();
            string s_query = "";
            if (team_id != -99)
                s_query = "select user_division, id, fname, lname, shortname from users where active <> 'Y' and supervisorId = " + team_id.ToString();
            else
                s_query = "select user_division, id, fname, lname, shortname from users where active <> 'Y' and mdiversion = 1 order by fname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Lists each active user who supervises at least one user, once each, with their division,
        /// id as TID and full name as Team, sorted by Team.
        /// </summary>
        public DataTable GetREPTeam()
        {
            DataTable dtbl = new DataTable();
            // The condition u2.active = 'Y' removes rows where the left join found no supervisor,
            // so only existing, active supervisors remain.
            string s_query = @"select distinct u2.user_division, u2.id as TID, (u2.fname + ' ' + u2.lname) as Team
            from users u1
            left join users u2 on u1.supervisorId = u2.id
            where u1.supervisorId is not null and u2.active = 'Y'
            order by Team";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        public DataTable GetREPTeam(string div)
        {
            DataTable dtbl = new DataTable();
            string s_query = @"select distinct u2.id as TID, (u2.fname + ' ' + u2.lname) as Team
            from users u1
            left join users u2 on u1.supervisorId = u2.id
            where u1.supervisorId is not null and u2.active = 'Y' and u2.user_division = @div order by Team";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(s_query, objConnection);
            cmd.Parameters.AddWithValue("@div", div ?? "");
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(cmd);
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// For each active salesheader assigned to the user, returns the company name and a count
        /// of its quotes that are not marked 'N' and are in stage 1, 2 or 3. Only headers whose
        /// lead has an active meeting held by that same user are included.
        /// </summary>
        public DataTable GetQuotesDataForCalendar(int assigned_to)
        {
            string assignedto = assigned_to.ToString();
            DataTable dtbl = new DataTable();
            // String.Replace substitutes the user id into both @paramstr occurrences, in the
            // assignedto filter and in the meetings subquery, so both refer to the same user.
            string s_query = @"select sh.id, cd.companyname, sh.assignedto, sh.lead_id,
(
   select COUNT(*) as QTY from Quotes q where q.header_id = sh.id and active <> 'N' and stage_id in(1,2,3)
   
) as Qty
from salesheader sh
left join contactdetails cd on cd.id = sh.lead_id
where sh.active = 'Y' and sh.assignedto = @paramstr
and exists (select mm.userid from meetings mm where mm.userid = @paramstr and mm.leadid = sh.lead_id and mm.active = 'Y')".Replace("@paramstr", assignedto);
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Returns all columns for one user. When no row matches it returns null rather than an
        /// empty table, so callers must check for null.
        /// </summary>
        public DataTable GetUser(int user_id)
        {
            DataTable dtbl = new DataTable();
            string s_query = "select * from users where id = " + user_id.ToString();
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            if (dtbl != null && dtbl.Rows.Count > 0)
                return dtbl;
            else return null;
        }
        /// <summary>
        /// Looks up the email of the user's supervisor through the supervisorId self-join.
        /// </summary>
        public string GetSupervisorEmail(int user_id)
        {
            DataTable dtbl = new DataTable();
            string s_query = @"select distinct u1.id, u1.fname, u1.lname, u2.id as TID, (u2.fname + ' ' + u2.lname) as Team, u2.email as SEmail
            from users u1
            left join users u2 on u1.supervisorId = u2.id     
            where u1.id = "+ user_id.ToString();
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            // An unknown user id gives no rows and returns "". A user with no supervisor, or a
            // supervisor with no email, gives a NULL SEmail, and DBNull.ToString also returns "".
            if (dtbl.Rows.Count == 0)
                return "";
            return dtbl.Rows[0]["SEmail"].ToString();
        }

        /// <summary>
        /// Returns active users with mdiversion = 1, including supervisorID and user_division,
        /// sorted by first name.
        /// </summary>
        public DataTable GetActiveSalesmans()
        {
            DataTable dtbl = new DataTable();
            string s_query = "select id, fname, lname, shortname, supervisorID, user_division from users where active = 'Y' and mdiversion = 1  order by fname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl;
        }
        /// <summary>
        /// Returns users with mdiversion = 1 whose active flag is set but not 'Y', sorted by first
        /// name. user_division is not among the returned columns.
        /// </summary>
        public DataTable GetInActiveSalesmans()
        {
            DataTable dtbl = new DataTable();
            string s_query = "select id, fname, lname, shortname, supervisorID from users where active <> 'Y' and mdiversion = 1  order by fname";
            SqlConnection objConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(new SqlCommand(s_query, objConnection));
            tmpDataAdapter.Fill(dtbl);
            return dtbl; 
        }
    }
}
