/*
 * Checks the report pickers' rules: which default entry they start on, how checked rows become
 * comma-joined id strings, and when OK closes them. Reports is a fake IReportHostController whose
 * list methods return a few fixed ids. It notes the mailings query, any closing and the connection
 * answer in fields. The expected strings are built from the ids it hands out.
 * SalesByRepSumPickerModel is built without running its constructor and is given its reps list by
 * reflection.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Presentation.Tests
{
    public class ReportPickerRulesTests
    {
        /// <summary>
        /// Fake report host: list methods return fixed ids, the close methods all set Closed, and
        /// CheckConnection answers with Connected; the print and other methods do nothing.
        /// </summary>
        private class Reports : IReportHostController
        {
            /// <summary>
            /// Publication ids and year of the last mailings query, joined with "/".
            /// </summary>
            public string AskedMailings;
            /// <summary>
            /// Shared by the three close methods, so a test only learns that one of them ran.
            /// </summary>
            public bool Closed;
            public bool Connected;

            /// <summary>
            /// Reps 7 and 9, in that order, which is the order RepsList and RepsOrAll follow.
            /// </summary>
            public List<RepsDTO> GetActiveSalesmans() { return new List<RepsDTO> { new RepsDTO { ID = 7, FullName = "Ann Rep" }, new RepsDTO { ID = 9, FullName = "Bob Rep" } }; }
            public List<RepsDTO> GetREPTeam() { return new List<RepsDTO> { new RepsDTO { ID = 3, FullName = "Team A" } }; }
            /// <summary>
            /// Publications 1 and 2, which the mailings query is expected to get as "1,2".
            /// </summary>
            public List<publication> GetPublications() { return new List<publication> { new publication { id = 1 }, new publication { id = 2 } }; }
            public List<MagazinesTagsDto> GetMagTags() { return new List<MagazinesTagsDto>(); }
            public List<MailingDto> GetMailingsByListPublsAndYear(string publs, int year, bool is_fr, string div)
            {
                AskedMailings = publs + "/" + year;
                // Mailing groups 11, 12 and 13; the pickers' grids and Mailings follow this order.
                return new List<MailingDto> { new MailingDto { MailingGroupId = 11 }, new MailingDto { MailingGroupId = 12 }, new MailingDto { MailingGroupId = 13 } };
            }
            /// <summary>
            /// Releases 40 and 41 feed the category picker's Releases.
            /// </summary>
            public List<ReleaseDto> GetAreaInformation(int selectedYear) { return new List<ReleaseDto> { new ReleaseDto { ReleaseId = 40 }, new ReleaseDto { ReleaseId = 41 } }; }
            /// <summary>
            /// Categories 5 and 6, so index 1 is category 6.
            /// </summary>
            public List<CategsDTO> GetCategsList() { return new List<CategsDTO> { new CategsDTO { ID = 5 }, new CategsDTO { ID = 6 } }; }
            public List<int> GetMailingYearList() { return new List<int> { 2025 }; }
            public void CloseMailingListPickerViewNew() { Closed = true; }
            public bool CheckConnection() { return Connected; }
            public void CloseCheckConnDlg() { Closed = true; }
            public void FillCoords() { }
            public List<PublicationsDTO> GetPublDto(bool all) { return new List<PublicationsDTO>(); }
            public List<ReleaseDto> GetReleaseDataByPublAndAreaFilter(int year, int publ_id, string area_filter, string div) { return null; }
            public int ShowRepSelectionWindow(bool show_rep_part) { return 0; }
            public string ShowShowMailingListPickerWindow() { return null; }
            public void PrintCoverDocket(DataTable dt, CoversDocketData item) { }
            public void PrintDocket(PrintDockDTO data) { }
            public void PrintEnvOrderSummary(int order_num) { }
            public void PrintQuote(string quote_id) { }
            public void PrintNewQuote(string quote_id) { }
            public void OrderEnvReport(string company_name, int order_id, string publ_name, string cl_status) { }
            public void OrderEnvReport2(string company_name, List<EnvelopsOrder> l, string cl_status) { }
            public void OrderEnvReportForSelectedSales(string publ_name, SalesListEnvDataDto salesListEnvDataDto) { }
            public void PrintPrintOrder(EnvPrintOrderViewData order) { }
            public void GeneratePrintOrderExcelFile(string folder, EnvPrintOrderViewData order, List<PrintOrderPrintData> items) { }
            public void PrintInvoicesCompareReap(List<InvoicesCRMDTO> l_crm, List<InvoicesQBDTO> l_qb, string year, string selected_div, string qb_file, string date_par) { }
            public int ShowCheckConnDlg() { return 0; }
            public IProfileController GetProflle() { return null; }
            public List<PagesRequestDTO> GetPagesList() { return null; }
            public List<AreasDTO> GetAreasByMailings(string mailings, string selectedTagIds) { return null; }
            public string SelectedMailingsStr { get; set; }
            public string SelectedAreasStr { get; set; }
            public string SelectedCategoriesStr { get; set; }
            public void CloseCampaignContributionPicker() { Closed = true; }
        }

        [Fact]
        public void Mailing_list_picker_starts_with_no_team_and_gives_the_checked_mailings_reps_and_companies()
        {
            var controller = new Reports();
            // Third argument 4: not the case in which the rep's own id is preselected.
            var manager = new MailingListPickerModel(controller, 7, 4, false);

            // The teams list starts with a -99 entry, selected, standing for no team.
            Assert.Equal(-99, manager.TeamsList[0].ID);
            Assert.Same(manager.TeamsList[0], manager.SelectedTeam);
            Assert.Equal(0, manager.SelectedSalesRepId);
            // With third argument 1, the rep's own id 7 is preselected.
            Assert.Equal(7, new MailingListPickerModel(controller, 7, 1, false).SelectedSalesRepId);

            // Setting the year runs the mailings query for all publications.
            manager.SelectedMailingYear = 2025;
            Assert.Equal("1,2/2025", controller.AskedMailings);
            // Rows 0 and 2 are groups 11 and 13; RepsList[1] is rep 9.
            manager.GridList[0].IsChecked = manager.GridList[2].IsChecked = true;
            manager.RepsList[1].IsChecked = true;
            manager.CompaniesList = new List<CompaniesDTO> { new CompaniesDTO { ID = 4, IsChecked = true }, new CompaniesDTO { ID = 8 } };
            // OK joins the checked ids of each list into a string and sets DialogResult to OK.
            manager.OkCommand.Execute(null);

            Assert.Equal("11,13", manager.MailingListIds);
            Assert.Equal("9", manager.RepsIds);
            Assert.Equal("4", manager.CompanyIds);
            Assert.Equal(System.Windows.Forms.DialogResult.OK, manager.DialogResult);
        }

        // production by mailing without money: a rep (mdiversion 1) himself, else the checked reps or all, never "in ()"
        [Fact]
        public void Production_without_money_takes_the_rep_himself_or_the_checked_or_all_reps()
        {
            var controller = new Reports();
            // Third argument 1: RepsOrAll is just the rep's own id.
            Assert.Equal("7", new MailingListPickerModel(controller, 7, 1, false).RepsOrAll);
            var manager = new MailingListPickerModel(controller, 7, 4, false);
            // With nothing checked it gives every rep's id, so the string is never empty.
            Assert.Equal("7,9", manager.RepsOrAll);
            manager.RepsList[1].IsChecked = true;
            // Once a rep is checked, only the checked ones count.
            Assert.Equal("9", manager.RepsOrAll);
        }

        // sales by rep summary / by mailings: picking a team picks its reps (the report covers the team its Team parameter names)
        [Fact]
        public void Picking_a_team_picks_its_reps()
        {
            // the picker's own constructor reads the reps from the database: the reps are handed to it here
            var model = (SalesByRepSumPickerModel)FormatterServices.GetUninitializedObject(typeof(SalesByRepSumPickerModel));
            // Rep 7 has SuperID 3; rep 9 has none.
            var reps = new List<RepsDTO> { new RepsDTO { ID = 3 }, new RepsDTO { ID = 7, SuperID = 3 }, new RepsDTO { ID = 9 } };
            typeof(SalesByRepSumPickerModel).GetField("m_all_reps", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model, reps);

            // Team 3 gives itself plus the reps whose SuperID is 3, "3,7"; rep 9 stays out.
            model.SelectedTeam = new RepsDTO { ID = 3 };
            Assert.Equal("3,7", model.SelectedRepsStr);
            // The -99 team means no team, so no reps are picked.
            model.SelectedTeam = new RepsDTO { ID = -99 };
            Assert.Equal("", model.SelectedRepsStr);
        }

        [Fact]
        public void Art_not_signed_off_picker_needs_a_mailing_and_gives_its_mailing_group()
        {
            var controller = new Reports();
            // The year is set at construction, so Mailings holds groups 11, 12 and 13.
            var model = new MailingListPickerViewNewModel(controller) { SelectedMailingYear = 2025 };

            // Without a selected mailing, OK does nothing: ButtonKey stays 0 and the picker stays
            // open.
            model.OkCommand.Execute(null);
            Assert.Equal(0, model.ButtonKey);
            Assert.False(controller.Closed);

            // Mailings[1] is group 12.
            model.SelectedMailing = model.Mailings[1];
            model.OkCommand.Execute(null);
            Assert.Equal(1, model.ButtonKey);
            Assert.True(controller.Closed);
            Assert.Equal(12, model.SelectedMailing.MailingGroupId);
        }

        [Fact]
        public void Category_picker_gives_the_checked_categories_and_areas_and_the_connection_check_its_result()
        {
            // Setting the year loads the categories and releases lists.
            var model = new CategoryPickerViewModel(new Reports()) { SelectedMailingYear = 2025 };
            // CategsList[1] is category 6 and Releases[0] is release 40.
            model.CategsList[1].IsChecket = true;
            model.Releases[0].IsChecked = true;
            model.OkCommand.Execute(null);

            Assert.Equal("6", model.CategIds);
            Assert.Equal("40", model.ReleaseIds);
            Assert.Equal(System.Windows.Forms.DialogResult.OK, model.DialogResult);
            // Result mirrors CheckConnection: 0 when it returns false, 1 when it returns true.
            Assert.Equal(0, new CheckConnectionModel(new Reports()).Result);
            Assert.Equal(1, new CheckConnectionModel(new Reports { Connected = true }).Result);
        }
    }
}
