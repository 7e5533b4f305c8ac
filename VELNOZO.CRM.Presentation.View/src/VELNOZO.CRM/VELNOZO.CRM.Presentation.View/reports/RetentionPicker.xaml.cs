using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Retention report: the period and the reps
    /// </summary>
    public partial class RetentionPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public RetentionPicker()
        {
            InitializeComponent();
        }
    }
}
