/*
 * Reads and writes rows in a SQL Server CRM database, and loads one XML file from the temp folder.
 * Most methods build a SELECT string, fill a DataTable through a SqlDataAdapter on a new
 * SqlConnection made from m_conn_str, and return the table, one value taken from its first or last
 * row, or a list or dictionary built from its rows. Fill opens and closes the connection by
 * itself, so these reads share no state except m_conn_str. The write methods open the connection
 * themselves, call ExecuteNonQuery and close it; AddMeetingMail, DeleteMeetinMail and
 * InsertNewUser show a failed statement in a message box instead of throwing. Several lookups
 * share fallbacks for a missing row: "S" for a stage, an empty string for text, 0 or -1 for an id,
 * and null for some tables.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the stage of the lead's sales header. If the lead has no salesheader row it
        /// returns "S". If it has several, it takes the first row the server returns, because the
        /// query has no ORDER BY.
        /// </summary>
        public string GetStageByClientID(int id)
        {
            // id is an int, so the text added to the SQL is only digits with an optional leading
            // minus sign.
            string sql = "select stage from salesheader where lead_id = " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            // Fill opens the closed connection, reads the rows and closes it again, so none of
            // these read methods call Open or Close.
            adapter.Fill(dt);

            // A lead with no sales header counts as stage "S". GetStage uses the same default.
            if (dt.Rows.Count == 0)
                return "S";

            return dt.Rows[0]["stage"].ToString();
        }

        /// <summary>
        /// Lists each distinct coordinator id used on sales headers, skipping -999, with the user's
        /// full name as Coord. Because of the left join, an id with no users row gets a null Coord,
        /// since string concatenation with NULL gives NULL under SQL Server defaults.
        /// </summary>
        public DataTable GetExistingsCoords()
        {
            
            string sql = @"select distinct sh.coordID, u.fname + ' ' +  u.lname as Coord from salesheader sh
             left join users u on u.id = sh.coordID
             where sh.coordID <> -999 order by Coord";

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }   

        /// <summary>
        /// Lists active users whose mdiversion is 3, 9, 4 or 8, with the same Coord display column
        /// as GetExistingsCoords. Here the id column is named id, not coordID.
        /// </summary>
        public DataTable GetCoordsCandidates()
        {
            string sql = @"select id, fname + ' ' + lname as Coord from users where mdiversion in(3,9,4,8) and active = 'Y' 
                             order by Coord";

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }
        
        /// <summary>
        /// Looks up the category text for a categories id. It returns an empty string, not null,
        /// when no row matches.
        /// </summary>
        public string GetCategNameByCode(int code)
        {
            string categ = "";

            string sql = "select category from categories where id = " + code.ToString();
            System.Data.DataTable dt = new System.Data.DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return categ;
            }

            categ = dt.Rows[0]["category"].ToString();
            return categ;
        }

        /// <summary>
        /// Keyed by a salesdetails id, not a lead id. The WHERE on sd.id discards every left-joined
        /// row without that detail, so the result has only the company, contact, category and
        /// trimmed rep name behind that one sale line.
        /// </summary>
        public System.Data.DataTable GetInfoTable(int s_id)
        {
            
            string sql = @"select companyname, contactname, address, city, province, postalcode,cd.email,fax,cd.phone1, cd.phone2, category,
(rtrim(u.fname) + ' ' + rtrim(u.lname)) as rep
from
contactdetails cd inner join
salesheader sh on cd.id = sh.lead_id left join 
salesdetails sd on sh.id = sd.salesheader_id left join
categories c on c.id = category_id left join
users u on u.id = sh.assignedto
where sd.id = " + s_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }
        /// <summary>
        /// Returns the raw row collection from querySql: every person on the contactdetails record
        /// with the role name. The left join keeps people with no matching role; their role_name is
        /// null.
        /// </summary>
        public System.Data.DataRowCollection GetPeopleById(int lead_id)
        {
            string sql = "select cp.*,cpr.role_name from contactdetails_people cp left join contactdetails_people_roles cpr on cp.role_id=cpr.id where cp.contactdetails_id=" +lead_id.ToString();
            return querySql(sql);
        }

        
        /// <summary>
        /// Finds NAICS entries whose lookup keywords contain the given text. keyword must not be
        /// null, because Contains is called on it first.
        /// </summary>
        public DataTable GetCategsByKeyword(string keyword)
        {
            // Doubles single quotes so the text stays inside the SQL string literal: O'Brien
            // becomes O''Brien.
            if (keyword.Contains("'")) keyword = keyword.Replace("'", "''");
            // Grouping by id, code and description, with MIN over keywords, gives one row per
            // NAICS entry. KW shows the alphabetically smallest matching keyword rather than every
            // match.
            string sql = @"SELECT distinct c.id, c.code, c.description, MIN(nl.keywords) as KW from naics_lookup nl 
               left join naics c on c.code = nl.code
               where nl.keywords like('%" + keyword + "%') group by c.id, c.code, c.description order by c.id";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns all active digital products with all their columns, sorted by product_name.
        /// </summary>
        public DataTable GetDigitalProducts()
        {
            string sql = @"select * from digital_products where active = 'Y' order by product_name";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns every Magazines_Tag row sorted by Name, with no active filter.
        /// </summary>
        public DataTable GetMagTags() // get all magazine tags
        {
            string sql = @"select * from Magazines_Tag order by Name";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Turns a mailing group's release month number into a three-letter English month name. The
        /// query must return at least one row; if the group spans several months, only the first
        /// distinct value returned is used.
        /// </summary>
        public string GetMonthByMGrId(int gr_id)
        {   
            string sql = @"select distinct release_month_num from releaseschedule where mailingGroup = " + gr_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            int month_num = Convert.ToInt32(dt.Rows[0]["release_month_num"].ToString());
            string mnth = "";
            // Months 1 to 11 map in order from Jan to Nov. Every other value, 12 included, falls
            // to the final else and gives Dec.
            if (month_num == 1) mnth = "Jan"; else
                if (month_num == 2) mnth = "Feb"; else
                    if (month_num == 3) mnth = "Mar"; else
                        if (month_num == 4) mnth = "Apr"; else
                            if (month_num == 5) mnth = "May"; else
                                if (month_num == 6) mnth = "Jun"; else
                                    if (month_num == 7) mnth = "Jul"; else
                                        if (month_num == 8) mnth = "Aug"; else
                                            if (month_num == 9) mnth = "Sep"; else
                                                if (month_num == 10) mnth = "Oct"; else
                                                    if (month_num == 11) mnth = "Nov"; else
                                                        mnth = "Dec";

            return mnth;
        }

        /// <summary>
        /// Builds one MagTagReleaseDto for each distinct active tag scheduled in a mailing group.
        /// The argument is compared with releaseschedule.mailingGroup. An empty result gives an
        /// empty list, never null.
        /// </summary>
        public List<MagTagReleaseDto> GetMagTagByReleaseID(int release_id)
        {
            List<MagTagReleaseDto> res = new List<MagTagReleaseDto>();
            string sql = @"select distinct rs.MailingTagID, mt.Name from releaseschedule rs 
            left join Magazines_Tag mt on mt.id = rs.MailingTagID
            where rs.mailingGroup = " + release_id.ToString() + @" and rs.active = 'Y' order by mt.Name";

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    MagTagReleaseDto tag = new MagTagReleaseDto();
                    string m_tag_id = dt.Rows[i]["MailingTagID"].ToString();

                    // A NULL MailingTagID reads back as an empty string. Such a row becomes tag 0
                    // named "Unknown" instead of failing in Convert.ToInt32.
                    if (m_tag_id.Trim() == string.Empty)
                    {
                        tag.MagTagID = 0;
                        tag.MagTagName = "Unknown";
                    }
                    else
                    {
                        tag.MagTagID = Convert.ToInt32(m_tag_id.Trim());
                        // A tag id with no Magazines_Tag row keeps its id, but its name is empty,
                        // because the left join gives a null Name.
                        tag.MagTagName = dt.Rows[i]["Name"].ToString();
                    }
                    res.Add(tag);
                }
            }

            return res;
        }



        public DataTable GetCancellationReasons()
        {
            // Returns every cancellation reason with all columns, sorted alphabetically by Reason.
            string sql = @"select * from CancellationReasons order by Reason";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the trimmed first column of the first LastVer row. The table must hold at least
        /// one row, or the row index throws.
        /// </summary>
        public string GetLastVer()
        {
            string sql = @"select ver from LastVer";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt.Rows[0][0].ToString().Trim();
        }

        /// <summary>
        /// Returns at most two active notes for a lead, newest first by seq_id, with the logging
        /// user's full name and the logged date.
        /// </summary>
        public DataTable GetLast2LeadNotes(int lead_id)
        {
            string sql = @"select top(2) note, u.fname + ' ' + u.lname as LoggedBy, loggedDate from leadnotes ln 
            left join users u on u.id = ln.loggedBy
            where ln.leadid = " + lead_id.ToString() + " and ln.active = 'Y' order by seq_id desc";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the lead's note with the highest seq_id. It sets author and logged_date through
        /// out parameters, and all three are empty strings when the lead has no notes. Unlike
        /// GetLast2LeadNotes, it does not filter on active.
        /// </summary>
        public string GetLastLeadNotesByLeadID(int lead_id, out string author, out string logged_date)
        {
            string sql = @"select note, (u.fname + ' ' + u.lname) as UName, loggedDate from leadnotes 
                              left join users u on u.id = loggedby
                              where leadid = " + lead_id.ToString() + " order by seq_id";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                author = "";
                logged_date = "";
                return "";
            }

            // Rows are sorted by seq_id ascending, so the last index holds the highest seq_id.
            string res = dt.Rows[dt.Rows.Count - 1]["note"].ToString();
            author = dt.Rows[dt.Rows.Count - 1]["UName"].ToString();
            logged_date = dt.Rows[dt.Rows.Count - 1]["loggedDate"].ToString().Trim();
            // A non-empty date is parsed and rewritten as a four-digit year, month and day
            // separated by slashes. An empty date stays empty.
            if (logged_date.Trim() != string.Empty)
            {
                DateTime d = Convert.ToDateTime(logged_date);
                logged_date = d.ToString("yyyy/MM/dd");
            }

            return res;
        }

        /// <summary>
        /// Returns the MeetingsMail rows for one meeting and rep. It returns null, not an empty
        /// table, when there are none, so callers must check for null.
        /// </summary>
        public DataTable GetMeetingsMailData(int meeting_id, int rep_id)
        {
            string sql = @"select * from MeetingsMail where MID = " + meeting_id.ToString() + " and REPID = " + rep_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
                return null;

            return dt;
        }

        /// <summary>
        /// Lists a company's mailings for a year. The display text is publication short name,
        /// mailing name and release month joined by dashes, so a null in any part makes disp null.
        /// The WHERE on c.companyId drops rows whose left-joined company is missing. It returns
        /// null when nothing matches.
        /// </summary>
        public DataTable GetQBMailings(int year, int div)
        {
            string sql = @"select distinct  pub.id, c.companyshortname, (pub.shortname + '-' + mgr.mailingName + '-' + rs.release_month) as disp, rs.mailingGroup from releaseschedule rs
left join publications pub on pub.id = rs.publication_id
left join mailinggroup mgr on mgr.mailingGroupId = rs.mailingGroup
left join company c on c.companyId = pub.companyId

where  c.companyId = " + div.ToString() + " and rs.mailingyear = " + year.ToString();

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);
            
            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
                return null;

            return dt;
        }

        /// <summary>
        /// Returns the highest ID in Meetings. The table must have at least one row.
        /// </summary>
        public int GetLastMeeting()
        {
            string sql = @"select top 1 ID from Meetings order by id desc";
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return Convert.ToInt32(dt.Rows[0]["ID"].ToString());
        }

        /// <summary>
        /// The int ids go straight into the SQL text, while uid and seq are sent as parameters. A
        /// null uid is stored as an empty string and a null seq as NULL.
        /// </summary>
        public void AddMeetingMail(int mid, int repid, string uid, string seq)
        {
            string sql = @"insert into MeetingsMail (MID, REPID, UID, SEQ) Values(" + mid.ToString() + "," + repid.ToString() + ", @uid, @seq)";

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // Open is called before the try, so a connection failure is thrown to the caller. Only
            // statement errors go to the message box.
            conn.Open();
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@uid", uid ?? "");
            cmd.Parameters.AddWithValue("@seq", (object)seq ?? DBNull.Value);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Close runs after a successful insert and after a caught error alike, because the
            // catch does not rethrow.
            conn.Close();
        }

        /// <summary>
        /// Deletes every MeetingsMail row for the meeting, whatever the rep. The id is passed as a
        /// string parameter, or as NULL when meetingid is null, which matches no row.
        /// </summary>
        public void DeleteMeetinMail(string meetingid)
        {
            string sql = "delete from MeetingsMail where mid = @mid";

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@mid", (object)meetingid ?? DBNull.Value);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            conn.Close();
        }

        /// <summary>
        /// Sets seq on the one meeting and rep pair, sending each null argument as NULL. It has no
        /// try/catch, so errors go to the caller instead of a message box.
        /// </summary>
        public void UpdateMeetingMailing(string seq, string repid, string mid)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();
            string strSql = "UPDATE MeetingsMail SET seq = @seq WHERE MID = @mid and REPID = @repid";
            cmd.CommandText = strSql;
            cmd.Parameters.AddWithValue("@seq", (object)seq ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@mid", (object)mid ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@repid", (object)repid ?? DBNull.Value);

            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Returns the highest users id. An empty table gives a NULL max, which reads back as an
        /// empty string, and Convert.ToInt32 then throws a FormatException.
        /// </summary>
        public int GetLastUser()
        {
            string sql = @"select max(id) from users";
            System.Data.DataTable dt = new System.Data.DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return Convert.ToInt32(dt.Rows[0][0].ToString());
        }

        /// <summary>
        /// Inserts a users row with fixed values: 'xxx' text fields, zero for the numeric columns
        /// and active 'Y'. Errors are shown in a message box.
        /// </summary>
        public void InsertNewUser()
        {
            string sql = @"insert into users (fname, cellprovider, usergroup_id, username, password, active, mdiversion) Values('xxx', 0, 0, 'xxx', 'xxx', 'Y', 0)";

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = sql;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            conn.Close();
        }
        /// <summary>
        /// Returns the largest contactdetails archive_id, or 0. An empty table or an all-NULL
        /// column gives a NULL max, TryParse fails on its empty text, and archive_id stays 0.
        /// </summary>
        public int getMaxArchiveId()
        {
            var sql = "select max(archive_id) as max_archive_id from contactdetails";
            DataRowCollection drc=querySql(sql);
            int archive_id = 0;
            if (drc != null && drc.Count>0)
            {
                int.TryParse(drc[0]["max_archive_id"].ToString(), out archive_id);
            }
            return archive_id;
        }

        /// <summary>
        /// Builds the column list and the value list in step, so coordID and its value appear
        /// together or not at all. For example, assign_to 7, leadid 42 and coordID1 0 give "insert
        /// into salesheader(lead_id, assignedto) values(42,7)". With coordID1 3 it becomes
        /// "(lead_id, assignedto,coordID) values(42,7,3)". The method returns whatever
        /// executeScalar returns for that statement.
        /// </summary>
        public int AddSalesHeader(int assign_to, int leadid, int coordID1)
        {   
            string sql = @"insert into salesheader(lead_id, assignedto";
            
            if (coordID1 > 0)
                sql += @",coordID";

            sql += ")";

            sql = sql + " values(" + leadid.ToString() + "," + assign_to.ToString();

            if(coordID1 > 0)
                sql = sql + "," + coordID1.ToString();

            sql += ")";

            return executeScalar(sql); 
        }

        /// <summary>
        /// Returns the id of the first salesheader row with this lead and rep, or 0 when there is
        /// none. TryParse also leaves 0 if the id text is not a number.
        /// </summary>
        public int IsleadAndAssignToDupl(int lead_id, int assignto)
        {
            DataTable dt = new DataTable();
            string sql = @"select * from salesheader where lead_id = " + lead_id.ToString() + " and assignedto = " + assignto.ToString();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            int id = 0;
            if (dt.Rows.Count == 0)
                return 0;

            int.TryParse(dt.Rows[0]["id"].ToString(), out id);
            return id;
        }


        /// <summary>
        /// Returns the same value as GetStageByClientID, including the "S" default. It reads every
        /// column but uses only stage.
        /// </summary>
        public string GetStage(int lead_id)
        {
            DataTable dt = new DataTable();
            string sql = @"select * from salesheader where lead_id = " + lead_id.ToString();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
                return "S";
            
            return dt.Rows[0]["stage"].ToString();
        }

        /// <summary>
        /// Returns the rep assigned on the last active sales header row the server returns, or -1
        /// when the lead has none. With no ORDER BY, the row order is up to the server.
        /// </summary>
        public int GetLastRepIdByLeadId(int lead_id)
        {
            DataTable dt = new DataTable();
            string sql = @"select assignedto from salesheader where lead_id = " + lead_id.ToString() + " and active = 'Y'";
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            int rep_id = -1;
            if (dt.Rows.Count > 0)
            {
                rep_id = Convert.ToInt32(dt.Rows[dt.Rows.Count - 1][0].ToString());
                return rep_id;
            }

            return rep_id;
        }

        /// <summary>
        /// Returns the active release schedule rows, with area id and name, for a list of mailing
        /// groups, optionally limited to tag ids. Blank mailings give null without a query.
        /// </summary>
        public DataTable GetAreasByMailings(string mailings,string selectedTagIds) // here mailings - mailing groups list
        {
            if (mailings.Trim() == string.Empty)
                return null;

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand();
            m_cmd.Connection = m_conn;

            string sql = @"select ar.id as ID, ar.area as Area, * from releaseschedule 
left join areas ar on ar.id = releaseschedule.area_id
where mailingGroup in(@mailings_str) and releaseschedule.active = 'Y'";
            // The tag filter is added only when selectedTagIds is non-empty. Its IN list text
            // comes from AddInListParameters, called with the same m_cmd.
            if (selectedTagIds != null && selectedTagIds != "") sql += " and releaseschedule.MailingTagID in (" + AddInListParameters(m_cmd, "tag", selectedTagIds) + ") ";
            // The @mailings_str placeholder is swapped for the text AddInListParameters returns
            // for the mailing list. This happens before CommandText is set, so the finished SQL is
            // assigned once.
            sql = sql.Replace("@mailings_str", AddInListParameters(m_cmd, "mailing", mailings)); 

            m_cmd.CommandText = sql;

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns contacts whose clientStatus is 2, 3, 4, 11 or 13, with the lead source, rep
        /// short name, category and call-in source names. DISTINCT works on whole rows, so a
        /// contact with headers for different reps appears once per rep.
        /// </summary>
        public DataTable GetNonActiveCl()
        {
            string sql = @"select distinct cd.*, s.display as leadsourcedisplay, u.shortname, c.display as category, cl.display as CallInDisp 
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid
	where cd.clientStatus in(2,3,4,11,13)";

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);
            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the mailingnum of one release schedule row, or an empty string when the id is
        /// not found.
        /// </summary>
        public string GetMailingNum(int id)
        {
            string sql = "select mailingnum from releaseschedule where id = " + id.ToString();

            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return "";
            }

            return dt.Rows[0]["mailingnum"].ToString();
        }

        /// <summary>
        /// Loads GridViewsData.xml from the user's temp folder. If the file is missing or fails to
        /// load, it returns a new document with a UTF-8 declaration and an empty Data root. Nothing
        /// is written to disk here.
        /// </summary>
        public XmlDocument MakeGridViewsData()
        {
            string path = Path.GetTempPath();

            XmlDocument doc = new XmlDocument();

            if (File.Exists(path + "\\GridViewsData.xml"))
            {
                try
                {   
                    doc.Load(path + "\\GridViewsData.xml");
                }
                catch
                {
                    XmlNode decl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                    doc.AppendChild(decl);

                    XmlNode root = doc.CreateElement("Data");
                    doc.AppendChild(root);
                }
            }
            else
            {
                XmlNode decl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(decl);

                XmlNode root = doc.CreateElement("Data");
                doc.AppendChild(root);
            }
            return doc;
        }

        /// <summary>
        /// Finds up to 25 possible duplicate contacts for a new entry. email is never read.
        /// </summary>
        public DataTable GetDuplicates(string company_name, string addr, string phone, string email)
        {
            DataTable dt = new DataTable();

			
			string sql = "";
			// The status test is joined with AND to a group in parentheses that this line opens.
			// Each optional clause below adds an OR inside that group, giving status AND (name OR
			// address OR phone).
			sql = @"select distinct top(25) cd.id as ID, cd.companyname AS 'Company Name', cd.contactname as Contact, cd.address As Address, city As City, cd.phone1 as Phone, u.shortname As Rep, case sh.stage when 'P' then 'Client' when 'S' then 'Lead' end  As Stage, Convert(varchar, cd.clientdate, 101) as 'Client Date'
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid left join
	salesdetails sd on sd.salesheader_id = sh.id left join
	releaseschedule rs on rs.id = sd.release_id 
	where (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) and ( companyname like('%' + @company_name + '%') ";

			if (addr != null && addr.Trim() != string.Empty)
			{
				// The address clause is added only for non-blank input, and it matches stored
				// addresses starting with the given text.
				sql = sql + " or cd.address like(@addr + '%') ";
			}
			if (phone != null && phone.Trim() != string.Empty)
			{
				// Removes spaces, parentheses, dashes and x from the stored phone before
				// comparing. "(555) 123-4567" becomes "5551234567". The given phone is only
				// trimmed, so it must already be in that form to match.
				sql = sql + " or Replace(Replace(Replace(Replace(Replace(cd.phone1, ' ', ''),'(',''),')',''),'-',''),'x','') like(@phone + '%') ";
			}

			sql = sql + ") order by cd.companyname";

            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);
            // A null company name becomes NULL. '%' + NULL is then NULL and the LIKE never
            // matches, so only the address or phone clauses can match.
            m_cmd.Parameters.AddWithValue("@company_name", (object)company_name ?? DBNull.Value);
            m_cmd.Parameters.AddWithValue("@addr", (object)addr ?? DBNull.Value);
            m_cmd.Parameters.AddWithValue("@phone", phone != null ? (object)phone.Trim() : DBNull.Value);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);

            // Fill errors are swallowed, so a failed query returns an empty or partly filled table
            // instead of throwing.
            try
            {
                adapter.Fill(dt);
            }
            catch { }

            return dt;
        }
        
        /// <summary>
        /// Runs the same 25-row duplicate search on the cleaned phone number alone. phone must not
        /// be null, because it is trimmed before the query.
        /// </summary>
        private DataTable CheckPhoneDupl(string phone)
        {
            DataTable dt = new DataTable();

            string sql = @"select distinct top(25) cd.id as ID, cd.companyname AS 'Company Name', cd.contactname as Contact, cd.address As Address, city As City, cd.phone1 as Phone, u.shortname As Rep, case sh.stage when 'P' then 'Client' when 'S' then 'Lead' end  As Stage, Convert(varchar, cd.clientdate, 101) as 'Client Date'
	           from contactdetails cd 
	           left join 
	           salesheader sh on sh.lead_id = cd.id 
	           left join
	           users u on u.id = sh.assignedto 
	           where Replace(Replace(Replace(Replace(Replace(cd.phone1, ' ', ''),'(',''),')',''),'-',''),'x','') like(@phone + '%') order by cd.companyname";

            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand(sql, m_conn);
            m_cmd.Parameters.AddWithValue("@phone", phone.Trim());

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists each user id that has TimeTrackingTable entries, with the full name. An id with no
        /// users row has a null FullName.
        /// </summary>
        public DataTable GetTimeEnteredUsers()
        {
            DataTable dt = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand m_cmd = new SqlCommand("select distinct UserID, u.fname + ' ' + u.lname as FullName from TimeTrackingTable left join users u on UserID = u.id", m_conn);

            SqlDataAdapter adapter = new SqlDataAdapter(m_cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Maps each coordinator id greater than 0 and not -999 on sales headers to the user's full
        /// name, ordered by first name.
        /// </summary>
        public Dictionary<int, string> GetCoords()
        {
            Dictionary<int, string> result = new Dictionary<int, string>();

            SqlConnection m_conn = new SqlConnection(m_conn_str);
            string sql = "select count(*) as ddd, coordID, u.fname + ' ' + u.lname as FullName from salesheader left join users u on u.id = coordID where coordID <> -999 and coordID > 0 group by coordID, u.lname, u.fname order by u.fname";

            DataTable dt = new DataTable();

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, m_conn));
            adapter.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int coord_id = Convert.ToInt32(dt.Rows[i]["coordID"].ToString());
                string fullname = dt.Rows[i]["FullName"].ToString();

                try
                {
                    // Dictionary.Add throws on a repeated key, and the empty catch ignores it. If
                    // a coordID comes back more than once, the first name read is kept.
                    result.Add(coord_id, fullname);
                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// Returns the last activity of a client with stage P and an eligible status as text: the
        /// largest mailing year, a slash, then the largest release month. STR pads the year to ten
        /// characters, and the month is trimmed with no zero padding, so a year Y and month 3 give
        /// six spaces, then Y, then "/3". The result is an empty string when no row matches or when
        /// there are no release schedule rows, because the maximums are NULL and the concatenation
        /// is NULL.
        /// </summary>
        public string GetAbsValueOfLastActivity(int company_id)
        {
            string res = "";

            SqlConnection m_conn = new SqlConnection(m_conn_str);

            string sql_filter = @"select distinct cd.id,cd.companyname,  Max(rs.mailingYear), MAX(rs.release_month_num), STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity
	from contactdetails cd left join 
	source s on cd.leadsource = s.id left join 
	salesheader sh on sh.lead_id = cd.id left join
	salesdetails sd on sd.salesheader_id = sh.id left join
	users u on u.id = sh.assignedto left join
	categorygroup c on c.id = cd.categorygroupid left join
	callinsource cl on cl.callin_id = cd.callinsourceid left join
	releaseschedule rs on rs.id = sd.release_id
	where (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) and sh.stage = 'P' and cd.id = " + company_id.ToString() + " group by cd.id, cd.companyname order by cd.companyname";


            DataTable dt = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql_filter, m_conn));
            adapter.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                res = dt.Rows[0]["LastActivity"].ToString();
            }
            return res;
        }
    }

}
