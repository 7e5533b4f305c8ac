/*
 * Declares the administration tools controller that the tools menu's screens call. The members are
 * grouped by screen: leads and categories, the release-schedule wizard, client and coordinator
 * reassignment, presets, mailing year, profile, magazine statuses and schedule, lead sources,
 * zones, QuickBooks errors, promotion codes and cover dockets. Each screen that has a Close…
 * member here is also closed through the controller, so the controller is what knows which dialog
 * is open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Model;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Administration tools: the data and save calls of the tools menu's screens.
    /// </summary>
    public interface IToolsController
    {
        List<RepsDTO> GetRepsByTeam(int team_id);
        List<QuotesProducts> GetProductListForBudget(int year);
        List<EnvelopsYears> GetYears();
        List<ParentToolsDataDTO> GetAllLS();
        List<ChildToolsDataDTO> GetAllLSDetails();
        /// <summary>
        /// Takes no arguments, so whatever it saves is state the controller already holds, not data
        /// passed in.
        /// </summary>
        void SaveData();

        // areas, categories, page requests tabs
        void AddArea(area areaData);
        void AddNewcategory(category category);
        void AddNewPageRequest(pagerequest pagerequestRow);

        // release schedule wizard
        List<mailingyear> GetAllMailingYears();
        List<mailinggroup> GetAllMailingGroups();
        List<publication> GetAllPublications();
        List<area> GetAreaByPublication(int pubid);
        List<month> GetAllMonths();
        /// <summary>
        /// Receives the whole generated schedule in one call. make_validation is the only switch on
        /// how the save is done.
        /// </summary>
        void FinishReleaseWizard(ObservableCollection<releaseschedule> generatedSchedule, bool make_validation);

        UserProfile GetCurrentUserProfile();
        bool IsFRVer();

        // reassign clients
        List<ComboBoxRepsPairs> getRepsByDIV(bool IsFR, string DIV, int MDI, int LoggedID);
        List<StagesDto> GetStages();
        List<ReassignItem> GetReassignData(int rep_id, string stage);
        /// <summary>
        /// Takes no arguments, so the reassign selection is kept by the controller between
        /// GetReassignData and this call.
        /// </summary>
        List<ReassignItem> GetSelectedReassignItems();
        int GetLeadIDBySHID(int id);
        string GetStageByLeadID(int lead_id);
        int GetCategIDBySHID(int id);
        string GetIndustryCategIDBySHID(int id);
        /// <summary>
        /// One call covers adding and transferring; the two bools choose which.
        /// </summary>
        void UpdateRepsData(List<UpdatedRepsData> l, bool is_add, bool is_transfer);

        // presets
        List<PresetDataDTO> GetPresetData(int user_id, bool only_me);
        List<CategoryGroupDTO> GetGategGroupList();
        List<CategsDTO> GetCategories(CategoryGroupDTO selected);
        void SavePresetsCategs(int user_id, List<PresetDataDTO> list, bool only_me);
        void ClosePresetCategs();
        List<PresetCompaniesDTO> GetPresetCompaniesData(int user_id, bool only_me);
        List<CompaniesForPresetDTO> GetCompaniesForPreset(string filter);
        void SavePresetCompanies(int user_id, List<PresetCompaniesDTO> list, bool only_me);
        void ClosePresetCompanies();

        // current mailing year
        List<int> GetMailingYearList(out int curr);
        void SetCurrYear(int year);
        void CloseCurrYearDlg();

        // my profile
        void SaveUserProfile(user usr);
        void CloseUserProfile();

        // magazine statuses and schedule
        List<MagReleasePubl> GetPublicationMagList(int year);
        List<MagStatusEditorDTO> GetDisps1(int year, int publ_id, int month_num, bool active_only);
        List<MagStatusesDTO> GetMagStatusesList();
        /// <summary>
        /// The rows to change arrive as one ids string. UpdateActivation, by contrast, takes a
        /// typed list.
        /// </summary>
        void UpdateMagStatus(int year, int publ_id, int month, string ids, int status_id);
        void CloseMagStatusEditor();
        List<MagReleaseEditorDTO> GetMagazineSchedule(int year, int publ_id, int month_num, bool active_only);
        void UpdateActivation(List<MagReleaseActivationDTO> listToUpdate);
        void CloseMagReleaseEditor();
        List<MagDateEditorDTO> GetDisps(int year, int publ_id, int month_num, bool active_only);
        void UpdateDueDate(int year, int publ_id, int month, string ids, DateTime due_date, DateTime cp_date);
        void CloseMagDateEditor();

        // reassign coordinators
        List<RepsDTO> GetExistingsCoords();
        List<StatusesDTO> GetStatuses();
        List<RepsDTO> GetCoordsCandidates(List<RepsDTO> existing_coords);
        /// <summary>
        /// Takes the same five filters as GetCoordsData but no page number or size. A pager can
        /// therefore work out the page count; for example, 95 results at a pageSize of 20 make 5
        /// pages.
        /// </summary>
        int GetTotalResultCountOfCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id);
        List<CoordsDTO> GetCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id, int pageNum, int pageSize);
        /// <summary>
        /// The shipping rows arrive as one sh_ids string, and each of the two calls sets one
        /// coordinator id on them.
        /// </summary>
        void UpdateCoordsInSH(string sh_ids, int coord_id);
        void UpdateDigCoordsInSH(string sh_ids, int coord_id, string name);
        void saveReassignHistory(List<CoordsDTO> l, RepsDTO SelectedCandidateCoord);
        void ViewReassignHistory();
        List<ReassignHistory> GetReassignHistory();

        // lead sources
        void ShowAddEditLeadSourceDlg(string tableName, string opName, int id, int parent_id, string display, string selectedActive);
        void SaveLeadSource(string tableName, int Id, int ParentId, string Display, string SelectedActive);
        void CloseAddEditLeadSource();
        void CloseToolsLSView();

        // industry categories
        List<ParentToolsDataDTO> GetCatGroupsAll();
        List<ChildToolsDataDTO> GetCatAll();
        void UpdateCatData(List<ParentToolsDataDTO> pl, List<ChildToolsDataDTO> cl);
        void CloseToolsCatView();

        // assign zones to rep
        List<RepAreasDTO> GetRepAreaList(int repId);
        List<AreasDTO> GetMagArea();
        List<EnvelopsArea> GetEnvArea();
        /// <summary>
        /// type is a single char and the area ids are a typed list, unlike the string id lists used
        /// elsewhere in this interface.
        /// </summary>
        void AddMagZonesToRepforJasperReport(char type, List<int> MagAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate);
        void AddEnvZonesToRepforJasperReport(char type, List<int> EnvAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate);

        // QuickBooks import errors
        List<QBErr> FillQBErr();
        void UpdateQBStatus(List<QBErr> list);
        void CloseQBErr();

        // promotion codes
        List<PromotionDto> GetPromotionCodes();
        bool InsertPromotionCode(string name, string shortName, string status);
        bool UpdatePromoCodeStatus(PromotionDto promo);

        // cover dockets
        int GetCurrYear();
        List<CoverDockets> GetCoverDockets(int year);
        int GetGlobalValue();
        /// <summary>
        /// list is passed by ref, so the method can hand back a different list object. Read the
        /// variable again after the call returns.
        /// </summary>
        void GenerateCoverDockets(int start_docket, int year, ref List<CoverDockets> list);
        void SaveCoverDockets(List<CoverDockets> l);
        /// <summary>
        /// Writes the global value that GetGlobalValue reads, as an int docket number.
        /// </summary>
        void UpdateGlobalValue(int docket);
        void CloseCoverDockets();
    }
}
