using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Insertion order / insertion weight: year, campaign, mailing and zones
    /// </summary>
    public partial class InsertionOrderPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; the window has no selection logic in code.
        /// </summary>
        public InsertionOrderPicker()
        {
            InitializeComponent();
        }
    }
}
