/*
 * Reads and writes CRM sales data in SQL Server through ADO.NET, using the shared connection
 * string m_conn_str for every connection it opens. Read methods build a query, fill a DataTable
 * through SqlDataAdapter and copy columns into DTOs such as QuotesInfo and ActivityInfo; a DBNull
 * cell turns into an empty string through ToString, and that becomes null for nullable fields.
 * Write methods open a connection, run a single UPDATE or INSERT with ExecuteNonQuery, and close
 * it again. Contract cancellation runs through updateOperation, then rollbackStatus, then one
 * rollback*Order call per order, chosen by the order's type letter. Each call uses its own
 * connection, and no transaction spans several calls, so each statement commits on its own.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using VELNOZO.CRM.Domain;
using Newtonsoft.Json;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// With type 1, id is a mailing group; with type 8, parent_id is the mailing group and id
        /// is a MailingTagID. Any other type treats id as a release and returns that release's
        /// status name rather than a percentage.
        /// </summary>
        public string GetStatusPercent(int parent_id, int id, int type)
        {
            string sqlCommandText = "";
            // For types 1 and 8, Tot counts the active releaseschedule rows and Done counts
            // RSProduction rows whose status has DoneFlag 'D' within the same group and tag. The
            // subquery sits in the select list, so both counts come back in one row.
            if (type == 1)
            {
                sqlCommandText = "select COUNT(*) as Tot,\r\n" +
"(\r\n" +
"   select count(*) from RSProduction rsp\r\nleft join RSStatus rss on rss.ID = rsp.StatusID\r\nleft join releaseschedule rs on rs.id = rsp.ReleaseID where rs.mailingGroup = " + id + " and rss.DoneFlag = 'D' ) As Done from releaseschedule where mailinggroup = " + id + " and active = 'Y'";
            }
            else if (type == 8)
            {
                sqlCommandText = "select COUNT(*) as Tot,\r\n" +
"(\r\n" +
"   select count(*) from RSProduction rsp\r\nleft join RSStatus rss on rss.ID = rsp.StatusID\r\nleft join releaseschedule rs on rs.id = rsp.ReleaseID where rs.mailingGroup = " + parent_id + " and rs.MailingTagID = " + id + " and rss.DoneFlag = 'D' ) As Done from releaseschedule where mailinggroup = " + parent_id + " and MailingTagID = " + id + " and active = 'Y'";
            }
            else
            {
                // This query can return several rows or none, which the bare block at the end of
                // the method handles.
                sqlCommandText = "select rss.Name as Done from RSProduction rs\r\n                left join RSStatus rss on rss.ID = rs.StatusID\r\n                 where rs.ReleaseID = " + id;
            }

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlCommandText, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(table);
            // An aggregate COUNT with no GROUP BY still returns one row when nothing matches, so
            // Rows[0] exists for these two types.
            if (type == 1 || type == 8)
            {
                var tot = Convert.ToInt32(table.Rows[0]["Tot"].ToString());
                // A group with no active releases returns "0", which avoids dividing by zero.
                if (tot == 0)
                    return "0";
                // The division is integer division, and the cast to decimal comes afterwards, so
                // the fraction is dropped. For example, Done 3 and Tot 8 give 300 / 8 = 37 and the
                // method returns "37".
                return ((decimal)(Convert.ToInt32(table.Rows[0]["Done"].ToString()) * 100 / tot)).ToString();
            }
            {
                // This unlabelled block runs only for other types, because both branches above
                // return. A release with no production row gives "", and if there are several,
                // only the first row's status name is used.
                if (table.Rows.Count == 0)
                    return "";
                return table.Rows[0]["Done"].ToString();
            }
        }
        /// <summary>
        /// The left join to quote_details gives one row per detail line, and the header columns
        /// repeat on each row. Header fields come from row 0, and every row becomes one
        /// QuoteDetailsInfo.
        /// </summary>
        public QuotesInfo GetQuoteInfo(int q_id)
        {
            QuotesInfo quoteInfo = new QuotesInfo();
            string sqlCommandText = "select q.ID, q.quote_name, (u.fname + ' ' + u.lname) as owner, cd.companyname, qs.Stage, q.probability,\r\n" +
"                             q.date_created, q.presentation_date, q.closing_date, q.date_modified, \r\n" +
"                             qd.product, qd.product_detail, qd.quantity, qd.rate, qd.subtotal\r\n" +
"                             from Quotes q\r\n" +
"                             left join salesheader sh on sh.id = q.header_id\r\n" +
"                             left join contactdetails cd on cd.id = sh.lead_id\r\n" +
"                             left join users u on u.id = sh.assignedto\r\n" +
"                             left join quote_stages qs on qs.ID = q.stage_id\r\n" +
"                             left join quote_details qd on qd.quote_id = q.ID where q.ID = " + q_id;

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlCommandText, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(table);

            // An unknown quote id returns a QuotesInfo with default values, and its QuoteDetails
            // list is left unassigned.
            if (table.Rows.Count == 0)
                return quoteInfo;
            quoteInfo.QuoteID = Convert.ToInt32(table.Rows[0]["ID"].ToString());
            quoteInfo.QuoteName = table.Rows[0]["quote_name"].ToString();
            quoteInfo.QuoteQwner = table.Rows[0]["owner"].ToString();
            quoteInfo.CompanyName = table.Rows[0]["companyname"].ToString();
            // The query aliases the column as Stage. DataRow lookup falls back to a
            // case-insensitive match, so "stage" still finds it, and the same holds for later
            // lookups such as "Active" and "Rep".
            quoteInfo.QuoteStage = table.Rows[0]["stage"].ToString();
            quoteInfo.QuoteProbability = table.Rows[0]["probability"].ToString();
            // A DBNull date comes through ToString as an empty string and becomes null. Any other
            // value is parsed with Convert.ToDateTime under the current culture.
            string tmp = table.Rows[0]["date_created"].ToString().Trim();
            if (tmp == string.Empty)
                quoteInfo.QuoteCreated = null;
            else
                quoteInfo.QuoteCreated = Convert.ToDateTime(tmp);
            tmp = table.Rows[0]["presentation_date"].ToString().Trim();
            if (tmp == string.Empty)
                quoteInfo.QuotePresentation = null;
            else
                quoteInfo.QuotePresentation = Convert.ToDateTime(tmp);
            tmp = table.Rows[0]["closing_date"].ToString().Trim();
            if (tmp == string.Empty)
                quoteInfo.QuoteClosed = null;
            else
                quoteInfo.QuoteClosed = Convert.ToDateTime(tmp);
            tmp = table.Rows[0]["date_modified"].ToString().Trim();
            if (tmp == string.Empty)
                quoteInfo.QuoteModified = null;
            else
                quoteInfo.QuoteModified = Convert.ToDateTime(tmp);
            // A quote with no detail lines still has one joined row with null detail columns. That
            // row adds a single detail whose Product is "" and whose numeric fields are null.
            quoteInfo.QuoteDetails = new List<QuoteDetailsInfo>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                QuoteDetailsInfo detail = new QuoteDetailsInfo();
                detail.Product = table.Rows[i]["product"].ToString();
                detail.ProductDetail = table.Rows[i]["product_detail"].ToString();
                tmp = table.Rows[i]["quantity"].ToString().Trim();
                if (tmp == string.Empty)
                    detail.Quantity = null;
                else
                    detail.Quantity = Convert.ToInt32(tmp);

                tmp = table.Rows[i]["rate"].ToString().Trim();
                if (tmp == string.Empty)
                    detail.Rate = null;
                else
                    detail.Rate = Convert.ToDecimal(tmp);

                tmp = table.Rows[i]["subtotal"].ToString().Trim();
                if (tmp == string.Empty)
                    detail.SubTotal = null;
                else
                    detail.SubTotal = Convert.ToDecimal(tmp);
                quoteInfo.QuoteDetails.Add(detail);
            }

            return quoteInfo;
        }
        /// <summary>
        /// Loads a single meeting by its id, together with its contact, rep, sources, meetings_ppr
        /// data and the latest sale note. The result is joined through meetings_ppr.result_id, so a
        /// meeting with several ppr rows yields several entries that share the same meeting data.
        /// </summary>
        public List<ActivityInfo> GetActivityInfoByID(int id)
        {
            List<ActivityInfo> actInfos = new List<ActivityInfo>();
            // The Notes subquery takes the note of the lead's salenotes row with the highest
            // seq_id, which is its most recent entry by sequence.
            string sqlCommandText = "select " +
"mmr.ID as resultID," +
"ppr.sold,ppr.follow_up,ppr.main_interest,ppr.customer_average_sale,ppr.customer_close_price,ppr.customer_leads_request_quote,ppr.quote_price," +
"mm.id as MID," +
" " +
" mm.opportunity_id, mm.timedate, mm.type, mm.active,mm.apstatus, mm.probability, mmr.Name as Mresult, (u.fname + ' ' + u.lname) as rep, " +
" " +
"cd.companyname,cd.id as LEADID," +
"cd.contactname as Contact, s.display as Source, cs.display as CallIn, cd.phone1, cd.address, cd.website, cd.email," +
"(u2.fname + ' ' + u2.lname) as LogName," +
"(" +
"select sn.note from salenotes sn where sn.seq_id = (Select MAX(seq_id) from salenotes where leadid = mm.leadid)" +
") as Notes" +
" from meetings mm" +
" left join contactdetails cd on cd.id = mm.leadid" +
" left join meetings_ppr ppr on ppr.meeting_id = mm.ID " +
" left join meetingsresult mmr on mmr.ID = ppr.result_id" +
" left join users u on u.id = mm.userid" +
" left join source s on s.id = cd.leadsource" +
" left join callinsource cs on cs.callin_id = cd.callinsourceid" +
" left join users u2 on u2.id = cd.loggedby where mm.id = " + id;

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlCommandText, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(table);

            // When there is no meeting with this id, the method returns an empty list rather than
            // null.
            if (table.Rows.Count == 0)
                return actInfos;
            // int.TryParse writes 0 into val when parsing fails, so a meeting with no opportunity
            // gets OpportunityID 0 rather than null.
            int val = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                ActivityInfo activityInfo = new ActivityInfo();
                activityInfo.Details = new ActivityInfo.ActivityDetails();
                activityInfo.Ppr = new WebMeetingsPprData();
                string tmp = table.Rows[i]["timedate"].ToString().Trim();
                if (tmp == string.Empty)
                    activityInfo.ActivityDate = null;
                else
                    activityInfo.ActivityDate = Convert.ToDateTime(tmp);
                // ActivityResultID is null when no result row is joined. Ppr.ResultID below parses
                // the same column but falls back to 0.
                tmp = table.Rows[i]["resultID"].ToString();
                if (tmp.Trim() == string.Empty)
                    activityInfo.ActivityResultID = null;
                else
                    activityInfo.ActivityResultID = Convert.ToInt32(tmp.Trim());
                int.TryParse(table.Rows[i]["opportunity_id"].ToString(), out val);
                activityInfo.OpportunityID = val;
                // MID comes from the meetings table itself, so it is never null here. LEADID comes
                // from a left join, though: a meeting without a matching contact gives "", and
                // Convert.ToInt32 rejects that with a FormatException.
                activityInfo.ActivityID = Convert.ToInt32(table.Rows[i]["MID"].ToString());
                activityInfo.ActivityType = table.Rows[i]["type"].ToString();
                activityInfo.ActivityActive = table.Rows[i]["Active"].ToString();
                activityInfo.ActivityApStatus = table.Rows[i]["apstatus"].ToString();
                activityInfo.ActivityProbability = table.Rows[i]["Probability"].ToString();
                activityInfo.ActivityResult = table.Rows[i]["Mresult"].ToString();
                activityInfo.ActivityRep = table.Rows[i]["Rep"].ToString();
                activityInfo.Details.LastSalesNote = table.Rows[i]["notes"].ToString();
                activityInfo.Details.CompanyName = table.Rows[i]["companyname"].ToString();
                activityInfo.Details.LeadID = Convert.ToInt32(table.Rows[i]["LEADID"].ToString());
                activityInfo.Details.Contact = table.Rows[i]["Contact"].ToString();
                activityInfo.Details.Source = table.Rows[i]["Source"].ToString();
                activityInfo.Details.CallIn = table.Rows[i]["CallIn"].ToString();
                activityInfo.Details.Phone = table.Rows[i]["phone1"].ToString();
                activityInfo.Details.Address = table.Rows[i]["address"].ToString();
                activityInfo.Details.LogName = table.Rows[i]["LogName"].ToString();
                bool flag;
                // A DBNull cell becomes "", which bool.TryParse turns into false. A bit column
                // reads as "True" or "False" and parses directly.
                bool.TryParse(table.Rows[i]["follow_up"].ToString(), out flag);
                activityInfo.Ppr.FollowUp = flag;
                bool.TryParse(table.Rows[i]["sold"].ToString(), out flag);
                activityInfo.Ppr.Sold = flag;
                activityInfo.Ppr.MainInterest = table.Rows[i]["main_interest"].ToString();
                decimal num = 0M;
                // decimal.TryParse leaves 0 when the cell is empty, so missing ppr amounts show as
                // 0 rather than null.
                decimal.TryParse(table.Rows[i]["customer_average_sale"].ToString(), out num);
                activityInfo.Ppr.CustomerAverageSale = num;
                decimal num2 = 0M;
                decimal.TryParse(table.Rows[i]["customer_close_price"].ToString(), out num2);
                activityInfo.Ppr.CustomerClosePrice = num2;
                decimal num3 = 0M;
                decimal.TryParse(table.Rows[i]["customer_leads_request_quote"].ToString(), out num3);
                activityInfo.Ppr.CustomerLeadRequestQuote = num3;
                decimal num4 = 0M;
                decimal.TryParse(table.Rows[i]["quote_price"].ToString(), out num4);
                activityInfo.Ppr.QuotePrice = num4;
                int val2 = 0;
                int.TryParse(table.Rows[i]["resultID"].ToString(), out val2);
                activityInfo.Ppr.ResultID = val2;

                actInfos.Add(activityInfo);
            }

            return actInfos;
        }
        /// <summary>
        /// Lists one rep's meetings in a date window, optionally limited to one lead. Both from and
        /// to must be non-null, because each is trimmed before any check. The result is joined
        /// through meetings.meetingresid rather than meetings_ppr, and the Ppr data and
        /// OpportunityID are not filled in.
        /// </summary>
        public List<ActivityInfo> GetActivityInfo(int rep_id, int? lead_id, string from, string to)
        {
            // When both bounds are blank, the window is today through today plus five days.
            // BETWEEN is inclusive, so that covers six calendar days.
            if (from.Trim() == string.Empty && to.Trim() == string.Empty)
            {
                DateTime today = DateTime.Today;
                DateTime start_day = today.AddDays(5);
                from = "'" + today.ToString("yyyy-MM-dd") + "'";
                to = "'" + start_day.ToString("yyyy-MM-dd") + "'";
            }
            else if (from.Trim() != string.Empty && to.Trim() == string.Empty)
            {
                // When only from is given, it is parsed just to work out the end date, from plus
                // five days. The SQL itself uses the caller's text, quoted, with any single quotes
                // doubled.
                DateTime _from = Convert.ToDateTime(from);
                DateTime start_day = _from.AddDays(5);
                from = "'" + from.Replace("'", "''") + "'";
                to = "'" + start_day.ToString("yyyy-MM-dd") + "'";
            }
            else if (from.Trim() == string.Empty && to.Trim() != string.Empty)
            {
                // When only to is given, the window starts today. A to earlier than today makes
                // BETWEEN match nothing, so the list comes back empty.
                DateTime today = DateTime.Today;
                from = "'" + today.ToString("yyyy-MM-dd") + "'";
                to = "'" + to.Replace("'", "''") + "'";
            }
            else
            {
                to = "'" + to.Replace("'", "''") + "'";
                from = "'" + from.Replace("'", "''") + "'";
            }
            // Converting timedate to date drops the time of day, so meetings at any hour on the
            // end day are included.
            string date_condition_string = " and CONVERT(date, mm.timedate) between " + from + " and " + to;
            List<ActivityInfo> actInfos = new List<ActivityInfo>();
            string lead_condition_string = "";
            // When lead_id is null, the lead condition stays empty and the placeholder below is
            // replaced by nothing.
            if (lead_id != null)
                lead_condition_string = " and mm.leadid = " + lead_id;
            // The @lead_cond_str and @date_cond_str markers are text placeholders replaced with
            // string Replace, not SQL parameters. Both conditions start with " and " so that they
            // chain after the rep filter.
            string sqlCommandText = ("select mmr.ID as resultID, mm.id as MID," +
" mm.timedate, mm.type, mm.active,mm.apstatus, mm.probability, mmr.Name as Mresult, (u.fname + ' ' + u.lname) as rep, " +
" " +
"cd.companyname,cd.id as LEADID," +
"cd.contactname as Contact, s.display as Source, cs.display as CallIn, cd.phone1, cd.address, cd.website, cd.email," +
"(u2.fname + ' ' + u2.lname) as LogName," +
"(" +
"select sn.note from salenotes sn where sn.seq_id = (Select MAX(seq_id) from salenotes where leadid = mm.leadid)" +
") as Notes" +
" from meetings mm" +
" left join contactdetails cd on cd.id = mm.leadid" +
" left join meetingsresult mmr on mmr.ID = mm.meetingresid" +
" left join users u on u.id = mm.userid" +
" left join source s on s.id = cd.leadsource" +
" left join callinsource cs on cs.callin_id = cd.callinsourceid" +
" left join users u2 on u2.id = cd.loggedby where " +
" mm.userid = " + rep_id + " @lead_cond_str @date_cond_str").Replace("@lead_cond_str", lead_condition_string).Replace("@date_cond_str", date_condition_string);

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlCommandText, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(table);

            if (table.Rows.Count == 0)
                return actInfos;
              
            // Each row maps to one ActivityInfo with Details filled from the joined contact. An
            // empty LEADID makes Convert.ToInt32 throw, just as in GetActivityInfoByID.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                ActivityInfo activityInfo = new ActivityInfo();
                activityInfo.Details = new ActivityInfo.ActivityDetails();
                string tmp = table.Rows[i]["timedate"].ToString().Trim();
                if (tmp == string.Empty)
                    activityInfo.ActivityDate = null;
                else
                    activityInfo.ActivityDate = Convert.ToDateTime(tmp);
                tmp = table.Rows[i]["resultID"].ToString();
                if (tmp.Trim() == string.Empty)
                    activityInfo.ActivityResultID = null;
                else
                    activityInfo.ActivityResultID = Convert.ToInt32(tmp.Trim());
                activityInfo.ActivityID = Convert.ToInt32(table.Rows[i]["MID"].ToString());
                activityInfo.ActivityType = table.Rows[i]["type"].ToString();
                activityInfo.ActivityActive = table.Rows[i]["Active"].ToString();
                activityInfo.ActivityApStatus = table.Rows[i]["apstatus"].ToString();
                activityInfo.ActivityProbability = table.Rows[i]["Probability"].ToString();
                activityInfo.ActivityResult = table.Rows[i]["Mresult"].ToString();
                activityInfo.ActivityRep = table.Rows[i]["Rep"].ToString();
                activityInfo.Details.LastSalesNote = table.Rows[i]["notes"].ToString();
                activityInfo.Details.CompanyName = table.Rows[i]["companyname"].ToString();
                activityInfo.Details.LeadID = Convert.ToInt32(table.Rows[i]["LEADID"].ToString());
                activityInfo.Details.Contact = table.Rows[i]["Contact"].ToString();
                activityInfo.Details.Source = table.Rows[i]["Source"].ToString();
                activityInfo.Details.CallIn = table.Rows[i]["CallIn"].ToString();
                activityInfo.Details.Phone = table.Rows[i]["phone1"].ToString();
                activityInfo.Details.Address = table.Rows[i]["address"].ToString();
                activityInfo.Details.LogName = table.Rows[i]["LogName"].ToString();
                actInfos.Add(activityInfo);
            }

            return actInfos;
        }
        /// <summary>
        /// Sets contractCanceled on one salesdetails row to status and stamps application as
        /// 'WEBSO'. mgrnote and modby_id are written only when Note or client_id is not "". A null
        /// Note still passes the != "" test, and the ?? below then writes an empty mgrnote.
        /// </summary>
        public void rollbackMagOrder(string orderId, string status, string Note, string client_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE salesdetails set contractCanceled = @status";
            if (Note != "")
                cmd = cmd + ",mgrnote=@note ";
            if (client_id != "")
                cmd = cmd + ",modby_id=@client_id ";
            cmd = cmd + ",application='WEBSO' ";
            cmd = cmd + " where id=@orderId";
            myCommand.CommandText = cmd;
            // All four parameters are added even when their clauses are left out. SQL Server
            // accepts parameters that the command text does not reference.
            myCommand.Parameters.AddWithValue("@status", status ?? "");
            myCommand.Parameters.AddWithValue("@note", Note ?? "");
            myCommand.Parameters.AddWithValue("@client_id", client_id ?? "");
            myCommand.Parameters.AddWithValue("@orderId", orderId);
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // The error is shown in a message box and not rethrown. A rollbackStatus loop that
                // called this method goes on to the next order.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
            }
            myConnection.Close();
        }

        /// <summary>
        /// Same pattern as rollbackMagOrder, but it writes the status column of envelope_order.
        /// Errors are shown and not rethrown.
        /// </summary>
        public void rollbackEnvOrder(string orderId, string status, string Note, string client_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE envelope_order set status = @status";
            if (Note != "")
                cmd = cmd + ",mgrnote=@note ";
            if (client_id != "")
                cmd = cmd + ",modby_id=@client_id ";
            cmd = cmd + ",application='WEBSO' ";
            cmd = cmd + " where id=@orderId";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@status", status ?? "");
            myCommand.Parameters.AddWithValue("@note", Note ?? "");
            myCommand.Parameters.AddWithValue("@client_id", client_id ?? "");
            myCommand.Parameters.AddWithValue("@orderId", orderId);
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
            }
            myConnection.Close();
        }
        /// <summary>
        /// Same pattern for envelope_cover_order, except that the modifying client goes into the
        /// ModBy column instead of modby_id.
        /// </summary>
        public void rollbackCovOrder(string orderId, string status, string Note, string client_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE envelope_cover_order set status = @status";
            if (Note != "")
                cmd = cmd + ",mgrnote=@note ";
            if (client_id != "")
                cmd = cmd + ",ModBy=@client_id ";
            cmd = cmd + ",application='WEBSO' ";
            cmd = cmd + " where ID=@orderId";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@status", status ?? "");
            myCommand.Parameters.AddWithValue("@note", Note ?? "");
            myCommand.Parameters.AddWithValue("@client_id", client_id ?? "");
            myCommand.Parameters.AddWithValue("@orderId", orderId);
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
            }
            myConnection.Close();
        }

        /// <summary>
        /// Same pattern for digital_order: it sets status, optionally writes mgrnote and modby_id,
        /// and stamps application 'WEBSO'.
        /// </summary>
        public void rollbackDigOrder(string orderId, string status, string Note, string client_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE digital_order set status = @status";
            if (Note != "")
                cmd = cmd + ",mgrnote=@note ";
            if (client_id != "")
                cmd = cmd + ",modby_id=@client_id ";
            cmd = cmd + ",application='WEBSO' ";
            cmd = cmd + " where ID=@orderId";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@status", status ?? "");
            myCommand.Parameters.AddWithValue("@note", Note ?? "");
            myCommand.Parameters.AddWithValue("@client_id", client_id ?? "");
            myCommand.Parameters.AddWithValue("@orderId", orderId);
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
            }
            myConnection.Close();
        }

        /// <summary>
        /// Records an operation on one ContractDetailsTable row: it writes the status code, the
        /// request's user name, IP address, user agent and note, and sets both dates to the server
        /// time. The client id comes from getClientInfoByContractNum and stays "" when no row is
        /// found, so the order rollbacks then leave the modifier columns unchanged.
        /// </summary>
        public void updateOperation(string ContractID, string ContractNum,string Code,string UserName,string IpAddress,string UserAgent,string Note)
        {
            string client_id = "";
            DataRow clientInfo = getClientInfoByContractNum(ContractNum);
            if (clientInfo != null)
                client_id = clientInfo["client_id"].ToString();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE ContractDetailsTable set Status=@code,ModifiedDate=GetDate(),UserName=@userName,IpAddress=@ipAddress,UserAgent=@userAgent,Note=@note,OpDate=GetDate() ";
            // Code "R" also sets Active to 0 and runs rollbackStatus for the whole contract number
            // before this update executes. The two run on separate connections, so the order
            // changes are already committed when this statement runs. rep_id 0 leaves ModifiedBy
            // unset.
            if (Code == "R")
            {
                cmd += " ,Active=0 ";
                rollbackStatus(0, ContractNum, "R",Note, client_id);
            }
            cmd = cmd + " where ID=@contractId";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@code", Code ?? "");
            myCommand.Parameters.AddWithValue("@userName", UserName ?? "");
            myCommand.Parameters.AddWithValue("@ipAddress", IpAddress ?? "");
            myCommand.Parameters.AddWithValue("@userAgent", UserAgent ?? "");
            myCommand.Parameters.AddWithValue("@note", Note ?? "");
            myCommand.Parameters.AddWithValue("@contractId", ContractID ?? "");
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
                // Unlike the order rollbacks, this method rethrows after showing the message, so
                // the caller sees the failure.
                throw;
            }
            myConnection.Close();           
        }

        /// <summary>
        /// Deactivates every ContractDetailsTable row with this contract number, then updates each
        /// order that getContractDetails returns for it. ModifiedBy is written only when rep_id is
        /// above 0. With the default Note and client_id of "", the order updates leave mgrnote and
        /// the modifier column untouched.
        /// </summary>
        public void rollbackStatus(int rep_id, string contractNum, string status, string Note = "", string client_id = "")
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE ContractDetailsTable set Active=0";
            if (rep_id > 0)
                cmd = cmd + ",ModifiedBy=" + rep_id;
            cmd = cmd + ",ModifiedDate=GetDate() where ContractNum=@contractNum";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@contractNum", contractNum ?? "");
            try
            {
                // A failure here is rethrown before any order is touched, so the orders are
                // changed only after the contract rows are deactivated.
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
                throw;
            }
            myConnection.Close();

            List<SalesOrderContracts> orders_dto = getContractDetails(contractNum);

            // Type letters map to tables: M goes to salesdetails, E to envelope_order, C to
            // envelope_cover_order and D to digital_order. Orders of any other type are skipped. A
            // failing order update is shown but not rethrown, so the loop continues with the
            // remaining orders.
            for (int i = 0; i < orders_dto.Count; i++)
            {
                string orderId = orders_dto[i].Order_ID.ToString();
                if (orders_dto[i].Type == "M")
                    rollbackMagOrder(orderId, status,Note, client_id);
                else if (orders_dto[i].Type == "E")
                    rollbackEnvOrder(orderId, status, Note, client_id);
                else if (orders_dto[i].Type == "C")
                    rollbackCovOrder(orderId, status, Note, client_id);
                else if (orders_dto[i].Type == "D")
                    rollbackDigOrder(orderId, status, Note, client_id);

            }
        }
        /// <summary>
        /// Returns UValue from the globalstorage row whose id is 3. If that row is missing, Rows[0]
        /// throws; if the value is null, Convert.ToInt32 throws a FormatException on the empty
        /// string.
        /// </summary>
        public int GetCurrentDigOrdNum()
        {
            string sqlCommandText = "select UValue from globalstorage where id = 3";
            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sqlCommandText, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(table);
            return Convert.ToInt32(table.Rows[0]["UValue"].ToString());
        }
        /// <summary>
        /// Replaces the text and the loggedby user of the leadnotes row with this seq_id. A null
        /// note is stored as "", and errors are shown and then rethrown.
        /// </summary>
        public void UpdateLeadNote(int id, int loggrdby, string note)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE leadnotes SET note = @note, loggedby = " + loggrdby + " where seq_id = " + id;
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@note", note ?? "");
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
                throw;
            }
            myConnection.Close();
        }

        /// <summary>
        /// Moves every sale note from lead old_id to lead master, as used when merging two leads.
        /// An old_id with no notes updates nothing. Errors are rethrown after the message.
        /// </summary>
        public void MergeSaleNote(int master, int old_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE salenotes SET leadid = " + master + " where leadid = " + old_id;
            myCommand.CommandText = cmd;
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
                throw;
            }
            myConnection.Close();
        }

        /// <summary>
        /// Does the same move for leadnotes, but the error is shown without being rethrown, so a
        /// caller merging both kinds of notes keeps going.
        /// </summary>
        public void MergeLeadNote(int master, int old_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE leadnotes SET leadid = " + master + " where leadid = " + old_id;
            myCommand.CommandText = cmd;
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
            }
            myConnection.Close();
        }
        /// <summary>
        /// Same as UpdateLeadNote but for salenotes. Errors are shown and not rethrown.
        /// </summary>
        public void UpdateSaleNote(int id, int loggrdby, string note)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "UPDATE salenotes SET note = @note, loggedby = " + loggrdby + " where seq_id = " + id;
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@note", note ?? "");
            try
            {
                int recordsAffected = myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                myConnection.Close();
            }
            myConnection.Close();
        }

        /// <summary>
        /// Builds the INSERT text piece by piece, so the column list and the values list must gain
        /// matching entries in the same order. The opportunity_id column is added only for ids
        /// above 0, and type and note only for a non-empty note, with type fixed to 'Notes'.
        /// </summary>
        public void AddSaleNoteForOpportunity(int loggedby, int leadid, int opportunity_id, string notes)
        {
            // Doubling each single quote keeps an apostrophe in the note inside the quoted SQL
            // literal. A null note becomes "", so the note columns are left out.
            notes = (notes ?? "").Replace("'", "''");
            string sql = " insert into salenotes(";
            if (opportunity_id > 0)
                sql = sql + "opportunity_id,";
            sql = sql + "leadid, loggedby, loggeddate,  ";
            if (notes != null && notes != "")
                sql = sql + "type,note,";
            sql = sql + "active) values(";
            if (opportunity_id > 0)
                sql = sql + opportunity_id + ",";
            // With opportunity 0, lead 5, user 7 and an empty note, the finished text is " insert
            // into salenotes(leadid, loggedby, loggeddate,  active) values(5,7,GETDATE(),'Y')",
            // which is then passed to executeSql.
            sql = sql + leadid + "," + loggedby + ",GETDATE(),";
            if (notes != null && notes != "")
                sql = sql + "'Notes','" + notes + "',";
            sql = sql + "'Y')";
            executeSql(sql);
        }
        /// <summary>
        /// Inserts one salenote with every field passed as a parameter, and stores a null note text
        /// as "". There is no try/catch, so database errors reach the caller directly.
        /// </summary>
        public void AddSaleNote(salenote new_note)
        {
            String notes = new_note.note;
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "insert into salenotes(leadid, loggedby, loggeddate, type, note, active) values(@leadidparam, @loggedbyparam, @loggeddateparam, @typeparam, @noteparam, @activeparam)";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@leadidparam", new_note.leadid);
            myCommand.Parameters.AddWithValue("@loggedbyparam", new_note.loggedBy);
            myCommand.Parameters.AddWithValue("@loggeddateparam", new_note.loggedDate);
            myCommand.Parameters.AddWithValue("@typeparam", new_note.type);
            myCommand.Parameters.AddWithValue("@noteparam", notes ?? "");
            myCommand.Parameters.AddWithValue("@activeparam", new_note.active);
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// Mirrors AddSaleNote for the leadnotes table, with the same columns and parameter names.
        /// </summary>
        public void AddLeadNote(leadnote new_note)
        {
            String notes = new_note.note;
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string cmd = "insert into leadnotes(leadid, loggedby, loggeddate, type, note, active) values(@leadidparam, @loggedbyparam, @loggeddateparam, @typeparam, @noteparam, @activeparam)";
            myCommand.CommandText = cmd;
            myCommand.Parameters.AddWithValue("@leadidparam", new_note.leadid);
            myCommand.Parameters.AddWithValue("@loggedbyparam", new_note.loggedBy);
            myCommand.Parameters.AddWithValue("@loggeddateparam", new_note.loggedDate);
            myCommand.Parameters.AddWithValue("@typeparam", new_note.type);
            myCommand.Parameters.AddWithValue("@noteparam", notes ?? "");
            myCommand.Parameters.AddWithValue("@activeparam", new_note.active);
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// Looks up a cover by exact name with quotes doubled and returns the first row's Id. The
        /// result is 0 when nothing matches, when querySql returns null, or when the Id does not
        /// parse. With no ORDER BY, which row comes first among duplicate names is up to the
        /// database.
        /// </summary>
        public int findCoverIdByName(string cover)
        {
            string query = "select * from envelope_cover where Name='" + (cover ?? "").Replace("'", "''") + "'";
            DataRowCollection checkResult = querySql(query);
            int coverID = 0;
            if (checkResult != null && checkResult.Count > 0)
                int.TryParse(checkResult[0]["Id"].ToString(), out coverID);
            return coverID;
        }

        /// <summary>
        /// Keeps exactly one ApprCoversDocket row for each docket and cover pair, in one batch.
        /// When none exists, it inserts one with Approval 'N' and selects SCOPE_IDENTITY. Otherwise
        /// it selects the highest id for the pair and deletes every other row for that pair. For
        /// example, existing ids 4 and 9 yield 9 and leave only row 9.
        /// </summary>
        public int insertDefaultApprCoversDocket(int docketNum, int cover_id)
        {
            string sqlString = @"IF NOT EXISTS 
	                        (SELECT [ID]
		                        ,[DocketNum]
		                        ,[CoverID]
		                        ,[Approval]
		                        ,[jira_id]
	                        FROM ApprCoversDocket WHERE DocketNum = " + docketNum + " and CoverID = " + cover_id + @" ) BEGIN
	                        INSERT INTO ApprCoversDocket (DocketNum,CoverID,Approval) VALUES (" + docketNum + " , " + cover_id + @",'N');select SCOPE_IDENTITY() END
                        ELSE
                        BEGIN
	                        SELECT TOP 1 id FROM ApprCoversDocket WHERE DocketNum = " + docketNum + " and CoverID = " + cover_id + @" ORDER BY id DESC ; DELETE FROM ApprCoversDocket
	                        WHERE DocketNum = " + docketNum + " and CoverID = " + cover_id + " and id != (SELECT TOP 1 id FROM ApprCoversDocket WHERE DocketNum = " + docketNum + " and CoverID = " + cover_id + " ORDER BY id DESC) END";
            // The first value in the batch output is either the new identity or the surviving id,
            // because the SELECT runs before the DELETE. The method returns whatever executeScalar
            // gives back for this batch.
            return executeScalar(sqlString);
        }
    }
}
