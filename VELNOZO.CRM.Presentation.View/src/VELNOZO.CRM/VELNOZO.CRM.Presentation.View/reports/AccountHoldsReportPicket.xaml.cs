using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Account holds report: the mailing year and the reps
    /// </summary>
    public partial class AccountHoldsReportPicket : Window
    {
        /// <summary>
        /// Only builds the XAML; the year and rep fields are defined there.
        /// </summary>
        public AccountHoldsReportPicket()
        {
            InitializeComponent();
        }
    }
}
