/*
 * Builds the lead and client lists behind the CRM screens. Each method calls a list-returning
 * method on the shared database member, filters the rows in memory, projects them into DTOs and
 * sorts them. The paged lead lists each have a row-count twin that applies the same search filter
 * over the same source. A caller takes one page with skip and take and uses the count to size the
 * pager, so the two filters in each pair must stay identical or counts and pages disagree. Both
 * members of each pair lock LockObject for the whole query, so only one runs at a time among
 * callers sharing that object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Entities = VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Services
{
    public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
    {
        /// <summary>
        /// Returns every client row for the given stage whose city contains the given text, newest
        /// logged first, as ClientDetailsDto objects typed as object; it runs without taking
        /// LockObject.
        /// </summary>
        public IEnumerable<object> GetClientListByCity(string city, string stageValue)
        {

            // The rows are materialized before filtering, so the city match is an ordinal,
            // case-sensitive Contains done in memory: "ton" matches "Kingston" but not
            // "TONBRIDGE", and a null city argument makes Contains throw once any row has a city.
            // A null category group becomes 0. A null status becomes "Active", while any other
            // status id is looked up per row in clientstatus1, so every such id needs a row there
            // for statusName to be read. Rows with no datelogged sort last.
            return database.GetClientListSP(stageValue)
                .ToList()
                .Where(cd => cd.city != null && cd.city.Contains(city))
                .Select(cd => new ClientDetailsDto
                {
                    artNotes = cd.artNotes,
                    categorygroupid = cd.categorygroupid.HasValue == false ? 0 : cd.categorygroupid.Value,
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
                    clientStatus = cd.clientStatus == null ? "Active" : database.clientstatus1.FirstOrDefault(p => p.statusId == cd.clientStatus).statusName,
                    leadsourcedisplay = cd.leadsource,
                    rep = cd.shortname,
                    category = cd.category

                })
                .OrderByDescending(x => x.datelogged).ToList();
        }

        /// <summary>
        /// Returns one page of leads awaiting assignment, matched case-insensitively against
        /// company name, contact name or city and sorted by company name.
        /// </summary>
        public IEnumerable<ContactDetailDto> GetLeadsToBeAssigned(int skip, int take, string searchString)
        {
            // Held until the final ToList finishes, so the whole query and projection run while
            // other callers locking LockObject wait.
            lock (LockObject)
            {
                // A null search becomes empty, and IndexOf of an empty string returns 0. Every row
                // with at least one of the three fields non-null therefore passes, and a row whose
                // company, contact and city are all null never appears.
                if (searchString == null)
                    searchString = "";
                // Because && binds tighter than ||, each null check guards only its own field.
                // Null category, lead source, area and logged-by become 0, and null dates become
                // DateTime's default, so the DTO holds no nullable values. The full sorted list is
                // built before Skip and Take; with skip 20 and take 10 the caller gets the 21st to
                // 30th lead, and fewer or none when the list is shorter.
                return database.GetLeadsToBeAssigned()
                .Where(cd => cd.companyname != null && cd.companyname.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        cd.contactname != null && cd.contactname.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        cd.city != null && cd.city.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(cd => new ContactDetailDto
                {
                    ArtNotes = cd.artNotes,
                    Categorygroupid = cd.categorygroupid != null ? cd.categorygroupid.Value : 0,
                    Clientdate = cd.clientdate != null ? cd.clientdate.Value : new System.DateTime(),
                    Artemail = cd.artemail,
                    Artphone = cd.artphone,
                    Artname = cd.artname,
                    Callinsourceid = cd.callinsourceid,
                    Email2 = cd.email2,
                    Website = cd.website,
                    Active = cd.active,
                    ArchiveId = cd.archive_id,
                    Submit = cd.submit,
                    Meetingdatetime = cd.meetingdatetime != null ? cd.meetingdatetime.Value : new System.DateTime(),

                    Leadsource = cd.leadsource != null ? cd.leadsource.Value : 0,

                    Area = cd.area != null ? cd.area.Value : 0,
                    Email = cd.email,
                    Fax = cd.fax,
                    Phone2 = cd.phone2,
                    Phone1 = cd.phone1,
                    Postalcode = cd.postalcode,
                    Province = cd.province,
                    City = cd.city,
                    Address = cd.address,
                    Contactname = cd.contactname,
                    Companyname = cd.companyname,
                    Datelogged = cd.datelogged != null ? cd.datelogged.Value : new System.DateTime(),
                    Loggedby = cd.loggedby != null ? cd.loggedby.Value : 0,
                    Id = cd.id,
                    Leadsourcedisplay = cd.leadsource.GetValueOrDefault(),
                    Rep = cd.shortname,
                    CallInDisp = cd.display
                })
                .OrderBy(x => x.Companyname).ToList().Skip(skip).Take(take)
                .ToList();
            }
        }

        /// <summary>
        /// Counts the leads GetLeadsToBeAssigned would return for the same search before paging,
        /// for sizing the pager.
        /// </summary>
        public int GetLeadsToBeAssignedRowCount(string searchString)
        {
            if (searchString == null)
                searchString = "";

            lock (LockObject)
            {

                // Uses the same three-field filter as GetLeadsToBeAssigned; the projection into an
                // anonymous type does not change the count, so only the Where clause decides the
                // result.
                return database.GetLeadsToBeAssigned().ToList()
                .Where(cd => cd.companyname != null && cd.companyname.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        cd.contactname != null && cd.contactname.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0 ||
                        cd.city != null && cd.city.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(cd => new
                {
                    artNotes = cd.artNotes,
                    categorygroupid = cd.categorygroupid,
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
                    leadsourcedisplay = cd.leadsource,
                    rep = cd.shortname,
                    CallInDisp = cd.display
                }).Count();
            }
        }

        /// <summary>
        /// Returns the contact details logged by the given user with the given submit value,
        /// through the generic specification query on service rather than the database member, and
        /// without taking LockObject.
        /// </summary>
        public IEnumerable<contactdetail> GetLeadsByUserIdandSubmit(int? loggedBy, string submit)
        {
            return service.GetBySpecification<contactdetail, int>(p => p.loggedby == loggedBy && p.submit == submit);
        }

        /// <summary>
        /// Returns one page of the user's leads at the given stage, newest logged first, matching
        /// the search text case-insensitively against province, city, address, contact name or
        /// company name.
        /// </summary>
        public IEnumerable<ContactDetailDto> GetLeads(int userId, string stage, int skip, int take, string searchText)
        {
            lock (LockObject)
            {
                // Turning null into empty makes the IsNullOrEmpty term true, so an absent search
                // returns every lead, including ones whose five searched fields are all null.
                if (searchText == null)
                    searchText = "";
                // The conditional operator has the lowest precedence here, so the whole || chain
                // is its condition and the filter equals a plain OR of the six terms. Nulls become
                // 0 or DateTime's default as in GetLeadsToBeAssigned, so a lead with no datelogged
                // sorts after all dated ones. Sorting and ToList happen before Skip and Take, so
                // pages follow the full date order; skip 0 and take 25 give the 25 newest matches.
                return database.GetMyLeads(userId, stage)
                .Where(cd => cd.province != null && cd.province.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.city != null && cd.city.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.address != null && cd.address.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.contactname != null && cd.contactname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.companyname != null && cd.companyname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            string.IsNullOrEmpty(searchText) ? true : false)
                .Select(cd => new ContactDetailDto
                {
                    ArtNotes = cd.artNotes,
                    Categorygroupid = cd.categorygroupid != null ? cd.categorygroupid.Value : 0,
                    Clientdate = cd.clientdate != null ? cd.clientdate.Value : new System.DateTime(),
                    Artemail = cd.artemail,
                    Artphone = cd.artphone,
                    Artname = cd.artname,
                    Callinsourceid = cd.callinsourceid,
                    Email2 = cd.email2,
                    Website = cd.website,
                    Active = cd.active,
                    ArchiveId = cd.archive_id,
                    Submit = cd.submit,
                    Meetingdatetime = cd.meetingdatetime != null ? cd.meetingdatetime.Value : new System.DateTime(),
                    Leadsource = cd.leadsource != null ? cd.leadsource.Value : 0,
                    Area = cd.area != null ? cd.area.Value : 0,
                    Email = cd.email,
                    Fax = cd.fax,
                    Phone2 = cd.phone2,
                    Phone1 = cd.phone1,
                    Postalcode = cd.postalcode,
                    Province = cd.province,
                    City = cd.city,
                    Address = cd.address,
                    Contactname = cd.contactname,
                    Companyname = cd.companyname,
                    Display = cd.display,
                    Datelogged = cd.datelogged != null ? cd.datelogged.Value : new System.DateTime(),
                    Loggedby = cd.loggedby != null ? cd.loggedby.Value : 0,
                    Id = cd.id,
                    CallInDisp = cd.display,
                    Leadsourcedisplay = cd.leadsource.GetValueOrDefault()
                })
                .OrderByDescending(x => x.Datelogged).ToList().Skip(skip).Take(take)
                .ToList();
            }
        }



        /// <summary>
        /// Returns one page of the stage's client list restricted to rows logged by the given user.
        /// </summary>
        public IEnumerable<ClientDetailsDto> GetLeadsLoggedBy(string stageValue, int userId, int skip, int take, int col)
        {
            // GetClientListByStage is asked for every row (skip 0, take int.MaxValue, no search
            // text) so that the user filter runs before paging; paging first would lose the user's
            // rows lying outside that first page. col is passed through unchanged.
            return GetClientListByStage(stageValue, 0, int.MaxValue, "", col).Where(cd => cd.loggedby == userId).Skip(skip).Take(take).ToList();
        }

        /// <summary>
        /// Counts the leads GetLeads would return for the same user, stage and search text before
        /// paging.
        /// </summary>
        public int GetLeadsRowCount(int userId, string stage, int skip, int take, string searchText)
        {
            if (searchText == null)
                searchText = "";
            lock (LockObject)
            {
                // The Where clause must match the one in GetLeads, including the IsNullOrEmpty
                // term, so that the count equals the number of rows GetLeads can page through; the
                // anonymous projection does not affect the result.
                return database.GetMyLeads(userId, stage).ToList()
                .Where(cd => cd.province != null && cd.province.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.city != null && cd.city.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.address != null && cd.address.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.contactname != null && cd.contactname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            cd.companyname != null && cd.companyname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 ||
                            string.IsNullOrEmpty(searchText) ? true : false)
                .Select(cd => new
                {
                    artNotes = cd.artNotes,
                    categorygroupid = cd.categorygroupid,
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
                    leadsourcedisplay = cd.leadsource
                }).Count();
            }
        }
    }
}
