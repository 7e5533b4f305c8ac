/*
 * Returns one sorted, filtered page of client rows for a stage, shaped as ClientDetailsDto
 * objects. Rows from GetClientListSP are kept when the search text occurs, ignoring case, in the
 * company name, contact name or city. Each kept row is mapped to a DTO, sorted by the column code
 * col, then cut to the requested page. For stage "P" only, each row on the page then gets its
 * last-activity text from SQLUtils.
 */
using VELNOZO.CRM.Domain;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System.Data.Entity;


namespace VELNOZO.CRM.Services
{
    public partial class DomainModelService : IDomainModelService
  {
        public IEnumerable<ClientDetailsDto> GetClientListByStage(string stageValue, int skip, int take, string searchText,int col)
    {
      // A null field never matches, so a row passes only if at least one of the three fields is
      // non-null and contains searchText. The mapping is deferred, so the clientstatus1 lookup for
      // each row runs when the sort below enumerates it.
      IEnumerable<ClientDetailsDto> ret = database.GetClientListSP(stageValue).Where(cd=>(cd.companyname != null && cd.companyname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) || (cd.contactname != null && cd.contactname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) || (cd.city != null && cd.city.IndexOf(searchText,StringComparison.OrdinalIgnoreCase)>=0)).Select(cd => new ClientDetailsDto
      {
        artNotes = cd.artNotes,
        categorygroupid = !cd.categorygroupid.HasValue ? 0 : cd.categorygroupid.Value,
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
          clientStatus = cd.clientStatus == null ? "Active" : database.clientstatus1.Where(p => p.statusId == cd.clientStatus).FirstOrDefault().statusName,
          leadsourcedisplay = cd.leadsource,
          rep = cd.shortname,
          category = cd.category,
          CallInDisp = cd.display,

          LastActivity = ""

      });
      // Column codes 0 to 13 choose the sort key; codes 0 and any unknown value both sort by
      // company name. Every branch sorts the whole filtered set before paging, so skip counts rows
      // in sorted order: skip 20, take 10 yields sorted rows 21 to 30.
      if (col == 0)
      {
        // The first ToList pulls every filtered row into memory, so Skip and Take page that list
        // rather than the stored procedure's results.
        ret = ret.OrderBy(x => x.companyname).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 1)
      {
        ret = ret.OrderBy(x => x.contactname).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 2)
      {
        ret = ret.OrderBy(x => x.datelogged).ToList().Skip(skip).Take(take).ToList();
      }
      else if (col == 3)
      {
        ret = ret.OrderBy(x => x.clientStatus).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 4)
      {
        ret = ret.OrderBy(x => x.address).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 5)
      {
        ret = ret.OrderBy(x => x.city).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 6)
      {
        ret = ret.OrderBy(x => x.province).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 7)
      {
        ret = ret.OrderBy(x => x.postalcode).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 8)
      {
        ret = ret.OrderBy(x => x.phone1).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 9)
      {
        ret = ret.OrderBy(x => x.phone2).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 10)
      {
        ret = ret.OrderBy(x => x.fax).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 11)
      {
        ret = ret.OrderBy(x => x.email).ToList().Skip(skip).Take(take).ToList();
      }
      else  if (col == 12)
      {
            ret = ret.OrderBy(x => x.rep).ToList().Skip(skip).Take(take).ToList();
      }
        else if (col == 13)
        {
            ret = ret.OrderBy(x => x.category).ToList().Skip(skip).Take(take).ToList();
        }
        else
      {
        ret = ret.OrderBy(x => x.companyname).ToList().Skip(skip).Take(take).ToList();
      }
      // Only stage "P" fills LastActivity; for other stages it stays the empty string set in the
      // mapping.
      if (stageValue.ToUpper() == "P")
        {
            // SQLUtils is built from the adapter connection string held by this service.
            SQLUtils sQLUtils = new SQLUtils(m_conn_str_for_adapter);

            // The loop covers only the rows on the current page, so it makes at most take lookups.
            foreach (ClientDetailsDto client in ret.ToList())
            {
                int clientId = client.id;
                string strLastActive = sQLUtils.GetAbsValueOfLastActivity(clientId);
                // The page was already materialized, so this change is seen through the ret that
                // is returned.
                client.LastActivity = strLastActive;
            }
        }
      return ret.ToList();
    }

    }
}
