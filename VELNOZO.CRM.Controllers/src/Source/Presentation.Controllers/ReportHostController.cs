/*
 * Holds the state of a controller that hosts reports. It keeps one ReportHostViewModel field per
 * report, picker views and picker models that gather report parameters, and a set of flags, notes
 * and selections. Construction resolves the domain model service from the controller base's Unity
 * container. It then subscribes the instance to two message types on the MVVM Light default
 * messenger and records the application base directory. After that, broadcasts of Messages and
 * ExtraMessages are delivered to Messagehandler and MessageHandlerExtra.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Common;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Reporting.WinForms;
using Spaxsys.Controls;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
	private int m_btn_code;
	private List<MailingDto> m_l;
	private bool m_show_all_pay_type;
	/// <summary>
	/// Most pickers are declared as a view field plus a matching model field, such as
	/// m_inactive_client_picker with m_inactive_client_picker_model. Nothing in these declarations
	/// links the two, so keeping each pair in step is up to the code that assigns them.
	/// </summary>
	private InactivieClientsPicker m_inactive_client_picker;
	private InactiveClientsPickerModel m_inactive_client_picker_model;
	private DigitalSalesPicker m_digital_sales_picker;
	private CampaignContributionPicker m_campaign_contribution_picker;
	private DigitalSalesPicketModel m_digital_sales_picker_model;
	private CampaignContributionPickerModel m_campaign_contribution_model;
	private NewClientPickerModel m_new_client_picker_model;
	private NewClientPicker m_new_client_picker;

	/// <summary>
	/// Each ReportHostViewModel field holds the view model of one report. None has an initializer,
	/// so all stay null until something assigns them.
	/// </summary>
	private ReportHostViewModel orderEnvReport;
	private ReportHostViewModel orderEnvReport2;
	private ReportHostViewModel printOrderPrint; 	// Print Preview of the Order
	private ReportHostViewModel printQuotePrint; 	// Print Preview of the Quote
	private ReportHostViewModel envOrderSummaryPrint;
	private ReportHostViewModel compareQBReport; // Compare to Quickbooks
	private ReportHostViewModel printDockReport;
	private ReportHostViewModel printDockCoverReport;
	private ReportHostViewModel retentionReport;
	private ReportHostViewModel envSalesPerMailingReport;
	private ReportHostViewModel soloSalesPerMailingReport;
	private ReportHostViewModel envSalesPerCampReport;
	private OpenOrdersPicker oop;
	private ReportHostViewModel envSalesPerMailingRepReport;
	private ReportHostViewModel envCoverOrdersRep;
	private ReportHostViewModel salesActivityreport;
	private ReportHostViewModel accnHoldsReport;
	private ReportHostViewModel digitalSalesReport;
	private ReportHostViewModel campaignContributionReport;
	private ReportHostViewModel inactiveClientsReport;
	private ReportHostViewModel openOrdersRep;
	private EnvSalesPerMailingPicker m_env_sales_per_mailing_picker;
	private SoloSalesPerMailingPicker m_solo_sales_per_mailing_picker;
	private SalesActivityPicker m_sales_activity_picker;
	private SalesActivityPickerModel m_sales_activity_picker_model;
	private EnvSalesPerMailingPickerModel m_env_sales_per_mailing_model;
	private SoloSalesPerMailingPickerModel m_solo_sales_per_mailing_model;
	private AccountHoldsReportPicket m_acc_holds_picker;
	private AccountHoldsReportModel m_acc_holds_model;
	private CheckConnectionDlg m_check_conn_dlg;
	private CheckConnectionModel m_check_conn_model;
	private int m_selected_index;
	private bool m_show_combo;
	private bool m_show_formatted;
	private bool m_report_unformatted;
	private bool m_multi_oper_visible;
	private bool m_show_extraUsers;
	private bool m_show_regUsers;
	/// <summary>
	/// The four notes and the two solo terms start as String.Empty rather than null, so they can be
	/// read, compared or concatenated before anything assigns them.
	/// </summary>
	private string m_note1 = String.Empty;
	private string m_note2 = String.Empty;
	private string m_note3 = String.Empty;
	private string m_note4 = String.Empty;
	private string m_solo_terms1 = String.Empty;
	private string m_solo_terms2 = String.Empty;
	private bool m_make_single_selection;
	private bool m_rb_visible;
	private RetentionPicker m_retention_picker;
	private RetentionPickerModel m_retention_picker_model;

	private SalesByRepSumPicker m_sales_by_rep_sum_picker;
	private SalesByRepSumPickerModel m_sales_by_rep_sum_picker_model;
	private ReportHostViewModel jobsOutstandingReport;

	private ReportHostViewModel stationDistrReport;
	private ReportHostViewModel individualFlyersReqReport;
	private ReportHostViewModel InsertionOrderReport;
	private ReportHostViewModel InsertionAndCoverOrderReport;
	private ReportHostViewModel notInByMailingEnvReport;
	private ReportHostViewModel salesByRepSumReport;
	private ReportHostViewModel salesByRepSumReport1;
	private ReportHostViewModel InsertWeightReport;
	private ReportHostViewModel InsertWeightReportSummary;
	private ReportHostViewModel timeSumPeport;
	private ReportHostViewModel flyersRequiredReport;
	private ReportHostViewModel moneySaverEnvProductionReport;
	private ReportHostViewModel coversReport;
	private ReportHostViewModel envSummaryRevenueReport;
	private ReportHostViewModel envSummarySizeRevenueReport;
	private ReportHostViewModel envDetailsRevenueReport;
	private RevenueReportPicker revenueReportPicker;
	private ComparisonPickerModel m_comp_pickermodel;
	private ComparisonPickerPublModel m_comp_publ_pickmodel;
	private ComparisonPicker m_cp;
	private ComparisonPickerPubl m_cp_publ;
	private NotInMailingEnvPicker m_not_in_mailing_env_pucker_view;
	private NotInMailingEnvPickerModel m_not_in_mailing_env_picker_model;
	private Presentation.View.FlyersRequiredPicker m_flyers_required_picker;
	private FlyersRequiredPickerModel m_flyers_required_picker_model;
	private InsertionOrderPicker m_ins_order_picker;
	private InseryionOrderPickerModel m_ins_order_picker_model;
	private InsertionAndCoverOrderPicker m_ins_cov_order_picker;
	private InsertionAndCoverOrderPickerModel m_ins_cov_order_picker_model;
	private CoversOrderPickerModel m_covers_order_picker_mode;
	private CoversOrderPicker m_covers_order_picker_view;
	private ReportHostViewModel distrSumReport;
	private ReportHostViewModel flyersRequiredRep;
	private ReportHostViewModel contactReportViewModel;
	private ReportHostViewModel admReport;
	private ReportHostViewModel contestReportViewModel;
	private CompanyStatisticModel m_company_stat_model;
	private CompanyStatisticPicker m_company_stat_picker;
	private ReportHostViewModel clientSummeryReportViewModel;
	private ReportHostViewModel newClientsReportViewModel;
	private ReportHostViewModel leadSalesPercentageTeleViewModel;
	private ReportHostViewModel leadSalesPercentageSalesViewModel;
	private ReportHostViewModel artNotInEmailListReportViewModel;
	private ReportHostViewModel repsalesBymailingDateRangeViewModel;
	private ReportHostViewModel repsalesRepBymailingViewModel;
	private ReportHostViewModel productionByMailingWithMoneyViewModel;
	private ReportHostViewModel productionByMailingWithOutMoneyViewModel;
	private ReportHostViewModel generalNotInAreaReportViewModel;
	private ReportHostViewModel productionArtNotSingedOffViewModel;
	private ReportHostViewModel productionNotInAreaViewModel;
	private ReportHostViewModel productionByClientViewModel;
	private ReportHostViewModel moneySaverProductionByClientViewModel;
	private ReportHostViewModel generalNotSingedContractViewModel;
	private ReportHostViewModel telemarketingLeadsReportViewModel;
	private ReportHostViewModel telemarketingCallin1ReportViewModel;
	private ReportHostViewModel telemarketingCallin2ReportViewModel;
	private ReportHostViewModel adminSalesPerMailingReportViewModel;
	private ReportHostViewModel repSalesPerMailingReportViewModel;
	private ReportHostViewModel notInMailingGeneralReportViewModel;
	private AreaPickerViewModel areaPickerViewModel;
	private AreaPickerView areaPickerView;
	private MailingListPickerView mailingListPickerView;
	private MailingCompanyPickerView mailingCompanyPickerView;
	private MailingListPickerViewModel mailingListPickerViewModel;
	private MalingListPickerViewNew mailingListPickerViewNew;
    private MailingListPickerViewNewModel mailingListPickerViewNewModel;
	private MailingListPickerViewModel companyMailingPickerViewModel;
	private DatePickerViewModel datePickerViewModel;
	/// <summary>
	/// Because the field is readonly, it can only be set in an initializer or a constructor, and
	/// the constructor is where it gets its value.
	/// </summary>
	private readonly IDomainModelService service;
	private MailingListPickerForAverageViewModel mailingListPickerForAverageViewModel;
	private ExclusiveRepPickerView exclusive_picker_view;
	private ExclusiveRepPickerModel exclusive_picker_model;
	private DialogWindow categoryPickerView;
	private SalesByRepSumModel1 m_sales_by_rep_sum_model1;
	private SalesByRepSumPicker1 m_sales_by_rep_sum_picker1;
	private MailingListPickerViewForAverage mailingListPickerViewForAverage;
	private DatePickerView datePickerView;
	private ReportHostViewModel categoryAvailabilityReportViewModel;
	private ReportHostViewModel summaryAverageDollarRate;
	private ReportHostViewModel exclusiveRep;
	private ReportHostViewModel exclusivePageRep;
	private ReportHostViewModel categ50Report;
	private ReportHostViewModel comp50Report;
	private ReportHostViewModel revenueRep;
	private ReportHostViewModel revenueRepByMailing;
	private ReportHostViewModel sumrevenueRepByMailing;
	private ReportHostViewModel comparisonRepByReps;
	private ReportHostViewModel comparisonRepByPubl;
	private ReportHostViewModel timeRep;
	private ReportHostViewModel summaryAverageDollarRateByMailings;
	private ReportHostViewModel accountsalesPerMailingReportViewModel;
	private CategoryPickerViewModel categoryPickerViewModel;
	private DialogWindow repSelectionView;
	private RepSelectionView1 repSelectionView1;
	private RepSelectionViewModel repSelectionViewModel;
	private IProfileController profileController;
	private int selectedMailingId;
	private string m_st_path;
	private SalesAnalysisViewModel salesAnalysisViewModel;
	private EnvSalesPerCampPickerModel m_camp_picker_model;
	private EnvSalesPerCampPicker m_camp_picker;
	private TimeTrackingPicker timeTrackingPicker;
	/// <summary>
	/// Starts true, unlike most bool fields here, which take the default of false.
	/// </summary>
	private bool m_show_reps_second_time = true;
	/// <summary>
	/// Field initializers run before the constructor body, so this value is read from Config, with
	/// a null argument, as soon as an instance is created. That happens before the service is
	/// resolved or any message subscription exists.
	/// </summary>
	private readonly string connectionString = Config.getSqlConnectionString(null);
	private bool m_showrep_type;
	/// <summary>
	/// Starts at 1 rather than the int default of 0.
	/// </summary>
	private int paymentTypeID = 1;
	private bool m_is_team;
	private int m_area_rep_id;
	private ContractType m_contracttype;

	private TimeSummaryPicker m_timeSumPicker;
	private SumTimePickerModel m_sumtimemodel;
	/// <summary>
	/// This flag and m_show_tags_cond start true, while most other bool fields default to false.
	/// </summary>
	private bool m_is_categ_visible = true;
	private bool m_show_tags_cond = true;

        /// <summary>
        /// The steps run in a fixed order: resolve the service, subscribe to messages, then capture
        /// the base path. Because the service is resolved before RegisterMessages, the service
        /// field is already set by the time any message can reach the handlers.
        /// </summary>
        public ReportHostController()
        {
            service = this.Unity.ResolveFor<IDomainModelService>();
            RegisterMessages();
            // The application domain's base directory is captured once per instance into
            // m_st_path.
            m_st_path = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Both subscriptions use this instance as the recipient, so a single
        /// Messenger.Default.Unregister(this) removes them together.
        /// </summary>
        private void RegisterMessages()
        {
            // Registration is keyed by message type. A broadcast of Messages calls Messagehandler
            // and a broadcast of ExtraMessages calls MessageHandlerExtra. With this Register
            // overload, messages of types derived from these are not delivered.
            Messenger.Default.Register<Messages>(this, Messagehandler);
            Messenger.Default.Register<ExtraMessages>(this, MessageHandlerExtra);
        }

    }
}
