/*
 * Reads and writes client statuses, lead and sale notes, meetings and contacts for the CRM, using
 * an Entity Framework context (database), a generic repository (service) and, for tax, a typed
 * dataset adapter. Every meeting query builds a filtered IQueryable and passes it to
 * GetMeetingDtos, which joins the lead's contact, sorts newest first, materializes the list and
 * converts times from UTC to local. Write methods stage changes and then call Save, SaveChanges or
 * the repository commit. Notes are replaced by deleting the old row and adding a new one before a
 * single Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Domain.Production;
using VELNOZO.CRM.Domain.ProductionTableAdapters;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Services
{
    public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
    {
        public IEnumerable<clientstatus> GetAllClientStatus()
        {
            // Returns every clientstatus row through the repository, keyed by Int32.
            return service.GetAllEntities<clientstatus, Int32>();
        }

        // Get Tax for a sale
        public String GetTaxDetail(int salesId)
        {
            // The adapter runs on a new connection built from m_conn_str_for_adapter instead of
            // its default connection.
            var taxAdapter = new releasescheduleTableAdapter
            {
                Connection = new SqlConnection(m_conn_str_for_adapter)
            };
            var taxDetail = new releasescheduleDataTable();

            //Fill taxDetal Table by calling Sp method of fill
            taxAdapter.Fill(taxDetail, salesId);

            // Only the first column of the first row is returned; no rows gives String.Empty, and
            // a DBNull cell also yields an empty string through ToString.
            return taxDetail.Rows.Count > 0 ? taxDetail[0][0].ToString() : String.Empty;
        }

        public void AddLeadNote(leadnote note)
        {
            // The note is staged on the context and written by the Save call that follows, so
            // callers need no separate commit.
            database.leadnotes.AddObject(note);

            Save();
        }

        public void AddSaleNote(salenote note)
        {
            database.salenotes.AddObject(note);

            Save();
        }

        /// <summary>
        ///      Delete old note, because column note_id is the primary key.
        ///      Insert new note.
        /// </summary>
        /// <param name="old_note"></param>
        /// <param name="new_note"></param>
        public void UpdateLeadNote1(leadnote old_note, leadnote new_note)
        {
            // The old note goes through the repository and the new one is staged on the context;
            // the one Save below writes the insert.
            service.Delete<leadnote, int>(old_note);
            database.leadnotes.AddObject(new_note);

            Save();
        }

        public void UpdateSaleNote1(salenote old_note, salenote new_note)
        {
            service.Delete<salenote, int>(old_note);
            database.salenotes.AddObject(new_note);

            Save();
        }

        public salenote GetSaleNoteById(int note_id)
        {
            // Looks the note up by its integer key through the repository.
            return service.GetEntityById<salenote, int>(note_id);
        }

        public IEnumerable<MeetingDto> GetMeetingsByLeadId(int leadId)
        {
            return GetMeetingDtos(database.meetings.Where(m => m.leadid == leadId));
        }

        public IEnumerable<MeetingDto> GetMeetingDetails(DateTime startDate, DateTime endDate)
        {
            // Both bounds are inclusive and are compared with the stored timedate values, which
            // GetMeetingDtos later treats as UTC, so the bounds should be UTC too.
            return GetMeetingDtos(database.meetings.Where(m => m.timedate >= startDate && m.timedate <= endDate));
        }

        public IEnumerable<MeetingDto> GetMeetingDetailsByUser(DateTime startDate, DateTime endDate, int? userId)
        {
            return GetMeetingDtos(database.meetings.Where(m => m.timedate >= startDate && m.timedate <= endDate && m.userid == userId));
        }

        /// <summary>Meetings of the leads that user <paramref name="id"/> logged (telemarketing).</summary>
        public IEnumerable<MeetingDto> GetMeetingDetailsForLeads(DateTime startDate, DateTime endDate, int id)
        {
            // Filters through the meeting's contactdetail, matching the user who logged the lead
            // rather than the meeting's own user.
            return GetMeetingDtos(database.meetings.Where(m => m.timedate >= startDate && m.timedate <= endDate && m.contactdetail.loggedby == id));
        }

        private IEnumerable<MeetingDto> GetMeetingDtos(IQueryable<meeting> meetings)
        {
            // The inner join drops meetings whose leadid has no matching contact. Null leadid and
            // loggedby become 0, null meetingresid and probability become -1, and a missing user
            // gives empty ShortName and FullName. ToList runs the query so the loop below edits
            // objects in memory.
            var rss = (from m in meetings
                       join contact in database.contactdetails on m.leadid equals contact.id
                       select new MeetingDto
                       {
                           //defding on requireed properties and sorting in the latest order by time.
                           MeetingId = m.id,
                           LeadId = m.leadid ?? 0,
                           TimeDate = m.timedate,

                           Type = m.type,
                           SelectedRep = m.user,
                           CompanyName = contact.companyname,
                           Contactname = contact.contactname,
                           Phone = contact.phone1,
                           City = contact.city,
                           ShortName = m.user == null ? string.Empty : m.user.shortname,
                           FullName = m.user == null ? string.Empty : m.user.fname + " " + m.user.lname,
                           LoggedBy = contact.loggedby ?? 0,
                           AppStatus = m.apstatus,
                           Active = m.active,
                           MeetingResID = m.meetingresid == null ? -1 : (int)m.meetingresid,
                           Probability = m.probability == null ? -1 : (int)m.probability
                       })
                .OrderByDescending(x => x.TimeDate).ToList();

            foreach (var rr in rss)
            {
                // Stored times are read as UTC and shifted to local time; for example 15:00
                // becomes 10:00 on a machine at UTC-5. Sorting was done before this step, on the
                // stored values.
                rr.TimeDate = TimeZoneInfo.ConvertTimeFromUtc(rr.TimeDate, TimeZoneInfo.Local);
            }

            return rss;
        }

        public IEnumerable<meeting> GetMeetingsEnityByLeadId(int leadId)
        {
            // The query is deferred, so it runs against the context only when the caller
            // enumerates it.
            return database.meetings.Where(m => m.leadid == leadId);
        }

        public IEnumerable<meeting> GetMeetingsEnityById1(int Id)
        {
            return database.meetings.Where(m => m.id == Id);
        }

        public void DeleteMeeting(meeting meetingEntity)
        {
            // DeleteObject marks the entity for deletion on this context, which needs it to be
            // tracked there, and Save writes the delete.
            database.DeleteObject(meetingEntity);

            Save();
        }

        public bool UpdateMeetingDetails(int repid, int leadid)
        {
            // Takes the first meeting of the lead whose userid is 0 and assigns it to repid;
            // returns false if none exists.
            var meetingInfo =
                service.GetBySpecification<meeting, int>(p => p.leadid == leadid && p.userid == 0).FirstOrDefault();

            if (meetingInfo != null)
            {
                meetingInfo.userid = repid;
                // The repository commit is followed by SaveChanges on the context, which accepts
                // the tracked changes after saving.
                service.CommitChangesToDataBase();
                database.SaveChanges(SaveOptions.AcceptAllChangesAfterSave);
                return true;
            }

            return false;
        }

        public int AddNewContact(contactdetail contact, out string reason)
        {
            reason = "";
            // The new id is the current highest id plus one, for example 41 gives 42, so an empty
            // table cannot produce an id and returns 0.
            var contactRow = database.contactdetails.OrderByDescending(u => u.id).FirstOrDefault();
            if (contactRow == null)
            {
                reason = "max contactdetails id not found";
                return 0;
            }


            int newIdVal = contactRow.id + 1;
            // The id is set explicitly before insert so that the caller can use contact.id at
            // once, for example to link a new meeting.
            contact.id = newIdVal; // needed to force foreign key on creation of meeting
            try
            {
                database.AddTocontactdetails(contact);
                database.SaveChanges();
            }
            catch (Exception ex)
            {
                // Return codes are 0 when no id could be found, -1 when the insert failed (reason
                // holds the message and stack trace), and 1 on success.
                reason = ex.Message + " | " + ex.StackTrace;
                return -1;
            }

            return 1;
        }

        public void SubmitContact(int contactId)
        {
            // An unknown contactId is ignored without error; otherwise submit is set to "Y" and
            // saved at once.
            contactdetail existingContact = database.contactdetails.FirstOrDefault(p => p.id == contactId);

            if (existingContact != null)
            {
                existingContact.submit = "Y";
                database.SaveChanges(SaveOptions.AcceptAllChangesAfterSave);
            }
        }
        public void UnSubmitContact(int contactId)
        {
            // Mirrors SubmitContact, setting submit back to "N"; an unknown id changes nothing.
            contactdetail existingContact = database.contactdetails.FirstOrDefault(p => p.id == contactId);

            if (existingContact != null)
            {
                existingContact.submit = "N";
                database.SaveChanges(SaveOptions.AcceptAllChangesAfterSave);
            }
        }


        public int GetClientListByStageRowCount(string stageValue, string searchText)
        {
            // The stored procedure's rows are materialized by ToList, then filtered in memory with
            // case-sensitive Contains on company, contact name or city; a null searchText throws
            // and an empty one matches every row with any of those fields set. Each row's status
            // name is looked up by a separate query, a null status shows as Active, and a status
            // id with no clientstatus1 row throws when statusName is read. The count is taken
            // after Distinct.
            return database.GetClientListSP(stageValue).ToList().Where(cd => (cd.companyname != null && cd.companyname.Contains(searchText)) ||
                                                                             (cd.contactname != null && cd.contactname.Contains(searchText)) ||
                                                                             (cd.city != null && cd.city.Contains(searchText))
                ).Select(cd =>
                    new ClientDetailsDto
                    {
                        artNotes = cd.artNotes,
                        categorygroupid = cd.categorygroupid == null ? 0 : (int)cd.categorygroupid,
                        clientdate = cd.clientdate,
                        artemail = cd.artemail,
                        artphone = cd.artphone,
                        artname = cd.artname,
                        callinsourceid = cd.callinsourceid,
                        email2 = cd.email2,
                        website = cd.website,
                        active = cd.active,
                        archive_id = cd.archive_id,
                        submit = cd.submit,
                        meetingdatetime = cd.meetingdatetime,
                        leadsource = cd.leadsource,
                        area = cd.area,
                        email = cd.email,
                        fax = cd.fax,
                        phone2 = cd.phone2,
                        phone1 = cd.phone1,
                        postalcode = cd.postalcode,
                        province = cd.province,
                        city = cd.city,
                        address = cd.address,
                        contactname = cd.contactname,
                        companyname = cd.companyname,
                        datelogged = cd.datelogged,
                        loggedby = cd.loggedby,
                        id = cd.id,
                        clientStatusId = cd.clientStatus,


                        clientStatus = cd.clientStatus == null
                            ? "Active"
                            : database.clientstatus1.Where(p => p.statusId == cd.clientStatus).FirstOrDefault()
                                .statusName,
                        leadsourcedisplay = cd.leadsource,
                        rep = cd.shortname,
                        category = cd.category,
                        CallInDisp = cd.display
                    }
                ).Distinct().Count();
        }
    }
}
