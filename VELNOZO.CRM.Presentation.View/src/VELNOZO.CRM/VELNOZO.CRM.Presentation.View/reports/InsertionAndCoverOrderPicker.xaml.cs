using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Insertion and cover order: year, campaign, mailing, zones, circulation
    /// </summary>
    public partial class InsertionAndCoverOrderPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public InsertionAndCoverOrderPicker()
        {
            InitializeComponent();
        }
    }
}
