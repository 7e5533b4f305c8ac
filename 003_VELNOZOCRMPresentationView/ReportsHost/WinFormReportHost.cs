using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VELNOZO.CRM.Presentation.View.Controls;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     The WPF content of a report tab: hosts the Windows Forms report viewer; its DataContext is the ReportHostViewModel
    /// </summary>
    public class WinFormReportHost : UserControl
    {
        public WinFormReportHost()
        {
            Viewer = new ReportViewerControl();
            Content = new WindowsFormsHost { Child = Viewer };
        }

        public ReportViewerControl Viewer { get; private set; }
    }
}
