using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Base of the report pickers: a dialog over the main window whose DataContext is the picker's model
    /// </summary>
    public class ReportPickerWindow : Window
    {
        public ReportPickerWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
        }
    }

    public partial class NewClientPicker : ReportPickerWindow
    {
    }

    public partial class DatePickerView : ReportPickerWindow
    {
    }

    public partial class AreaPickerView : ReportPickerWindow
    {
    }

    public partial class MailingListPickerView : ReportPickerWindow
    {
    }

    public partial class MailingCompanyPickerView : ReportPickerWindow
    {
    }

    public partial class TimeSummaryPicker : ReportPickerWindow
    {
    }

    public partial class TimeTrackingPicker : ReportPickerWindow
    {
    }

    public partial class SalesByRepSumPicker : ReportPickerWindow
    {
    }

    public partial class SalesByRepSumPicker1 : ReportPickerWindow
    {
    }

    public partial class RetentionPicker : ReportPickerWindow
    {
    }

    public partial class EnvSalesPerCampPicker : ReportPickerWindow
    {
    }

    public partial class EnvSalesPerMailingPicker : ReportPickerWindow
    {
    }

    public partial class SoloSalesPerMailingPicker : ReportPickerWindow
    {
    }

    public partial class CoversOrderPicker : ReportPickerWindow
    {
    }

    public partial class SalesActivityPicker : ReportPickerWindow
    {
    }

    public partial class AccountHoldsReportPicket : ReportPickerWindow
    {
    }

    public partial class DigitalSalesPicker : ReportPickerWindow
    {
    }

    public partial class InactivieClientsPicker : ReportPickerWindow
    {
    }

    public partial class CampaignContributionPicker : ReportPickerWindow
    {
    }

    public partial class CompanyStatisticPicker : ReportPickerWindow
    {
    }

    public partial class ExclusiveRepPickerView : ReportPickerWindow
    {
    }

    public partial class InsertionOrderPicker : ReportPickerWindow
    {
    }

    public partial class InsertionAndCoverOrderPicker : ReportPickerWindow
    {
    }

    public partial class NotInMailingEnvPicker : ReportPickerWindow
    {
    }

    public partial class ComparisonPicker : ReportPickerWindow
    {
    }

    public partial class ComparisonPickerPubl : ReportPickerWindow
    {
    }

    public partial class CheckConnectionDlg : ReportPickerWindow
    {
    }
}
