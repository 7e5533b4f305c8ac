using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Envelope sales per campaign: mailings, campaigns, reps, solo and the orders shown
    /// </summary>
    public partial class EnvSalesPerCampPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public EnvSalesPerCampPicker()
        {
            InitializeComponent();
        }
    }
}
