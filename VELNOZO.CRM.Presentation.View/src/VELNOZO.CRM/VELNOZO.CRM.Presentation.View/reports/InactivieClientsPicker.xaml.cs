using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Inactive clients report: the reps
    /// </summary>
    public partial class InactivieClientsPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public InactivieClientsPicker()
        {
            InitializeComponent();
        }
    }
}
