using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Comparison by publication: the year, the years to compare, the months and the publications
    /// </summary>
    public partial class ComparisonPickerPubl : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public ComparisonPickerPubl()
        {
            InitializeComponent();
        }
    }
}
