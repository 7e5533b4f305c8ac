using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GalaSoft.MvvmLight;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel.Reports
{
    /// <summary>
    ///     The reports that the ReportViewer tab can show
    /// </summary>
    public enum ReportTypes
    {
        AccnHolds, AccountSalesPerMailing, AdminSalesPerMailingReport, ArtNotInEmailList, CampaignContributionByPanel,
        Category50Report, ClientSummery, Comp50Report, ComparisonReportByPubl, ComparisonReportByReps, Contest, CoversReport,
        DigitalSales, DistributionSummary, EnvCoverOrders, EnvDetailsRevenueReport, EnvSalesPerCamp, EnvSalesPerMailing,
        EnvSalesPerMailingReps, EnvSummaryRevenueReport, EnvSummarySizeRevenueReport, EnvelopeFlyersRequired, ExclusivePageReport,
        ExclusiveReport, GeneralNotSingedContract, InactiveClients, IndividualFlyersRequired, InsertionAndCoverOrder, InsertionOrder,
        InsertionWeight, InsertionWeightSummary, JobsOutstanding, LeadSalesPercentageSales, LeadSalesPercentageTele,
        MoneySaverEnvProductionReport, MoneySaverProductionByClient, NewClients, NotInByAreaReport, NotInByMailingEn,
        NotInByMailingReport, OpenOrders, PanelsAvailabilityReport, ProductionArtNotSingedOff, ProductionByClient,
        ProductionNotInArea, RepSalesByMailingDateRange, RepSalesByMailingReport, RepSalesByRepbyMailing, RetentionReport,
        RevenueReport, RevenueReportByMailings, SalesActivityReport, SalesByRepSum, SalesByRepSum1, SalesPerMailingReport1,
        SalesPerMailingReport2, SoloSalesPerMailing, StationDistribution, SummaryAverageDollarRate,
        SummaryAverageDollarRateByMailings, SummaryRevenueReportByMailings, TCW, TelemarketingCallin1, TelemarketingCallin2,
        TelemarketingLeads, TimeReport, TimeReportSummary
    }

    /// <summary>
    ///     Raised by the report viewer control once it exists: the viewer to fill and the .rdlc picked for the report type
    /// </summary>
    public class ReportEventArgs : EventArgs
    {
        public ReportEventArgs(ReportViewer viewer, string reportPath)
        {
            Viewer = viewer;
            ReportPath = reportPath;
        }

        public ReportViewer Viewer { get; private set; }

        public string ReportPath { get; private set; }
    }

    /// <summary>
    ///     What a report tab shows: its type, .rdlc, data sources, parameters and the picker selections they were made from
    /// </summary>
    public class ReportHostModel
    {
        public ReportHostModel()
        {
            ReportDataSources = new List<ReportDataSource>();
        }

        public ReportTypes ReportType { get; set; }
        public string ReportPath { get; set; }
        public List<ReportDataSource> ReportDataSources { get; private set; }
        public ReportParameter[] ReportParameters { get; set; }

        public string CurrentMailingIds { get; set; }
        public string PastMailingIds { get; set; }
        public string CurrentAreaIds { get; set; }
        public string PastAreaIds { get; set; }
        public int RepId { get; set; }
        public int TeamID { get; set; }
        public string RepsIds { get; set; }
        public string TagsIds { get; set; }
        public string TagsNames { get; set; }
        public string TeamName { get; set; }
    }

    /// <summary>
    ///     Data context of a report tab: hands the model's .rdlc, data and parameters to the viewer
    /// </summary>
    public class ReportHostViewModel : ViewModelBase
    {
        public ReportHostViewModel(IReportHostController controller)
        {
            Controller = controller;
            Model = new ReportHostModel();
        }

        public IReportHostController Controller { get; private set; }

        public ReportHostModel Model { get; set; }

        /// <summary>
        ///     A report rendered without a tab (printing to PDF)
        /// </summary>
        public LocalReport LocalReport { get; set; }

        /// <summary>
        ///     The viewer that LoadEventHandler last filled
        /// </summary>
        public ReportViewer LoadedViewer { get; private set; }

        public void LoadEventHandler(ReportEventArgs e)
        {
            ReportViewer viewer = e.Viewer;
            LoadedViewer = viewer;
            viewer.Reset();
            LocalReport report = viewer.LocalReport;
            string path = string.IsNullOrEmpty(Model.ReportPath) ? e.ReportPath : Model.ReportPath;
            if (File.Exists(path))
                report.ReportPath = path;
            else
            {
                // the copy embedded in the program (the entry assembly), not in this one
                Assembly program = Assembly.GetEntryAssembly();
                Stream definition = program == null ? null : program.GetManifestResourceStream(ReportResourceName(path));
                if (definition != null)
                    report.LoadReportDefinition(definition);
            }
            foreach (ReportDataSource source in Model.ReportDataSources)
                report.DataSources.Add(source);
            if (Model.ReportParameters != null)
                report.SetParameters(Model.ReportParameters);
            viewer.RefreshReport();
        }

        /// <summary>
        ///     The .rdlc files are embedded in the program (VELNOZO.CRM, folder Reports) when no copy lies beside it
        /// </summary>
        public static string ReportResourceName(string path)
        {
            return "VELNOZO.CRM.Reports." + Path.GetFileName((path ?? "").Replace('\\', '/'));
        }
    }
}
