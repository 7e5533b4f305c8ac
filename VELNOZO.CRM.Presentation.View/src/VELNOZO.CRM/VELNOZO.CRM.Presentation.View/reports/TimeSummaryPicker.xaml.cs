using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Time report summary: dates, users and mailing of the time tracked
    /// </summary>
    public partial class TimeSummaryPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public TimeSummaryPicker()
        {
            InitializeComponent();
        }
    }
}
