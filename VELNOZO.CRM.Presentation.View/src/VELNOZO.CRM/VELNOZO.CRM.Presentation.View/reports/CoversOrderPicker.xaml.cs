using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Envelope cover orders: year, mailing, campaign and the dockets shown
    /// </summary>
    public partial class CoversOrderPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public CoversOrderPicker()
        {
            InitializeComponent();
        }
    }
}
