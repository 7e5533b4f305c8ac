/*
 * Checks the tools screens' view models: what each command hands to IToolsController and in what
 * order. FakeTools answers with fixed lists or with lists a test fills through its public fields.
 * It writes every save or close call as a line in Calls and keeps the data object of the last save
 * in Saved. The tests drive a model's commands, then compare Calls line by line and cast Saved
 * back to the type the save was given. The cover docket test also links the model back into the
 * fake, because the fake's generate step writes into the model's list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Model;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Presentation.Tests
{
    /// <summary>A tools controller that gives the lists set on it and records the save calls.</summary>
    public class FakeTools : IToolsController
    {
        /// <summary>
        /// One line per save, update or close call, holding the method name and the arguments the
        /// tests check, in call order.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Last non-null object handed to a recorded call; tests cast it to the type they expect,
        /// so it must be read right after the save in question.
        /// </summary>
        public object Saved;
        /// <summary>
        /// The current user; id 5 is the user id the preset saves are expected to carry.
        /// </summary>
        public user User = new user { id = 5, mdiversion = 1, user_division = "", sendmsg = "N" };
        /// <summary>
        /// Served both by GetReassignData and GetSelectedReassignItems, so the reassign model sees
        /// the same rows either way.
        /// </summary>
        public List<ReassignItem> Selected = new List<ReassignItem>();
        public List<CategsDTO> Categs = new List<CategsDTO>();
        public List<CompaniesForPresetDTO> Companies = new List<CompaniesForPresetDTO>();
        public List<MagStatusEditorDTO> Disps1 = new List<MagStatusEditorDTO>();
        public List<MagReleaseEditorDTO> Schedule = new List<MagReleaseEditorDTO>();
        public List<CoordsDTO> Coords = new List<CoordsDTO>();
        public List<ParentToolsDataDTO> CatGroups = new List<ParentToolsDataDTO>();
        public List<ChildToolsDataDTO> Cats = new List<ChildToolsDataDTO>();
        public List<AreasDTO> MagAreas = new List<AreasDTO>();
        public List<EnvelopsArea> EnvAreas = new List<EnvelopsArea>();
        public List<QBErr> QBErrors = new List<QBErr>();
        public List<PromotionDto> Promos = new List<PromotionDto>();
        public List<area> Areas = new List<area>();

        /// <summary>
        /// A null argument leaves Saved as it was, so calls that pass nothing don't clear the last
        /// saved object.
        /// </summary>
        private void Call(string call, object saved = null) { Calls.Add(call); if (saved != null) Saved = saved; }

        public List<RepsDTO> GetRepsByTeam(int team_id) { return new List<RepsDTO>(); }
        public List<QuotesProducts> GetProductListForBudget(int year) { return new List<QuotesProducts>(); }
        /// <summary>
        /// Years in ascending order; the envelope schedule is expected to move the current one to
        /// the front.
        /// </summary>
        public List<EnvelopsYears> GetYears() { return new List<EnvelopsYears> { new EnvelopsYears { Year = "2025" }, new EnvelopsYears { Year = "2026" }, new EnvelopsYears { Year = "2027" } }; }
        public virtual List<ParentToolsDataDTO> GetAllLS() { return new List<ParentToolsDataDTO>(); }
        public List<ChildToolsDataDTO> GetAllLSDetails() { return new List<ChildToolsDataDTO>(); }
        public void SaveData() { Call("SaveData"); }
        public void AddArea(area areaData) { Call("AddArea " + areaData.area1, areaData); }
        public void AddNewcategory(category category) { Call("AddNewcategory"); }
        public void AddNewPageRequest(pagerequest pagerequestRow) { Call("AddNewPageRequest"); }
        /// <summary>
        /// The only mailing year, marked current with Curr "Y".
        /// </summary>
        public List<mailingyear> GetAllMailingYears() { return new List<mailingyear> { new mailingyear { mailingYear1 = 2026, Curr = "Y" } }; }
        /// <summary>
        /// One group from the year before and two from the current year; the release wizard is
        /// expected to offer only groups 6 and 7.
        /// </summary>
        public List<mailinggroup> GetAllMailingGroups() { return new List<mailinggroup> { new mailinggroup { mailingGroupId = 4, mailingYear = 2025 }, new mailinggroup { mailingGroupId = 6, mailingYear = 2026 }, new mailinggroup { mailingGroupId = 7, mailingYear = 2026 } }; }
        public List<publication> GetAllPublications() { return new List<publication> { new publication { id = 3, name = "North" } }; }
        public List<area> GetAreaByPublication(int pubid) { return Areas; }
        /// <summary>
        /// Months 1 to 12 with short names "m1" to "m12", so index 1 is month 2 and index 4 is
        /// month 5.
        /// </summary>
        public List<month> GetAllMonths() { return Enumerable.Range(1, 12).Select(m => new month { monthNum = m, monthName = "M" + m, monthShortName = "m" + m }).ToList(); }
        /// <summary>
        /// Records the validation flag and keeps the generated schedule in Saved.
        /// </summary>
        public void FinishReleaseWizard(ObservableCollection<releaseschedule> generatedSchedule, bool make_validation) { Call("FinishReleaseWizard " + make_validation, generatedSchedule); }
        /// <summary>
        /// UserProfile wraps User, which is how the models learn the user id 5.
        /// </summary>
        public UserProfile GetCurrentUserProfile() { var p = new UserProfile(); p.SetUser(User); return p; }
        public bool IsFRVer() { return false; }
        /// <summary>
        /// Rep values 7 and 8, so Reps[1] is 8 in the reassign and zone tests.
        /// </summary>
        public List<ComboBoxRepsPairs> getRepsByDIV(bool IsFR, string DIV, int MDI, int LoggedID) { return new List<ComboBoxRepsPairs> { new ComboBoxRepsPairs("Ann", 7, -999), new ComboBoxRepsPairs("Bob", 8, -999) }; }
        public List<StagesDto> GetStages() { return new List<StagesDto> { new StagesDto { ID = 0, Name = "Clients", Key = "P" } }; }
        public List<ReassignItem> GetReassignData(int rep_id, string stage) { Call("GetReassignData " + rep_id + " " + stage); return Selected; }
        public List<ReassignItem> GetSelectedReassignItems() { return Selected; }
        /// <summary>
        /// The lead id is ten times the id, so SID 31 gives lead 310.
        /// </summary>
        public int GetLeadIDBySHID(int id) { return id * 10; }
        public string GetStageByLeadID(int lead_id) { return "P"; }
        public int GetCategIDBySHID(int id) { return 4; }
        public string GetIndustryCategIDBySHID(int id) { return "IC"; }
        public void UpdateRepsData(List<UpdatedRepsData> l, bool is_add, bool is_transfer) { Call("UpdateRepsData " + is_add + " " + is_transfer, l); }
        /// <summary>
        /// One existing preset list with ListID 2; a new list is expected to get 3.
        /// </summary>
        public List<PresetDataDTO> GetPresetData(int user_id, bool only_me) { return new List<PresetDataDTO> { new PresetDataDTO { UserID = user_id, ListID = 2, ListName = "Food", CategID = 1, CategName = "Pizza" } }; }
        public List<CategoryGroupDTO> GetGategGroupList() { return new List<CategoryGroupDTO>(); }
        public List<CategsDTO> GetCategories(CategoryGroupDTO selected) { return Categs; }
        public void SavePresetsCategs(int user_id, List<PresetDataDTO> list, bool only_me) { Call("SavePresetsCategs " + user_id + " " + only_me, list); }
        public void ClosePresetCategs() { Call("ClosePresetCategs"); }
        public List<PresetCompaniesDTO> GetPresetCompaniesData(int user_id, bool only_me) { return new List<PresetCompaniesDTO>(); }
        public List<CompaniesForPresetDTO> GetCompaniesForPreset(string filter) { Call("GetCompaniesForPreset " + filter); return Companies; }
        public void SavePresetCompanies(int user_id, List<PresetCompaniesDTO> list, bool only_me) { Call("SavePresetCompanies " + user_id + " " + only_me, list); }
        public void ClosePresetCompanies() { Call("ClosePresetCompanies"); }
        /// <summary>
        /// The current year passed back through the out parameter is what the year dialog opens on.
        /// </summary>
        public List<int> GetMailingYearList(out int curr) { curr = 2026; return new List<int> { 2025, 2026, 2027 }; }
        public void SetCurrYear(int year) { Call("SetCurrYear " + year); }
        public void CloseCurrYearDlg() { Call("CloseCurrYearDlg"); }
        public void SaveUserProfile(user usr) { Call("SaveUserProfile", usr); }
        public void CloseUserProfile() { Call("CloseUserProfile"); }
        public List<MagReleasePubl> GetPublicationMagList(int year) { return new List<MagReleasePubl> { new MagReleasePubl { ID = 3, Name = "North" } }; }
        public List<MagStatusEditorDTO> GetDisps1(int year, int publ_id, int month_num, bool active_only) { return Disps1; }
        /// <summary>
        /// The status has ID 1 but StatusID 40; the update is expected to pass StatusID.
        /// </summary>
        public List<MagStatusesDTO> GetMagStatusesList() { return new List<MagStatusesDTO> { new MagStatusesDTO { ID = 1, StatusID = 40, Name = "Printed" } }; }
        public void UpdateMagStatus(int year, int publ_id, int month, string ids, int status_id) { Call("UpdateMagStatus " + year + " " + publ_id + " " + month + " " + ids + " " + status_id); }
        public void CloseMagStatusEditor() { Call("CloseMagStatusEditor"); }
        public List<MagReleaseEditorDTO> GetMagazineSchedule(int year, int publ_id, int month_num, bool active_only) { return Schedule; }
        public void UpdateActivation(List<MagReleaseActivationDTO> listToUpdate) { Call("UpdateActivation", listToUpdate); }
        public void CloseMagReleaseEditor() { Call("CloseMagReleaseEditor"); }
        public List<MagDateEditorDTO> GetDisps(int year, int publ_id, int month_num, bool active_only) { return new List<MagDateEditorDTO>(); }
        public void UpdateDueDate(int year, int publ_id, int month, string ids, DateTime due_date, DateTime cp_date) { Call("UpdateDueDate"); }
        public void CloseMagDateEditor() { Call("CloseMagDateEditor"); }
        public List<RepsDTO> GetExistingsCoords() { return new List<RepsDTO> { new RepsDTO { ID = -1, FName = "<No selection>" } }; }
        public List<StatusesDTO> GetStatuses() { return new List<StatusesDTO> { new StatusesDTO { ID = 0, Name = "Active Only" } }; }
        /// <summary>
        /// Index 0 is the -999 entry that clears the coordinator; index 1 is the real candidate 12.
        /// </summary>
        public List<RepsDTO> GetCoordsCandidates(List<RepsDTO> existing_coords) { return new List<RepsDTO> { new RepsDTO { ID = -999, FName = "<Clear Coordinator>" }, new RepsDTO { ID = 12, FName = "Cleo" } }; }
        /// <summary>
        /// The count and the page both come from Coords, so a single page holds every row.
        /// </summary>
        public int GetTotalResultCountOfCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id) { return Coords.Count; }
        public List<CoordsDTO> GetCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id, int pageNum, int pageSize) { return Coords; }
        public void UpdateCoordsInSH(string sh_ids, int coord_id) { Call("UpdateCoordsInSH " + sh_ids + " " + coord_id); }
        public void UpdateDigCoordsInSH(string sh_ids, int coord_id, string name) { Call("UpdateDigCoordsInSH " + sh_ids + " " + coord_id + " " + name); }
        public void saveReassignHistory(List<CoordsDTO> l, RepsDTO SelectedCandidateCoord) { Call("saveReassignHistory " + l.Count + " " + SelectedCandidateCoord.FName); }
        public void ViewReassignHistory() { Call("ViewReassignHistory"); }
        public List<ReassignHistory> GetReassignHistory() { return new List<ReassignHistory>(); }
        public void ShowAddEditLeadSourceDlg(string tableName, string opName, int id, int parent_id, string display, string selectedActive) { Call("ShowAddEditLeadSourceDlg " + tableName + " " + opName + " " + id + " " + parent_id + " " + display + " " + selectedActive); }
        public void SaveLeadSource(string tableName, int Id, int ParentId, string Display, string SelectedActive) { Call("SaveLeadSource " + tableName + " " + Id + " " + ParentId + " " + Display + " " + SelectedActive); }
        public void CloseAddEditLeadSource() { Call("CloseAddEditLeadSource"); }
        public void CloseToolsLSView() { Call("CloseToolsLSView"); }
        public List<ParentToolsDataDTO> GetCatGroupsAll() { return CatGroups; }
        public List<ChildToolsDataDTO> GetCatAll() { return Cats; }
        /// <summary>
        /// Writes groups as Name:Status and categories as Name:Status:InternalParentID, groups
        /// before categories.
        /// </summary>
        public void UpdateCatData(List<ParentToolsDataDTO> pl, List<ChildToolsDataDTO> cl) { Call("UpdateCatData " + string.Join(",", pl.Select(p => p.Name + ":" + p.Status)) + " / " + string.Join(",", cl.Select(c => c.Name + ":" + c.Status + ":" + c.InternalParentID))); }
        public void CloseToolsCatView() { Call("CloseToolsCatView"); }
        public List<RepAreasDTO> GetRepAreaList(int repId) { return new List<RepAreasDTO>(); }
        public List<AreasDTO> GetMagArea() { return MagAreas; }
        public List<EnvelopsArea> GetEnvArea() { return EnvAreas; }
        /// <summary>
        /// The type char, the joined area ids and the rep are all the zone test checks; the dates
        /// are not recorded.
        /// </summary>
        public void AddMagZonesToRepforJasperReport(char type, List<int> MagAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate) { Call("AddMagZones " + type + " " + string.Join(",", MagAreaIDs) + " " + SelectedRep); }
        public void AddEnvZonesToRepforJasperReport(char type, List<int> EnvAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate) { Call("AddEnvZones " + type + " " + string.Join(",", EnvAreaIDs) + " " + SelectedRep); }
        public List<QBErr> FillQBErr() { return QBErrors; }
        public void UpdateQBStatus(List<QBErr> list) { Call("UpdateQBStatus " + string.Join(",", list.Select(p => p.IDKEY))); }
        public void CloseQBErr() { Call("CloseQBErr"); }
        public List<PromotionDto> GetPromotionCodes() { return Promos; }
        public bool InsertPromotionCode(string name, string shortName, string status) { Call("InsertPromotionCode " + name + " " + shortName + " " + status); return true; }
        public bool UpdatePromoCodeStatus(PromotionDto promo) { Call("UpdatePromoCodeStatus " + promo.PromotionId + " " + promo.Active); return true; }
        public int GetCurrYear() { return 2026; }
        /// <summary>
        /// One existing docket, zone A.
        /// </summary>
        public List<CoverDockets> GetCoverDockets(int year) { return new List<CoverDockets> { new CoverDockets { MailingID = 1, Zone = "A", Docket = 100, Year = year } }; }
        /// <summary>
        /// The next docket number to hand out, 101.
        /// </summary>
        public int GetGlobalValue() { return 101; }
        /// <summary>
        /// Set by the docket test after the model is built, because the generate step below writes
        /// into it.
        /// </summary>
        public GenerateCoverDocketModel CoverDocketModel;
        public void GenerateCoverDockets(int start_docket, int year, ref List<CoverDockets> list)
        {
            // The new docket starts at the given number, in zone B.
            var cd = new CoverDockets { MailingID = 1, Zone = "B", Docket = start_docket, Year = year };
            list.Add(cd);
            // Added both to the ref list and to the model's docketsList_new, the list the save is
            // expected to send.
            CoverDocketModel.docketsList_new.Add(cd);
        }
        public void SaveCoverDockets(List<CoverDockets> l) { Call("SaveCoverDockets " + string.Join(",", l.Select(p => p.Zone + p.Docket))); }
        public void UpdateGlobalValue(int docket) { Call("UpdateGlobalValue " + docket); }
        public void CloseCoverDockets() { Call("CloseCoverDockets"); }
    }

    public class ToolsViewModelTests
    {
        [Fact]
        public void Area_rows_added_in_the_grid_reach_AddArea_before_the_save()
        {
            var tools = new FakeTools();
            // The grid starts with a stored row (id 1), which must not reach AddArea.
            var model = new AreaViewModel(tools) { DataGridList = new ObservableCollection<area> { new area { id = 1, area1 = "Old" } } };

            // A row added in the grid has id 0.
            model.DataGridList.Add(new area { area1 = "New" });
            model.SaveCommand.Execute(null);
            // The second save must not add the row again; it only calls SaveData.
            model.SaveCommand.Execute(null);

            Assert.Equal(new[] { "AddArea New", "SaveData", "SaveData" }, tools.Calls);
        }

        [Fact]
        public void Release_wizard_finishes_with_a_release_per_checked_area_and_month_in_the_picked_mailing_group_of_the_year()
        {
            // Area 9 is checked and area 10 is not, so only area 9 gets releases.
            var tools = new FakeTools { Areas = { new area { id = 9, shortcode = "N1", circulation = 500, IsSelected = true }, new area { id = 10 } } };
            var model = new ReleaseSetupViewModel(tools) { SelectedPublication = new publication { id = 3 } };
            // Only groups of the current mailing year are offered.
            Assert.Equal(new[] { 6, 7 }, model.MailingGroups.Select(p => p.mailingGroupId));
            model.SelectedMailingGroup = model.MailingGroups[1];
            // Months[1] and Months[2] are months 2 and 3, so two releases come out.
            model.StartMonth = model.Months[1];
            model.EndMonth = model.Months[2];

            model.GenerateCommand.Execute(null);
            // Finish hands over the generated schedule with validation on.
            model.FinishCommand.Execute(null);

            var schedule = (ObservableCollection<releaseschedule>)tools.Saved;
            Assert.Equal("FinishReleaseWizard True", tools.Calls.Single());
            // displaycode joins the area's shortcode, the month's short name and the mailing year.
            Assert.Equal(new[] { "N1m22026", "N1m32026" }, schedule.Select(p => p.displaycode));
            // Every release carries the checked area, the publication, the year, group 7, the
            // area's circulation and active "Y".
            Assert.All(schedule, p => Assert.True(p.area_id == 9 && p.publication_id == 3 && p.mailingYear == 2026 && p.mailingGroup == 7 && p.circulation == 500 && p.active == "Y"));
        }

        [Fact]
        public void Envelope_release_schedule_years_start_with_the_current_mailing_year_the_dialog_opens_on()
        {
            var model = new EnvelopeReleaseScheduleModel(new FakeTools());

            // The current year, from GetMailingYearList's out value, comes first; the others keep
            // their order.
            Assert.Equal(new[] { "2026", "2025", "2027" }, model.EnvMailingYears.Select(p => p.Year));
        }

        [Fact]
        public void Reassign_sends_the_selected_clients_to_the_new_rep_with_their_lead_data()
        {
            // The selected client is SID 31.
            var tools = new FakeTools { Selected = { new ReassignItem { SID = 31 } } };
            var model = new ReassignWindowModel(tools) { IsAdd = true, IsTransfer = true };
            // The move goes from rep 7 to rep 8.
            model.FromRep = model.Reps[0];
            model.ToRep = model.Reps[1];

            model.ReassignCommand.Execute(null);

            var urd = ((List<UpdatedRepsData>)tools.Saved).Single();
            Assert.Contains("UpdateRepsData True True", tools.Calls);
            // The row sent holds m_id 31, the new rep 8 and no coordinator. It also holds lead 310
            // from GetLeadIDBySHID, stage "P", category 4 and industry category "IC", each looked
            // up by the same id.
            Assert.Equal(new object[] { 31, 8, null, 310, "P", 4, "IC" }, new object[] { urd.m_id, urd.m_rep, urd.m_coord, urd.m_lead_id, urd.m_stage, urd.m_categ_id, urd.m_industry_categ_id });
        }

        [Fact]
        public void Category_presets_save_the_checked_categories_in_the_named_list()
        {
            var tools = new FakeTools { Categs = { new CategsDTO { ID = 6, Name = "Sushi", IsChecket = true }, new CategsDTO { ID = 7 } } };
            var model = new PresetCategModel(tools) { ListName = "Asian" };
            // Selecting a group reads its categories from Categs.
            model.SelectedGroup = new CategoryGroupDTO();

            // Add puts each checked category (6) into the named list and calls nothing on the
            // controller.
            model.AddCommand.Execute(null);
            // Save sends user id 5 and only_me true, then closes.
            model.SaveCommand.Execute(null);

            Assert.Equal(new[] { "SavePresetsCategs 5 True", "ClosePresetCategs" }, tools.Calls);
            // The added row comes last, after the existing preset, with ListID 3, one past the
            // stored 2.
            var added = ((List<PresetDataDTO>)tools.Saved).Last();
            Assert.Equal(new object[] { 5, 3, "Asian", 6 }, new object[] { added.UserID, added.ListID, added.ListName, added.CategID });
        }

        [Fact]
        public void Company_presets_save_the_checked_companies_of_the_search()
        {
            var tools = new FakeTools { Companies = { new CompaniesForPresetDTO { ID = 44, Name = "Acme", Addr = "1 Main", IsChecked = true } } };
            var model = new PresetCompniesModel(tools) { Filter = "Ac", ListName = "Mine" };

            // The search passes the typed filter as it is.
            model.SearchCommand.Execute(null);
            model.AddCommand.Execute(null);
            model.SaveCommand.Execute(null);

            Assert.Equal(new[] { "GetCompaniesForPreset Ac", "SavePresetCompanies 5 True", "ClosePresetCompanies" }, tools.Calls);
            // There are no stored company presets, so the list holds only the added row, and it
            // gets ListID 1.
            var added = ((List<PresetCompaniesDTO>)tools.Saved).Single();
            Assert.Equal(new object[] { 1, "Mine", 44, "Acme", "1 Main" }, new object[] { added.ListID, added.ListName, added.CompanyID, added.CompanyName, added.CompanyAddr });
        }

        [Fact]
        public void Current_year_dialog_shows_the_current_year_and_sets_the_chosen_one()
        {
            var tools = new FakeTools();
            var model = new ChangeCurrYearModel(tools);
            // Starts on the current year the controller reports through its out parameter.
            Assert.Equal(2026, model.SelectedYear);

            model.SelectedYear = 2027;
            // OK sets the chosen year and then closes.
            model.OkCommand.Execute(null);

            Assert.Equal(new[] { "SetCurrYear 2027", "CloseCurrYearDlg" }, tools.Calls);
        }

        [Fact]
        public void My_profile_saves_the_edited_fields_in_the_users_row()
        {
            var tools = new FakeTools();
            var me = new user { id = 5, fname = "Ann", email = "a@x" };
            // Email and Phone1 are edited; fname is left as is.
            var model = new UserProfileModel(tools, me) { Email = "ann@x", Phone1 = "555" };

            model.SaveCommand.Execute(null);

            // The same user object is saved, with the edits written into it and the untouched name
            // kept.
            Assert.Same(me, tools.Saved);
            Assert.Equal(new[] { "Ann", "ann@x", "555" }, new[] { me.fname, me.email, me.phone1 });
            Assert.Equal(new[] { "SaveUserProfile", "CloseUserProfile" }, tools.Calls);
        }

        [Fact]
        public void Magazine_status_goes_to_the_checked_releases()
        {
            var tools = new FakeTools { Disps1 = { new MagStatusEditorDTO { ID = 1, IsChecked = true }, new MagStatusEditorDTO { ID = 2 }, new MagStatusEditorDTO { ID = 3, IsChecked = true } } };
            var model = new MagStatusEditorModel(tools);
            // Publication 3, and Months[4], which is month 5.
            model.SelectedPublication = model.Publications[0];
            model.SelectedMonth = model.Months[4];
            model.LoadCommand.Execute(null);
            // Statuses[0] has StatusID 40.
            model.SelectedStatus = model.Statuses[0];

            model.UpdateCommand.Execute(null);

            // The call carries the year, publication, month, the checked ids joined as "1,3" and
            // the StatusID.
            Assert.Equal("UpdateMagStatus 2026 3 5 1,3 40", tools.Calls.Single());
        }

        [Fact]
        public void Magazine_schedule_saves_the_releases_switched_in_the_grid()
        {
            // Row 1 is active and stays so; row 2 starts inactive.
            var tools = new FakeTools { Schedule = { new MagReleaseEditorDTO { ID = 1, Active = "Y", Activated = true }, new MagReleaseEditorDTO { ID = 2, Active = "N", Activated = false } } };
            var model = new MagReleaseEditorModel(tools);
            model.SelectedPublication = model.Publications[0];
            model.SelectedMonth = model.Months[0];
            model.LoadCommand.Execute(null);
            // Switching row 2 on is the only change, so it alone is saved.
            model.Rows[1].Activated = true;

            model.SaveCommand.Execute(null);

            var saved = ((List<MagReleaseActivationDTO>)tools.Saved).Single();
            Assert.True(saved.ID == 2 && saved.Activated);
        }

        [Fact]
        public void Announcements_carry_the_user_mdi_and_date_and_edits_write_the_message_through_message1()
        {
            // NewAnnouncement takes user id 5 and mdi id 2 from the constructor, plus the typed
            // fields, with date_created set to now.
            AnnouncementsDTO posted = new AnnouncmentsModel(5, 2) { Subject = "Hi", Message = "Text", Importance = 1 }.NewAnnouncement();
            Assert.Equal(new object[] { 5, 2, "Hi", "Text", 1 }, new object[] { posted.user_id, posted.mdi_id, posted.subject, posted.message, posted.importance });
            Assert.True((DateTime.Now - posted.date_created).TotalMinutes < 1);

            List<AnnouncementsDTO> written = null;
            // The callback gets the list being saved.
            var edit = new AnnouncementsEditModel(new List<AnnouncementsDTO> { new AnnouncementsDTO { ID = 1, message = "kept" } }, l => written = l);
            edit.Save();
            // Save copies each message into message1 and sets ButtonKey to 1.
            Assert.Equal("kept", written.Single().message1);
            Assert.Equal(1, edit.ButtonKey);
        }

        [Fact]
        public void Coordinators_of_the_checked_clients_are_reassigned_and_recorded()
        {
            // Clients 21 and 23 are checked.
            var tools = new FakeTools { Coords = { new CoordsDTO { ID = 21, IsChecked = true }, new CoordsDTO { ID = 22 }, new CoordsDTO { ID = 23, IsChecked = true } } };
            var model = new ReassignCoordsModel(tools);
            model.SearchCommand.Execute(null);
            // Candidates[1] is coordinator 12.
            model.SelectedCandidate = model.Candidates[1];

            // Reassign updates the checked rows and records history with the two rows and the
            // candidate.
            model.ReassignCommand.Execute(null);
            // ReassignDig passes the candidate's name too and records no history.
            model.ReassignDigCommand.Execute(null);
            model.SelectedCandidate = model.Candidates[0];
            // The -999 clearing entry passes no name, so that call ends in a blank.
            model.ReassignDigCommand.Execute(null);

            Assert.Equal(new[] { "UpdateCoordsInSH 21,23 12", "saveReassignHistory 2 Cleo", "UpdateDigCoordsInSH 21,23 12 Cleo", "UpdateDigCoordsInSH 21,23 -999 " }, tools.Calls);
        }

        [Fact]
        public void Lead_source_detail_is_added_under_the_selected_source_and_saved_by_the_dialog()
        {
            var tools = new FakeTools();
            var list = new ToolsLSModel(tools) { SelectedLeadSource = new ParentToolsDataDTO { ID = 7 } };
            // Adding a detail opens the dialog for callinsource with id 0, the selected source 7
            // as parent, a blank display and "Y".
            list.AddDetailCommand.Execute(null);

            // Display has spaces around it.
            var dlg = new AddEditLeadSourceDlgModel(tools, "callinsource", "Add", 0, 7, "", "Y") { Display = " Radio " };
            // OK saves the trimmed display and then closes.
            dlg.OkCommand.Execute(null);

            Assert.Equal(new[] { "ShowAddEditLeadSourceDlg callinsource Add 0 7  Y", "SaveLeadSource callinsource 0 7 Radio Y", "CloseAddEditLeadSource" }, tools.Calls);
        }

        [Fact]
        public void Industry_categories_save_added_and_changed_rows_with_their_group()
        {
            var tools = new FakeTools
            {
                CatGroups = { new ParentToolsDataDTO { ID = 1, InternalID = 1, Name = "Food", Active = "Y", Status = "C" }, new ParentToolsDataDTO { ID = 2, InternalID = 2, Name = "Auto", Active = "Y", Status = "C" } },
                Cats = { new ChildToolsDataDTO { ID = 10, InternalParentID = 1, Name = "Pizza", Active = "Y", Status = "C" } }
            };
            // Groups Food (1) and Auto (2), and category Pizza under group 1.
            var model = new ToolsCatModel(tools);
            // One Active edit; both Food and Pizza are expected with status M.
            model.Categories[0].Active = "N";
            model.NewName = "Home";
            // The new group Home gets status A and internal id 3, one past the stored groups.
            model.AddGroupCommand.Execute(null);
            model.NewName = "Roof";
            // Roof is added with status A under InternalParentID 3, the new group.
            model.AddCategoryCommand.Execute(null);

            // Only added or changed rows are sent, so the unchanged Auto is left out.
            model.SaveCommand.Execute(null);

            Assert.Equal(new[] { "UpdateCatData Food:M,Home:A / Pizza:M:1,Roof:A:3", "CloseToolsCatView" }, tools.Calls);
        }

        [Fact]
        public void Checked_magazine_and_envelope_zones_are_assigned_to_the_rep()
        {
            // Magazine area 4 and envelope area 9 are checked; area 5 is not.
            var tools = new FakeTools { MagAreas = { new AreasDTO { ID = 4, IsChecked = true }, new AreasDTO { ID = 5 } }, EnvAreas = { new EnvelopsArea { Id = 9, IsChecked = true } } };
            var model = new AssignZonesToRepViewModel(tools);
            // Reps[1] is rep 8.
            model.SelectedRep = model.Reps[1];

            model.AssignCommand.Execute(null);

            // Magazine zones go with type 'M' and envelope zones with type 'I'.
            Assert.Equal(new[] { "AddMagZones M 4 8", "AddEnvZones I 9 8" }, tools.Calls);
        }

        [Fact]
        public void QuickBooks_errors_checked_are_reset_for_import()
        {
            var tools = new FakeTools { QBErrors = { new QBErr { IDKEY = "a", ischecked = true }, new QBErr { IDKEY = "b" } } };
            // Only the checked error "a" is sent.
            new QBErrModel(tools).UpdateCommand.Execute(null);
            Assert.Equal("UpdateQBStatus a", tools.Calls.Single());
        }

        [Fact]
        public void Promotion_codes_are_added_and_the_edited_grid_saved()
        {
            var tools = new FakeTools { Promos = { new PromotionDto { PromotionId = 3, Active = "Y" } } };
            var model = new PromotionCodeSetupViewModel(tools) { NewName = "Spring", NewShortName = "SP" };
            // Adding sends the name, the short name and "Y".
            model.AddCommand.Execute(null);
            // The edited Active in the grid is saved through UpdatePromoCodeStatus.
            model.Codes[0].Active = "N";
            model.SaveCommand.Execute(null);

            Assert.Equal(new[] { "InsertPromotionCode Spring SP Y", "UpdatePromoCodeStatus 3 N" }, tools.Calls);
        }

        [Fact]
        public void Generated_cover_dockets_are_saved_and_the_next_docket_kept()
        {
            var tools = new FakeTools();
            var model = new GenerateCoverDocketModel(tools);
            tools.CoverDocketModel = model;

            // Generate starts at GetGlobalValue, 101, and adds a docket in zone B.
            model.GenerateCommand.Execute(null);
            model.SaveCommand.Execute(null);

            // Dockets holds the stored docket and the generated one.
            Assert.Equal(2, model.Dockets.Count);
            // Only the new docket B101 is saved; the next number, 102, is stored before closing.
            Assert.Equal(new[] { "SaveCoverDockets B101", "UpdateGlobalValue 102", "CloseCoverDockets" }, tools.Calls);
        }
    }
}
