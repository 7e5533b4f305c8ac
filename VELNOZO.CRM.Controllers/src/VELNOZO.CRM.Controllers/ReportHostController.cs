/*
 * Turns menu and dialog messages into report windows. Most report messages follow one path:
 * Messagehandler opens a picker dialog and returns if the user cancels; otherwise it builds a
 * fresh ReportHostViewModel, sets its ReportType and passes it with a title to
 * CreateReportDocument. Many pickers read controller fields such as m_show_combo,
 * m_show_all_pay_type or m_make_single_selection, so each case sets those fields before opening
 * its picker and resets some of them afterwards. GetAreasByMailings fills the exclusive picker's
 * area list from a database query. ShowAverageDollarRateReportByMailingDlg sets up and shows the
 * average-rate mailing picker, with an optional preset mode.
 */
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Model;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Forms;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {

        #region Methods

        #region Public



        /// <summary>
        /// Delivers its result through exclusive_picker_model.AreasList, not through the return
        /// value, which is null on every path. The area list holds one entry per distinct ID,
        /// sorted by area name.
        /// </summary>
        public List<AreasDTO> GetAreasByMailings(string mailings, string selectedTagIds)
        {
            // A blank or whitespace-only mailings string skips the query and clears the area list.
            if (mailings.Trim() == String.Empty)
            {
                exclusive_picker_model.AreasList = null;
                return null;
            }

            // The query runs through SQLUtils with this controller's connection string. Each
            // returned row must have an "Area" column and an "ID" column.
            DataTable ActiveList = new SQLUtils(connectionString).GetAreasByMailings(mailings, selectedTagIds);

            List<AreasDTO> areas = new List<AreasDTO>();

            for (int i = 0; i < ActiveList.Rows.Count; i++)
            {
                AreasDTO ar = new AreasDTO();
                ar.Area = ActiveList.Rows[i]["Area"].ToString();
                // The ID is read through its string form. An empty or non-numeric value makes
                // Convert.ToInt32 throw FormatException, which ends the whole call.
                ar.ID = Convert.ToInt32(ActiveList.Rows[i]["ID"].ToString());

                // Deduplicates by ID and keeps the first row seen. For example, rows (3,"North"),
                // (3,"North2"), (5,"East") give two entries: 3/North and 5/East. FindIndex scans
                // the list for every row, so the cost grows with rows times distinct areas.
                if (areas.FindIndex(p => p.ID == ar.ID) == -1)
                {
                    areas.Add(ar);
                }
            }
            // Sorts by area name with the default string comparison. OrderBy is stable, so entries
            // with equal names keep their order from the query.
            areas = areas.OrderBy(p => p.Area).ToList();

            exclusive_picker_model.AreasList = null;
            exclusive_picker_model.AreasList = areas;
            return null;
        }

        #endregion Public
        #endregion Methods
        /// <summary>
        /// Builds a new picker view model for the current user's mdiversion and id, sets the
        /// visibility of its control groups, creates the matching view and shows it modally.
        /// visible1 controls the show-all-mailings option and visible controls the average
        /// controls. The radio buttons and the category list also depend on the fields m_rb_visible
        /// and m_is_categ_visible.
        /// </summary>
        private void ShowAverageDollarRateReportByMailingDlg(bool visible1, bool visible, bool is_preset)
        {
            int mdiVersion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            mailingListPickerForAverageViewModel = new MailingListPickerForAverageViewModel(this, mdiVersion, userid);
            mailingListPickerForAverageViewModel.MailingYear = GetMailingYearList();

            // m_rb_visible is a controller field, not a parameter. When it is set, the radio
            // buttons are shown and the in-sales option starts checked. When it is clear,
            // IsCheckedInSales keeps the view model's default.
            if (m_rb_visible)
            {
                mailingListPickerForAverageViewModel.RBVisible = Visibility.Visible;
                mailingListPickerForAverageViewModel.IsCheckedInSales = true;
            }
            else
            {
                mailingListPickerForAverageViewModel.RBVisible = Visibility.Hidden;
            }

            if (visible1)
            {
                mailingListPickerForAverageViewModel.IsShowAllMailingsVisible = Visibility.Visible;
            }
            else
            {
                mailingListPickerForAverageViewModel.IsShowAllMailingsVisible = Visibility.Hidden;
            }

            // The average controls and the category list never show together. When visible is
            // true, the category list is hidden whatever m_is_categ_visible says. Only when
            // visible is false does that field decide.
            if (visible)
            {
                mailingListPickerForAverageViewModel.IsAverageControlsVisible = Visibility.Visible;
                mailingListPickerForAverageViewModel.IsCategLVisible = Visibility.Hidden;
            }
            else
            {
                mailingListPickerForAverageViewModel.IsAverageControlsVisible = Visibility.Hidden;

                if (m_is_categ_visible)
                {
                    mailingListPickerForAverageViewModel.IsCategLVisible = Visibility.Visible;
                }
                else
                {
                    mailingListPickerForAverageViewModel.IsCategLVisible = Visibility.Hidden;
                }

            }




            // The non-preset view uses the parameterless constructor. The preset view also gets
            // the connection string and user id, and it raises OnPresetsDlg, which opens the
            // category preset dialog.
            if (is_preset == false)
            {
                mailingListPickerViewForAverage = new MailingListPickerViewForAverage
                {
                    Owner = mailingListPickerForAverageViewModel.MainWindow,
                    DataContext = mailingListPickerForAverageViewModel,
                    m_is_preset = false
                };
            }
            else
            {
                mailingListPickerViewForAverage = new MailingListPickerViewForAverage(connectionString, true, profileController.CurrentUserProfile.UserDetails.id)
                {
                    Owner = mailingListPickerForAverageViewModel.MainWindow,
                    DataContext = mailingListPickerForAverageViewModel,
                    m_conn_str = connectionString,
                    m_is_preset = true
                };
                // Removing the handler before adding it means OnPresetsDlg is attached exactly
                // once to this view's event.
                mailingListPickerViewForAverage.OnPresetsDlg -= OnPresetsDlg;
                mailingListPickerViewForAverage.OnPresetsDlg += OnPresetsDlg;


            }




            // Checks the visibility already chosen above, so the categories table is queried only
            // when the category list will be visible.
            if (mailingListPickerForAverageViewModel.IsCategLVisible == Visibility.Visible)
            {
                DataTable TagsList = new SQLUtils(connectionString).GetCategoriesTable();
                Dictionary<int, string> tags = new Dictionary<int, string>();
                for (int i = 0; i < TagsList.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(TagsList.Rows[i]["id"].ToString());
                    string tag = TagsList.Rows[i]["category"].ToString();
                    // Dictionary.Add throws ArgumentException if the table has the same id twice.
                    // Values come from the "id" and "category" columns.
                    tags.Add(id, tag);
                }
                // CategDict must be set before FillCategCombo runs, because the combo is filled
                // from it.
                mailingListPickerViewForAverage.CategDict = tags;

                mailingListPickerViewForAverage.FillCategCombo();


            }

            // ShowDialog blocks until the user closes the picker. The choices stay in
            // mailingListPickerForAverageViewModel.
            mailingListPickerViewForAverage.ShowDialog();
        }
        /// <summary>
        /// Resolves the profile controller from the Unity container on every call and stores it in
        /// profileController, replacing the stored instance. GetCurrentUserProfile reads that same
        /// field.
        /// </summary>
        public IProfileController GetProflle()
        {
            profileController = Unity.ResolveFor<IProfileController>();
            return profileController;
        }
        /// <summary>
        /// Event handler for the preset view's presets button. It resolves ToolsController from the
        /// container and opens its category preset dialog.
        /// </summary>
        void OnPresetsDlg()
        {
            var toolscontroller = Unity.ResolveFor<ToolsController>();
            toolscontroller.ShowPresetDlgCateg();
        }

        #region Message Handler

        /// <summary>
        /// Resolves profileController on first use, because several pickers read the current user's
        /// details from it.
        /// </summary>
        private void Messagehandler(Messages message)
        {
            if (profileController == null)
            {
                profileController = Unity.ResolveFor<IProfileController>();
            }
            // A case that returns on cancel leaves the method before any report view model is
            // created. Return and break have the same effect here, since nothing follows the
            // switch. Each report type stores its view model in its own field, so opening a report
            // again replaces only that field.
            switch (message)
            {
                // The contest report needs no picker and opens straight away.
                case Messages.SHOW_CONTEST_FROM_MENU:
                    contestReportViewModel = new ReportHostViewModel(this);
                    contestReportViewModel.Model.ReportType = ReportTypes.Contest;
                    CreateReportDocument("Contest Report", ReportTypes.Contest, contestReportViewModel);
                    break;

                case Messages.SHOW_AREA_PICKER_VIEW:
                    ShowAreaPickerView(false, false, "");
                    break;

                case Messages.CLOSE_AREA_PICKER_VIEW:
                    // The close messages only close views that have been created. The field still
                    // holds the closed view afterwards.
                    if (areaPickerView != null) areaPickerView.Close();
                    break;

                case Messages.SHOW_CLIENT_SUMMERY_REPORT_FROM_MENU:
                    // Both client reports use the same new-client picker and read its DialogResult
                    // from m_new_client_picker_model.
                    ShowNewClientPicker();
                    if (m_new_client_picker_model.DialogResult == DialogResult.Cancel)
                        return;

                    clientSummeryReportViewModel = new ReportHostViewModel(this);
                    clientSummeryReportViewModel.Model.ReportType = ReportTypes.ClientSummery;
                    CreateReportDocument("Client Summary Report", ReportTypes.ClientSummery, clientSummeryReportViewModel);
                    break;

                case Messages.SHOW_NEW_CLIENTS_REPORT_FROM_MENU:
                    ShowNewClientPicker();
                    if (m_new_client_picker_model.DialogResult == DialogResult.Cancel)
                        return;

                    newClientsReportViewModel = new ReportHostViewModel(this);
                    newClientsReportViewModel.Model.ReportType = ReportTypes.NewClients;
                    CreateReportDocument("New Clients Report", ReportTypes.NewClients, newClientsReportViewModel);
                    break;

                case Messages.SHOW_LEAD_SALE_PERCENTAGE_TELE_REPORT_FROM_MENU:
                    // The six booleans select which parts of the shared date picker are shown. The
                    // two lead-sale reports differ only in the third flag.
                    ShowDatePickerView(false, false, false, false, true, false);
                    if (datePickerViewModel.DialogResult == DialogResult.Cancel)
                        return;

                    leadSalesPercentageTeleViewModel = new ReportHostViewModel(this);
                    leadSalesPercentageTeleViewModel.Model.ReportType = ReportTypes.LeadSalesPercentageTele;
                    CreateReportDocument("Lead Sale Percentage (Telemarketing) Report", ReportTypes.LeadSalesPercentageTele, leadSalesPercentageTeleViewModel);
                    break;

                case Messages.SHOW_LEAD_SALE_PERCENTAGE_SALES_REPORT_FROM_MENU:
                    ShowDatePickerView(false, false, true, false, true, false);
                    if (datePickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    leadSalesPercentageSalesViewModel = new ReportHostViewModel(this);
                    leadSalesPercentageSalesViewModel.Model.ReportType = ReportTypes.LeadSalesPercentageSales;
                    CreateReportDocument("Lead Sale Percentage (Sales) Report", ReportTypes.LeadSalesPercentageSales, leadSalesPercentageSalesViewModel);
                    break;

                case Messages.SHOW_ART_NOT_IN_EMAIL_LIST_REPORT_FROM_MENU:
                    // Single selection is turned on and the tag condition turned off only while
                    // this picker is open. Both are restored before the cancel check, so they
                    // return to their defaults even when the user cancels.
                    m_make_single_selection = true;
                    m_show_tags_cond = false;
                    ShowMailingListPickerView(false, false, null, false, true, false);
                    m_show_tags_cond = true;
                    m_make_single_selection = false;
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    artNotInEmailListReportViewModel = new ReportHostViewModel(this);
                    artNotInEmailListReportViewModel.Model.ReportType = ReportTypes.ArtNotInEmailList;
                    CreateReportDocument("Art Not In Email List Report", ReportTypes.ArtNotInEmailList, artNotInEmailListReportViewModel);
                    break;

                case Messages.SHOW_REPSALES_BY_MAILING_DATE_RANGE_REPORT_FROM_MENU:
                    // m_showrep_type is raised only around this date picker and cleared right
                    // after, so no other date picker sees it.
                    m_showrep_type = true;
                    ShowDatePickerView(false, true, false, true, true, true);
                    m_showrep_type = false;
                    if (datePickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    repsalesBymailingDateRangeViewModel = new ReportHostViewModel(this);
                    repsalesBymailingDateRangeViewModel.Model.ReportType = ReportTypes.RepSalesByMailingDateRange;
                    CreateReportDocument("Rep sales by Date Report", ReportTypes.RepSalesByMailingDateRange, repsalesBymailingDateRangeViewModel);
                    break;

                case Messages.SHOW_REPSALES_REP_BY_MAILING_REPORT_FROM_MENU:
                    // m_show_all_pay_type is set only for the duration of the picker call and
                    // cleared before the cancel check.
                    m_show_all_pay_type = true;
                    ShowMailingListPickerView(true, false, null, false, true, false);
                    m_show_all_pay_type = false;
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    repsalesRepBymailingViewModel = new ReportHostViewModel(this);
                    repsalesRepBymailingViewModel.Model.ReportType = ReportTypes.RepSalesByRepbyMailing;
                    CreateReportDocument("Rep sales by mailing Report", ReportTypes.RepSalesByRepbyMailing, repsalesRepBymailingViewModel);
                    break;

                case Messages.SHOW_SALES_PER_MAILING_REPORT_1_UPDATED_FROM_MENU:
                    // m_show_combo and m_show_formatted are set to false here but not restored.
                    // They keep those values until another case sets them.
                    m_show_combo = false;
                    m_show_formatted = false;
                    m_show_all_pay_type = true;
                    ShowMailingListPickerView(true, false, null, false, true, false);
                    m_show_all_pay_type = false;
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    productionByMailingWithOutMoneyViewModel = new ReportHostViewModel(this);
                    productionByMailingWithOutMoneyViewModel.Model.ReportType = ReportTypes.SalesPerMailingReport1;
                    CreateReportDocument("Production by mailing with money Report", ReportTypes.SalesPerMailingReport1, productionByMailingWithOutMoneyViewModel);
                    break;

                case Messages.SHOW_SALES_PER_MAILING_REPORT_2_UPDATED_FROM_MENU:
                    m_show_all_pay_type = true;
                    ShowMailingListPickerView(true, false, null, false, true, false);
                    m_show_all_pay_type = false;
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    productionByMailingWithMoneyViewModel = new ReportHostViewModel(this);
                    productionByMailingWithMoneyViewModel.Model.ReportType = ReportTypes.SalesPerMailingReport2;
                    CreateReportDocument("Production by mailing without money Report", ReportTypes.SalesPerMailingReport2, productionByMailingWithMoneyViewModel);
                    break;

                case Messages.SHOW_PRODUCTION_NOT_IN_AREA_REPORT_FROM_MENU:
                    ShowAreaPickerView(false, false, "");
                    if (areaPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    productionNotInAreaViewModel = new ReportHostViewModel(this);
                    productionNotInAreaViewModel.Model.ReportType = ReportTypes.ProductionNotInArea;
                    CreateReportDocument("Production Not in area Report", ReportTypes.ProductionNotInArea, productionNotInAreaViewModel);
                    break;

                case Messages.SHOW_NOT_IN_ANY_SALES_AREA_REPORT_FROM_MENU:
                    // Both not-in-any-sales reports run their whole picker and report flow inside
                    // the called methods, so this switch makes no cancel check for them.
                    ShowNotInByAreaReport();
                    break;

                case Messages.SHOW_NOT_IN_ANY_SALES_MAILING_REPORT_FROM_MENU:
                    ShowNotInByMailingReport();
                    break;

                case Messages.SHOW_NO_SIGNED_CONTRACT_REPORT_FROM_MENU:
                    // This picker's third argument is null, as in the other
                    // ShowMailingListPickerView calls, and the fourth flag is true only here.
                    ShowMailingListPickerView(false, false, null, true, false, false);
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    generalNotSingedContractViewModel = new ReportHostViewModel(this);
                    generalNotSingedContractViewModel.Model.ReportType = ReportTypes.GeneralNotSingedContract;
                    CreateReportDocument("No Signed Contract Report", ReportTypes.GeneralNotSingedContract, generalNotSingedContractViewModel);
                    break;

                case Messages.SHOW_PRODUCTION_ART_NOT_SINGED_OFF_FROM_MENU:
                    // The newer mailing picker reports cancel through ButtonKey: a value of 0
                    // means the user closed it without confirming.
                    ShowMailingListPickerViewNew();
                    if (mailingListPickerViewNewModel.ButtonKey == 0)
                        return;
                    productionArtNotSingedOffViewModel = new ReportHostViewModel(this);
                    productionArtNotSingedOffViewModel.Model.ReportType = ReportTypes.ProductionArtNotSingedOff;
                    CreateReportDocument("Art Not Signed off Report", ReportTypes.ProductionArtNotSingedOff, productionArtNotSingedOffViewModel);
                    break;

                case Messages.SHOW_PRODUCTION_BY_CLIENT_FROM_MENU:
                    m_show_combo = false;
                    m_show_formatted = false;
                    // Production by client shows the extra users and hides the regular users.
                    // These four flags are not restored after the picker closes.
                    m_show_extraUsers = true;
                    m_show_regUsers = false;
                    ShowAdvancedMailingListPicker(true, false, true, false);
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    productionByClientViewModel = new ReportHostViewModel(this);
                    productionByClientViewModel.Model.ReportType = ReportTypes.ProductionByClient;
                    CreateReportDocument("Production By Client Report", ReportTypes.ProductionByClient, productionByClientViewModel);
                    break;

                case Messages.SHOW_MONEY_SAVER_PRODUCTION_BY_CLIENT_FROM_MENU:
                    m_show_combo = false;
                    m_show_formatted = false;
                    m_show_extraUsers = true;
                    m_show_regUsers = false;
                    ShowAdvancedMailingListPicker(true, false, true, false);
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    moneySaverProductionByClientViewModel = new ReportHostViewModel(this);
                    moneySaverProductionByClientViewModel.Model.ReportType = ReportTypes.MoneySaverProductionByClient;
                    CreateReportDocument("MoneySaver Production By Client Report", ReportTypes.MoneySaverProductionByClient, moneySaverProductionByClientViewModel);
                    break;

                case Messages.SHOW_TELEMARKETING_LEADS_REPORT_FROM_MENU:
                    ShowDatePickerView(true, false, false, false, false, false);
                    if (datePickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    telemarketingLeadsReportViewModel = new ReportHostViewModel(this);
                    telemarketingLeadsReportViewModel.Model.ReportType = ReportTypes.TelemarketingLeads;
                    CreateReportDocument("Telemarketing Leads Report", ReportTypes.TelemarketingLeads, telemarketingLeadsReportViewModel);
                    break;

                case Messages.SHOW_TELEMARKETING_CALLIN_1_REPORT_FROM_MENU:
                    ShowDatePickerView(true, false, false, false, false, false);
                    if (datePickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    telemarketingCallin1ReportViewModel = new ReportHostViewModel(this);
                    telemarketingCallin1ReportViewModel.Model.ReportType = ReportTypes.TelemarketingCallin1;
                    CreateReportDocument("Telemarketing Call 1 Report", ReportTypes.TelemarketingCallin1, telemarketingCallin1ReportViewModel);
                    break;

                case Messages.SHOW_TELEMARKETING_CALLIN_2_REPORT_FROM_MENU:
                    ShowDatePickerView(false, false, false, false, true, false);
                    if (datePickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    telemarketingCallin2ReportViewModel = new ReportHostViewModel(this);
                    telemarketingCallin2ReportViewModel.Model.ReportType = ReportTypes.TelemarketingCallin2;
                    CreateReportDocument("Telemarketing Call 2 Report", ReportTypes.TelemarketingCallin2, telemarketingCallin2ReportViewModel);
                    break;

                case Messages.SHOW_ADMIN_SALES_PER_MAILING_REPORT_FROM_MENU:
                    // The admin sales report turns the combo and formatted output on and enables
                    // team mode for this picker only. m_is_team is cleared after the call, but
                    // m_show_combo and m_show_formatted stay true afterwards.
                    m_show_combo = true;
                    m_is_team = true;
                    m_show_formatted = true;

                    ShowAdvancedMailingListPicker(false, true, false, true);
                    m_is_team = false;
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    adminSalesPerMailingReportViewModel = new ReportHostViewModel(this);
                    adminSalesPerMailingReportViewModel.Model.ReportType = ReportTypes.AdminSalesPerMailingReport;
                    CreateReportDocument("Sales Per Mailing Report", ReportTypes.AdminSalesPerMailingReport, adminSalesPerMailingReportViewModel);
                    break;

                case Messages.SHOW_REP_SALES_PER_MAILING_FROM_MENU:
                    m_show_combo = false;
                    m_show_formatted = false;
                    m_show_extraUsers = false;
                    // The rep sales report reverses the user flags of the production-by-client
                    // cases: regular users are shown and extra users hidden.
                    m_show_regUsers = true;
                    ShowAdvancedMailingListPicker(false, true, true, true);
                    if (mailingListPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    repSalesPerMailingReportViewModel = new ReportHostViewModel(this);
                    repSalesPerMailingReportViewModel.Model.ReportType = ReportTypes.RepSalesByMailingReport;
                    CreateReportDocument("Sales Per-Mailing", ReportTypes.RepSalesByMailingReport, repSalesPerMailingReportViewModel);
                    break;

                case Messages.SHOW_CATEGORY_AVAILABILITY_REPORT_FROM_MENU:
                    // The category availability report is created with
                    // ReportTypes.PanelsAvailabilityReport.
                    ShowCategoryPickerView();
                    if (categoryPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;
                    categoryAvailabilityReportViewModel = new ReportHostViewModel(this);
                    categoryAvailabilityReportViewModel.Model.ReportType = ReportTypes.PanelsAvailabilityReport;
                    CreateReportDocument("Category Availability", ReportTypes.PanelsAvailabilityReport, categoryAvailabilityReportViewModel);
                    break;

                case Messages.SHOW_CAMPAIGN_CONTRIBUTION_BY_PANEL_REPORT_FROM_MENU:
                    ShowCampaignContributionPicker();
                    // The campaign contribution picker signals cancel with ButtonCode 0 rather
                    // than a DialogResult.
                    if (m_campaign_contribution_model.ButtonCode == 0)
                        return;

                    campaignContributionReport = new ReportHostViewModel(this);
                    campaignContributionReport.Model.ReportType = ReportTypes.CampaignContributionByPanel;

                    CreateReportDocument("Campaign Contribution by Panel", ReportTypes.CampaignContributionByPanel, campaignContributionReport);
                    break;

                case Messages.CLOSE_ART_NOT_IN_EMAIL_LIST_REPORT_VIEW:
                    // Closes both rep selection views if they exist, since either can be open for
                    // this report.
                    if (repSelectionView1 != null) repSelectionView1.Close();
                    if (repSelectionView != null) repSelectionView.Close();
                    break;

                case Messages.CLOSE_SHOW_SEARCH_CATEGORY_VIEWED:
                    if (categoryPickerView != null) categoryPickerView.Close();
                    break;

                case Messages.SHOW_ADMIN_SALES_PER_MAILING_REPORT_DLG:
                    // After the company mailing picker, this message opens a dedicated accounts
                    // view instead of going through CreateReportDocument.
                    ShowCompanyMailingPickerDialog();
                    if (companyMailingPickerViewModel.DialogResult == DialogResult.Cancel)
                        return;

                    ShowAccountsSalesPerMailingReportView();
                    break;

                case Messages.CLOSE_SHOW_LEAD_SALES_VIEWED:
                    if (datePickerView != null) datePickerView.Close();
                    break;

                case Messages.CLOSE_MONEY_REPORT_VIEWD:
                    // Closes the mailing picker and the mailing company picker, whichever have
                    // been created.
                    if (mailingListPickerView != null) mailingListPickerView.Close();
                    if (mailingCompanyPickerView != null) mailingCompanyPickerView.Close();
                    break;

                case Messages.SHOW_SALES_ANALYSIS_FROM_MENU:
                    // The sales analysis view opens with no picker or cancel check in this switch.
                    ShowSalesAnalysisView();
                    break;
            }
        }
        /// <summary>
        /// Reads profileController without a null check, so GetProflle or Messagehandler must have
        /// run first. Otherwise a NullReferenceException is thrown.
        /// </summary>
        public UserProfile GetCurrentUserProfile()
        {
            return profileController.CurrentUserProfile;
        }
        #endregion
    }
}
