using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Comparison by reps: the year, the years to compare, the months and the reps
    /// </summary>
    public partial class ComparisonPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public ComparisonPicker()
        {
            InitializeComponent();
        }
    }
}
