// Stand-in for the Microsoft ReportViewer (WinForms) control, Microsoft.Reporting.WinForms.ReportViewer: a plain
// WinForms control that holds a LocalReport; RefreshReport shows only a summary (report name, parameters, rows per
// data source), not a laid-out report, or, as the real viewer, the processing error in its place.
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : UserControl
    {
        private readonly Label _summary;
        private LocalReport _localReport;

        public ReportViewer()
        {
            _summary = new Label
            {
                Dock = DockStyle.Fill,
                AutoSize = false,
                Padding = new Padding(8),
                BackColor = Color.White,
                Font = new Font(FontFamily.GenericSansSerif, 9f)
            };
            Controls.Add(_summary);
            SetLocalReport(new LocalReport());
        }

        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        private void SetLocalReport(LocalReport report)
        {
            _localReport = report;
            _summary.Text = "";
        }

        public void Reset()
        {
            SetLocalReport(new LocalReport());
        }

        public void RefreshReport()
        {
            var report = _localReport;
            try
            {
                report.CheckDataSources();
            }
            catch (LocalProcessingException e)
            {
                _summary.Text = e.Message;
                return;
            }
            var sb = new StringBuilder();
            sb.AppendLine("Report: " + report.ReportName);
            foreach (var p in report.Parameters)
                sb.AppendLine("  " + p.Name + " = " + p.Value);
            foreach (var ds in report.DataSources)
                sb.AppendLine(ds.Name + ": " + LocalReport.CountRows(ds.Value) + " rows");
            _summary.Text = sb.ToString();
        }
    }
}
