/*
 * One broad data-access contract for the CRM, covering notes, users, publications, mailing groups
 * and release schedules, production art dates, contacts and leads, meetings, sales headers and
 * details, lookup lists, and connection and environment settings. Results come back in several
 * shapes: domain entity types, DTOs from the contracts namespace, element-less object sequences,
 * an untyped DataTable, and a typed table reached through the Production alias. Changes go through
 * per-entity members and through the parameterless Save, SaveToRespository, RejectChanges and
 * ResetContext, and the interface fixes no order between them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VELNOZO.CRM.Domain;
using Production = VELNOZO.CRM.Domain.Production;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Service.Contracts
{
    public interface IDomainModelService
    {
        IEnumerable<NoteDto> GetAllNotes(int userId); 
        void SaveNotes(IEnumerable<NoteDto> noteDtos);
        void DeleteNotes(IEnumerable<NoteDto> noteDtos);
        /// <summary>
        /// These production update members each take a productionId and return an int. Each pairs
        /// with an ...AllAreas, ...All or ...AllAreaFull twin that has the same parameters, and the
        /// signatures do not say what the int counts.
        /// </summary>
        int UpdateFileName(String file_name, int productionID);
        int UpdateFileNameAllAreas(String file_name, int productionID);
        void DeleteProduction(production productionData);
        production GetProductionBySalesDetailId(int salesId);
        /// <summary>
        /// DateTime is non-nullable in these art members, so a date must be supplied even when
        /// isBlank is true.
        /// </summary>
        int UpdateArtIn(DateTime date, int productionId, bool isBlank);
        /// <summary>
        /// IsTest and the later GetIsTest have identical parameterless bool signatures.
        /// </summary>
        bool IsTest();
        int UpdateArtInAllAreas(DateTime date, int productionId, bool isBlank);
        int UpdateArtStatusAll(DateTime date, string artStatusMethod, int productionId, bool isBlank);
        int UpdateArtStatusAllAreaFull(DateTime date, string artStatusMethod, int productionId, bool isBlank);
        int UpdateProofAll(DateTime date, int productionId, bool isBlank);
        int UpdateProof(DateTime date, int productionId, bool isBlank);
        int UpdateSignOffAll(DateTime date, string artStatusMethod, int productionId, bool isBlank);
        int UpdateSignOff(DateTime date, string artStatusMethod, int productionId, bool isBlank);
        int AddUser(user userForAdd);
        user GetUserEntity(string userName);
        List<user> GetAllUsers();
        void UpdateUser(user userEntity);
        IEnumerable<leadnote> GetLeadNotesById(int leadId);
        List<salenote> GetSaleNotesById(int leadId);
        IEnumerable<company> GetAllCompany();
        void AddMailingGroup(mailinggroup mailinggroupForAdd);
        List<mailinggroup> GetAllMailingGroups();
        String GetMailingGroupsByPublicationId(int publicationId);
        List<mailinggroup> GetMailingGroupsByYear(Int32 year);
        List<mailinggroup> GetMailingGroupByYearAndPublicationId(int year, int id);
        List<ReleaseDto> GetReleaseListByMailingYear(int mailingYear);
        /// <summary>
        /// It accepts a nullable id but returns a non-nullable DateTime, so the result can never be
        /// null.
        /// </summary>
        DateTime GetReleaseScheduleDeadlineById(int? releaseId);
        List<releaseschedule> GetReleaseScheduleById(int? mailinggroupId);
        List<releaseschedule> GetReleaseScheduleByIdAndTag(int? mailinggroupId, int tag_id);
        List<ReleaseDto> GetReleaseListByYearAndPblication(int year, int publicationId);
        bool AddReleaseSchedule(releaseschedule newrelease);
        int AddPublication(publication publicationForAdd);
        List<publication> GetPublicationsByMailingYear(int year);
        List<publication> GetPublicationsByMailingYearShowToAll(int year);
        List<publication> GetPublicationsShowToAll();
        List<publication> GetAllPublications();
        void SaveToRespository();
        bool Save();
        List<ViewSaleDetails_Result> GetSalesDetails(Int32 salesheaderid, Int32 archiveid);
        List<ViewSale_Result> GetSalesData(Int32 leadId);
        List<ViewProductionData_Result> GetProductionData(Int32 releaseid);
        List<ViewProductionDetailsSingle_Result> GetProductionDetailsSingle(Int32 releaseid);
        /// <summary>
        /// It returns an untyped DataTable, so callers read columns by name. field_name, type and
        /// the user and division arguments are plain strings that the compiler does not check.
        /// </summary>
        DataTable GetProductionDetailsCustSort(int releaseid, string field_name, string type, int parent_id, string division, string user_fr, bool IsFr, string user_division);
        void AddArea(area areaData);
        List<area> GetAllArea();
        List<area> GetAreaByPublicationId(int pubid);
        IEnumerable<category> GetAllActiveCatagory();
        List<category> GetAllCategory();
        int AddPageRequest(pagerequest pagerequestData);
        int AddCatagory(category categoryData);
        List<pagerequest> GetAllPageRequests();
        List<message> GetAllMessages();
        /// <summary>
        /// The mailing list arrives as one String rather than a collection, so the signature does
        /// not fix its format.
        /// </summary>
        Production.contactdetailsDataTable GetClientsNotBookedForCurrentMailing(String mailingList);
        Production.contactdetailsDataTable GetExportClientsBookedForCurrentMailing(String mailingGroupids);
        /// <summary>
        /// Here and in the other IEnumerable&lt;object&gt; members the elements have no static
        /// type, so callers must cast them or use reflection or dynamic to read fields.
        /// </summary>
        IEnumerable<object> GetContestReportData();

        IEnumerable<LeadDto> GetAllLeads();
        IEnumerable<ClientDetailsDto> GetLeadsLoggedBy(string stageValue, int userId, int skip, int take, int col);
        void DeleteContact(contactdetail contactdetailData);
        void SubmitContact(int contactId);
        void UnSubmitContact(int contactId);
        IEnumerable<object> GetClientListByUserId(int userId, string stage, string searchText, int col);
        IEnumerable<contactdetail> GetLeadsByUserIdandSubmit(int? loggedBy, string submit);
        IEnumerable<ClientDetailsDto> GetClientListByStageAndStatus(string stageValue, int skip, int take, string searchText, List<int> statusIds, int col);
        DateTime? GetMaxContactDate(int contactId);
        /// <summary>
        /// This count takes only searchString, while its list partner also takes skip and take. A
        /// page and its total therefore share the same search argument.
        /// </summary>
        IEnumerable<ContactDetailDto> GetLeadsToBeAssigned(int skip, int take, string searchString);
        int GetLeadsToBeAssignedRowCount(string searchString);
        IEnumerable<ContactDetailDto> GetLeads(int userId, string stage, int skip, int take, string searchText);
        /// <summary>
        /// Unlike GetLeadsToBeAssignedRowCount and GetClientListByStageRowCount, this count also
        /// takes skip and take along with its filters.
        /// </summary>
        int GetLeadsRowCount(int userId, string stage, int skip, int take, string searchText);
        IEnumerable<ClientDetailsDto> GetClientListByStage(string stageValue, int skip, int take, string searchText, int col);
        int GetClientListByStageRowCount(string stageValue, string searchText);
        IEnumerable<object> GetClientListByCity(string city, string stageValue);
        IEnumerable<object> GetClientListByContactName(string contactName, string stageValue);
        IEnumerable<object> GetClientListByCompanyName(string company, string stageValue);
        IEnumerable<ContactDetailDto> GetLeadsAndClientsNotBookedThisYear(int mailingYear);
        /// <summary>
        /// It returns an int and also reports a string through the out parameter reason. C#
        /// requires an implementation to assign reason before any normal return.
        /// </summary>
        int AddNewContact(contactdetail contact, out string reason);
        contactdetail GetContactDetailById(int Id);
        meeting GetMeetingDetailsById(int id);
        void AddMeeting(meeting meetingEntity);
        void DeleteMeeting(meeting meetingEntity);
        bool UpdateMeetingDetails(int repid, int leadid);
        IEnumerable<MeetingDto> GetMeetingDetails(DateTime startDate, DateTime endDate);
        IEnumerable<MeetingDto> GetMeetingDetailsForLeads(DateTime startDate, DateTime endDate, int id);
        IEnumerable<MeetingDto> GetMeetingsByLeadId(int leadId);
        IEnumerable<meeting> GetMeetingsEnityByLeadId(int leadId);
        IEnumerable<meeting> GetMeetingsEnityById1(int Id);
        user GetUserById(int id);
        void AddLeadNote(leadnote note);
        void AddSaleNote(salenote note);
        /// <summary>
        /// It takes the existing and the replacement note as separate objects, unlike
        /// UpdateLeadNote, which takes a single leadnote.
        /// </summary>
        void UpdateLeadNote1(leadnote old_note, leadnote new_note);
        void UpdateSaleNote1(salenote old_note, salenote new_note);
        salenote GetSaleNoteById(int note_id);



        IEnumerable<MeetingDto> GetMeetingDetailsByUser(DateTime startDate, DateTime endDate, int? userId);
        List<cellprovider> GetAllCellProviders();
        List<sendmessage> GetAllSendMessages();
        List<usergroup> GetAllUserGroups();
        List<mdiVersion> GetAllMdiVersions();
        IEnumerable<PaymentTypeDto> GetAllPaymentTypes();
        IEnumerable<object> GetAllPaymentTypesDetail();
        IEnumerable<source> GetAllSources();
        IEnumerable<callinsource> GetAllCallingSources();
        IEnumerable<callinsource> GetAllCallingSourcesBySource(int id);
        IEnumerable<object> GetSalesDetailsByClient(int salesHeaderId, int mailingYear);
        IEnumerable<SalesDetailDto> GetSalesDetailsByClientData(int salesHeaderId, int mailingYear);
        List<mailingyear> GetAllMailingYear();
        IEnumerable<adsize> GetAllAdsize();
        void DeleteSalesDetail(salesdetail salesdetailData);
        string GetTaxDetail(int salesId);
        void RejectChanges();
        void UpdateSalesDetail(salesdetail salesdetail);
        void UpdateSalesDetailPaymentPromotion(int paymentpromotionId, int salesHeaderId);
        void UpdateSalesDetailDesignOption(int designOpt_id, int salesHeaderId);
        void UpdateSalesDetailBookingType(int bookingType_id, int salesHeaderId);
        void UpdateArtworkRate(int artworkRate, int release_id, int salesHeaderId);
        void UpdateSalesDetailModReason(string modReason, int Id);
        salesdetail GetSalesDetailById(int id);
        List<leadnote> GetLeadNotesByLeadId(int leadId);
        void AddSalesHeader(salesheader salesheader);
        /// <summary>
        /// The Add members report results in different ways: AddSalesDetail, AddReleaseSchedule and
        /// AddProduction return bool; AddUser, AddPublication, AddPageRequest and AddCatagory
        /// return int; AddSalesHeader, AddMeeting and AddArea return void. Callers must handle each
        /// result by its own type.
        /// </summary>
        bool AddSalesDetail(salesdetail salesdetail);
        List<releaseschedule> GetReleaseScheduleByPublicationId(int publicationId);
        bool AddProduction(production productionEntity);
        void UpdateLeadNote(leadnote note);

        List<categorygroup> GetAllCatagoryGroup();
        IEnumerable<clientstatus> GetAllClientStatus();



        /// <summary>
        /// It takes a nullable lead id and returns salesdetail entities, while
        /// GetSalesHeaderByLeadId just below returns salesheader entities.
        /// </summary>
        IEnumerable<salesdetail> GetSalesHeaderByLeadandMailingYear(int? leadId, int mailingYear);
        IEnumerable<salesheader> GetSalesHeaderByLeadId(int? leadId);
        salesheader GetSalesHeaderById(int salesHeaderId);

        List<exclusive> GetAllExclusive();
        List<month> GetAllMonths();

        /// <summary>
        /// These members return connection strings as plain strings. GetQBConnStrVelnozo and
        /// GetQBConnStrDrm have identical signatures, so only the member name picks the target.
        /// </summary>
        string GetConnStrForAfapter();
        string GetCommisionDBConnStr();
        bool IsFRVer();
        string GetQBConnStrVelnozo();
        string GetQBConnStrDrm();
        bool GetIsTest();
        List<category> GetAllExtCategoryGroup();
        bool CheckLastVer();
        /// <summary>
        /// It returns decimal?, so callers must handle null as well as a number.
        /// </summary>
        decimal? GetPendingTotalPagesPerRelease(int releaseId, string type);
        string GetConnString();
        void ResetContext();
        /// <summary>
        /// It takes the same year and publicationId as GetReleaseListByYearAndPblication but
        /// returns ReleaseWithDesignOptDto instead of ReleaseDto.
        /// </summary>
        List<ReleaseWithDesignOptDto> GetReleaseListWIthDesignOptionByYearAndPblication(int year, int publicationId);
    }

}
