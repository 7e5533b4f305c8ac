using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Sales activity report: the period and the reps
    /// </summary>
    public partial class SalesActivityPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public SalesActivityPicker()
        {
            InitializeComponent();
        }
    }
}
