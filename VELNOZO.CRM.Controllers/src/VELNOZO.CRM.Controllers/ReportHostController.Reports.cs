/*
 * Chooses the .rdlc for a report type and fills the report with data, taking the query arguments
 * from the picker view model that was set when that picker closed. InitilizeReportView sets the
 * file path first. It then either hands off to a dedicated Initialize* method or, for any other
 * type, calls ReportData and adds the result as the single data source "DataSet1". ReportData
 * reads the FR flag, division and user id from the current profile and passes them into the
 * queries. It runs SqlCommands from ReportDomainService through Fill, or takes tables straight
 * from SQLUtils or SqlUtilsReports. The small helpers turn picker selections into the ids, dates
 * and comma lists the queries take, and the public lists feed the pickers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.View.Controls;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    /// Maps a report type to its file name only; InitilizeReportView combines that name with the
    /// program path and the Reports folder.
    /// </summary>
    public static class ReportFiles
    {
        /// <summary>
        ///     The .rdlc (under Reports\ beside the program, else embedded in it) of the reports whose data this controller
        ///     fills in InitilizeReportView; the reports with an Initialize* method of their own set their ReportPath there.
        /// </summary>
        public static string For(ReportTypes type)
        {
            // The enum member's name is the file name, so ReportTypes.Contest gives
            // "Contest.rdlc"; renaming a member means renaming its .rdlc as well.
            return type + ".rdlc";
        }
    }

    /// <summary>
    ///     The report view of each report type: its .rdlc and the data it is filled with
    /// </summary>
    public partial class ReportHostController
    {
        /// <summary>
        /// The host view model that receives the DataSet1 source in the default branch; the
        /// not-in-area and not-in-mailing cases also read their ids from its Model.
        /// </summary>
        private ReportHostViewModel m_report_view_model;

        /// <summary>
        ///     Picks the .rdlc of the report about to open and fills its data (from the picker that was just closed)
        /// </summary>
        private void InitilizeReportView(ReportTypes type)
        {
            ReportViewerControl.m_e = null;
            // This is set for every type, including those handled by a dedicated method; for
            // example, RetentionReport resolves to <m_st_path>\Reports\RetentionReport.rdlc.
            ReportViewerControl.ReportPath = Path.Combine(m_st_path, "Reports", ReportFiles.For(type));
            // The listed types fill their own report models with one or more named data sets and
            // parameters; every other type falls to the default branch.
            switch (type)
            {
                case ReportTypes.TelemarketingCallin1: InitilzeTelemarketingCallIn1Report(); break;
                case ReportTypes.TelemarketingCallin2: InitilizeTelemarketingCallIn2Report(); break;
                case ReportTypes.TelemarketingLeads: InitilizeTelemarketingLeadsReport(); break;
                case ReportTypes.InsertionAndCoverOrder: InitializeInsCovOrderReport(); break;
                case ReportTypes.IndividualFlyersRequired: InitializeIndividFlyersRep(); break;
                case ReportTypes.StationDistribution: InitializeStationDistrReport(); break;
                case ReportTypes.SalesByRepSum: InitializeSalesByRepReport(); break;
                case ReportTypes.SalesByRepSum1: InitializeSalesByRepReport1(); break;
                case ReportTypes.EnvDetailsRevenueReport: InitializeEnvDetailsRevenueRep(); break;
                case ReportTypes.CoversReport: InitializeCoversRep(); break;
                case ReportTypes.EnvSummarySizeRevenueReport: InitializeEnvSummarySizeRevenueRep(); break;
                case ReportTypes.EnvCoverOrders: InitializeEnvCoverOrders(); break;
                case ReportTypes.ComparisonReportByPubl: InitializeComparisonRepByPubl(); break;
                case ReportTypes.ComparisonReportByReps: InitializeComparisonRepByReps(); break;
                case ReportTypes.InsertionOrder: InitializeInsOrderReport(); break;
                case ReportTypes.RetentionReport: InitializeRetentionReport(); break;
                default:
                    // Data is added only when the model has no source yet, so opening the same
                    // model again does not add a second DataSet1. ReportData reads
                    // m_report_view_model.Model, so the null check must come first.
                    if (m_report_view_model != null && m_report_view_model.Model.ReportDataSources.Count == 0)
                    {
                        // a report with no data method shows no rows (an empty table, not a missing data source)
                        DataTable data = ReportData(type) ?? new DataTable();
                        // Each .rdlc that reaches this branch must call its data set DataSet1, the
                        // only name given here.
                        m_report_view_model.Model.ReportDataSources.Add(new ReportDataSource("DataSet1", data));
                    }
                    break;
            }
        }

        /// <summary>
        ///     The data of the reports that only name their type: the query that the picker's choices select
        /// </summary>
        private DataTable ReportData(ReportTypes type)
        {
            // A new domain service and a new SQLUtils are built on each call on the same
            // connection string; each case uses one of them, or SqlUtilsReports.
            var rds = new ReportDomainService();
            var sql = new SQLUtils(connectionString);
            // FR mode needs both the FR build and the user's sendmsg value "Y". is_fr carries the
            // same flag as the "Y"/"N" string that some commands take, so an FR build with sendmsg
            // "N" gives fr false and is_fr "N".
            bool fr = service.IsFRVer() && profileController.CurrentUserProfile.UserDetails.sendmsg == "Y";
            string is_fr = fr ? "Y" : "N";
            string div = profileController.CurrentUserProfile.UserDetails.user_division;
            int user_id = profileController.CurrentUserProfile.UserDetails.id;
            // Only the two not-in cases below read this model, taking their area, mailing and rep
            // ids from the host rather than from a picker.
            ReportHostModel model = m_report_view_model.Model;
            switch (type)
            {
                case ReportTypes.Contest:
                    // These rows come from the service rather than SQL and become a table named
                    // Contest, with one column per property.
                    return service.GetContestReportData().Cast<contest>().AsDataTable("Contest");
                case ReportTypes.ClientSummery:
                    // Both new-client reports pass their dates as dashed strings through Date,
                    // with an empty third argument.
                    return sql.GetNewClientSummaryrep(Date(m_new_client_picker_model.StartDate), Date(m_new_client_picker_model.EndDate), "");
                case ReportTypes.NewClients:
                    return sql.NewCl22(Date(m_new_client_picker_model.StartDate), Date(m_new_client_picker_model.EndDate), "");
                case ReportTypes.LeadSalesPercentageTele:
                    // The telemarketing and sales percentage reports take the date range and the
                    // picked reps of the shared date picker, with dates as yyyy/MM/dd strings.
                    return sql.MakeTelemarketingPercentRep1(datePickerViewModel.SelectedStartDate.ToString("yyyy/MM/dd"), datePickerViewModel.SelectedEndDate.ToString("yyyy/MM/dd"), datePickerViewModel.SelectedReps);
                case ReportTypes.LeadSalesPercentageSales:
                    // all lead sources
                    return sql.MakeSalesPercentRep1(datePickerViewModel.SelectedStartDate.ToString("yyyy/MM/dd"), datePickerViewModel.SelectedEndDate.ToString("yyyy/MM/dd"), "", "", datePickerViewModel.SelectedReps);
                case ReportTypes.ArtNotInEmailList:
                    // Only the first selected mailing group counts; with none selected,
                    // FirstMailingGroup passes -1.
                    return Fill(rds.GetArtNotInEmailListReportFill(FirstMailingGroup()));
                case ReportTypes.RepSalesByMailingDateRange:
                    // Unlike the percentage reports, this command takes the start and end as
                    // DateTime values rather than formatted strings.
                    return Fill(rds.GetCommandForSalesPerMailingByDateRange(datePickerViewModel.PaymentTypeIds, datePickerViewModel.SelectedStartDate, datePickerViewModel.SelectedEndDate, datePickerViewModel.SelectedReps, 0));
                // A user whose mdiversion is 1 is queried under his own id; anyone else is queried
                // under the rep picked in the list.
                case ReportTypes.RepSalesByRepbyMailing:
                    // show type: the picked Contracts choice (0 all, 1 active, 2 cancelled, 3 pending)
                    return Fill(rds.GetCommandForSalesPerMailingBymailing(mailingListPickerViewModel.TagsIds, mailingListPickerViewModel.RepsIds, mailingListPickerViewModel.PaymentTypeIds,
                        mailingListPickerViewModel.MailingListIds, profileController.CurrentUserProfile.UserDetails.mdiversion == 1 ? user_id : mailingListPickerViewModel.SelectedSalesRepId, m_selected_index, is_fr, div));
                case ReportTypes.SalesPerMailingReport1:
                    return Fill(rds.GetCommandForProductionByMailing1(mailingListPickerViewModel.TagsIds, false, mailingListPickerViewModel.MailingListIds, is_fr, div));
                // Without the Coordinators tick, RepsOrAll goes as the rep argument. With the
                // tick, a picked coordinator with id 12 goes as "12", and with none picked every
                // key of GetCoords is joined, e.g. "3,7,12".
                case ReportTypes.SalesPerMailingReport2:
                    // "Coordinators" ticked: the coordinator picked, or all of them (FillCoords lists them in the single-rep list)
                    return Fill(rds.GetCommandForProductionByMailing2(mailingListPickerViewModel.TagsIds, false, mailingListPickerViewModel.MailingListIds,
                        !mailingListPickerViewModel.IsRepsAsCoords ? mailingListPickerViewModel.RepsOrAll
                        : mailingListPickerViewModel.SelectedSalesRepId > 0 ? mailingListPickerViewModel.SelectedSalesRepId.ToString() : string.Join(",", GetCoords().Keys),
                        mailingListPickerViewModel.IsRepsAsCoords, is_fr, div));
                case ReportTypes.ProductionNotInArea:
                    // Only the ticked rows of the area grid go, as a comma list of their release
                    // ids.
                    return Fill(rds.GetCommandForProductionByArea(GetReleaseAreaIdString(areaPickerViewModel.GridList.Where(p => p.IsChecked).ToList()), is_fr, div));
                case ReportTypes.NotInByAreaReport:
                    // m_area_rep_id wins when it is above zero; at 0 the host model's RepId is
                    // used instead.
                    return Fill(rds.GetCommandForNotInArea(is_fr, div, model.PastAreaIds, model.CurrentAreaIds, m_area_rep_id > 0 ? m_area_rep_id : model.RepId));
                case ReportTypes.NotInByMailingReport:
                    return Fill(rds.GetCommandForNotInMailing(is_fr, div, model.TagsIds, model.RepsIds, model.PastMailingIds, model.CurrentMailingIds, model.RepId));
                case ReportTypes.GeneralNotSingedContract:
                    // "all dates" (use_entry_date): no entry-date range; a rep (mdiversion 1) sees his own sales, managers the picked rep or all
                    return Fill(rds.GetCommandForNotSignedContract(mailingListPickerViewModel.TagsIds, mailingListPickerViewModel.RepsIds, mailingListPickerViewModel.MailingListIds,
                        mailingListPickerViewModel.IsAllDates, profileController.CurrentUserProfile.UserDetails.mdiversion == 1 ? user_id : mailingListPickerViewModel.SelectedSalesRepId,
                        mailingListPickerViewModel.StartDate.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), mailingListPickerViewModel.EndDate.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), is_fr, div));
                case ReportTypes.ProductionArtNotSingedOff:
                    // With no mailing selected the group id is -1, and with no rep selected the
                    // rep is an empty string.
                    return Fill(rds.GetSqlCommandNotSigneOffFill(mailingListPickerViewNewModel.SelectedMailing == null ? -1 : mailingListPickerViewNewModel.SelectedMailing.MailingGroupId,
                        mailingListPickerViewNewModel.SelectedRep == null ? "" : mailingListPickerViewNewModel.SelectedRep.ID.ToString(), is_fr, div));
                // This one table comes from SqlUtilsReports as a ready table, not through a domain
                // command and Fill.
                case ReportTypes.ProductionByClient:
                    // every payment type; m_selected_index: the contracts shown (0 all, 1 active, 2 cancelled, 3 pending)
                    return new SqlUtilsReports(connectionString).GetProductionByMailingTable1(mailingListPickerViewModel.TagsIds, mailingListPickerViewModel.RepsIds, mailingListPickerViewModel.MailingListIds,
                        "", false, mailingListPickerViewModel.SelectedSalesRepId, true, m_selected_index);
                case ReportTypes.AccountSalesPerMailing:
                    // Every payment type goes, joined by AllPaymentTypeIds, together with the
                    // mailings, dates and companies of the company picker.
                    return Fill(rds.GetCommandForAccountsSalesPerMailing(AllPaymentTypeIds(), companyMailingPickerViewModel.MailingListIds, false, companyMailingPickerViewModel.StartDate,
                        companyMailingPickerViewModel.EndDate, companyMailingPickerViewModel.CompanyIds));
                case ReportTypes.PanelsAvailabilityReport:
                    return sql.GetExclusiveDataByCategAndMailing(categoryPickerViewModel.CategIds, categoryPickerViewModel.ReleaseIds);
                case ReportTypes.CampaignContributionByPanel:
                    // With no year picked the current year is used; a picked year string is parsed
                    // with Convert.ToInt32, so a non-numeric year throws.
                    return sql.GetCampaignContributionReportData(m_campaign_contribution_model.SelectedYear == null ? DateTime.Today.Year : Convert.ToInt32(m_campaign_contribution_model.SelectedYear.Year), 0);
                case ReportTypes.EnvSummaryRevenueReport:
                    // the FR build: a division user's division, as the size and details reports
                    return Fill(fr ? rds.GetSQLCommandForEnvSummaryRevenueFR(m_flyers_required_picker_model.SelectedReleases, m_flyers_required_picker_model.CircType,
                        m_flyers_required_picker_model.SelectedMultiCamp, m_flyers_required_picker_model.SelectedYear == null ? "" : m_flyers_required_picker_model.SelectedYear.Year, div)
                        : rds.GetSQLCommandForEnvSummaryRevenue(m_flyers_required_picker_model.SelectedReleases, m_flyers_required_picker_model.CircType,
                        m_flyers_required_picker_model.SelectedMultiCamp, m_flyers_required_picker_model.SelectedYear == null ? "" : m_flyers_required_picker_model.SelectedYear.Year));
                case ReportTypes.EnvelopeFlyersRequired:
                case ReportTypes.MoneySaverEnvProductionReport:
                    // the picked panels (none: all), and in the FR build the division; the cover flyers are joined in
                    string flyers_year = m_flyers_required_picker_model.SelectedYear == null ? "" : m_flyers_required_picker_model.SelectedYear.Year;
                    // Both report types share this query; the FR variant adds the division, and an
                    // unpicked year goes as an empty string.
                    return fr ? sql.GetTableForFlyersRequestedReportNewFR(m_flyers_required_picker_model.SelectedReleases, m_flyers_required_picker_model.SelectedCampaignName, flyers_year, div, m_flyers_required_picker_model.SelectedPanels)
                        : sql.GetTableForFlyersRequestedReportNew(m_flyers_required_picker_model.SelectedReleases, m_flyers_required_picker_model.SelectedCampaignName, flyers_year, m_flyers_required_picker_model.SelectedPanels);
                // The users go as a comma list of the multi-selected IDs, or empty when that list
                // is null. The rep falls back from the all-reps tick to SingleRep's ID and then to
                // SID.
                case ReportTypes.DistributionSummary:
                    // -99: every rep
                    return Fill(rds.GetSQLCommandForDistribSummaryRep2(m_flyers_required_picker_model.MultiSelectedUsers == null ? "" : string.Join(",", m_flyers_required_picker_model.MultiSelectedUsers.Select(p => p.ID)),
                        FirstRelease(), m_flyers_required_picker_model.IsAllReps ? -99 : m_flyers_required_picker_model.SingleRep != null ? m_flyers_required_picker_model.SingleRep.ID : m_flyers_required_picker_model.SID,
                        m_flyers_required_picker_model.SelectedCampaignName, fr, div));
                case ReportTypes.JobsOutstanding:
                    // Only the first ticked release counts, or -1 when there is none or no picker
                    // model; the picker's status index and panels go with it.
                    return Fill(rds.GetSQLCommandForOutstandingJobRep(FirstRelease(), m_flyers_required_picker_model.SelectedCampaignName, m_flyers_required_picker_model.StatusIndex, fr, div, m_flyers_required_picker_model.SelectedPanels));
                case ReportTypes.SummaryRevenueReportByMailings:
                    // Both mailing revenue reports take the selected mailings as a comma string
                    // along with the picker's show-all flag.
                    return Fill(rds.GetSQLCommandForMagSumRevenueRep("", mailingListPickerForAverageViewModel.IsShowAllMailings, SelectedMailingsStr));
                case ReportTypes.RevenueReportByMailings:
                    // the sales not cancelled, every payment type
                    return Fill(rds.GetCommandForSalesPerMailingRevenue("", mailingListPickerForAverageViewModel.IsShowAllMailings, 1, "", SelectedMailingsStr, true));
                case ReportTypes.SummaryAverageDollarRate:
                    // MakeRateTable runs first, and anything it returns is dropped;
                    // GetAverageRateData then runs on the same SQLUtils. The rep is empty for all
                    // users or when no rep is picked, and otherwise is the picked rep's id.
                    sql.MakeRateTable(datePickerViewModel.IsAllUsers || datePickerViewModel.SelectedRep == null ? "" : datePickerViewModel.SelectedSalesRepId.ToString(), -1, datePickerViewModel.SelectedStartDate.ToString("yyyy/MM/dd"), datePickerViewModel.SelectedEndDate.ToString("yyyy/MM/dd"), "", datePickerViewModel.IsMulti);
                    return sql.GetAverageRateData(false);
                case ReportTypes.SummaryAverageDollarRateByMailings:
                    {
                        MailingListPickerForAverageViewModel m = mailingListPickerForAverageViewModel;
                        // This is the same two-step as the previous case, using the mailing
                        // picker's reps, mailings and year options, and then GetAverageRateData
                        // with true instead of false.
                        sql.MakeRateTable1(m.SelectedRepsStr, m.IsShowAllMailings, -1, m.StartDate.ToString("yyyy/MM/dd"), m.EndDate.ToString("yyyy/MM/dd"), "", m.IsMulti, SelectedMailingsStr, m.IsYearOnly, m.SelectedMailingYear);
                        return sql.GetAverageRateData(true);
                    }
                case ReportTypes.Category50Report:
                    // With the in-sales tick the mailing and category strings go straight in.
                    // Otherwise the release ids of the mailing groups and the category rows are
                    // looked up first and passed along.
                    if (mailingListPickerForAverageViewModel.IsCheckedInSales)
                        return sql.MakeCaregoryReportData1(SelectedMailingsStr, SelectedCategoriesStr);
                    return sql.MakeCaregoryReportData3(SelectedMailingsStr, SelectedCategoriesStr, sql.GetReleaseIDSByMailingGroup1(SelectedMailingsStr), sql.GetCategsByCategIDS(SelectedCategoriesStr));
                case ReportTypes.Comp50Report:
                    // This follows the unticked Category50 path, with the company-stat picker's
                    // mailings and companies in place of categories.
                    return sql.MakeCompaniesReportData3(m_company_stat_model.SelectedMailingsStr, m_company_stat_model.SelectedCompaniesStr,
                        sql.GetReleaseIDSByMailingGroup1(m_company_stat_model.SelectedMailingsStr), sql.GetCompaniesByIDS(m_company_stat_model.SelectedCompaniesStr));
                case ReportTypes.InsertionWeight:
                    // Both insertion-weight reports send -1 when no mailing is picked, and an
                    // empty campaign for all campaigns or none picked.
                    return sql.GetInsertionWeightData(MailingIdOf(m_ins_order_picker_model), CampaignOf(m_ins_order_picker_model), m_ins_order_picker_model.Z_S, 0, fr, div);
                case ReportTypes.InsertionWeightSummary:
                    return sql.GetInsertionWeightDataSum(MailingIdOf(m_ins_order_picker_model), CampaignOf(m_ins_order_picker_model), m_ins_order_picker_model.Z_S, 0, fr, div);
                case ReportTypes.SalesActivityReport:
                    // The sales activity dates go as dashed strings through Date, and the reps
                    // come as the picker's comma string.
                    return sql.GetSalesActivityNew(Date(m_sales_activity_picker_model.StartDate), Date(m_sales_activity_picker_model.EndDate), RepOf(m_sales_activity_picker_model), 0);
                case ReportTypes.OpenOrders:
                    return sql.GetOpenOrdersRep(oop.SelectedProduct);
                case ReportTypes.AccnHolds:
                    return sql.GetHoldsDataEnv(m_acc_holds_model.SelectedMailingYear, "", RepOf(m_acc_holds_model));
                case ReportTypes.InactiveClients:
                    return sql.GetInactiveClientsRep("12", RepOf(m_inactive_client_picker_model));
                case ReportTypes.ExclusiveReport:
                case ReportTypes.ExclusivePageReport:
                    {
                        // the ExclusiveRep work table first, from the picked mailings, pages / categories and areas
                        List<int> ids = SelectedCategoriesStr.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => Convert.ToInt32(p)).ToList();
                        // The page and category variants differ only in the building call; both
                        // then read with the picker's available-only flag.
                        if (type == ReportTypes.ExclusivePageReport)
                            sql.MakeExclusivePageTable1(SelectedMailingsStr, SelectedCategoriesStr, SelectedAreasStr, ids);
                        else
                            sql.MakeExclusiveTable1(SelectedMailingsStr, SelectedCategoriesStr, SelectedAreasStr, ids);
                        return sql.GetExclusiveRepData(exclusive_picker_model.IsAvailableOnly);
                    }
                case ReportTypes.TimeReport:
                    // The time picker's model is taken from the dialog's DataContext by cast, and
                    // a null username goes as an empty string.
                    return sql.GetTimeData(((TimeTrackingPickerModel)timeTrackingPicker.DataContext).SelectedUsers, profileController.CurrentUserProfile.UserDetails.mdiversion, user_id,
                        profileController.CurrentUserProfile.UserDetails.username ?? "");
                case ReportTypes.TimeReportSummary:
                    return new SqlUtilsReports(connectionString).GetSummaryTimeData(m_sumtimemodel.StartDate.ToString("yyyy/MM/dd"), m_sumtimemodel.EndDate.ToString("yyyy/MM/dd"),
                        m_sumtimemodel.SelectedRepsStr, m_sumtimemodel.Publ);
                case ReportTypes.EnvSalesPerMailing:
                case ReportTypes.EnvSalesPerMailingReps:
                    // Both envelope sales types share one query; the year is empty when none is
                    // picked.
                    return sql.GetEnvSalesPerMailingReportDataUnformatted(m_env_sales_per_mailing_model.SelectedMailingsStr, m_env_sales_per_mailing_model.RepsForQuery, m_env_sales_per_mailing_model.ShowFlag,
                        m_env_sales_per_mailing_model.SelectedCampaignsStr, YearOf(m_env_sales_per_mailing_model), m_env_sales_per_mailing_model.SelectedPayments, m_env_sales_per_mailing_model.SelectedPaymentMethodId);
                case ReportTypes.SoloSalesPerMailing:
                    return sql.GetSoloSalesPerMailingReportDataUnformatted(m_solo_sales_per_mailing_model.SelectedMailingsStr, m_solo_sales_per_mailing_model.RepsForQuery, m_solo_sales_per_mailing_model.ShowFlag,
                        m_solo_sales_per_mailing_model.SelectedCampaignsStr, YearOf(m_solo_sales_per_mailing_model), m_solo_sales_per_mailing_model.SelectedPayments, m_solo_sales_per_mailing_model.SelectedPaymentMethodId);
                case ReportTypes.EnvSalesPerCamp:
                    return sql.GetSalesPerCamp(m_camp_picker_model.SoloOnly, m_camp_picker_model.ShowFlag, m_camp_picker_model.SelectedRepsStr, m_camp_picker_model.SelectedMailingsStr, m_camp_picker_model.SelectedCampaignsStr);
                case ReportTypes.NotInByMailingEn:
                    // With no second mailing picked, an empty string goes; the first mailing and
                    // the campaign use the same empty-when-unpicked helpers.
                    return sql.GetDataForNotInByMailing1(MailingOf(m_not_in_mailing_env_picker_model), m_not_in_mailing_env_picker_model.SelectedMailing2 == null ? "" : m_not_in_mailing_env_picker_model.SelectedMailing2.Id.ToString(),
                        m_not_in_mailing_env_picker_model.RepForQuery, m_not_in_mailing_env_picker_model.SelectedRepsStr, CampaignOf(m_not_in_mailing_env_picker_model), fr, div);
                case ReportTypes.AdminSalesPerMailingReport:
                case ReportTypes.RepSalesByMailingReport:
                case ReportTypes.TCW:
                    // payment method -99: all methods
                    return Fill(rds.GetCommandForSalesPerMailing(mailingListPickerViewModel.TagsIds, mailingListPickerViewModel.RepsIds, -99, false,
                        mailingListPickerViewModel.SelectedSalesRepId, m_selected_index, mailingListPickerViewModel.PaymentTypeIds, mailingListPickerViewModel.MailingListIds, type == ReportTypes.RepSalesByMailingReport,
                        mailingListPickerViewModel.SelectedSalesRepId == 0 ? -1 : mailingListPickerViewModel.SelectedSalesRepId));
                case ReportTypes.RevenueReport:
                    return sql.GetRevenueData(revenueReportPicker.SelectedReps, revenueReportPicker.SelectedPublStr, revenueReportPicker.SelectedYearsStr,
                        revenueReportPicker.SelectedAdSize, revenueReportPicker.SelectedMailings);
                case ReportTypes.DigitalSales:
                    // payment method -99: every method
                    return sql.GetDigitalSalesReportData(m_digital_sales_picker_model.SelectedMailingYear, "", "", -99, "", RepOf(m_digital_sales_picker_model), 0);
                default:
                    // Null tells InitilizeReportView to substitute an empty table.
                    return null;
            }
        }

        // every payment type (the reports of all payment types)
        private string AllPaymentTypeIds()
        {
            // The ids come from the service joined by commas, so payment types 1, 2 and 5 give
            // "1,2,5".
            return string.Join(",", service.GetAllPaymentTypes().Select(p => p.PaymentTypeId));
        }

        /// <summary>
        /// Gives the command a new connection on this controller's string. SqlDataAdapter.Fill
        /// opens a closed connection and closes it again, and the table takes the result's columns.
        /// </summary>
        private DataTable Fill(SqlCommand command)
        {
            var table = new DataTable();
            command.Connection = new SqlConnection(connectionString);
            new SqlDataAdapter(command).Fill(table);
            return table;
        }

        private static string Date(DateTime date)
        {
            // Gives a dashed year-month-day string, unlike the slashed strings that other cases
            // build inline.
            return date.ToString("yyyy-MM-dd");
        }

        private int FirstMailingGroup()
        {
            MailingDto mailing = mailingListPickerViewModel.GetSeletectedMailings().FirstOrDefault();
            return mailing == null ? -1 : mailing.MailingGroupId;
        }

        private int FirstRelease()
        {
            // Returns the first ticked release of the flyers picker, or -1 when the picker model
            // is null or nothing is ticked.
            EnvelopsMailing mailing = m_flyers_required_picker_model != null ? m_flyers_required_picker_model.EnvReleaseList.FirstOrDefault(p => p.IsChecked) : null;
            return mailing == null ? -1 : mailing.Id;
        }

        private static string CampaignOf(EnvYearPickerModel model)
        {
            // An empty string stands for all campaigns: either the all-campaigns tick is set or no
            // campaign is picked.
            return model.IsAllCamps || model.SelectedCampaign == null ? "" : model.SelectedCampaign.Campaign;
        }

        private static string MailingOf(EnvYearPickerModel model)
        {
            // An empty string goes when no mailing is picked; MailingIdOf gives -1 in the same
            // case for the queries that take an int.
            return model.SelectedMailing == null ? "" : model.SelectedMailing.Id.ToString();
        }

        private static string YearOf(EnvYearPickerModel model)
        {
            return model.SelectedYear == null ? "" : model.SelectedYear.Year;
        }

        private static string RepOf(YearRepPickerModel model)
        {
            return model.SelectedRepsStr;
        }

        private static int MailingIdOf(EnvYearPickerModel model)
        {
            return model.SelectedMailing == null ? -1 : model.SelectedMailing.Id;
        }

        /// <summary>
        ///     The mailing years, oldest first
        /// </summary>
        public List<int> GetMailingYearList()
        {
            // The mailingYear1 values are sorted ascending, and any duplicates are kept.
            return service.GetAllMailingYear().Select(p => p.mailingYear1).OrderBy(p => p).ToList();
        }

        /// <summary>
        ///     The ids as the report queries take them: "1,2,3"
        /// </summary>
        public static string GetSelectedUsersString(List<int> ids)
        {
            // [1, 2, 3] gives "1,2,3", and an empty list gives an empty string.
            return string.Join(",", ids);
        }

        /// <summary>
        ///     The release (area) ids of the chosen areas: "1,2,3"
        /// </summary>
        public static string GetReleaseAreaIdString(List<ReleaseDto> selected)
        {
            return string.Join(",", selected.Select(p => p.ReleaseId));
        }

        public List<publication> GetPublications()
        {
            return service.GetAllPublications();
        }

        /// <summary>
        ///     The mailings of the publication in each year of the list ("2024,2025")
        /// </summary>
        private List<MailingDto> GetMailingListData1(string year_list, int publ_id)
        {
            // Here FR is the build flag alone, without the sendmsg check that ReportData applies.
            bool fr = service.IsFRVer();
            string div = profileController.CurrentUserProfile.UserDetails.user_division;
            var l = new List<MailingDto>();
            // A null or empty list gives no mailings. Each year is trimmed before parsing, so
            // spaces around commas are fine, but a non-numeric entry throws.
            foreach (string year in (year_list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                l.AddRange(GetMailingsByListPublsAndYear(publ_id.ToString(), Convert.ToInt32(year.Trim()), fr, div));
            return l;
        }

        public List<user> GetUsersList()
        {
            return service.GetAllUsers().ToList();
        }

        // the users of the reps' group (active sales people)
        public List<user> GetPeopleGrList()
        {
            // A set of active salesman IDs filters the full user list, keeping the service's user
            // order.
            var ids = new HashSet<int>(GetActiveSalesmans().Select(p => p.ID));
            return GetUsersList().Where(p => ids.Contains(p.id)).ToList();
        }

        private void ShowComparisonPicker()
        {
            m_comp_pickermodel = new ComparisonPickerModel();
            // Each opening creates a fresh model, so earlier choices are not kept; ShowDialog
            // blocks until the picker closes.
            m_cp = new ComparisonPicker { Owner = m_comp_pickermodel.MainWindow, DataContext = m_comp_pickermodel, Title = "Comparison Report By Reps" };
            m_cp.ShowDialog();
        }

        private void ShowComparisonPublPicker()
        {
            m_comp_publ_pickmodel = new ComparisonPickerPublModel();
            // The publication list is loaded into the model before the dialog opens, so the picker
            // shows it on first display.
            m_comp_publ_pickmodel.PublList = GetPublDto(true);
            m_cp_publ = new ComparisonPickerPubl { Owner = m_comp_publ_pickmodel.MainWindow, DataContext = m_comp_publ_pickmodel, Title = "Comparison Report By Publication" };
            m_cp_publ.ShowDialog();
        }

        /// <summary>
        ///     The active companies (the company picker of the accounts sales per mailing)
        /// </summary>
        public List<CompaniesDTO> GetCompaniesList()
        {
            DataTable dt = new SQLUtils(connectionString).GetAllCompanies();
            var list = new List<CompaniesDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(new CompaniesDTO
                {
                    ID = Convert.ToInt32(dt.Rows[i]["companyId"].ToString()),
                    Name = dt.Rows[i]["companyName"].ToString(),
                    ShortName = dt.Rows[i]["companyShortName"].ToString()
                });
            }
            return list;
        }
    }
}
