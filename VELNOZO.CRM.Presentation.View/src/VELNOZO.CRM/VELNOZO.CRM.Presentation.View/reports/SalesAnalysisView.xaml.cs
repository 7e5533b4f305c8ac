using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Sales analysis tab: each sales person's sold / leads percentage; its DataContext is a SalesAnalysisViewModel
    /// </summary>
    public partial class SalesAnalysisView : UserControl
    {
        /// <summary>
        /// Only builds the XAML; the view has no code of its own.
        /// </summary>
        public SalesAnalysisView()
        {
            InitializeComponent();
        }
    }
}
