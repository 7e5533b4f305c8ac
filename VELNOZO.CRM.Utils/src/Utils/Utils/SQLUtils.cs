/*
 * Helpers for a CRM's SQL data layer. They build calendar-invite lines and plain-text
 * notifications for meetings, insert and update meeting rows, and read per-rep counts, a lead's
 * activities and notes, and user password fields. They also gather sales orders per client over a
 * year/month range. Each database method opens its own SqlConnection from m_conn_str: data
 * adapters open and close it inside Fill or Update, and the command-based methods call Open and
 * Close around one statement. generateEmailNotification pulls from GetRepInfo, GetContactInfo,
 * GetLastActiveSalesHeader and GetLastLeadNotesByLeadID. AddMeeting and UpdateMeeting call
 * UpdatePpr only after the meeting row is written, so it gets the meeting id.
 */
using VELNOZO.CRM.Domain;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Web.Configuration;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region Utils

        /// <summary>
        /// Returns the lines of an iCalendar REQUEST for a 30-minute event starting at from. The
        /// caller joins the lines. Passing a null text makes the StringReader constructor throw
        /// ArgumentNullException.
        /// </summary>
        public string[] generateEmailContent(string organizer_name, string organizer_email, string m_type, 
            string uid, string sq, string company, string contact, string phone, string location, DateTime from, string text)
        {
            // notesMemo holds the description with line breaks written as the two characters
            // backslash and n, the iCalendar text escape, so the whole note fits on the one
            // DESCRIPTION line.
            string notesMemo = "";
            // Strips ampersand, period, semicolon, slash, dollar and apostrophe from the note. A
            // backslash is not in the class, so the escaped breaks survive.
            Regex rgx = new Regex("[&.;/$']");
            using (StringReader reader = new StringReader(text))
            {
                string line = string.Empty;
                // Example: text "a", "", "b" on three lines gives "a\n", then "a\n\n\n", then
                // "a\n\n\nb\n" (each \n being a literal backslash plus n). Trim does not remove
                // them because they are not whitespace.
                do
                {
                    line = reader.ReadLine();
                    if (line != null)
                    {
                        // A blank line adds a paragraph gap. A non-blank line is trimmed and
                        // appended after trimming the text so far, which drops any leading or
                        // trailing spaces already collected.
                        if (line.Trim() == string.Empty)
                            notesMemo += "\\n\\n";
                        else
                            notesMemo = notesMemo.Trim() + line.Trim() + "\\n";
                    }

                } while (line != null);
            }
            // Commas are removed before the regex runs. The regex class does not cover them, and
            // an unescaped comma is a value separator in iCalendar.
            if (notesMemo.Contains(","))
                notesMemo = notesMemo.Replace(",", "");
            notesMemo = rgx.Replace(notesMemo, "");

            // The event length is fixed at 30 minutes, matching the end time that
            // generateEmailNotification shows.
            DateTime to = from.AddMinutes(30);
            string strMethod = "REQUEST";
            string strStatus = "CONFIRMED";
            // The VTIMEZONE block describes a zone five hours behind UTC in winter and four in
            // summer, switching on the second Sunday of March and the first Sunday of November.
            // DTSTART, DTEND, CREATED and LAST-MODIFIED are written in UTC with a Z suffix, so
            // clients do not need that block to place the event. uid and sq go into UID and
            // SEQUENCE, which calendar clients use to match a later update to the same event. The
            // SUMMARY joins meeting type, company, contact and phone.
            string[] ics_lines =
            {
                "BEGIN:VCALENDAR",
                "PRODID:-//Microsoft Corporation//Outlook 14.0 MIMEDIR//EN",                
                "VERSION:2.0",
                "METHOD:" + strMethod,
                "X-MS-OLK-FORCEINSPECTOROPEN:TRUE",
                "BEGIN:VTIMEZONE",
                "TZID:American/Toronto",
                "X-LIC-LOCATION:America/Toronto",
                "BEGIN:STANDARD",
                "DTSTART:16011104T020000",
                "RRULE:FREQ=YEARLY;BYDAY=1SU;BYMONTH=11",
                "TZOFFSETFROM:-0400",
                "TZOFFSETTO:-0500",
                "END:STANDARD",
                "BEGIN:DAYLIGHT",
                "TZID:American/Toronto",
                "X-LIC-LOCATION:America/Toronto",
                "DTSTART:16010311T020000",
                "RRULE:FREQ=YEARLY;BYDAY=2SU;BYMONTH=3",
                "TZOFFSETFROM:-0500",
                "TZOFFSETTO:-0400",
                "END:DAYLIGHT",
                "END:VTIMEZONE",
                "BEGIN:VEVENT",
                "CLASS:PUBLIC",
                "CREATED:" + DateTime.Now.ToUniversalTime().ToString("yyyyMMdd\\THHmmss\\Z"),
                "DESCRIPTION:"+notesMemo,
                "DTEND:" + to.ToUniversalTime().ToString("yyyyMMdd\\THHmmss\\Z"),
                "DTSTAMP:" + "20140213T165529Z",
                "DTSTART:" + from.ToUniversalTime().ToString("yyyyMMdd\\THHmmss\\Z"),
                "LAST-MODIFIED:" + DateTime.Now.ToUniversalTime().ToString("yyyyMMdd\\THHmmss\\Z"),
                "LOCATION:" + location,
                "ORGANIZER;CN=" + organizer_name + ":mailto:" + organizer_email,
                "PRIORITY:5",
                "SEQUENCE:" + sq,
                "SUMMARY;LANGUAGE=en-us:" + m_type + " - " + company + " " + contact + " " + phone,
                "TRANSP:OPAQUE",
                "UID:" + uid,
                "STATUS:"+strStatus,
                "X-MICROSOFT-CDO-BUSYSTATUS:BUSY",
                "X-MICROSOFT-CDO-IMPORTANCE:1",
                "X-MICROSOFT-DISALLOW-COUNTER:FALSE",
                "X-MS-OLK-APPTSEQTIME:20140213T165529Z",
                "X-MS-OLK-AUTOFILLLOCATION:FALSE",
                "X-MS-OLK-CONFTYPE:0",
                "END:VEVENT",
                "END:VCALENDAR"
            };
            // The array holds one property per element, with no line terminators added.
            return ics_lines;
        }

        // the rep's latest active sales header of the lead (LeadSourceID, LeadSourceName, LeadSourceDetailsName ...), null when none
        public DataRow GetLastActiveSalesHeader(int rep_id, int lead_id)
        {
            // top 1 with order by id desc picks the active sales header with the highest id for
            // this rep and lead. Both values are bound as parameters.
            string qry = "select top 1 * from salesheader where active = 'Y' and assignedto = @rep_id and lead_id = @lead_id order by id desc";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qry, conn);
            cmd.Parameters.AddWithValue("@rep_id", rep_id);
            cmd.Parameters.AddWithValue("@lead_id", lead_id);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            // Returns null when no active header exists. Callers must check this before reading
            // LeadSourceID or the name columns.
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// Builds the plain-text notification body for a rep about a contact's activity. It returns
        /// "" when the rep row is missing or its mdiversion column is "1". When the rep has no
        /// active sales header for the contact, it returns a fixed sentence in place of the body.
        /// </summary>
        public string generateEmailNotification(int rep_id, int contact_id, DateTime SelectedTime,
                                                int MeetingId, string SelectedMeetingStatus, string SelectedMeetingType)
        {
            string meeting_request_val = "";

            DataRow repRow = GetRepInfo(rep_id);
            if (repRow == null)
                return "";

            // The "1" test compares the column's string form, so a value stored as 1 in a numeric
            // or text column both match.
            if (repRow["mdiversion"].ToString() == "1")
                return "";

            VELNOZO.CRM.Service.Contracts.DTO.ContactInfo contactRowEx = GetContactInfo(contact_id);

            string contactCompanyname = contactRowEx.CompanyName;

            // Date and times are formatted with the current culture's short patterns. The end time
            // is always 30 minutes after SelectedTime, for example 9:00 AM gives 9:30 AM.
            string meetingTime = SelectedTime.ToShortDateString();
            string meetingFromTime = SelectedTime.ToShortTimeString();

            string contactName = contactRowEx.ContactName;

            DateTime dt = SelectedTime.AddMinutes(30);
            string meetingEndTime = dt.ToShortTimeString();

            string lastSalesHeader = "";
            string leadSource = "LeadSource: Unknown";

            int leadID_tmp = rep_id;
            int contactid_tmp = contact_id;

            // GetLastActiveSalesHeader takes the rep id first and the contact id second, so the
            // header is the rep's own latest active one for this contact.
            DataRow shRow = GetLastActiveSalesHeader(leadID_tmp, contactid_tmp);
            if (shRow == null)
            {
                lastSalesHeader = "No active salesHeader for current lead.";
                // The caller receives this sentence as the whole body, with none of the contact
                // details or call-in conditions.
                return lastSalesHeader;
            }
            int leadsource_id = 0;
            // TryParse leaves leadsource_id at 0 when the column is empty or null, so only a
            // parsed value of exactly 2 adds the call-in conditions text.
            Int32.TryParse(shRow["LeadSourceID"].ToString(), out leadsource_id);
            if (leadsource_id == 2)
            {
                // This paragraph is placed at the start of meeting_request_val, so every branch
                // below appends after it.
                meeting_request_val = "Call In Assignment Conditions:\n" +
                                  "1. If the lead is not followed up within 1 HOUR of assignment, it will be re-assigned to another available rep.\n" +
                                  "2. If the lead is not sold within 1 WEEK of the last note in the CRM, it will be re-assigned to customer service.\n\n";
            }

            string leadsourceName = shRow["LeadSourceName"].ToString();
            string leadDetailsSource = shRow["LeadSourceDetailsName"].ToString();
            leadSource = "Lead Source: " + leadsourceName;
            // The details name is appended only when it has non-space characters, giving for
            // example "Lead Source: Web Lead Source Details: Form".
            if (leadDetailsSource.Trim() != String.Empty)
                leadSource += " Lead Source Details: " + leadDetailsSource;

            string contactAdrs1 = "Address: " + contactRowEx.Address + " " + contactRowEx.City + " " + contactRowEx.PostalCode;
            // The phone line holds an HTML tel: anchor, so the body mixes plain-text newlines with
            // markup. A mail client that renders HTML makes the number tappable.
            string contactPhone1 = "Phone: " + @"<a href=""tel:" + contactRowEx.Phone + @""">" + contactRowEx.Phone + "</a>";
            string contactEmail1 = "Email: " + contactRowEx.Email;
            string contactObWebsite = "Website " + contactRowEx.Website;
            // The mobile link is the configured CRM site plus a hash-bang route ending in the
            // contact id, for example base + "/#!/clients/42".
            string contactDevCRM = "Open in Mobile CRM - " + Config.getCRMWebsite() + "/#!/clients/" + contact_id.ToString();

            // GetLastLeadNotesByLeadID returns the note text and fills in who logged it and when
            // through the two out values.
            string lastLeadNotes = GetLastLeadNotesByLeadID(contact_id, out string loggedByName, out string lastLoggedDate);
            string lastLeadNotes1 = "\n\nLast CSR Note :\n" +
                                    "CSR Name: " + loggedByName + "\n" +
                                    "Note:\n" + lastLeadNotes + "\n" +
                                    "Date:\n" + lastLoggedDate;
            // lastSalesHeader is still "" at this point, so the block starts with the lead source
            // line.
            lastSalesHeader = lastSalesHeader + leadSource + "\n" + contactAdrs1 + "\n" +
                              contactPhone1 + "\n" + contactEmail1 + "\n" + contactObWebsite + "\n\n" + contactDevCRM + "\n" + lastLeadNotes1;

            // The status must equal "Active" exactly, case included. Any other value, empty
            // included, produces the "Cancelled" wording.
            if (SelectedMeetingStatus == "Active")
            {
                // For each type, the MeetingId == -1 branch and the one below it build the same
                // text. A wording change must be made in both to keep new and existing meetings
                // alike.
                if (MeetingId == -1)
                {
                    // "Phone Call" and "Email" omit the meeting time line. "Meeting" and any other
                    // type value, shown as Task, include date, start and end.
                    if (SelectedMeetingType.Trim() == "Phone Call")
                        meeting_request_val = meeting_request_val + "Type : Phone Call  Company: " + contactCompanyname + "\n" +
                                                "Contact: " + contactName + "\n\n" +
                                                lastSalesHeader + "\n\n";
                    else if (SelectedMeetingType.Trim() == "Email")
                        meeting_request_val = meeting_request_val + "Type : E-Mail  Company: " + contactCompanyname + "\n" +
                                                "Contact: " + contactName + "\n\n" +
                                                lastSalesHeader + "\n\n";
                    else if (SelectedMeetingType.Trim() == "Meeting")
                        meeting_request_val = meeting_request_val + "Type : Meeting  Company: " + contactCompanyname + "\n" +
                                                "Meeting time: " + meetingTime + " " + meetingFromTime + @"-" + meetingEndTime + "\n" +
                                                "Contact: " + contactName + "\n\n" +
                                                lastSalesHeader + "\n\n";
                    else
                        meeting_request_val = meeting_request_val + "Type : Task  Company: " + contactCompanyname + "\n" +
                                                "Meeting time: " + meetingTime + " " + meetingFromTime + @"-" + meetingEndTime + "\n" +
                                                "Contact: " + contactName + "\n\n" +
                                                lastSalesHeader + "\n\n";

                }
                else
                {
                    if (SelectedMeetingType.Trim() == "Phone Call")
                        meeting_request_val = meeting_request_val + "Type : Phone Call  Company: " + contactCompanyname + "\n" +
                                        "Contact: " + contactName + "\n\n" +
                                        lastSalesHeader + "\n\n";
                    else if (SelectedMeetingType.Trim() == "Email")
                        meeting_request_val = meeting_request_val + "Type : E-Mail  Company: " + contactCompanyname + "\n" +
                                        "Contact: " + contactName + "\n\n" +
                                        lastSalesHeader + "\n\n";
                    else if (SelectedMeetingType.Trim() == "Meeting")
                        meeting_request_val = meeting_request_val + "Type : Meeting  Company: " + contactCompanyname + "\n" +
                                        "Meeting time: " + meetingTime + " " + meetingFromTime + @"-" + meetingEndTime + "\n" +
                                        "Contact: " + contactName + "\n\n" +
                                        lastSalesHeader + "\n\n";
                    else
                        meeting_request_val = meeting_request_val + "Type : Task  Company: " + contactCompanyname + "\n" +
                                        "Meeting time: " + meetingTime + " " + meetingFromTime + @"-" + meetingEndTime + "\n" +
                                        "Contact: " + contactName + "\n\n" +
                                        lastSalesHeader + "\n\n";
                }
            }
            else
            {
                // Cancelled notices use the same layout with "Cancelled" before the type name.
                // SelectedMeetingType must not be null, since Trim is called on it.
                if (SelectedMeetingType.Trim() == "Phone Call")
                    meeting_request_val = meeting_request_val + "Type : Cancelled Phone Call  Company: " + contactCompanyname + "\n" +
                                    "Contact: " + contactName + "\n\n" +
                                    lastSalesHeader + "\n\n";
                else if (SelectedMeetingType.Trim() == "Email")
                    meeting_request_val = meeting_request_val + "Type : Cancelled E-Mail  Company: " + contactCompanyname + "\n" +
                                    "Contact: " + contactName + "\n\n" +
                                    lastSalesHeader + "\n\n";
                else if (SelectedMeetingType.Trim() == "Meeting")
                    meeting_request_val = meeting_request_val + "Type : Cancelled Meeting  Company: " + contactCompanyname + "\n" +
                                    "Meeting time: " + meetingTime + " " + meetingFromTime + @"-" + meetingEndTime + "\n" +
                                    "Contact: " + contactName + "\n\n" +
                                    lastSalesHeader + "\n\n";
                else
                    meeting_request_val = meeting_request_val + "Type : Cancelled Task  Company: " + contactCompanyname + "\n" +
                                            "Meeting time: " + meetingTime + " " + meetingFromTime + @"-" + meetingEndTime + "\n" +
                                            "Contact: " + contactName + "\n\n" +
                                            lastSalesHeader + "\n\n";
            }

            return meeting_request_val;

        }

        /// <summary>
        /// Inserts an active meeting row and returns its new id as a string, or "" when the scalar
        /// comes back null. When data.Ppr is set, it then stores the related fields through
        /// UpdatePpr.
        /// </summary>
        public string AddMeeting(VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsData data)
        {
            // The column list and the values list are built in step. leadid and opportunity_id
            // each appear in both only when greater than 0, in the same order, so the columns and
            // values stay paired.
            string qry = "insert into meetings(userid,timedate,type,Active,";
            if (data.LeadID > 0)
                qry += "leadid,";
            if (data.OpportunityID > 0)
                qry += "opportunity_id,";
            qry += "apstatus,datecreated) values(";
            // User, lead and opportunity ids are integers written straight into the text. The time
            // and type go in as parameters.
            qry += data.UserID.ToString()+",";
            qry += "@timedate,";
            qry += "@type,";
            qry += @"'Y',";
            if (data.LeadID > 0)
                qry += data.LeadID.ToString() + ",";
            if (data.OpportunityID > 0)
                qry += data.OpportunityID.ToString() + ",";
            qry += @"'A',";
            qry += "GETDATE()";
            // The batch ends with select SCOPE_IDENTITY(), so ExecuteScalar returns the identity
            // created by this insert in this scope, not one created by a trigger.
            qry += @");select SCOPE_IDENTITY()";

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = conn;

            conn.Open();
            command.CommandText = qry;
            // The time is sent as the DateTime's current-culture string, and SQL Server converts
            // it to the column type using its own language settings.
            command.Parameters.AddWithValue("@timedate", data.MeetingTime.ToString());
            command.Parameters.AddWithValue("@type", (object)data.Type ?? "");
            object result = command.ExecuteScalar();
            conn.Close();

            if (result == null)
                return "";

            string meeting_id = result.ToString();

            // Ppr is saved only after the insert succeeds, because UpdatePpr needs the new meeting
            // id. TryParse turns the identity string (for example "57") into 57.
            if (data.Ppr != null)
            {
                int int_meeting_id = 0;
                Int32.TryParse(meeting_id, out int_meeting_id);
                // Each nullable price is copied as is, so a null field reaches UpdatePpr as null
                // and not as 0.
                decimal? CustomerAverageSale = null;
                if (data.Ppr.CustomerAverageSale != null)
                    CustomerAverageSale = data.Ppr.CustomerAverageSale;

                decimal? CustomerClosePrice = null;
                if (data.Ppr.CustomerClosePrice != null)
                    CustomerClosePrice = data.Ppr.CustomerClosePrice;

                decimal? CustomerLeadRequestQuote = null;
                if (data.Ppr.CustomerLeadRequestQuote != null)
                    CustomerLeadRequestQuote = data.Ppr.CustomerLeadRequestQuote;

                decimal? QuotePrice = null;
                if (data.Ppr.QuotePrice != null)
                    QuotePrice = data.Ppr.QuotePrice;

                bool Sold = data.Ppr.Sold;
                bool FollowUp = data.Ppr.FollowUp;
                string MainInterest = data.Ppr.MainInterest;
                int ResultID = data.Ppr.ResultID;


                UpdatePpr(int_meeting_id, Sold, FollowUp, MainInterest, CustomerAverageSale, CustomerClosePrice,
                      CustomerLeadRequestQuote, QuotePrice, ResultID);
            }

            return meeting_id;
        }

        /// <summary>
        /// Loads the meeting row through a data adapter, changes its fields, and writes it back
        /// with an UPDATE command generated by SqlCommandBuilder. The builder needs the selected
        /// columns to include the table's key. It then saves Ppr data for the same meeting id.
        /// </summary>
        public void UpdateMeeting(VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsData data, int meeting_id)
        {
            string qry = "select * from meetings where id = "+ meeting_id.ToString();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(new SqlCommand(qry, conn));
            DataSet sqlData = new DataSet();
            sqlAdap.Fill(sqlData, "meetings");
            SqlCommandBuilder sqlComBuilder = new SqlCommandBuilder(sqlAdap);

            // Rows[0] throws IndexOutOfRangeException when no meeting has this id, and nothing is
            // written in that case.
            DataRow dr = sqlData.Tables[0].Rows[0];
            dr["timedate"] = data.MeetingTime;
            dr["type"] = data.Type;
            dr["Active"] = "Y";
            // A lead or opportunity id of 0 or less leaves the stored value unchanged, so this
            // update cannot clear those links.
            if (data.LeadID > 0)
                dr["leadid"] = data.LeadID;
            if (data.OpportunityID > 0)
                dr["opportunity_id"] = data.OpportunityID;
            dr["meetingresid"] = data.Result;
            // After trimming and upper-casing, only "ACTIVE" maps to apstatus 'A'. Every other
            // status maps to 'C'. A null Status throws before the row is saved.
            if (data.Status.Trim().ToUpper() == "ACTIVE")
                dr["apstatus"] = "A";
            else
                dr["apstatus"] = "C";

            // Update sends only the changed row, using the command the builder generated from the
            // select.
            sqlAdap.Update(sqlData, "meetings");


            if (data.Ppr != null)
            {
                UpdatePpr(meeting_id, data.Ppr.Sold, data.Ppr.FollowUp, data.Ppr.MainInterest, data.Ppr.CustomerAverageSale, data.Ppr.CustomerClosePrice,
                          data.Ppr.CustomerLeadRequestQuote, data.Ppr.QuotePrice, data.Ppr.ResultID);
            }
        }

        /// <summary>
        /// Returns three counts for a rep in one round trip: distinct active clients whose sales
        /// header has stage 'S', the same for stage 'P', and active meetings from today on.
        /// </summary>
        public VELNOZO.CRM.Service.Contracts.DTO.WebQtyClientsData GetQTYClientsByRep(int rep_id)
        {
            string repparamclstr = " sh.assignedto = " + rep_id.ToString() + " ";
            string meetparam = " userid = " + rep_id.ToString()+" ";
            int yearnow = DateTime.Now.Year;
            int monthnow = DateTime.Now.Month;
            int datenow = DateTime.Now.Day;
            // dtnow is today at midnight, so every meeting earlier today still counts.
            DateTime dtnow = new DateTime(yearnow, monthnow, datenow);

            // The where clause tests sh columns, so rows without a sales header drop out and the
            // left join behaves like an inner join. Each union branch returns exactly one row.
            string qrytmp = @"select COUNT(distinct cd.id) As QTY from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
where @repparamclstr and sh.stage = 'S' and cd.clientStatus = 1

Union All

select COUNT(distinct cd.id) As QTY from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
where @repparamclstr and sh.stage = 'P' and cd.clientStatus = 1

Union All

select COUNT(*) as QTY from meetings where @meetparam and timedate >= '@datestr' and apstatus = 'A'";

            // The placeholders are plain text replaced before the query runs, not SQL parameters.
            // The date is written in the current culture's default DateTime format inside the
            // quotes, and SQL Server must be able to parse that text.
            string qry = qrytmp.Replace("@repparamclstr", repparamclstr).Replace("@meetparam", meetparam).Replace("@datestr", dtnow.Date.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(new SqlCommand(qry, conn));
            sqlAdap.Fill(dt);

            // Rows are read by position: the first count (stage 'S') goes to QLeads, the second
            // (stage 'P') to QClients, the third to QMeetings.
            return new VELNOZO.CRM.Service.Contracts.DTO.WebQtyClientsData
            {
                QClients = Convert.ToInt32(dt.Rows[1]["QTY"].ToString()),
                QLeads = Convert.ToInt32(dt.Rows[0]["QTY"].ToString()),
                QMeetings = Convert.ToInt32(dt.Rows[2]["QTY"].ToString()),
            };
        }

        /// <summary>
        /// Lists a lead's active meetings (apstatus 'A'), each with contact, user and result names
        /// from left joins. Missing joined rows give empty strings.
        /// </summary>
        public List<VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsDataByLeadID> GetActivitiesByLeadID(int lead_id)
        {
            string qry = @"select me.id, me.timedate, me.leadid,me.opportunity_id, cd.companyname, cd.contactname, cd.phone1, cd.city, me.userid, u.fname + ' ' + u.lname as FullName, 
u.shortname, me.type, me.apstatus, me.meetingresid, mer.Name as Result
from meetings me
left join contactdetails cd on cd.id = me.leadid
left join users u on u.id = me.userid
left join meetingsresult mer on mer.ID = me.meetingresid
where me.leadid = " + lead_id.ToString() + " and apstatus = 'A'";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(new SqlCommand(qry, conn));
            sqlAdap.Fill(dt);

            List<VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsDataByLeadID> ret = new List<VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsDataByLeadID>();
            for (int cnt = 0; cnt < dt.Rows.Count; cnt++)
            {

                VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsDataByLeadID meetData = new VELNOZO.CRM.Service.Contracts.DTO.WebMeetingsDataByLeadID();

                int itmp = 0;
                // itmp is reused for every integer column. TryParse sets it to 0 on failure, so a
                // null opportunity_id or userid becomes 0 and does not carry over the previous
                // column's value.
                Int32.TryParse(dt.Rows[cnt]["id"].ToString(), out itmp);
                meetData.ID = itmp;
                // Convert.ToDateTime parses the string form of the date back with the current
                // culture, which round-trips on the same machine.
                meetData.MeetingTime = Convert.ToDateTime(dt.Rows[cnt]["timedate"].ToString());
                Int32.TryParse(dt.Rows[cnt]["leadid"].ToString(), out itmp);
                meetData.LeadID = itmp;
                Int32.TryParse(dt.Rows[cnt]["opportunity_id"].ToString(), out itmp);
                meetData.OpportunityID = itmp;
                meetData.ContactName = dt.Rows[cnt]["companyname"].ToString();
                meetData.ContactName = dt.Rows[cnt]["contactname"].ToString();
                meetData.Phone = dt.Rows[cnt]["phone1"].ToString();
                meetData.City = dt.Rows[cnt]["city"].ToString();
                Int32.TryParse(dt.Rows[cnt]["userid"].ToString(), out itmp);
                meetData.UserID = itmp;
                meetData.UserName = dt.Rows[cnt]["FullName"].ToString();
                meetData.UserShortName = dt.Rows[cnt]["shortname"].ToString();
                meetData.Type = dt.Rows[cnt]["type"].ToString();
                meetData.Status = dt.Rows[cnt]["apstatus"].ToString();
                // Result is set only when meetingresid is not null. Otherwise the DTO keeps its
                // default value.
                if (dt.Rows[cnt]["meetingresid"].ToString().Trim() != String.Empty)
                    meetData.Result = Convert.ToInt32(dt.Rows[cnt]["meetingresid"].ToString());
                meetData.ResultSTR = dt.Rows[cnt]["Result"].ToString();

                ret.Add(meetData);
            }

            return ret;
        }

        /// <summary>
        /// Returns a lead's sales notes followed by its CSR notes. NoteType tells them apart, and
        /// CSR notes get opportunity id 0 because that table has no such column.
        /// </summary>
        public List<VELNOZO.CRM.Service.Contracts.DTO.WebNotesData> GetNotesByContactID(int lead_id)
        {
            string leadidstr = lead_id.ToString();
            string qry = @"select 'Sales Notes' as NoteType, sl.seq_id,sl.leadid,sl.opportunity_id,sl.loggedBy,sl.loggedDate,sl.Note,sl.Active, cd.companyname,  u.fname + ' ' +  u.lname as LoggedByName  from salenotes sl
left join users u on u.id = sl.loggedBy
left join contactdetails cd on cd.id = sl.leadid
where sl.leadid = @leadidstr
Union All
select 'CSR Notes' as NoteType, ls.seq_id,ls.leadid,0,ls.loggedBy,ls.loggedDate,ls.Note,ls.Active, cd.companyname, u.fname + u.lname as LoggedByName  from leadnotes ls
left join users u on u.id = ls.loggedBy
left join contactdetails cd on cd.id = ls.leadid
where ls.leadid = @leadidstr";
            // The placeholder appears twice and Replace substitutes both, so both union branches
            // filter on the same lead id.
            qry = qry.Replace("@leadidstr", leadidstr);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(new SqlCommand(qry, conn));
            sqlAdap.Fill(dt);

            List<VELNOZO.CRM.Service.Contracts.DTO.WebNotesData> ret = new List<VELNOZO.CRM.Service.Contracts.DTO.WebNotesData>();
            for (int cnt = 0; cnt < dt.Rows.Count; cnt++)
            {
                VELNOZO.CRM.Service.Contracts.DTO.WebNotesData noteData = new VELNOZO.CRM.Service.Contracts.DTO.WebNotesData();
                noteData.NoteType = dt.Rows[cnt]["NoteType"].ToString();
                // seq_id, leadid and loggedBy go through Convert.ToInt32 on their string form, so
                // a null in any of them throws a FormatException here.
                noteData.ID = Convert.ToInt32(dt.Rows[cnt]["seq_id"].ToString());
                int temp_opp_id = 0;
                Int32.TryParse(dt.Rows[cnt]["opportunity_id"].ToString(), out temp_opp_id);
                noteData.OpportunityID = temp_opp_id;
                noteData.LeadID = Convert.ToInt32(dt.Rows[cnt]["leadid"].ToString());
                noteData.LoggedID = Convert.ToInt32(dt.Rows[cnt]["loggedBy"].ToString());
                noteData.LoggedDate = Convert.ToDateTime(dt.Rows[cnt]["loggedDate"].ToString());
                noteData.Note = dt.Rows[cnt]["Note"].ToString();
                noteData.Active = dt.Rows[cnt]["Active"].ToString();
                noteData.LoggedByName = dt.Rows[cnt]["LoggedByName"].ToString();
                noteData.LeadName = dt.Rows[cnt]["companyname"].ToString();

                ret.Add(noteData);
            }

            return ret;
        }

        /// <summary>
        /// Returns the users row with this id, or null when none exists. generateEmailNotification
        /// reads its mdiversion column.
        /// </summary>
        public DataRow GetRepInfo(int rep_id)
        {
            string qry = "select * from users where id = "+rep_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(new SqlCommand(qry, conn));
            sqlAdap.Fill(dt);

            if (dt.Rows.Count == 0)
                return null;
            return dt.Rows[0];

        }

        /// <summary>
        /// Sets the password and stamps DatePswCreated with the database server's current date and
        /// time.
        /// </summary>
        public void updateUserPassword(int id, string password)
        {

            string strQueryFndCompany = "update users set DatePswCreated=GETDATE(),password=@password where id = " + id.ToString();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(strQueryFndCompany, conn);
            command.Parameters.AddWithValue("@password", (object)password ?? "");

            conn.Open();
            command.ExecuteNonQuery();
            conn.Close();
        }

        public void updateLastLogDateMobile(int id)
        {
            // Records the server time of the user's latest mobile login. The statement runs
            // through executeSql.
            string strQueryFndCompany = "update users set lastLogDateMobile=GETDATE() where id = " + id.ToString();

            executeSql(strQueryFndCompany);
        }

        /// <summary>
        /// Reads username, password and password creation date for one user, returning null when
        /// the id does not exist.
        /// </summary>
        public VELNOZO.CRM.Service.Contracts.DTO.PasswodData GetPasswodData(int id)
        {
            string qry = "select * from users where id = " + id.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(new SqlCommand(qry, conn));
            sqlAdap.Fill(dt);

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                VELNOZO.CRM.Service.Contracts.DTO.PasswodData ret = new VELNOZO.CRM.Service.Contracts.DTO.PasswodData();
                ret.UserName = dt.Rows[0]["username"].ToString();
                ret.Password = dt.Rows[0]["password"].ToString();
                string tmpDate = dt.Rows[0]["DatePswCreated"].ToString();
                // A null DatePswCreated becomes an empty string after ToString, which maps to a
                // null PswDate. Any other value is parsed with the current culture.
                if (tmpDate.Trim() == String.Empty)
                    ret.PswDate = null;
                else
                {
                    ret.PswDate = Convert.ToDateTime(tmpDate.Trim());
                }

                return ret;
            }

        }

        /// <summary>
        /// Sets the password and stamps DatePswCreated with today's local date at midnight, so the
        /// time of day is not kept.
        /// </summary>
        public void UpdatePassword(int id, string password)
        {
            DateTime dt = DateTime.Today;
            int yearnow = dt.Year;
            int monthnow = dt.Month;
            int datenow = dt.Day;
            DateTime dtnow = new DateTime(yearnow, monthnow, datenow);

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = conn;

            conn.Open();
            // In the custom format, "/" is replaced by the current culture's date separator, and
            // the resulting text is placed in quotes for SQL Server to convert.
            string qry = "Update users set password = @password, DatePswCreated = '" + dtnow.ToString("yyyy/MM/dd") + "' where id = " + id.ToString();
            command.CommandText = qry;
            command.Parameters.AddWithValue("@password", (object)password ?? "");
            command.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Collects sales orders for a user's clients, or for one client when client_id is not -1,
        /// within a year/month range. from and to are "year" or "year,month" strings.
        /// </summary>
        public List<VELNOZO.CRM.Service.Contracts.DTO.SOData> GetSalesOrders(int user_id, string pr_types = "", string from = "",
                                                                           string to = "", int client_id = -1)
        {
            List<VELNOZO.CRM.Service.Contracts.DTO.SOData> so_data = 
                new List<VELNOZO.CRM.Service.Contracts.DTO.SOData>();

            string frm_year = "";
            string frm_month = "";

            string to_year = "";
            string to_month = "";

            // Both empty means no limit: January 1990 through December 3000.
            if (from == "" && to == "")
            {
                frm_year = "1990";
                frm_month = "1";
                to_year = "3000";
                to_month = "12";
            }
            else
            {
                // A from value alone runs to December 3000. A year with no month starts in
                // January.
                if (from != String.Empty && to == String.Empty)
                {
                    List<string> splitF = from.Split(',').ToList();
                    if (splitF.Count == 1)
                    {
                        frm_year = splitF[0];
                        frm_month = "1";
                        to_year = "3000";
                        to_month = "12";
                    }
                    else
                    {
                        frm_year = splitF[0];
                        frm_month = splitF[1];
                        to_year = "3000";
                        to_month = "12";
                    }
                }
                // A to value alone starts at January 2000. A year with no month ends in December.
                if (from == String.Empty && to != String.Empty)
                {
                    List<string> splitT = to.Split(',').ToList();
                    if (splitT.Count == 1)
                    {
                        to_year = splitT[0];
                        to_month = "12";
                        frm_year = "2000";
                        frm_month = "1";
                    }
                    else
                    {
                        to_year = splitT[0];
                        to_month = splitT[1];
                        frm_year = "2000";
                        frm_month = "1";
                    }
                }
                if (from != String.Empty && to != String.Empty)
                {
                    List<string> splitF = from.Split(',').ToList();
                    List<string> splitT = to.Split(',').ToList();
                    //frm
                    if (splitF.Count == 1)
                    {
                        frm_year = splitF[0];
                        frm_month = "1";
                    }
                    else
                    {
                        frm_year = splitF[0];
                        frm_month = splitF[1];
                    }
                    //to
                    if (splitT.Count == 1)
                    {
                        to_year = splitT[0];
                        to_month = "12";
                    }
                    else
                    {
                        to_year = splitT[0];
                        to_month = splitT[1];
                    }
                    // When both sides carry a month, the smaller month always becomes frm_month
                    // and the larger to_month, whatever the years. For example, from "2020,9" and
                    // to "2021,3" give months 3 and 9. A non-numeric month throws a
                    // FormatException here.
                    if (splitF.Count == 2 && splitT.Count == 2)
                    {
                        if (Convert.ToInt32(splitF[1]) < Convert.ToInt32(splitT[1]))
                        {
                            frm_month = splitF[1];
                            to_month = splitT[1];
                        }
                        else if (Convert.ToInt32(splitF[1]) > Convert.ToInt32(splitT[1]))
                        {
                            frm_month = splitT[1];
                            to_month = splitF[1];
                        }
                        else
                        {
                            frm_month = splitF[1];
                            to_month = splitT[1];
                        }
                    }
                }
            }

            // GetOrdersClientsSimple decides which clients appear. Each client then gets its own
            // set of order lookups, all using the same range and product types.
            List<VELNOZO.CRM.Service.Contracts.DTO.SOClientData> clients_list = GetOrdersClientsSimple(user_id, client_id);

            for (int cnt = 0; cnt < clients_list.Count; cnt++)
            {
                var sodata = new VELNOZO.CRM.Service.Contracts.DTO.SOData();

                sodata.ClientData = clients_list[cnt];

                sodata.MagOrdersData = GetMagSales(clients_list[cnt].ID, user_id, frm_year, frm_month, to_year, to_month, pr_types);
                sodata.InsOrdersData = GetEnvSales(clients_list[cnt].ID, user_id, frm_year, frm_month, to_year, to_month, pr_types);
                // Orders from GetCovSales are appended to the list from GetEnvSales, so
                // InsOrdersData holds both.
                var covsodata = GetCovSales(clients_list[cnt].ID, user_id, frm_year, frm_month, to_year, to_month, pr_types);

                sodata.InsOrdersData.AddRange(covsodata);

                sodata.DigOrdersData = GetDigSales(clients_list[cnt].ID, user_id, frm_year, frm_month, to_year, to_month, pr_types);

                so_data.Add(sodata);
            }


            // A client with no orders in the range still appears, with whatever lists the lookups
            // returned.
            return so_data;
        }

        #endregion
    }
}
