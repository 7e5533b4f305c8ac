/*
 * Declares, without implementing, the calls used for clients, quotes, orders and lookups. Show
 * methods open dialogs, and some of them return what was picked or a bool. Get methods return
 * lists of DTOs, while Update, Save, Edit and Add methods write changes. Changing a signature here
 * means changing every implementer and caller.
 */
using System;
using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Client list, leads, sales lists and the order dialogs they open; the other controllers and the view dialogs call it.
    /// </summary>
    public interface IClientListController
    {
        void ShowSelectedClient(int leadId, int salesHeaderId, bool isNew, bool readOnly);
        List<QuoutesHeader> GetHeadersForQuotes(int client_id, int user_id);
        List<QuotesDetails> GetQuotesDetailsByQuote(int quote_id, string products, string proddetails);
        void GetQuotesListForCalendar(int header_id);
        /// <summary>
        /// The bool result is the only outcome the caller gets back; the signature does not say
        /// which value means saved.
        /// </summary>
        bool ShowEditQuotesDlg(int quote_id, int user_id, QuoutesHeader h_item, List<QuotesDetails> quoteDetailsList, bool restrict_user);
        void ShowAddQoutesDlg(DateTime pres_date, int user_id, int quote_id, ClientDetailsDto client, bool from_calendar);
        bool ShowEditMagContractsDlg(List<SalesDetailDto> l, int year, List<int> release_ids_list, List<int> categ_ids_list);
        int ShowFinAppr(List<string> LIDS, string SLIDS);
        int CancelMailing(List<SalesDetailDto> l, string flag);
        void ShowEditJiraIdDlg(string from, List<JiraTableParam> param, string jira_id);
        void ShowJiraIssueDlg(string from, JiraData jd, int def_type);
        void ShowSOMDialog(int user_id, SOMEDTO item);
        void CloseSOMDialog();
        List<EnvCoverDTO> ShowCoversDlg();
        EnvCoverTypeDTO ShowCoverTypeDlg();
        DesignOptionDTO ShowArtworkPackageDlg();
        /// <summary>
        /// flag and area_total are passed by ref, so the implementation can change the caller's
        /// variables. Callers pass assignable variables and read them after the call, alongside the
        /// returned zone list.
        /// </summary>
        List<EnvZonesCoverDTO> ShowZonesCoverDlg(int context, string exception_zones, List<EnvZonesCoverDTO> zones, ref int flag, List<EnvelopsMailing> mailings, int mode, ref int area_total);
        List<EnvCoverDTO> GetCovers();
        /// <summary>
        /// The ids arrive as one string rather than a list, so callers must build it in the form
        /// the implementation parses.
        /// </summary>
        List<int> GetReleasesBySalesIds(string ids);
        void AddSaleNote(string note, int lead_id);
        void UpdateMeetingRes(int meeting_id, int res_id);
        void UpdateProbability(int meeting_id, int probability);
        void UpdateMeetingDate(int meeting_id, DateTime date);
        /// <summary>
        /// The nullable decimals let callers leave those amounts unset instead of passing zero.
        /// </summary>
        void UpdatePpr(int meeting_id, bool sold, bool follow_up, string mainInterest, decimal? customerAverageSale, decimal? customerCloseSale, decimal? customerLeadsRequestQuote, decimal? quotePrice, int resultId);
        void MakeAutoNotificationFromCalendar(string rep, string client, string city, string date, string time, string contact, string addr, string phone, int lead_id, int user_id, int meeting_id, DateTime new_date, string email, string lead);
        /// <summary>
        /// Two overloads: one takes no argument and the other takes div. The compiler picks one by
        /// the arguments given.
        /// </summary>
        List<RepsDTO> GetREPTeam();
        List<RepsDTO> GetREPTeam(string div);
        List<RepsDTO> GetREPSByTeam(int team_id);
        List<RepsDTO> GetREPSByTeam1(int team_id);
        List<RepsDTO> GetActiveSalesmans1();
        List<RepsDTO> GetWholeSalesmans1(int team_id);
        List<IndustryCategsDTO> GetCategsByKeyword(string keyword);
        List<CategoryGroupDTO> GetCategoryGroupsActive();
        List<CategsDTO> GetAllCategsList();
        List<PaymentMethodsDTO> GetPaymentMethodsList();
        List<LeadSourcesDTO> GetLeadSourcesList();
        List<LeadSourcesDetailsDTO> GetLeadSourcesDetailsBySource(int id);
        List<EnvelopsYears> GetYears();
        int GetCurrYear();
        /// <summary>
        /// curr is an out parameter, so every implementation must assign it. The caller gets it
        /// beside the returned year list.
        /// </summary>
        List<int> GetMailingYearList(out int curr);
        List<EnvelopsPublication> GetEnvelopsPublications();
        List<QuotesProducts> QuotesProductsList(bool all, bool active_only);
        void RefreshContactCategory();
        void RefreshLeadSource();
        void EditRepGlobal(int id, int? rep, int? coord, bool is_cleaned);
        void UpdateSHStatus(int id, string status);
        void AddNewContractGlobal(int lead_id, string stage, int rep, int coord, int categ_id, string ind_categ);
        void EditCoordGlobal(int sh_id, int coord_id);
        void EditDigCoordGlobal(int sh_id, int coord_id, string name);
        List<InboundSalesDTO> getInboundSalesList(int gridNum);
        List<DocketProdView> getEnvProdView();
        /// <summary>
        /// The new() constraint lets the implementation create T instances, so T needs a public
        /// parameterless constructor.
        /// </summary>
        IList<T> GetSoloViewDataGeneric<T>(int viewId) where T : new();
        List<QuoutesListView> getAllLegacyQuotes();
        List<EnvPrintOrderViewData> getSelectedEnvPrintOrders();
        void UpdateSalesDetailBookingType(int bookingType_id, int Id);
        void UpdateSalesDetailDesignOption(int designOpt_id, int Id);
        int SaveQuotes(int quote_id, QuoutesHeader h_item, List<QuotesDetails> details_list);
        void PrintQuote(string quote_id);
        void SaveDigitalOrder(DigitalOrderDTO item, List<DigitalMonths> months);
        void UpdateDigitalOrder(DigitalOrderDTO item);
        /// <summary>
        /// This takes the view model itself rather than a DTO, so this interface depends on
        /// NewContactViewModel.
        /// </summary>
        void SaveContact(NewContactViewModel model);
    }
}
