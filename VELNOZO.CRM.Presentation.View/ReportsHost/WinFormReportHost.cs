using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VELNOZO.CRM.Presentation.View.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Reports;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     The WPF content of a report tab: hosts the Windows Forms report viewer; its DataContext is the ReportHostViewModel.
    ///     A tab that is shown and was not filled yet (the tabs opened behind another) fills its viewer then.
    /// </summary>
    public class WinFormReportHost : UserControl
    {
        private readonly ReportEventArgs m_args;

        public WinFormReportHost()
        {
            Viewer = new ReportViewerControl();
            // Read right after the viewer's constructor has set m_e, before any other viewer's
            // constructor can overwrite that static.
            m_args = ReportViewerControl.m_e;
            Content = new WindowsFormsHost { Child = Viewer };
            Loaded += (s, e) =>
            {
                var model = DataContext as ReportHostViewModel;
                // A viewer this model already loaded is not filled again, so showing the tab a
                // second time does not reload the report.
                if (model != null && model.LoadedViewer != Viewer)
                    model.LoadEventHandler(m_args);
            };
        }

        public ReportViewerControl Viewer { get; private set; }
    }
}
