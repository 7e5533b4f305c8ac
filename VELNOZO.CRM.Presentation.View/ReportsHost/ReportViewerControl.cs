using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Presentation.ViewModel.Reports;

namespace VELNOZO.CRM.Presentation.View.Controls
{
    /// <summary>
    ///     The report viewer of a report tab. m_e holds the viewer last created, with the .rdlc that the controller picked
    ///     (ReportPath) for the report about to open; the controller hands it to the tab's view model.
    /// </summary>
    public class ReportViewerControl : ReportViewer
    {
        public static ReportEventArgs m_e;

        public static string ReportPath { get; set; }

        public ReportViewerControl()
        {
            Dock = DockStyle.Fill;
            // ReportPath is read only here, so the controller must set it before creating the
            // viewer; later changes never reach this m_e.
            m_e = new ReportEventArgs(this, ReportPath);
        }
    }
}
