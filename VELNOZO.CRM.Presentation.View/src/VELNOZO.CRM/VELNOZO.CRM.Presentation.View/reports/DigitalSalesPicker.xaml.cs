using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Digital sales report: the year and the reps
    /// </summary>
    public partial class DigitalSalesPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public DigitalSalesPicker()
        {
            InitializeComponent();
        }
    }
}
