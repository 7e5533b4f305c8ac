using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Envelope clients of one mailing that are not in a second one, by reps
    /// </summary>
    public partial class NotInMailingEnvPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public NotInMailingEnvPicker()
        {
            InitializeComponent();
        }
    }
}
