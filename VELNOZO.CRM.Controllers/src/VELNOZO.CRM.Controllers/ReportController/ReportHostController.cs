using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : VELNOZO.CRM.Common.Base.Controllers.ControllerBase, VELNOZO.CRM.Presentation.ViewModel.Controllers.IReportHostController
    {
        /// <summary>
        /// Dispatches the extra report messages. Each report case opens its picker and stops if the
        /// user backs out. Otherwise it builds a fresh ReportHostViewModel with the matching
        /// ReportType and passes it, with a title, to CreateReportDocument. The remaining cases
        /// close or read a picker view that is already open.
        /// </summary>
        private void MessageHandlerExtra(ExtraMessages message)
        {
            // There is no default branch, so a message without a case is ignored.
            switch (message)
            {
                case ExtraMessages.ReportMsgTCW:
                    // m_show_combo and m_show_formatted are set before the picker opens and are
                    // not reset after it. They keep these values until another assignment changes
                    // them.
                    m_show_combo = true;
                    m_show_formatted = false;
                    this.ShowAdvancedMailingListPicker(false, true, false, false);
                    // This case tests == Cancel, so any other result, None included, goes on to
                    // build the report. The cases below that test != OK are stricter and build
                    // only on OK.
                    if (this.mailingListPickerViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    // Each report type keeps its own view model field. Running the same report
                    // again replaces the earlier instance held there.
                    this.adminSalesPerMailingReportViewModel = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.TCW
                    }
                    };
                    this.CreateReportDocument("Sales Per Mailing Report", ReportTypes.TCW, this.adminSalesPerMailingReportViewModel);
                    break;
                case ExtraMessages.ReportMsgAdminAvgDollarRate:
                    m_multi_oper_visible = true;
                    this.ShowDatePickerDialog(true, false, false);
                    // m_multi_oper_visible is set true only around the ShowDatePickerDialog call
                    // and cleared right after it. Any later call to that dialog therefore sees it
                    // false unless it is set again.
                    m_multi_oper_visible = false;
                    if (this.datePickerViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.summaryAverageDollarRate = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SummaryAverageDollarRate
                    }
                    };
                    this.CreateReportDocument("Summary Average Dollar Rate", ReportTypes.SummaryAverageDollarRate, this.summaryAverageDollarRate);
                    break;
                case ExtraMessages.ReportMsgAdminAvgDollarRateByMailings:
                    // Only m_rb_visible is set here. m_is_categ_visible keeps whatever value the
                    // last case that set it left behind, so the dialog reads that earlier value.
                    m_rb_visible = false;
                    this.ShowAverageDollarRateReportByMailingDlg(true, true, false);
                    if (this.mailingListPickerForAverageViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.summaryAverageDollarRateByMailings = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SummaryAverageDollarRateByMailings
                    }
                    };
                    this.CreateReportDocument("Summary Average Dollar Rate By Mailings", ReportTypes.SummaryAverageDollarRateByMailings, this.summaryAverageDollarRateByMailings);
                    break;
                case ExtraMessages.ReportMsgCancelMailingPicker:
                    // The null check plus the reset to null make a repeated cancel message a
                    // no-op. Without them it would call Close on a view that is already closed.
                    if (this.mailingListPickerViewForAverage != null)
                    {
                        this.mailingListPickerViewForAverage.Close();
                        this.mailingListPickerViewForAverage = null;
                    }
                    break;
                case ExtraMessages.ReportMsgContinueMailingPicker:
                    // The order matters. GetSelectedMailings runs before the checked flags and
                    // SelectedCategs are read, and the view is closed only after both strings are
                    // built. mailingListPickerViewForAverage is dereferenced here without a null
                    // check, so the field must be non-null when this message arrives.
                    this.mailingListPickerViewForAverage.GetSelectedMailings();
                    // The mailing selection is stored as a string for later use. CheckedOrAll
                    // receives the mailings, the IsChecked test and the MailingGroupId projection.
                    this.SelectedMailingsStr = ReportPickerModel.CheckedOrAll(this.mailingListPickerForAverageViewModel.Mailings, p => p.IsChecked, p => p.MailingGroupId);
                    // Joins the selected categories with commas, or all categories when none are
                    // selected. For example, SelectedCategs holding 3 and 7 gives "3,7". An empty
                    // selection falls back to GetAllCategs(), so the result is an empty string
                    // only if that also returns nothing.
                    this.SelectedCategoriesStr = string.Join(",", this.mailingListPickerViewForAverage.SelectedCategs.Count > 0 ? this.mailingListPickerViewForAverage.SelectedCategs : this.mailingListPickerViewForAverage.GetAllCategs());
                    // Unlike the cancel path above, this Close leaves the field pointing at the
                    // closed view instead of setting it to null.
                    this.mailingListPickerViewForAverage.Close();
                    break;
                case ExtraMessages.ReportMessageExclusivePage:
                    // The Exclusive Page and Exclusive reports share exclusive_picker_model. They
                    // differ only in the flag passed to ShowExclusivePicket and in the ReportType.
                    this.ShowExclusivePicket(false);
                    if (this.exclusive_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.exclusivePageRep = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.ExclusivePageReport
                    }
                    };
                    this.CreateReportDocument("Exclusive Page Report", ReportTypes.ExclusivePageReport, this.exclusivePageRep);
                    break;
                case ExtraMessages.ReportMessageExclusive:
                    this.ShowExclusivePicket(true);
                    if (this.exclusive_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.exclusiveRep = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.ExclusiveReport
                    }
                    };
                    this.CreateReportDocument("Exclusive Report", ReportTypes.ExclusiveReport, this.exclusiveRep);
                    break;
                case ExtraMessages.ReportMessageRevenue:
                    this.ShowRevenueReportDlg();
                    // A DialogRes of 0 means no report, and any nonzero value continues. The
                    // DlgResult and ButtonCode checks below use the same zero test.
                    if (this.revenueReportPicker.DialogRes == 0)
                        return;
                    this.revenueRep = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.RevenueReport
                    }
                    };
                    this.CreateReportDocument("Revenue Report", ReportTypes.RevenueReport, this.revenueRep);
                    break;
                case ExtraMessages.ReportMessageTimeReport:
                    this.ShowTrackingPicker();
                    if (this.timeTrackingPicker.DlgResult == 0)
                        return;
                    this.timeRep = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.TimeReport
                    }
                    };
                    this.CreateReportDocument("Time Report", ReportTypes.TimeReport, this.timeRep);
                    break;
                case ExtraMessages.ReportMessageRevenueReportByMailings:
                    // Both flags are set before ShowAverageDollarRateReportByMailingDlg opens and
                    // are not reset afterwards. They stay at these values for whichever case opens
                    // the dialog next without setting them.
                    m_is_categ_visible = false;
                    m_rb_visible = false;
                    this.ShowAverageDollarRateReportByMailingDlg(true, false, false);
                    if (this.mailingListPickerForAverageViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.revenueRepByMailing = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.RevenueReportByMailings
                    }
                    };
                    this.CreateReportDocument("Revenue Report By Mailing", ReportTypes.RevenueReportByMailings, this.revenueRepByMailing);
                    break;
                case ExtraMessages.ReportSumRevenueMailing:
                    m_is_categ_visible = false;
                    m_rb_visible = false;
                    this.ShowAverageDollarRateReportByMailingDlg(true, false, false);
                    if (this.mailingListPickerForAverageViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.sumrevenueRepByMailing = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SummaryRevenueReportByMailings
                    }
                    };
                    this.CreateReportDocument("Summary Revenue Report By Mailing", ReportTypes.SummaryRevenueReportByMailings, this.sumrevenueRepByMailing);
                    break;
                case ExtraMessages.ReportMessageComparisonReportByreps:
                    this.ShowComparisonPicker();
                    // The reps and publ comparison reports open separate pickers and check
                    // separate models. Cancelling one leaves the other's result untouched.
                    if (this.m_comp_pickermodel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.comparisonRepByReps = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.ComparisonReportByReps
                    }
                    };
                    this.CreateReportDocument("Comparison Report By Reps", ReportTypes.ComparisonReportByReps, this.comparisonRepByReps);
                    break;
                case ExtraMessages.ReportMessageComparisonReportByPubl:
                    this.ShowComparisonPublPicker();
                    if (this.m_comp_publ_pickmodel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.comparisonRepByPubl = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.ComparisonReportByPubl
                    }
                    };
                    this.CreateReportDocument("Comparison Report By Publ", ReportTypes.ComparisonReportByPubl, this.comparisonRepByPubl);
                    break;
                case ExtraMessages.ReportMsgCateg50:
                    m_is_categ_visible = true;
                    m_rb_visible = true;
                    this.ShowAverageDollarRateReportByMailingDlg(false, false, true);
                    // Category50 sets both flags true and passes a different argument pattern to
                    // the same dialog. It still reads the shared
                    // mailingListPickerForAverageViewModel for its result.
                    if (this.mailingListPickerForAverageViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.categ50Report = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.Category50Report
                    }
                    };
                    this.CreateReportDocument("Category50 Report", ReportTypes.Category50Report, this.categ50Report);
                    break;
                case ExtraMessages.ReportMsgComp50:
                    this.ShowCompanyStatisticPicker();
                    // Only OK builds the report. Here break and return do the same thing, because
                    // nothing follows the switch in this method.
                    if (this.m_company_stat_model.DialogResult != System.Windows.Forms.DialogResult.OK)
                        break;
                    this.comp50Report = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.Comp50Report
                    }
                    };
                    this.CreateReportDocument("Comp50 Report", ReportTypes.Comp50Report, this.comp50Report);
                    break;
                case ExtraMessages.ReportMessageEnvFlyersReq:
                    // Every report that calls ShowFlyersRequestedPicker shares
                    // m_flyers_required_picker_model. The flag list, the number and the title
                    // passed here set up the picker for this report only. The picker title is
                    // separate from the document title given to CreateReportDocument.
                    this.ShowFlyersRequestedPicker(true, 5, "Flyers Required", false, false, false, false, true, false, false, false, false, false, true, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.flyersRequiredReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvelopeFlyersRequired
                    }
                    };
                    this.CreateReportDocument("Flyers Required Report", ReportTypes.EnvelopeFlyersRequired, this.flyersRequiredReport);
                    break;
                case ExtraMessages.ReportMessageMoneySaverEnvProduction:
                    // This case passes the same arguments as the Flyers Required case except the
                    // title. The two reports differ only in ReportType and in the document title.
                    this.ShowFlyersRequestedPicker(true, 5, "MoneySaver Env Production", false, false, false, false, true, false, false, false, false, false, true, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.moneySaverEnvProductionReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.MoneySaverEnvProductionReport
                    }
                    };
                    this.CreateReportDocument("MoneySaver Env Production Report", ReportTypes.MoneySaverEnvProductionReport, this.moneySaverEnvProductionReport);
                    break;
                case ExtraMessages.ReportMessageCoversReport:
                    this.ShowFlyersRequestedPicker(false, 0, "Covers Report", false, false, false, false, true, false, false, true, false, true, false, true);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.coversReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.CoversReport
                    }
                    };
                    // The document title follows the picker's BookingOnly flag: "Available
                    // Bookings Only" when it is set and "Covers" otherwise. ReportType stays
                    // CoversReport in both cases.
                    string displayName5 = "Covers";
                    if (this.m_flyers_required_picker_model.BookingOnly)
                        displayName5 = "Available Bookings Only";
                    this.CreateReportDocument(displayName5, ReportTypes.CoversReport, this.coversReport);
                    break;
                case ExtraMessages.ReportMessageEnvRevenueSummarySize:
                    // The size and plain summary revenue reports open the picker with the same
                    // title but different flag patterns. The resulting report type is fixed by the
                    // case, not by the picker.
                    this.ShowFlyersRequestedPicker(false, 0, "Summary revenue picker", false, false, false, false, false, false, false, false, true, false, false, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envSummarySizeRevenueReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvSummarySizeRevenueReport
                    }
                    };
                    this.CreateReportDocument("Size Revenue K", ReportTypes.EnvSummarySizeRevenueReport, this.envSummarySizeRevenueReport);
                    break;
                case ExtraMessages.ReportMessageEnvRevenueSummary:
                    this.ShowFlyersRequestedPicker(false, 0, "Summary revenue picker", false, false, false, true, false, false, true, false, true, false, false, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envSummaryRevenueReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvSummaryRevenueReport
                    }
                    };
                    this.CreateReportDocument("Summary Revenue K", ReportTypes.EnvSummaryRevenueReport, this.envSummaryRevenueReport);
                    break;
                case ExtraMessages.ReportMessageEnvRevenueDetails:
                    this.ShowFlyersRequestedPicker(false, 2, "Details revenue picker", false, false, false, true, false, false, false, false, true, false, false, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envDetailsRevenueReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvDetailsRevenueReport
                    }
                    };
                    this.CreateReportDocument("Details Revenue K", ReportTypes.EnvDetailsRevenueReport, this.envDetailsRevenueReport);
                    break;
                case ExtraMessages.ReportMessageContinueFlyers:
                    // Closes the shared flyers picker view, which any report using
                    // ShowFlyersRequestedPicker may have opened. The field is dereferenced without
                    // a null check.
                    this.m_flyers_required_picker.Close();
                    break;
                case ExtraMessages.ReportMessageJobOutstanding:
                    this.ShowFlyersRequestedPicker(true, 2, "Job Outstanding Picker", false, false, false, false, true, true, false, false, false, false, true, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.jobsOutstandingReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.JobsOutstanding
                    }
                    };
                    this.CreateReportDocument("Job Outstanding Report", ReportTypes.JobsOutstanding, this.jobsOutstandingReport);
                    break;
                case ExtraMessages.ReportMessageDistributionSummary:
                    this.ShowFlyersRequestedPicker(false, 2, "Distribution Summary Picker", true, true, false, false, true, false, false, false, false, false, true, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.distrSumReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.DistributionSummary
                    }
                    };
                    this.CreateReportDocument("Distribution Summary Report", ReportTypes.DistributionSummary, this.distrSumReport);
                    break;
                case ExtraMessages.ReportMessageStationDistr:
                    this.ShowFlyersRequestedPicker(false, 2, "Station Distribution Picker", true, true, false, false, false, false, false, false, false, false, false, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.stationDistrReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.StationDistribution
                    }
                    };
                    this.CreateReportDocument("Station Distribution Report", ReportTypes.StationDistribution, this.stationDistrReport);
                    break;
                case ExtraMessages.ReportMessageTimeReportSummary:
                    this.ShowTimeSumPicker();
                    if (this.m_sumtimemodel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.timeSumPeport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.TimeReportSummary
                    }
                    };
                    this.CreateReportDocument("Time Report Summary", ReportTypes.TimeReportSummary, this.timeSumPeport);
                    break;
                case ExtraMessages.ReportMessageIndividualFlyersReq:
                    this.ShowFlyersRequestedPicker(false, 2, "Individual Flyers Required", true, false, true, false, true, false, false, false, false, false, true, false);
                    if (this.m_flyers_required_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.individualFlyersReqReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.IndividualFlyersRequired
                    }
                    };
                    this.CreateReportDocument("Individual Flyers Required", ReportTypes.IndividualFlyersRequired, this.individualFlyersReqReport);
                    break;
                case ExtraMessages.ReportMsgInsertOrderWeight:
                    // InsertionWeight and InsertionWeightSummary open the same picker with 1, and
                    // InsertionOrder opens it with 0. All three read m_ins_order_picker_model and
                    // build only on OK.
                    this.ShowInsertionOrderPick(1);
                    if (this.m_ins_order_picker_model.DialogResult != System.Windows.Forms.DialogResult.OK)
                        break;
                    this.InsertWeightReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.InsertionWeight
                    }
                    };
                    this.CreateReportDocument("Insertion Weight", ReportTypes.InsertionWeight, this.InsertWeightReport);
                    break;
                case ExtraMessages.ReportMsgInsertOrderSummary:
                    this.ShowInsertionOrderPick(1);
                    if (this.m_ins_order_picker_model.DialogResult != System.Windows.Forms.DialogResult.OK)
                        break;
                    this.InsertWeightReportSummary = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.InsertionWeightSummary
                    }
                    };
                    this.CreateReportDocument("Insertion Weight Summary", ReportTypes.InsertionWeightSummary, this.InsertWeightReportSummary);
                    break;
                case ExtraMessages.ReportMsgInsertOrder:
                    this.ShowInsertionOrderPick(0);
                    if (this.m_ins_order_picker_model.DialogResult != System.Windows.Forms.DialogResult.OK)
                        break;
                    this.InsertionOrderReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.InsertionOrder
                    }
                    };
                    this.CreateReportDocument("Insertion Order", ReportTypes.InsertionOrder, this.InsertionOrderReport);
                    break;
                case ExtraMessages.ReportMsgInsertCoverOrder:
                    this.ShowInsertionAndCoverOrderPick(0);
                    if (this.m_ins_cov_order_picker_model.DialogResult != System.Windows.Forms.DialogResult.OK)
                        break;
                    this.InsertionAndCoverOrderReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.InsertionAndCoverOrder
                    }
                    };
                    this.CreateReportDocument("Insertion and Cover Order", ReportTypes.InsertionAndCoverOrder, this.InsertionAndCoverOrderReport);
                    break;
                case ExtraMessages.ReportMsgNotInByMailingEnv:
                    this.ShowNotInByMailingEnvPicker();
                    if (this.m_not_in_mailing_env_picker_model.DialogResult != System.Windows.Forms.DialogResult.OK)
                        break;
                    this.notInByMailingEnvReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.NotInByMailingEn
                    }
                    };
                    this.CreateReportDocument("Not In By Mailing", ReportTypes.NotInByMailingEn, this.notInByMailingEnvReport);
                    break;
                case ExtraMessages.ReportMsgCancelOrderPick:
                    // The cancel messages for the order, cover order, not-in and exclusive pickers
                    // close their views without a null check and leave the fields set. Each
                    // message must therefore arrive while its picker view field is non-null.
                    this.m_ins_order_picker.Close();
                    break;
                case ExtraMessages.ReportMsgCancelOrderCoverPick:
                    this.m_ins_cov_order_picker.Close();
                    break;
                case ExtraMessages.ReportMsgCancelNotInPick:
                    this.m_not_in_mailing_env_pucker_view.Close();
                    break;
                case ExtraMessages.ReportMsgCancelExclPages:
                    this.exclusive_picker_view.Close();
                    break;
                case ExtraMessages.ReportMsgSalesByRepSum:
                    this.ShowSalesByRepSumPicker();
                    if (this.m_sales_by_rep_sum_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.salesByRepSumReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SalesByRepSum
                    }
                    };
                    this.CreateReportDocument("Sales By Rep Summary", ReportTypes.SalesByRepSum, this.salesByRepSumReport);
                    break;
                case ExtraMessages.ReportMsgSalesByRepSum1:
                    this.ShowSalesByRepSumPicker1();
                    if (this.m_sales_by_rep_sum_model1.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.salesByRepSumReport1 = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SalesByRepSum1
                    }
                    };
                    this.CreateReportDocument("Sales By Rep Summary(Mailings)", ReportTypes.SalesByRepSum1, this.salesByRepSumReport1);
                    break;
                case ExtraMessages.ReportMsgRetentionReport:
                    this.ShowRetentionPicker();
                    if (this.m_retention_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.retentionReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.RetentionReport
                    }
                    };
                    this.CreateReportDocument("Retention Report", ReportTypes.RetentionReport, this.retentionReport);
                    break;
                case ExtraMessages.ReportMsgEnvSalesPerCamp:
                    this.ShowEnvSalesPerCampPicker();
                    if (this.m_camp_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envSalesPerCampReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvSalesPerCamp
                    }
                    };
                    this.CreateReportDocument("Env. Sales Per Camp Report", ReportTypes.EnvSalesPerCamp, this.envSalesPerCampReport);
                    break;
                case ExtraMessages.ReportEnvSalesPerMailing:
                    // The by-reps case below calls the same picker with false, false in place of
                    // true, true. Both cases read m_env_sales_per_mailing_model, so the last
                    // picker shown sets the result both cases test.
                    this.ShowEnvSalesPerMailingPicker(true, true);
                    if (this.m_env_sales_per_mailing_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envSalesPerMailingReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvSalesPerMailing
                    }
                    };
                    this.CreateReportDocument("Env. Sales Per Mailing Report", ReportTypes.EnvSalesPerMailing, this.envSalesPerMailingReport);
                    break;
                case ExtraMessages.ReportSoloSalesPerMailing:
                    this.ShowSoloSalesPerMailingPicker(true, true);
                    if (this.m_solo_sales_per_mailing_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.soloSalesPerMailingReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SoloSalesPerMailing
                    }
                    };
                    this.CreateReportDocument("Solo Sales Per Mailing Report", ReportTypes.SoloSalesPerMailing, this.soloSalesPerMailingReport);
                    break;
                case ExtraMessages.ReportEnvSalesPerMailingReps:
                    this.ShowEnvSalesPerMailingPicker(false, false);
                    if (this.m_env_sales_per_mailing_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envSalesPerMailingRepReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvSalesPerMailingReps
                    }
                    };
                    this.CreateReportDocument("Env Sales Per Mailing Report By Reps", ReportTypes.EnvSalesPerMailingReps, this.envSalesPerMailingRepReport);
                    break;
                case ExtraMessages.ReportEnvCovers:
                    this.ShowEnvCoversPicker();
                    if (this.m_covers_order_picker_mode.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.envCoverOrdersRep = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.EnvCoverOrders
                    }
                    };
                    this.CreateReportDocument("Env. Cover Orders", ReportTypes.EnvCoverOrders, this.envCoverOrdersRep);
                    break;
                case ExtraMessages.ReportSalesActivity:
                    this.ShowSalesActivityPicker();
                    if (this.m_sales_activity_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.salesActivityreport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.SalesActivityReport
                    }
                    };
                    this.CreateReportDocument("Sales Activity", ReportTypes.SalesActivityReport, this.salesActivityreport);
                    break;
                case ExtraMessages.ReportOpenOrders:
                    // A new OpenOrdersPicker is created on every request, replacing the one held
                    // in oop. Its ButtonCode is read after the ShowDialog call, and 0 means no
                    // report.
                    this.oop = new OpenOrdersPicker();
                    this.oop.ShowDialog();
                    if (this.oop.ButtonCode == 0)
                        return;
                    this.openOrdersRep = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.OpenOrders
                    }
                    };
                    this.CreateReportDocument("Open Orders", ReportTypes.OpenOrders, this.openOrdersRep);
                    break;
                case ExtraMessages.ReportAccnHolds:
                    // The account holds and digital sales cases test ButtonCode instead of
                    // DialogResult. A zero code ends the method without creating a view model.
                    this.ShowAccHoldsPicker();
                    if (this.m_acc_holds_model.ButtonCode == 0)
                        return;
                    this.accnHoldsReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.AccnHolds
                    }
                    };
                    this.CreateReportDocument("Account Holds Report", ReportTypes.AccnHolds, this.accnHoldsReport);
                    break;
                case ExtraMessages.ReportDigitalSales:
                    this.ShowDigitalSalesPicker();
                    if (this.m_digital_sales_picker_model.ButtonCode == 0)
                        return;
                    this.digitalSalesReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.DigitalSales
                    }
                    };
                    this.CreateReportDocument("Digital sales Report", ReportTypes.DigitalSales, this.digitalSalesReport);
                    break;
                case ExtraMessages.ReportInactiveClients:
                    this.ShowInactiveClientsPicker();
                    if (this.m_inactive_client_picker_model.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                        return;
                    this.inactiveClientsReport = new ReportHostViewModel((IReportHostController)this)
                    {
                        Model = {
                        ReportType = ReportTypes.InactiveClients
                    }
                    };
                    this.CreateReportDocument("Inactive Clients report", ReportTypes.InactiveClients, this.inactiveClientsReport);
                    break;
            }
        }
    }
}
