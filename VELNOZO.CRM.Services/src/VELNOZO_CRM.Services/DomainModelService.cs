/*
 * Reads and writes CRM client, sales, lead-note, lookup and production data through three paths:
 * the `database` context's mapped functions and entity sets, the generic `service` repository, and
 * ADO.NET table adapters or `SQLUtils` objects built on `m_conn_str_for_adapter`. Client and
 * sales-detail lists are loaded in full, then filtered, projected and sorted in memory, and each
 * row is enriched with its own `SQLUtils` queries. Add and update methods on the context only
 * stage changes. Those changes reach the database when `SaveToRespository`, `UpdateLeadNote` or
 * `Save` runs. The production date updates go straight through `productionUpdateTableAdapter` and
 * return its result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Domain.ProductionTableAdapters;
using Production = VELNOZO.CRM.Domain.Production;
using VELNOZO.CRM.Utils;
namespace VELNOZO.CRM.Services
{
    public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
    {
        /// <summary>
        /// Filters the user's clients for the given stage, maps each to a DTO, sorts it by column
        /// index `col`, and for stage P fills in LastActivity. `searchText` must not be null,
        /// because `IndexOf(null)` throws. An empty string matches any row with a non-null company,
        /// contact or city, since `IndexOf("")` returns 0.
        /// </summary>
        public IEnumerable<object> GetClientListByUserId(int userId, string stage, string searchText, int col)
        {
            // The first `ToList` runs the stored function, so the filter and projection run in
            // memory. The match is a case-insensitive substring test: searching "ton" keeps a row
            // whose city is "Boston". A null status displays as "Active". Any other status runs a
            // separate `clientstatus1` lookup for each row.
            IEnumerable<ClientDetailsDto> clientData = database.GetClientListByUser(userId, stage).ToList()
                .Where(cd => (cd.companyname != null && cd.companyname.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) || (cd.contactname != null && cd.contactname.IndexOf(searchText,StringComparison.OrdinalIgnoreCase) >=0 ) || (cd.city != null && cd.city.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0) )
                .Select(cd => new ClientDetailsDto
                {
                    artNotes = cd.artNotes,
                    categorygroupid = (cd.categorygroupid==null) ? 0 : cd.categorygroupid.Value,
                    clientdate = cd.clientdate,
                    artemail =cd.artemail,
                    artphone = cd.artphone,
                    artname = cd.artname,
                    callinsourceid = cd.callinsourceid,
                    email2 = cd.email2,
                    website = cd.website,
                    active = cd.active,
                    archive_id = cd.archive_id,
                    submit = cd.submit,
                    meetingdatetime =cd.meetingdatetime,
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
                    clientStatus = (!(cd.clientStatus.HasValue))? "Active": database.clientstatus1.FirstOrDefault(p=>p.statusId==cd.clientStatus).statusName,
                    leadsourcedisplay=cd.leadsource,
                    rep = cd.shortname,
                    LastActivity = ""
                });
            // The projection is deferred until one of these `ToList` calls, so clientData becomes
            // a single materialised list of DTO instances. Any `col` outside 0–13 falls back to
            // company name. `OrderBy` is stable and puts null strings first.
            if(col == 0)
                clientData = clientData.OrderBy(x => x.companyname).ToList();
            else if(col == 1)
                clientData = clientData.OrderBy(x => x.contactname).ToList();
            else if(col == 2)
                clientData = clientData.OrderBy(x => x.datelogged).ToList().ToList();
            else if(col == 3)
                clientData = clientData.OrderBy(x => x.clientStatus).ToList();
            else if(col == 4)
                clientData = clientData.OrderBy(x => x.address).ToList();
            else if(col == 5)
                clientData = clientData.OrderBy(x => x.city).ToList();
            else if(col == 6)
                clientData = clientData.OrderBy(x => x.province).ToList();
            else if(col == 7)
                clientData = clientData.OrderBy(x => x.postalcode).ToList();
            else if(col == 8)
                clientData = clientData.OrderBy(x => x.phone1).ToList();
            else if(col == 9)
                clientData = clientData.OrderBy(x => x.phone2).ToList();
            else if(col == 10)
                clientData = clientData.OrderBy(x => x.fax).ToList();
            else if(col == 11)
                clientData = clientData.OrderBy(x => x.email).ToList();
            else if(col == 12)
                clientData = clientData.OrderBy(x => x.rep).ToList();
            else if(col == 13)
                clientData = clientData.OrderBy(x => x.category).ToList();
            else
                clientData = clientData.OrderBy(x => x.companyname).ToList();

            // The stage check ignores case, so "p" also qualifies. `stage` must be non-null here.
            // Rows for every other stage keep the empty LastActivity set in the projection.
            if (stage.ToUpper() == "P")
            {
                // One `SQLUtils` instance serves the loop, but each client still triggers its own
                // query.
                var sqlUtils = new SQLUtils(m_conn_str_for_adapter);
                foreach(var client in  clientData.ToList())
                {
                    string lastActivity = sqlUtils.GetAbsValueOfLastActivity(client.id); // find the days since last activity
                    // This writes into the same DTO instances held by the sorted list, so the list
                    // returned below carries the values.
                    client.LastActivity = lastActivity;
                }
            }

            return clientData.ToList();
        }

        /// <summary>
        /// Commits whatever changes the repository is already tracking. The caller must have
        /// modified an entity obtained from `service` before calling, because the argument itself
        /// is not attached or copied.
        /// </summary>
        public void UpdateSalesDetail(salesdetail salesdetail)
        {
            service.CommitChangesToDataBase();
        }

        public void SaveToRespository()
        {
            // Saves every pending change on the context, not only one entity.
            // `AcceptAllChangesAfterSave` then marks the tracked objects unchanged, so a second
            // call does not resend them.
            database.SaveChanges(SaveOptions.AcceptAllChangesAfterSave);
        }

        public List<leadnote> GetLeadNotesByLeadId(int leadId)
        {
            // Each note costs one extra `GetUserById` call. The `type` field is reused in memory
            // to carry the logger's full name. Notes whose user is not found keep their stored
            // `type`.
            List<leadnote> notes = service.GetBySpecification<leadnote, int>(p => p.leadid == leadId).ToList();
            for (int i = 0; i < notes.Count; i++)
            {
                leadnote notedetail = notes[i];
                int loggedBy = notedetail.loggedBy;
                user userdata = GetUserById(loggedBy);
                if (userdata != null)
                {
                    string loguser = userdata.FullName;
                    notedetail.type = loguser;
                    notes[i] = notedetail;
                }
            }
            return notes;
        }

        public void UpdateLeadNote(leadnote note)
        {
            // Persists every pending context change, exactly like `SaveToRespository`; the `note`
            // argument is not used to choose what is saved.
            database.SaveChanges(SaveOptions.AcceptAllChangesAfterSave);
        }

        public salesdetail GetSalesDetailById(int id)
        {
            // Returns null when no sales detail has this id.
            return service.GetBySpecification<salesdetail, int>(p => p.id == id).FirstOrDefault();
        }

        public void RejectChanges()
        {
        }
        public void DeleteSalesDetail(salesdetail salesdetailData)
        {
            service.Delete<salesdetail, int>(salesdetailData);
        }

        public IEnumerable<SalesDetailDto> GetSalesDetailsByClientData(int salesHeaderId, int mailingYear)
        {
            // Money fields are nullable in the source row, and `.Value` throws
            // `InvalidOperationException` when any of circulation, rate, depostit, balance or
            // subtotal is null. Totals add the artwork rate to the subtotal and apply the tax
            // factor to that sum. With subtotal 100, artwork 20 and tax 0.05: SubTotal = 120, Gst
            // = 6, Total = 126. Each row repeats the artwork and tax lookups several times, and
            // every lookup opens a new `SQLUtils` query.
            return database.GetSalesDetailBySalesHeader(salesHeaderId, mailingYear).ToList()
            .Select(sd => new SalesDetailDto
            {
                Id = sd.id,
                DisplayCode = sd.displaycode,
                AdSize = sd.adsizedesc,
                Page = sd.page,
                Circulation = sd.circulation.Value,
                Rate = sd.rate.Value,
                Deposit = sd.depostit.Value,
                Balance = sd.balance.Value,
                Exclusive = sd.exclusive,
                CoverLogo = sd.coverlogo,
                MailingName = sd.mailingname,
                Mailingnum = sd.mailingnum,
                Paymentdisplaytext = sd.paymentdisplaytext,
                EntryDate = sd.entry_date,
                DateCancelled = sd.date_cancelled,
                SignedContract = sd.signedcontract,
                ContractDate = sd.contractdate,
                ContractNumber = sd.contractNumber,
                TrackingNumber = sd.trackingNumber,
                TrackingNumberINT = sd.trackingNumberINT,
                ArtworkRate = GetArtWorkRateBySalesDetailID(sd.id),
                SubTotal = sd.subtotal.Value + GetArtWorkRateBySalesDetailID(sd.id),
                Gst = (sd.subtotal.Value + GetArtWorkRateBySalesDetailID(sd.id)) * GetTaxBySalesDetailID(sd.id),
                Total = (sd.subtotal.Value + GetArtWorkRateBySalesDetailID(sd.id)) + ((sd.subtotal.Value + GetArtWorkRateBySalesDetailID(sd.id)) * GetTaxBySalesDetailID(sd.id)),
                RunOut = sd.runOut,
                CleapDeals = sd.cleapDeals,
                ContractLength = sd.contractLength,
                ContractCanceled = sd.contractCanceled,
                ReasonCanceled = sd.reasonCanceled,
                ReleaseMonth = sd.release_month,
                EnterBy = sd.EnterBy,
                OverWriteCom = sd.overwritecom,
                SalesDivision = sd.sales_division,
                PaymentMethod = sd.PaymentMethod,
                PaymentMethodID = sd.PaymentMethodID,
                AcctNote = sd.acct_note,
                ModBy = sd.ModBy,
                MgrNote = sd.mgrnote,
                date_modified = sd.mag_sales_modify_date,
                FinApprStr = sd.FinApprStr,
                FinAppr = sd.FinAppr,
                FinApprDate = sd.FinApprDate,
                IsInQB_str = "N",
                DesignOpt = GetArtWorkPackageBySalesDetailID(sd.id),
                BookingType = GetBookingTypeBySalesDetailID(sd.id).Name,
                BookingTypeID = GetBookingTypeBySalesDetailID(sd.id).ID,
                TrackNumber = GetTrackNumberBySalesDetailID(sd.id),
                QRCode = GetQRCoderBySalesDetailID(sd.id)
            }).ToList();
        }

        public IEnumerable<object> GetSalesDetailsByClient(int salesHeaderId, int mailingYear)
        {
            // Exposes the same list typed as `IEnumerable<object>` for callers of the contract
            // that expects that shape.
            return GetSalesDetailsByClientData(salesHeaderId, mailingYear);
        }

        private decimal GetArtWorkRateBySalesDetailID(int Id)
        {
            // Each of these private helpers builds a fresh `SQLUtils` on the adapter connection
            // string and makes one call per invocation. Repeated calls for the same id are not
            // cached.
            var sqlUtils = new SQLUtils(m_conn_str_for_adapter);

            return sqlUtils.GetArtWorkRateBySalesDetailID(Id);
           
        }

        private string GetArtWorkPackageBySalesDetailID(int Id)
        {
            var sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetArtWorkPackageBySalesDetailID(Id);
        }

        private BookingTypeDTO GetBookingTypeBySalesDetailID(int Id)
        {
            var bkTypeDto = new BookingTypeDTO();
            var sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            // The result replaces the placeholder DTO. The caller dereferences `.Name` and `.ID`
            // directly, so it relies on this returning an object.
            bkTypeDto = sqlUtils.GetBookingTypeBySalesDetailID(Id);
            return bkTypeDto;
        }

        private string GetTrackNumberBySalesDetailID(int id)
        {
            var sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetTrackNumberBySalesDetailID(id);
        }

        private string GetQRCoderBySalesDetailID(int id)
        {
            var sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetQRCodeBySalesDetailID(id);
        }

        private decimal GetTaxBySalesDetailID(int Id)
        {
            var sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetTaxBySalesDetailID(Id);
        }

        public contactdetail GetContactDetailById(int Id)
        {
            // Uses its own `CRMDomainService` built from the entity metadata resources, not the
            // shared `service` field. The returned entity therefore belongs to that separate
            // context. `First` throws `InvalidOperationException` when no contact has the id.
            var service = new CRMDomainService(GetConnStrForEntity("res://*/Model.csdl|res://*/Model.ssdl|res://*/Model.msl"));
            var contactdetail = service.GetBySpecification<contactdetail, int>(p => p.id == Id).First();

            return contactdetail;
        }

        /// <summary>Date of the latest note logged for the contact.</summary>
        public DateTime? GetMaxContactDate(int contactId)
        {
            // Matches notes by `leadid`. The cast to `DateTime?` makes `Max` return null when no
            // notes exist, instead of throwing on an empty sequence.
            return database.leadnotes.Where(n => n.leadid == contactId).Max(n => (DateTime?)n.loggedDate);
        }

        public IEnumerable<source> GetAllSources()
        {
            // Only rows whose active flag equals "Y" are returned. Like the other
            // `GetBySpecification` results here, the sequence is passed back without being
            // materialised.
            return service.GetBySpecification<source, int>(p => p.active == "Y");
        }

        public void DeleteContact(contactdetail contactdetailData)
        {
            // Unlike the Add methods, deletion is persisted at once through `Save`.
            database.DeleteObject(contactdetailData);
            Save();
        }

        public IEnumerable<callinsource> GetAllCallingSources()
        {
            return service.GetBySpecification<callinsource,int>(p => p.active == "Y");
        }

        public IEnumerable<callinsource> GetAllCallingSourcesBySource(int id)
        {
            return service.GetBySpecification<callinsource,int>(p => p.active == "Y" && p.source_id == id);
        }

        public int AddCatagory(category categoryData)
        {
            // Only stages the category on the context, and the return value is always 0. Nothing
            // is written until a save method runs.
            database.AddTocategories(categoryData);
            return 0;
        }

        public List<category> GetAllCategory()
        {
            return service.GetAllEntities<category, int>().ToList();
        }

        public List<categorygroup> GetAllCatagoryGroup()
        {
            return service.GetAllEntities<categorygroup, int>().ToList();
        }

        public List<category> GetAllExtCategoryGroup()
        {
            // Returns the same full category list as `GetAllCategory`.
            return service.GetAllEntities<category, int>().ToList();
        }

        public IEnumerable<category> GetAllActiveCatagory()
        {
            return service.GetBySpecification<category, int>(p => p.active == "Y");
        }

        public List<pagerequest> GetAllPageRequests()
        {
            return service.GetAllEntities<pagerequest, int>().ToList();
        }

        public int AddPageRequest(pagerequest pagerequestData)
        {
            // Staged on the context like `AddCatagory`, returns 0, and waits for a later save.
            database.AddTopagerequests(pagerequestData);
            return 0;
        }

        public int UpdateArtIn(DateTime date, int productionId, bool isBlank)
        {
            // When `isBlank` is true, null is passed so the stored date is cleared, and `date` is
            // ignored.
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateArtIn(null, productionId);
            }
            // A fixed year/month/day pattern with slashes, so this value does not depend on the
            // server culture, unlike the `ToShortDateString` calls below.
            string d1 = date.ToString("yyyy/MM/dd");

            return productionUpdateTableAdapter.UpdateArtIn(d1, productionId);
        }

        public int UpdateFileName(string file_name, int productionID)
        {
            return productionUpdateTableAdapter.UpdateFileName(file_name, productionID);
        }

        public int UpdateFileNameAllAreas(string file_name, int productionID)
        {
            return productionUpdateTableAdapter.UpdateFileNameAllArea(file_name, productionID);
        }

        public int UpdateArtInAllAreas(DateTime date, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateArtInAllArea(null, productionId);
            }
            // `ToShortDateString` follows the current thread culture, so the text sent to the
            // adapter changes with regional settings. The same applies to every update method
            // below.
            return productionUpdateTableAdapter.UpdateArtInAllArea(date.ToShortDateString(), productionId);
        }

        public int UpdateArtStatusAll(DateTime date, string artStatusMethod, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateArtStatusAll(null, artStatusMethod, productionId);
            }
            return productionUpdateTableAdapter.UpdateArtStatusAll(date.ToShortDateString(), artStatusMethod, productionId);
        }

        public int UpdateArtStatusAllAreaFull(DateTime date, string artStatusMethod, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateArtStatusAllAreaFull(null, artStatusMethod, productionId);
            }
            return productionUpdateTableAdapter.UpdateArtStatusAllAreaFull(date.ToShortDateString(), artStatusMethod, productionId);
        }

        public int UpdateProof(DateTime date, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateProof(null, productionId);
            }
            return productionUpdateTableAdapter.UpdateProof(date.ToShortDateString(), productionId);
        }

        public int UpdateProofAll(DateTime date, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateProofAllAreas(null, productionId);
            }
            return productionUpdateTableAdapter.UpdateProofAllAreas(date.ToShortDateString(), productionId);
        }

        public int UpdateSignOff(DateTime date, string artStatusMethod, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateSignOff(null, artStatusMethod, productionId);
            }
            return productionUpdateTableAdapter.UpdateSignOff(date.ToShortDateString(), artStatusMethod, productionId);
        }

        public int UpdateSignOffAll(DateTime date, string artStatusMethod, int productionId, bool isBlank)
        {
            if (isBlank)
            {
                return productionUpdateTableAdapter.UpdateSignOffAllArea(null, artStatusMethod, productionId);
            }
            return productionUpdateTableAdapter.UpdateSignOffAllArea(date.ToShortDateString(), artStatusMethod, productionId);
        }

        public void UpdateProductionArtInAllArea()
        {
        }

        public List<ViewProductionData_Result> GetProductionData(int releaseid)
        {
            // Calls the mapped `ViewProductionData` function and materialises the rows
            // immediately, so the query runs before returning.
            return database.ViewProductionData(releaseid).ToList();
        }

        public DataTable GetProductionDetails(int releaseid)
        {
            // Builds a new typed table and adapter on every call, on a new `SqlConnection` from
            // the adapter connection string. The adapter's fill query for the release populates
            // the table, which is returned as a plain `DataTable`.
            var prodData = new Production.ProductionDataDataTable();
            var prodadapter = new ProductionDataTableAdapter();
            prodadapter.Connection = new SqlConnection(m_conn_str_for_adapter);

            prodadapter.GetAllProductionDataByRelease(prodData, releaseid);

            return prodData;
        }
    }
}
