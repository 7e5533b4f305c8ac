using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Company statistic (company-50) report: mailings and a preset list of companies
    /// </summary>
    public partial class CompanyStatisticPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public CompanyStatisticPicker()
        {
            InitializeComponent();
        }
    }
}
