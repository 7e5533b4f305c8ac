/*
 * Turns client rows from the stage-specific stored procedure GetClientListSP into ClientDetailsDto
 * records for client list screens. Each method loads the whole result for one stage into memory,
 * filters it with LINQ and maps every row the same way. In that mapping the status name comes from
 * database.clientstatus1, and a row without a status shows "Active". The paged method combines
 * status and active-flag filters, a case-insensitive text search, column sorting and, for stage P,
 * a last-activity lookup for each row through SQLUtils. The two name lookups use case-sensitive
 * substring matching and return every match, newest logged first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Services
{
    public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
    {
        /// <summary>
        /// Returns one sorted page of the stage's clients that pass the status filter and contain
        /// searchText in the company name, contact name or city. col picks the sort column and
        /// skip/take pick the page. A null statusIds or searchText throws once the filters run.
        /// </summary>
        public IEnumerable<ClientDetailsDto> GetClientListByStageAndStatus(string stageValue, int skip, int take,
           string searchText, List<int> statusIds,int col)
        {
            // Every row for the stage is fetched, so all filtering, sorting and paging below
            // happen in memory.
            var alldata = database.GetClientListSP(stageValue).ToList();
            // A row whose clientStatus is null never equals a requested id, so it can only come in
            // through the active-flag step below.
            var data = alldata.Where(p => statusIds.Any(x => x == p.clientStatus)).ToList();

            // Ids 1 and 2 also act as active-flag selectors, whatever a row's clientStatus is. For
            // example, statusIds [1, 5] keeps rows with status 1 or 5, plus every row whose active
            // is "Y".
            if (statusIds.Any(x => x == 1) && statusIds.Any(x => x == 2))
            {
                var status = alldata.Where(p => p.active == "Y" || p.active=="N").ToList();
                if (status.Any())
                {
                    data.AddRange(status);
                }
            }
            else if (statusIds.Any(x => x == 1))
            {
                var status = alldata.Where(p => p.active == "Y").ToList();
                if (status.Any())
                {
                    data.AddRange(status);
                }
            }
            else if (statusIds.Any(x => x == 2))
            {
                var status = alldata.Where(p => p.active == "N").ToList();
                if (status.Any())
                {
                    data.AddRange(status);
                }

            }


            // A row can be picked up both by its clientStatus and by its active flag; Distinct
            // drops the repeat so it is listed once.
            data = data.Distinct().ToList();
            // Matching is ordinal and ignores case, and null fields are skipped rather than
            // searched. The Select is lazy, so the projection and its status-name lookups run only
            // when a sort branch below calls ToList.
            var resultIEnum = data.Where(cd => (
                (cd.companyname != null && cd.companyname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) ||
                (cd.contactname != null && cd.contactname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) ||
                (cd.city != null && cd.city.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
            )).Select(cd => new ClientDetailsDto
            {
                artNotes = cd.artNotes,
                categorygroupid = cd.categorygroupid == null ? 0 : cd.categorygroupid.Value,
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
                category = cd.category,
                CallInDisp=cd.display,
                LastActivity=""
            });
            // Values 0 to 13 pick a sort column; any other value falls to the final branch, which
            // sorts by company name like 0. ToList comes before Skip so the page is cut from fixed
            // DTO instances. Without it, each later enumeration would rerun the projection,
            // building new objects that lose the LastActivity values set below. For example, skip
            // 20 and take 10 give the 21st to 30th rows in sorted order.
            if (col == 0)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.companyname)
                    .ToList().Skip(skip).Take(take);

            }
            else if (col == 1)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.contactname)
                   .ToList().Skip(skip).Take(take);
            }
            else if (col == 2)
            {
                // Ascending order puts the oldest logged clients first.
                resultIEnum = resultIEnum.OrderBy(x => x.datelogged)
                    .ToList().Skip(skip).Take(take);

            }
            else if (col == 3)
            {
                // Sorts by the resolved status name, not the numeric id, so rows without a status
                // sort under "Active".
                resultIEnum = resultIEnum.OrderBy(x => x.clientStatus)
                    .ToList().Skip(skip).Take(take);
            }
            else if (col == 4)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.address)
                    .ToList().Skip(skip).Take(take);
            }
            else if (col == 5)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.city)
                     .ToList().Skip(skip).Take(take);
            }
            else if (col == 6)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.province)
                   .ToList().Skip(skip).Take(take);
            }
            else if (col == 7)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.postalcode)
                     .ToList().Skip(skip).Take(take);
            }
            else if (col == 8)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.phone1)
                   .ToList().Skip(skip).Take(take);
            }
            else if (col == 9)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.phone2)
                      .ToList().Skip(skip).Take(take);
            }
            else if (col == 10)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.fax)
                   .ToList().Skip(skip).Take(take);
            }
            else if (col == 11)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.email)
                     .ToList().Skip(skip).Take(take);
            }
            else if (col == 12)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.rep)
                  .ToList().Skip(skip).Take(take);
            }
            else if (col == 13)
            {
                resultIEnum = resultIEnum.OrderBy(x => x.category)
                     .ToList().Skip(skip).Take(take);
            }
            else
            {
                // Fallback for an unknown col value, the same order as col 0.
                resultIEnum = resultIEnum.OrderBy(x => x.companyname)
                     .ToList().Skip(skip).Take(take);
            }

            // The stage check ignores case, so "p" also triggers the lookups. Other stages keep
            // the empty LastActivity set in the projection.
            if (stageValue.ToUpper() == "P")
            {
                SQLUtils _sqlUtils = new SQLUtils(m_conn_str_for_adapter);
                // These are the same page objects that resultIEnum yields, so the values set here
                // show up in the returned list.
                var items = resultIEnum.ToList();
                foreach (var item in items)
                {
                    // One call per item on the page, not per matching row, so the cost grows with
                    // take.
                    var LastActivity = _sqlUtils.GetAbsValueOfLastActivity(item.id);
                    item.LastActivity = LastActivity;
                }

            }
            // Copies the page into a new list; the DTOs are still the instances updated above.
            return resultIEnum.ToList();
        }
        /// <summary>
        /// Returns every client of the stage whose company name contains company, newest datelogged
        /// first. There is no status filter and no paging. CallInDisp and LastActivity are not set
        /// in this mapping.
        /// </summary>
        public IEnumerable<object> GetClientListByCompanyName(string company, string stageValue)
        {

            var data = database.GetClientListSP(stageValue).ToList();

            // string.Contains is ordinal and case-sensitive, unlike the case-insensitive search in
            // the paged method. Rows with a null company name are skipped before Contains runs.
            var result = data.Where(cd => (
                (cd.companyname != null && cd.companyname.Contains(company))
                )).Select(cd => new ClientDetailsDto
                {
                    artNotes = cd.artNotes,
                    categorygroupid = cd.categorygroupid == null ? 0 : cd.categorygroupid.Value,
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
                }).OrderByDescending(x => x.datelogged).ToList();

            // The list holds ClientDetailsDto instances typed as object, so callers must cast to
            // read fields.
            return result;
        }



        /// <summary>
        /// Same as the company-name lookup, but matches on contact name. It returns all matches for
        /// the stage, newest logged first, without status filter, paging or LastActivity.
        /// </summary>
        public IEnumerable<object> GetClientListByContactName(string contactName, string stageValue)
        {

            var data = database.GetClientListSP(stageValue).ToList();

            // Matching is case-sensitive ordinal substring search, and rows with a null contact
            // name never match. A null contactName throws only when some row has a non-null
            // contact name, because the null check comes first.
            var result =
                data.Where(cd => (cd.contactname != null && cd.contactname.Contains(contactName))).Select(cd =>
                    new ClientDetailsDto
                    {
                        artNotes = cd.artNotes,
                        categorygroupid = cd.categorygroupid == null ? 0 : cd.categorygroupid.Value,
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
                        clientStatus = cd.clientStatus == null ? "Active" :
                            database.clientstatus1.FirstOrDefault(p => p.statusId == cd.clientStatus).statusName,
                        leadsourcedisplay = cd.leadsource,
                        rep = cd.shortname,
                        category = cd.category
                    }).OrderByDescending(x => x.datelogged).ToList();

            return result;
        }

    }
}
